#!/usr/bin/env bash
# Builds the solution and runs the tests under mono in a virtual X display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ZenviNo.sln -c Release
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: *//')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
xvfb-run -a mono "$runner" tests/ZenviNo.Tests/bin/Release/net48/ZenviNo.Tests.dll -parallel none
