/*
 * Edits the compression settings of an export profile as one tab of the profile form. Deploy
 * copies the profile's values into the controls and Apply writes them back. Load selects the
 * compression level by its index in the list that Prepare fills, so Prepare needs to have run
 * first. The mode and overwrite options are read-only radio-style check edits whose Click handlers
 * set the checked states by hand. After every change, CompressOutputCheck recomputes which
 * controls are enabled and raises EventArchiveSpecified with whether the merge-into-one-archive
 * mode is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zaltenor.Toys;
using MessageCenter;
using System.IO;
using Zaltenor.Forms;
using MessageCenter.Utils;

namespace MessageExport.GUI
{
    internal partial class ProfileForm_CompressOutput : UserControl, IProfileFormTab
    {
        /// <summary>
        /// Profile being edited: set by Deploy, read by CompressOutputLoad and written by
        /// CompressOutputSave.
        /// </summary>
        MessageCenter.ExportProfile _prof;
        /// <summary>
        /// True while SharePoint export is enabled; while set, CompressOutputCheck leaves the
        /// archive file name, Browse and ask-for-overwrite states as they are.
        /// </summary>
        bool partially_disabled;

        /// <summary>
        /// Static, so it is shared by every instance of this tab; its argument is true when
        /// "Compress all items into same archive" is checked.
        /// </summary>
        public static event ArchiveSpecifiedHandler EventArchiveSpecified;

        public ProfileForm_CompressOutput()
        {
            InitializeComponent();
        }

        #region IProfileFormTab Members

        public void Deploy(MessageCenter.ExportProfile _profile)
        {
            _prof = _profile;
            CompressOutputLoad();
            CompressOutputCheck();
        }

        public void Prepare()
        {
            CompressOutputPrepare();
        }

        public void Apply()
        {
            CompressOutputSave();
        }

        /// <summary>
        /// The null check skips raising the event when nothing has subscribed.
        /// </summary>
        public void FireEvent()
        {
            if (EventArchiveSpecified != null)
            {
                EventArchiveSpecified(_compressall_co.Checked);
            }
        }

        #endregion

        /// <summary>
        /// Enabling SharePoint forces "Do not compress" and locks out the merge mode. Disabling it
        /// re-enables the merge option but leaves the current mode selected.
        /// </summary>
        void ExportToSharePointEnabledHandler(bool SharePointEnabled)
        {
            if (SharePointEnabled)
                _selnotcompress_co_Click(null, null);
            _compressall_co.Enabled = !SharePointEnabled;
            partially_disabled = SharePointEnabled;
            CompressOutputCheck();
        }
        private void CompressOutputPrepare()
        {
            _compresslevel_co.Properties.Items.Clear();
            _compresslevel_co.Properties.Items.AddRange(EnumHelper.ToDescriptionList(typeof(ZipCompressLevel)).ToArray());
            // Removing the handler before adding it keeps repeated Prepare calls from registering
            // it twice; Dispose removes it again.
            ProfileForm_SharePoint.EventSharePointEnabled -= ExportToSharePointEnabledHandler;
            ProfileForm_SharePoint.EventSharePointEnabled += new ExportToSharePointHandler(ExportToSharePointEnabledHandler);
        }

        private void CompressOutputLoad()
        {
            ProfileForm._isloading = true;

            // Turns the stored enum value into a position in the description list that
            // CompressOutputPrepare filled.
            _compresslevel_co.SelectedIndex = EnumHelper.GetIndexOfType(typeof(ZipCompressLevel), _prof.CompressOutput.Level);

            _makeprotected_co.Checked = _prof.CompressOutput.IsProtected;
            _askforoverwrite_co.Checked = _prof.CompressOutput.AskForOverwrite;
            _password_co.Text = _prof.CompressOutput.Password;
            _archfilename_co.Text = _prof.CompressOutput.PredefinedFileName;

            // Replays the same click handlers a user would trigger, so loading applies the same
            // exclusion and enabled-state rules. For the merge mode, the mode click comes first,
            // then either the overwrite click or the append click.
            switch (_prof.CompressOutput.CompressMethod)
            {
                case CompressZipMethod.NotCompress:
                    _selnotcompress_co_Click(null, null);
                    break;
                case CompressZipMethod.EachItemSeparatelyCompress:
                    _selcompresseachsepareted_co_Click(null, null);
                    break;
                case CompressZipMethod.MergeItemsCompress:
                    if (_prof.CompressOutput.OverwriteExistedFiles)
                    {
                        _compressall_co_Click(null, null);
                        _seloverwrite_co_Click(null, null);
                    }
                    else 
                    {
                        _compressall_co_Click(null, null);
                        _selappenditems_co_Click(null, null);
                    }
                    break;
                default:
                    // Any method value other than the three handled above is rejected.
                    throw new IndexOutOfRangeException("wrong compression method");
            }

            ProfileForm._isloading = false;
        }

        private void CompressOutputSave()
        {
            _prof.CompressOutput.IsProtected = _makeprotected_co.Checked;
            _prof.CompressOutput.AskForOverwrite = _askforoverwrite_co.Checked;
            _prof.CompressOutput.Password = _password_co.Text;
            // Checked in priority order. If merge is chosen but the file name is empty, the
            // profile falls back to NotCompress and stores the empty text as the file name.
            if (_selnotcompress_co.Checked)
                _prof.CompressOutput.CompressMethod = CompressZipMethod.NotCompress;
            else if (_selcompresseachsepareted_co.Checked)
                _prof.CompressOutput.CompressMethod = CompressZipMethod.EachItemSeparatelyCompress;
            else if (_archfilename_co.Text != "")
            {
                _prof.CompressOutput.CompressMethod = CompressZipMethod.MergeItemsCompress;
                // First pass: removes invalid path characters plus '*' from the whole path. The
                // second pass below then cleans only the file-name part, using the stricter
                // file-name character set.
                string symb = new string(System.IO.Path.GetInvalidPathChars());
                symb = symb + '*';
                _prof.CompressOutput.PredefinedFileName = ExportProfileHelper.ValidateName(_archfilename_co.Text, symb.ToCharArray());
                // If splitting or recombining the path throws, the result of the first pass is
                // kept.
                try
                {
                    symb = new string(System.IO.Path.GetInvalidFileNameChars());
                    _prof.CompressOutput.PredefinedFileName = Path.Combine(Path.GetDirectoryName(_prof.CompressOutput.PredefinedFileName),
                        ExportProfileHelper.ValidateName(Path.GetFileName(_prof.CompressOutput.PredefinedFileName), symb.ToCharArray()));
                }
                catch (Exception) 
                { }
            }
            else
            {
                _prof.CompressOutput.PredefinedFileName = _archfilename_co.Text;
                _prof.CompressOutput.CompressMethod = CompressZipMethod.NotCompress;
            }
            // Saved from the checkbox whatever compress mode was chosen.
            _prof.CompressOutput.OverwriteExistedFiles = _seloverwrite_co.Checked;
            // Converts the displayed description back to the enum value, the reverse of the
            // mapping used when loading.
            _prof.CompressOutput.Level = (ZipCompressLevel)EnumHelper.ParseDescription(typeof(ZipCompressLevel), _compresslevel_co.SelectedItem.ToString());
        }

        /// <summary>
        /// Enabled states form a chain. For example, with merge selected and "Overwrite if exists"
        /// checked, the append and overwrite options, the file name and "Ask for overwrite" are
        /// enabled. With "Do not compress", the level, protection and password controls are
        /// disabled.
        /// </summary>
        private void CompressOutputCheck()
        {
            _selappenditems_co.Enabled = _compressall_co.Enabled && _compressall_co.Checked;
            _seloverwrite_co.Enabled = _compressall_co.Enabled && _compressall_co.Checked;

            if (!partially_disabled)
            {
                _archfilename_co.Enabled = _compressall_co.Enabled && _compressall_co.Checked;
                _btbrowse_co.Enabled = _archfilename_co.Enabled;
                _askforoverwrite_co.Enabled = _seloverwrite_co.Enabled && _seloverwrite_co.Checked;

                FireEvent();
            }

            _compresslevel_co.Enabled = !_selnotcompress_co.Checked;
            _makeprotected_co.Enabled = _compresslevel_co.Enabled;
            _password_co.Enabled = _makeprotected_co.Enabled && _makeprotected_co.Checked;
            label14.Enabled = _makeprotected_co.Enabled && _makeprotected_co.Checked;

            FireEvent();
        }

        /// <summary>
        /// The radio-style editors are read-only and each has its own RadioGroupIndex, so nothing
        /// unchecks the others automatically; each handler does it explicitly.
        /// </summary>
        private void _selnotcompress_co_Click(object sender, EventArgs e)
        {
            _selnotcompress_co.Checked = true;
            _selcompresseachsepareted_co.Checked = false;
            _compressall_co.Checked = false;
            CompressOutputCheck();
        }

        private void _selcompresseachsepareted_co_Click(object sender, EventArgs e)
        {
            _selcompresseachsepareted_co.Checked = true;
            _selnotcompress_co.Checked = false;
            _compressall_co.Checked = false;
            CompressOutputCheck();
        }
        private void _compressall_co_Click(object sender, EventArgs e)
        {
            _compressall_co.Checked = true;
            _selcompresseachsepareted_co.Checked = false;
            _selnotcompress_co.Checked = false;
            CompressOutputCheck();
        }

        /// <summary>
        /// Append and overwrite exclude each other in the same manual way as the three compress
        /// modes.
        /// </summary>
        private void _selappenditems_co_Click(object sender, EventArgs e)
        {
            _selappenditems_co.Checked = true;
            _seloverwrite_co.Checked = false;
            CompressOutputCheck();
        }

        private void _seloverwrite_co_Click(object sender, EventArgs e)
        {
            _seloverwrite_co.Checked = true;
            _selappenditems_co.Checked = false;
            CompressOutputCheck();
        }

        /// <summary>
        /// Only recomputes enabled states, so that the password box follows the protected checkbox.
        /// </summary>
        private void _makeprotected_co_Click(object sender, EventArgs e)
        {
            CompressOutputCheck();
        }

        private void _btbrowse_co_Click(object sender, EventArgs e)
        {
            using SaveFileDialog fd = new SaveFileDialog();
            fd.Title = "Select archive file name";
            fd.Filter = "Zip files (*.zip)|*.zip|All files (*.*)|*.*";
            // The file name text changes only when the dialog is confirmed with OK.
            if (System.Windows.Forms.DialogResult.OK == fd.ShowDialog())
            {
                _archfilename_co.Text = fd.FileName;
            }
        }
    }
}
