/*
 * Asks for a password in a masked, top-most modal dialog. The caller reads the result with
 * GetPassword after ShowDialog, where OK returns DialogResult.OK and the other button returns
 * DialogResult.Ignore.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using App.Strings;

namespace ProfileTabs {
	internal class PasswordDialog : XtraForm {
		#region Control constructor
		public PasswordDialog() {
			this.InitializeComponent();
		}
		#region Dispose method
		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region InitializeComponent method
		private void InitializeComponent() {
            this.descriptionLabel = new DevExpress.XtraEditors.LabelControl();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordEdit = new DevExpress.XtraEditors.TextEdit();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.passwordEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Location = new System.Drawing.Point(23, 12);
            this.descriptionLabel.Name = StringTable.DecodedString239();
            this.descriptionLabel.Size = new System.Drawing.Size(356, 26);
            this.descriptionLabel.TabIndex = 8;
            this.descriptionLabel.Text = StringTable.DecodedString518();
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(29, 41);
            this.passwordLabel.Name = StringTable.DecodedString241();
            this.passwordLabel.Size = new System.Drawing.Size(53, 13);
            this.passwordLabel.TabIndex = 56;
            this.passwordLabel.Text = StringTable.DecodedString242();
            // 
            // passwordEdit
            // 
            this.passwordEdit.Location = new System.Drawing.Point(36, 61);
            this.passwordEdit.Name = StringTable.DecodedString243();
            this.passwordEdit.Properties.PasswordChar = '*';
            this.passwordEdit.Size = new System.Drawing.Size(321, 20);
            this.passwordEdit.TabIndex = 0;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.cancelButton.Location = new System.Drawing.Point(214, 95);
            this.cancelButton.Name = StringTable.DecodedString244();
            this.cancelButton.Size = new System.Drawing.Size(128, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = StringTable.DecodedString245();
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(51, 95);
            this.okButton.Name = StringTable.DecodedString246();
            this.okButton.Size = new System.Drawing.Size(128, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = StringTable.DecodedString259();
            // 
            // PasswordDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(393, 130);
            this.ControlBox = false;
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.passwordEdit);
            this.Controls.Add(this.descriptionLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.DecodedString519();
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = StringTable.DecodedString252();
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.passwordEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion
		#region Control fields
		private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl descriptionLabel;
        private System.Windows.Forms.Label passwordLabel;
        private DevExpress.XtraEditors.TextEdit passwordEdit;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private DevExpress.XtraEditors.SimpleButton okButton;
		#endregion
		#region Control methods
		/// <summary>
		/// Returns the typed text whichever button closed the dialog, so callers should check the
		/// dialog result first.
		/// </summary>
		public string GetPassword() {
			return this.passwordEdit.Text;
		}
		
		#endregion
	}
}
