#!/bin/bash
# Stand-in printer of ESPrinter (a printer is a device): a CUPS queue "ESPrinter" on the cups-pdf
# backend with ESPrinter.ppd; jobs land as PDF files in $HOME/PDF. Quiet when all is in place.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
need=""
for p in cups cups-client cups-bsd printer-driver-cups-pdf; do
    dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
if ! lpstat -r 2>/dev/null | grep -q "is running"; then
    /usr/sbin/cupsd
    for i in $(seq 1 50); do
        lpstat -r 2>/dev/null | grep -q "is running" && break
        sleep 0.2
    done
fi
if ! lpstat -p ESPrinter >/dev/null 2>&1; then
    lpadmin -p ESPrinter -v cups-pdf:/ -E -P "$here/ESPrinter.ppd" 2>/dev/null
fi
if [ "$(lpstat -d 2>/dev/null)" != "system default destination: ESPrinter" ]; then
    lpadmin -d ESPrinter
fi
