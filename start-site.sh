#!/bin/bash
# Starts the web site on http://127.0.0.1:PORT/ (first argument, default 8080): MariaDB (started
# if it is not running; CategoriesDB and its login created if missing), the site built, then
# fastcgi-mono-server4 on PORT+1 behind nginx. Their process ids go to run/site-PORT.pids.
set -e
cd "$(dirname "$0")"
port=${1:-8080}
site=$PWD/ComboBoxesWithRIAWeb
run=$PWD/run
mkdir -p "$run"
if ! mysqladmin ping >/dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    mysqld_safe --bind-address=127.0.0.1 --port=3306 >/dev/null 2>&1 &
    for i in $(seq 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
fi
mysql < "$site/CategoriesDB.sql"
dotnet build -nologo -v q "$site" >"$run/build.log" || { cat "$run/build.log"; exit 1; }
cat > "$run/nginx-$port.conf" <<CONF
daemon off;
pid $run/nginx-$port.pid;
error_log $run/nginx-$port.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$((port + 1));
        }
    }
}
CONF
fastcgi-mono-server4 --applications=/:"$site" --socket=tcp:127.0.0.1:$((port + 1)) >"$run/fastcgi-$port.log" 2>&1 &
echo $! > "$run/site-$port.pids"
nginx -c "$run/nginx-$port.conf" &
echo $! >> "$run/site-$port.pids"
# The first request waits for ASP.NET to start; a reply also shows the database answers.
for i in $(seq 60); do curl -sf -o /dev/null "http://127.0.0.1:$port/ComboBoxesWithRIA-Web-CategoriesDomainService.svc/GetCategories" && break; sleep 1; done
echo "site on http://127.0.0.1:$port/ (stop: kill \$(cat run/site-$port.pids))"
