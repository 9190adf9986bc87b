#!/bin/sh
# Starts, in the background on 127.0.0.1, every stand-in the running program talks to:
#   the licence server (stubs/LicenseServer, port 8790), the API server (stubs/ApiServer, 8791),
#   the protection core (stubs/ProtectionCore, 8792) and the engine service (stubs/EngineService,
#   answering in $HOME/.local/share/AlraVia/Engine/EngineService).
# Start them with the same HOME as the program. API_LATEST_VERSION=<version> makes the API server
# offer that version as an update. Their output goes to $STUBS_LOG (default /tmp/alravia-stubs).
# It prints the command that stops them.
set -e
here=$(cd "$(dirname "$0")" && pwd)
log=${STUBS_LOG:-/tmp/alravia-stubs}
mkdir -p "$log"

exe() { # the built stand-in, built first when missing
    path="$here/$1/bin/Debug/net48/$1.exe"
    [ -f "$path" ] || dotnet build -v q "$here/$1/$1.csproj" >"$log/$1.build.log"
    echo "$path"
}

python3 "$here/LicenseServer/license_server.py" >"$log/license_server.log" 2>&1 &
pids="$!"
mono "$(exe ApiServer)" 8791 ${API_LATEST_VERSION:-} >"$log/ApiServer.log" 2>&1 &
pids="$pids $!"
mono "$(exe ProtectionCore)" 8792 >"$log/ProtectionCore.log" 2>&1 &
pids="$pids $!"
mono "$(exe EngineService)" >"$log/EngineService.log" 2>&1 &
pids="$pids $!"

echo "stand-ins started (logs in $log): licence 8790, API 8791, protection core 8792, engine service"
echo "stop them with: kill $pids"
