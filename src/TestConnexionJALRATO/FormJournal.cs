/*
 * Shows the text of the file at the given path in a read-only, scrollable, unwrapped multiline box
 * that fills a dialog centred on its parent. The file is read once, in the constructor.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TestConnexionJALRATO
{
	public class FormJournal : Form
	{
		#region Champs

		private TextBox textBoxJournal;

		#endregion

		/// <summary>
		/// Le journal est lu avec la page de code 1252, celle de son écriture par FormConnexion ;
		/// un journal absent lève l'exception ici.
		/// </summary>
		public FormJournal( string cheminJournal )
		{
			InitializeComponent();

			textBoxJournal.Text = File.ReadAllText( cheminJournal, Encoding.GetEncoding( 1252 ) );
		}

		#region Code généré par le Concepteur Windows Form

		private void InitializeComponent()
		{
			this.textBoxJournal = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBoxJournal
			// 
			this.textBoxJournal.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxJournal.Multiline = true;
			this.textBoxJournal.Name = "textBoxJournal";
			this.textBoxJournal.ReadOnly = true;
			this.textBoxJournal.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxJournal.TabIndex = 0;
			this.textBoxJournal.WordWrap = false;
			// 
			// FormJournal
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(640, 400);
			this.Controls.Add(this.textBoxJournal);
			this.MinimizeBox = false;
			this.Name = "FormJournal";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Journal";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
