#!/usr/bin/env bash
# Starts the SQL Server stand-in: a private PostgreSQL cluster (local trust authentication,
# 127.0.0.1:$PGPORT) and the TDS server of this folder on 127.0.0.1:$SQLPORT.
# A second run finds both running and leaves them as they are.
set -e
here=$(cd "$(dirname "$0")" && pwd)
PGPORT=${PGPORT:-55432}
SQLPORT=${SQLPORT:-1433}
PGDATA=${PGDATA:-/tmp/eshiksha-pgdata}
PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
export PATH="$PGBIN:$PATH"
as_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

if ! pg_isready -q -h 127.0.0.1 -p "$PGPORT"; then
  if [ ! -s "$PGDATA/PG_VERSION" ]; then
    mkdir -p "$PGDATA"
    if [ "$(id -u)" = 0 ]; then chown postgres "$PGDATA"; fi
    as_postgres initdb -D "$PGDATA" -U postgres -A trust >/dev/null
  fi
  as_postgres pg_ctl -D "$PGDATA" -l "$PGDATA/server.log" -w \
    -o "-p $PGPORT -c listen_addresses=127.0.0.1 -k /tmp -c datestyle=iso,mdy" start >/dev/null
fi

if ! listening "$SQLPORT"; then
  dotnet build -c Release "$here/SqlServer.csproj" -v q -nologo >/dev/null
  nohup dotnet "$here/bin/Release/net10.0/SqlServer.dll" "$SQLPORT" "$PGPORT" >/tmp/eshiksha-sqlserver.log 2>&1 &
  for _ in $(seq 120); do listening "$SQLPORT" && break; sleep 0.5; done
  listening "$SQLPORT" || { echo "SQL Server stand-in did not start; see /tmp/eshiksha-sqlserver.log" >&2; exit 1; }
fi

# A first start, with no main database yet, makes the one named in src/App.config with the example
# year of src/Database/ExampleYear.sql, and that year's school database. One that exists is kept.
psql() { "$PGBIN/psql" -q -X -v ON_ERROR_STOP=1 -h 127.0.0.1 -p "$PGPORT" -U postgres "$@"; }
exists() { [ -n "$(psql -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = '$1'")" ]; }
main=$(sed -n 's/.*key="DatabaseName" value="\([^"]*\)".*/\1/p' "$here/../../src/App.config")
if ! exists "$main"; then
  "$here/createdb.sh" "$main"
  psql -d "$main" -f "$here/../../src/Database/ExampleYear.sql"
  school=$(psql -d "$main" -tAc "SELECT DatabaseName || to_char(FromDate, 'YY-') || to_char(ToDate, 'YY') FROM AyMaster")
  exists "$school" || "$here/createdb.sh" "$school"
fi
