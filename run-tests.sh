#!/usr/bin/env bash
# Builds the whole solution and runs every test under Mono, in a virtual display, with the cups-pdf printer.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build evtarix.sln -c Release
# The printer tests print on the cups-pdf printer "PDF": start CUPS and add the printer when they are missing.
if command -v lpadmin >/dev/null; then
  pgrep -x cupsd >/dev/null || /usr/sbin/cupsd
  for i in $(seq 30); do lpstat -r >/dev/null 2>&1 && break; sleep 1; done
  lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E
  lpadmin -d PDF
fi
export MONO_IOMAP=all
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/evtarix.Tests/bin/Release/net48/evtarix.Tests.dll -noshadow
