#!/usr/bin/env bash
# Starts the caller with the stand-ins from stubs/: builds it, builds the native stand-ins beside
# it, starts the speech service stand-in, and runs the program under Xvfb and Mono in its folder.
set -euo pipefail
cd "$(dirname "$0")"
bash .ci/install
dotnet build NorlaDor.sln -v q -nologo
app=YSRCallPatient/bin/Debug/net48
bash stubs/native/build.sh "$app"
cp stubs/YSRComClass2/bin/Debug/net48/YSRComClass2.dll "$app/C:\\YSR2000\\exe\\YSRComClass2.dll"
export LANG=ko_KR.EUC-KR WINDIR="${WINDIR:-$PWD/$app}"
mono stubs/TTSServer/bin/Debug/net48/TTSServer.exe &
tts=$!
trap 'kill $tts' EXIT
cd "$app"
xvfb-run -a mono YSRCallPatient.exe
