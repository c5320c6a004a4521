#!/bin/sh
# Stand-in for starting the game on a device with its servers up: writes the world map, builds the host, starts the server stand-in (its output in bin/server.log), waits until it listens, runs the host with the given options and stops the stand-in when the host ends.
# Usage: stubs/Host/start.sh [--frames N] [--size 1024x768]
set -e
cd "$(dirname "$0")"
python3 ../GameServer/makemap.py
dotnet build -v q -nologo Host.csproj
../GameServer/start.sh >bin/server.log 2>&1 &
server=$!
trap 'kill $server' EXIT
trap 'exit 130' INT TERM
until grep -q "Game server stand-in on" bin/server.log; do kill -0 $server; sleep 1; done
MONO_IOMAP=all mono bin/Debug/net48/KingdomsHost.exe "$@"
