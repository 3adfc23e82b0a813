#!/usr/bin/env bash
# Installs what is missing (Mono, SQLite), builds the solution and runs the tests under Mono.
# Ends with the line "N passed, N failed, N skipped"; exits non-zero when a test fails.
set -eu
cd "$(dirname "$0")/.."

if ! command -v mono >/dev/null 2>&1 || ! command -v sqlite3 >/dev/null 2>&1 || [ ! -f /usr/lib/mono/4.5/Mono.Data.Sqlite.dll ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete sqlite3 >/dev/null
fi

dotnet build TachiFox.sln -c Release -nologo -v q

runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
results="$(mktemp -d)"
export MONO_IOMAP=all LANG=de_CH.UTF-8
export MONO_REGISTRY_PATH="$results/registry"
set +e
(cd tests/TachiFox.Tests/bin/Release/net48 && mono --debug "$runner" TachiFox.Tests.dll -xml "$results/res.xml")
rc=$?
set -e
if [ -f "$results/res.xml" ]; then
    grep -o '<assembly [^>]*' "$results/res.xml" \
        | sed -E 's/.* passed="([0-9]+)" failed="([0-9]+)" skipped="([0-9]+)".* errors="([0-9]+)".*/\1 \2 \3 \4/' \
        | awk '{p+=$1;f+=$2+$4;s+=$3} END {printf "%d passed, %d failed, %d skipped\n",p,f,s}'
else
    echo "0 passed, 1 failed, 0 skipped"
fi
exit $rc
