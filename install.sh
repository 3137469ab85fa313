#!/usr/bin/env bash
# Installs what building and running under Mono needs, where it is missing: Debian's Mono,
# libgdiplus, Xvfb with xauth, and Python for the service stand-in.
set -euo pipefail
missing=()
for package in mono-devel libgdiplus xvfb xauth; do
    dpkg-query -W -f='${Status}' "$package" 2>/dev/null | grep -q "install ok installed" || missing+=("$package")
done
command -v python3 >/dev/null || missing+=(python3)
if [ ${#missing[@]} -gt 0 ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y "${missing[@]}"
fi
