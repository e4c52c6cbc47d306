#!/usr/bin/env bash
# Starts WBGT Mailing System under Mono with its stand-ins, and stops them when it ends:
#   Xvfb (when no DISPLAY is set), the WBGT logger stand-in (stubs/wbgt-logger), an SMTP server
#   on 127.0.0.1:25 that prints every mail it receives (Debian's python3-aiosmtpd) and the update
#   server stand-in (stubs/update-server, with updates.example pointed at 127.0.0.1).
# Needs root (ports 25 and 80, /etc/hosts, the logger's link /de).
#
# usage: stubs/start.sh [/OUT] [/IN] [--readings FILE] [--seconds N] [--outdoor]
#   /OUT, /IN        passed to the program
#   --readings FILE  the logger's readings (default stubs/wbgt-logger/readings.txt)
#   --seconds N      real seconds per logger record (default 60)
#   --outdoor        the logger records the outdoor WBGT
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
readings=$root/stubs/wbgt-logger/readings.txt
seconds=60
outdoor=
args=()
while [ $# -gt 0 ]; do
  case "$1" in
    --readings) readings=$(realpath "$2"); shift 2 ;;
    --seconds) seconds=$2; shift 2 ;;
    --outdoor) outdoor=--outdoor; shift ;;
    *) args+=("$1"); shift ;;
  esac
done

out=$root/src/bin/Release/net48
dotnet build "$root/src" -c Release -v q -nologo
gcc -shared -fPIC -O2 -o "$out/libwin32.so" "$root/stubs/win32/win32.c"
gcc -shared -fPIC -O2 -o "$out/libptyserial.so" "$root/stubs/wbgt-logger/ptyserial.c" -ldl

pids=()
host=updates.example
added_host=
cleanup() {
  kill "${pids[@]}" 2>/dev/null || true
  [ -z "$added_host" ] || sed -i "/^127.0.0.1 $host\$/d" /etc/hosts
}
trap cleanup EXIT

if [ -z "$DISPLAY" ]; then
  Xvfb :99 -screen 0 1024x768x24 >/dev/null 2>&1 & pids+=($!)
  export DISPLAY=:99
  sleep 1
fi
python3 "$root/stubs/wbgt-logger/wbgt_logger.py" "$readings" --seconds "$seconds" $outdoor & pids+=($!)
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:25 & pids+=($!)
if ! grep -q "[[:space:]]$host\$" /etc/hosts; then
  echo "127.0.0.1 $host" >> /etc/hosts
  added_host=1
fi
python3 -m http.server 80 --bind 127.0.0.1 --directory "$root/stubs/update-server" >/dev/null 2>&1 & pids+=($!)
sleep 1

# Mono lists other Mono processes under the runtime binary's name: a copy named after the program
# lets the program find a second running copy of itself
cp -u "$(readlink -f "$(command -v mono)")" "$out/WBGT_MailingSystem"
cd "$out"
MONO_IOMAP=all LD_PRELOAD="$out/libptyserial.so" ./WBGT_MailingSystem WBGT_MailingSystem.exe "${args[@]}"
