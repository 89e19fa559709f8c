#!/usr/bin/env bash
# Makes the stand-in server's HTTPS certificate (for 127.0.0.1 and localhost) under cert/, signed by a
# local authority that the machine then trusts (update-ca-certificates; needs root). Runs once: an
# existing certificate is kept.
set -euo pipefail
cd "$(dirname "$0")"
command -v openssl >/dev/null && command -v update-ca-certificates >/dev/null ||
  { apt-get update -qq && apt-get install -y -qq openssl ca-certificates >/dev/null; }
mkdir -p cert
if [ ! -f cert/server.crt ] || [ ! -f cert/server.key ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Fabric stand-in authority" \
    -keyout cert/ca.key -out cert/ca.crt \
    -addext "basicConstraints=critical,CA:TRUE" -addext "keyUsage=critical,keyCertSign,cRLSign" 2>/dev/null
  openssl req -newkey rsa:2048 -nodes -subj "/CN=127.0.0.1" -keyout cert/server.key -out cert/server.csr 2>/dev/null
  printf 'basicConstraints=CA:FALSE\nkeyUsage=critical,digitalSignature,keyEncipherment\nextendedKeyUsage=serverAuth\nsubjectAltName=IP:127.0.0.1,DNS:localhost\n' > cert/server.ext
  openssl x509 -req -in cert/server.csr -CA cert/ca.crt -CAkey cert/ca.key -CAcreateserial -days 3650 \
    -extfile cert/server.ext -out cert/server.crt 2>/dev/null
  rm -f cert/server.csr cert/server.ext cert/ca.srl
fi
if ! cmp -s cert/ca.crt /usr/local/share/ca-certificates/fabric-stand-in.crt; then
  cp cert/ca.crt /usr/local/share/ca-certificates/fabric-stand-in.crt
  update-ca-certificates >/dev/null
fi
echo "certificate: $(pwd)/cert/server.crt (trusted through /usr/local/share/ca-certificates/fabric-stand-in.crt)"
