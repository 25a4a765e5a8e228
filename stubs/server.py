# Stand-in for the game's patch server, not the real one: on 127.0.0.1 it serves
# GET /Patcher/list.json, the files under FOLDER with their CRC32, computed at each request,
# and GET and HEAD /Patcher/files/<path>; anything else is 404.
# Usage: python3 stubs/server.py FOLDER [PORT]
import http.server, json, os, sys, urllib.parse, zlib

root = os.path.abspath(sys.argv[1])


def read(path):
    with open(path, "rb") as f:
        return f.read()


class handler(http.server.BaseHTTPRequestHandler):
    def send(self, body):
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if self.command == "GET":
            self.wfile.write(body)

    def do_GET(self):
        if self.path == "/Patcher/list.json":
            files = []
            for folder, _, names in os.walk(root):
                for name in names:
                    path = os.path.join(folder, name)
                    files.append({"path": os.path.relpath(path, root).replace(os.sep, "/"),
                                  "crc": "%08x" % zlib.crc32(read(path))})
            return self.send(json.dumps(files).encode())
        path = os.path.join(root, urllib.parse.unquote(self.path[len("/Patcher/files/"):]))
        if self.path.startswith("/Patcher/files/") and os.path.isfile(path):
            return self.send(read(path))
        self.send_error(404)

    do_HEAD = do_GET


port = int(sys.argv[2]) if len(sys.argv) > 2 else 8000
http.server.ThreadingHTTPServer(("127.0.0.1", port), handler).serve_forever()
