/*
 * Shows a modal dialog with three masked boxes: the existing password, a new one and its
 * confirmation. The confirm button closes the dialog with OK only when the new password and its
 * confirmation match. Otherwise it shows a message box and leaves the dialog open. The cancel
 * button closes it with Cancel. Callers read ExistingPassword and NewPassword afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace JalroTra.DS.DigeXam.Controls
{
	public class EXamDialogSetPassword : Form
	{
		private System.Windows.Forms.Label labelExistingPassword;
		private System.Windows.Forms.Label labelNewPassword;
		private System.Windows.Forms.Label labelNewApprove;
		private System.Windows.Forms.TextBox textBoxExistingPassword;
		private System.Windows.Forms.TextBox textBoxNewApprove;
		private System.Windows.Forms.TextBox textBoxNewPassword;
		private JalroTra.DS.DigeXam.Controls.EXamButton buttonNo;
		private JalroTra.DS.DigeXam.Controls.EXamButton buttonYes;
		/// <summary>
		/// Never shown; only its Text feeds the mismatch message box.
		/// </summary>
		private System.Windows.Forms.Label labelWrongApprove;

		/// <summary>
		/// Reads the text box live, so the caller must read it after ShowDialog returns and before
		/// disposing the dialog.
		/// </summary>
		public string NewPassword
		{
			get { return textBoxNewPassword.Text; }
		}
		/// <summary>
		/// This is also a live read. Nothing in this dialog checks it against a stored password.
		/// </summary>
		public string ExistingPassword
		{
			get { return textBoxExistingPassword.Text; }
		}
		
		private System.ComponentModel.Container components = null;

		public EXamDialogSetPassword()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EXamDialogSetPassword));
			this.labelExistingPassword = new System.Windows.Forms.Label();
			this.labelNewPassword = new System.Windows.Forms.Label();
			this.labelNewApprove = new System.Windows.Forms.Label();
			this.textBoxExistingPassword = new System.Windows.Forms.TextBox();
			this.textBoxNewApprove = new System.Windows.Forms.TextBox();
			this.textBoxNewPassword = new System.Windows.Forms.TextBox();
			this.buttonNo = new JalroTra.DS.DigeXam.Controls.EXamButton();
			this.buttonYes = new JalroTra.DS.DigeXam.Controls.EXamButton();
			this.labelWrongApprove = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelExistingPassword
			// 
			this.labelExistingPassword.Location = new System.Drawing.Point(8, 8);
			this.labelExistingPassword.Name = "labelExistingPassword";
			this.labelExistingPassword.Size = new System.Drawing.Size(160, 23);
			this.labelExistingPassword.TabIndex = 0;
			this.labelExistingPassword.Text = "Bestehendes Passwort";
			this.labelExistingPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelNewPassword
			// 
			this.labelNewPassword.Location = new System.Drawing.Point(8, 32);
			this.labelNewPassword.Name = "labelNewPassword";
			this.labelNewPassword.Size = new System.Drawing.Size(160, 23);
			this.labelNewPassword.TabIndex = 2;
			this.labelNewPassword.Text = "Neues Passwort";
			this.labelNewPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelNewApprove
			// 
			this.labelNewApprove.Location = new System.Drawing.Point(8, 56);
			this.labelNewApprove.Name = "labelNewApprove";
			this.labelNewApprove.Size = new System.Drawing.Size(160, 23);
			this.labelNewApprove.TabIndex = 4;
			this.labelNewApprove.Text = "Bestätigung";
			this.labelNewApprove.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxExistingPassword
			// 
			this.textBoxExistingPassword.Location = new System.Drawing.Point(176, 8);
			this.textBoxExistingPassword.Name = "textBoxExistingPassword";
			this.textBoxExistingPassword.PasswordChar = '*';
			this.textBoxExistingPassword.Size = new System.Drawing.Size(112, 22);
			this.textBoxExistingPassword.TabIndex = 1;
			this.textBoxExistingPassword.Text = "";
			// 
			// textBoxNewApprove
			// 
			this.textBoxNewApprove.Location = new System.Drawing.Point(176, 56);
			this.textBoxNewApprove.Name = "textBoxNewApprove";
			this.textBoxNewApprove.PasswordChar = '*';
			this.textBoxNewApprove.Size = new System.Drawing.Size(112, 22);
			this.textBoxNewApprove.TabIndex = 5;
			this.textBoxNewApprove.Text = "";
			// 
			// textBoxNewPassword
			// 
			this.textBoxNewPassword.Location = new System.Drawing.Point(176, 32);
			this.textBoxNewPassword.Name = "textBoxNewPassword";
			this.textBoxNewPassword.PasswordChar = '*';
			this.textBoxNewPassword.Size = new System.Drawing.Size(112, 22);
			this.textBoxNewPassword.TabIndex = 3;
			this.textBoxNewPassword.Text = "";
			// 
			// buttonNo
			// 
			this.buttonNo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonNo.BackColor = System.Drawing.Color.Transparent;
			this.buttonNo.FocusBottomRightDistance = new System.Drawing.Point(11, 11);
			this.buttonNo.FocusTopLeftDistance = new System.Drawing.Point(4, 4);
			this.buttonNo.ForeColor = System.Drawing.Color.Transparent;
			this.buttonNo.Image = ((System.Drawing.Image)(resources.GetObject("buttonNo.Image")));
			this.buttonNo.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonNo.ImageDisabled")));
			this.buttonNo.ImagePressed = ((System.Drawing.Image)(resources.GetObject("buttonNo.ImagePressed")));
			this.buttonNo.Location = new System.Drawing.Point(152, 88);
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.Size = new System.Drawing.Size(64, 64);
			this.buttonNo.TabIndex = 6;
			this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
			// 
			// buttonYes
			// 
			this.buttonYes.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonYes.BackColor = System.Drawing.Color.Transparent;
			this.buttonYes.FocusBottomRightDistance = new System.Drawing.Point(11, 11);
			this.buttonYes.FocusTopLeftDistance = new System.Drawing.Point(4, 4);
			this.buttonYes.ForeColor = System.Drawing.Color.Transparent;
			this.buttonYes.Image = ((System.Drawing.Image)(resources.GetObject("buttonYes.Image")));
			this.buttonYes.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonYes.ImageDisabled")));
			this.buttonYes.ImagePressed = ((System.Drawing.Image)(resources.GetObject("buttonYes.ImagePressed")));
			this.buttonYes.Location = new System.Drawing.Point(224, 88);
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.Size = new System.Drawing.Size(64, 64);
			this.buttonYes.TabIndex = 7;
			this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
			// 
			// labelWrongApprove
			// 
			this.labelWrongApprove.Location = new System.Drawing.Point(8, 104);
			this.labelWrongApprove.Name = "labelWrongApprove";
			this.labelWrongApprove.TabIndex = 8;
			this.labelWrongApprove.Text = "Das neue Password und dessen Bestätigung sind nicht identisch!";
			this.labelWrongApprove.Visible = false;
			// 
			// EXamDialogSetPassword
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 15);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(239)), ((System.Byte)(233)));
			this.ClientSize = new System.Drawing.Size(298, 157);
			this.ControlBox = false;
			this.Controls.Add(this.labelWrongApprove);
			this.Controls.Add(this.buttonNo);
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.textBoxNewPassword);
			this.Controls.Add(this.textBoxNewApprove);
			this.Controls.Add(this.textBoxExistingPassword);
			this.Controls.Add(this.labelNewApprove);
			this.Controls.Add(this.labelNewPassword);
			this.Controls.Add(this.labelExistingPassword);
			this.Font = new System.Drawing.Font("Verdana", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EXamDialogSetPassword";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Passwort setzen";
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonNo_Click(object sender, System.EventArgs e)
		{
			// The title bar has no control box, so this button is the usual way out without
			// saving.
			this.DialogResult = DialogResult.Cancel;
			this.Close();		
		}

		private void buttonYes_Click(object sender, System.EventArgs e)
		{
			// Ordinal, case-sensitive comparison; two empty boxes count as matching. On mismatch
			// the dialog stays open with no DialogResult set.
			if (!(this.textBoxNewApprove.Text.Equals(this.textBoxNewPassword.Text)))
			{
				MessageBox.Show(this.labelWrongApprove.Text);
				return;
			}
			// Reached only when both boxes match, so a caller that gets OK can take NewPassword as
			// confirmed.
			this.DialogResult = DialogResult.OK;
			this.Close();		
		}
	}
}
