using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;

namespace TestConnexionJALRATO
{
    /// <summary>
    ///     +-----------------+------------+-----------------------------------+-------+
    ///     | Data Source     | SERVEUR    | Nom de l'ordinateur local.\Instance
    ///     |                 | 127.0.0.1  | IP:Port
    ///     +-----------------+------------+-----------------------------------+-------+
    ///     | Initial Catalog |            | Nom de la base de données.
    ///     +-----------------+------------+-----------------------------------+-------+
    ///     | Integrated      |   SSPI     | Connexion Windows (authentification par
    ///     | Security        |            | le système). Obligatoirement sur un
    ///     |                 |            | serveur local.
    ///     | Security        |  False     | Un nom d'utilisateur et un mot de passe
    ///     |                 |            | doivent être saisis.
    ///     +-----------------+------------+-----------------------------------+-------+
    /// </summary>
    class ConnexionSQL
    {
        /// <summary>
        /// Codes des arguments de connexion.
        /// </summary>
        public const int SERVEUR_AZURE = 0;
        /// <summary>
        /// These indexes address the args array passed to the constructor, which is a different
        /// layout from the command line read by FormMain.
        /// </summary>
        public const int BASE_AZURE = 1;
        public const int UTILISATEUR = 2;
        public const int MDP = 3;

        /// <summary>
        /// Chaine de connexion avec le mot de passe crypté.
        /// </summary>
        public string ChaineConnexionMdpCrypte { get; private set; }

        /// <summary>
        /// Connexion SQL.
        /// </summary>
        public SqlConnection SqlConnection { get; private set; }

        /// <summary>
        /// Définit la chaine de connexion.
        /// </summary>
        /// <param name="args">Arguments à utiliser pour la chaine de connexion.</param>
        public ConnexionSQL(string[] args)
        {
            // Build connection string
            this.ChaineConnexionMdpCrypte = GetChaineConnexion(args[SERVEUR_AZURE], args[BASE_AZURE], args[UTILISATEUR], args[MDP], true);
            // Only this connection string carries the real password; ChaineConnexionMdpCrypte is
            // the masked copy meant for display or logging.
            this.SqlConnection = new SqlConnection(GetChaineConnexion(args[SERVEUR_AZURE], args[BASE_AZURE], args[UTILISATEUR], args[MDP], false));
        }

        /// <summary>
        /// Ouvre la base SQL.
        /// </summary>
        /// <returns>True si ouverte avec succès.</returns>
        public bool Connexion()
        {
            // SqlConnection.Open throws SqlException on network or login failure, so callers must
            // catch; the State check only covers a return without opening.
            this.SqlConnection.Open();

            return this.SqlConnection.State == ConnectionState.Open;
        }

        /// <summary>
        /// Test la connexion à la base SQL.
        /// </summary>
        /// <returns>Message indiquant que la connexion est réussie ou pas.</returns>
        public string TestConnexionJALRATO()
        {
            // Unlike ConnexionOM, this method lets exceptions through to the caller instead of
            // turning them into the message.
            var message = string.Empty;

            // Open
            if (Connexion())
            {
                message = "Base ouverte avec succès !" + Environment.NewLine;

                // Close
                Deconnexion();
            }
            else
            {
                // Return error message
                throw new Exception("Impossible d'ouvrir la base !" + Environment.NewLine);
            }

            return message;
        }

        /// <summary>
        /// Ferme la base SQL.
        /// </summary>
        /// <returns>True si fermée avec succès.</returns>
        public bool Deconnexion()
        {
            this.SqlConnection.Close();

            return this.SqlConnection.State == ConnectionState.Closed;
        }

        /// <summary>
        /// Retourne la chaîne de connexion.
        /// </summary>
        /// <param name="serveurAzure">Serveur Azure.</param>
        /// <param name="baseAzure">Base Azure.</param>
        /// <param name="utilisateur">Utilisateur.</param>
        /// <param name="mdp">Mot de passe.</param>
        /// <param name="isMdpCrypte">Affiche le mot de passe crypté.</param>
        /// <returns>Chaine de connexion.</returns>
        private string GetChaineConnexion(string serveurAzure, string baseAzure, string utilisateur, string mdp, bool isMdpCrypte = true)
        {
            // Crypt password
            if (isMdpCrypte)
            {
                // The mask keeps the length, so "secret" becomes "******"; a null mdp throws here.
                mdp = new string('*', mdp.Length);
            }

            // Each value is quoted by AppendKeyValuePair when needed, so a ';' or '=' inside an
            // argument stays in its value. Port 1433 is fixed and Encrypt=True requires TLS.
            var chaine = new StringBuilder();
            DbConnectionStringBuilder.AppendKeyValuePair(chaine, "Server", "tcp:" + serveurAzure + ",1433");
            DbConnectionStringBuilder.AppendKeyValuePair(chaine, "Database", baseAzure);
            DbConnectionStringBuilder.AppendKeyValuePair(chaine, "User ID", utilisateur);
            DbConnectionStringBuilder.AppendKeyValuePair(chaine, "Password", mdp);
            return chaine + ";Trusted_Connection=False;Encrypt=True;";
        }
    }
}
