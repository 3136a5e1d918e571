#!/bin/sh
# Installs what the build and the tests need from Debian when it is missing, then starts the
# database stand-in (stubs/start-db.sh), which lays the schema anew.
set -e
if ! dpkg -s mono-complete mariadb-server libgdiplus >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete mariadb-server libgdiplus >/dev/null
fi
"$(dirname "$0")/stubs/start-db.sh"
