#!/usr/bin/env bash
# Starts the game server stand-in on a free port of 127.0.0.1 and the player with it as its HTTP proxy.
# The player reads its commands from standard input.
set -e
cd "$(dirname "$0")/.."
dotnet build example/Player.csproj -nologo -v q >&2
dotnet build stubs/GameServer/GameServer.csproj -nologo -v q >&2
port=${PORT:-$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')}
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" ${SERVER_DATA:+"$SERVER_DATA"} >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.1; done
http_proxy=http://127.0.0.1:$port dotnet example/bin/Debug/net10.0/Player.dll
