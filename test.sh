#!/usr/bin/env bash
# Builds the solution and runs every test; closes with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
bash stubs/hosts.sh   # the NTP pool names -> 127.0.0.1, where the network tests answer NTP
# The mail tests start the SMTP stand-in, which makes its certificate here; the program trusts it through this.
export SSL_CERT_FILE="$PWD/.run/smtp-tests/cert.pem"
log=$(mktemp)
dotnet test GameServices.sln --logger "console;verbosity=normal" 2>&1 | tee "$log"
status=${PIPESTATUS[0]}
passed=$(grep -oE 'Passed: +[0-9]+' "$log" | awk '{s+=$2} END {print s+0}')
failed=$(grep -oE 'Failed: +[0-9]+' "$log" | awk '{s+=$2} END {print s+0}')
rm -f "$log"
echo "${passed:-0} passed, ${failed:-0} failed"
exit $status
