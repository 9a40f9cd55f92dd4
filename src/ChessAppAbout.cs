/*
 * Shows a fixed-size information dialog. The constructor first builds the designer controls. It
 * then attaches targets to the two link labels, fills in the version from the running assembly and
 * replaces the English captions with strings from the supplied ResourceManager. Clicking a link
 * marks it visited and passes its target to the shell. The OK button closes the dialog through its
 * DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChessApplication {
	public class ChessAppAbout : System.Windows.Forms.Form {
		
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label AuthorLabel;
		private System.Windows.Forms.Label EmailLabel;
		private System.Windows.Forms.LinkLabel EmailLL;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.Label InfoTextLabel;
		private System.Windows.Forms.Label URLLabel;
		private System.Windows.Forms.Label VersionNrLabel;
		private System.Windows.Forms.Label VersionLabel;
		private System.Windows.Forms.LinkLabel URLLL;
		private System.ComponentModel.Container components = null;

		public ChessAppAbout(System.Resources.ResourceManager rm) {
			
			InitializeComponent();
			// Links.Add(start, length, data) makes the first 18 characters of the label text
			// clickable and stores the target as LinkData, which the click handler reads; the URL
			// label below does the same for 20 characters.
			EmailLL.Links.Add(0, 18, "mailto:info@chess.example");
			URLLL.Links.Add(0, 20, "http://www.chess.example/ec");
			// Replaces the designer's fixed "1.0" with the assembly version, so the shown number
			// follows the build.
			VersionNrLabel.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
			this.Text = rm.GetString("HelpAboutMI");
			InfoTextLabel.Text = rm.GetString("InfoTextLabel");
			AuthorLabel.Text = rm.GetString("AuthorLabel");
			EmailLabel.Text = rm.GetString("EmailLabel");
			URLLabel.Text = rm.GetString("URLLabel");
			VersionLabel.Text = rm.GetString("VersionLabel");
			
		}

		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.AuthorLabel = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.EmailLabel = new System.Windows.Forms.Label();
			this.EmailLL = new System.Windows.Forms.LinkLabel();
			this.OKBtn = new System.Windows.Forms.Button();
			this.InfoTextLabel = new System.Windows.Forms.Label();
			this.URLLL = new System.Windows.Forms.LinkLabel();
			this.URLLabel = new System.Windows.Forms.Label();
			this.VersionNrLabel = new System.Windows.Forms.Label();
			this.VersionLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// AuthorLabel
			// 
			this.AuthorLabel.Location = new System.Drawing.Point(16, 120);
			this.AuthorLabel.Name = "AuthorLabel";
			this.AuthorLabel.Size = new System.Drawing.Size(72, 16);
			this.AuthorLabel.TabIndex = 1;
			this.AuthorLabel.Text = "Author:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(136, 120);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(136, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Galnefen Vallera";
			// 
			// EmailLabel
			// 
			this.EmailLabel.Location = new System.Drawing.Point(16, 152);
			this.EmailLabel.Name = "EmailLabel";
			this.EmailLabel.Size = new System.Drawing.Size(80, 16);
			this.EmailLabel.TabIndex = 3;
			this.EmailLabel.Text = "Email:";
			// 
			// EmailLL
			// 
			this.EmailLL.Location = new System.Drawing.Point(136, 152);
			this.EmailLL.Name = "EmailLL";
			this.EmailLL.Size = new System.Drawing.Size(136, 16);
			this.EmailLL.TabIndex = 4;
			this.EmailLL.TabStop = true;
			this.EmailLL.Text = "info@chess.example";
			this.EmailLL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// OKBtn
			// 
			this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKBtn.Location = new System.Drawing.Point(88, 240);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(88, 24);
			this.OKBtn.TabIndex = 5;
			this.OKBtn.Text = "OK";
			// 
			// InfoTextLabel
			// 
			this.InfoTextLabel.Location = new System.Drawing.Point(16, 16);
			this.InfoTextLabel.Name = "InfoTextLabel";
			this.InfoTextLabel.Size = new System.Drawing.Size(248, 88);
			this.InfoTextLabel.TabIndex = 6;
			this.InfoTextLabel.Text = "Writing a Chess program is an interesting programming task hence I choose this as"
				+" an application written to show my programming ability. I also wanted something"
				+" to improve my C# and MS .NET knowledge.";
			// 
			// URLLL
			// 
			this.URLLL.Location = new System.Drawing.Point(136, 184);
			this.URLLL.Name = "URLLL";
			this.URLLL.Size = new System.Drawing.Size(128, 16);
			this.URLLL.TabIndex = 8;
			this.URLLL.TabStop = true;
			this.URLLL.Text = "www.chess.example/ec";
			this.URLLL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.URLLL_LinkClicked);
			// 
			// URLLabel
			// 
			this.URLLabel.Location = new System.Drawing.Point(16, 184);
			this.URLLabel.Name = "URLLabel";
			this.URLLabel.Size = new System.Drawing.Size(80, 16);
			this.URLLabel.TabIndex = 7;
			this.URLLabel.Text = "URL:";
			// 
			// VersionNrLabel
			// 
			this.VersionNrLabel.Location = new System.Drawing.Point(136, 216);
			this.VersionNrLabel.Name = "VersionNrLabel";
			this.VersionNrLabel.Size = new System.Drawing.Size(128, 16);
			this.VersionNrLabel.TabIndex = 10;
			this.VersionNrLabel.Text = "1.0";
			// 
			// VersionLabel
			// 
			this.VersionLabel.Location = new System.Drawing.Point(16, 216);
			this.VersionLabel.Name = "VersionLabel";
			this.VersionLabel.Size = new System.Drawing.Size(72, 16);
			this.VersionLabel.TabIndex = 9;
			this.VersionLabel.Text = "Version:";
			// 
			// ChessAppAbout
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(274, 280);
			this.ControlBox = false;
			this.Controls.Add(this.VersionNrLabel);
			this.Controls.Add(this.VersionLabel);
			this.Controls.Add(this.URLLL);
			this.Controls.Add(this.URLLabel);
			this.Controls.Add(this.InfoTextLabel);
			this.Controls.Add(this.OKBtn);
			this.Controls.Add(this.EmailLL);
			this.Controls.Add(this.EmailLabel);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.AuthorLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChessAppAbout";
			this.Text = "About ZalleTra";
			this.Load += new System.EventHandler(this.ChessAppAbout_Load);
			this.ResumeLayout(false);

		}		

		private void ChessAppAbout_Load(object sender, System.EventArgs e) {
		}

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			// IndexOf finds the clicked link in the label's own collection, so the visited color
			// appears on that link.
			EmailLL.Links[EmailLL.Links.IndexOf(e.Link)].Visited = true;
			System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
		}

		private void URLLL_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			URLLL.Links[URLLL.Links.IndexOf(e.Link)].Visited = true;
			System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
		}
	}
}
