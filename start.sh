#!/usr/bin/env bash
# Starts the example host: the frame loop with the start component, for the seconds given (default 3).
# Its data (PlayerPrefs.json, logs) go to GAME_SERVICES_DATA, default ./.run/data.
# The game server stand-in (stubs/GameServer: NTP on 127.0.0.1) runs beside it and stops after it.
set -euo pipefail
cd "$(dirname "$0")"
export GAME_SERVICES_DATA="${GAME_SERVICES_DATA:-$PWD/.run/data}"
bash stubs/hosts.sh
dotnet build example/Example.csproj -v q -nologo >/dev/null
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >/dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
dotnet example/bin/Debug/net10.0/Example.dll "$@"
