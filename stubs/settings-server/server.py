# Stand-in for the game's remote settings server (WebSettings fetches
# http://settings.example/defence/settings.php): answers that address with settings.json.
# Used as an HTTP proxy: run the game with http_proxy=http://127.0.0.1:PORT.
# Usage: python3 server.py [PORT]   (default 0 = a free port; the bound port is printed first)
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

HOST = "settings.example"
PATH = "/defence/settings.php"
SETTINGS = os.path.join(os.path.dirname(os.path.abspath(__file__)), "settings.json")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        if url.scheme:
            host = url.hostname or ""
        else:
            host = (self.headers.get("Host") or "").split(":")[0]
        if host.lower() == HOST and url.path == PATH:
            with open(SETTINGS, "rb") as f:
                body = f.read()
            self.send_response(200)
            self.send_header("Content-Type", "application/json; charset=utf-8")
        else:
            body = b"not found\n"
            self.send_response(404)
            self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        sys.stderr.write("settings-server: %s\n" % (format % args))


def main():
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 0
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print(server.server_address[1], flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass
    finally:
        server.server_close()


if __name__ == "__main__":
    main()
