#!/usr/bin/env bash
# One command for a clean checkout: installs Mono and PostgreSQL from Debian when missing, starts
# the cluster, recreates the database from the schema, then runs the tests (default) or the example.
#   bash run.sh [test|example]
set -euo pipefail
cd "$(dirname "$0")"
what=${1:-test}
db=brineria

if ! command -v mono >/dev/null || ! command -v pg_ctlcluster >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete postgresql >/dev/null
fi
version=$(ls /etc/postgresql | sort -n | tail -n 1)
# A machine restored from one with the cluster up keeps its socket lock, which stops the start.
if pg_lsclusters -h "$version" main | grep -q ' down '; then rm -f /var/run/postgresql/.s.PGSQL.*.lock; fi
pg_ctlcluster "$version" main start >/dev/null 2>&1 || true
# A minute at most for the cluster, then its log and a failure, not an endless wait.
tries=0
until pg_isready -q -h localhost; do
    [ $((tries += 1)) -le 60 ] || { tail -n 20 /var/log/postgresql/*.log; exit 1; }
    sleep 1
done
su postgres -c "psql -q -c \"ALTER USER postgres PASSWORD 'postgres'\""

export PGHOST=localhost PGUSER=postgres PGPASSWORD=postgres PGOPTIONS=--client-min-messages=warning
dropdb --if-exists "$db"
createdb "$db"
for sql in stubs/NpgsqlEntityStandIn.sql src/Model/General.sql src/Model/Lotto.sql src/Model/Accounting.sql \
           src/Model/Recharge.sql src/Model/Procedures.sql; do
    psql -q -v ON_ERROR_STOP=1 -d "$db" -f "$sql"
done

if [ "$what" = example ]; then
    dotnet build -nologo -v q example/Example.csproj
    mono example/bin/Debug/net48/Example.exe
else
    status=0 log=$(mktemp)
    dotnet test tests/BrineRia.Tests > "$log" 2>&1 || status=$?
    cat "$log"
    # The plain closing line: "N passed, N failed".
    sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\),.*/\2 passed, \1 failed/p' "$log" | tail -n 1
    exit "$status"
fi
