#!/usr/bin/env bash
# Makes the certificate for the mail provider stand-in (stubs/Smtp) and adds it to this machine's trust store.
# Run as root; idempotent. The server loads $DIR/smtp.pfx (override with LORNEFEN_SMTP_CERT).
set -euo pipefail
DIR=/usr/local/share/lornefen-smtp
TRUST=/usr/local/share/ca-certificates/lornefen-smtp.crt
if [ -f "$DIR/smtp.pfx" ] && cmp -s "$DIR/smtp.crt" "$TRUST"; then
  echo "lornefen-smtp certificate already present in $DIR and trusted"
  exit 0
fi
mkdir -p "$DIR"
openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost" \
  -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" -addext "extendedKeyUsage=serverAuth" \
  -keyout "$DIR/smtp.key" -out "$DIR/smtp.crt" 2>/dev/null
openssl pkcs12 -export -inkey "$DIR/smtp.key" -in "$DIR/smtp.crt" -out "$DIR/smtp.pfx" -passout pass:
chmod 644 "$DIR/smtp.pfx"
cp "$DIR/smtp.crt" "$TRUST"
update-ca-certificates >/dev/null
echo "lornefen-smtp certificate made in $DIR and trusted"
