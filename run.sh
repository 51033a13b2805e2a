#!/usr/bin/env bash
# ./run.sh       builds the screen and opens it (under xvfb-run when there is no display).
# ./run.sh test  builds the screen and its tests and runs them.
# Both start PostgreSQL on this machine when it is down, create the database and its schema
# when they are missing, and run the SQL Server stand-in (stubs/SqlServer) in front of it meanwhile.
# The tests empty their tables, so they get a database of their own, escolar_pruebas.
set -euo pipefail
cd "$(dirname "$0")"
PUERTO=14330 # the port of Data Source in src/App.config
BASE=escolar
[ "${1:-}" != test ] || BASE=escolar_pruebas
como_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else sudo -u postgres "$@"; fi; }

pg_isready -q || como_postgres pg_ctlcluster $(pg_lsclusters -h | awk 'NR == 1 { print $1, $2 }') start
como_postgres psql -tAc "SELECT 1 FROM pg_roles WHERE rolname = 'escolar'" | grep -q 1 ||
    como_postgres psql -qc "CREATE ROLE escolar LOGIN PASSWORD 'escolar'"
como_postgres psql -tAc "SELECT 1 FROM pg_database WHERE datname = '$BASE'" | grep -q 1 ||
    como_postgres createdb -O escolar $BASE

dotnet build stubs/SqlServer -o stubs/SqlServer/bin/out
dotnet stubs/SqlServer/bin/out/SqlServer.dll $PUERTO "Host=localhost;Database=$BASE;Username=escolar;Password=escolar" sql/escolar.sql &
STANDIN=$!
trap 'kill $STANDIN' EXIT
until (: > /dev/tcp/127.0.0.1/$PUERTO) 2>/dev/null; do kill -0 $STANDIN; sleep 0.5; done

if [ "${1:-}" = test ]; then
    xvfb-run -a dotnet test tests
else
    dotnet build src
    PROGRAMA=src/bin/Debug/net48/MateriasMasImpartidasxProfesor.exe
    if [ -n "${DISPLAY:-}" ]; then mono $PROGRAMA; else xvfb-run -a mono $PROGRAMA; fi
fi
