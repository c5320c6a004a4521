#!/bin/sh
# Stand-in for the game's servers: makes the self-signed certificate (once), builds and runs the stand-in on 127.0.0.1.
# Usage: stubs/GameServer/start.sh [--port=8443] [--password=kingdoms]
set -e
cd "$(dirname "$0")"
mkdir -p bin/cert
if [ ! -f bin/cert/server.pfx ]; then
	openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=127.0.0.1" -keyout bin/cert/key.pem -out bin/cert/cert.pem 2>/dev/null
	openssl pkcs12 -export -inkey bin/cert/key.pem -in bin/cert/cert.pem -out bin/cert/server.pfx -passout pass:kingdoms -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1
fi
dotnet build -v q -nologo GameServer.csproj
exec mono bin/Debug/net48/GameServer.exe --pfx=bin/cert/server.pfx "$@"
