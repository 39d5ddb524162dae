#!/usr/bin/env bash
# Builds the game, starts the stand-in game server on a free port with a fresh certificate file, and runs the host
# (typed commands on stdin, host arguments passed through) with its traffic sent to that server.
# The server's own options --maintenance and --data DIR go to the server. The server keeps its state in the
# PlayerPrefs file's name plus .server.json, so one prefs file and its server state are one phone's world.
set -euo pipefail
cd "$(dirname "$0")"
host_args=()
server_args=()
while [ $# -gt 0 ]; do
    case "$1" in
        --maintenance) server_args+=("$1"); shift ;;
        --data) server_args+=("$1" "$(realpath "$2")"); shift 2 ;;
        *) host_args+=("$1"); shift ;;
    esac
done
if ! out=$(dotnet build Game.sln -nologo -v q 2>&1); then
    echo "$out" >&2
    exit 1
fi
cert=$(mktemp --suffix=.pem)
log=$(mktemp)
server=
cleanup()
{
    if [ -n "$server" ]; then kill -- -"$server" 2>/dev/null || true; wait "$server" 2>/dev/null || true; fi
    rm -f "$cert" "$log"
}
trap cleanup EXIT
setsid dotnet run --project stubs/GameServer --no-build -- --port 0 --cert "$cert" \
    --state "${UNITY_PLAYERPREFS:-playerprefs.json}.server.json" ${server_args[@]+"${server_args[@]}"} </dev/null >"$log" 2>&1 &
server=$!
port=
for _ in $(seq 300); do
    port=$(sed -n 's|.*listening on http://127\.0\.0\.1:\([0-9]*\).*|\1|p' "$log" | head -1)
    if [ -n "$port" ] || ! kill -0 "$server" 2>/dev/null; then break; fi
    sleep 0.1
done
if [ -z "$port" ]; then
    echo "the stand-in server did not start:" >&2
    cat "$log" >&2
    exit 1
fi
HTTP_PROXY="http://127.0.0.1:$port" HTTPS_PROXY="http://127.0.0.1:$port" SSL_CERT_FILE="$cert" \
    dotnet run --project host --no-build -- ${host_args[@]+"${host_args[@]}"}
