#!/usr/bin/env bash
# Builds the program, its stand-ins and its tests, runs the tests under Mono and prints
# "N passed, N failed"; exits non-zero when a test fails or none ran.
set -eu
cd "$(dirname "$0")/.."
dotnet build tests/MP272_Mouse_Application_Program.Tests.csproj -nologo -v q
out=tests/bin/Debug/net48
# Paths built with backslashes, as the program builds them, reach the same files here.
export MONO_IOMAP=all
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
  "$out/MP272_Mouse_Application_Program.Tests.dll" -xml "$out/results.xml" || true
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
passed, failed = int(a.get("passed")), int(a.get("failed")) + int(a.get("errors"))
print("%d passed, %d failed" % (passed, failed))
sys.exit(1 if failed or not passed else 0)
PY
