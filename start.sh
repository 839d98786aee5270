#!/bin/bash
# The start: builds the module and the example, makes a fresh stand-in game folder in .game/ from stubs/game,
# installs the module in its Modules/TunesOfCalradia and starts the example there, as the game would run.
set -e
cd "$(dirname "$0")"
dotnet build example -c Release -o .build -v quiet -nologo < /dev/null
rm -rf .game
cp -r stubs/game .game
mkdir -p .game/music/PC .game/bin/Win64_Shipping_Client .game/Modules/TunesOfCalradia/bin/Win64_Shipping_Client
cp -r SubModule.xml ModuleData ToCPatchNotes.txt .game/Modules/TunesOfCalradia/
cp .build/TunesOfCalradia.dll .build/NVorbis.dll .build/Octokit.dll .build/MBEasyMod.dll .game/Modules/TunesOfCalradia/bin/Win64_Shipping_Client/
TOC_GITHUB_URL="${TOC_GITHUB_URL:-http://127.0.0.1:8080}" dotnet .build/Example.dll .game
