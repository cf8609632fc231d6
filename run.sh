#!/usr/bin/env bash
# Starts the game: builds it, starts the game server stand-in on 127.0.0.1 and then the player with
# GAME_SERVER pointing at it; the server stops when the player ends. Arguments go to the player
# (--channel CODE, --force-login ID, --debug). PORT and SERVER_VERSION set the server's port and version.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8931}
dotnet build player -nologo -v q >&2
dotnet build stubs/GameServer -nologo -v q >&2
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$PORT" "${SERVER_VERSION:-1.1}" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null; do sleep 0.1; done
GAME_SERVER="http://127.0.0.1:$PORT" dotnet player/bin/Debug/net10.0/Player.dll "$@"
