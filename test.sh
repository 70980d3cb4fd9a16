#!/usr/bin/env bash
# Installs what is missing, builds the three parts and runs the tests under Mono and Xvfb.
set -e
cd "$(dirname "$0")"
missing=""
for p in mono-devel libmono-system-windows-forms4.0-cil libgdiplus xvfb xauth; do
    dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends $missing
fi
# SovereignDLL connects to chat.example: point it at the stub server on this machine.
grep -q " chat.example" /etc/hosts || echo "127.0.0.1 chat.example" >> /etc/hosts
dotnet build Aurora.slnx
runner="$(dotnet nuget locals global-packages --list | sed 's/^[^:]*: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
cd out/tests
xvfb-run -a mono "$runner" Tests.dll
