/*
 * Opens a Sage accounting or commercial company through the Objets100cLib application objects and
 * reports whether it opened. The constructor reads positional arguments and uses the first one to
 * pick the application class. It then fills in the server, database, company name and user, with
 * an empty password. The object is kept through the IBIPersistStream interface so that Connexion
 * and Deconnexion work the same for both kinds. TestConnexionJALRATO opens the base, builds a
 * message from the licence version of whichever class was created, and closes it again. Any
 * exception is turned into the returned message.
 */
using System;

namespace TestConnexionJALRATO
{
    /// <summary>
    /// Connexion Sage aux Objets Métiers.
    /// </summary>
    class ConnexionOM
    {
        /// <summary>
        /// Liste des paramètres possibles.
        /// </summary>
        private enum Params
        {
            /// <summary>
            /// Each value is an index into the constructor's args array, so args needs at least
            /// five entries (0 to 4).
            /// </summary>
            TypeBase = 0,
            ServeurAzure = 1,
            BaseAzure = 2,
            SocieteAzure = 3,
            SageID = 4
        }

        /// <summary>
        /// Type de base.
        /// </summary>
        public enum TypeBase
        {
            Comptable = 0,
            Commerciale = 1
        }

        /// <summary>
        /// Base comptable Sage.
        /// </summary>
        private readonly Objets100cLib.IBIPersistStream om_Base;

        public ConnexionOM(string[] args)
        {
            // A non-numeric type code makes Convert.ToInt16 throw a FormatException. A number
            // other than 0 or 1 matches no case and leaves om_Base unset.
            switch (Convert.ToInt16(args[(int)Params.TypeBase]))
            {
                // For example, args {"0", server, database, company, user} creates the accounting
                // application. Each property is set through a cast because the IBIPersistStream
                // field does not expose them.
                case (int)TypeBase.Comptable:
                    // Base comptable
                    this.om_Base = new Objets100cLib.BSCPTAApplication100c();
                    ((Objets100cLib.BSCPTAApplication100c)this.om_Base).CompanyServer = args[(int)Params.ServeurAzure];
                    ((Objets100cLib.BSCPTAApplication100c)this.om_Base).CompanyDatabaseName = args[(int)Params.BaseAzure];
                    ((Objets100cLib.BSCPTAApplication100c)this.om_Base).CompanyName = args[(int)Params.SocieteAzure];
                    ((Objets100cLib.BSCPTAApplication100c)this.om_Base).Loggable.UserName = args[(int)Params.SageID];
                    ((Objets100cLib.BSCPTAApplication100c)this.om_Base).Loggable.UserPwd = string.Empty;
                    break;
                // "1" selects the commercial application, filled from the same four argument
                // positions.
                case (int)TypeBase.Commerciale:
                    // Base commerciale
                    this.om_Base = new Objets100cLib.BSCIALApplication100c();
                    ((Objets100cLib.BSCIALApplication100c)this.om_Base).CompanyServer = args[(int)Params.ServeurAzure];
                    ((Objets100cLib.BSCIALApplication100c)this.om_Base).CompanyDatabaseName = args[(int)Params.BaseAzure];
                    ((Objets100cLib.BSCIALApplication100c)this.om_Base).CompanyName = args[(int)Params.SocieteAzure];
                    ((Objets100cLib.BSCIALApplication100c)this.om_Base).Loggable.UserName = args[(int)Params.SageID];
                    ((Objets100cLib.BSCIALApplication100c)this.om_Base).Loggable.UserPwd = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Ouvre la base comptable/commerciale.
        /// </summary>
        /// <returns>True si ouverte avec succès.</returns>
        public bool Connexion()
        {
            // Open can throw, for example on a wrong server or user; the caller catches that in
            // TestConnexionJALRATO.
            this.om_Base.Open();

            return this.om_Base.IsOpen;
        }

        /// <summary>
        /// Test la connexion aux Objets Métiers.
        /// </summary>
        /// <returns>Message indiquant que la connexion est réussie ou pas.</returns>
        public string TestConnexionJALRATO()
        {
            // Stays empty only if the base opens as a class that neither pattern below matches.
            var message = string.Empty;

            // Exceptions from Open, from reading the licence or from Close all land in the catch,
            // so this method returns text instead of throwing.
            try
            {
                // Open
                if (Connexion())
                {
                    // Return version message for openned company
                    if (this.om_Base is Objets100cLib.BSCPTAApplication100c company)
                    {
                        // The type pattern both tests the concrete class and gives typed access to
                        // Licence, which the interface field lacks.
                        message = "Base comptable ouverte avec succès avec les Objets Métiers v. " + company.Licence.Version + " !";
                    }
                    else if (this.om_Base is Objets100cLib.BSCIALApplication100c customerAndSupplier)
                    {
                        message = "Base commerciale ouverte avec succès avec les Objets Métiers v. " + customerAndSupplier.Licence.Version + " !";
                    }

                    // Close
                    Deconnexion();
                }
                else
                {
                    // Return error message
                    throw new Exception("Impossible d'ouvrir la base !");
                }
            }
            catch (Exception ex)
            {
                // This also catches the exception thrown just above when IsOpen is false.
                message = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Ferme la base comptable/commerciale.
        /// </summary>
        /// <returns>True si fermée avec succès.</returns>
        public bool Deconnexion()
        {
            this.om_Base.Close();

            // Negated so that true means the base is now closed.
            return !this.om_Base.IsOpen;
        }
    }
}
