/*
 * A dialog that shows an already built mail message read-only (sender, recipient, subject,
 * attachment name) and lets the player edit only its body. The constructor takes the message,
 * localises the captions from resources and copies the message fields into the boxes. OK writes
 * the body back into the same message object and closes with DialogResult OK, leaving the sending
 * to the caller. There is no Cancel button or control box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Web.Mail;

namespace ChessApplication
{
	/// <summary>
	/// Shows the mail about to be sent with the saved game and lets the player write its text.
	/// </summary>
	public class ChessAppSendMail : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label FromLabel;
		private System.Windows.Forms.TextBox FromTB;
		private System.Windows.Forms.Label ToLabel;
		private System.Windows.Forms.TextBox ToTB;
		private System.Windows.Forms.Label SubjectLabel;
		private System.Windows.Forms.TextBox SubjectTB;
		private System.Windows.Forms.Label AttachmentLabel;
		private System.Windows.Forms.TextBox AttachmentTB;
		private System.Windows.Forms.Label BodyLabel;
		private System.Windows.Forms.TextBox BodyTB;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.Button HelpBtn;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private string HelpFilePath;
		/// <summary>
		/// The caller's message, changed in place when OK is pressed.
		/// </summary>
		private MailMessage Email;

		public ChessAppSendMail(System.Resources.ResourceManager rm, string HelpFilePath, MailMessage Email)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.HelpFilePath = HelpFilePath;
			this.Email = Email;

			this.Text = rm.GetString("ChessAppSendMail");
			FromLabel.Text = rm.GetString("FromLabel");
			ToLabel.Text = rm.GetString("ToLabel");
			SubjectLabel.Text = rm.GetString("SubjectLabel");
			AttachmentLabel.Text = rm.GetString("AttachmentLabel");
			BodyLabel.Text = rm.GetString("BodyLabel");
			OKBtn.Text = rm.GetString("OKBtn");
			HelpBtn.Text = rm.GetString("HelpBtn");

			FromTB.Text = Email.From;
			ToTB.Text = Email.To;
			SubjectTB.Text = Email.Subject;
			// Each attachment overwrites the box, so with several attachments only the last file
			// name is shown, and with none the box stays empty; Path.GetFileName drops the
			// directory.
			foreach (MailAttachment attachment in Email.Attachments)
			{
				AttachmentTB.Text = Path.GetFileName(attachment.Filename);
			}
			BodyTB.Text = Email.Body;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.FromLabel = new System.Windows.Forms.Label();
			this.FromTB = new System.Windows.Forms.TextBox();
			this.ToLabel = new System.Windows.Forms.Label();
			this.ToTB = new System.Windows.Forms.TextBox();
			this.SubjectLabel = new System.Windows.Forms.Label();
			this.SubjectTB = new System.Windows.Forms.TextBox();
			this.AttachmentLabel = new System.Windows.Forms.Label();
			this.AttachmentTB = new System.Windows.Forms.TextBox();
			this.BodyLabel = new System.Windows.Forms.Label();
			this.BodyTB = new System.Windows.Forms.TextBox();
			this.OKBtn = new System.Windows.Forms.Button();
			this.HelpBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// FromLabel
			// 
			this.FromLabel.Location = new System.Drawing.Point(8, 8);
			this.FromLabel.Name = "FromLabel";
			this.FromLabel.Size = new System.Drawing.Size(96, 16);
			this.FromLabel.TabIndex = 0;
			this.FromLabel.Text = "From:";
			// 
			// FromTB
			// 
			this.FromTB.Location = new System.Drawing.Point(104, 8);
			this.FromTB.Name = "FromTB";
			this.FromTB.ReadOnly = true;
			this.FromTB.Size = new System.Drawing.Size(192, 20);
			this.FromTB.TabIndex = 1;
			this.FromTB.Text = "";
			// 
			// ToLabel
			// 
			this.ToLabel.Location = new System.Drawing.Point(8, 32);
			this.ToLabel.Name = "ToLabel";
			this.ToLabel.Size = new System.Drawing.Size(96, 16);
			this.ToLabel.TabIndex = 2;
			this.ToLabel.Text = "To:";
			// 
			// ToTB
			// 
			this.ToTB.Location = new System.Drawing.Point(104, 32);
			this.ToTB.Name = "ToTB";
			this.ToTB.ReadOnly = true;
			this.ToTB.Size = new System.Drawing.Size(192, 20);
			this.ToTB.TabIndex = 3;
			this.ToTB.Text = "";
			// 
			// SubjectLabel
			// 
			this.SubjectLabel.Location = new System.Drawing.Point(8, 56);
			this.SubjectLabel.Name = "SubjectLabel";
			this.SubjectLabel.Size = new System.Drawing.Size(96, 16);
			this.SubjectLabel.TabIndex = 4;
			this.SubjectLabel.Text = "Subject:";
			// 
			// SubjectTB
			// 
			this.SubjectTB.Location = new System.Drawing.Point(104, 56);
			this.SubjectTB.Name = "SubjectTB";
			this.SubjectTB.ReadOnly = true;
			this.SubjectTB.Size = new System.Drawing.Size(192, 20);
			this.SubjectTB.TabIndex = 5;
			this.SubjectTB.Text = "";
			// 
			// AttachmentLabel
			// 
			this.AttachmentLabel.Location = new System.Drawing.Point(8, 80);
			this.AttachmentLabel.Name = "AttachmentLabel";
			this.AttachmentLabel.Size = new System.Drawing.Size(96, 16);
			this.AttachmentLabel.TabIndex = 6;
			this.AttachmentLabel.Text = "Attachment:";
			// 
			// AttachmentTB
			// 
			this.AttachmentTB.Location = new System.Drawing.Point(104, 80);
			this.AttachmentTB.Name = "AttachmentTB";
			this.AttachmentTB.ReadOnly = true;
			this.AttachmentTB.Size = new System.Drawing.Size(192, 20);
			this.AttachmentTB.TabIndex = 7;
			this.AttachmentTB.Text = "";
			// 
			// BodyLabel
			// 
			this.BodyLabel.Location = new System.Drawing.Point(8, 104);
			this.BodyLabel.Name = "BodyLabel";
			this.BodyLabel.Size = new System.Drawing.Size(96, 16);
			this.BodyLabel.TabIndex = 8;
			this.BodyLabel.Text = "Message:";
			// 
			// BodyTB
			// 
			this.BodyTB.Location = new System.Drawing.Point(8, 120);
			this.BodyTB.Multiline = true;
			this.BodyTB.Name = "BodyTB";
			this.BodyTB.Size = new System.Drawing.Size(288, 96);
			this.BodyTB.TabIndex = 9;
			this.BodyTB.Text = "";
			// 
			// OKBtn
			// 
			this.OKBtn.Location = new System.Drawing.Point(16, 224);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 10;
			this.OKBtn.Text = "OK";
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			// 
			// HelpBtn
			// 
			this.HelpBtn.Location = new System.Drawing.Point(216, 224);
			this.HelpBtn.Name = "HelpBtn";
			this.HelpBtn.TabIndex = 11;
			this.HelpBtn.Text = "Help";
			this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
			// 
			// ChessAppSendMail
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(306, 280);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.HelpBtn,
																		  this.OKBtn,
																		  this.BodyTB,
																		  this.BodyLabel,
																		  this.AttachmentTB,
																		  this.AttachmentLabel,
																		  this.SubjectTB,
																		  this.SubjectLabel,
																		  this.ToTB,
																		  this.ToLabel,
																		  this.FromTB,
																		  this.FromLabel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChessAppSendMail";
			this.Text = "Send mail";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The written text becomes the body of the mail; the caller sends it after the dialog
		/// closes.
		/// </summary>
		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			Email.Body = BodyTB.Text;
			// Setting DialogResult on a modal form closes it; OKBtn has no DialogResult of its
			// own, so without this line the form would stay open.
			this.DialogResult = DialogResult.OK;
		}

		private void HelpBtn_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this,HelpFilePath,@"SendMail.htm");
		}
	}
}
