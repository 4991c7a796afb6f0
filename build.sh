#!/usr/bin/env bash
# Builds the solution (C# projects and the native stand-ins in stubs/) for net48, to run on mono.
#   bash build.sh        build
#   bash build.sh test   build, then run the tests under mono, on a display of their own (xvfb-run)
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build allatro.sln -nologo -v q
if [ "${1:-}" = "test" ]; then
  xvfb-run -a dotnet test allatro.sln --no-build -nologo
fi
