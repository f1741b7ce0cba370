#!/usr/bin/env bash
# Starts the whole program: PostgreSQL with the schema, the Graph API stand-in (stubs/graph) and the
# site (Mono's FastCGI server behind nginx) at http://localhost:8080/. What already runs is left as it is.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/install.sh
top=$(pwd)
run=$top/.run
site=$top/PayPal.MST.Site
mkdir -p "$run/tmp" "$run/nginx" "$site/ImagensUsuarios"
alive() { [ -f "$run/$1.pid" ] && kill -0 "$(cat "$run/$1.pid")" 2>/dev/null; }

# PostgreSQL: Debian's cluster, run as the postgres user, with a database and user of the project's own.
if ! pg_isready -q -h localhost; then
    [ -n "$(pg_lsclusters -h)" ] || pg_createcluster "$(ls /usr/lib/postgresql | sort -V | tail -n 1)" main
    read -r version cluster _ < <(pg_lsclusters -h | head -n 1)
    pg_ctlcluster "$version" "$cluster" start
    until pg_isready -q -h localhost; do sleep 1; done
fi
as_postgres() { runuser -u postgres -- psql -qtA -c "$1"; }
[ "$(as_postgres "SELECT 1 FROM pg_roles WHERE rolname = 'paypal_mst'")" = 1 ] || as_postgres "CREATE ROLE paypal_mst LOGIN PASSWORD 'paypal_mst'"
[ "$(as_postgres "SELECT 1 FROM pg_database WHERE datname = 'paypal_mst'")" = 1 ] || as_postgres "CREATE DATABASE paypal_mst OWNER paypal_mst"
db() { PGPASSWORD=paypal_mst PGOPTIONS="-c client_min_messages=warning" psql -h localhost -U paypal_mst -d paypal_mst -v ON_ERROR_STOP=1 -qtA "$@"; }
db -f PayPal.MST.Model/MST.sql

# The Graph API stand-in answers as graph.facebook.com over HTTPS with a certificate that Mono trusts.
certs=$HOME/.config/.mono/httplistener
if [ ! -f "$certs/443.cer" ]; then
    mkdir -p "$certs"
    # Mono can't load a key whose private numbers are shorter than their full length: make another.
    until [ -f "$run/graph.key" ] && openssl rsa -in "$run/graph.key" -traditional 2>/dev/null | openssl asn1parse |
        awk 'NR >= 5 { split($0, a, " l="); if (a[2] + 0 < (NR == 5 ? 256 : 128)) short = 1 } END { exit short }'; do
        openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=graph.facebook.com" \
            -addext "subjectAltName=DNS:graph.facebook.com" -keyout "$run/graph.key" -out "$run/graph.pem" 2>/dev/null
    done
    openssl x509 -in "$run/graph.pem" -outform DER -out "$certs/443.cer"
    openssl rsa -in "$run/graph.key" -outform PVK -pvk-none -out "$certs/443.pvk" 2>/dev/null
    # Mono checks the name against any certificate trusted for it: drop those of earlier runs.
    for old in "$HOME"/.config/.mono/{certs,new-certs}/Trust/*; do
        if openssl x509 -inform DER -in "$old" -noout -subject 2>/dev/null | grep -q "CN = graph.facebook.com"; then rm -f "$old"; fi
    done
    cert-sync --quiet --user "$run/graph.pem"
fi
grep -q "graph.facebook.com" /etc/hosts || echo "127.0.0.1 graph.facebook.com" >> /etc/hosts
if ! alive graph; then
    setting() { db -c "SELECT \"Valor\" FROM \"Configuracao\" WHERE \"Codigo\" = '$1'"; }
    nohup mono "$run/GraphStandIn.exe" "$(setting FacebookAppID)" "$(setting FacebookAppSecret)" > "$run/graph.log" 2>&1 &
    echo $! > "$run/graph.pid"
fi

# The site.
if ! alive fastcgi; then
    TMPDIR=$run/tmp MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9000 > "$run/fastcgi.log" 2>&1 &
    echo $! > "$run/fastcgi.pid"
fi
if ! alive nginx; then
    sed -e "s#RUN_DIR#$run#g" -e "s#SITE_ROOT#$site#g" scripts/nginx.conf > "$run/nginx.conf"
    nginx -c "$run/nginx.conf"
fi
for _ in $(seq 120); do
    curl -sf -o /dev/null http://localhost:8080/Manifesto.aspx && break
    sleep 1
done
echo "The site is at http://localhost:8080/ (admin: http://localhost:8080/Admin/Default.aspx)"
