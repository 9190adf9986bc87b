#!/usr/bin/env python3
"""Stand-in for the subscription (licence) server that SubscriptionManager asks about a code.

The real server is not part of this project. This one listens on 127.0.0.1 only and refuses
every code, as the real server does for a code it does not know:
  GET /subscription/<code>?uuid=<uuid>            (new API, and its /cba-1.0/, /cba-10/ paths)
      -> 404, which the program reads as "bad code" and changes nothing;
  GET /subscription/results?code=<code>&...        (old API)
      -> 200 with <Subscription><SubStatus>0</SubStatus></Subscription>, "not active".
It never answers as if the server were offline, and never accepts a code.

Usage: python3 license_server.py [--port N]   (default 8790; 0 picks a free port)
The program finds it through the engine setting SUBSCRIPTION_SERVER, whose default is
http://127.0.0.1:8790/. The first line printed is "listening on 127.0.0.1:<port>".
"""
import argparse
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlparse


class LicenseHandler(BaseHTTPRequestHandler):
    def do_GET(self):
        path = urlparse(self.path).path
        if path.rstrip("/").endswith("/subscription/results"):
            self.reply(200, "text/xml", "<Subscription><SubStatus>0</SubStatus></Subscription>")
        elif "/subscription/" in path:
            self.reply(404, "application/json", '{"data":"invalid"}')
        else:
            self.reply(404, "text/plain", "not found")

    def reply(self, status, content_type, body):
        data = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, fmt, *args):
        sys.stdout.write("refused %s\n" % (fmt % args))
        sys.stdout.flush()


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=8790)
    port = parser.parse_args().port
    server = ThreadingHTTPServer(("127.0.0.1", port), LicenseHandler)
    print("listening on 127.0.0.1:%d" % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
