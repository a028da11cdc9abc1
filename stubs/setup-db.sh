#!/bin/bash
# Creates the stand-in Millewin database (role millewin, databases millewin and millewin_test), loads the schema
# and the example data, and writes the example attachments into the main path (first argument, default ~/millewin/wmdata).
# Run as root with PostgreSQL started.
set -euo pipefail
cd "$(dirname "$0")"
WMDATA="$(realpath -m "${1:-$HOME/millewin/wmdata}")"
su postgres -c "psql -qtAc \"SELECT 1 FROM pg_roles WHERE rolname='millewin'\"" | grep -q 1 \
  || su postgres -c "psql -qc \"CREATE ROLE millewin LOGIN PASSWORD 'millewin'\""
for db in millewin millewin_test; do
  su postgres -c "psql -qtAc \"SELECT 1 FROM pg_database WHERE datname='$db'\"" | grep -q 1 \
    || su postgres -c "psql -qc \"CREATE DATABASE $db OWNER millewin\""
done
export PGPASSWORD=millewin PGOPTIONS="-c client_min_messages=warning"
psql -q -h localhost -U millewin -d millewin -v ON_ERROR_STOP=1 -f millewin.sql
sed "s|@WMDATA@|$WMDATA|g" esempio.sql | psql -q -h localhost -U millewin -d millewin -v ON_ERROR_STOP=1
mkdir -p "$WMDATA"
rm -rf "$WMDATA"/*
cp -r esempi/. "$WMDATA"/
for n in $(seq 1 55); do echo "Allegato di prova numero $n" > "$WMDATA/serie_$n.txt"; done
echo "Database millewin pronto; allegati di esempio in $WMDATA"
