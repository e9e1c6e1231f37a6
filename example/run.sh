#!/usr/bin/env bash
# Builds the example site and serves it on http://127.0.0.1:$PORT/ (8080 by default) until stopped:
# fastcgi-mono-server4 (on $FASTCGI_PORT, 9000 by default) behind nginx.
set -e
cd "$(dirname "$0")"
port=${PORT:-8080}
fastcgi=${FASTCGI_PORT:-9000}
dotnet build Example.csproj
mkdir -p App_Data

run=$(mktemp -d)
trap 'kill $(cat "$run"/*.pid) 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit' INT TERM
sed "s|@PORT@|$port|; s|@FASTCGI@|$fastcgi|; s|@ROOT@|$PWD|; s|@RUN@|$run|" nginx.conf > "$run/nginx.conf"
fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:$fastcgi &
echo $! > "$run/fastcgi.pid"
nginx -c "$run/nginx.conf" &
echo "Serving http://127.0.0.1:$port/"
wait
