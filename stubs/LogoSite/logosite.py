#!/usr/bin/env python3
"""Stand-in for the logo search web site that VelnoVik's Form1.FetchRecordsFromWeb reads.

It answers as an HTTP proxy would (the program reaches it through the standard http_proxy setting),
whatever host the address names: /ara?q=NAME gives a result page of the shape the program parses
(div#sonuclar > div > a > img), and /resim/NAME.png a blank (fully transparent) 64x64 PNG image.
Usage: logosite.py PORT
"""
import re
import struct
import sys
import zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit


def blank_png(size=64):
    def chunk(kind, data):
        return struct.pack('>I', len(data)) + kind + data + struct.pack('>I', zlib.crc32(kind + data))
    rows = b''.join(b'\0' + b'\0\0\0\0' * size for _ in range(size))
    return (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', size, size, 8, 6, 0, 0, 0))
            + chunk(b'IDAT', zlib.compress(rows)) + chunk(b'IEND', b''))


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        host = url.netloc or self.headers.get('Host', 'localhost')
        if url.path.startswith('/resim/'):
            self.answer('image/png', blank_png())
        elif url.path == '/ara':
            name = re.sub(r'[^A-Za-z0-9]+', '-', parse_qs(url.query).get('q', [''])[0]).strip('-') or 'logo'
            page = ('<html><body><div id="sonuclar"><div><a><img src="http://%s/resim/%s.png"></a></div></div>'
                    '</body></html>' % (host, name))
            self.answer('text/html; charset=utf-8', page.encode())
        else:
            self.send_error(404)

    def answer(self, kind, body):
        self.send_response(200)
        self.send_header('Content-Type', kind)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
