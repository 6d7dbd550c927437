/*
 * Main window of a connection tester: the user picks SQL Azure or Objets Métiers and opens a modal
 * test dialog, views the log, or shows the machine's IP addresses. On load, if exactly five
 * arguments follow the executable, they are written into the application settings and saved. The
 * test and log dialogs both receive the same log path under the user profile. Every button handler
 * shows its exceptions in a message box instead of letting them escape. The title-bar help button
 * shows the expected argument order.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace TestConnexionJALRATO
{
    public class FormMain : Form
    {
        /// <summary>
        /// Designer container released in Dispose; no component is added to it in
        /// InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button buttonJournal;
        private Label label1;
        private RadioButton radioButtonSQLAzure;
        private RadioButton radioButtonObjetsMetiers;
        private Button buttonTester;
        private Button buttonAdresseIP;

        /// <summary>
        /// Chemin du fichier de log.
        /// </summary>
        public string cheminJournal = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "TestConnexionJALRATO.log");

        /// <summary>
        /// Wires the Load, HelpButtonClicked and button Click handlers through InitializeComponent.
        /// </summary>
        public FormMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chargement du formulaire.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Index 0 is the executable path, so a count of 6 means five user arguments.
                // Indexes 1 to 5 map in order to Serveur, BaseDeDonnees, Societe, UtilisateurSQL
                // and SageID. Any other count leaves the saved settings untouched.
                string[] args = Environment.GetCommandLineArgs();

                // Si le nombre d'argument est égale à 6 : tous les arguments non obligatoires ont été définis
                if (args.Count() == 6)
                {
                    // Serveur
                    Properties.Settings.Default.Serveur = args[1];

                    // Base de donnée
                    Properties.Settings.Default.BaseDeDonnees = args[2];

                    // Société
                    Properties.Settings.Default.Societe = args[3];

                    // Utilisateur
                    Properties.Settings.Default.UtilisateurSQL = args[4];

                    // Compte utilisateur Sage
                    Properties.Settings.Default.SageID = args[5];

                    // Sauvegarde dans le fichier config
                    Properties.Settings.Default.Save();
                }
            }
            catch (Exception ex)
            {
                // The form still opens after an error here, for instance a failed settings save.
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Aide à l'utilisation de l'application.
        /// </summary>
        private void FormMain_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Affichage des arguments attendus
            MessageBox.Show(string.Join(Environment.NewLine, "Arguments à passer à l'application :"
                                                           , Environment.NewLine
                                                           , "TestConnexion.exe \"Serveur\" \"BaseDeDonnees\" \"Societe\" \"UtilisateurSQL\" \"SageID\""),
                "Arguments", MessageBoxButtons.OK, MessageBoxIcon.Information);

            // Blocage du contrôle
            e.Cancel = true;
        }

        /// <summary>
        /// Table de connexion.
        /// </summary>
        private void ButtonTester_Click(object sender, EventArgs e)
        {
            // SQL Azure is pre-checked in InitializeComponent. Any state other than that radio
            // being checked selects the Objets Métiers test.
            try
            {
                // Affichage de la table de connexion
                var formConnexion = new FormConnexion(this.radioButtonSQLAzure.Checked ? FormConnexion.TypeConnexion.SQLAzure : FormConnexion.TypeConnexion.ObjetsMetiersJALRATO, this.cheminJournal);
                // ShowDialog blocks until the test window closes; the form is disposed
                // afterwards.
                formConnexion.ShowDialog();
                formConnexion.Dispose();
            }
            catch (Exception ex)
            {
                // Message d'erreur
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Affiche le contenu du journal du test de connexion.
        /// </summary>
        private void ButtonJournal_Click(object sender, EventArgs e)
        {
            try
            {
                // Affichage du contenu du journal
                var formJournal = new FormJournal(this.cheminJournal);
                // The log path is appended in brackets after the title that FormJournal already
                // has.
                formJournal.Text += " [" + this.cheminJournal + "]";
                formJournal.ShowDialog();
                // Forms shown with ShowDialog are not disposed automatically when closed, so
                // Dispose is called explicitly.
                formJournal.Dispose();
            }
            catch (Exception ex)
            {
                // Message d'erreur
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Affiche les adrsesses IP du poste en cours.
        /// </summary>
        private void ButtonAdresseIP_Click(object sender, EventArgs e)
        {
            try
            {
                // Both addresses are fetched before the box appears, so an exception from either
                // lookup shows only the error box.
                MessageBox.Show("Adresse IP privée (réseau local) : " + Outils.GetAdresseIPPrivee()
                              + "\nAdresse IP publique (réseau Internet) : " + Outils.GetAdresseIPPublique(),
                              "Adresses IP", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Message d'erreur
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Standard designer disposal: the components container is released only when called from
        /// Dispose(), not from a finalizer, and base cleanup always follows.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The help button in the title bar only appears because MaximizeBox and MinimizeBox are
        /// both false. TabIndex orders the controls from the label through the radios to Journal,
        /// Adresse IP and Tester.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.buttonJournal = new Button();
            this.label1 = new Label();
            this.radioButtonSQLAzure = new RadioButton();
            this.radioButtonObjetsMetiers = new RadioButton();
            this.buttonTester = new Button();
            this.buttonAdresseIP = new Button();
            this.SuspendLayout();
            // 
            // buttonJournal
            // 
            this.buttonJournal.Location = new System.Drawing.Point(12, 81);
            this.buttonJournal.Name = "buttonJournal";
            this.buttonJournal.Size = new System.Drawing.Size(75, 23);
            this.buttonJournal.TabIndex = 3;
            this.buttonJournal.Text = "Journal...";
            this.buttonJournal.UseVisualStyleBackColor = true;
            this.buttonJournal.Click += new EventHandler(this.ButtonJournal_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Test de connexion :";
            // 
            // radioButtonSQLAzure
            // 
            this.radioButtonSQLAzure.AutoSize = true;
            this.radioButtonSQLAzure.Checked = true;
            this.radioButtonSQLAzure.Location = new System.Drawing.Point(119, 21);
            this.radioButtonSQLAzure.Name = "radioButtonSQLAzure";
            this.radioButtonSQLAzure.Size = new System.Drawing.Size(76, 17);
            this.radioButtonSQLAzure.TabIndex = 1;
            this.radioButtonSQLAzure.TabStop = true;
            this.radioButtonSQLAzure.Text = "SQL Azure";
            this.radioButtonSQLAzure.UseVisualStyleBackColor = true;
            // 
            // radioButtonObjetsMetiers
            // 
            this.radioButtonObjetsMetiers.AutoSize = true;
            this.radioButtonObjetsMetiers.Location = new System.Drawing.Point(119, 44);
            this.radioButtonObjetsMetiers.Name = "radioButtonObjetsMetiers";
            this.radioButtonObjetsMetiers.Size = new System.Drawing.Size(92, 17);
            this.radioButtonObjetsMetiers.TabIndex = 2;
            this.radioButtonObjetsMetiers.Text = "Objets Métiers";
            this.radioButtonObjetsMetiers.UseVisualStyleBackColor = true;
            // 
            // buttonTester
            // 
            this.buttonTester.Location = new System.Drawing.Point(263, 81);
            this.buttonTester.Name = "buttonTester";
            this.buttonTester.Size = new System.Drawing.Size(75, 23);
            this.buttonTester.TabIndex = 5;
            this.buttonTester.Text = "Tester";
            this.buttonTester.UseVisualStyleBackColor = true;
            this.buttonTester.Click += new EventHandler(this.ButtonTester_Click);
            // 
            // buttonAdresseIP
            // 
            this.buttonAdresseIP.Location = new System.Drawing.Point(93, 81);
            this.buttonAdresseIP.Name = "buttonAdresseIP";
            this.buttonAdresseIP.Size = new System.Drawing.Size(75, 23);
            this.buttonAdresseIP.TabIndex = 4;
            this.buttonAdresseIP.Text = "Adresse IP...";
            this.buttonAdresseIP.UseVisualStyleBackColor = true;
            this.buttonAdresseIP.Click += new EventHandler(this.ButtonAdresseIP_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(350, 113);
            this.Controls.Add(this.buttonAdresseIP);
            this.Controls.Add(this.buttonTester);
            this.Controls.Add(this.radioButtonObjetsMetiers);
            this.Controls.Add(this.radioButtonSQLAzure);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonJournal);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMain";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Test de connexion JALRATO";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormMain_HelpButtonClicked);
            this.Load += new EventHandler(this.FormMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
