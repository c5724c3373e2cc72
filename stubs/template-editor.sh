#!/bin/sh
# Stand-in for the report template editor, a separate program that these machines lack.
# It is started with the template's path: an existing template stays as it is; where there is
# none, it writes one from the sample template beside this script.
[ -f "$1" ] || cp "$(dirname "$0")/sample.aexml" "$1"
