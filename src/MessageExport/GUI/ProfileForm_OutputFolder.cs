/*
 * A profile-editor tab control that shows and edits an ExportProfile's output folder settings:
 * whether the user is prompted for the export root or a predefined folder is used, and how a
 * folder tree is built. Deploy stores the profile, copies its values into the controls and then
 * sets which controls are enabled. Prepare subscribes to the compress tab's static archive event,
 * and Apply writes the control state back into the profile. Each radio-style click handler checks
 * its own box, clears its siblings and calls OutputFolderCheck. OutputFolderCheck recomputes the
 * enabled states from those checks and from partially_disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using MessageCenter;
using MessageCenter.Utils;
using MessageExport.GUI;

namespace MessageExport.GUI
{
    internal class ProfileForm_OutputFolder : UserControl, IProfileFormTab
    {
        private ExportProfile _prof;
        /// <summary>
        /// True while the compress tab reports an archive is specified; OutputFolderCheck then
        /// leaves the folder box and Browse button as the archive handler set them.
        /// </summary>
        private bool partially_disabled = false;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.CheckEdit _generatetreeattributes_of;
        private DevExpress.XtraEditors.SimpleButton btbrowse_of;
        private DevExpress.XtraEditors.TextEdit _folder_of;
        private DevExpress.XtraEditors.CheckEdit _userfolder_of;
        private DevExpress.XtraEditors.CheckEdit _askfolder_of;
        private MessageCenter.WizardSchemaControl _wizfolder_of;
        private DevExpress.XtraEditors.CheckEdit _generatetreeoutlook_of;
        private DevExpress.XtraEditors.CheckEdit _dont_generatetree_of;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.GroupControl groupControl2;

        public ProfileForm_OutputFolder()
        {
            InitializeComponent();
        }

        public void Deploy(MessageCenter.ExportProfile _profile)
        {
            // Stored first because OutputFolderLoad reads it, and the check runs last so enabled
            // states match the loaded choices.
            _prof = _profile;
            OutputFolderLoad();
            OutputFolderCheck();
        }
        public void Prepare()
        {
            OutputFolderPrepare();
        }
        public void Apply()
        {
            OutputFolderSave();
        }

        /// <summary>
        /// Listens to a static event of the compress tab so an archive choice there updates this
        /// tab; each call keeps one subscription, and Dispose removes it.
        /// </summary>
        private void OutputFolderPrepare()
        {
            // Register extact settings
            ProfileForm_CompressOutput.EventArchiveSpecified -= EventArchiveSpecifiedHandler;
            ProfileForm_CompressOutput.EventArchiveSpecified +=new ArchiveSpecifiedHandler(EventArchiveSpecifiedHandler);

        }

        /// <summary>
        /// For true, the prompt/predefined choice, folder box and Browse are disabled, and the flag
        /// makes OutputFolderCheck skip its folder step. For false, all four are enabled, then
        /// OutputFolderCheck disables the box and Browse again unless Predefined folder is checked.
        /// </summary>
        private void EventArchiveSpecifiedHandler(bool ArchiveSpecfied)
        {
            _askfolder_of.Enabled = ! ArchiveSpecfied;
            _userfolder_of.Enabled = ! ArchiveSpecfied;
            _folder_of.Enabled = ! ArchiveSpecfied;
            btbrowse_of.Enabled = !ArchiveSpecfied;

            partially_disabled = ArchiveSpecfied;
            OutputFolderCheck();
        }

        private void OutputFolderLoad()
        {
            // Static flag on the owning form, raised while controls are filled from the profile
            // and lowered at the end of this method.
            ProfileForm._isloading = true; 
            // OFSettings

            switch (_prof.OutputFolder.GenerateFolderTree)
            {
                case GenerateFolderTreeSelect.UseMessageAttributes:
                    // The click handlers are reused with null arguments only for their
                    // check-and-clear logic; none of them reads sender or e.
                    _generatetreeattributes_of_Click(null, null);
                    break;

                case GenerateFolderTreeSelect.UseOutlookFolders:
                    _generatetreeoutlook_of_Click(null, null);
                    break;

                case GenerateFolderTreeSelect.DoNotGenerate:
                    _dont_generatetree_of_Click(null, null);
                    break;

                default:
                    // Any tree value other than the three handled ones stops the load here.
                    throw new IndexOutOfRangeException("wrong tree folder generation method");
            }
            
            _folder_of.Text = _prof.OutputFolder.PredefinedFolder;

            if (_prof.OutputFolder.OutputFolderSelected == 
                OutputFolderSelect.UserInputAtStart)
            {
                _askfolder_of_checked(null, null);
            } else {
                _userfolder_of_checked(null, null);
            }

            // The profile's field list is copied into a new List, so the wizard control gets its
            // own list rather than the profile's.
            WizardNamingSchema wizardSchema = new WizardNamingSchema(
                new List<NSField>(
                    _prof.OutputFolder.WizardNamingSchema.Fields
                    ));
            
            wizardSchema.ActiveFields = _prof.OutputFolder.WizardNamingSchema.ActiveFields ;
            
            _wizfolder_of.Schema = wizardSchema;
            ProfileForm._isloading = false;
            // !OFSettings
        }

        private void OutputFolderSave()
        {
            // Order sets precedence: attributes, then Outlook folders, and DoNotGenerate when
            // neither is checked.
            if (_generatetreeattributes_of.Checked)
            {
                _prof.OutputFolder.GenerateFolderTree = GenerateFolderTreeSelect.UseMessageAttributes;
            }
            else if (_generatetreeoutlook_of.Checked)
            {
                _prof.OutputFolder.GenerateFolderTree = GenerateFolderTreeSelect.UseOutlookFolders;
                
            } else {
                _prof.OutputFolder.GenerateFolderTree = GenerateFolderTreeSelect.DoNotGenerate;
            }
 

            if (_askfolder_of.Checked)
            {
                _prof.OutputFolder.OutputFolderSelected = OutputFolderSelect.UserInputAtStart;
            } else {
                _prof.OutputFolder.OutputFolderSelected = OutputFolderSelect.Predefined;
            }

            // Only the active fields go back to the profile; its Fields list is not replaced.
            _prof.OutputFolder.WizardNamingSchema.ActiveFields = _wizfolder_of.Schema.ActiveFields;


            // Verify filename here!
            if (_folder_of.Text != "")
            {
                 // The disallowed set is the platform's invalid path characters plus '*', passed
                 // to ExportProfileHelper.ValidateName.
                 string invalid = new string(Path.GetInvalidPathChars());
                 invalid += '*';
                 
                 _prof.OutputFolder.PredefinedFolder = ExportProfileHelper.ValidateName(
                     _folder_of.Text, invalid.ToCharArray());
            } else
            {
                // An empty folder is saved as empty and overrides the prompt/predefined choice
                // made above, so this must stay after that assignment. For example, Predefined
                // checked with a blank box is saved as UserInputAtStart.
                _prof.OutputFolder.PredefinedFolder = _folder_of.Text;
                
                // If user cleared predefined output folder, we should enable OutlookPopup
                _prof.OutputFolder.OutputFolderSelected = OutputFolderSelect.UserInputAtStart;
            }


        }

        /// <summary>
        /// For example, with no archive and Predefined checked, the box and Browse are enabled, and
        /// with Prompt checked they are disabled. The naming-schema wizard is enabled only for the
        /// message-attributes tree.
        /// </summary>
        private void OutputFolderCheck()
        {
            if (!partially_disabled)
            {   
                btbrowse_of.Enabled = _userfolder_of.Checked;
                _folder_of.Enabled = _userfolder_of.Checked;
            }

            _wizfolder_of.Enabled = _generatetreeattributes_of.Checked;
        }

        /// <summary>
        /// The designer makes these two boxes ReadOnly and gives each its own RadioGroupIndex, so
        /// the handlers set and clear Checked themselves.
        /// </summary>
        private void _userfolder_of_checked(object sender, EventArgs e)
        {
            _userfolder_of.Checked = true;
            _askfolder_of.Checked = false;
            OutputFolderCheck();
        }



        private void _askfolder_of_checked(object sender, EventArgs e)
        {
            _askfolder_of.Checked = true;
            _userfolder_of.Checked = false;
            OutputFolderCheck();
        }

        /// <summary>
        /// Same pattern for the three tree options: set this one, clear the other two, then refresh
        /// enabled states.
        /// </summary>
        private void _generatetreeattributes_of_Click(object sender, EventArgs e)
        {
            _generatetreeattributes_of.Checked = true;
            _dont_generatetree_of.Checked = false;
            _generatetreeoutlook_of.Checked = false;
            OutputFolderCheck();
        }

        private void btbrowse_of_Click(object sender, EventArgs e)
        {
            using FolderBrowserDialog FolderDialog = new FolderBrowserDialog();
            FolderDialog.Description = "Select base folder for export";
            // Cancelling leaves the folder text unchanged. If assigning the chosen path throws
            // NotSupportedException, the box is blanked, which Apply then saves as a
            // prompt-at-start setting.
            if (DialogResult.OK == FolderDialog.ShowDialog())
            {
                try
                {
                    _folder_of.Text = FolderDialog.SelectedPath;
                }
                catch (NotSupportedException)
                {
                    _folder_of.Text = "";
                }
            }
        }

        private void _dont_generatetree_of_Click(object sender, EventArgs e)
        {
            _dont_generatetree_of.Checked = true;
            _generatetreeoutlook_of.Checked = false;
            _generatetreeattributes_of.Checked = false;
            OutputFolderCheck( );
        }

        private void _generatetreeoutlook_of_Click(object sender, EventArgs e)
        {
            _generatetreeoutlook_of.Checked = true;
            _dont_generatetree_of.Checked = false;
            _generatetreeattributes_of.Checked = false;
            OutputFolderCheck();
        }

        

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Removing the handler ends the static event's reference to this control; removing a
            // handler that was never added does nothing.
            ProfileForm_CompressOutput.EventArchiveSpecified -= EventArchiveSpecifiedHandler;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: Prompt and Do not generate start checked through EditValue, until
        /// Deploy loads the profile's values.
        /// </summary>
        private void InitializeComponent()
        {
            this._generatetreeattributes_of = new DevExpress.XtraEditors.CheckEdit();
            this.btbrowse_of = new DevExpress.XtraEditors.SimpleButton();
            this._folder_of = new DevExpress.XtraEditors.TextEdit();
            this._userfolder_of = new DevExpress.XtraEditors.CheckEdit();
            this._askfolder_of = new DevExpress.XtraEditors.CheckEdit();
            this._generatetreeoutlook_of = new DevExpress.XtraEditors.CheckEdit();
            this._dont_generatetree_of = new DevExpress.XtraEditors.CheckEdit();
            this._wizfolder_of = new MessageCenter.WizardSchemaControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this._generatetreeattributes_of.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._folder_of.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._userfolder_of.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._askfolder_of.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._generatetreeoutlook_of.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dont_generatetree_of.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _generatetreeattributes_of
            // 
            this._generatetreeattributes_of.Location = new System.Drawing.Point(26, 71);
            this._generatetreeattributes_of.Name = "_generatetreeattributes_of";
            this._generatetreeattributes_of.Properties.Caption = "Generate folder tree from message attributes";
            this._generatetreeattributes_of.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._generatetreeattributes_of.Properties.RadioGroupIndex = 9;
            this._generatetreeattributes_of.Size = new System.Drawing.Size(251, 18);
            this._generatetreeattributes_of.TabIndex = 43;
            this._generatetreeattributes_of.TabStop = false;
            this._generatetreeattributes_of.Click += new System.EventHandler(this._generatetreeattributes_of_Click);
            // 
            // btbrowse_of
            // 
            this.btbrowse_of.Location = new System.Drawing.Point(347, 65);
            this.btbrowse_of.Name = "btbrowse_of";
            this.btbrowse_of.Size = new System.Drawing.Size(75, 23);
            this.btbrowse_of.TabIndex = 41;
            this.btbrowse_of.Text = "Browse";
            this.btbrowse_of.Click += new System.EventHandler(this.btbrowse_of_Click);
            // 
            // _folder_of
            // 
            this._folder_of.Location = new System.Drawing.Point(43, 67);
            this._folder_of.Name = "_folder_of";
            this._folder_of.Size = new System.Drawing.Size(298, 20);
            this._folder_of.TabIndex = 28;
            // 
            // _userfolder_of
            // 
            this._userfolder_of.Location = new System.Drawing.Point(26, 46);
            this._userfolder_of.Name = "_userfolder_of";
            this._userfolder_of.Properties.Caption = "Predefined folder";
            this._userfolder_of.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._userfolder_of.Properties.RadioGroupIndex = 6;
            this._userfolder_of.Properties.ReadOnly = true;
            this._userfolder_of.Size = new System.Drawing.Size(105, 18);
            this._userfolder_of.TabIndex = 39;
            this._userfolder_of.TabStop = false;
            this._userfolder_of.Click += new System.EventHandler(this._userfolder_of_checked);
            // 
            // _askfolder_of
            // 
            this._askfolder_of.EditValue = true;
            this._askfolder_of.Location = new System.Drawing.Point(26, 23);
            this._askfolder_of.Name = "_askfolder_of";
            this._askfolder_of.Properties.Caption = "Prompt user for export folder";
            this._askfolder_of.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._askfolder_of.Properties.RadioGroupIndex = 5;
            this._askfolder_of.Properties.ReadOnly = true;
            this._askfolder_of.Size = new System.Drawing.Size(196, 18);
            this._askfolder_of.TabIndex = 38;
            this._askfolder_of.Click += new System.EventHandler(this._askfolder_of_checked);
            // 
            // _generatetreeoutlook_of
            // 
            this._generatetreeoutlook_of.Location = new System.Drawing.Point(26, 47);
            this._generatetreeoutlook_of.Name = "_generatetreeoutlook_of";
            this._generatetreeoutlook_of.Properties.Caption = "Generate folder tree from folder tree in Outlook";
            this._generatetreeoutlook_of.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._generatetreeoutlook_of.Properties.RadioGroupIndex = 8;
            this._generatetreeoutlook_of.Size = new System.Drawing.Size(251, 18);
            this._generatetreeoutlook_of.TabIndex = 52;
            this._generatetreeoutlook_of.TabStop = false;
            this._generatetreeoutlook_of.Click += new System.EventHandler(this._generatetreeoutlook_of_Click);
            // 
            // _dont_generatetree_of
            // 
            this._dont_generatetree_of.EditValue = true;
            this._dont_generatetree_of.Location = new System.Drawing.Point(26, 23);
            this._dont_generatetree_of.Name = "_dont_generatetree_of";
            this._dont_generatetree_of.Properties.Caption = "Do not generate folder tree";
            this._dont_generatetree_of.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._dont_generatetree_of.Properties.RadioGroupIndex = 7;
            this._dont_generatetree_of.Size = new System.Drawing.Size(251, 18);
            this._dont_generatetree_of.TabIndex = 53;
            this._dont_generatetree_of.Click += new System.EventHandler(this._dont_generatetree_of_Click);
            // 
            // _wizfolder_of
            // 
            this._wizfolder_of.Location = new System.Drawing.Point(43, 88);
            this._wizfolder_of.Name = "_wizfolder_of";
            this._wizfolder_of.Schema = null;
            this._wizfolder_of.Size = new System.Drawing.Size(359, 156);
            this._wizfolder_of.TabIndex = 44;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this._dont_generatetree_of);
            this.groupControl1.Controls.Add(this._wizfolder_of);
            this.groupControl1.Controls.Add(this._generatetreeoutlook_of);
            this.groupControl1.Controls.Add(this._generatetreeattributes_of);
            this.groupControl1.Location = new System.Drawing.Point(12, 97);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(466, 248);
            this.groupControl1.TabIndex = 54;
            this.groupControl1.Text = "Folder tree naming schema";
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this._askfolder_of);
            this.groupControl2.Controls.Add(this.btbrowse_of);
            this.groupControl2.Controls.Add(this._userfolder_of);
            this.groupControl2.Controls.Add(this._folder_of);
            this.groupControl2.Location = new System.Drawing.Point(12, 4);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(466, 97);
            this.groupControl2.TabIndex = 55;
            this.groupControl2.Text = "Export root folder";
            // 
            // ProfileForm_OutputFolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.groupControl2);
            this.Name = "ProfileForm_OutputFolder";
            this.Size = new System.Drawing.Size(492, 350);
            ((System.ComponentModel.ISupportInitialize)(this._generatetreeattributes_of.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._folder_of.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._userfolder_of.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._askfolder_of.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._generatetreeoutlook_of.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dont_generatetree_of.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion


       
    }
}
