#!/usr/bin/env bash
# Starts the screen: the database cluster (scripts/db.sh), the build into web/bin,
# fastcgi-mono-server4 serving web/ on 127.0.0.1:9000 and nginx on 127.0.0.1:8080 in front of it.
# Then open http://127.0.0.1:8080/UID02154A.aspx?ZZLiveBlock=DEMO
set -euo pipefail
here=$(cd "$(dirname "$0")/.." && pwd)
run=${IXLELIN_RUN:-/var/tmp/ixlelin-site}
mkdir -p "$run"
bash "$here/scripts/db.sh"
dotnet build "$here/src/UserPanel.csproj" -nologo -v q
if [ -f "$run/fastcgi.pid" ]; then kill "$(cat "$run/fastcgi.pid")" 2>/dev/null || true; fi
if [ -f "$run/nginx.pid" ]; then kill "$(cat "$run/nginx.pid")" 2>/dev/null || true; fi
sleep 1
MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$here/web" /socket=tcp:127.0.0.1:9000 \
    /logfile="$run/fastcgi.log" /printlog=false > "$run/fastcgi.out" 2>&1 &
echo $! > "$run/fastcgi.pid"
cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
    access_log $run/nginx-access.log;
    client_body_temp_path $run;
    fastcgi_temp_path $run;
    server {
        listen 127.0.0.1:8080;
        root $here/web;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
nginx -c "$run/nginx.conf"
for i in $(seq 1 60); do
    if curl -fsS -o /dev/null "http://127.0.0.1:8080/UID02154A.aspx?ZZLiveBlock=DEMO"; then
        echo "open http://127.0.0.1:8080/UID02154A.aspx?ZZLiveBlock=DEMO"; exit 0
    fi
    sleep 2
done
echo "the site did not answer; see $run" >&2
exit 1
