#!/usr/bin/env bash
# Builds the library and runs all tests.
set -e
cd "$(dirname "$0")/.."
dotnet test tests/EVTELIO.Core.Tests
