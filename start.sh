#!/usr/bin/env bash
# Starts the program as its users run it, against the stand-in server: builds, installs the shipped
# Properties.xml into the data folder when none is there yet, starts stubs/StubServer on port 18080,
# puts the browser stand-in stubs/IExplore.exe on PATH and runs the program with Mono.
set -e
cd "$(dirname "$0")"
dotnet build GainQVoice.sln -v q -nologo
data=/usr/share/Gain/QVoice/resources
[ -f $data/Properties.xml ] || { mkdir -p $data; cp 001_GainQVoice/resources/Properties.xml $data/; }
mono stubs/bin/Debug/net48/StubServer.exe 18080 &
trap "kill $!" EXIT
export MONO_IOMAP=all PATH="$PWD/stubs:$PATH"
mono 001_GainQVoice/bin/Debug/net48/GainQVoice.exe
