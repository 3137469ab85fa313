#!/usr/bin/env bash
# Builds the add-in and its tests with the dotnet SDK and runs the tests under Mono in a virtual
# display (the progress window opens). Installs Mono, libgdiplus and Xvfb first where missing.
set -euo pipefail
cd "$(dirname "$0")"

bash install.sh
dotnet build tests/calsaRen.Tests -c Release
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
    tests/calsaRen.Tests/bin/Release/net48/calsaRen.Tests.dll | tee /tmp/calsaRen.tests.log
# The runner's summary as a plain closing line.
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' /tmp/calsaRen.tests.log |
    awk '{ print "tests: " ($1 - $2 - $3 - $4) " passed, " ($2 + $3) " failed, " $4 " skipped" }'
