#!/usr/bin/env bash
# Installs what is missing, builds, starts the program (scripts/start.sh) and runs every test.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/start.sh
dotnet test tests/Tests.csproj
