#!/bin/sh
# A template editor for the tests: it saves the template with another server.
sed -i 's|<HostName>.*</HostName>|<HostName>edited-host</HostName>|' "$1"
