#!/bin/bash
# Builds the program and starts it under Mono with the Windows stand-ins of stubs/, in the
# profile folder .sandbox/ (or $PCT_SANDBOX): registry, task scheduler, power schemes and the
# stand-ins' log (host/host.log). The program's own arguments (--tray, --sleep) pass on.
set -e
. "$(dirname "$0")/stubs/env.sh"
dotnet build "$ROOT/src" -c Release -o "$ROOT/build/app" -nologo -v q -clp:ErrorsOnly
SANDBOX=${PCT_SANDBOX:-$ROOT/.sandbox}
mkdir -p "$SANDBOX/home" "$SANDBOX/hklm" "$SANDBOX/host"
export HOME=$SANDBOX/home MONO_REGISTRY_PATH=$SANDBOX/hklm PCT_HOST=${PCT_HOST:-$SANDBOX/host}
LD_PRELOAD=$PCT_PRELOAD exec mono "$ROOT/build/app/PCTimerMonitorControll.exe" "$@"
