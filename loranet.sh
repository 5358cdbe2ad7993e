#!/usr/bin/env bash
# "loranet.sh start" starts the whole program here: the central web service stand-in on a fresh
# copy of the sample data, the service under mono-service and the gateway stand-in with two of the
# sample's meters. "loranet.sh stop" ends all three.
set -e
cd "$(dirname "$0")"
RUN=${LORANET_RUN:-/tmp/loranetwsv2}
WSPORT=${WSPORT:-8731}
TCPPORT=${TCPPORT:-5000}

case "$1" in
start)
    dotnet build src/LoraNetWSV2.csproj -nologo -v q
    dotnet build stubs/WebServis/WebServis.csproj -nologo -v q
    mkdir -p "$RUN"
    cp stubs/ornek-veri.xml "$RUN/veri.xml"
    mono stubs/WebServis/bin/Debug/net48/WebServis.exe "http://localhost:$WSPORT/" "$RUN/veri.xml" > "$RUN/webservis.log" 2>&1 &
    echo $! > "$RUN/webservis.pid"

    # Mono keeps the service's registry settings here; point WSURL and TcpPortNo at this machine.
    python3 - "http://localhost:$WSPORT/Service.asmx" "$TCPPORT" <<'EOF'
import os, sys, xml.etree.ElementTree as ET
path = os.path.expanduser("~/.mono/registry/CurrentUser/software/sylevan/loranetwsv2/values.xml")
os.makedirs(os.path.dirname(path), exist_ok=True)
root = ET.parse(path).getroot() if os.path.exists(path) else ET.Element("values")
for name, value in (("WSURL", sys.argv[1]), ("TcpPortNo", sys.argv[2])):
    item = root.find("value[@name='%s']" % name)
    if item is None:
        item = ET.SubElement(root, "value", name=name, type="string")
    item.text = value
ET.ElementTree(root).write(path)
EOF

    for i in $(seq 50); do (exec 3<>"/dev/tcp/localhost/$WSPORT") 2>/dev/null && break; sleep 0.2; done
    MONO_IOMAP=all mono-service -d:"$PWD/src/bin/Debug/net48" -l:"$RUN/servis.lock" LoraNetWSV2.exe
    python3 stubs/gateway.py localhost "$TCPPORT" 1001 1002 > "$RUN/gateway.log" 2>&1 &
    echo $! > "$RUN/gateway.pid"
    echo "Started. Data file: $RUN/veri.xml, service log: src/bin/Debug/net48log/"
    ;;
stop)
    # The service ends its pass first, so the stand-ins go only after it has exited.
    if [ -f "$RUN/servis.lock" ]; then
        pid=$(cat "$RUN/servis.lock")
        kill "$pid" 2>/dev/null || true
        for i in $(seq 100); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
        rm -f "$RUN/servis.lock"
    fi
    for f in gateway.pid webservis.pid; do
        if [ -f "$RUN/$f" ]; then
            kill "$(cat "$RUN/$f")" 2>/dev/null || true
            rm -f "$RUN/$f"
        fi
    done
    echo "Stopped."
    ;;
*)
    echo "usage: $0 start|stop"
    exit 2
    ;;
esac
