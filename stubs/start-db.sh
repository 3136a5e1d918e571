#!/bin/sh
# Stand-in for the Oracle databases: MariaDB in sql_mode=ORACLE with lower_case_table_names=1 on
# 127.0.0.1:3306. Starts it unless it already answers, then lays the business schema (database
# supervision) and the photo schema (database zpdb) anew, empty.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dir=/var/tmp/supervision-db
sock=$dir/mysqld.sock
if ! mariadb-admin --socket="$sock" -uroot ping >/dev/null 2>&1; then
  mkdir -p "$dir"
  [ -d "$dir/data/mysql" ] || mariadb-install-db --user=root --datadir="$dir/data" >"$dir/install.log" 2>&1
  nohup mariadbd --user=root --datadir="$dir/data" --socket="$sock" --port=3306 --bind-address=127.0.0.1 \
    --sql-mode=ORACLE --lower-case-table-names=1 --character-set-server=utf8mb4 --skip-log-bin \
    --pid-file="$dir/mysqld.pid" >"$dir/mysqld.log" 2>&1 &
  i=0
  until mariadb-admin --socket="$sock" -uroot ping >/dev/null 2>&1; do
    i=$((i + 1)); [ $i -lt 60 ] || { cat "$dir/mysqld.log"; exit 1; }; sleep 1
  done
fi
mariadb --socket="$sock" -uroot <<SQL
DROP DATABASE IF EXISTS supervision; CREATE DATABASE supervision CHARACTER SET utf8mb4;
DROP DATABASE IF EXISTS zpdb; CREATE DATABASE zpdb CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'supervision'@'127.0.0.1' IDENTIFIED BY 'supervision';
GRANT ALL ON supervision.* TO 'supervision'@'127.0.0.1';
GRANT ALL ON zpdb.* TO 'supervision'@'127.0.0.1';
SQL
mariadb --socket="$sock" -uroot supervision <"$here/../src/Database/schema.sql"
mariadb --socket="$sock" -uroot zpdb <"$here/localzp.sql"
