#!/usr/bin/env bash
# Builds everything in brilaLio.slnx, then runs the tests with xunit's net48 console under Mono and
# Xvfb. The tests run with a HOME of their own, so the registry, settings and clips they write
# stay out of the user's.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build brilaLio.slnx -c Debug -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
home=$(mktemp -d)
trap 'rm -rf "$home"' EXIT
HOME="$home" xvfb-run -a -s "-screen 0 1280x1024x24" \
  mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/brilaLio.Tests.dll -parallel none -noshadow "$@"
