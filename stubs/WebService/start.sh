#!/usr/bin/env bash
# Starts the web service and SMS gateway stand-in on 127.0.0.1:$WEBPORT, keeping its files
# under $WEBROOT. A second run finds it running and leaves it as it is.
set -e
here=$(cd "$(dirname "$0")" && pwd)
WEBPORT=${WEBPORT:-8090}
WEBROOT=${WEBROOT:-/tmp/eshiksha-web}
listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
if ! listening "$WEBPORT"; then
  dotnet build -c Release "$here/WebService.csproj" -v q -nologo >/dev/null
  nohup dotnet "$here/bin/Release/net10.0/WebService.dll" "$WEBPORT" "$WEBROOT" >/tmp/eshiksha-webservice.log 2>&1 &
  for _ in $(seq 120); do listening "$WEBPORT" && break; sleep 0.5; done
  listening "$WEBPORT" || { echo "web service stand-in did not start; see /tmp/eshiksha-webservice.log" >&2; exit 1; }
fi
