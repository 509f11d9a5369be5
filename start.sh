#!/bin/sh
# Starts the program with its stand-ins from stubs/ (see README.md): the update server on
# 127.0.0.1:8765, Explorer on PATH and libshell32.so on LD_LIBRARY_PATH. Without a display it
# runs under Xvfb.
cd "$(dirname "$0")"
python3 -m http.server 8765 --bind 127.0.0.1 --directory stubs/update >/dev/null 2>&1 &
server=$!
trap 'kill $server' EXIT
export PATH="$PWD/stubs:$PATH"
export LD_LIBRARY_PATH="$PWD/bin/Release${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
if [ -n "$DISPLAY" ]; then
    mono bin/Release/FolderSizeViewer.exe "$@"
else
    xvfb-run -a mono bin/Release/FolderSizeViewer.exe "$@"
fi
