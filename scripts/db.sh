#!/usr/bin/env bash
# Creates (once) and starts the private PostgreSQL 15 cluster on 127.0.0.1:55432, then loads
# db/ixlelin.sql into database ixlelin, which resets it. It stands in for the product's own
# database server. Run as root or as postgres.
set -euo pipefail
here=$(cd "$(dirname "$0")/.." && pwd)
data=${IXLELIN_PGDATA:-/var/tmp/ixlelin-pg}
bin=/usr/lib/postgresql/15/bin
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
if [ ! -f "$data/PG_VERSION" ]; then
    mkdir -p "$data" && chown postgres: "$data" 2>/dev/null || true
    as_pg "$bin/initdb" -D "$data" -U postgres -A trust -E UTF8 --locale=C.UTF-8 >/dev/null
fi
if ! as_pg "$bin/pg_ctl" -D "$data" status >/dev/null 2>&1; then
    as_pg "$bin/pg_ctl" -D "$data" -l "$data/server.log" -w \
        -o "-c listen_addresses=127.0.0.1 -p 55432 -k /tmp" start >/dev/null
fi
psql="psql -h 127.0.0.1 -p 55432 -U postgres -v ON_ERROR_STOP=1 -q"
$psql -d postgres -tc "SELECT 1 FROM pg_database WHERE datname = 'ixlelin'" | grep -q 1 || $psql -d postgres -c "CREATE DATABASE ixlelin"
$psql -d ixlelin -f "$here/db/ixlelin.sql" >/dev/null
echo "database ixlelin ready on 127.0.0.1:55432"
