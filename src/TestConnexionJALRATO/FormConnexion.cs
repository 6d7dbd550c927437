/*
 * Dialog that collects connection details for either a SQL Azure login or the ConnexionOM path,
 * saves them as user settings, runs the matching connection test and appends a dated report to a
 * log file. The form's properties map each field onto Properties.Settings.Default and pick the
 * setting by connection mode. Init fills the boxes from those properties on load, and the Tester
 * click writes them back before testing. The click handler builds a ConnexionSQL or ConnexionOM
 * from the raw box text and logs the inputs. After closing the log entry it shows the test message
 * and any error.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace TestConnexionJALRATO
{
	public class FormConnexion : Form
	{
		#region Champs

		/// <summary>
		/// Path of the log file; each Tester click opens it in append mode, so earlier reports are
		/// kept.
		/// </summary>
		private readonly string cheminJournal;
		/// <summary>
		/// Fixed at construction; every property and most handlers branch on it, so one form
		/// instance serves a single mode.
		/// </summary>
		private readonly TypeConnexion typeConnexion;

		private IContainer components;
		private Label labelServeur;
		private TextBox textBoxServeur;
		private TextBox textBoxBaseDeDonnees;
		private TextBox textBoxIdentifiant;
		private TextBox textBoxMotDePasse;
		private Button buttonOK;
		private Label labelBaseDeDonnees;
		private Label labelIdentifiant;
		private Label labelMotDePasse;
		private TextBox textBoxSociete;
		private Label labelSociete;
		private RadioButton radioButtonBaseComptable;
		private RadioButton radioButtonBaseCommerciale;
		private Label labelBase;
		private ToolTip toolTip;

		#endregion

		/// <summary>
		/// Stores the mode and log path before building controls; the boxes are filled later by
		/// Init during Load.
		/// </summary>
		public FormConnexion( TypeConnexion typeConnexion, string cheminJournal )
		{
			this.typeConnexion = typeConnexion;
			this.cheminJournal = cheminJournal;

			InitializeComponent();
		}

		#region Propriétés

		/// <summary>
		/// Selects which settings back the fields and which controls Init shows; any value other
		/// than SQLAzure takes the ConnexionOM path.
		/// </summary>
		public enum TypeConnexion
		{
			SQLAzure,
			ObjetsMetiersJALRATO
		}

		/// <summary>
		/// The stored value is the bare server name, and in SQLAzure mode the getter adds the Azure
		/// suffix: stored "serveurdemo" reads back as "serveurdemo.database.windows.net". The click
		/// handler strips that suffix before assigning, so repeated saves do not stack it.
		/// </summary>
		public string Serveur
		{
			get
			{
				if( this.typeConnexion == FormConnexion.TypeConnexion.SQLAzure )
				{
					return ( Properties.Settings.Default.Serveur + ".database.windows.net" );
				}
				else
				{
					return ( Properties.Settings.Default.Serveur );
				}
			}

			set
			{
				Properties.Settings.Default.Serveur = value;
			}
		}

		public string BaseDeDonnees
		{
			get
			{
				return ( Properties.Settings.Default.BaseDeDonnees );
			}

			set
			{
				Properties.Settings.Default.BaseDeDonnees = value;
			}
		}

		/// <summary>
		/// Only meaningful in ConnexionOM mode: in SQLAzure mode the getter returns an empty string
		/// and the setter leaves the stored company untouched.
		/// </summary>
		public string Societe
		{
			get
			{
				if( this.typeConnexion == FormConnexion.TypeConnexion.ObjetsMetiersJALRATO )
				{
					return ( Properties.Settings.Default.Societe );
				}
				else
				{
					return ( string.Empty );
				}
			}

			set
			{
				if( this.typeConnexion == FormConnexion.TypeConnexion.ObjetsMetiersJALRATO )
				{
					Properties.Settings.Default.Societe = value;
				}
			}
		}

		/// <summary>
		/// One field backed by two settings, the SQL user in SQLAzure mode and the Sage ID
		/// otherwise, so each mode keeps its own value.
		/// </summary>
		public string Identifiant
		{
			get
			{
				if( this.typeConnexion == FormConnexion.TypeConnexion.SQLAzure )
				{
					return ( Properties.Settings.Default.UtilisateurSQL );
				}
				else
				{
					return ( Properties.Settings.Default.SageID );
				}
			}

			set
			{
				if( this.typeConnexion == FormConnexion.TypeConnexion.SQLAzure )
				{
					Properties.Settings.Default.UtilisateurSQL = value;
				}
				else
				{
					Properties.Settings.Default.SageID = value;
				}
			}
		}

		/// <summary>
		/// Held only in memory; unlike the other fields it is never written to the settings.
		/// </summary>
		public string MotDePasse { get; private set; }

		#endregion

		#region Gestionnaires d'événements

		/// <summary>
		/// Errors while filling the form are shown in a box instead of stopping the load.
		/// </summary>
		private void FormConnexion_Load( object sender, EventArgs e )
		{
			try
			{
				Init();
			}
			catch( Exception ex )
			{
				MessageBox.Show( ex.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		private void ButtonOK_Click( object sender, EventArgs e )
		{
			// Appends to the log in code page 1252; the using block keeps the writer open until
			// the finally section has written the closing line.
			using( var fs = new StreamWriter( this.cheminJournal, true, Encoding.GetEncoding( 1252 ) ) )
			{
				// An empty message or messageErreur means the finally section has nothing to show
				// for it.
				var titre = string.Empty;
				var message = string.Empty;
				var messageErreur = string.Empty;

				try
				{
					Cursor = Cursors.WaitCursor;

					// Strips the Azure suffix so the stored name stays bare; values are saved
					// before the test runs, so they persist even when the connection fails.
					Serveur = textBoxServeur.Text.Replace( ".database.windows.net", string.Empty );
					BaseDeDonnees = textBoxBaseDeDonnees.Text;
					Societe = textBoxSociete.Text;
					Identifiant = textBoxIdentifiant.Text;
					MotDePasse = textBoxMotDePasse.Text;

					Properties.Settings.Default.Save();

					if( this.typeConnexion == FormConnexion.TypeConnexion.SQLAzure )
					{
						fs.WriteLine( "{0:G} - Test de connexion SQL Azure :{1}", DateTime.Now, Environment.NewLine );
					}
					else
					{
						fs.WriteLine( "{0:G} - Test de connexion Objets Métiers JALRATO :{1}", DateTime.Now, Environment.NewLine );
					}

					fs.WriteLine( "Serveur : " + textBoxServeur.Text );
					fs.WriteLine( "Base de données : " + textBoxBaseDeDonnees.Text );

					if( this.typeConnexion == FormConnexion.TypeConnexion.ObjetsMetiersJALRATO )
					{
						fs.WriteLine( "Société : " + textBoxSociete.Text );
					}

					fs.WriteLine( "Identifiant : " + textBoxIdentifiant.Text );

					// The testers receive the raw box text, including any Azure suffix, not the
					// stored values.
					if( this.typeConnexion == FormConnexion.TypeConnexion.SQLAzure )
					{
						var connexionSql = new ConnexionSQL( new[] {
							textBoxServeur.Text,
							textBoxBaseDeDonnees.Text,
							textBoxIdentifiant.Text,
							textBoxMotDePasse.Text
						} );

						// The password box text itself is not written to the log; only
						// ChaineConnexionMdpCrypte is.
						fs.WriteLine( Environment.NewLine + "Chaine de connexion : " + connexionSql.ChaineConnexionMdpCrypte + Environment.NewLine );

						message = connexionSql.TestConnexionJALRATO();

						fs.WriteLine( message + Environment.NewLine );

						titre = "Test de connexion SQL Azure";
					}
					else
					{
						// First element is the base type's integer value as text: an unchecked
						// Comptable radio selects Commerciale, otherwise Comptable.
						var connexionOM = new ConnexionOM( new string[] {
							( (int)( !radioButtonBaseComptable.Checked ? ConnexionOM.TypeBase.Commerciale : ConnexionOM.TypeBase.Comptable ) ).ToString(),
							textBoxServeur.Text,
							textBoxBaseDeDonnees.Text,
							textBoxSociete.Text,
							textBoxIdentifiant.Text
						} );

						// Builds a sample snippet from the entered values for the chosen base,
						// with an empty password, and logs it before the test result.
						var codeCSharp = Environment.NewLine + "Exemple de code en C# :" + Environment.NewLine + Environment.NewLine;

						if( radioButtonBaseCommerciale.Checked )
						{
							codeCSharp += "var om_BaseCial = new BSCIALApplication100c();" + Environment.NewLine +
										"om_BaseCial.CompanyServer = \"" + textBoxServeur.Text + "\"; // Nom de l'instance SQL Azure SANS .database.windows.net" + Environment.NewLine +
										"om_BaseCial.CompanyDatabaseName = \"" + textBoxBaseDeDonnees.Text + "\"; // Nom de la base SQL Azure" + Environment.NewLine +
										"om_BaseCial.CompanyName = \"" + textBoxSociete.Text + "\"; // Nom de la société Azure" + Environment.NewLine +
										"om_BaseCial.Loggable.UserName = \"" + textBoxIdentifiant.Text + "\"; // Identifiant Sage ID" + Environment.NewLine +
										"om_BaseCial.Loggable.UserPwd = string.Empty; // Pas de mot de passe (VM Azure)" + Environment.NewLine +
										"om_BaseCial.Open(); // Ouverture de la base commerciale" + Environment.NewLine;
						}
						else
						{
							codeCSharp += "var om_BaseCpta = new BSCPTAApplication100c();" + Environment.NewLine +
										"om_BaseCpta.CompanyServer = \"" + textBoxServeur.Text + "\"; // Nom de l'instance SQL Azure SANS .database.windows.net" + Environment.NewLine +
										"om_BaseCpta.CompanyDatabaseName = \"" + textBoxBaseDeDonnees.Text + "\"; // Nom de la base SQL Azure" + Environment.NewLine +
										"om_BaseCpta.CompanyName = \"" + textBoxSociete.Text + "\"; // Nom de la société Azure" + Environment.NewLine +
										"om_BaseCpta.Loggable.UserName = \"" + textBoxIdentifiant.Text + "\"; // Identifiant Sage ID" + Environment.NewLine +
										"om_BaseCpta.Loggable.UserPwd = string.Empty; // Pas de mot de passe (VM Azure)" + Environment.NewLine +
										"om_BaseCpta.Open(); // Ouverture de la base comptable" + Environment.NewLine;
						}

						fs.WriteLine( codeCSharp );

						message = connexionOM.TestConnexionJALRATO();

						fs.WriteLine( message + Environment.NewLine );

						titre = "Test de connexion Objets Métiers JALRATO";
					}
				}
				catch( Exception ex )
				{
					// Any failure, including in Save or the test itself, is logged here and
					// reported after the entry is closed.
					messageErreur = ex.Message;
					fs.WriteLine( Environment.NewLine + "Erreur : " + messageErreur );
				}
				finally
				{
					// Runs on success and failure alike, so each log entry ends with a dated
					// closing line.
					fs.WriteLine( "{0:G} - Fin du test de connexion.{1}", DateTime.Now, Environment.NewLine );

					Cursor = Cursors.Default;

					// Both boxes can appear in turn when a test returned a message and a later log
					// write failed.
					if( messageErreur.Length > 0 )
					{
						MessageBox.Show( messageErreur, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error );
					}

					if( message.Length > 0 )
					{
						MessageBox.Show( message, titre, MessageBoxButtons.OK, MessageBoxIcon.Information );
					}
				}
			}
		}

		/// <summary>
		/// Fills the boxes before adapting the layout. SQLAzure mode hides the company and base
		/// choice. ConnexionOM mode hides and clears the password row, which shares its row with
		/// the base radios.
		/// </summary>
		private void Init()
		{
			textBoxServeur.Text = Serveur;
			textBoxBaseDeDonnees.Text = BaseDeDonnees;
			textBoxSociete.Text = Societe;
			textBoxIdentifiant.Text = Identifiant;

			if( this.typeConnexion == FormConnexion.TypeConnexion.SQLAzure )
			{
				Text = "Connexion SQL Azure";

				labelSociete.Visible = false;
				textBoxSociete.Clear();
				textBoxSociete.Visible = false;

				labelIdentifiant.Text = "Utilisateur SQL";
				labelMotDePasse.Text = "Mot de passe SQL";

				labelBase.Visible = false;
				radioButtonBaseComptable.Visible = false;
				radioButtonBaseCommerciale.Visible = false;
			}
			else
			{
				Text = "Connexion Objets Métiers JALRATO";

				labelIdentifiant.Text = "Sage ID";
				labelMotDePasse.Visible = false;

				textBoxMotDePasse.Clear();
				textBoxMotDePasse.Visible = false;
			}
		}

		/// <summary>
		/// The server example carries the Azure suffix only in SQLAzure mode, matching what the
		/// Serveur getter returns.
		/// </summary>
		private void TextBoxServeur_MouseHover( object sender, EventArgs e )
		{
			if( this.typeConnexion == FormConnexion.TypeConnexion.SQLAzure )
			{
				AfficheTips( sender, "serveurdemo.database.windows.net" );
			}
			else
			{
				AfficheTips( sender, "serveurdemo" );
			}
		}

		private void TextBoxBaseDeDonnees_MouseHover( object sender, EventArgs e )
		{
			AfficheTips( sender, "base_demo" );
		}

		private void TextBoxSociete_MouseHover( object sender, EventArgs e )
		{
			AfficheTips( sender, "DEMO" );
		}

		private void TextBoxIdentifiant_MouseHover( object sender, EventArgs e )
		{
			if( this.typeConnexion == FormConnexion.TypeConnexion.SQLAzure )
			{
				AfficheTips( sender, "utilisateur_demo" );
			}
			else
			{
				AfficheTips( sender, "contact@societe.example" );
			}
		}

		/// <summary>
		/// The form's single balloon is shown on every hover and disappears after 1500 ms.
		/// </summary>
		private void AfficheTips( object sender, string texte )
		{
			// Offsets place the balloon 200 pixels right of and 45 pixels above the hovered
			// control's origin; the cast holds because only text boxes hook these handlers.
			this.toolTip.Show( "Exemple : " + texte, (IWin32Window)sender, 200, -45, 1500 );
		}

		#endregion

		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the tooltip, so disposing it releases the balloon too.
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Comptable starts checked and Enter triggers Tester through AcceptButton; the password
		/// row and the base radios sit at the same height, which Init relies on by hiding one set
		/// per mode.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelServeur = new System.Windows.Forms.Label();
			this.textBoxServeur = new System.Windows.Forms.TextBox();
			this.textBoxBaseDeDonnees = new System.Windows.Forms.TextBox();
			this.textBoxIdentifiant = new System.Windows.Forms.TextBox();
			this.textBoxMotDePasse = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelBaseDeDonnees = new System.Windows.Forms.Label();
			this.labelIdentifiant = new System.Windows.Forms.Label();
			this.labelMotDePasse = new System.Windows.Forms.Label();
			this.textBoxSociete = new System.Windows.Forms.TextBox();
			this.labelSociete = new System.Windows.Forms.Label();
			this.radioButtonBaseComptable = new System.Windows.Forms.RadioButton();
			this.radioButtonBaseCommerciale = new System.Windows.Forms.RadioButton();
			this.labelBase = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// labelServeur
			// 
			this.labelServeur.Location = new System.Drawing.Point(14, 17);
			this.labelServeur.Name = "labelServeur";
			this.labelServeur.Size = new System.Drawing.Size(100, 17);
			this.labelServeur.TabIndex = 0;
			this.labelServeur.Text = "Serveur Azure";
			this.labelServeur.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxServeur
			// 
			this.textBoxServeur.Location = new System.Drawing.Point(120, 14);
			this.textBoxServeur.Name = "textBoxServeur";
			this.textBoxServeur.Size = new System.Drawing.Size(215, 20);
			this.textBoxServeur.TabIndex = 1;
			this.textBoxServeur.MouseHover += new System.EventHandler( this.TextBoxServeur_MouseHover );
			// 
			// textBoxBaseDeDonnees
			// 
			this.textBoxBaseDeDonnees.Location = new System.Drawing.Point(120, 39);
			this.textBoxBaseDeDonnees.Name = "textBoxBaseDeDonnees";
			this.textBoxBaseDeDonnees.Size = new System.Drawing.Size(215, 20);
			this.textBoxBaseDeDonnees.TabIndex = 3;
			this.textBoxBaseDeDonnees.MouseHover += new System.EventHandler(this.TextBoxBaseDeDonnees_MouseHover);
			// 
			// textBoxIdentifiant
			// 
			this.textBoxIdentifiant.Location = new System.Drawing.Point(120, 88);
			this.textBoxIdentifiant.Name = "textBoxIdentifiant";
			this.textBoxIdentifiant.Size = new System.Drawing.Size(215, 20);
			this.textBoxIdentifiant.TabIndex = 7;
			this.textBoxIdentifiant.MouseHover += new System.EventHandler(this.TextBoxIdentifiant_MouseHover);
			// 
			// textBoxMotDePasse
			// 
			this.textBoxMotDePasse.Location = new System.Drawing.Point(120, 112);
			this.textBoxMotDePasse.Name = "textBoxMotDePasse";
			this.textBoxMotDePasse.Size = new System.Drawing.Size(215, 20);
			this.textBoxMotDePasse.TabIndex = 9;
			this.textBoxMotDePasse.UseSystemPasswordChar = true;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(259, 167);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(76, 24);
			this.buttonOK.TabIndex = 10;
			this.buttonOK.Text = "Tester";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
			// 
			// labelBaseDeDonnees
			// 
			this.labelBaseDeDonnees.Location = new System.Drawing.Point(14, 42);
			this.labelBaseDeDonnees.Name = "labelBaseDeDonnees";
			this.labelBaseDeDonnees.Size = new System.Drawing.Size(100, 17);
			this.labelBaseDeDonnees.TabIndex = 2;
			this.labelBaseDeDonnees.Text = "Base Azure";
			this.labelBaseDeDonnees.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelIdentifiant
			// 
			this.labelIdentifiant.Location = new System.Drawing.Point(14, 91);
			this.labelIdentifiant.Name = "labelIdentifiant";
			this.labelIdentifiant.Size = new System.Drawing.Size(100, 17);
			this.labelIdentifiant.TabIndex = 6;
			this.labelIdentifiant.Text = "Identifiant";
			this.labelIdentifiant.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelMotDePasse
			// 
			this.labelMotDePasse.Location = new System.Drawing.Point(14, 115);
			this.labelMotDePasse.Name = "labelMotDePasse";
			this.labelMotDePasse.Size = new System.Drawing.Size(100, 17);
			this.labelMotDePasse.TabIndex = 8;
			this.labelMotDePasse.Text = "Mot de passe";
			this.labelMotDePasse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxSociete
			// 
			this.textBoxSociete.Location = new System.Drawing.Point(120, 63);
			this.textBoxSociete.Name = "textBoxSociete";
			this.textBoxSociete.Size = new System.Drawing.Size(215, 20);
			this.textBoxSociete.TabIndex = 5;
			this.textBoxSociete.MouseHover += new System.EventHandler(this.TextBoxSociete_MouseHover);
			// 
			// labelSociete
			// 
			this.labelSociete.Location = new System.Drawing.Point(14, 66);
			this.labelSociete.Name = "labelSociete";
			this.labelSociete.Size = new System.Drawing.Size(100, 17);
			this.labelSociete.TabIndex = 4;
			this.labelSociete.Text = "Société";
			this.labelSociete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// radioButtonBaseComptable
			// 
			this.radioButtonBaseComptable.AutoSize = true;
			this.radioButtonBaseComptable.Checked = true;
			this.radioButtonBaseComptable.Location = new System.Drawing.Point(120, 115);
			this.radioButtonBaseComptable.Name = "radioButtonBaseComptable";
			this.radioButtonBaseComptable.Size = new System.Drawing.Size(75, 17);
			this.radioButtonBaseComptable.TabIndex = 11;
			this.radioButtonBaseComptable.TabStop = true;
			this.radioButtonBaseComptable.Text = "Comptable";
			this.radioButtonBaseComptable.UseVisualStyleBackColor = true;
			// 
			// radioButtonBaseCommerciale
			// 
			this.radioButtonBaseCommerciale.AutoSize = true;
			this.radioButtonBaseCommerciale.Location = new System.Drawing.Point(120, 138);
			this.radioButtonBaseCommerciale.Name = "radioButtonBaseCommerciale";
			this.radioButtonBaseCommerciale.Size = new System.Drawing.Size(85, 17);
			this.radioButtonBaseCommerciale.TabIndex = 12;
			this.radioButtonBaseCommerciale.TabStop = true;
			this.radioButtonBaseCommerciale.Text = "Commerciale";
			this.radioButtonBaseCommerciale.UseVisualStyleBackColor = true;
			// 
			// labelBase
			// 
			this.labelBase.Location = new System.Drawing.Point(12, 115);
			this.labelBase.Name = "labelBase";
			this.labelBase.Size = new System.Drawing.Size(100, 17);
			this.labelBase.TabIndex = 13;
			this.labelBase.Text = "Base";
			this.labelBase.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			// 
			// FormConnexion
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(347, 201);
			this.Controls.Add(this.labelBase);
			this.Controls.Add(this.radioButtonBaseCommerciale);
			this.Controls.Add(this.radioButtonBaseComptable);
			this.Controls.Add(this.labelSociete);
			this.Controls.Add(this.textBoxSociete);
			this.Controls.Add(this.labelMotDePasse);
			this.Controls.Add(this.labelIdentifiant);
			this.Controls.Add(this.labelBaseDeDonnees);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxMotDePasse);
			this.Controls.Add(this.textBoxIdentifiant);
			this.Controls.Add(this.textBoxBaseDeDonnees);
			this.Controls.Add(this.textBoxServeur);
			this.Controls.Add(this.labelServeur);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormConnexion";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Connexion";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.FormConnexion_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
