#!/bin/sh
# Stands in for a drive on a serial port: starts/stops drive.py behind a socat pty pair whose
# program end is linked as /dev/ttyUSB<N> (Mono's SerialPort.GetPortNames lists /dev/ttyUSB*).
#   drive.sh start [N] [id]   N: port number (default 0), id: drive id (default 1)
#   drive.sh stop [N]         stops drive N, or every drive this script started
#   drive.sh lib              builds the library only and prints its path (for LD_PRELOAD)
# Environment: DRIVE_TEMPLATE (parameter template XML, default DorriLio/default/Drive.xml),
#              DRIVE_PROTO (any|si|rtu|ascii, default any).
# The program must run with the LD_PRELOAD value printed by start (build/ptyfix.so), which lets
# Mono open the pty as a serial port.
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
BUILD=$HERE/build
RUN=/tmp/drive-stub
LIB=$BUILD/ptyfix.so

build_lib() {
    mkdir -p "$BUILD"
    if [ ! -f "$LIB" ] || [ "$HERE/ptyfix.c" -nt "$LIB" ]; then
        gcc -shared -fPIC -O2 -Wall -o "$LIB" "$HERE/ptyfix.c" -ldl
    fi
}

case "$1" in
lib)
    build_lib
    echo "$LIB"
    ;;
start)
    N=${2:-0}
    ID=${3:-1}
    TEMPLATE=${DRIVE_TEMPLATE:-$HERE/../../DorriLio/default/Drive.xml}
    mkdir -p "$RUN"
    build_lib
    if [ -f "$RUN/socat$N.pid" ]; then
        echo "drive $N already started (drive.sh stop first)" >&2
        exit 1
    fi
    rm -f "$RUN/side$N"
    socat -d -d "pty,raw,echo=0,link=/dev/ttyUSB$N" "pty,raw,echo=0,link=$RUN/side$N" \
        2>"$RUN/socat$N.log" &
    echo $! >"$RUN/socat$N.pid"
    i=0
    until [ -e "/dev/ttyUSB$N" ] && [ -e "$RUN/side$N" ]; do
        i=$((i + 1))
        if [ $i -gt 50 ]; then echo "socat did not make the pty pair" >&2; cat "$RUN/socat$N.log" >&2; exit 1; fi
        sleep 0.1
    done
    # ptyfix.so writes the program's RTS/DTR to lines/<pty number> (hardware reset)
    LINES=$RUN/lines/$(basename "$(readlink -f "/dev/ttyUSB$N")")
    mkdir -p "$RUN/lines" && rm -f "$LINES"
    python3 "$HERE/drive.py" --port "$RUN/side$N" --id "$ID" --template "$TEMPLATE" \
        --proto "${DRIVE_PROTO:-any}" --lines "$LINES" 2>"$RUN/drive$N.log" &
    echo $! >"$RUN/drive$N.pid"
    sleep 0.5
    if ! kill -0 "$(cat "$RUN/drive$N.pid")" 2>/dev/null; then
        echo "drive.py failed:" >&2; cat "$RUN/drive$N.log" >&2; exit 1
    fi
    echo "drive id $ID on /dev/ttyUSB$N (log $RUN/drive$N.log)" >&2
    echo "LD_PRELOAD=$LIB"
    ;;
stop)
    for f in "$RUN"/drive${2:-*}.pid "$RUN"/socat${2:-*}.pid; do
        [ -f "$f" ] || continue
        kill "$(cat "$f")" 2>/dev/null || true
        rm -f "$f"
    done
    ;;
*)
    echo "usage: $0 start [N] [id] | stop [N] | lib" >&2
    exit 2
    ;;
esac
