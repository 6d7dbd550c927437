/*
 * Checks the SQL and business-object connections end to end: a SQL login with the right and a
 * wrong password, the connection string as stored and as masked for display, the opening of each
 * base type through ConnexionOM, and the public address lookup. Each helper fixes every argument
 * except the one under test.
 */
using System;
using System.Data.SqlClient;
using Xunit;

namespace TestConnexionJALRATO.Tests
{
	/// <summary>
	/// Tests des connexions, avec les remplaçants démarrés par stubs/demarrer.sh.
	/// </summary>
	public class TestsConnexions
	{
		private static ConnexionSQL ConnexionSQL( string motDePasse )
		{
			// Argument order is server, database, user, password.
			return new ConnexionSQL( new[] { "localhost", "base_demo", "utilisateur_demo", motDePasse } );
		}

		private static string TesteObjetsMetiers( string typeBase, string societe )
		{
			// The first argument picks the base: 0 for accounting and 1 for commercial, as the
			// theory below checks.
			return new ConnexionOM( new[] { typeBase, "serveurdemo", "base_demo", societe, "contact@societe.example" } ).TestConnexionJALRATO();
		}

		[Fact]
		public void ConnexionSQLOuvreLaBaseAvecLeBonCompte()
		{
			Assert.Equal( "Base ouverte avec succès !" + Environment.NewLine, ConnexionSQL( "MotDePasse_demo" ).TestConnexionJALRATO() );
		}

		[Fact]
		public void ConnexionSQLRefuseUnMauvaisMotDePasse()
		{
			var ex = Assert.Throws<SqlException>( () => ConnexionSQL( "faux" ).TestConnexionJALRATO() );

			Assert.Equal( 18456, ex.Number );
			Assert.Contains( "Échec de la connexion de l'utilisateur 'utilisateur_demo'.", ex.Message );
		}

		[Fact]
		public void ChaineConnexionMdpCrypteMasqueLeMotDePasse()
		{
			// The 15-character password becomes 15 asterisks, and the server gains the tcp prefix
			// and port 1433.
			Assert.Equal( "Server=tcp:localhost,1433;Database=base_demo;User ID=utilisateur_demo;Password=***************;Trusted_Connection=False;Encrypt=True;",
				ConnexionSQL( "MotDePasse_demo" ).ChaineConnexionMdpCrypte );
		}

		[Fact]
		public void ChaineConnexionGardeLeMotDePasseAvecSeparateurs()
		{
			// The ';' and '=' inside the password must survive a round trip through
			// SqlConnectionStringBuilder, so they cannot be pasted raw into the string.
			var chaine = new SqlConnectionStringBuilder( ConnexionSQL( "Mot;De=passe" ).SqlConnection.ConnectionString );

			Assert.Equal( "Mot;De=passe", chaine.Password );
			Assert.True( chaine.Encrypt );
		}

		[Theory]
		[InlineData( "0", "Base comptable ouverte avec succès avec les Objets Métiers v. " )]
		[InlineData( "1", "Base commerciale ouverte avec succès avec les Objets Métiers v. " )]
		public void ConnexionOMOuvreLaBaseChoisie( string typeBase, string debutMessage )
		{
			Assert.StartsWith( debutMessage, TesteObjetsMetiers( typeBase, "DEMO" ) );
		}

		[Fact]
		public void ConnexionOMRendLErreurDOuverture()
		{
			// An empty company makes Open fail before the user is checked, and the error comes
			// back as the returned message instead of being thrown.
			Assert.Equal( "La société n'est pas renseignée !", TesteObjetsMetiers( "0", string.Empty ) );
		}

		[Fact]
		public void AdresseIPPubliqueVientDuServiceConfigure()
		{
			// The setting is changed in memory only, with no Save, to point the lookup at the
			// local test service.
			Properties.Settings.Default[ "ServiceIPPublique" ] = "http://127.0.0.1:8089/";

			Assert.Equal( "127.0.0.1", Outils.GetAdresseIPPublique() );
		}
	}
}
