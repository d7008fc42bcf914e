#!/usr/bin/env bash
# Makes the database NAME on the SQL Server stand-in from src/Database/Schema.sql,
# replacing one of that name. Usage: createdb.sh NAME
set -e
here=$(cd "$(dirname "$0")" && pwd)
PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
psql() { PGOPTIONS="-c client_min_messages=warning" "$PGBIN/psql" -q -X -v ON_ERROR_STOP=1 -h 127.0.0.1 -p "${PGPORT:-55432}" -U postgres "$@"; }
psql -d postgres -c "DROP DATABASE IF EXISTS \"$1\" WITH (FORCE)" -c "CREATE DATABASE \"$1\"" >/dev/null
psql -d "$1" -f "$here/../../src/Database/Schema.sql" >/dev/null
