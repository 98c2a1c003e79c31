#!/usr/bin/env bash
# The start: brings up the game server stand-in on this machine, runs the host (Unity's part)
# against it, then stops the server.   bash start.sh [frames]
set -e
cd "$(dirname "$0")"
dotnet build Game.sln -v q -nologo >/dev/null
dotnet stubs/Server/bin/Debug/net10.0/Server.dll &
server=$!
trap 'kill $server' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/3000) 2>/dev/null; do sleep 0.2; done
dotnet host/bin/Debug/net10.0/Host.dll "$@"
