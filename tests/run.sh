#!/bin/bash
# Builds the program and its tests, runs the tests under Xvfb against the database millewin_test
# (made by stubs/setup-db.sh) and prints "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/GestioneAllegati.Tests/GestioneAllegati.Tests.csproj -c Release -p:UseSharedCompilation=false -nologo -v q || exit 1
PACKAGES="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"
export MONO_REGISTRY_PATH="$(mktemp -d)"
xvfb-run -a -s "-screen 0 1280x800x24" mono "$PACKAGES/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
  tests/GestioneAllegati.Tests/bin/Release/net48/GestioneAllegati.Tests.dll -xml TestResults.xml -noshadow
rc=$?
passed=$(grep -o '<assembly [^>]*' TestResults.xml | grep -o ' passed="[0-9]*"' | grep -o '[0-9]*')
failed=$(grep -o '<assembly [^>]*' TestResults.xml | grep -o ' failed="[0-9]*"' | grep -o '[0-9]*')
echo "${passed:-0} passed, ${failed:-0} failed"
[ "$rc" -eq 0 ] && [ "${passed:-0}" -gt 0 ]
