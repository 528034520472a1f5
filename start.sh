#!/bin/bash
# Starts OnTime as a user runs it: builds it, starts the stand-ins on this machine (SQL Server on
# 127.0.0.1:1433, the vendor's web services on 127.0.0.1:8080, an e-mail server on 127.0.0.1:8025,
# their data under ./data), runs the program under Mono and stops the stand-ins when it exits.
set -e
cd "$(dirname "$0")"
dotnet build OnTime.slnx -nologo -v q
mkdir -p data/sql data/web data/mail/tmp data/mail/new data/mail/cur
[ -f data/web/versions.xml ] || cp stubs/WebServices/data/versions.xml data/web/
mono stubs/SqlServer/bin/Debug/net48/SqlServerStandIn.exe --port 1433 --data data/sql &
mono stubs/WebServices/bin/Debug/net48/WebServicesStandIn.exe --port 8080 --data data/web &
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:8025 -c aiosmtpd.handlers.Mailbox data/mail &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
sleep 2
MONO_IOMAP=all mono TalmeTixOnTimeUserInterface/bin/Debug/net48/OnTime.exe
