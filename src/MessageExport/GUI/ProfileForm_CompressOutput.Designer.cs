namespace MessageExport.GUI
{
    partial class ProfileForm_CompressOutput
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            ProfileForm_SharePoint.EventSharePointEnabled -= ExportToSharePointEnabledHandler;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label14 = new System.Windows.Forms.Label();
            this._password_co = new DevExpress.XtraEditors.TextEdit();
            this._makeprotected_co = new DevExpress.XtraEditors.CheckEdit();
            this.label13 = new System.Windows.Forms.Label();
            this._compresslevel_co = new DevExpress.XtraEditors.ComboBoxEdit();
            this._askforoverwrite_co = new DevExpress.XtraEditors.CheckEdit();
            this._seloverwrite_co = new DevExpress.XtraEditors.CheckEdit();
            this._selappenditems_co = new DevExpress.XtraEditors.CheckEdit();
            this._btbrowse_co = new DevExpress.XtraEditors.SimpleButton();
            this._archfilename_co = new DevExpress.XtraEditors.TextEdit();
            this._compressall_co = new DevExpress.XtraEditors.CheckEdit();
            this._selcompresseachsepareted_co = new DevExpress.XtraEditors.CheckEdit();
            this._selnotcompress_co = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this._password_co.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._makeprotected_co.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._compresslevel_co.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._askforoverwrite_co.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._seloverwrite_co.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._selappenditems_co.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._archfilename_co.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._compressall_co.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._selcompresseachsepareted_co.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._selnotcompress_co.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(46, 110);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(53, 13);
            this.label14.TabIndex = 54;
            this.label14.Text = "Password";
            // 
            // _password_co
            // 
            this._password_co.Location = new System.Drawing.Point(49, 128);
            this._password_co.Name = "_password_co";
            this._password_co.Properties.PasswordChar = '*';
            this._password_co.Size = new System.Drawing.Size(237, 20);
            this._password_co.TabIndex = 53;
            // 
            // _makeprotected_co
            // 
            this._makeprotected_co.Location = new System.Drawing.Point(28, 86);
            this._makeprotected_co.Name = "_makeprotected_co";
            this._makeprotected_co.Properties.Caption = "Make protected zip";
            this._makeprotected_co.Size = new System.Drawing.Size(117, 18);
            this._makeprotected_co.TabIndex = 52;
            this._makeprotected_co.CheckedChanged += new System.EventHandler(this._makeprotected_co_Click);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(27, 35);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(92, 13);
            this.label13.TabIndex = 51;
            this.label13.Text = "Compression level";
            // 
            // _compresslevel_co
            // 
            this._compresslevel_co.Location = new System.Drawing.Point(30, 57);
            this._compresslevel_co.Name = "_compresslevel_co";
            this._compresslevel_co.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._compresslevel_co.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._compresslevel_co.Size = new System.Drawing.Size(256, 20);
            this._compresslevel_co.TabIndex = 50;
            // 
            // _askforoverwrite_co
            // 
            this._askforoverwrite_co.Location = new System.Drawing.Point(195, 148);
            this._askforoverwrite_co.Name = "_askforoverwrite_co";
            this._askforoverwrite_co.Properties.Caption = "Ask for overwrite";
            this._askforoverwrite_co.Size = new System.Drawing.Size(105, 18);
            this._askforoverwrite_co.TabIndex = 48;
            // 
            // _seloverwrite_co
            // 
            this._seloverwrite_co.Location = new System.Drawing.Point(45, 148);
            this._seloverwrite_co.Name = "_seloverwrite_co";
            this._seloverwrite_co.Properties.Caption = "Overwrite if exists";
            this._seloverwrite_co.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._seloverwrite_co.Properties.RadioGroupIndex = 10;
            this._seloverwrite_co.Properties.ReadOnly = true;
            this._seloverwrite_co.Size = new System.Drawing.Size(118, 18);
            this._seloverwrite_co.TabIndex = 47;
            this._seloverwrite_co.TabStop = false;
            this._seloverwrite_co.Click += new System.EventHandler(this._seloverwrite_co_Click);
            // 
            // _selappenditems_co
            // 
            this._selappenditems_co.EditValue = true;
            this._selappenditems_co.Location = new System.Drawing.Point(45, 125);
            this._selappenditems_co.Name = "_selappenditems_co";
            this._selappenditems_co.Properties.Caption = "Append items to archive";
            this._selappenditems_co.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._selappenditems_co.Properties.RadioGroupIndex = 9;
            this._selappenditems_co.Properties.ReadOnly = true;
            this._selappenditems_co.Size = new System.Drawing.Size(139, 18);
            this._selappenditems_co.TabIndex = 46;
            this._selappenditems_co.Click += new System.EventHandler(this._selappenditems_co_Click);
            // 
            // _btbrowse_co
            // 
            this._btbrowse_co.Location = new System.Drawing.Point(354, 95);
            this._btbrowse_co.Name = "_btbrowse_co";
            this._btbrowse_co.Size = new System.Drawing.Size(75, 23);
            this._btbrowse_co.TabIndex = 45;
            this._btbrowse_co.Text = "Browse";
            this._btbrowse_co.Click += new System.EventHandler(this._btbrowse_co_Click);
            // 
            // _archfilename_co
            // 
            this._archfilename_co.Location = new System.Drawing.Point(48, 97);
            this._archfilename_co.Name = "_archfilename_co";
            this._archfilename_co.Size = new System.Drawing.Size(292, 20);
            this._archfilename_co.TabIndex = 44;
            // 
            // _compressall_co
            // 
            this._compressall_co.Location = new System.Drawing.Point(26, 69);
            this._compressall_co.Name = "_compressall_co";
            this._compressall_co.Properties.Caption = "Compress all items into same archive";
            this._compressall_co.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._compressall_co.Properties.RadioGroupIndex = 8;
            this._compressall_co.Properties.ReadOnly = true;
            this._compressall_co.Size = new System.Drawing.Size(207, 18);
            this._compressall_co.TabIndex = 41;
            this._compressall_co.TabStop = false;
            this._compressall_co.Click += new System.EventHandler(this._compressall_co_Click);
            // 
            // _selcompresseachsepareted_co
            // 
            this._selcompresseachsepareted_co.Location = new System.Drawing.Point(26, 46);
            this._selcompresseachsepareted_co.Name = "_selcompresseachsepareted_co";
            this._selcompresseachsepareted_co.Properties.Caption = "Compress each item individually";
            this._selcompresseachsepareted_co.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._selcompresseachsepareted_co.Properties.RadioGroupIndex = 7;
            this._selcompresseachsepareted_co.Properties.ReadOnly = true;
            this._selcompresseachsepareted_co.Size = new System.Drawing.Size(228, 18);
            this._selcompresseachsepareted_co.TabIndex = 40;
            this._selcompresseachsepareted_co.TabStop = false;
            this._selcompresseachsepareted_co.Click += new System.EventHandler(this._selcompresseachsepareted_co_Click);
            // 
            // _selnotcompress_co
            // 
            this._selnotcompress_co.EditValue = true;
            this._selnotcompress_co.Location = new System.Drawing.Point(26, 23);
            this._selnotcompress_co.Name = "_selnotcompress_co";
            this._selnotcompress_co.Properties.Caption = "Do not compress";
            this._selnotcompress_co.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._selnotcompress_co.Properties.RadioGroupIndex = 6;
            this._selnotcompress_co.Properties.ReadOnly = true;
            this._selnotcompress_co.Size = new System.Drawing.Size(105, 18);
            this._selnotcompress_co.TabIndex = 39;
            this._selnotcompress_co.Click += new System.EventHandler(this._selnotcompress_co_Click);
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this._selnotcompress_co);
            this.groupControl1.Controls.Add(this._selcompresseachsepareted_co);
            this.groupControl1.Controls.Add(this._compressall_co);
            this.groupControl1.Controls.Add(this._archfilename_co);
            this.groupControl1.Controls.Add(this._btbrowse_co);
            this.groupControl1.Controls.Add(this._selappenditems_co);
            this.groupControl1.Controls.Add(this._seloverwrite_co);
            this.groupControl1.Controls.Add(this._askforoverwrite_co);
            this.groupControl1.Location = new System.Drawing.Point(12, 4);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(463, 185);
            this.groupControl1.TabIndex = 56;
            this.groupControl1.Text = "Compress mode";
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.label14);
            this.groupControl2.Controls.Add(this.label13);
            this.groupControl2.Controls.Add(this._password_co);
            this.groupControl2.Controls.Add(this._compresslevel_co);
            this.groupControl2.Controls.Add(this._makeprotected_co);
            this.groupControl2.Location = new System.Drawing.Point(12, 180);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(463, 167);
            this.groupControl2.TabIndex = 57;
            this.groupControl2.Text = "Archive settings";
            // 
            // ProfileForm_CompressOutput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl2);
            this.Controls.Add(this.groupControl1);
            this.Name = "ProfileForm_CompressOutput";
            this.Size = new System.Drawing.Size(492, 350);
            ((System.ComponentModel.ISupportInitialize)(this._password_co.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._makeprotected_co.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._compresslevel_co.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._askforoverwrite_co.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._seloverwrite_co.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._selappenditems_co.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._archfilename_co.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._compressall_co.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._selcompresseachsepareted_co.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._selnotcompress_co.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.groupControl2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label14;
        private DevExpress.XtraEditors.TextEdit _password_co;
        private DevExpress.XtraEditors.CheckEdit _makeprotected_co;
        private System.Windows.Forms.Label label13;
        private DevExpress.XtraEditors.ComboBoxEdit _compresslevel_co;
        private DevExpress.XtraEditors.CheckEdit _askforoverwrite_co;
        private DevExpress.XtraEditors.CheckEdit _seloverwrite_co;
        private DevExpress.XtraEditors.CheckEdit _selappenditems_co;
        private DevExpress.XtraEditors.SimpleButton _btbrowse_co;
        private DevExpress.XtraEditors.TextEdit _archfilename_co;
        private DevExpress.XtraEditors.CheckEdit _compressall_co;
        private DevExpress.XtraEditors.CheckEdit _selcompresseachsepareted_co;
        private DevExpress.XtraEditors.CheckEdit _selnotcompress_co;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.GroupControl groupControl2;

    }
}
