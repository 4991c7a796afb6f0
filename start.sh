#!/usr/bin/env bash
# Starts a program of the client from its app folder (after `bash build.sh`), with the server
# stand-in answering on 127.0.0.1:8765 (started here when it is not running; state and files in
# ${ALLATRO_DATA:-/tmp/allatro}).
#   bash start.sh shell          the lesson shell, from 011_allatroShell/bin/Debug
# Where there is no display: xvfb-run -a bash start.sh shell
set -euo pipefail
cd "$(dirname "$0")"
root=$PWD
data=${ALLATRO_DATA:-/tmp/allatro}
export MONO_IOMAP=all
export PATH="$root/stubs/iexplore:$PATH"
mkdir -p "$data/www"
if ! (exec 3<>/dev/tcp/127.0.0.1/8765) 2>/dev/null; then
  mono stubs/Server/bin/Debug/Server.exe --port 8765 --state "$data/state.json" --root "$data/www" > "$data/server.log" 2>&1 &
  sleep 1
fi
case "${1:-shell}" in
  shell) cd 011_allatroShell/bin/Debug && exec mono allatro.Shell.exe ;;
  *) echo "usage: bash start.sh shell" >&2; exit 2 ;;
esac
