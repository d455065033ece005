#!/usr/bin/env bash
# Starts the example host: the frame loop with the start component, for the seconds given (default 3).
# Its data (PlayerPrefs.json, logs) go to GAME_SERVICES_DATA, default ./.run/data.
set -euo pipefail
cd "$(dirname "$0")"
export GAME_SERVICES_DATA="${GAME_SERVICES_DATA:-$PWD/.run/data}"
dotnet build example/Example.csproj -v q -nologo >/dev/null
dotnet example/bin/Debug/net10.0/Example.dll "$@"
