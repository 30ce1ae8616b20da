#!/usr/bin/env bash
# Start command: the company's backend stand-in on a free loopback port, then the phone with the app pointed at it.
# The backend's log goes to <deviceFolder>.servidor.log, its S3 bucket folder to <deviceFolder>.s3 and its open sessions
# to <deviceFolder>.sesiones.json; it stops when the phone quits.  Usage: bash iniciar.sh <deviceFolder>
set -euo pipefail
cd "$(dirname "$0")"
carpeta="${1:-/tmp/telefono}"
carpeta="${carpeta%/}"
dotnet build -v q -nologo stubs/Servidor/Servidor.csproj >&2
dotnet build -v q -nologo stubs/Dispositivo/Dispositivo.csproj >&2
tail -f /dev/null | dotnet stubs/Servidor/bin/Debug/net10.0/Servidor.dll --buzon "$carpeta.s3" --sesiones "$carpeta.sesiones.json" > "$carpeta.servidor.log" &
trap 'pkill -P $$ || true' EXIT
url=""
until [ -n "$url" ]; do sleep 0.2; url=$(head -n1 "$carpeta.servidor.log" 2>/dev/null || true); done
echo "backend: $url (log: $carpeta.servidor.log)" >&2
export MELMEVEL_SERVIDOR="$url" AWS_ENDPOINT_URL_S3="${url%/}"
dotnet stubs/Dispositivo/bin/Debug/net10.0/Dispositivo.dll "$carpeta"
