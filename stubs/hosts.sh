#!/usr/bin/env bash
# Points the NTP pool host names the code uses (NetworkStateManager.NTP_SERVERS) at this machine,
# where the game server stand-in answers NTP: adds each missing name to /etc/hosts as 127.0.0.1.
for name in pool.ntp.org 0.pool.ntp.org 1.pool.ntp.org 2.pool.ntp.org 3.pool.ntp.org; do
    if ! grep -qE "^[^#]*[[:space:]]$name([[:space:]]|\$)" /etc/hosts; then
        echo "127.0.0.1 $name" >> /etc/hosts || echo "hosts.sh: cannot add $name to /etc/hosts" >&2
    fi
done
