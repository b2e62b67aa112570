#!/usr/bin/env bash
# Builds the native stand-ins (libkernel32.so, libwinmm.so, libMsacm32.so, as NAudio names it) into each folder
# given, where Mono's DllImport finds them beside the assemblies that call them.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
for dir in "$@"; do
    mkdir -p "$dir"
    gcc -shared -fPIC -O2 -o "$dir/libkernel32.so" "$here/kernel32.c"
    gcc -shared -fPIC -O2 -o "$dir/libwinmm.so" "$here/winmm.c" -lpthread
    gcc -shared -fPIC -O2 -o "$dir/libMsacm32.so" "$here/msacm32.c" -lmpg123
done
