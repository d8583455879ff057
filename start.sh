#!/usr/bin/env bash
# Builds, starts the local server in the background, points the app at it, runs the host (the phone's
# screen as text), and stops the server when the host ends.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Cytanix.sln -v q -nologo >&2
port="${SERVER_PORT:-5080}"
SERVER_PORT="$port" dotnet stubs/Server/bin/Debug/net10.0/Cytanix.Server.dll > >(sed -u "s/^/[server] /") 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until curl -s -o /dev/null "http://127.0.0.1:$port/api/auth/getSecurityQuestions"; do sleep 0.2; done
export API_BASE_URL="http://127.0.0.1:$port/api/" UPLOAD_BASE_URL="http://127.0.0.1:$port/api/"
dotnet stubs/Host/bin/Debug/net10.0/Host.dll
