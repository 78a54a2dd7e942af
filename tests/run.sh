#!/bin/bash
# Builds the program and its tests and runs all tests under Mono on a virtual screen (Xvfb).
# Installs the Debian packages it needs when they are missing.
set -e
cd "$(dirname "$0")/.."

chybi=""
for balik in mono-devel libmono-system-windows-forms4.0-cil xvfb; do
    dpkg -s "$balik" >/dev/null 2>&1 || chybi="$chybi $balik"
done
if [ -n "$chybi" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $chybi
fi

dotnet build tests/CyteNor.Tests
xvfb-run -a -s "-screen 0 640x480x24" mono \
    "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
    tests/CyteNor.Tests/bin/Debug/net48/CyteNor.Tests.dll -parallel none -noshadow < /dev/null
