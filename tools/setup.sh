#!/usr/bin/env bash
# Installs what building, testing and running the game needs on Debian 12 (x86_64 or arm64):
# Debian's packages, and the content tool dotnet-mgcb 3.8.3 in .mgcb/ with this machine's fixes
# (Debian's libassimp in place of the bundled one, ffmpeg as mgcb-ffmpeg/mgcb-ffprobe).
set -euo pipefail
cd "$(dirname "$0")/.."

packages="xvfb xauth libgl1-mesa-dri ffmpeg libassimp5 fontconfig fonts-dejavu-core libsdl2-2.0-0
  libopenal1 libopenal-dev libfreeimage3 libfreetype6 xdotool"
if ! dpkg -s $packages > /dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
fi

case "$(uname -m)" in
  aarch64|arm64) rid=linux-arm64; lib=/usr/lib/aarch64-linux-gnu ;;
  *) rid=linux-x64; lib=/usr/lib/x86_64-linux-gnu ;;
esac

tool=.mgcb
[ -x "$tool/mgcb" ] || dotnet tool install dotnet-mgcb --version 3.8.3 --tool-path "$tool"
app=$(dirname "$(find "$tool/.store" -name mgcb.dll | head -n 1)")
native="$app/runtimes/$rid/native"
mkdir -p "$native"
cp -f "$lib/libassimp.so.5" "$native/libassimp.so"
if [ "$rid" = linux-arm64 ]; then
  for d in "$native" "$app" "$lib"; do
    ln -sf "$lib/libfreeimage.so.3" "$d/libfreeimage.so"
    ln -sf "$lib/libfreetype.so.6" "$d/libfreetype.so"
  done
fi
for t in ffmpeg ffprobe; do
  ln -sf "$(command -v $t)" "$app/mgcb-$t"
done
