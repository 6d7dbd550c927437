/*
 * Exercises the windows and the command-line start. It covers the log dialog with an existing file
 * and with a missing one, and how FormConnexion rewrites its properties for each connection type.
 * It also makes a real launch of the program under mono, which must save its five arguments to the
 * user settings. Each test works in its own new temporary folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace TestConnexionJALRATO.Tests
{
	/// <summary>
	/// Tests des fenêtres et du démarrage, sur l'affichage du test (xvfb-run).
	/// </summary>
	public class TestsFormulaires
	{
		private static string NouveauDossier()
		{
			// A GUID without dashes gives a unique folder name.
			var dossier = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString( "N" ) );
			Directory.CreateDirectory( dossier );
			return dossier;
		}

		[Fact]
		public void FormJournalAfficheLeJournal()
		{
			var cheminJournal = Path.Combine( NouveauDossier(), "TestConnexionJALRATO.log" );
			// The file is written in code page 1252, the one FormJournal reads, so the accented
			// letter compares equal.
			File.WriteAllText( cheminJournal, "Société : DEMO", Encoding.GetEncoding( 1252 ) );

			using( var formJournal = new FormJournal( cheminJournal ) )
			{
				// The text box is the form's only control, hence index 0.
				Assert.Equal( "Société : DEMO", formJournal.Controls[ 0 ].Text );
			}
		}

		[Fact]
		public void FormJournalEchoueSansJournal()
		{
			Assert.Throws<FileNotFoundException>( () => new FormJournal( Path.Combine( NouveauDossier(), "absent.log" ) ) );
		}

		[Fact]
		public void FormConnexionSuitLeTypeDeConnexion()
		{
			// For SQL Azure the short server name gains the database.windows.net suffix and the
			// company is dropped; the business-object type keeps both as given.
			var sqlAzure = new FormConnexion( FormConnexion.TypeConnexion.SQLAzure, string.Empty ) { Serveur = "serveurdemo", Identifiant = "utilisateur_demo", Societe = "X" };
			var objetsMetiers = new FormConnexion( FormConnexion.TypeConnexion.ObjetsMetiersJALRATO, string.Empty ) { Identifiant = "contact@societe.example", Societe = "DEMO" };

			Assert.Equal( "serveurdemo.database.windows.net", sqlAzure.Serveur );
			Assert.Equal( "serveurdemo", objetsMetiers.Serveur );
			Assert.Equal( "utilisateur_demo", sqlAzure.Identifiant );
			Assert.Equal( "contact@societe.example", objetsMetiers.Identifiant );
			Assert.Equal( string.Empty, sqlAzure.Societe );
			Assert.Equal( "DEMO", objetsMetiers.Societe );
		}

		[Fact]
		public void DemarrageAvecCinqArgumentsSauveLesParametres()
		{
			var dossier = NouveauDossier();
			var exe = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "TestConnexionJALRATO.exe" );
			var demarrage = new ProcessStartInfo( "mono", "\"" + exe + "\" serveurdemo base_demo DEMO utilisateur_demo contact@societe.example" ) { UseShellExecute = false };
			// HOME points to the fresh folder and XDG_DATA_HOME is removed, so the user.config
			// search below looks inside that folder.
			demarrage.EnvironmentVariables[ "HOME" ] = dossier;
			demarrage.EnvironmentVariables.Remove( "XDG_DATA_HOME" );

			using( var programme = Process.Start( demarrage ) )
			{
				try
				{
					string[] configurations = { };
					// Polls every 250 ms for up to 120 tries, about 30 seconds, and stops as soon
					// as a file appears.
					for( var essai = 0; essai < 120 && configurations.Length == 0; essai++ )
					{
						Thread.Sleep( 250 );
						configurations = Directory.GetFiles( dossier, "user.config", SearchOption.AllDirectories );
					}

					// Single throws if no file appeared in time or if more than one was found.
					var configuration = File.ReadAllText( configurations.Single() );
					foreach( var valeur in new[] { "serveurdemo", "base_demo", "DEMO", "utilisateur_demo", "contact@societe.example" } )
					{
						Assert.Contains( "<value>" + valeur + "</value>", configuration );
					}

					// The program must still be running after saving, so it is killed in the
					// finally block whatever the outcome.
					Assert.False( programme.HasExited );
				}
				finally
				{
					programme.Kill();
				}
			}
		}
	}
}
