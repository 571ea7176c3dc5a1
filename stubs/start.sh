#!/usr/bin/env bash
# Starts the tool against the stand-in game (stubs/game), in an install folder laid out under
# /tmp, outside git, with the registry key Mono reads pointing at it.
# Use: bash stubs/start.sh <script.atwk>
set -euo pipefail
script=$(realpath "${1:?usage: bash stubs/start.sh <script.atwk>}")
root=$(cd "$(dirname "$0")/.." && pwd)
run="${TMPDIR:-/tmp}/advanced-tweak-run"

dotnet build "$root/src" -nologo -v q -clp:ErrorsOnly -o "$run/tool"
dotnet build "$root/stubs/game" -nologo -v q -clp:ErrorsOnly -o "$run/game"

rm -rf "$run/install"
mkdir -p "$run/install"
cp -r "$run/game/Worms 4 Mayhem.exe" "$run/game/data" "$run/install/"

key="$run/registry/LocalMachine/software/codemasters/worms 4 mayhem"
mkdir -p "$key"
echo "<values><value name=\"InstallDir\" type=\"string\">$run/install</value></values>" > "$key/values.xml"

# In a terminal Mono's console driver throws on the tool's Console.BufferHeight = 4096; with
# TERM=dumb it uses its plain console, as it does for piped output.
cd "$run/install"
TERM=dumb MONO_REGISTRY_PATH="$run/registry" MONO_IOMAP=all exec mono "$run/tool/Advanced_Tweak_Parser.exe" "$script"
