#!/usr/bin/env bash
# Starts the example host: the frame loop with the start component, for the seconds given (default 15).
# Its data (PlayerPrefs.json, logs) go to GAME_SERVICES_DATA, default ./.run/data.
# The game server stand-in (stubs/GameServer: NTP and HTTP on 127.0.0.1, GAME_SERVICES_SERVER pointing at
# its port, GAME_SERVICES_PORT or 8765) runs beside it and stops after it.
set -euo pipefail
cd "$(dirname "$0")"
export GAME_SERVICES_DATA="${GAME_SERVICES_DATA:-$PWD/.run/data}"
bash stubs/hosts.sh
dotnet build example/Example.csproj -v q -nologo >/dev/null
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >/dev/null
port="${GAME_SERVICES_PORT:-8765}"
export GAME_SERVICES_SERVER="http://127.0.0.1:$port"
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
for i in $(seq 50); do (echo > "/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.1; done
dotnet example/bin/Debug/net10.0/Example.dll "$@"
