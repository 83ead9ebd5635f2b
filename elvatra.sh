#!/usr/bin/env bash
# ElvaTra's commands (see README.md):
#   ./elvatra.sh test                        install what is missing, build everything, run the tests
#   ./elvatra.sh start [file | prinera://link]
#   ./elvatra.sh server <exports-folder> <port> [user] [hash] [stream-type] [camera-id]
set -euo pipefail
top=$(cd "$(dirname "$0")" && pwd)
cd "$top"
# The program sets GST_PLUGIN_PATH itself; GStreamer reads this one first.
export GST_PLUGIN_PATH_1_0="$top/stubs/gst-elements"

build() {
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends \
        mono-complete xvfb xdg-utils libglib3.0-cil-dev libgio3.0-cil-dev \
        gstreamer1.0-tools gstreamer1.0-plugins-base gstreamer1.0-plugins-good \
        gstreamer1.0-libav gstreamer1.0-x libgstreamer1.0-dev \
        libgstreamer-plugins-base1.0-dev libx11-dev make gcc pkg-config pcmanfm
    make -C stubs/gst-elements
    make -C stubs/user32
    dotnet build Tests/ElvaTra.Tests.csproj
}

case "${1:-}" in
    test)
        build
        if [ -z "${DISPLAY:-}" ]; then
            exec xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test Tests/ElvaTra.Tests.csproj --no-build
        fi
        dotnet test Tests/ElvaTra.Tests.csproj --no-build
        ;;
    start)
        shift
        # Mono's My Pictures, where snapshots go, may not exist yet.
        mkdir -p "$HOME/Pictures"
        exec mono ElvaTra/bin/Debug/net48/ElvaTra.exe "$@"
        ;;
    server)
        shift
        exec mono stubs/export-server/bin/Debug/net48/ExportServer.exe "$@"
        ;;
    *)
        sed -n '2,5p' "$0"
        exit 2
        ;;
esac
