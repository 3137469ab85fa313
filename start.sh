#!/usr/bin/env bash
# Builds the host stand-in, starts the link-data service stand-in on a free local port, runs the
# host against it under Mono in a virtual display, then stops the service.
set -euo pipefail
cd "$(dirname "$0")"
bash install.sh
dotnet build examples/Host -c Release
port=$(python3 -c "import socket; s = socket.socket(); s.bind(('127.0.0.1', 0)); print(s.getsockname()[1])")
python3 stubs/anchor_text_service.py "$port" stubs/anchor_text_rows.json &
service=$!
trap 'kill $service' EXIT
for _ in $(seq 50); do
    python3 -c "import socket; socket.create_connection(('127.0.0.1', $port), 1)" 2>/dev/null && break
    sleep 0.1
done
xvfb-run -a mono examples/Host/bin/Release/net48/Host.exe "http://127.0.0.1:$port/"
