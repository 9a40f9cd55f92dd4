/*
 * A modal options form in which each setting lives only in its text box. The caller writes current
 * values through the properties and shows the form. On an OK result it reads the values back, and
 * that is when the numeric getters parse the text. The constructor builds the controls, replaces
 * each designer caption with the resource string of the same name and keeps the help file path for
 * the Help button. OK and Cancel close the form through their DialogResult and are also the Enter
 * and Esc buttons.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChessApplication
{
	/// <summary>
	/// The options dialog: piece values, highlight time, service port, e-mail settings, language
	/// and skin.
	/// </summary>
	public class ChessAppOptions : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each setting is a Label and TextBox pair, and the TextBox text is the only place the
		/// value is kept, so the properties below only parse and format that text.
		/// </summary>
		private System.Windows.Forms.Label BishopValueLabel;
		private System.Windows.Forms.TextBox BishopValueTB;
		private System.Windows.Forms.Label KnightValueLabel;
		private System.Windows.Forms.TextBox KnightValueTB;
		private System.Windows.Forms.Label PawnValueLabel;
		private System.Windows.Forms.TextBox PawnValueTB;
		private System.Windows.Forms.Label QueenValueLabel;
		private System.Windows.Forms.TextBox QueenValueTB;
		private System.Windows.Forms.Label RookValueLabel;
		private System.Windows.Forms.TextBox RookValueTB;
		private System.Windows.Forms.Label MoveHightlightSecLabel;
		private System.Windows.Forms.TextBox MoveHightlightSecTB;
		private System.Windows.Forms.Label ServicePortLabel;
		private System.Windows.Forms.TextBox ServicePortTB;
		private System.Windows.Forms.Label EmailAddressLabel;
		private System.Windows.Forms.TextBox EmailAddressTB;
		private System.Windows.Forms.Label SMTPServerLabel;
		private System.Windows.Forms.TextBox SMTPServerTB;
		private System.Windows.Forms.Label LanguageCodeLabel;
		private System.Windows.Forms.TextBox LanguageCodeTB;
		private System.Windows.Forms.Label SkinPathLabel;
		private System.Windows.Forms.TextBox SkinPathTB;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button HelpBtn;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Help file opened by the Help button; set once by the constructor.
		/// </summary>
		private string HelpFilePath;

		public ChessAppOptions(System.Resources.ResourceManager rm, string HelpFilePath)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.HelpFilePath = HelpFilePath;

			// This must follow InitializeComponent, which creates the labels and gives them
			// English defaults; each resource key equals the control's Name, e.g. "OKBtn".
			this.Text = rm.GetString("ChessAppOptions");
			BishopValueLabel.Text = rm.GetString("BishopValueLabel");
			KnightValueLabel.Text = rm.GetString("KnightValueLabel");
			PawnValueLabel.Text = rm.GetString("PawnValueLabel");
			QueenValueLabel.Text = rm.GetString("QueenValueLabel");
			RookValueLabel.Text = rm.GetString("RookValueLabel");
			MoveHightlightSecLabel.Text = rm.GetString("MoveHightlightSecLabel");
			ServicePortLabel.Text = rm.GetString("ServicePortLabel");
			EmailAddressLabel.Text = rm.GetString("EmailAddressLabel");
			SMTPServerLabel.Text = rm.GetString("SMTPServerLabel");
			LanguageCodeLabel.Text = rm.GetString("LanguageCodeLabel");
			SkinPathLabel.Text = rm.GetString("SkinPathLabel");
			OKBtn.Text = rm.GetString("OKBtn");
			CancelBtn.Text = rm.GetString("CancelBtn");
			HelpBtn.Text = rm.GetString("HelpBtn");
		}

		/// <summary>
		/// The text is parsed on every read with the current culture, the same culture ToString
		/// uses in the setter, so a value round-trips: under a comma-decimal culture 3.5 is shown
		/// as "3,5" and read back as 3.5. Text that is not a number, including an empty box, throws
		/// FormatException at the read, not when OK is pressed. The other piece values work the
		/// same way.
		/// </summary>
		public double BishopValue
		{
			get
			{
				return Convert.ToDouble(BishopValueTB.Text);
			}
			set
			{
				BishopValueTB.Text = value.ToString();
			}
		}
		public double KnightValue
		{
			get
			{
				return Convert.ToDouble(KnightValueTB.Text);
			}
			set
			{
				KnightValueTB.Text = value.ToString();
			}
		}
		public double PawnValue
		{
			get
			{
				return Convert.ToDouble(PawnValueTB.Text);
			}
			set
			{
				PawnValueTB.Text = value.ToString();
			}
		}
		public double QueenValue
		{
			get
			{
				return Convert.ToDouble(QueenValueTB.Text);
			}
			set
			{
				QueenValueTB.Text = value.ToString();
			}
		}
		public double RookValue
		{
			get
			{
				return Convert.ToDouble(RookValueTB.Text);
			}
			set
			{
				RookValueTB.Text = value.ToString();
			}
		}
		/// <summary>
		/// Convert.ToInt32 throws FormatException for text such as "2.5" or an empty box, and
		/// OverflowException beyond the Int32 range; ServicePort parses the same way.
		/// </summary>
		public int MoveHightlightSec
		{
			get
			{
				return Convert.ToInt32(MoveHightlightSecTB.Text);
			}
			set
			{
				MoveHightlightSecTB.Text = value.ToString();
			}
		}
		public int ServicePort
		{
			get
			{
				return Convert.ToInt32(ServicePortTB.Text);
			}
			set
			{
				ServicePortTB.Text = value.ToString();
			}
		}
		public string EmailAddress
		{
			get
			{
				return EmailAddressTB.Text;
			}
			set
			{
				EmailAddressTB.Text = value;
			}
		}
		public string SMTPServer
		{
			get
			{
				return SMTPServerTB.Text;
			}
			set
			{
				SMTPServerTB.Text = value;
			}
		}
		public string LanguageCode
		{
			get
			{
				return LanguageCodeTB.Text;
			}
			set
			{
				LanguageCodeTB.Text = value;
			}
		}
		public string SkinPath
		{
			get
			{
				return SkinPathTB.Text;
			}
			set
			{
				SkinPathTB.Text = value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never assigns components, so it stays null and only the base
			// call does work; the controls are disposed as children of the form.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.BishopValueLabel = new System.Windows.Forms.Label();
			this.BishopValueTB = new System.Windows.Forms.TextBox();
			this.KnightValueLabel = new System.Windows.Forms.Label();
			this.KnightValueTB = new System.Windows.Forms.TextBox();
			this.PawnValueLabel = new System.Windows.Forms.Label();
			this.PawnValueTB = new System.Windows.Forms.TextBox();
			this.QueenValueLabel = new System.Windows.Forms.Label();
			this.QueenValueTB = new System.Windows.Forms.TextBox();
			this.RookValueLabel = new System.Windows.Forms.Label();
			this.RookValueTB = new System.Windows.Forms.TextBox();
			this.MoveHightlightSecLabel = new System.Windows.Forms.Label();
			this.MoveHightlightSecTB = new System.Windows.Forms.TextBox();
			this.ServicePortLabel = new System.Windows.Forms.Label();
			this.ServicePortTB = new System.Windows.Forms.TextBox();
			this.EmailAddressLabel = new System.Windows.Forms.Label();
			this.EmailAddressTB = new System.Windows.Forms.TextBox();
			this.SMTPServerLabel = new System.Windows.Forms.Label();
			this.SMTPServerTB = new System.Windows.Forms.TextBox();
			this.LanguageCodeLabel = new System.Windows.Forms.Label();
			this.LanguageCodeTB = new System.Windows.Forms.TextBox();
			this.SkinPathLabel = new System.Windows.Forms.Label();
			this.SkinPathTB = new System.Windows.Forms.TextBox();
			this.OKBtn = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.HelpBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// BishopValueLabel
			// 
			this.BishopValueLabel.Location = new System.Drawing.Point(8, 8);
			this.BishopValueLabel.Name = "BishopValueLabel";
			this.BishopValueLabel.Size = new System.Drawing.Size(208, 16);
			this.BishopValueLabel.TabIndex = 0;
			this.BishopValueLabel.Text = "Value of bishop:";
			// 
			// BishopValueTB
			// 
			this.BishopValueTB.Location = new System.Drawing.Point(216, 8);
			this.BishopValueTB.Name = "BishopValueTB";
			this.BishopValueTB.Size = new System.Drawing.Size(160, 20);
			this.BishopValueTB.TabIndex = 1;
			this.BishopValueTB.Text = "";
			// 
			// KnightValueLabel
			// 
			this.KnightValueLabel.Location = new System.Drawing.Point(8, 32);
			this.KnightValueLabel.Name = "KnightValueLabel";
			this.KnightValueLabel.Size = new System.Drawing.Size(208, 16);
			this.KnightValueLabel.TabIndex = 2;
			this.KnightValueLabel.Text = "Value of knight:";
			// 
			// KnightValueTB
			// 
			this.KnightValueTB.Location = new System.Drawing.Point(216, 32);
			this.KnightValueTB.Name = "KnightValueTB";
			this.KnightValueTB.Size = new System.Drawing.Size(160, 20);
			this.KnightValueTB.TabIndex = 3;
			this.KnightValueTB.Text = "";
			// 
			// PawnValueLabel
			// 
			this.PawnValueLabel.Location = new System.Drawing.Point(8, 56);
			this.PawnValueLabel.Name = "PawnValueLabel";
			this.PawnValueLabel.Size = new System.Drawing.Size(208, 16);
			this.PawnValueLabel.TabIndex = 4;
			this.PawnValueLabel.Text = "Value of pawn:";
			// 
			// PawnValueTB
			// 
			this.PawnValueTB.Location = new System.Drawing.Point(216, 56);
			this.PawnValueTB.Name = "PawnValueTB";
			this.PawnValueTB.Size = new System.Drawing.Size(160, 20);
			this.PawnValueTB.TabIndex = 5;
			this.PawnValueTB.Text = "";
			// 
			// QueenValueLabel
			// 
			this.QueenValueLabel.Location = new System.Drawing.Point(8, 80);
			this.QueenValueLabel.Name = "QueenValueLabel";
			this.QueenValueLabel.Size = new System.Drawing.Size(208, 16);
			this.QueenValueLabel.TabIndex = 6;
			this.QueenValueLabel.Text = "Value of queen:";
			// 
			// QueenValueTB
			// 
			this.QueenValueTB.Location = new System.Drawing.Point(216, 80);
			this.QueenValueTB.Name = "QueenValueTB";
			this.QueenValueTB.Size = new System.Drawing.Size(160, 20);
			this.QueenValueTB.TabIndex = 7;
			this.QueenValueTB.Text = "";
			// 
			// RookValueLabel
			// 
			this.RookValueLabel.Location = new System.Drawing.Point(8, 104);
			this.RookValueLabel.Name = "RookValueLabel";
			this.RookValueLabel.Size = new System.Drawing.Size(208, 16);
			this.RookValueLabel.TabIndex = 8;
			this.RookValueLabel.Text = "Value of rook:";
			// 
			// RookValueTB
			// 
			this.RookValueTB.Location = new System.Drawing.Point(216, 104);
			this.RookValueTB.Name = "RookValueTB";
			this.RookValueTB.Size = new System.Drawing.Size(160, 20);
			this.RookValueTB.TabIndex = 9;
			this.RookValueTB.Text = "";
			// 
			// MoveHightlightSecLabel
			// 
			this.MoveHightlightSecLabel.Location = new System.Drawing.Point(8, 128);
			this.MoveHightlightSecLabel.Name = "MoveHightlightSecLabel";
			this.MoveHightlightSecLabel.Size = new System.Drawing.Size(208, 16);
			this.MoveHightlightSecLabel.TabIndex = 10;
			this.MoveHightlightSecLabel.Text = "Seconds a computer move is highlighted:";
			// 
			// MoveHightlightSecTB
			// 
			this.MoveHightlightSecTB.Location = new System.Drawing.Point(216, 128);
			this.MoveHightlightSecTB.Name = "MoveHightlightSecTB";
			this.MoveHightlightSecTB.Size = new System.Drawing.Size(160, 20);
			this.MoveHightlightSecTB.TabIndex = 11;
			this.MoveHightlightSecTB.Text = "";
			// 
			// ServicePortLabel
			// 
			this.ServicePortLabel.Location = new System.Drawing.Point(8, 152);
			this.ServicePortLabel.Name = "ServicePortLabel";
			this.ServicePortLabel.Size = new System.Drawing.Size(208, 16);
			this.ServicePortLabel.TabIndex = 12;
			this.ServicePortLabel.Text = "Service port:";
			// 
			// ServicePortTB
			// 
			this.ServicePortTB.Location = new System.Drawing.Point(216, 152);
			this.ServicePortTB.Name = "ServicePortTB";
			this.ServicePortTB.Size = new System.Drawing.Size(160, 20);
			this.ServicePortTB.TabIndex = 13;
			this.ServicePortTB.Text = "";
			// 
			// EmailAddressLabel
			// 
			this.EmailAddressLabel.Location = new System.Drawing.Point(8, 176);
			this.EmailAddressLabel.Name = "EmailAddressLabel";
			this.EmailAddressLabel.Size = new System.Drawing.Size(208, 16);
			this.EmailAddressLabel.TabIndex = 14;
			this.EmailAddressLabel.Text = "My e-mail address:";
			// 
			// EmailAddressTB
			// 
			this.EmailAddressTB.Location = new System.Drawing.Point(216, 176);
			this.EmailAddressTB.Name = "EmailAddressTB";
			this.EmailAddressTB.Size = new System.Drawing.Size(160, 20);
			this.EmailAddressTB.TabIndex = 15;
			this.EmailAddressTB.Text = "";
			// 
			// SMTPServerLabel
			// 
			this.SMTPServerLabel.Location = new System.Drawing.Point(8, 200);
			this.SMTPServerLabel.Name = "SMTPServerLabel";
			this.SMTPServerLabel.Size = new System.Drawing.Size(208, 16);
			this.SMTPServerLabel.TabIndex = 16;
			this.SMTPServerLabel.Text = "SMTP server:";
			// 
			// SMTPServerTB
			// 
			this.SMTPServerTB.Location = new System.Drawing.Point(216, 200);
			this.SMTPServerTB.Name = "SMTPServerTB";
			this.SMTPServerTB.Size = new System.Drawing.Size(160, 20);
			this.SMTPServerTB.TabIndex = 17;
			this.SMTPServerTB.Text = "";
			// 
			// LanguageCodeLabel
			// 
			this.LanguageCodeLabel.Location = new System.Drawing.Point(8, 224);
			this.LanguageCodeLabel.Name = "LanguageCodeLabel";
			this.LanguageCodeLabel.Size = new System.Drawing.Size(208, 16);
			this.LanguageCodeLabel.TabIndex = 18;
			this.LanguageCodeLabel.Text = "Language code:";
			// 
			// LanguageCodeTB
			// 
			this.LanguageCodeTB.Location = new System.Drawing.Point(216, 224);
			this.LanguageCodeTB.Name = "LanguageCodeTB";
			this.LanguageCodeTB.Size = new System.Drawing.Size(160, 20);
			this.LanguageCodeTB.TabIndex = 19;
			this.LanguageCodeTB.Text = "";
			// 
			// SkinPathLabel
			// 
			this.SkinPathLabel.Location = new System.Drawing.Point(8, 248);
			this.SkinPathLabel.Name = "SkinPathLabel";
			this.SkinPathLabel.Size = new System.Drawing.Size(208, 16);
			this.SkinPathLabel.TabIndex = 20;
			this.SkinPathLabel.Text = "Skin:";
			// 
			// SkinPathTB
			// 
			this.SkinPathTB.Location = new System.Drawing.Point(216, 248);
			this.SkinPathTB.Name = "SkinPathTB";
			this.SkinPathTB.Size = new System.Drawing.Size(160, 20);
			this.SkinPathTB.TabIndex = 21;
			this.SkinPathTB.Text = "";
			// 
			// OKBtn
			// 
			this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKBtn.Location = new System.Drawing.Point(16, 280);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 22;
			this.OKBtn.Text = "OK";
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Location = new System.Drawing.Point(152, 280);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 23;
			this.CancelBtn.Text = "Cancel";
			// 
			// HelpBtn
			// 
			this.HelpBtn.Location = new System.Drawing.Point(288, 280);
			this.HelpBtn.Name = "HelpBtn";
			this.HelpBtn.TabIndex = 24;
			this.HelpBtn.Text = "Help";
			this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
			// 
			// ChessAppOptions
			// 
			this.AcceptButton = this.OKBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(384, 336);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.HelpBtn,
																		  this.CancelBtn,
																		  this.OKBtn,
														  this.BishopValueTB,
														  this.BishopValueLabel,
														  this.KnightValueTB,
														  this.KnightValueLabel,
														  this.PawnValueTB,
														  this.PawnValueLabel,
														  this.QueenValueTB,
														  this.QueenValueLabel,
														  this.RookValueTB,
														  this.RookValueLabel,
														  this.MoveHightlightSecTB,
														  this.MoveHightlightSecLabel,
														  this.ServicePortTB,
														  this.ServicePortLabel,
														  this.EmailAddressTB,
														  this.EmailAddressLabel,
														  this.SMTPServerTB,
														  this.SMTPServerLabel,
														  this.LanguageCodeTB,
														  this.LanguageCodeLabel,
														  this.SkinPathTB,
														  this.SkinPathLabel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChessAppOptions";
			this.Text = "Options";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Opens the "Options.htm" topic of the help file given to the constructor, with this form
		/// as the owner.
		/// </summary>
		private void HelpBtn_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this,HelpFilePath,@"Options.htm");
		}
	}
}
