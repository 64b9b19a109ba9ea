namespace ProfileTabs
{
    partial class OutputFolderTab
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
            this.checkBoxStaticFN = new DevExpress.XtraEditors.CheckEdit();
            this.btnFolderBrowse = new DevExpress.XtraEditors.SimpleButton();
            this.txtPredefinedFolder = new DevExpress.XtraEditors.TextEdit();
            this.checkBoxMsFS = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxPreFN = new DevExpress.XtraEditors.CheckEdit();
            this.wizardSchemaControl = new MessageCenter.WizardSchemaControl();
            this.checkBoxNoSubfolders = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxFolderTree = new DevExpress.XtraEditors.CheckEdit();
            this.grpBoxFolders = new DevExpress.XtraEditors.GroupControl();
            this.grpBoxReuse = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxStaticFN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPredefinedFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxMsFS.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxPreFN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxNoSubfolders.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxFolderTree.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpBoxFolders)).BeginInit();
            this.grpBoxFolders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpBoxReuse)).BeginInit();
            this.grpBoxReuse.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxStaticFN
            // 
            this.checkBoxStaticFN.Location = new System.Drawing.Point(26, 71);
            this.checkBoxStaticFN.Name = "checkBoxStaticFN";
            this.checkBoxStaticFN.Properties.Caption = "Assign a set of file names derived from the position of a message within this doc" +
    "ument set";
            this.checkBoxStaticFN.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
            this.checkBoxStaticFN.Properties.RadioGroupIndex = 9;
            this.checkBoxStaticFN.Size = new System.Drawing.Size(251, 18);
            this.checkBoxStaticFN.TabIndex = 43;
            this.checkBoxStaticFN.TabStop = false;
            this.checkBoxStaticFN.Click += new System.EventHandler(this.checkBoxStaticFN_Click);
            // 
            // btnFolderBrowse
            // 
            this.btnFolderBrowse.Location = new System.Drawing.Point(347, 65);
            this.btnFolderBrowse.Name = "btnFolderBrowse";
            this.btnFolderBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnFolderBrowse.TabIndex = 41;
            this.btnFolderBrowse.Text = "Browse...";
            this.btnFolderBrowse.Click += new System.EventHandler(this.btnFolderBrowse_Click);
            // 
            // txtPredefinedFolder
            // 
            this.txtPredefinedFolder.Location = new System.Drawing.Point(43, 67);
            this.txtPredefinedFolder.Name = "txtPredefinedFolder";
            this.txtPredefinedFolder.Size = new System.Drawing.Size(298, 20);
            this.txtPredefinedFolder.TabIndex = 28;
            // 
            // checkBoxMsFS
            // 
            this.checkBoxMsFS.Location = new System.Drawing.Point(26, 46);
            this.checkBoxMsFS.Name = "checkBoxMsFS";
            this.checkBoxMsFS.Properties.Caption = "Place the messages in: (This folder will be emptied before export start)";
            this.checkBoxMsFS.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
            this.checkBoxMsFS.Properties.RadioGroupIndex = 6;
            this.checkBoxMsFS.Properties.ReadOnly = true;
            this.checkBoxMsFS.Size = new System.Drawing.Size(105, 18);
            this.checkBoxMsFS.TabIndex = 39;
            this.checkBoxMsFS.TabStop = false;
            this.checkBoxMsFS.Click += new System.EventHandler(this.checkBoxMsFS_Click);
            // 
            // checkBoxPreFN
            // 
            this.checkBoxPreFN.EditValue = true;
            this.checkBoxPreFN.Location = new System.Drawing.Point(26, 23);
            this.checkBoxPreFN.Name = "checkBoxPreFN";
            this.checkBoxPreFN.Properties.Caption = "Preserve the original message file name";
            this.checkBoxPreFN.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
            this.checkBoxPreFN.Properties.RadioGroupIndex = 5;
            this.checkBoxPreFN.Properties.ReadOnly = true;
            this.checkBoxPreFN.Size = new System.Drawing.Size(196, 18);
            this.checkBoxPreFN.TabIndex = 38;
            this.checkBoxPreFN.Click += new System.EventHandler(this.checkBoxPreFN_Click);
            // 
            // wizardSchemaControl
            // 
            this.wizardSchemaControl.Location = new System.Drawing.Point(43, 88);
            this.wizardSchemaControl.Name = "wizardSchemaControl";
            this.wizardSchemaControl.Schema = null;
            this.wizardSchemaControl.Size = new System.Drawing.Size(359, 156);
            this.wizardSchemaControl.TabIndex = 44;
            // 
            // checkBoxNoSubfolders
            // 
            this.checkBoxNoSubfolders.Location = new System.Drawing.Point(26, 47);
            this.checkBoxNoSubfolders.Name = "checkBoxNoSubfolders";
            this.checkBoxNoSubfolders.Properties.Caption = "Do not generate folder structure for sub folders";
            this.checkBoxNoSubfolders.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
            this.checkBoxNoSubfolders.Properties.RadioGroupIndex = 8;
            this.checkBoxNoSubfolders.Size = new System.Drawing.Size(251, 18);
            this.checkBoxNoSubfolders.TabIndex = 52;
            this.checkBoxNoSubfolders.TabStop = false;
            this.checkBoxNoSubfolders.Click += new System.EventHandler(this.checkBoxNoSubfolders_Click);
            // 
            // checkBoxFolderTree
            // 
            this.checkBoxFolderTree.EditValue = true;
            this.checkBoxFolderTree.Location = new System.Drawing.Point(26, 23);
            this.checkBoxFolderTree.Name = "checkBoxFolderTree";
            this.checkBoxFolderTree.Properties.Caption = "Recreate the folder structure for each message";
            this.checkBoxFolderTree.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
            this.checkBoxFolderTree.Properties.RadioGroupIndex = 7;
            this.checkBoxFolderTree.Size = new System.Drawing.Size(251, 18);
            this.checkBoxFolderTree.TabIndex = 53;
            this.checkBoxFolderTree.Click += new System.EventHandler(this.checkBoxFolderTree_Click);
            // 
            // grpBoxFolders
            // 
            this.grpBoxFolders.Controls.Add(this.checkBoxFolderTree);
            this.grpBoxFolders.Controls.Add(this.wizardSchemaControl);
            this.grpBoxFolders.Controls.Add(this.checkBoxNoSubfolders);
            this.grpBoxFolders.Controls.Add(this.checkBoxStaticFN);
            this.grpBoxFolders.Location = new System.Drawing.Point(12, 97);
            this.grpBoxFolders.Name = "grpBoxFolders";
            this.grpBoxFolders.Size = new System.Drawing.Size(466, 248);
            this.grpBoxFolders.TabIndex = 54;
            this.grpBoxFolders.Text = "Folder generation";
            // 
            // grpBoxReuse
            // 
            this.grpBoxReuse.Controls.Add(this.checkBoxPreFN);
            this.grpBoxReuse.Controls.Add(this.btnFolderBrowse);
            this.grpBoxReuse.Controls.Add(this.checkBoxMsFS);
            this.grpBoxReuse.Controls.Add(this.txtPredefinedFolder);
            this.grpBoxReuse.Location = new System.Drawing.Point(12, 4);
            this.grpBoxReuse.Name = "grpBoxReuse";
            this.grpBoxReuse.Size = new System.Drawing.Size(466, 97);
            this.grpBoxReuse.TabIndex = 55;
            this.grpBoxReuse.Text = "Folder reuse";
            // 
            // OutputFolderTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpBoxFolders);
            this.Controls.Add(this.grpBoxReuse);
            this.Name = "PFTabNaming";
            this.Size = new System.Drawing.Size(492, 350);
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxStaticFN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPredefinedFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxMsFS.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxPreFN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxNoSubfolders.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxFolderTree.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpBoxFolders)).EndInit();
            this.grpBoxFolders.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpBoxReuse)).EndInit();
            this.grpBoxReuse.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.CheckEdit checkBoxStaticFN;
        private DevExpress.XtraEditors.SimpleButton btnFolderBrowse;
        private DevExpress.XtraEditors.TextEdit txtPredefinedFolder;
        private DevExpress.XtraEditors.CheckEdit checkBoxMsFS;
        private DevExpress.XtraEditors.CheckEdit checkBoxPreFN;
        private MessageCenter.WizardSchemaControl wizardSchemaControl;
        private DevExpress.XtraEditors.CheckEdit checkBoxNoSubfolders;
        private DevExpress.XtraEditors.CheckEdit checkBoxFolderTree;
        private DevExpress.XtraEditors.GroupControl grpBoxFolders;
        private DevExpress.XtraEditors.GroupControl grpBoxReuse;
    }
}
