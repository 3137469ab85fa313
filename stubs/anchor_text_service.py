#!/usr/bin/env python3
"""Stand-in for the link-data web service that the add-in's anchor-text function fetches from.

Serves the rows of a JSON file on 127.0.0.1, at most 50 a request, to a request of any method
(the add-in's method name is a hidden string). A request whose address is the last first-page
address plus more is a later page of the same fetch and gets the rows after those already
served; any other address starts again from the first row.

    python3 stubs/anchor_text_service.py PORT ROWS.json
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

PAGE_SIZE = 50


class Handler(BaseHTTPRequestHandler):
    rows = []
    first_address = None
    served = 0

    def __getattr__(self, name):
        # http.server looks up do_<METHOD>; every method is served the same way.
        if name.startswith("do_"):
            return self.serve_page
        raise AttributeError(name)

    def serve_page(self):
        length = int(self.headers.get("Content-Length") or 0)
        if length:
            self.rfile.read(length)
        cls = type(self)
        first = cls.first_address
        if first is None or not self.path.startswith(first) or self.path == first:
            cls.first_address = self.path
            cls.served = 0
        page = cls.rows[cls.served:cls.served + PAGE_SIZE]
        cls.served += len(page)
        body = json.dumps(page).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


def main():
    port, rows_file = int(sys.argv[1]), sys.argv[2]
    with open(rows_file, encoding="utf-8") as f:
        Handler.rows = json.load(f)
    HTTPServer(("127.0.0.1", port), Handler).serve_forever()


if __name__ == "__main__":
    main()
