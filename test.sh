#!/usr/bin/env bash
# Builds everything (the solution and stubs/libuser32.so) and runs all tests under Mono.
# Ends with the line "N passed, N failed".
set -eu
cd "$(dirname "$0")"
gcc -shared -fPIC -o stubs/libuser32.so stubs/user32.c
dotnet build GalvoZa.slnx -nologo -v q
out=tests/bin/Debug/net48
export PATH="$PWD/stubs:$PATH" LD_LIBRARY_PATH="$PWD/stubs${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}" MONO_IOMAP=all
set +e
mono "$out/runner/xunit.console.exe" "$out/GalvoZa.Tests.dll" -noappdomain -parallel none -xml "$out/results.xml"
rc=$?
set -e
[ -f "$out/results.xml" ] || { echo "0 passed, 1 failed"; exit 1; }
passed=$(grep -o '<assembly [^>]*' "$out/results.xml" | grep -o ' passed="[0-9]*"' | grep -o '[0-9]*')
failed=$(grep -o '<assembly [^>]*' "$out/results.xml" | grep -o ' failed="[0-9]*"' | grep -o '[0-9]*')
echo "$passed passed, $failed failed"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ]
