# Stand-in for the game's server: serves the reply files of this folder on 127.0.0.1 only, whatever
# the query string, with $BASE in a reply replaced by the server's own base URL. A request with an
# Action parameter (the ad server's) is answered by the file of that name in the requested folder.
# Each request is logged to standard error, the tracking calls included.
# Usage: python3 serve.py PORT
import http.server, os, sys, urllib.parse

class Replies(http.server.SimpleHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        action = urllib.parse.parse_qs(url.query).get('Action', [''])[0]
        path = os.path.join(os.path.dirname(os.path.abspath(__file__)), url.path.lstrip('/')) + action
        if not os.path.isfile(path) or path.endswith('.py'):
            return self.send_error(404)
        body = open(path, 'rb').read()
        if not path.endswith('.png'):
            body = body.replace(b'$BASE', ('http://127.0.0.1:%d' % self.server.server_port).encode())
        self.send_response(200)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

http.server.ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Replies).serve_forever()
