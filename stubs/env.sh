# Sourced by start.sh and tests/run.sh: builds the Windows stand-in library (stubs/win32.c) as
# libuser32.so, libdxva2.so and libpowrprof.so, and puts the command stand-ins (stubs/cmd) on
# PATH. kernel32 resolves only from a preloaded library under Mono: PCT_PRELOAD names it.
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
NATIVE=$ROOT/build/native
mkdir -p "$NATIVE"
if [ ! -f "$NATIVE/libwin32.so" ] || [ "$ROOT/stubs/win32.c" -nt "$NATIVE/libwin32.so" ]; then
    gcc -shared -fPIC -O2 -Wall -o "$NATIVE/libwin32.so" "$ROOT/stubs/win32.c"
fi
for lib in user32 dxva2 powrprof; do ln -sf libwin32.so "$NATIVE/lib$lib.so"; done
export PATH="$ROOT/stubs/cmd:$PATH"
export LD_LIBRARY_PATH="$NATIVE${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export PCT_PRELOAD="$NATIVE/libwin32.so"
