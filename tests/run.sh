#!/bin/bash
# The README's test command: builds the program, the Windows stand-ins and the tests, then runs
# the tests under Mono on an Xvfb display, each run in a fresh profile folder (registry, task
# scheduler, power schemes, the stand-ins' log). Ends with a line "N passed, N failed".
set -e
. "$(dirname "$0")/../stubs/env.sh"
dotnet build "$ROOT/tests" -c Release -o "$ROOT/build/tests" -nologo -v q -clp:ErrorsOnly
PACKAGES=$(dotnet msbuild "$ROOT/tests" -getProperty:NuGetPackageRoot)
RUNNER=${PACKAGES%/}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
WORK=$(mktemp -d)
mkdir -p "$WORK/home" "$WORK/hklm" "$WORK/host"
export HOME=$WORK/home MONO_REGISTRY_PATH=$WORK/hklm PCT_HOST=$WORK/host
rc=0
LD_PRELOAD=$PCT_PRELOAD xvfb-run -a -s "-screen 0 1920x1080x24" \
    mono "$RUNNER" "$ROOT/build/tests/PCTimerMonitorControll.Tests.dll" -noappdomain -parallel none -xml "$WORK/results.xml" "$@" || rc=$?
python3 - "$WORK/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print("%s passed, %d failed" % (a.get("passed", 0), int(a.get("failed", 0)) + int(a.get("errors", 0))))
PY
rm -rf "$WORK"
exit $rc
