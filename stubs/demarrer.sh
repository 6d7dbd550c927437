#!/usr/bin/env bash
# Démarre en arrière-plan les remplaçants (stand-ins) et attend que chacun écoute :
# - serveur_tds.py, le serveur SQL sur 127.0.0.1:1433 (base base_demo, utilisateur
#   utilisateur_demo, mot de passe MotDePasse_demo), avec un certificat pour localhost fait par
#   openssl et approuvé pour Mono par cert-sync ;
# - service_ip.py, le service d'adresse IP publique sur http://127.0.0.1:8089/.
# Un remplaçant qui écoute déjà est laissé tel quel.
set -e
ici=$(cd "$(dirname "$0")" && pwd)
dossier=${XDG_CACHE_HOME:-$HOME/.cache}/TestConnexionJALRATO
mkdir -p "$dossier"

if [ ! -f "$dossier/certificat.pem" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=localhost \
    -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" \
    -keyout "$dossier/cle.pem" -out "$dossier/certificat.pem" 2>/dev/null
  cert-sync --user "$dossier/certificat.pem" >/dev/null
fi

ecoute() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

demarrer() {
  local port=$1; shift
  ecoute "$port" && return
  nohup python3 "$@" >"$dossier/remplacant-$port.log" 2>&1 &
  for _ in $(seq 50); do ecoute "$port" && return; sleep 0.2; done
  echo "Le remplaçant du port $port n'écoute pas : voir $dossier/remplacant-$port.log" >&2
  exit 1
}

demarrer 1433 "$ici/serveur_tds.py" "$dossier/certificat.pem" "$dossier/cle.pem" base_demo utilisateur_demo MotDePasse_demo
demarrer 8089 "$ici/service_ip.py" 8089
