#!/usr/bin/env bash
# Makes the program's voice clips (its data, not in the repository) for the Hangul syllables of
# its arguments, with espeak-ng: Wave\<name>.WAV in the current folder, which is the program's
# folder. <name> is made as YSRTTSPlayer.GetWavFileName makes it from the syllable's EUC-KR bytes:
# 가 is B0 A1, so its clip is Wave\B0A001.WAV. Under Mono that backslash is part of the file name.
set -euo pipefail
export LC_ALL=C.UTF-8
for text in "$@"; do
    while IFS= read -r syllable; do
        hex=$(printf '%s' "$syllable" | iconv -f UTF-8 -t EUC-KR 2>/dev/null | od -An -tx1 | tr -d ' \n' | tr a-f A-F) || continue
        [ ${#hex} -eq 4 ] || continue
        espeak-ng -v ko -w "Wave\\${hex:0:3}00${hex:3:1}.WAV" "$syllable"
    done < <(printf '%s' "$text" | grep -o .)
done
