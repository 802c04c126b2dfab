#!/usr/bin/env bash
# Builds the program, its stand-ins and its tests, runs the tests under Mono and prints
# "N passed, N failed"; exits non-zero when a test fails or none ran.
set -eu
cd "$(dirname "$0")/.."
dotnet build tests/MP272_Mouse_Application_Program.Tests.csproj -nologo -v q "-clp:ErrorsOnly;NoSummary"
out=tests/bin/Debug/net48
# The device stand-in answers the program's setupapi, hid and kernel32 calls.
gcc -shared -fPIC -o "$out/libhidstub.so" stubs/hid/hidstub.c
export LD_LIBRARY_PATH="$PWD/$out"
python3 - "$out/MP272_Mouse_Application_Program.exe.config" <<'PY'
import sys
path = sys.argv[1]
maps = "".join('  <dllmap dll="%s" target="libhidstub.so"/>\n' % d for d in ("setupapi.dll", "hid.dll", "kernel32.dll"))
text = open(path).read()
if "<dllmap" not in text:
    open(path, "w").write(text.replace("</configuration>", maps + "</configuration>"))
PY
# Paths built with backslashes, as the program builds them, reach the same files here.
export MONO_IOMAP=all
rm -f "$out/results.xml"
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
  "$out/MP272_Mouse_Application_Program.Tests.dll" -xml "$out/results.xml" || true
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
passed, failed = int(a.get("passed")), int(a.get("failed")) + int(a.get("errors"))
print("%d passed, %d failed" % (passed, failed))
sys.exit(1 if failed or not passed else 0)
PY
