#!/usr/bin/env bash
# Builds the web sample, starts the API stand-in on 127.0.0.1:8163 and serves the sample on
# http://127.0.0.1:3765/Default.aspx (Mono's FastCGI server behind nginx) until stopped.
set -e
here=$(cd "$(dirname "$0")" && pwd)
cd "$here"
dotnet build 002_GALDENOROpenApiWebSample.csproj
dotnet build ../stubs/ApiStandIn/ApiStandIn.csproj
mkdir -p obj
rm -f obj/fastcgi.sock
trap 'kill $(jobs -p) 2>/dev/null' EXIT
dotnet ../stubs/ApiStandIn/bin/Debug/net10.0/ApiStandIn.dll --urls http://127.0.0.1:8163 &
http_proxy=http://127.0.0.1:8163 fastcgi-mono-server4 --applications=/:"$here/src" --socket=unix:"$here/obj/fastcgi.sock" &
nginx -p "$here/" -c nginx.conf &
wait -n
