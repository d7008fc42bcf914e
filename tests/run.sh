#!/usr/bin/env bash
# Builds the program and its tests, starts the stand-ins, and runs the tests under Mono and Xvfb.
# The last line it prints is "N passed, N failed".
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
bash "$root/stubs/SqlServer/start.sh"
bash "$root/stubs/WebService/start.sh"
dotnet build -c Release "$root/tests/eShiksha.Tests.csproj" -v q -nologo
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
out="$root/tests/bin/Release/net48"
# The runner sits beside the program, so Application.StartupPath is the build folder as in a real run.
cp -n "$packages/xunit.runner.console/2.9.3/tools/net48/"* "$out/"
export MONO_IOMAP=all
# The SMS gateways are reached through the web service stand-in, as a proxy.
export http_proxy=http://127.0.0.1:${WEBPORT:-8090} no_proxy=127.0.0.1,localhost
set +e
xvfb-run -a -s "-screen 0 1024x768x24" mono "$out/xunit.console.exe" \
  "$out/eShiksha.Tests.dll" -parallel none -noshadow -xml "$out/results.xml" "$@"
# The tests leave their own years in the databases that the start uses; dropped, the next start makes the example year.
PGOPTIONS="-c client_min_messages=warning" "$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)/psql" -q -X -h 127.0.0.1 -p "${PGPORT:-55432}" -U postgres -d postgres \
  -c 'DROP DATABASE IF EXISTS "eShikshaMain" WITH (FORCE)' -c 'DROP DATABASE IF EXISTS "eShiksha26-27" WITH (FORCE)' \
  -c 'DROP DATABASE IF EXISTS "eShiksha27-28" WITH (FORCE)'
set -e
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
passed, failed = int(a.get("passed")), int(a.get("failed")) + int(a.get("errors", "0"))
print(f"{passed} passed, {failed} failed")
sys.exit(1 if failed or passed == 0 else 0)
PY
