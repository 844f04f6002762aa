#!/usr/bin/env bash
# Starts the game server stand-in, then the client (Host.exe) on this terminal's input;
# stops the server when the client ends.
set -e
cd "$(dirname "$0")"
[ -f host/bin/Debug/net48/Host.exe ] && [ -f stubs/GameServer/bin/Debug/net48/GameServer.exe ] \
  || { dotnet build host/Host.csproj -v q -nologo >&2; dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >&2; }
export GAME_SERVER_HOST="${GAME_SERVER_HOST:-127.0.0.1}"
mono stubs/GameServer/bin/Debug/net48/GameServer.exe > "${SERVER_LOG:-/tmp/gameserver.log}" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
# Waits (up to 10 s) until the REST side answers: the client checks its version there first.
for i in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/9097) 2>/dev/null && break; sleep 0.1; done
mono host/bin/Debug/net48/Host.exe
