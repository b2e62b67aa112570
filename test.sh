#!/usr/bin/env bash
# Builds everything and runs all tests, with the stand-ins from stubs/ that they need.
set -euo pipefail
cd "$(dirname "$0")"
bash .ci/install
export LANG=ko_KR.EUC-KR DOTNET_CLI_UI_LANGUAGE=en
dotnet build NorlaDor.sln -v q -nologo
YSRConnString="$(bash .ci/database)"
export YSRConnString
cp stubs/YSRComClass2/bin/Debug/net48/YSRComClass2.dll "tests/bin/Debug/net48/C:\\YSR2000\\exe\\YSRComClass2.dll"
mono stubs/TTSServer/bin/Debug/net48/TTSServer.exe &
tts=$!
trap 'kill $tts' EXIT
dotnet test NorlaDor.sln --no-build
