#!/usr/bin/env bash
# Builds if needed, starts the policy-service stand-in, runs the example on the sample report,
# then stops the stand-in.
set -e
export LC_ALL=C.UTF-8
cd "$(dirname "$0")/.."
adres="${POLICE_ADRES:-http://127.0.0.1:8733/PoliceService}"
dotnet build TransferLibrary.sln -v q -nologo >/dev/null
mono stubs/PoliceService/bin/Debug/net48/PoliceService.exe "$adres" &
servis=$!
trap 'kill $servis 2>/dev/null' EXIT
sleep 3
mono example/bin/Debug/net48/Example.exe example/ornek-tahsilat.txt "$adres"
