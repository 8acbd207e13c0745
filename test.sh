#!/usr/bin/env bash
# Builds, then clears a made-up configuration cache from another folder.
set -u
dotnet build src -o out -nologo -v q || exit 1
exe=$PWD/out/ClearCache_SP2013.exe
tmp=$(mktemp -d)
farm=$tmp/Microsoft/SharePoint/Config/3f2504e0-4f89-11d3-9a0c-0305e82c3301
other=$farm/../other
mkdir -p "$farm" "$other" "$tmp/run"
echo 0 > "$farm/cache.ini"
touch "$farm/a.xml" "$farm/b.xml" "$other/c.xml"
cd "$tmp/run" && ProgramData=$tmp MONO_IOMAP=all mono "$exe"
if [ "$(ls "$farm")" = cache.ini ] && [ "$(cat "$farm/cache.ini")" = 1 ] && [ -e "$other/c.xml" ] &&
    grep -q "Cleared $farm" ResultInfo.txt
then
    echo "1 passed, 0 failed"
else
    echo "0 passed, 1 failed"
    exit 1
fi
