// Remplaçant (stand-in) de la bibliothèque COM Objets100cLib des Objets Métiers, qui ne peut
// pas être installée ici. Il ne contient que les membres appelés par ConnexionOM : il refuse
// l'ouverture quand un paramètre de connexion manque, et sinon ouvre la base jusqu'à Close.
using System;

namespace Objets100cLib
{
	/// <summary>
	/// Identifiants de connexion à la société.
	/// </summary>
	public class IBILoggable
	{
		public string UserName { get; set; }

		public string UserPwd { get; set; }
	}

	/// <summary>
	/// Licence des Objets Métiers.
	/// </summary>
	public class IBILicence
	{
		/// <summary>
		/// Version du remplaçant.
		/// </summary>
		public string Version { get; } = "1.0 (remplaçant)";
	}

	/// <summary>
	/// Partie commune des bases comptable et commerciale.
	/// </summary>
	public abstract class BSApplication100c : IBIPersistStream
	{
		public string CompanyServer { get; set; }

		public string CompanyDatabaseName { get; set; }

		public string CompanyName { get; set; }

		public IBILoggable Loggable { get; } = new IBILoggable();

		public IBILicence Licence { get; } = new IBILicence();

		public bool IsOpen { get; private set; }

		public void Open()
		{
			if( string.IsNullOrEmpty( CompanyServer ) )
			{
				throw new Exception( "Le serveur n'est pas renseigné !" );
			}

			if( string.IsNullOrEmpty( CompanyDatabaseName ) )
			{
				throw new Exception( "La base de données n'est pas renseignée !" );
			}

			if( string.IsNullOrEmpty( CompanyName ) )
			{
				throw new Exception( "La société n'est pas renseignée !" );
			}

			if( string.IsNullOrEmpty( Loggable.UserName ) )
			{
				throw new Exception( "L'identifiant Sage ID n'est pas renseigné !" );
			}

			IsOpen = true;
		}

		public void Close()
		{
			IsOpen = false;
		}
	}

	/// <summary>
	/// Base comptable.
	/// </summary>
	public class BSCPTAApplication100c : BSApplication100c
	{
	}

	/// <summary>
	/// Base commerciale.
	/// </summary>
	public class BSCIALApplication100c : BSApplication100c
	{
	}
}
