/*
 * Provides the tab of the export-profile editor for after-export options: per-item actions (keep
 * message properties, print, run a shell command) and actions after the whole export (remove
 * source messages with confirmation, open the destination folder, run a shell command). Deploy
 * stores the profile, copies its values into the controls and then sets which controls are
 * enabled. Apply writes the control values back to that same profile object. Changing most of the
 * checkboxes reruns AfterExportCheck, so dependent controls follow their parent option.
 */
using System;
using System.Windows.Forms;

namespace MessageExport.GUI
{
    internal partial class ProfileForm_AfterExport : UserControl, IProfileFormTab
    {

        #region Fields (1) 

        private MessageCenter.ExportProfile _prof;
    
        #endregion Fields 

        #region Constructors (1) 

        public ProfileForm_AfterExport()
        {
            InitializeComponent();
        }

        #endregion Constructors 
        
        /// <summary>
        /// Must run before Apply, because _prof stays null until a profile is deployed.
        /// </summary>
        public void Deploy(MessageCenter.ExportProfile _profile)
        {
            this._prof = _profile;     
            AfterExportLoad();
            // CheckedChanged fires only when a value actually changes, so loading may trigger no
            // handler; this final call makes the enabled states match the loaded values in every
            // case.
            AfterExportCheck();
        }

        public void Prepare()
        {
            AfterExportPrepare();
        }
        public void Apply()
        {
            AfterExportSave();
        }

        #region Methods (1)

        // Private Methods (1) 
        private void AfterExportPrepare()
        {


        }
		
        public void UpdateUI(MessageCenter.Utils.ExportFormat format)
		{
			// These three options are turned off only for Calendar. Their checked values
			// are left unchanged.
			_chk_keep_msg_attributes.Enabled =
			_chk_each_print.Enabled =
			_chk_open_dst_folder.Enabled = 
			(format != MessageCenter.Utils.ExportFormat.Calendar);
		}

        private void AfterExportLoad()
        {
            // The shared static flag is raised only while profile values are copied into the
            // controls.
            ProfileForm._isloading = true;
            _chk_each_exec_shell.Checked = _prof.IsOnAfterExportEach;
            try
            {
                // If reading this setting throws, the box defaults to checked and the rest of the
                // load continues.
                _chk_keep_msg_attributes.Checked = _prof.KeepExportedMsgAttributes;
            }
            catch
            {
                _chk_keep_msg_attributes.Checked = true;
            }
            _each_shell_cmd.Text = _prof.OnAfterExportEachShellCommand;
            _chk_all_remove_src_msg.Checked = _prof.IsOnAfterExportAllRemoveSrcMsg;
            _chk_all_ask_before_remove.Checked = _prof.IsOnAfterExportAllAsk;
            _chk_each_ask_before_remove.Checked = _prof.IsOnAfterExportEachAsk;
            _chk_open_dst_folder.Checked = _prof.IsOpenDestinationFolder;
            _chk_each_print.Checked = _prof.IsOnAfterExportEachPrint;
            _chk_all_exec_shell.Checked = _prof.IsOnAfterExportAll;
            _all_shell_cmd.Text = _prof.OnAfterExportAllShellCommand;
            ProfileForm._isloading = false;
        }

        /// <summary>
        /// Reads only Checked and Text, so settings behind disabled controls are still saved with
        /// their current values.
        /// </summary>
        private void AfterExportSave()
        {
            _prof.IsOnAfterExportEach = _chk_each_exec_shell.Checked;
            _prof.OnAfterExportEachShellCommand = _each_shell_cmd.Text;
            _prof.KeepExportedMsgAttributes = _chk_keep_msg_attributes.Checked;
            _prof.IsOnAfterExportAllRemoveSrcMsg = _chk_all_remove_src_msg.Checked;
            _prof.IsOnAfterExportAllAsk = _chk_all_ask_before_remove.Checked;
            _prof.IsOnAfterExportEachAsk = _chk_each_ask_before_remove.Checked;
            _prof.IsOnAfterExportAll = _chk_all_exec_shell.Checked;
            _prof.OnAfterExportAllShellCommand = _all_shell_cmd.Text;
            _prof.IsOnAfterExportEachPrint = _chk_each_print.Checked;
            _prof.IsOpenDestinationFolder = _chk_open_dst_folder.Checked;
        }


        /// <summary>
        /// Order matters, because the second line reads the Enabled value set by the first. For
        /// example, with remove unchecked and ask checked, ask-before-remove is disabled, so
        /// per-message ask is disabled too. Checked values are never cleared here.
        /// </summary>
        private void AfterExportCheck()
        {
            _chk_all_ask_before_remove.Enabled = _chk_all_remove_src_msg.Checked;
            _chk_each_ask_before_remove.Enabled = _chk_all_ask_before_remove.Checked && _chk_all_ask_before_remove.Enabled;
            _each_shell_cmd.Enabled = _chk_each_exec_shell.Checked;
            _all_shell_cmd.Enabled = _chk_all_exec_shell.Checked;
        }
        #endregion Methods 

        private void _chk_each_remove_src_msg_CheckedChanged(object sender, EventArgs e)
        {
            AfterExportCheck();
        }

        private void _chk_each_ask_before_remove_CheckedChanged(object sender, EventArgs e)
        {
            AfterExportCheck();
        }

        private void _chk_each_exec_shell_CheckedChanged(object sender, EventArgs e)
        {
            AfterExportCheck();
        }

        private void _chk_all_remove_src_msg_CheckedChanged(object sender, EventArgs e)
        {
            AfterExportCheck();
        }

        private void _chk_all_ask_before_remove_CheckedChanged(object sender, EventArgs e)
        {
            AfterExportCheck();
        }

        private void _chk_open_dst_folder_CheckedChanged(object sender, EventArgs e)
        {
            AfterExportCheck();
        }

        private void _chk_all_exec_shell_CheckedChanged(object sender, EventArgs e)
        {
            AfterExportCheck();
        }

        private void _chk_keep_msg_attributes_CheckedChanged(object sender, EventArgs e)
        {
            AfterExportCheck();
        }
    }
}
