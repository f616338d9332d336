#!/usr/bin/env bash
# Stand-in for the battery management board, a device these machines lack.
# It makes a serial port that the program lists (a pseudo-terminal linked at PORT, /dev/ttyUSB0
# unless another name is given) and sends to it each line it reads, from FILE or standard input,
# as the board sends it: "segment$v1$...$v12$t1$...$t12". The port stays up until this is stopped.
# Usage: stubs/board.sh [PORT] [FILE]
exec socat -u STDIN,ignoreeof "PTY,link=${1:-/dev/ttyUSB0},raw,echo=0" < "${2:-/dev/stdin}"
