#!/usr/bin/env python3
"""Stand-in for the game's web server (the real server is not rebuilt): a plain HTTP server on
127.0.0.1 that takes requests in proxy form (absolute URLs, as a client sends them through
http_proxy) and answers GET and POST from data folders, as <host>/<path> with the query left off.
getAdvertisement.php and pushlog.php do their work here. The port is printed as the first line.

Usage: gameserver.py [FOLDER ...]   (default: the folder gameserver/ beside this file)"""
import os
import sys
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

FOLDERS = sys.argv[1:] or [os.path.join(os.path.dirname(os.path.abspath(__file__)), "gameserver")]


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        self.answer({})

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode()
        self.answer({key: values[0] for key, values in urllib.parse.parse_qs(body).items()})

    def answer(self, form):
        url = urllib.parse.urlsplit(self.path)
        path = (url.hostname or self.headers.get("Host", "").split(":")[0]) + urllib.parse.unquote(url.path)
        name = os.path.basename(path)
        if name == "getAdvertisement.php":
            path = os.path.join(os.path.dirname(path), "adverts", form.get("advertisementID", "") + ".png")
        elif name == "pushlog.php":
            print("pushlog: " + form.get("log", ""), file=sys.stderr, flush=True)
            return self.send(200, b"OK")
        for folder in FOLDERS:
            file = os.path.join(folder, path)
            if os.path.isdir(file):
                return self.send(200, b"")
            if os.path.isfile(file):
                with open(file, "rb") as f:
                    return self.send(200, f.read())
        self.send(404, b"Not Found")

    def send(self, status, body):
        self.send_response(status)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


server = ThreadingHTTPServer(("127.0.0.1", 0), Handler)
print(server.server_address[1], flush=True)
server.serve_forever()
