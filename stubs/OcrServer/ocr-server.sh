#!/bin/sh
# Stand-in for the OCR recognition server ("ABBYY Recognition Server") that 004 OCRPDFConverter talks to through hot
# folders; it OCRs with Debian's tesseract (PDF pages rendered by poppler-utils pdftoppm at 300 dpi).
#
# Usage: ocr-server.sh SETTINGS_FILE          (Converters.settings: InputFolderOCR, OutputFolderOCR, ErrorFolderOCR)
#        ocr-server.sh INPUT OUTPUT ERROR
# Environment: OCR_LANG (tesseract languages, default eng), OCR_POLL (seconds between polls, default 0.5).
#
# Protocol, per input file <INPUT>/<ID> (a PDF or a TIFF; names starting with "." are ignored):
#  - it is taken out of INPUT once it has not changed for a second (the client counts an input that stays as
#    "server not working");
#  - success: <OUTPUT>/<ID>.utf8.txt (UTF-8, CRLF line ends, pages separated by form feeds), then, last and
#    atomically, <OUTPUT>/<ID>.result.xml = <XmlResult PageCount="N" />;
#  - failure: the input moved to <ERROR>/<ID>, then, last and atomically, <ERROR>/<ID>.result.xml =
#    <XmlResult IsFailed="true"><Error>message</Error></XmlResult>.
# Runs until killed (SIGINT/SIGTERM).
set -u

lang=${OCR_LANG:-eng}
poll=${OCR_POLL:-0.5}

setting() {
    # The text of <NAME>...</NAME> in the XmlSerializer output, with the XML escapes undone.
    sed -n "s:.*<$1>\\(.*\\)</$1>.*:\\1:p" "$settings" | head -n 1 |
        sed 's/&lt;/</g; s/&gt;/>/g; s/&quot;/"/g; s/&apos;/'"'"'/g; s/&amp;/\&/g'
}

case $# in
    1)
        settings=$1
        [ -r "$settings" ] || { echo "ocr-server: can't read $settings" >&2; exit 2; }
        input=$(setting InputFolderOCR)
        output=$(setting OutputFolderOCR)
        errors=$(setting ErrorFolderOCR)
        ;;
    3)
        input=$1
        output=$2
        errors=$3
        ;;
    *)
        echo "usage: $0 SETTINGS_FILE | INPUT OUTPUT ERROR" >&2
        exit 2
        ;;
esac
if [ -z "$input" ] || [ -z "$output" ] || [ -z "$errors" ]; then
    echo "ocr-server: the input, output and error folders must all be set" >&2
    exit 2
fi
mkdir -p "$input" "$output" "$errors" || exit 2
work=$(mktemp -d "${TMPDIR:-/tmp}/ocr-server.XXXXXX") || exit 2
trap 'rm -rf "$work"; exit 0' INT TERM
trap 'rm -rf "$work"' EXIT

xml_escape() {
    printf '%s' "$1" | sed 's/&/\&amp;/g; s/</\&lt;/g; s/>/\&gt;/g; s/"/\&quot;/g'
}

fail() {
    # fail ID MESSAGE
    mv -f "$work/$1" "$errors/$1" 2>/dev/null || : > "$errors/$1"
    printf '<?xml version="1.0" encoding="utf-8"?>\n<XmlResult IsFailed="true">\n  <Error>%s</Error>\n</XmlResult>\n' \
        "$(xml_escape "$2")" > "$errors/$1.result.xml.part" &&
        mv -f "$errors/$1.result.xml.part" "$errors/$1.result.xml"
    echo "ocr-server: $1: failed: $2" >&2
}

last_lines() {
    tail -n 3 "$1" 2>/dev/null | tr '\n' ' '
}

recognize() {
    # recognize ID: OCR $work/ID into $work/ID.txt (pages separated by form feeds) and set pages; 1 on failure (msg set).
    src=$work/$1
    dir=$work/$1.pages
    mkdir -p "$dir"
    case $(head -c 4 "$src" | od -An -tx1 | tr -d ' \n') in
        25504446)
            pages=$(pdfinfo "$src" 2> "$dir/log" | sed -n 's/^Pages: *//p')
            if [ -z "$pages" ]; then
                msg="Can't read the PDF: $(last_lines "$dir/log")"
                return 1
            fi
            if ! pdftoppm -r 300 -png "$src" "$dir/page" 2> "$dir/log"; then
                msg="Can't render the PDF pages: $(last_lines "$dir/log")"
                return 1
            fi
            : > "$work/$1.txt"
            first=1
            for png in "$dir"/page-*.png; do
                [ -f "$png" ] || continue
                if ! tesseract "$png" "${png%.png}" -l "$lang" quiet 2> "$dir/log"; then
                    msg="tesseract failed: $(last_lines "$dir/log")"
                    return 1
                fi
                [ $first = 1 ] || printf '\f' >> "$work/$1.txt"
                first=0
                cat "${png%.png}.txt" >> "$work/$1.txt"
            done
            ;;
        49492a00 | 4d4d002a)
            if ! tesseract "$src" "$work/$1" -l "$lang" quiet 2> "$dir/log"; then
                msg="tesseract failed: $(last_lines "$dir/log")"
                return 1
            fi
            # tesseract separates the pages of a multi-page TIFF by form feeds.
            pages=$(( $(tr -cd '\f' < "$work/$1.txt" | wc -c) + 1 ))
            ;;
        *)
            msg="Unsupported input: neither a PDF nor a TIFF."
            return 1
            ;;
    esac
    return 0
}

process() {
    id=$1
    msg=
    pages=0
    if recognize "$id"; then
        sed 's/\r*$/\r/' "$work/$id.txt" > "$output/$id.utf8.txt.part" &&
            mv -f "$output/$id.utf8.txt.part" "$output/$id.utf8.txt" &&
            printf '<?xml version="1.0" encoding="utf-8"?>\n<XmlResult PageCount="%d" />\n' "$pages" \
                > "$output/$id.result.xml.part" &&
            mv -f "$output/$id.result.xml.part" "$output/$id.result.xml" &&
            echo "ocr-server: $id: $pages page(s)" >&2 ||
            fail "$id" "Can't write the result to $output."
        rm -f "$work/$id"
    else
        fail "$id" "$msg"
    fi
    rm -rf "$work/$id.pages" "$work/$id.txt"
}

echo "ocr-server: watching $input (output $output, errors $errors)" >&2
while :; do
    # Files not changed for a second: the client has finished writing them.
    find "$input" -mindepth 1 -maxdepth 1 -type f ! -name '.*' ! -newermt '1 second ago' -print 2>/dev/null |
        while IFS= read -r file; do
            id=${file##*/}
            mv -f "$file" "$work/$id" 2>/dev/null && process "$id"
        done
    sleep "$poll"
done
