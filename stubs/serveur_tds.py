#!/usr/bin/env python3
"""Remplaçant (stand-in) du serveur SQL Azure : il parle juste assez du protocole TDS pour que
SqlConnection.Open ouvre une session chiffrée (TLS) sur 127.0.0.1:1433. Il connaît une base, un
utilisateur et un mot de passe, donnés sur sa ligne de commande, et refuse tout autre compte.
Usage : serveur_tds.py certificat.pem cle.pem base utilisateur motdepasse"""
import socketserver, ssl, struct, sys

CERTIFICAT, CLE, BASE, UTILISATEUR, MOT_DE_PASSE = sys.argv[1:6]
CONTEXTE = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
CONTEXTE.maximum_version = ssl.TLSVersion.TLSv1_2
CONTEXTE.load_cert_chain(CERTIFICAT, CLE)


def paquet(type_paquet, donnees):
    """Un paquet TDS complet (statut EOM)."""
    return struct.pack('>BBHHBB', type_paquet, 1, len(donnees) + 8, 0, 1, 0) + donnees


def b_varchar(texte):
    return bytes([len(texte)]) + texte.encode('utf-16-le')


def jeton(type_jeton, donnees):
    return bytes([type_jeton]) + struct.pack('<H', len(donnees)) + donnees


class Session(socketserver.BaseRequestHandler):
    def lire(self, taille):
        donnees = b''
        while len(donnees) < taille:
            bloc = self.request.recv(taille - len(donnees))
            if not bloc:
                raise EOFError
            donnees += bloc
        return donnees

    def lire_paquet(self):
        entete = self.lire(8)
        return self.lire(struct.unpack('>H', entete[2:4])[0] - 8)

    def lire_tls(self, taille):
        while len(self.clair) < taille:
            try:
                self.clair += self.tls.read(65536)
            except ssl.SSLWantReadError:
                bloc = self.request.recv(65536)
                if not bloc:
                    raise EOFError
                self.entree.write(bloc)
        donnees, self.clair = self.clair[:taille], self.clair[taille:]
        return donnees

    def handle(self):
        try:
            self.session()
        except EOFError:
            pass  # client parti, ou simple test d'écoute

    def session(self):
        # PRELOGIN : VERSION, ENCRYPTION (chiffrement exigé), INSTOPT, MARS
        self.lire_paquet()
        options = [(0, bytes([12, 0, 7, 208, 0, 0])), (1, b'\x01'), (2, b'\x00'), (4, b'\x00')]
        decalage, entete, valeurs = 5 * len(options) + 1, b'', b''
        for code, valeur in options:
            entete += struct.pack('>BHH', code, decalage + len(valeurs), len(valeur))
            valeurs += valeur
        self.request.sendall(paquet(4, entete + b'\xff' + valeurs))

        # Poignée de main TLS transportée dans des paquets PRELOGIN
        self.entree, sortie = ssl.MemoryBIO(), ssl.MemoryBIO()
        self.tls, self.clair = CONTEXTE.wrap_bio(self.entree, sortie, server_side=True), b''
        while True:
            self.entree.write(self.lire_paquet())
            try:
                self.tls.do_handshake()
                break
            except ssl.SSLWantReadError:
                pass
            finally:
                if sortie.pending:
                    self.request.sendall(paquet(0x12, sortie.read()))

        # LOGIN7, reçu dans TLS : le mot de passe est brouillé (quartets inversés après un XOR 0xA5)
        login = self.lire_tls(struct.unpack('>H', self.lire_tls(8)[2:4])[0] - 8)

        def champ(position):
            debut, caracteres = struct.unpack_from('<HH', login, position)
            return login[debut:debut + 2 * caracteres]

        utilisateur = champ(40).decode('utf-16-le')
        mot_de_passe = bytes((((b ^ 0xA5) >> 4) | ((b ^ 0xA5) << 4)) & 0xFF for b in champ(44)).decode('utf-16-le')
        base = champ(68).decode('utf-16-le')

        if base != BASE:
            erreur = "Échec de la connexion : la base '%s' est inconnue." % base
        elif (utilisateur, mot_de_passe) != (UTILISATEUR, MOT_DE_PASSE):
            erreur = "Échec de la connexion de l'utilisateur '%s'." % utilisateur
        else:
            erreur = None

        if erreur is None:
            reponse = jeton(0xAD, b'\x01' + bytes([0x74, 0, 0, 4]) + b_varchar('Remplaçant SQL') + bytes([12, 0, 7, 208]))
            reponse += jeton(0xE3, b'\x01' + b_varchar(base) + b_varchar('master'))
        else:
            reponse = jeton(0xAA, struct.pack('<iBBH', 18456, 1, 14, len(erreur)) + erreur.encode('utf-16-le')
                            + b_varchar('localhost') + b_varchar('') + struct.pack('<i', 1))
        reponse += b'\xfd' + struct.pack('<HHQ', 0 if erreur is None else 2, 0, 0)
        self.tls.write(paquet(4, reponse))
        self.request.sendall(sortie.read())

        # La session reste ouverte (pool de connexions du client) jusqu'à sa fermeture.
        while self.request.recv(65536):
            pass


socketserver.ThreadingTCPServer.allow_reuse_address = True
socketserver.ThreadingTCPServer.daemon_threads = True
socketserver.ThreadingTCPServer(('127.0.0.1', 1433), Session).serve_forever()
