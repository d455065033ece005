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
# The SMTP stand-in (stubs/Smtp) receives the feedback mail in .run/smtp/mail (new/: a file a mail); the
# A/B override file in the data folder points the FEEDBACK_* values at it, and SSL_CERT_FILE at its certificate;
# the data folder gets a cached DLC manifest, which the feedback mail attaches.
smtp_port="${SMTP_PORT:-2525}"
export SSL_CERT_FILE="$PWD/.run/smtp/cert.pem"
mkdir -p .run/smtp "$GAME_SERVICES_DATA"
/usr/bin/python3 stubs/Smtp/smtp_server.py .run/smtp/mail "$smtp_port" feedback feedback-secret > .run/smtp/log 2>&1 &
smtp=$!
trap 'kill $server $smtp 2>/dev/null || true' EXIT
python3 - "$GAME_SERVICES_DATA/ABVariableOverrides.json" "$smtp_port" <<'JSON'
import json, os, sys
path = sys.argv[1]
values = json.load(open(path)) if os.path.exists(path) else {}
values.update({"Feedback.SenderHost": "127.0.0.1", "Feedback.SenderPort": int(sys.argv[2]), "Feedback.SenderUserName": "feedback",
               "Feedback.SenderPassword": "feedback-secret", "Feedback.RecipientEmail": "qa@studio.example"})
json.dump(values, open(path, "w"), indent=2)
# The DLC cache (DownloadManager.CacheDirectory) as a device that has downloaded the game's DLC has it.
dlc = os.path.join(os.path.dirname(path), "DLC")
os.makedirs(dlc, exist_ok=True)
if not os.path.exists(os.path.join(dlc, "manifest.json")):
    md5 = "0123456789abcdef0123456789abcdef"
    version = {"minor_bundle_version": 0, "size_in_bytes": 4, "md5": md5, "min_app_version": "1.0", "chunk_info": [{"size_in_bytes": 4, "md5": md5}]}
    json.dump({"base_info": {"dlc_system_version": 1, "manifest_file_version": 1}, "bundles_info": [{"bundle_id": "levels", "major_bundle_versions": {"1": version}}]},
              open(os.path.join(dlc, "manifest.json"), "w"), indent=2)
JSON
for i in $(seq 100); do grep -q "smtp: ready" .run/smtp/log && break; sleep 0.1; done
dotnet example/bin/Debug/net10.0/Example.dll "$@"
