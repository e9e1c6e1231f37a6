#!/usr/bin/env bash
# Builds the library and runs all tests, with the SMTP server of stubs/smtp and the example site running.
set -e
cd "$(dirname "$0")/.."
work=$(mktemp -d)
trap 'kill $(cat "$work"/*.pid 2>/dev/null) 2>/dev/null || true; rm -rf "$work"' EXIT

# SMTP server on 127.0.0.1:25 with a self-signed certificate for localhost, made once and trusted by Mono
# (a second certificate of the same name in Mono's store would break the first one's validation).
cert="$HOME/.config/evtelio-smtp"
if [ ! -f "$cert/cert.pem" ]; then
    mkdir -p "$cert"
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=localhost -addext subjectAltName=DNS:localhost \
        -keyout "$cert/key.pem" -out "$cert/cert.pem" 2>/dev/null
    cert-sync --user "$cert/cert.pem" >/dev/null
fi
# The user and password are also the example site's (example/Web.config).
export EVTELIO_MAILDIR="$work/maildir" EVTELIO_MAIL_USER=mailer@example.com EVTELIO_MAIL_PASSWORD=test-secret
/usr/bin/python3 stubs/smtp/server.py "$EVTELIO_MAILDIR" "$EVTELIO_MAIL_USER" "$EVTELIO_MAIL_PASSWORD" \
    "$cert/cert.pem" "$cert/key.pem" 2>/dev/null &
echo $! > "$work/smtp.pid"
timeout 20 bash -c 'until echo > /dev/tcp/127.0.0.1/25; do sleep 0.2; done' 2>/dev/null

# The example site, for the tests of what runs inside ASP.NET.
export PORT=${PORT:-8080} EVTELIO_EXAMPLE_DIR="$PWD/example"
export EVTELIO_EXAMPLE_URL="http://127.0.0.1:$PORT/"
bash example/run.sh &
echo $! > "$work/site.pid"
timeout 120 bash -c 'until curl -sf -o /dev/null "${EVTELIO_EXAMPLE_URL}Home/Login"; do sleep 1; done'

dotnet test tests/EVTELIO.Core.Tests
