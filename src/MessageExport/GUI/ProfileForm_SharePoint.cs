/*
 * Gives an export profile's settings page for sending messages to a SharePoint document library:
 * an export switch, the library address, and either the Windows session login or a typed login and
 * password. Deploy keeps the profile, copies its values into the controls and sets which controls
 * are enabled. Apply normalizes the address and writes the controls back into that same profile.
 * Each change to the export switch raises a static event carrying its state, and the verify button
 * asks MessageCenter.SharePoint to check the address with the chosen credentials.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MessageExport.GUI
{
    internal class ProfileForm_SharePoint : UserControl, IProfileFormTab
    {
        #region Private fields

        /// <summary>
        /// The profile that Deploy hands in. Load and save both read and write it, so Apply must
        /// not be called before Deploy.
        /// </summary>
        private MessageCenter.ExportProfile _prof;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.CheckEdit _chk_export_to_sharepoint;
        private System.Windows.Forms.Label label14;
        private DevExpress.XtraEditors.TextEdit sharepoint_address;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.TextEdit sharepoint_login;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraEditors.TextEdit sharepoint_pass;
        private DevExpress.XtraEditors.SimpleButton bt_verify;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.CheckEdit checkEditUseDefaultCredentials;

        #endregion

        #region Constructor

        public ProfileForm_SharePoint()
        {
            InitializeComponent();
        }

        #endregion

        #region Additional controllers

        /// <summary>
        /// Static, so subscribers hear from every instance of this tab. It is raised with the
        /// export checkbox state each time SharePointCheck runs.
        /// </summary>
        public static event ExportToSharePointHandler EventSharePointEnabled;

        #endregion

        #region Prepare (saving) and Deploy (restoring) profile data

        /// <summary>
        /// Load must come first: SharePointCheck reads the checkbox states that it sets.
        /// </summary>
        public void Deploy(MessageCenter.ExportProfile _profile)
        {
            _prof = _profile;
            SharePointLoad();
            SharePointCheck();
        }

        public void Prepare()
        {
            SharePointPrepare();
        }

        #endregion

        #region SharePoint

        private void SharePointPrepare()
        {
        }

        public void FireEvent()
        {
            if (EventSharePointEnabled != null)
            {
                EventSharePointEnabled(_chk_export_to_sharepoint.Checked);
            }
        }

        #endregion

        #region IProfileFormTab Members

        public void Apply()
        {
            SharePointSave();
        }
        #endregion

        #region Private methods

        private void SharePointLoad()
        {
            // The shared ProfileForm flag is raised while the controls are filled. Setting the
            // export checkbox here raises CheckedChanged, which runs SharePointCheck and fires the
            // event mid-load. The flag is cleared after the catch, which swallows every exception,
            // so it is reset on both paths.
            ProfileForm._isloading = true;
            try
            {
                _chk_export_to_sharepoint.Checked = _prof.DoExportToSharePoint;
                sharepoint_address.Text = _prof.SharePointURL;
                checkEditUseDefaultCredentials.Checked = _prof.SharePointUseWinLogon;
                // With Windows logon, the current Windows login is shown in a locked box instead
                // of the stored login and password.
                if (_prof.SharePointUseWinLogon)
                {
                    sharepoint_login.Text = OptionsForm.CurrentWindowsLogin();
                    sharepoint_pass.Text = "";
                    sharepoint_login.Enabled = false;
                    sharepoint_pass.Enabled = false;
                }
                else
                {
                    sharepoint_login.Text = _prof.SharePointLogin;
                    sharepoint_pass.Text = _prof.SharePointPassword;
                    sharepoint_login.Enabled = true;
                    sharepoint_pass.Enabled = true;
                }
            }
            catch
            {
                // Any failure reading the profile falls back to export on, a fixed library address
                // and Windows logon.
                _chk_export_to_sharepoint.Checked = true;
                sharepoint_address.Text = "http://moss2010/Documents/";
                sharepoint_login.Text = "";
                sharepoint_pass.Text = "";
                checkEditUseDefaultCredentials.Checked = true;
            }
            ProfileForm._isloading = false;
        }

        private void SharePointSave()
        {
            // Normalizes the text box in place, so the saved URL is the cleaned form the user then
            // sees.
            VerifyURL();
            _prof.DoExportToSharePoint = _chk_export_to_sharepoint.Checked;
            _prof.SharePointURL = sharepoint_address.Text;
            _prof.SharePointUseWinLogon = checkEditUseDefaultCredentials.Checked;
            // Stored credentials are blanked when Windows logon is chosen, so switching back later
            // starts from empty boxes.
            if (_prof.SharePointUseWinLogon)
            {
                _prof.SharePointLogin = "";
                _prof.SharePointPassword = "";
            }
            else
            {
                _prof.SharePointLogin = sharepoint_login.Text;
                _prof.SharePointPassword = sharepoint_pass.Text;
            }

        }

        private void SharePointCheck()
        {
            // Every dependent control follows the export checkbox. Login and password also need
            // Windows logon to be off.
            sharepoint_address.Enabled = _chk_export_to_sharepoint.Checked;
            label14.Enabled = _chk_export_to_sharepoint.Checked;
            bt_verify.Enabled = _chk_export_to_sharepoint.Checked;
            checkEditUseDefaultCredentials.Enabled = _chk_export_to_sharepoint.Checked;
            sharepoint_login.Enabled = (_chk_export_to_sharepoint.Checked && !checkEditUseDefaultCredentials.Checked);
            sharepoint_pass.Enabled = (_chk_export_to_sharepoint.Checked && !checkEditUseDefaultCredentials.Checked);
            label1.Enabled = _chk_export_to_sharepoint.Checked;
            label2.Enabled = _chk_export_to_sharepoint.Checked;

            // This later assignment is the one that counts: verify also needs an address that is
            // more than a bare scheme.
            bt_verify.Enabled = _chk_export_to_sharepoint.Checked && sharepoint_address.Text.Length > 0 && sharepoint_address.Text != "http://" && sharepoint_address.Text != "https://";
            FireEvent();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Wired to CheckedChanged, not Click, so it also runs when the checkbox is set in code.
        /// </summary>
        private void _chk_export_to_sharepoint_Click(object sender, EventArgs e)
        {
            SharePointCheck();
        }

        private void _chk_store_login_Click(object sender, EventArgs e)
        {
            SharePointCheck();
        }

        private void VerifyURL()
        {
            // Strips spaces and dots from both ends, e.g. " .host/lib. " becomes "host/lib".
            while (sharepoint_address.Text.EndsWith(" ")  || sharepoint_address.Text.EndsWith("."))
            {
                sharepoint_address.Text = sharepoint_address.Text.Remove(sharepoint_address.Text.Length - 1, 1);
            }
            while (sharepoint_address.Text.StartsWith(" ")  || sharepoint_address.Text.StartsWith("."))
            {
                sharepoint_address.Text = sharepoint_address.Text.Remove(0, 1);
            }
            if (sharepoint_address.Text.IndexOf("Forms/AllItems.aspx") > 0)
            {
                sharepoint_address.Text = sharepoint_address.Text.Substring(0, sharepoint_address.Text.IndexOf("Forms/AllItems.aspx")-1);
            }
            // Adds one trailing slash. An empty or one-character text is left without it.
            if (!sharepoint_address.Text.EndsWith("/") && sharepoint_address.Text.Length > 1)
            {
                sharepoint_address.Text += "/";
            }
            if (!sharepoint_address.Text.StartsWith("https:"))
            {
                if (!sharepoint_address.Text.StartsWith("http://"))
                {
                    if (sharepoint_address.Text.StartsWith("http:/"))
                    {
                        sharepoint_address.Text = sharepoint_address.Text.Replace("http:/", "http://"); ;
                    }
                    else
                    {
                        if (sharepoint_address.Text.StartsWith("http:"))
                        {
                            sharepoint_address.Text = sharepoint_address.Text.Replace("http:", "http://"); ;
                        }
                        else
                        {
                            sharepoint_address.Text = "http://" + sharepoint_address.Text;
                        }
                    }
                }
            }
            else
            {
                if (!sharepoint_address.Text.StartsWith("https://"))
                {
                    if (sharepoint_address.Text.StartsWith("https:/"))
                    {
                        sharepoint_address.Text = sharepoint_address.Text.Replace("https:/", "https://"); ;
                    }
                    else
                    {
                        if (sharepoint_address.Text.StartsWith("https:"))
                        {
                            sharepoint_address.Text = sharepoint_address.Text.Replace("https:", "https://"); ;
                        }
                        else
                        {
                            sharepoint_address.Text = "https://" + sharepoint_address.Text;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Normalizes the address first, so the address that gets checked is the one that would be
        /// saved.
        /// </summary>
        private void bt_verify_Click(object sender, EventArgs e)
        {
            VerifyURL();
            var sharePoint = new MessageCenter.SharePoint();
            if (checkEditUseDefaultCredentials.Checked)
            {
                sharePoint.InitDefault();
            }
            else
            {
                sharePoint.Init(sharepoint_login.Text, sharepoint_pass.Text);
            }
            // CheckURL's returned text is shown to the user as it is.
            DevExpress.XtraEditors.XtraMessageBox.Show(sharePoint.CheckURL(sharepoint_address.Text), "SharePoint URL verification");
        }

        #endregion

        private void sharepoint_address_TextChanged(object sender, EventArgs e)
        {
            // Keeps the verify button in step with typing, using the same rule as SharePointCheck.
            bt_verify.Enabled = _chk_export_to_sharepoint.Checked && sharepoint_address.Text.Length > 0 && sharepoint_address.Text != "http://" && sharepoint_address.Text != "https://";
        }

        /// <summary>
        /// Toggles only the two credential boxes and does not consult the export checkbox.
        /// </summary>
        private void checkEditUseDefaultCredentials_CheckedChanged(object sender, EventArgs e)
        {
            sharepoint_login.Enabled = !checkEditUseDefaultCredentials.Checked;
            sharepoint_pass.Enabled = !checkEditUseDefaultCredentials.Checked;
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Windows logon starts checked with the login and password boxes
        /// disabled, which matches what SharePointCheck gives for that state.
        /// </summary>
        private void InitializeComponent()
        {
            this._chk_export_to_sharepoint = new DevExpress.XtraEditors.CheckEdit();
            this.label14 = new System.Windows.Forms.Label();
            this.sharepoint_address = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.sharepoint_login = new DevExpress.XtraEditors.TextEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.sharepoint_pass = new DevExpress.XtraEditors.TextEdit();
            this.bt_verify = new DevExpress.XtraEditors.SimpleButton();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.checkEditUseDefaultCredentials = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_export_to_sharepoint.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sharepoint_address.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sharepoint_login.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sharepoint_pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseDefaultCredentials.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _chk_export_to_sharepoint
            // 
            this._chk_export_to_sharepoint.Location = new System.Drawing.Point(26, 33);
            this._chk_export_to_sharepoint.Name = "_chk_export_to_sharepoint";
            this._chk_export_to_sharepoint.Properties.Caption = "Export to SharePoint server";
            this._chk_export_to_sharepoint.Size = new System.Drawing.Size(298, 18);
            this._chk_export_to_sharepoint.TabIndex = 53;
            this._chk_export_to_sharepoint.CheckedChanged += new System.EventHandler(this._chk_export_to_sharepoint_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(44, 64);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(349, 13);
            this.label14.TabIndex = 56;
            this.label14.Text = "SharePoint document library address ( i.e. http://moss2010/Documents )";
            // 
            // sharepoint_address
            // 
            this.sharepoint_address.EditValue = "http://moss2010/Documents";
            this.sharepoint_address.Location = new System.Drawing.Point(47, 82);
            this.sharepoint_address.Name = "sharepoint_address";
            this.sharepoint_address.Size = new System.Drawing.Size(393, 20);
            this.sharepoint_address.TabIndex = 55;
            this.sharepoint_address.TextChanged += new System.EventHandler(this.sharepoint_address_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(53, 119);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 13);
            this.label1.TabIndex = 59;
            this.label1.Text = "Login";
            // 
            // sharepoint_login
            // 
            this.sharepoint_login.EditValue = "";
            this.sharepoint_login.Enabled = false;
            this.sharepoint_login.Location = new System.Drawing.Point(56, 137);
            this.sharepoint_login.Name = "sharepoint_login";
            this.sharepoint_login.Size = new System.Drawing.Size(192, 20);
            this.sharepoint_login.TabIndex = 58;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(53, 170);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 61;
            this.label2.Text = "Password";
            // 
            // sharepoint_pass
            // 
            this.sharepoint_pass.Enabled = false;
            this.sharepoint_pass.Location = new System.Drawing.Point(56, 188);
            this.sharepoint_pass.Name = "sharepoint_pass";
            this.sharepoint_pass.Properties.PasswordChar = '*';
            this.sharepoint_pass.Size = new System.Drawing.Size(192, 20);
            this.sharepoint_pass.TabIndex = 60;
            // 
            // bt_verify
            // 
            this.bt_verify.Location = new System.Drawing.Point(286, 271);
            this.bt_verify.Name = "bt_verify";
            this.bt_verify.Size = new System.Drawing.Size(154, 23);
            this.bt_verify.TabIndex = 62;
            this.bt_verify.Text = "Verify connection";
            this.bt_verify.Click += new System.EventHandler(this.bt_verify_Click);
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.checkEditUseDefaultCredentials);
            this.groupControl1.Controls.Add(this.bt_verify);
            this.groupControl1.Controls.Add(this._chk_export_to_sharepoint);
            this.groupControl1.Controls.Add(this.label2);
            this.groupControl1.Controls.Add(this.sharepoint_address);
            this.groupControl1.Controls.Add(this.sharepoint_pass);
            this.groupControl1.Controls.Add(this.label14);
            this.groupControl1.Controls.Add(this.label1);
            this.groupControl1.Controls.Add(this.sharepoint_login);
            this.groupControl1.Location = new System.Drawing.Point(12, 4);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(466, 343);
            this.groupControl1.TabIndex = 63;
            this.groupControl1.Text = "Export to SharePoint";
            // 
            // checkEditUseDefaultCredentials
            // 
            this.checkEditUseDefaultCredentials.EditValue = true;
            this.checkEditUseDefaultCredentials.Location = new System.Drawing.Point(54, 224);
            this.checkEditUseDefaultCredentials.Name = "checkEditUseDefaultCredentials";
            this.checkEditUseDefaultCredentials.Properties.Caption = "Use Windows session credentials";
            this.checkEditUseDefaultCredentials.Size = new System.Drawing.Size(241, 18);
            this.checkEditUseDefaultCredentials.TabIndex = 63;
            this.checkEditUseDefaultCredentials.CheckedChanged += new System.EventHandler(this.checkEditUseDefaultCredentials_CheckedChanged);
            // 
            // ProfileForm_SharePoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl1);
            this.Name = "ProfileForm_SharePoint";
            this.Size = new System.Drawing.Size(492, 350);
            ((System.ComponentModel.ISupportInitialize)(this._chk_export_to_sharepoint.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sharepoint_address.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sharepoint_login.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sharepoint_pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseDefaultCredentials.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
