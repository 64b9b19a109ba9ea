/*
 * Edits an ExportProfile through a wizard whose pages run welcome, main details (name and format),
 * naming schema, output folder and completion. EditProfile builds the form into the static current
 * field. FillForm then copies the profile into the controls, and ShowDialog runs the wizard. The
 * shown code assigns profile fields only in WizardFinishClick. WizardControlSelectedPageChanging
 * skips the naming and folder pages for one format. The folder handlers keep two radio-style
 * editors exclusive and enable the path controls only for the predefined folder choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Strings;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraWizard;
using Zaltenor.Toys;
using System.IO;
using System.Windows.Forms;
using MessageCenter;
using MessageCenter.Utils;

namespace ProfileTabs
{
     internal class ExportProfileWizard : DevExpress.XtraEditors.XtraForm
        {
        // members
        static ExportProfileWizard current;
        /// <summary>
        /// The profile being edited, set by EditProfile before FillForm reads it and updated by the
        /// Finish handler.
        /// </summary>
        ExportProfile profile;
        private System.ComponentModel.IContainer components;
        private WizardControl wizardControl;
        private WelcomeWizardPage welcomePage;
        private WizardPage mainDetailsPage;
        private CompletionWizardPage completionPage;
        private WizardPage namingPage;
        private WizardPage outputFolderPage;
        private DevExpress.XtraEditors.ComboBoxEdit formatComboBox;
        private Label formatLabel;
        private TextEdit nameEdit;
        private Label nameLabel;
        private Label schemaLabel;
        private WizardSchemaControl schemaControl;
        private Label outputFolderLabel;
        private DevExpress.XtraEditors.SimpleButton selectFolderButton;
        private TextEdit outputPathEdit;
        /// <summary>
        /// Radio-styled but read-only and in different radio groups (6 and 5), so only the click
        /// handlers below keep exactly one of this pair checked.
        /// </summary>
        private CheckEdit predefinedFolderCheckEdit;
        private CheckEdit profileFolderCheckEdit;

        /// <summary>
        /// Initializing of new instance of the class =).
        /// </summary>
        public ExportProfileWizard()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Shows the wizard for the given export profile.
        /// </summary>
        /// <param name="profile">The profile to edit.</param>
        public static DialogResult EditProfile(ExportProfile profile)
        {
            
                // The instance is kept in a static field because FillForm and the Finish handler
                // reach the controls and the profile through it; opening a second wizard replaces
                // it. It is disposed once closed.
                using (current = new ExportProfileWizard {profile = profile})
                {
                    // Must run before ShowDialog so the pages open with the profile's values
                    // rather than the designer defaults.
                    current.FillForm();
                    return current.ShowDialog();
                }
            
        }

        void FillForm()
        {
            current.nameEdit.Text = current.profile.Name;
            // Clearing first keeps the format list from holding duplicate descriptions.
            current.formatComboBox.Properties.Items.Clear();
            current.formatComboBox.Properties.Items.AddRange(EnumHelper.ToDescriptionList(typeof(ExportFormat)).ToArray());
            current.schemaControl.Schema = profile.ExportName.WizardAdvancedNamingSchema;
            // Set after the items are added, using the same description text the list holds.
            formatComboBox.SelectedItem = EnumHelper.GetDescription(profile.ExportFormat);
            // The saved folder and its radio choice, which Finish writes back.
            outputPathEdit.Text = profile.OutputFolder.PredefinedFolder;
            // Only the predefined choice needs action, because InitializeComponent already starts
            // with the profile radio checked and the path controls disabled.
            if (profile.OutputFolder.OutputFolderSelected == OutputFolderSelect.PredefinedFolder)
                OnPredefinedOutputFolderSelected(this, EventArgs.Empty);
        }

        /// <summary>
        /// The path field and browse button follow the predefined radio, so a typed or browsed path
        /// is editable only while that choice is active.
        /// </summary>
        void ChangeOutputFolderControls()
        {
            selectFolderButton.Enabled = predefinedFolderCheckEdit.Checked;
            outputPathEdit.Enabled = predefinedFolderCheckEdit.Checked;
        }

        void OnOutputByDefaultFolderSelected(object sender, EventArgs e)
        {
            // Both flags are set explicitly because the editors are read-only and belong to
            // separate radio groups, so a click does not change them by itself.
            profileFolderCheckEdit.Checked = true;
            predefinedFolderCheckEdit.Checked = false;
            ChangeOutputFolderControls();
        }

        void OnPredefinedOutputFolderSelected(object sender, EventArgs e)
        {
            predefinedFolderCheckEdit.Checked = true;
            profileFolderCheckEdit.Checked = false;
            ChangeOutputFolderControls();    

        }

        private void OnSelectFolder(object sender, EventArgs e)
        {
            using FolderBrowserDialog dlg = new FolderBrowserDialog
                                          {
                                              RootFolder = Environment.SpecialFolder.MyComputer,
                                              Description = StringTable.DecodedString457()
                                          };

            // Only an OK result replaces the path, so cancelling the browser keeps the current
            // text.
            if (DialogResult.OK == dlg.ShowDialog())
            {
                    outputPathEdit.Text = dlg.SelectedPath;
            }            
        }

        private void WizardFinishClick(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Name rule: text equal to table entry 108 becomes the default name from entry 458,
            // and longer text is cut to 127 characters. For example, a 200-character name keeps
            // its first 127.
            if (current.nameEdit.Text == StringTable.DecodedString108())
            {
                current.profile.Name = StringTable.DecodedString458();
            }
            else if (current.nameEdit.Text.Length > 127)
            {
               current.profile.Name = current.nameEdit.Text.Substring(0,127);
            }
            else
            {
                current.profile.Name = current.nameEdit.Text;
            }
            // Turns the selected description back into its ExportFormat value; a format must be
            // selected, which FillForm does.
            current.profile.ExportFormat = (ExportFormat)EnumHelper.ParseDescription(typeof(ExportFormat), formatComboBox.SelectedItem.ToString());
            // Only the active fields are copied from the control's schema into the profile's
            // schema.
            current.profile.ExportName.WizardAdvancedNamingSchema.ActiveFields = schemaControl.Schema.ActiveFields;
            if (profileFolderCheckEdit.Checked)
            {
                current.profile.OutputFolder.OutputFolderSelected = OutputFolderSelect.Profile;
            }
            else
            {
                current.profile.OutputFolder.OutputFolderSelected = OutputFolderSelect.PredefinedFolder;
            }
            // A path not equal to entry 108 is passed through ValidateName with the platform's
            // invalid path characters plus those from entry 138.
            if (outputPathEdit.Text != StringTable.DecodedString108())
            {
                string invalidChars = new string(Path.GetInvalidPathChars());
                invalidChars += StringTable.DecodedString138();
                current.profile.OutputFolder.PredefinedFolder = ExportProfileHelper.ValidateName(outputPathEdit.Text, invalidChars.ToCharArray());

            }
            else
            {
                current.profile.OutputFolder.PredefinedFolder = outputPathEdit.Text;
                // This overrides the choice recorded just above, so this path value always ends
                // with the profile folder selected.
                current.profile.OutputFolder.OutputFolderSelected = OutputFolderSelect.Profile;
            }
        }

    /// <summary>
    /// Runs before each page switch and may redirect it by replacing e.Page.
    /// </summary>
    private void WizardControlSelectedPageChanging(object sender, WizardPageChangingEventArgs e)
        {
            //This pages should not be shown in case 'eml' format is selected. Because, no export process is required.
            if ((formatComboBox.SelectedItem).ToString() == StringTable.DecodedString459())
            {
                // Pages are ordered welcome, main details, naming, output folder, completion.
                // Going forward from main details targets naming and lands on completion instead.
                // Going back from completion targets the output folder page and lands on main
                // details.
                if (e.Page == namingPage || e.Page == outputFolderPage)
                {
                    
                    //if user pressed forward button - jump to completion page
                    if (e.Direction == Direction.Forward)
                    {
                        e.Page = completionPage;
                    }
                    //if user pressed backward button - jump back to the main details page
                    else if (e.Direction == Direction.Backward)
                    {
                        e.Page = mainDetailsPage;
                    }
                }
            }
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
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportProfileWizard));
            wizardControl = new DevExpress.XtraWizard.WizardControl();
            welcomePage = new DevExpress.XtraWizard.WelcomeWizardPage();
            mainDetailsPage = new DevExpress.XtraWizard.WizardPage();
            formatComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            formatLabel = new System.Windows.Forms.Label();
            nameEdit = new DevExpress.XtraEditors.TextEdit();
            nameLabel = new System.Windows.Forms.Label();
            completionPage = new DevExpress.XtraWizard.CompletionWizardPage();
            namingPage = new DevExpress.XtraWizard.WizardPage();
            schemaLabel = new System.Windows.Forms.Label();
            schemaControl = new MessageCenter.WizardSchemaControl();
            outputFolderPage = new DevExpress.XtraWizard.WizardPage();
            outputFolderLabel = new System.Windows.Forms.Label();
            selectFolderButton = new DevExpress.XtraEditors.SimpleButton();
            outputPathEdit = new DevExpress.XtraEditors.TextEdit();
            predefinedFolderCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            profileFolderCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(wizardControl)).BeginInit();
            wizardControl.SuspendLayout();
            mainDetailsPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(formatComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(nameEdit.Properties)).BeginInit();
            namingPage.SuspendLayout();
            outputFolderPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(outputPathEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(predefinedFolderCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(profileFolderCheckEdit.Properties)).BeginInit();
            SuspendLayout();
            // 
            // wizardControl
            // 
            wizardControl.AllowTransitionAnimation = false;
            wizardControl.Controls.Add(welcomePage);
            wizardControl.Controls.Add(mainDetailsPage);
            wizardControl.Controls.Add(completionPage);
            wizardControl.Controls.Add(namingPage);
            wizardControl.Controls.Add(outputFolderPage);
            wizardControl.Image = ImageResources.GetWizardImage();
            wizardControl.ImageLayout = System.Windows.Forms.ImageLayout.None;
            wizardControl.Name = StringTable.DecodedString460();
            wizardControl.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(WizardControlSelectedPageChanging);
            wizardControl.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[]{
            welcomePage,
            mainDetailsPage,
            namingPage,
            outputFolderPage,
            completionPage});
            wizardControl.FinishClick += new System.ComponentModel.CancelEventHandler(WizardFinishClick);
            // 
            // welcomePage
            // 
            welcomePage.IntroductionText = StringTable.DecodedString461();
            welcomePage.Name = StringTable.DecodedString462();
            welcomePage.Size = new System.Drawing.Size(253, 204);
            welcomePage.Text = StringTable.DecodedString463();
            // 
            // mainDetailsPage
            // 
            mainDetailsPage.Controls.Add(formatComboBox);
            mainDetailsPage.Controls.Add(formatLabel);
            mainDetailsPage.Controls.Add(nameEdit);
            mainDetailsPage.Controls.Add(nameLabel);
            mainDetailsPage.DescriptionText = StringTable.DecodedString464();
            mainDetailsPage.Name = StringTable.DecodedString465();
            mainDetailsPage.Size = new System.Drawing.Size(438, 215);
            mainDetailsPage.Text = StringTable.DecodedString466();
            // 
            // formatComboBox
            // 
            formatComboBox.Location = new System.Drawing.Point(143, 120);
            formatComboBox.Name = StringTable.DecodedString467();
            formatComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]{new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            formatComboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            formatComboBox.Size = new System.Drawing.Size(236, 20);
            formatComboBox.TabIndex = 29;
            // 
            // formatLabel
            // 
            formatLabel.AutoSize = true;
            formatLabel.Location = new System.Drawing.Point(60, 125);
            formatLabel.Name = StringTable.DecodedString371();
            formatLabel.Size = new System.Drawing.Size(74, 13);
            formatLabel.TabIndex = 32;
            formatLabel.Text = StringTable.DecodedString468();
            // 
            // nameEdit
            // 
            nameEdit.Location = new System.Drawing.Point(143, 75);
            nameEdit.Name = StringTable.DecodedString469();
            nameEdit.Size = new System.Drawing.Size(236, 20);
            nameEdit.TabIndex = 31;
            // 
            // nameLabel
            // 
            nameLabel.AutoSize = true;
            nameLabel.Location = new System.Drawing.Point(62, 78);
            nameLabel.Name = StringTable.DecodedString248();
            nameLabel.Size = new System.Drawing.Size(66, 13);
            nameLabel.TabIndex = 30;
            nameLabel.Text = StringTable.DecodedString470();
            // 
            // completionPage
            // 
            completionPage.FinishText = StringTable.DecodedString471();
            completionPage.Name = StringTable.DecodedString472();
            completionPage.ProceedText = StringTable.DecodedString108();
            completionPage.Size = new System.Drawing.Size(253, 204);
            completionPage.Text = StringTable.DecodedString473();
            // 
            // namingPage
            // 
            namingPage.Controls.Add(schemaLabel);
            namingPage.Controls.Add(schemaControl);
            namingPage.DescriptionText = StringTable.DecodedString474();
            namingPage.Name = StringTable.DecodedString475();
            namingPage.Size = new System.Drawing.Size(438, 215);
            namingPage.Text = StringTable.DecodedString476();
            // 
            // schemaLabel
            // 
            schemaLabel.AutoSize = true;
            schemaLabel.Location = new System.Drawing.Point(37, 11);
            schemaLabel.Name = StringTable.DecodedString374();
            schemaLabel.Size = new System.Drawing.Size(115, 13);
            schemaLabel.TabIndex = 31;
            schemaLabel.Text = StringTable.DecodedString477();
            // 
            // schemaControl
            // 
            schemaControl.Location = new System.Drawing.Point(40, 27);
            schemaControl.Name = StringTable.DecodedString478();
            schemaControl.Schema = null;
            schemaControl.Size = new System.Drawing.Size(361, 177);
            schemaControl.TabIndex = 0;
            // 
            // outputFolderPage
            // 
            outputFolderPage.Controls.Add(outputFolderLabel);
            outputFolderPage.Controls.Add(selectFolderButton);
            outputFolderPage.Controls.Add(outputPathEdit);
            outputFolderPage.Controls.Add(predefinedFolderCheckEdit);
            outputFolderPage.Controls.Add(profileFolderCheckEdit);
            outputFolderPage.DescriptionText = StringTable.DecodedString479();
            outputFolderPage.Name = StringTable.DecodedString480();
            outputFolderPage.Size = new System.Drawing.Size(438, 215);
            outputFolderPage.Text = StringTable.DecodedString481();
            // 
            // outputFolderLabel
            // 
            outputFolderLabel.AutoSize = true;
            outputFolderLabel.Location = new System.Drawing.Point(21, 59);
            outputFolderLabel.Name = StringTable.DecodedString369();
            outputFolderLabel.Size = new System.Drawing.Size(110, 13);
            outputFolderLabel.TabIndex = 46;
            outputFolderLabel.Text = StringTable.DecodedString482();
            // 
            // selectFolderButton
            // 
            selectFolderButton.Enabled = false;
            selectFolderButton.Location = new System.Drawing.Point(343, 128);
            selectFolderButton.Name = StringTable.DecodedString483();
            selectFolderButton.Size = new System.Drawing.Size(75, 23);
            selectFolderButton.TabIndex = 45;
            selectFolderButton.Text = StringTable.DecodedString484();
            selectFolderButton.Click += OnSelectFolder;

            // 
            // outputPathEdit
            // 
            outputPathEdit.Enabled = false;
            outputPathEdit.Location = new System.Drawing.Point(39, 130);
            outputPathEdit.Name = StringTable.DecodedString485();
            outputPathEdit.Size = new System.Drawing.Size(298, 20);
            outputPathEdit.TabIndex = 42;
            // 
            // predefinedFolderCheckEdit
            // 
            predefinedFolderCheckEdit.Location = new System.Drawing.Point(22, 105);
            predefinedFolderCheckEdit.Name = StringTable.DecodedString486();
            predefinedFolderCheckEdit.Properties.Caption = StringTable.DecodedString487();
            predefinedFolderCheckEdit.Properties.CheckStyle = CheckStyles.Radio;
            predefinedFolderCheckEdit.Properties.RadioGroupIndex = 6;
            predefinedFolderCheckEdit.Properties.ReadOnly = true;
            predefinedFolderCheckEdit.Size = new System.Drawing.Size(105, 19);
            predefinedFolderCheckEdit.TabIndex = 39;
            predefinedFolderCheckEdit.TabStop = false;
            predefinedFolderCheckEdit.Click += OnPredefinedOutputFolderSelected;

            // 
            // profileFolderCheckEdit
            // 
            profileFolderCheckEdit.EditValue = true;
            profileFolderCheckEdit.Location = new System.Drawing.Point(22, 80);
            profileFolderCheckEdit.Name = StringTable.DecodedString488();
            profileFolderCheckEdit.Properties.Caption = StringTable.DecodedString489();
            profileFolderCheckEdit.Properties.CheckStyle = CheckStyles.Radio;
            profileFolderCheckEdit.Properties.RadioGroupIndex = 5;
            profileFolderCheckEdit.Properties.ReadOnly = true;
            profileFolderCheckEdit.Size = new System.Drawing.Size(196, 19);
            profileFolderCheckEdit.TabIndex = 38;
            profileFolderCheckEdit.Click += OnOutputByDefaultFolderSelected;
            // 
            // ExportProfileWizard
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(470, 360);
            Controls.Add(wizardControl);
            Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.DecodedString152())));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringTable.DecodedString490();
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = StringTable.DecodedString491();
            ((System.ComponentModel.ISupportInitialize)(wizardControl)).EndInit();
            wizardControl.ResumeLayout(false);
            mainDetailsPage.ResumeLayout(false);
            mainDetailsPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(formatComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(nameEdit.Properties)).EndInit();
            namingPage.ResumeLayout(false);
            namingPage.PerformLayout();
            outputFolderPage.ResumeLayout(false);
            outputFolderPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(outputPathEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(predefinedFolderCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(profileFolderCheckEdit.Properties)).EndInit();
            ResumeLayout(false);

        }
        #endregion
        #endregion
        }
     }
