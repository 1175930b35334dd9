#!/usr/bin/env bash
# The start: builds, then the game (host/) reading typed commands from this terminal. When no
# server answers on localhost:8888 it starts the game's server stand-in (stubs/GameServer) there
# and stops it with the game; else it uses the one that answers and starts none.
# Usage: bash start.sh [save-folder]   (default: ./save)
set -euo pipefail
cd "$(dirname "$0")"
dotnet build host/Host.csproj -nologo -v q >/dev/null
if ! (exec 3<>/dev/tcp/127.0.0.1/8888) 2>/dev/null; then
  dotnet build stubs/GameServer/GameServer.csproj -nologo -v q >/dev/null
  dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll 8888 </dev/null >/dev/null 2>&1 &
  server=$!
  trap 'kill $server 2>/dev/null' EXIT
  for _ in $(seq 50); do
    (exec 3<>/dev/tcp/127.0.0.1/8888) 2>/dev/null && break
    sleep 0.2
  done
fi
dotnet host/bin/Debug/net10.0/Host.dll "${1:-save}"
