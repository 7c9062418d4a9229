#!/bin/bash
# Stand-in for the boat's NMEA 0183 instruments (GPS, AIS transponder, gyro compass): the program's
# device managers listen on a serial port; this script makes a pseudo-terminal pair with Debian's
# socat (the program opens one end as its "COM port", e.g. /tmp/gps1) and writes sentences into the
# other end, one line a second, as a device would.
#
# usage: nmea-device.sh [NAME] [SENTENCE-FILE] [PORT]
#   NAME           link names /tmp/NAME0 (device side) and /tmp/NAME1 (program side); default gps
#   SENTENCE-FILE  lines to send, repeated until stopped; default sentences.nmea beside this script
#   PORT           the program side's link instead of /tmp/NAME1: where a USB serial adapter
#                  appears, e.g. /dev/ttyUSB0 (needs root), puts the device in the program's port
#                  lists (the device finder wizard's too)
# Point the device's port setting (COMPort) at the program side. The links go when it stops.
name=${1:-gps}
file=${2:-$(dirname "$0")/sentences.nmea}
port=${3:-/tmp/${name}1}
rm -f /tmp/${name}0 /tmp/${name}1
[ -L "$port" ] && rm -f "$port"
socat pty,raw,echo=0,link=/tmp/${name}0 pty,raw,echo=0,link=$port &
socat_pid=$!
trap 'kill $socat_pid 2>/dev/null' EXIT
trap exit INT TERM
while [ ! -e /tmp/${name}0 ]; do sleep 0.1; done
echo "device on /tmp/${name}0, program port $port"
while kill -0 $socat_pid 2>/dev/null; do
	while IFS= read -r line; do
		printf '%s\r\n' "$line" > /tmp/${name}0
		sleep 1
	done < "$file"
done
