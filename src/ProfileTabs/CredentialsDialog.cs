/*
 * A fixed-size, always-on-top modal form with user account, domain and password fields (each
 * capped at 512 characters, the password masked), an account check box, and OK and cancel buttons.
 * Enter triggers OK through AcceptButton. Escape goes to the cancel button through CancelButton,
 * and that button returns DialogResult.Ignore rather than Cancel, so callers testing the result
 * must expect Ignore.
 */
using App.Strings;

namespace ProfileTabs
{
    /// <summary>
    /// Dialog asking for account credentials.
    /// </summary>
    internal class CredentialsDialog : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private DevExpress.XtraEditors.SimpleButton okButton;
        private DevExpress.XtraEditors.TextEdit passwordEdit;
        private DevExpress.XtraEditors.TextEdit domainEdit;
        private DevExpress.XtraEditors.TextEdit userAccountEdit;
        private DevExpress.XtraEditors.LabelControl passwordLabel;
        private DevExpress.XtraEditors.LabelControl domainLabel;
        private DevExpress.XtraEditors.LabelControl userAccountLabel;
        private System.Windows.Forms.CheckBox accountCheckBox;

        /// <summary>
        /// Returns a string-table entry, not the form's Text, which InitializeComponent takes from
        /// a different entry.
        /// </summary>
        public string GetTitle() {return StringTable.DecodedString108();}
 
        public CredentialsDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            // Base disposal releases the controls added to Controls, so they need no separate
            // disposal here.
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            cancelButton = new DevExpress.XtraEditors.SimpleButton();
            okButton = new DevExpress.XtraEditors.SimpleButton();
            passwordEdit = new DevExpress.XtraEditors.TextEdit();
            domainEdit = new DevExpress.XtraEditors.TextEdit();
            userAccountEdit = new DevExpress.XtraEditors.TextEdit();
            passwordLabel = new DevExpress.XtraEditors.LabelControl();
            domainLabel = new DevExpress.XtraEditors.LabelControl();
            userAccountLabel = new DevExpress.XtraEditors.LabelControl();
            accountCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(passwordEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(domainEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(userAccountEdit.Properties)).BeginInit();
            SuspendLayout();
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            cancelButton.Location = new System.Drawing.Point(327, 121);
            cancelButton.Name = StringTable.DecodedString244();
            cancelButton.Size = new System.Drawing.Size(128, 23);
            cancelButton.TabIndex = 3;
            cancelButton.Text = StringTable.DecodedString234();
            // 
            // okButton
            // 
            okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            okButton.Location = new System.Drawing.Point(193, 121);
            okButton.Name = StringTable.DecodedString246();
            okButton.Size = new System.Drawing.Size(128, 23);
            okButton.TabIndex = 2;
            okButton.Text = StringTable.DecodedString492();
            // 
            // passwordEdit
            // 
            passwordEdit.Location = new System.Drawing.Point(138, 86);
            passwordEdit.Name = StringTable.DecodedString493();
            passwordEdit.Properties.MaxLength = 512;
            passwordEdit.Properties.PasswordChar = '•';
            passwordEdit.Size = new System.Drawing.Size(317, 20);
            passwordEdit.TabIndex = 21;
            // 
            // domainEdit
            // 
            domainEdit.Location = new System.Drawing.Point(138, 60);
            domainEdit.Name = StringTable.DecodedString494();
            domainEdit.Properties.MaxLength = 512;
            domainEdit.Size = new System.Drawing.Size(317, 20);
            domainEdit.TabIndex = 20;
            // 
            // userAccountEdit
            // 
            userAccountEdit.Location = new System.Drawing.Point(138, 34);
            userAccountEdit.Name = StringTable.DecodedString495();
            userAccountEdit.Properties.MaxLength = 512;
            userAccountEdit.Size = new System.Drawing.Size(317, 20);
            userAccountEdit.TabIndex = 19;
            // 
            // passwordLabel
            // 
            passwordLabel.Location = new System.Drawing.Point(31, 89);
            passwordLabel.Name = StringTable.DecodedString496();
            passwordLabel.Size = new System.Drawing.Size(81, 13);
            passwordLabel.TabIndex = 18;
            passwordLabel.Text = StringTable.DecodedString497();
            // 
            // domainLabel
            // 
            domainLabel.Location = new System.Drawing.Point(31, 63);
            domainLabel.Name = StringTable.DecodedString498();
            domainLabel.Size = new System.Drawing.Size(57, 13);
            domainLabel.TabIndex = 17;
            domainLabel.Text = StringTable.DecodedString499();
            // 
            // userAccountLabel
            // 
            userAccountLabel.Location = new System.Drawing.Point(31, 37);
            userAccountLabel.Name = StringTable.DecodedString500();
            userAccountLabel.Size = new System.Drawing.Size(67, 13);
            userAccountLabel.TabIndex = 16;
            userAccountLabel.Text = StringTable.DecodedString501();
            // 
            // accountCheckBox
            // 
            accountCheckBox.AutoSize = true;
            accountCheckBox.Location = new System.Drawing.Point(12, 12);
            accountCheckBox.Name = StringTable.DecodedString502();
            accountCheckBox.Size = new System.Drawing.Size(109, 17);
            accountCheckBox.TabIndex = 15;
            accountCheckBox.Text = StringTable.DecodedString503();
            accountCheckBox.UseVisualStyleBackColor = true;
            // 
            // CredentialsDialog
            // 
            
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(467, 157);
            ControlBox = false;
            Controls.Add(passwordEdit);
            Controls.Add(domainEdit);
            Controls.Add(userAccountEdit);
            Controls.Add(passwordLabel);
            Controls.Add(domainLabel);
            Controls.Add(userAccountLabel);
            Controls.Add(accountCheckBox);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringTable.DecodedString504();
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = StringTable.DecodedString505();
            TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(passwordEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(domainEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(userAccountEdit.Properties)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion Windows Form Designer generated code

        #endregion Dispose
    }
}
