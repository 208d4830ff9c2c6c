#!/usr/bin/env bash
# Synchronic World's commands (see README.md), run as root:
#   ./run.sh serve    PostgreSQL, then the web service on http://127.0.0.1:8080/ until stopped
#   ./run.sh client   the console client, against that service
#   ./run.sh test     builds, starts what the tests need on a database of their own, runs every test
set -euo pipefail
cd "$(dirname "$0")"
top=$PWD
run=$top/.run
pids=()
trap '[ ${#pids[@]} -eq 0 ] || kill "${pids[@]}" 2>/dev/null || true' EXIT

build() {
    dotnet build SynchronicWorld.slnx -nologo -v q -clp:ErrorsOnly
}

admin() {
    PGOPTIONS="-c client_min_messages=warning" runuser -u postgres -- psql -qtAX -v ON_ERROR_STOP=1 "$@"
}

# database NAME [anew]: starts PostgreSQL; a database that is not there yet (or is made anew) gets
# the schema and its rows.
database() {
    pg_ctlcluster 15 main start >/dev/null 2>&1 || true
    until admin -c 'SELECT 1' >/dev/null 2>&1; do sleep 1; done
    [ "${2:-}" != anew ] || admin -c "DROP DATABASE IF EXISTS $1"
    [ -n "$(admin -c "SELECT 1 FROM pg_roles WHERE rolname = 'synchronicworld'")" ] ||
        admin -c "CREATE ROLE synchronicworld LOGIN PASSWORD 'synchronicworld'"
    if [ -z "$(admin -c "SELECT 1 FROM pg_database WHERE datname = '$1'")" ]; then
        admin -c "CREATE DATABASE $1 OWNER synchronicworld"
        PGPASSWORD=synchronicworld psql -qX -v ON_ERROR_STOP=1 -h 127.0.0.1 -U synchronicworld -d "$1" \
            -f 002_SynchronicWorld/schema.sql
    fi
}

# web FOLDER PORT: mono's FastCGI server for the web folder, behind nginx on 127.0.0.1:PORT.
web() {
    local fastcgi=$(($2 + 1))
    mkdir -p "$run/tmp"
    cat > "$run/nginx-$2.conf" <<EOF
daemon off;
pid $run/nginx-$2.pid;
error_log $run/nginx-$2.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/tmp; fastcgi_temp_path $run/tmp; proxy_temp_path $run/tmp;
    uwsgi_temp_path $run/tmp; scgi_temp_path $run/tmp;
    server {
        listen 127.0.0.1:$2;
        root $1;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$fastcgi;
        }
    }
}
EOF
    fastcgi-mono-server4 /applications=/:"$1" /socket=tcp:127.0.0.1:$fastcgi > "$run/fastcgi-$2.log" 2>&1 &
    pids+=($!)
    nginx -c "$run/nginx-$2.conf" -p "$run" &
    pids+=($!)
    # The first request starts the application domain and takes a few seconds.
    for _ in $(seq 120); do
        curl -sf "http://127.0.0.1:$2/Event/Statuses" >/dev/null && return 0
        sleep 1
    done
    echo "the web service did not answer on port $2; see $run" >&2
    return 1
}

case "${1:-}" in
    serve)
        build
        database synchronicworld
        web "$top/002_SynchronicWorld" 8080
        echo "Synchronic World serves on http://127.0.0.1:8080/ (Ctrl-C stops it)"
        wait
        ;;
    client)
        exec mono 001_SynchronicWorldConsole/bin/Debug/net48/SynchronicWorldConsole.exe
        ;;
    test)
        build
        database synchronicworld_test anew
        # The service under test is the built web folder on the test database.
        rm -rf "$run/web-test" && mkdir -p "$run/web-test"
        cp -r 002_SynchronicWorld/Global.asax 002_SynchronicWorld/bin "$run/web-test"
        sed 's/Database=synchronicworld;/Database=synchronicworld_test;/' 002_SynchronicWorld/Web.config > "$run/web-test/Web.config"
        web "$run/web-test" 8090
        dotnet test tests/SynchronicWorld.Tests --no-build -nologo
        ;;
    *)
        sed -n '2,5p' "$0"
        exit 2
        ;;
esac
