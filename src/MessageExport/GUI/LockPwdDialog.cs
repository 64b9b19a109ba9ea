/*
 * Modal dialog that asks for a password twice before export profiles are locked. Lock closes it
 * with DialogResult.OK; Close, which is also the cancel button, closes it with Ignore. The
 * password property returns the typed text only when both fields match, and an empty string
 * otherwise, so an empty result covers both a mismatch and two blank fields.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace MessageExport.GUI
{
	internal class LockPwdDialog : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private System.Windows.Forms.Label label14;
		private DevExpress.XtraEditors.TextEdit _password;
		private DevExpress.XtraEditors.SimpleButton IgnoreButton;
		private DevExpress.XtraEditors.SimpleButton OKButton;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraEditors.TextEdit _confirm;

		public LockPwdDialog()
		{
			InitializeComponent();
		}
		public string password
		{
			get
			{
				// Uses an exact, case-sensitive comparison; for example, "abc" and "abc" give
				// "abc", while "abc" and "Abc" give "".
				if (_password.Text == _confirm.Text)
					return _password.Text;
				else
					return "";
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.label14 = new System.Windows.Forms.Label();
            this._password = new DevExpress.XtraEditors.TextEdit();
            this.IgnoreButton = new DevExpress.XtraEditors.SimpleButton();
            this.OKButton = new DevExpress.XtraEditors.SimpleButton();
            this.label1 = new System.Windows.Forms.Label();
            this._confirm = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this._password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._confirm.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(23, 12);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(330, 26);
            this.labelControl2.TabIndex = 8;
            this.labelControl2.Text = "You can protect changing export profile with a password.\r\nInput password in fiel" +
                "ds below and press Lock button to lock profiles.\r\n";

            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(29, 41);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(53, 13);
            this.label14.TabIndex = 56;
            this.label14.Text = "Password";
            // 
            // _password
            // 
            this._password.Location = new System.Drawing.Point(32, 61);
            this._password.Name = "_password";
            this._password.Properties.PasswordChar = '*';
            this._password.Size = new System.Drawing.Size(321, 20);
            this._password.TabIndex = 0;
            // 
            // IgnoreButton
            // 
            this.IgnoreButton.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.IgnoreButton.Location = new System.Drawing.Point(210, 147);
            this.IgnoreButton.Name = "IgnoreButton";
            this.IgnoreButton.Size = new System.Drawing.Size(128, 23);
            this.IgnoreButton.TabIndex = 3;
            this.IgnoreButton.Text = "Close";
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(47, 147);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(128, 23);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "Lock";
            // 

            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(29, 94);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 58;
            this.label1.Text = "Confirmation";
            // 
            // _confirm
            // 
            this._confirm.Location = new System.Drawing.Point(32, 114);
            this._confirm.Name = "_confirm";
            this._confirm.Properties.PasswordChar = '*';
            this._confirm.Size = new System.Drawing.Size(321, 20);
            this._confirm.TabIndex = 1;
            // 
            // LockPwdDialog
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.IgnoreButton;
            this.ClientSize = new System.Drawing.Size(383, 182);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this._confirm);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.IgnoreButton);
            this.Controls.Add(this.label14);
            this.Controls.Add(this._password);
            this.Controls.Add(this.labelControl2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LockPwdDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export profiles protection";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this._password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._confirm.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
