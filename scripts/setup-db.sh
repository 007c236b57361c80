#!/usr/bin/env bash
# Prepare a Linux (Debian, no systemd) machine to run CV4 under Mono against a
# local Firebird 3 server, and (re)create the MiConsultorio database for every
# output folder given.
#
# Usage: scripts/setup-db.sh [OUTPUT_DIR ...]
#   env SCHEMA=<file>  schema to load (default: 003_CV4Data/Database/schema.sql)
#
# The program builds the database path as OUTPUT_DIR + "\Data\MiConsultorio.fdb"
# with literal backslashes (Windows code). On Linux that is ONE file named
# "<basename OUTPUT_DIR>\Data\MiConsultorio.fdb" inside dirname(OUTPUT_DIR);
# the Firebird server takes the backslashes literally, so we create exactly that.
# Every run drops and recreates the database from the schema file.
set -euo pipefail

SCRIPT_DIR="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
REPO_DIR="$(cd "$SCRIPT_DIR/.." && pwd)"
SCHEMA="${SCHEMA:-$REPO_DIR/003_CV4Data/Database/schema.sql}"

PACKAGES=(mono-complete xvfb xauth firebird3.0-server firebird3.0-utils)
FB_USER=firebird
FB_PORT=3050
FB_RUN=/var/run/firebird3.0
FB_PIDFILE="$FB_RUN/firebird.pid"
FB_LOCKDIR=/tmp/firebird            # Firebird 3 default lock dir (FIREBIRD_LOCK)
FB_SEC_DB=/var/lib/firebird/3.0/system/security3.fdb
PW_FILE=/etc/firebird/3.0/SYSDBA.password
DBA_PASSWORD=masterkey
START_TIMEOUT=30

log() { printf '[setup-db] %s\n' "$*"; }
die() { printf '[setup-db] ERROR: %s\n' "$*" >&2; exit 1; }

if [[ $EUID -ne 0 ]]; then
    command -v sudo >/dev/null 2>&1 || die "must run as root"
    exec sudo SCHEMA="$SCHEMA" bash "$0" "$@"
fi

if [[ $# -gt 0 && ! -f "$SCHEMA" ]]; then
    die "schema file not found: $SCHEMA (set SCHEMA=...)"
fi

# ---------------------------------------------------------------- 1. packages
is_installed() { dpkg -s "$1" 2>/dev/null | grep -q '^Status: install ok installed'; }

missing=()
for p in "${PACKAGES[@]}"; do is_installed "$p" || missing+=("$p"); done
if [[ ${#missing[@]} -gt 0 ]]; then
    log "installing: ${missing[*]}"
    export DEBIAN_FRONTEND=noninteractive
    apt-get update -q
    apt-get install -y -q --no-install-recommends "${missing[@]}"
else
    log "packages already installed"
fi

# ---------------------------------------------------------------- 2. server
port_open() { (exec 3<>"/dev/tcp/127.0.0.1/$FB_PORT") 2>/dev/null; }

wait_port() {
    local i
    for ((i = 0; i < START_TIMEOUT; i++)); do
        port_open && return 0
        sleep 1
    done
    return 1
}

start_server() {
    # same preparation as /etc/init.d/firebird3.0 + functions.sh (create_var_run_firebird, fixPerms)
    install -d -m 0770 -o "$FB_USER" -g "$FB_USER" "$FB_RUN"
    install -d -m 0770 -o "$FB_USER" -g "$FB_USER" /var/log/firebird
    # lock files left behind by root (embedded isql/gfix) would stop the server
    if [[ -d $FB_LOCKDIR ]]; then chown -R "$FB_USER:$FB_USER" "$FB_LOCKDIR"; fi
    rm -f "$FB_PIDFILE"
    log "starting Firebird (fbguard -daemon -forever as $FB_USER)"
    (cd / && runuser -u "$FB_USER" -- env -i PATH=/usr/sbin:/usr/bin:/sbin:/bin \
        /usr/sbin/fbguard -daemon -forever -pidfile "$FB_PIDFILE" </dev/null >/dev/null)
    wait_port || die "Firebird did not listen on localhost:$FB_PORT within ${START_TIMEOUT}s (see /var/log/firebird/firebird3.0.log)"
    log "Firebird is listening on localhost:$FB_PORT"
}

stop_server() {
    local pids i
    log "stopping Firebird"
    pids="$(pidof /usr/sbin/fbguard || true)"
    [[ -n $pids ]] && kill $pids 2>/dev/null || true
    for ((i = 0; i < 15; i++)); do pidof /usr/sbin/fbguard >/dev/null || break; sleep 1; done
    pids="$(pidof /usr/sbin/firebird || true)"
    [[ -n $pids ]] && kill $pids 2>/dev/null || true
    for ((i = 0; i < 15; i++)); do
        pidof /usr/sbin/fbguard /usr/sbin/firebird >/dev/null || return 0
        sleep 1
    done
    die "Firebird processes did not stop"
}

if port_open; then
    log "Firebird already listening on localhost:$FB_PORT"
else
    start_server
fi

# ---------------------------------------------------------------- 3. SYSDBA password
can_login() {  # $1 = password; authenticates through the server (Srp), no database needed
    fbsvcmgr "localhost:service_mgr" user SYSDBA password "$1" info_server_version >/dev/null 2>&1
}

write_pw_file() {
    if [[ -f $PW_FILE ]] && grep -q '^ *ISC_PASSWORD=' "$PW_FILE"; then
        grep -q "^ *ISC_PASSWORD=\"$DBA_PASSWORD\"\$" "$PW_FILE" && return 0
        sed -i "s/^ *ISC_PASSWORD=.*/ISC_PASSWORD=\"$DBA_PASSWORD\"/" "$PW_FILE"
    else
        [[ -f $PW_FILE ]] || install -m 0600 /dev/null "$PW_FILE"
        grep -q '^ *ISC_USER=' "$PW_FILE" || echo "ISC_USER=sysdba" >>"$PW_FILE"
        echo "ISC_PASSWORD=\"$DBA_PASSWORD\"" >>"$PW_FILE"
    fi
    log "updated $PW_FILE"
}

if can_login "$DBA_PASSWORD"; then
    log "SYSDBA password is already '$DBA_PASSWORD'"
else
    old_pw="$( (ISC_PASSWORD=; [[ -r $PW_FILE ]] && . "$PW_FILE" >/dev/null 2>&1; printf '%s' "${ISC_PASSWORD:-}") || true)"
    if [[ -n $old_pw ]] && can_login "$old_pw"; then
        log "changing SYSDBA password (was the one in $PW_FILE)"
        fbsvcmgr "localhost:service_mgr" user SYSDBA password "$old_pw" \
            action_modify_user sec_username SYSDBA sec_password "$DBA_PASSWORD"
    else
        # last resort: SYSDBA unknown/out of sync -> set it in the security db in
        # embedded mode (server must be stopped: SuperServer locks the file)
        log "password in $PW_FILE does not work either; resetting SYSDBA in $FB_SEC_DB (embedded)"
        stop_server
        printf "CREATE OR ALTER USER SYSDBA PASSWORD '%s' USING PLUGIN Srp;\nCOMMIT;\n" "$DBA_PASSWORD" \
            | (cd / && runuser -u "$FB_USER" -- isql-fb -q -b -user SYSDBA "$FB_SEC_DB")
        start_server
    fi
    can_login "$DBA_PASSWORD" || die "cannot log in as SYSDBA/$DBA_PASSWORD after the change"
    log "SYSDBA password set to '$DBA_PASSWORD'"
fi
write_pw_file

# ---------------------------------------------------------------- 4. databases
fb_can() {  # $1 = test flags, $2 = path: can the server user access it?
    runuser -u "$FB_USER" -- test "$1" "$2"
}

sql_quote() { printf '%s' "${1//\'/\'\'}"; }

isql() { isql-fb -q -b -user SYSDBA -password "$DBA_PASSWORD" "$@"; }

for out in "$@"; do
    out="$(realpath -m -- "$out")"
    [[ $out != / ]] || die "OUTPUT_DIR must not be /"
    dbdir="$(dirname -- "$out")"
    dbfile="$dbdir/$(basename -- "$out")\\Data\\MiConsultorio.fdb"
    log "database for $out -> '$dbfile'"

    mkdir -p -- "$dbdir"
    # the server (user firebird) creates the file: it needs to traverse every
    # ancestor and write into dbdir
    d="$dbdir"
    while [[ $d != / ]]; do
        d="$(dirname -- "$d")"
        if ! fb_can -x "$d"; then
            log "  chmod o+x $d (so $FB_USER can traverse it)"
            chmod o+x -- "$d"
        fi
    done
    if ! { fb_can -w "$dbdir" && fb_can -x "$dbdir"; }; then
        log "  chgrp $FB_USER + chmod g+rwx $dbdir (so $FB_USER can create the database)"
        chgrp -- "$FB_USER" "$dbdir"
        chmod g+rwx -- "$dbdir"
    fi

    q="$(sql_quote "localhost:$dbfile")"
    if [[ -e $dbfile ]]; then
        log "  dropping existing database"
        if ! printf "CONNECT '%s';\nDROP DATABASE;\n" "$q" | isql 2>/dev/null; then
            log "  DROP DATABASE failed (not a valid database?), removing the file"
            rm -f -- "$dbfile"
        fi
    fi

    log "  creating database"
    printf "SET SQL DIALECT 3;\nCREATE DATABASE '%s' USER 'SYSDBA' PASSWORD '%s' DEFAULT CHARACTER SET UTF8;\n" \
        "$q" "$DBA_PASSWORD" | isql-fb -q -b

    log "  loading schema $SCHEMA"
    isql -ch UTF8 -i "$SCHEMA" "localhost:$dbfile"
    log "  ok"
done

log "done"
