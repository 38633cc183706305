#!/usr/bin/env bash
# Starts the client as a player would: the stand-in servers (stubs/Server) on 127.0.0.1, then the host example.
# Arguments go to the host (--seconds S, --frames N, --input FILE). The servers stop when the client ends.
set -e
cd "$(dirname "$0")"
dotnet build -v q -nologo Game.sln > /dev/null
dotnet stubs/Server/bin/Debug/net10.0/Server.dll --game-port 9100 --http-port 9101 &
server=$!
trap 'kill $server' EXIT
sleep 1
WWW_HOST_MAP="eltsres.cdn.example=127.0.0.1:9101" dotnet host/bin/Debug/net10.0/Host.dll --press box_button --press button_yes "$@"
