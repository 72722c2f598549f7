#!/usr/bin/env bash
# Starts the game server stand-in and the game together. The game reads its commands on standard
# input; arguments go to the game (e.g. -screen-width 1136 -screen-height 640).
set -e
cd "$(dirname "$0")/.."
port=${GAME_SERVER_PORT:-8765}
dotnet build host/Host.csproj -v q -nologo >&2
python3 stubs/server/serve.py "$port" 2>>"${GAME_SERVER_LOG:-/tmp/game-server.log}" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 0.3
GAME_SERVER_URL=http://127.0.0.1:$port dotnet host/bin/Debug/net10.0/host.dll "$@"
