#!/usr/bin/env bash
# Builds and starts Pelne To: the SQL Server and mail stand-ins, fastcgi-mono-server4 and nginx.
# PORT (default 8080) is the web port; the stand-ins and FastCGI take PORT+1..PORT+3.
# RUN_DIR (default run/PORT) holds the database file, the logs and the served web root.
set -euo pipefail
cd "$(dirname "$0")"
PORT=${PORT:-8080}
SQLPORT=$((PORT + 1)) FCGIPORT=$((PORT + 2)) SMTPPORT=$((PORT + 3))
RUN=$(mkdir -p "${RUN_DIR:-run/$PORT}" && cd "${RUN_DIR:-run/$PORT}" && pwd)
chmod o+x "$RUN"   # nginx's workers (not root) keep large request bodies under $RUN/tmp

exec 9>/tmp/pelneto-build.lock && flock 9   # one build at a time on this machine
dotnet build -c Release -v q -nologo stubs/SqlServer >/dev/null
dotnet build -c Release -v q -nologo stubs/Smtp >/dev/null
dotnet build -v q -nologo src/PelneTo.csproj >/dev/null
# The mail stand-in's certificate (127.0.0.1, localhost), made once and trusted by Mono (the order e-mail checks it).
CERT=$PWD/run/certificate
[ -f "$CERT/cert.pem" ] || { mkdir -p "$CERT" && openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -keyout "$CERT/key.pem" -out "$CERT/cert.pem" \
  -subj "/O=Pelne To mail stand-in $(date +%s)/CN=localhost" -addext "subjectAltName=DNS:localhost,DNS:127.0.0.1,IP:127.0.0.1" 2>/dev/null; }
cmp -s "$CERT/cert.pem" /usr/local/share/ca-certificates/pelneto-smtp.crt ||
  { cp "$CERT/cert.pem" /usr/local/share/ca-certificates/pelneto-smtp.crt && update-ca-certificates >/dev/null 2>&1; }
flock -u 9

# The served web root: the pages and bin/ of src/, with a Web.config pointing at this run's ports.
mkdir -p "$RUN/www/App_Data" "$RUN/tmp"
ln -sfn "$PWD/src/Screens" "$RUN/www/Screens"
ln -sfn "$PWD/src/bin" "$RUN/www/bin"
sed -e "s/127.0.0.1,8081/127.0.0.1,$SQLPORT/g" -e "s/port=\"8083\"/port=\"$SMTPPORT\"/" src/Web.config > "$RUN/www/Web.config"
sed -e "s|@RUN@|$RUN|g" -e "s|@ROOT@|$RUN/www|g" -e "s|@PORT@|$PORT|g" -e "s|@FCGI@|$FCGIPORT|g" host/nginx.conf > "$RUN/nginx.conf"

trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT
trap 'exit 0' INT TERM

dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll "$SQLPORT" "$RUN/pelneto.db" db/schema.sql 2>"$RUN/sqlserver.log" &
OPENSSL_CONF=$PWD/stubs/Smtp/openssl.cnf dotnet stubs/Smtp/bin/Release/net10.0/Smtp.dll "$SMTPPORT" "$RUN/mail" "$CERT" >"$RUN/smtp.log" 2>&1 &
fastcgi-mono-server4 /applications=/:"$RUN/www/" /socket=tcp:127.0.0.1:$FCGIPORT >"$RUN/fastcgi.log" 2>&1 &
nginx -c "$RUN/nginx.conf" &
echo "Pelne To: http://127.0.0.1:$PORT/Screens/Login.aspx"
wait
