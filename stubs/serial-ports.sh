#!/usr/bin/env bash
# Plain stand-in for the gas analyser on the serial cable (run as root). socat makes two pty
# pairs: the program ends are /dev/ttyUSB0 and /dev/ttyUSB1, the analyser ends /tmp/analyser0
# and /tmp/analyser1. The given command runs in its own mount namespace, where a tmpfs over
# /sys/class/tty holds only these two ports, so SerialPort.GetPortNames lists exactly them.
# Usage: stubs/serial-ports.sh dotnet test
pids=()
for n in 0 1; do
    socat pty,raw,echo=0,link=/dev/ttyUSB$n pty,raw,echo=0,link=/tmp/analyser$n &
    pids+=($!)
done
for n in 0 1; do
    for i in $(seq 50); do [ -e /dev/ttyUSB$n ] && [ -e /tmp/analyser$n ] && break; sleep 0.1; done
done
unshare -m bash -c 'mount -t tmpfs tmpfs /sys/class/tty &&
    mkdir -p /sys/class/tty/ttyUSB0/device/tty /sys/class/tty/ttyUSB1/device/tty && exec "$@"' bash "$@"
status=$?
kill "${pids[@]}"
wait
exit $status
