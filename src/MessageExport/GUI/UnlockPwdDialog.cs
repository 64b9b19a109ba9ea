/*
 * Modal prompt for the profile-protection password. Unlock returns DialogResult.OK and Close
 * returns Ignore, which Enter and Escape trigger through AcceptButton and CancelButton. The caller
 * reads the masked entry through the password property.
 */
using System.Drawing;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace MessageExport.GUI
{
internal class UnlockPwdDialog : DevExpress.XtraEditors.XtraForm
{
	private System.ComponentModel.IContainer components = null;
	private DevExpress.XtraEditors.LabelControl labelControl2;
	private System.Windows.Forms.Label label14;
	private DevExpress.XtraEditors.TextEdit _password;
	private DevExpress.XtraEditors.SimpleButton IgnoreButton;
	private DevExpress.XtraEditors.SimpleButton OKButton;

	public UnlockPwdDialog()
	{
		InitializeComponent();
	}

	public string password
	{
		get { return _password.Text; }
	}

	protected override void Dispose( bool disposing )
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

	private void InitializeComponent()
	{
		this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
		this.label14 = new System.Windows.Forms.Label();
		this._password = new DevExpress.XtraEditors.TextEdit();
		this.IgnoreButton = new DevExpress.XtraEditors.SimpleButton();
		this.OKButton = new DevExpress.XtraEditors.SimpleButton();
		this._password.Properties.BeginInit();
		this.SuspendLayout();
		// 
		// labelControl2
		// 
		this.labelControl2.Location = new System.Drawing.Point(23, 12);
		this.labelControl2.Name = "labelControl2";
		this.labelControl2.Size = new System.Drawing.Size(356, 26);
		this.labelControl2.TabIndex = 8;
		this.labelControl2.Text = "Export profiles have been protected with a password.\r\nInput password in a field below and press Unlock button to unlock profiles.";
		// 
		// label14
		// 
		this.label14.AutoSize = true;
		this.label14.Location = new System.Drawing.Point(29, 41);
		this.label14.Name = "label14";
		this.label14.Size = new System.Drawing.Size(53, 13);
		this.label14.TabIndex = 56;
		this.label14.Text = @"Password";
		// 
		// _password
		// 
		this._password.Location = new System.Drawing.Point(36, 61);
		this._password.Name = "_password";
		this._password.Properties.PasswordChar = '*';
		this._password.Size = new System.Drawing.Size(321, 20);
		this._password.TabIndex = 0;
		// 
		// IgnoreButton
		// 
		this.IgnoreButton.DialogResult = System.Windows.Forms.DialogResult.Ignore;
		this.IgnoreButton.Location = new System.Drawing.Point(214, 95);
		this.IgnoreButton.Name = "IgnoreButton";
		this.IgnoreButton.Size = new System.Drawing.Size(128, 23);
		this.IgnoreButton.TabIndex = 3;
		this.IgnoreButton.Text = "Close";
		// 
		// OKButton
		// 
		this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.OKButton.Location = new System.Drawing.Point(51, 95);
		this.OKButton.Name = "OKButton";
		this.OKButton.Size = new System.Drawing.Size(128, 23);
		this.OKButton.TabIndex = 2;
		this.OKButton.Text = "Unlock";
		// 
		// UnlockPwdDialog
		// 
		this.AcceptButton = this.OKButton;
		this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.IgnoreButton;
		this.ClientSize = new System.Drawing.Size(393, 130);
		this.ControlBox = false;
		this.Controls.Add(this.OKButton);
		this.Controls.Add(this.IgnoreButton);
		this.Controls.Add(this.label14);
		this.Controls.Add(this._password);
		this.Controls.Add(this.labelControl2);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "UnlockPwdDialog";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Export profiles protection";
		this.TopMost = true;
		this._password.Properties.EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
}
