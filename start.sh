#!/bin/bash
# Starts the module: builds it, creates the database from the schema when it is absent, and
# serves src/ with fastcgi-mono-server4 behind nginx on 127.0.0.1 until it is stopped.
set -euo pipefail
HTTP_PORT=8080
FASTCGI_PORT=9000
cd "$(dirname "$0")"
root=$PWD/src
run=$(mktemp -d)
dotnet build src -v q -nologo
[ -f src/App_Data/OperationHours.db ] || python3 -c 'import sqlite3, sys; sqlite3.connect(sys.argv[1]).executescript(open(sys.argv[2]).read())' \
    src/App_Data/OperationHours.db src/App_Data/OperationHours.sql
cat > "$run/nginx.conf" <<EOF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$HTTP_PORT;
        root $root;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
        }
    }
}
EOF
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$FASTCGI_PORT &
nginx -c "$run/nginx.conf" -p "$run" &
echo "Opening hours: http://127.0.0.1:$HTTP_PORT/ManageOperationHours.aspx"
wait
