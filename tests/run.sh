#!/usr/bin/env bash
# Starts the server with `make run`, requests the page as a user would and checks the images it streams.
# Prints "N passed, N failed" and exits non-zero on a failure.
set -u
cd "$(dirname "$0")/.."
PORT=${TEST_PORT:-18080}
URL=http://127.0.0.1:$PORT/IDAutomationStreamingDatabar.aspx
T=$(mktemp -d)
setsid make run PORT=$PORT FASTCGI_PORT=$((PORT + 1)) > "$T/server.log" 2>&1 &
SERVER=$!
trap 'kill -- -$SERVER 2>/dev/null; rm -rf "$T"' EXIT
for i in $(seq 60); do
	[ "$(curl -s -o /dev/null -w '%{http_code}' "$URL")" = 200 ] && break
	sleep 1
done
passed=0
failed=0

# fetch NAME QUERY: saves the answer to $T/NAME and prints its status and content type
fetch() { curl -s -o "$T/$1" -w '%{http_code} %{content_type}' "$URL?$2"; }
decode() { zbarimg -q -Supca.enable -Supce.enable "$T/$1" 2>/dev/null; }
width() { identify -format '%w' "$T/$1"; }
height() { identify -format '%h' "$T/$1"; }
same() { cmp -s "$T/$1" "$T/$2"; }
# check NAME CONDITION...: runs the condition and counts it
check() {
	local name=$1; shift
	if "$@"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $name"; fi
}
# band NAME QUERY: the text line under the symbol (the rows that showing the text adds), trimmed, in $T/NAME.png
band() {
	fetch bare "$2&ST=N&TM=0&EM=0" > /dev/null
	fetch text "$2&TM=0&EM=0" > /dev/null
	convert "$T/text" -crop "$(width text)x$(( $(height text) - $(height bare) ))+0+$(height bare)" +repage -trim +repage "$T/$1.png"
}
alike() { [ "$(compare -metric AE "$T/$1.png" "$T/$2.png" null: 2>&1)" = 0 ]; }

# DataBar by name and by number decodes as its GTIN; each DataBar kind streams its symbol
fetch databar 'S=DATABAR&D=0123456789012' > /dev/null
check "DataBar decodes" [ "$(decode databar)" = DataBar:0101234567890128 ]
fetch databar1 'S=1&D=0123456789012' > /dev/null
check "S=1 is S=DATABAR" same databar databar1
for s in DATABARSTACKED DATABAROMNI DATABARTRUNCATED; do
	fetch $s "S=$s&D=0123456789012" > /dev/null
	check "$s decodes" [ "$(decode $s)" = DataBar:0101234567890128 ]
done
check "DATABARLIMITED streams" [ "$(fetch limited 'S=DATABARLIMITED&D=0123456789012')" = "200 image/gif" ]
check "DATABARLIMITED is its own symbol" [ "$(width limited)" -lt "$(width databar)" ]
fetch expanded 'S=DATABAREXPANDED&D=(01)98898765432106(3202)012345' > /dev/null
check "DATABAREXPANDED decodes" [ "$(decode expanded)" = DataBar-Exp:01988987654321063202012345 ]

# linear symbologies decode to their data
while read -r query expected; do
	fetch linear "$query" > /dev/null
	check "$query decodes" [ "$(decode linear)" = "$expected" ]
done <<'LIST'
S=0&D=ABC-123 CODE-128:ABC-123
S=EAN13&D=123456789012 EAN-13:1234567890128
S=EAN8&D=1234567 EAN-8:12345670
S=EAN8&D=12345670 EAN-8:12345670
S=UPCA&D=01234567890 UPC-A:012345678905
S=UPCE&D=0123456 UPC-E:01234565
LIST

# 2D symbols stream, each its own
check "PDF417 streams" [ "$(fetch pdf 'S=PDF417&D=Hello')" = "200 image/gif" ]
check "MICROPDF417 streams" [ "$(fetch micro 'S=MICROPDF417&D=Hello')" = "200 image/gif" ]
check "PDF417 and MICROPDF417 differ" [ "$(identify -format %wx%h "$T/pdf")" != "$(identify -format %wx%h "$T/micro")" ]

# S by name and by number are the same; an unknown S or an empty D falls back to the default Code 128
fetch default '' > /dev/null
check "the default decodes" [ "$(decode default)" = CODE-128:123456789012 ]
fetch code128 'S=CODE128' > /dev/null
fetch unknown 'S=FOO' > /dev/null
fetch empty 'S=0&D=' > /dev/null
check "S by name and by number, unknown S, empty D" eval 'same default code128 && same default unknown && same default empty'

# formats: GIF by default and nothing after it, JPEG, and 1-bit BMP for FORMAT and I
check "GIF by default" [ "$(tail -c 1 "$T/default" | od -An -tx1 | tr -d ' ')" = 3b ]
check "FORMAT=jpeg" [ "$(fetch jpeg 'FORMAT=jpeg')" = "200 image/jpeg" ]
for p in FORMAT I; do
	check "$p=1bmp" [ "$(fetch bmp "$p=1bmp")" = "200 image/bmp" ]
	check "$p=1bmp is 1 bit a pixel" [ "$(od -An -tu2 -j28 -N2 "$T/bmp" | tr -d ' ')" = 1 ]
done

# size: 10-pixel modules from X with IR, and from M; BH, LM and TM add what they ask
fetch x 'X=0.1&IR=254&LM=0&ST=N' > /dev/null
check "X=0.1 at 254 dpi" [ "$(width x)" = 1010 ]
fetch m 'M=40&IR=254&LM=0&ST=N' > /dev/null
check "M=40 is X=0.1" same x m
fetch base 'X=0.1&IR=254&BH=1&LM=0&TM=0&ST=N' > /dev/null
fetch bh 'X=0.1&IR=254&BH=2&LM=0&TM=0&ST=N' > /dev/null
fetch lm 'X=0.1&IR=254&BH=1&LM=1&TM=0&ST=N' > /dev/null
fetch tm 'X=0.1&IR=254&BH=1&LM=0&TM=1&ST=N' > /dev/null
check "BH=1" [ "$(height base)" = 100 ]
check "BH=2" [ "$(height bh)" = 200 ]
check "LM=1" [ "$(width lm)" = $(( $(width base) + 200 )) ]
check "TM=1" [ "$(height tm)" = 300 ]

# data that zint refuses answers with an error
check "EAN13 of letters is an error" [ "$(fetch error 'S=EAN13&D=ABC' | cut -c1-3)" = 500 ]

# DataBar Expanded with segments a row: taller, narrower, still decodes
fetch rows1 'S=DATABAREXPANDED&D=(01)98898765432106(3202)012345(15)991231' > /dev/null
fetch rows4 'S=DATABAREXPANDED&SG=4&D=(01)98898765432106(3202)012345(15)991231' > /dev/null
check "SG=4 is taller and narrower" [ "$(height rows4)" -gt "$(height rows1)" -a "$(width rows4)" -lt "$(width rows1)" ]
check "SG=4 decodes" [ "$(decode rows4)" = DataBar-Exp:0198898765432106320201234515991231 ]

# suggested height: DataBar 33 X high in place of BH; truncated DataBar 13 X high
fetch dsh 'S=DATABAR&DSH=Y&D=0123456789012&X=0.1&IR=254&BH=3&ST=N&TM=0' > /dev/null
check "DSH gives 33 X" [ "$(height dsh)" = 330 ]
fetch truncated 'S=DATABARTRUNCATED&D=0123456789012&X=0.1&IR=254&BH=3&ST=N&TM=0' > /dev/null
check "DATABARTRUNCATED is 13 X" [ "$(height truncated)" = 130 ]

# PDF417 error correction, columns and row height of PDF417 and MicroPDF417
fetch ecl0 'S=PDF417&D=Hello&ECL=0' > /dev/null
fetch ecl8 'S=PDF417&D=Hello&ECL=8' > /dev/null
check "ECL=8 is larger than ECL=0" [ "$(height ecl8)" -gt "$(height ecl0)" ]
for s in PDF417 MICROPDF417; do
	fetch col "S=$s&D=Hello&COL=4" > /dev/null
	fetch xyr "S=$s&D=Hello&XYR=6" > /dev/null
	fetch plain "S=$s&D=Hello" > /dev/null
	check "$s COL=4 is wider" [ "$(width col)" -gt "$(width plain)" ]
	check "$s XYR=6 is taller" [ "$(height xyr)" -gt "$(height plain)" ]
done

# Code 128 set B draws digits without set C; MODE leaves zint its choice
fetch setb 'S=CODE128&D=123456&CS=2' > /dev/null
fetch auto 'S=CODE128&D=123456' > /dev/null
fetch mode 'S=CODE128&D=123456&MODE=text' > /dev/null
check "CS=2 is wider and decodes" [ "$(width setb)" -gt "$(width auto)" -a "$(decode setb)" = CODE-128:123456 ]
check "MODE changes nothing" same auto mode

# tilde codes only with PT
fetch tilde 'S=CODE128&PT=Y&D=A~066C' > /dev/null
check "PT=Y decodes A~066C as ABC" [ "$(decode tilde)" = CODE-128:ABC ]
fetch notilde 'S=CODE128&D=A~066C' > /dev/null
check "without PT the tilde stays" [ "$(decode notilde)" = CODE-128:A~066C ]

# a composite component makes the image taller and the linear part still decodes
fetch composite 'S=DATABAR&D=0123456789012&CD=(21)ABC123' > /dev/null
check "CD is taller" [ "$(height composite)" -gt "$(height databar)" ]
check "CD decodes" [ "$(decode composite)" = DataBar:0101234567890128 ]

# the text line: shown by default, its margin, font, size and colour
fetch notext 'ST=N&TM=0' > /dev/null
fetch shown 'TM=0&EM=0' > /dev/null
fetch em 'TM=0&EM=1&IR=254' > /dev/null
fetch em0 'TM=0&EM=0&IR=254' > /dev/null
fetch fs 'TM=0&EM=0&FS=20' > /dev/null
fetch fc 'FC=Blue' > /dev/null
fetch font 'F=DejaVu%20Serif' > /dev/null
check "the text is shown by default" [ "$(height shown)" -gt "$(height notext)" ]
check "EM=1 adds 1 cm" [ "$(height em)" = $(( $(height em0) + 100 )) ]
check "FS=20 is taller" [ "$(height fs)" -gt "$(height shown)" ]
check "F changes the font" eval '! same font default'
check "FC=Blue draws blue text" eval 'convert "$T/fc" -format %c histogram:info:- | grep -qE "\(0,0,2[0-9][0-9]\)"'

# what the text says: the DataBar GTIN with its check digit, AIs, the linkage flag, grouping
band gtin 'S=DATABAR&D=0123456789012'; band gtin2 'S=CODE128&D=01234567890128'
check "DataBar text is the GTIN with its check digit" alike gtin gtin2
band ai 'S=DATABAR&D=0123456789012&AI=Y'; band ai2 'S=CODE128&D=(01)01234567890128&AI=Y'
check "AI puts (01) before the GTIN" alike ai ai2
band noai 'S=DATABAREXPANDED&D=(01)98898765432106(3202)012345'; band noai2 'S=CODE128&D=98898765432106012345'
check "without AI the AIs go" alike noai noai2
band link 'S=DATABAR&D=0123456789012&CD=(21)ABC123&L=Y'; band link2 'S=CODE128&D=101234567890128'
check "L puts 1 before a composite's text" alike link link2
band link0 'S=CODE128&D=12345&L=Y'; band link02 'S=CODE128&D=012345'
check "L puts 0 before a plain symbol's text" alike link0 link02
band group 'S=CODE128&D=12345678&CG=4'; band group2 'S=CODE128&D=1234%205678'
check "CG=4 groups by four" alike group group2

# captions: above and below, aligned, coloured, sized
fetch near 'CA=Hi&CTA=Near&CTC=Red' > /dev/null
fetch far 'CA=Hi&CTA=Far' > /dev/null
fetch below 'CB=Hi&CBS=20' > /dev/null
check "CA is above" [ "$(height near)" -gt "$(height default)" ]
check "CTA=Near is at the left" [ "$(convert "$T/near" -crop "$(width near)x12+0+0" -trim -format %X info: | tr -d +)" -lt 3 ]
check "CTA=Far is at the right" [ "$(convert "$T/far" -crop "$(width far)x12+0+0" -trim -format %X info: | tr -d +)" -gt $(( $(width far) / 2 )) ]
check "CTC=Red is red" eval 'convert "$T/near" -format %c histogram:info:- | grep -qE "\(2[0-9][0-9],0,0\)"'
check "CB with CBS=20 is below" eval '[ "$(height below)" -gt "$(height near)" ] && convert "$T/below" -gravity south -crop x20+0+0 -format %k info: | grep -qv "^1$"'

# colours: red bars on yellow
fetch colours 'S=CODE128&BC=Red&BGC=Yellow' > /dev/null
check "BGC=Yellow" eval 'convert "$T/colours" -format "%[pixel:p{0,0}]" info: | grep -qE "srgb\(2[0-9][0-9],2[0-9][0-9],0\)"'
check "BC=Red" eval 'convert "$T/colours" -format %c histogram:info:- | grep -qE "\(2[0-9][0-9],0,0\)"'

# rotation turns the whole image clockwise
fetch turned 'O=90&CA=Hi' > /dev/null
fetch upright 'CA=Hi' > /dev/null
convert "$T/upright" -rotate 90 "$T/upright90.png"; convert "$T/turned" "$T/turned.png"
check "O=90 turns clockwise" alike turned upright90

echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
