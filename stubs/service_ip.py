#!/usr/bin/env python3
"""Remplaçant (stand-in) du service web d'adresse IP publique : un serveur HTTP sur 127.0.0.1
qui répond à un GET par l'adresse de l'appelant, telle que le serveur la voit, en texte brut.
Usage : service_ip.py port"""
import http.server, sys


class Adresse(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        corps = self.client_address[0].encode()
        self.send_response(200)
        self.send_header('Content-Type', 'text/plain')
        self.send_header('Content-Length', str(len(corps)))
        self.end_headers()
        self.wfile.write(corps)


http.server.ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Adresse).serve_forever()
