#!/usr/bin/env bash
# The one command: installs what is missing, starts the Firebird server, builds, creates the
# tests' database from the shipped schema and runs every test (under Xvfb, with MONO_IOMAP=all).
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup-db.sh
dotnet build CV4.slnx
bash scripts/setup-db.sh tests/bin/Debug/net48
export MONO_IOMAP=all
if [[ -n "${DISPLAY:-}" ]]; then
    dotnet test tests/CV4.Tests.csproj --no-build
else
    xvfb-run -a dotnet test tests/CV4.Tests.csproj --no-build
fi
