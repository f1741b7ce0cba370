#!/usr/bin/env bash
# Installs what the project needs (Debian packages, NuGet restore) and builds it.
set -euo pipefail
cd "$(dirname "$0")/.."
packages="mono-complete mono-fastcgi-server4 ca-certificates-mono nginx-light postgresql openssl curl"
missing=$(for p in $packages; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$missing" ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q $missing
fi
dotnet build -nologo -v q PayPal.MST.Site/PayPal.MST.Site.csproj
mkdir -p .run
mcs -nologo -out:.run/GraphStandIn.exe -r:System.Web -r:System.Web.Extensions stubs/graph/GraphStandIn.cs
