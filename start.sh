#!/usr/bin/env bash
# Starts a program of the client from its app folder (after `bash build.sh`), with the server
# stand-in answering on 127.0.0.1:8765 (started here when it is not running; state and files in
# ${ALLATRO_DATA:-/tmp/allatro}).
#   bash start.sh shell          the lesson shell, from allatro.Shell/bin/Debug
#   bash start.sh pointread [BOOKFOLDER HOSTWINDOW HISTORYID HOSTTYPE]
#                                the click-read reader, from PointRead/bin/Debug, on its sample book
#                                (no arguments: the first 英语 book; e.g. B1001book 0 5 g2elpwan)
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
# The sample book as the download the shell offers when a unit's book is missing.
mkdir -p "$data/www/books"
[ -f "$data/www/books/B1001.zip" ] || (cd "PointRead/resource/books/英语" && python3 -m zipfile -c "$data/www/books/B1001.zip" B1001)
case "${1:-shell}" in
  shell) cd allatro.Shell/bin/Debug && exec mono allatro.Shell.exe ;;
  pointread)
    shift
    cd PointRead/bin/Debug
    mono PointRead.exe "$@" &
    reader=$!
    # The reader opens off-screen for its host to embed; as the host would, move it onto the screen.
    for _ in $(seq 1 100); do
      window=$(xwininfo -root -tree 2>/dev/null | awk '/"畅言点读"/ && !w {w = $1} END {print w}')
      [ -n "$window" ] && xdotool windowmove "$window" 0 0 && break
      sleep 0.2
    done
    wait $reader ;;
  *) echo "usage: bash start.sh shell | pointread [BOOKFOLDER HOSTWINDOW HISTORYID HOSTTYPE]" >&2; exit 2 ;;
esac
