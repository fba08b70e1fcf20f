#!/usr/bin/env bash
# Starts brilaLio Express as its installer would leave it: builds it, records the build output as
# the installation folder (Software\Cyrovo\brilaLio, value InstallationPath, in Mono's registry
# under ~/.mono/registry) and runs it under Mono; under xvfb-run where there is no display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build brilaLio.slnx -c Debug -nologo -v q >/dev/null
app="$PWD/001_brilaLio/bin/Debug/net48/"
key="$HOME/.mono/registry/CurrentUser/software/cyrovo/brilalio"
mkdir -p "$key"
printf '<values>\n<value name="InstallationPath"\ntype="string">%s</value>\n</values>\n' "$app" > "$key/values.xml"
if [ -n "${DISPLAY:-}" ]; then
  exec mono "$app/brilaLio.exe" "$@"
fi
exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$app/brilaLio.exe" "$@"
