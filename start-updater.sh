#!/usr/bin/env bash
# Starts the updater with its update server stand-in (README "Start the programs"): the stand-in in
# the background on the port of RalmeVia.Updater.exe.config's CommandCenter (9005) with its
# CommandCenterApiKey and the versions folder data/versions, then the updater in the foreground,
# which runs until its input closes; the stand-in is ended when it ends.
cd "$(dirname "$0")"
export MONO_IOMAP=all
mono stubs/CommandCenter/bin/Debug/CommandCenter.exe 9005 data/versions local-command-center-key & center=$!
trap 'kill $center' EXIT
cd RalmeVia.Updater/bin/Debug && mono RalmeVia.Updater.exe /c
