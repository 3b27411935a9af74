#!/usr/bin/env bash
# Starts the server with its stand-ins (README "Start the programs"): the RavenDB server stand-in on
# 8080 and the vendor cloud stand-in on 8099 in the background, then the server in the foreground,
# which runs until its input closes; the stand-ins are ended when it ends.
cd "$(dirname "$0")"
export MONO_IOMAP=all
mono stubs/Raven.Server/bin/Debug/Raven.Server.exe 8080 data/raven & raven=$!
mono stubs/BrataLorServer/bin/Debug/BrataLorServer.exe 8099 data/cloud & cloud=$!
trap 'kill $raven $cloud' EXIT
cd RalmeVia.Server/bin/Debug && mono RalmeVia.Server.exe /c
