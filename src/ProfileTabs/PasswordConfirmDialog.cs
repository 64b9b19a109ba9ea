/*
 * Collects a password twice in masked fields and returns it through GetConfirmedPassword only when
 * both entries match exactly. OK closes the dialog with DialogResult.OK, and the second button,
 * which Escape also triggers, closes it with Ignore. The dialog stays above other windows.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.Win32;
using DevExpress.Utils;
using MessageCenter.Utils;
using MessageCenter.License;
using App.Strings;

namespace ProfileTabs
{
    internal class PasswordConfirmDialog : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.TextEdit tbPassword;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private System.Windows.Forms.Label label3;
        private DevExpress.XtraEditors.TextEdit tbConfirmPassword;
        public PasswordConfirmDialog()
        {
            this.InitializeComponent();
        }
        public string GetConfirmedPassword()
        {
            // The comparison is exact and case-sensitive; any mismatch returns a fixed string
            // table value rather than either entry.
            if(this.tbPassword.Text == this.tbConfirmPassword.Text)
                return this.tbPassword.Text;
            return StringTable.DecodedString108();
        }
        #region Windows Forms Designer generated code
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.label1 = new System.Windows.Forms.Label();
            this.tbPassword = new DevExpress.XtraEditors.TextEdit();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.label3 = new System.Windows.Forms.Label();
            this.tbConfirmPassword = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbConfirmPassword.Properties)).BeginInit();
            this.SuspendLayout();
            this.labelControl1.Location = new System.Drawing.Point(23, 12);
            this.labelControl1.Name = StringTable.DecodedString239();
            this.labelControl1.Size = new System.Drawing.Size(330, 26);
            this.labelControl1.TabIndex = 8;
            this.labelControl1.Text = StringTable.DecodedString240();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(29, 41);
            this.label1.Name = StringTable.DecodedString241();
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 56;
            this.label1.Text = StringTable.DecodedString242();
            this.tbPassword.Location = new System.Drawing.Point(32, 61);
            this.tbPassword.Name = StringTable.DecodedString243();
            this.tbPassword.Properties.PasswordChar = '*';
            this.tbPassword.Size = new System.Drawing.Size(321, 20);
            this.tbPassword.TabIndex = 0;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.btnCancel.Location = new System.Drawing.Point(210, 147);
            this.btnCancel.Name = StringTable.DecodedString244();
            this.btnCancel.Size = new System.Drawing.Size(128, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = StringTable.DecodedString245();
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(47, 147);
            this.btnOk.Name = StringTable.DecodedString246();
            this.btnOk.Size = new System.Drawing.Size(128, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = StringTable.DecodedString247();
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(29, 94);
            this.label3.Name = StringTable.DecodedString248();
            this.label3.Size = new System.Drawing.Size(68, 13);
            this.label3.TabIndex = 58;
            this.label3.Text = StringTable.DecodedString249();
            this.tbConfirmPassword.Location = new System.Drawing.Point(32, 114);
            this.tbConfirmPassword.Name = StringTable.DecodedString250();
            this.tbConfirmPassword.Properties.PasswordChar = '*';
            this.tbConfirmPassword.Size = new System.Drawing.Size(321, 20);
            this.tbConfirmPassword.TabIndex = 1;
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(383, 182);
            this.ControlBox = false;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbConfirmPassword);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.labelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.DecodedString251();
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = StringTable.DecodedString252();
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.tbPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbConfirmPassword.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
