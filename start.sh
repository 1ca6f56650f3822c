#!/usr/bin/env bash
# Builds, then starts on loopback the stand-in server of stubs/ (18082), Default.aspx under
# fastcgi-mono-server4 (18081) and nginx (18080). "bash start.sh" serves the page until Ctrl-C;
# "bash start.sh test" runs every test against them instead, then stops them.
set -e
cd "$(dirname "$0")"
run=$PWD/.run
export MONO_IOMAP=all
dotnet build BackEnd.slnx -v q -nologo
mkdir -p "$run"
trap 'kill $(jobs -p) 2>/dev/null' EXIT
mono stubs/bin/Debug/net48/Stubs.exe 18082 &
http_proxy=http://127.0.0.1:18082 fastcgi-mono-server4 /applications=/:"$PWD/LastFMWeb" /socket=tcp:127.0.0.1:18081 > "$run/fastcgi.log" 2>&1 &
nginx -p "$run/" -e error.log -c "$PWD/LastFMWeb/nginx.conf" &
for i in $(seq 60); do curl -sfo /dev/null http://127.0.0.1:18080/Default.aspx && break; sleep 1; done
echo "Page: http://127.0.0.1:18080/Default.aspx?artist=Copper+Harbour&album=Low+Tide&lang=en"
if [ "$1" = test ]; then
  dotnet test BackEnd.slnx --no-build
else
  wait
fi
