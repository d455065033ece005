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
# The SMTP stand-in (stubs/Smtp) receives the feedback mail in .run/smtp/mail (new/: a file a mail); the
# A/B override file in the data folder points the FEEDBACK_* values at it, and SSL_CERT_FILE at its certificate.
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
JSON
for i in $(seq 100); do grep -q "smtp: ready" .run/smtp/log && break; sleep 0.1; done
dotnet example/bin/Debug/net10.0/Example.dll "$@"
