/*
 * Loads an export profile's output-folder settings into this tab's check boxes, folder text box
 * and naming-schema control, and writes them back to the same profile on Apply. The check boxes
 * form two exclusive groups: where messages go (original location or a chosen folder) and how
 * folders are generated (recreate, none, or position-derived names). Each click handler checks its
 * own box, clears the others in its group, then calls ControlsEnabled to refresh which controls
 * are enabled. Deploy must run before Apply, because Apply writes into the stored profile.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using App.Strings;
using MessageCenter;
using MessageCenter.Utils;
using MessageExport.GUI;

namespace ProfileTabs
{
    internal partial class OutputFolderTab : UserControl, IProfileFormTab
    {
        /// <summary>
        /// Set by OnArchiveSpecified; while true, ControlsEnabled leaves the browse button and
        /// folder text box as that handler set them.
        /// </summary>
        private bool fixedoutputfolder = false;
        private ExportProfile _profile;
        
        public OutputFolderTab()
        {
            InitializeComponent();
        }

        public void Deploy(ExportProfile _profile)
        {
            this._profile = _profile;
            // Controls are filled first so ControlsEnabled reads the restored check states.
            InitControls();
            ControlsEnabled();
        }

        private void InitControls()
        {
            // The shared loading flag is raised while handlers are invoked here, so code reading
            // it can tell these calls from user clicks; it stays raised if the switch throws.
            ProfileForm._isloading = true;

            // Click handlers are called with null arguments to reuse their exclusive-check logic;
            // any value outside the three handled ones throws.
            switch (_profile.OutputFolder.GenerateFolderTree)
            {
                case GenerateFolderTreeSelect.NoSubfolder:
                    checkBoxNoSubfolders_Click(null, null);
                    break;

                case GenerateFolderTreeSelect.Recreate:
                    checkBoxFolderTree_Click(null, null);
                    break;

                case GenerateFolderTreeSelect.Bind:
                    checkBoxStaticFN_Click(null, null);
                    break;

                default:
                    throw new IndexOutOfRangeException(StringTable.DecodedString649());
            }

            txtPredefinedFolder.Text = _profile.OutputFolder.PredefinedFolder;

            if (_profile.OutputFolder.OutputFolderSelected == OutputFolderSelect.OriginalFolder)
            {
                checkBoxPreFN_Click(null, null);
            }
            else
            {
                checkBoxMsFS_Click(null, null);
            }

            // The control gets a new schema over a new list of the profile's fields, so Apply
            // copies back only ActiveFields.
            WizardNamingSchema schema = new WizardNamingSchema(new List<MessageCenter.NSField>(_profile.OutputFolder.WizardNamingSchema.Fields));
            schema.ActiveFields = _profile.OutputFolder.WizardNamingSchema.ActiveFields;
            wizardSchemaControl.Schema = schema;

            ProfileForm._isloading = false;
        }

        public void Prepare()
        {
            // Registers OnArchiveSpecified with ProfileExportTab so archive choices made there can
            // lock this tab's folder controls.
            ProfileExportTab.AddArchiveSpecifiedHandler(new ArchiveSpecifiedHandler(OnArchiveSpecified));
        }

        void OnArchiveSpecified(bool fixedfolder)
        {
            // With fixedfolder true all four folder-reuse controls are disabled; with false the
            // two check boxes are re-enabled and ControlsEnabled decides the other two.
            checkBoxPreFN.Enabled = !fixedfolder;
            checkBoxMsFS.Enabled = !fixedfolder;
            txtPredefinedFolder.Enabled = !fixedfolder;
            btnFolderBrowse.Enabled = !fixedfolder;

            this.fixedoutputfolder = fixedfolder;

            ControlsEnabled();
        }

        public void Apply()
        {
            // StaticFN is tested first and Recreate is the fallback, so a state with no box
            // checked saves as Recreate.
            if (checkBoxStaticFN.Checked)
                _profile.OutputFolder.GenerateFolderTree = GenerateFolderTreeSelect.Bind;
            else if (checkBoxNoSubfolders.Checked)
                _profile.OutputFolder.GenerateFolderTree = GenerateFolderTreeSelect.NoSubfolder;
            else
                _profile.OutputFolder.GenerateFolderTree = GenerateFolderTreeSelect.Recreate;

            if (checkBoxPreFN.Checked)
                _profile.OutputFolder.OutputFolderSelected = OutputFolderSelect.OriginalFolder;
            else
                _profile.OutputFolder.OutputFolderSelected = OutputFolderSelect.Specified;

            _profile.OutputFolder.WizardNamingSchema.ActiveFields = wizardSchemaControl.Schema.ActiveFields;

            // The compared string is the same one the browse handler writes when it cannot take
            // the selected path. Any other text is cleaned of invalid path characters plus extra
            // ones from the string table.
            if (txtPredefinedFolder.Text != StringTable.DecodedString108())
            {
                string invalidchars = new string(Path.GetInvalidPathChars());
                invalidchars += StringTable.DecodedString138();
                _profile.OutputFolder.PredefinedFolder = ExportProfileHelper.ValidateName(txtPredefinedFolder.Text, invalidchars.ToCharArray());
            }
            else
            {
                _profile.OutputFolder.PredefinedFolder = txtPredefinedFolder.Text;
                // This overrides the folder choice saved above, forcing the original location.
                _profile.OutputFolder.OutputFolderSelected = OutputFolderSelect.OriginalFolder;
            }

        }

        private void ControlsEnabled()
        {
            // Without a fixed folder, the browse button and text box follow checkBoxMsFS; the
            // schema control is editable only under position-derived names.
            if (!fixedoutputfolder)
            {
                btnFolderBrowse.Enabled = checkBoxMsFS.Checked;
                txtPredefinedFolder.Enabled = checkBoxMsFS.Checked;
            }
            wizardSchemaControl.Enabled = checkBoxStaticFN.Checked;
        }

        private void checkBoxPreFN_Click(object sender, EventArgs e)
        {
            checkBoxPreFN.Checked = true;

            checkBoxMsFS.Checked = false;

            ControlsEnabled();
        }

        private void checkBoxMsFS_Click(object sender, EventArgs e)
        {
            checkBoxMsFS.Checked = true;
            checkBoxPreFN.Checked = false;

            ControlsEnabled();
        }

        private void checkBoxStaticFN_Click(object sender, EventArgs e)
        {
            checkBoxStaticFN.Checked = true;
            checkBoxNoSubfolders.Checked = false;
            checkBoxFolderTree.Checked = false;

            ControlsEnabled();
        }

        private void btnFolderBrowse_Click(object sender, EventArgs e)
        {
            // On OK the chosen path fills the text box; a NotSupportedException substitutes the
            // marker string that Apply treats as a request for the original folder.
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.RootFolder = Environment.SpecialFolder.MyComputer;
            fbd.Description = StringTable.DecodedString457();

            if (DialogResult.OK == fbd.ShowDialog())
            {
                try
                {
                    txtPredefinedFolder.Text = fbd.SelectedPath;
                }
                catch (NotSupportedException)
                {
                    txtPredefinedFolder.Text = StringTable.DecodedString108();
                }
            }
        }

        private void checkBoxFolderTree_Click(object sender, EventArgs e)
        {
            checkBoxFolderTree.Checked = true;
            checkBoxNoSubfolders.Checked = false;
            checkBoxStaticFN.Checked = false;

            ControlsEnabled();
        }

        private void checkBoxNoSubfolders_Click(object sender, EventArgs e)
        {
            checkBoxNoSubfolders.Checked = true;
            checkBoxFolderTree.Checked = false;
            checkBoxStaticFN.Checked = false;

            ControlsEnabled();
        }
    }

}
