/*
 * Loads a profile's after-export options into check boxes and text fields, keeps their enabled
 * states consistent, and writes them back on request. The hosting form calls Deploy to copy values
 * in, Apply to copy them out, and UpdateForFormat when the export format changes. Deploy must come
 * before Apply, since the profile reference is null until then. Each CheckedChanged handler reruns
 * UpdateGUI, which sets each dependent control's Enabled state from the check boxes it depends on.
 */
using System;
using System.Windows.Forms;
using MessageCenter;
using MessageCenter.Utils;

namespace ProfileTabs
{
	/// <summary>
	/// Interaction Options for the ProfileForm dialog.
	/// </summary>
	internal class AfterExportTab : System.Windows.Forms.UserControl, MessageExport.GUI.IProfileFormTab
	{
		/// <summary>
		/// Set by Deploy; Apply writes into this same object.
		/// </summary>
		private MessageCenter.ExportProfile _profile;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public AfterExportTab()
		{
			_profile = null;
			InitializeComponent();
		}

		/// <summary>
		/// Called to copy the data from the Profile into the GUI.
		/// </summary>
		/// <param name="_profile"></param>
		public void Deploy(MessageCenter.ExportProfile _profile)
		{

			// The parameter has the field's name, so the this. prefix is what stores it in the
			// field.
			this._profile = _profile;

			DeployData();
            // Runs after DeployData so enabled states match the loaded checks; the CheckedChanged
            // handlers may also run it during DeployData's assignments.
            UpdateGUI();
		}

		public void Prepare()
		{
			PrepareGUI();
		}

		/// <summary>
		/// Called to copy the information from the GUI into the attached Profile.
		/// </summary>
		public void Apply()
		{
			ApplyChanges();
        }


        private void PrepareGUI()
		{

		}

        public void UpdateForFormat(ExportFormat format)
        {
            // Calendar disables these three boxes but leaves their checked state, which Apply
            // still writes back.
            chkKeepMsgAttributes.Enabled = format != ExportFormat.Calendar;
            chkEachPrint.Enabled = format != ExportFormat.Calendar;
            chkOpenDestinationFolder.Enabled = format != ExportFormat.Calendar;
        }

		/// <summary>
		/// Sets the options in the GUI according to the data in the profile.
		/// </summary>
		private void DeployData()
		{

            // Raised for the span of the assignments below and lowered after them; handlers in
            // this class do not read it.
            MessageExport.GUI.ProfileForm._isloading = true;

            chkEachExecShell.Checked = _profile.IsOnAfterExportEach;

            // If reading the property throws, whatever the exception, the box falls back to
            // checked.
            try { chkKeepMsgAttributes.Checked = _profile.KeepExportedMsgAttributes; } catch { chkKeepMsgAttributes.Checked = true; }

            tbEachShellCommand.Text = _profile.OnAfterExportEachShellCommand;
            chkAllRemoveSrcMsg.Checked = _profile.IsOnAfterExportAllRemoveSrcMsg;
            chkAllAsk.Checked = _profile.IsOnAfterExportAllAsk;
            chkEachAsk.Checked = _profile.IsOnAfterExportEachAsk;
            chkOpenDestinationFolder.Checked = _profile.IsOpenDestinationFolder;
            chkEachPrint.Checked = _profile.IsOnAfterExportEachPrint;
            chkAllExecShell.Checked = _profile.IsOnAfterExportAll;
            txtAllShellCommand.Text = _profile.OnAfterExportAllShellCommand;

            MessageExport.GUI.ProfileForm._isloading = false;
            
        }

		/// <summary>
		/// Stores the changes made to the GUI into the current profile.
		/// </summary>
		private void ApplyChanges()
		{
			// Text boxes are written even while disabled, so a command typed earlier survives
			// unchecking its box.
			_profile.IsOnAfterExportEach = chkEachExecShell.Checked;
			_profile.OnAfterExportEachShellCommand = tbEachShellCommand.Text;
			_profile.KeepExportedMsgAttributes = chkKeepMsgAttributes.Checked;
			_profile.IsOnAfterExportAllRemoveSrcMsg = chkAllRemoveSrcMsg.Checked;
			_profile.IsOnAfterExportAllAsk = chkAllAsk.Checked;
			_profile.IsOnAfterExportEachAsk = chkEachAsk.Checked;
			_profile.IsOnAfterExportAll = chkAllExecShell.Checked;
			_profile.OnAfterExportAllShellCommand = txtAllShellCommand.Text;
			_profile.IsOnAfterExportEachPrint = chkEachPrint.Checked;
			_profile.IsOpenDestinationFolder = chkOpenDestinationFolder.Checked;

		}

		private void UpdateGUI()
		{
            // This is a dependency chain. chkEachAsk is enabled only when chkAllAsk is
            // checked and enabled, and that in turn requires chkAllRemoveSrcMsg. Disabling a box keeps
            // its checked state, and Apply still saves it.
            chkAllAsk.Enabled = chkAllRemoveSrcMsg.Checked;
            // Example: chkAllRemoveSrcMsg unchecked with chkAllAsk checked gives chkAllAsk
            // disabled, so chkEachAsk is disabled too; checking chkAllRemoveSrcMsg then enables
            // both.
            chkEachAsk.Enabled = chkAllAsk.Checked && chkAllAsk.Enabled;
            tbEachShellCommand.Enabled = chkEachExecShell.Checked;
            txtAllShellCommand.Enabled = chkAllExecShell.Checked;

		}

		/// <summary>
		/// Each CheckedChanged handler reruns the whole of UpdateGUI rather than updating one
		/// control.
		/// </summary>
		private void chkEachAsk_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateGUI();
		}

		private void chkEachExecShell_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateGUI();
		}

		private void chkAllRemoveSrcMsg_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateGUI();
		}

		private void chkAllAsk_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateGUI();
		}

		private void chkOpenDestinationFolder_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateGUI();
		}

		private void chkAllExecShell_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateGUI();
		}

		private void chkKeepMsgAttributes_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateGUI();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.txtAllShellCommand = new DevExpress.XtraEditors.TextEdit();
			this.chkAllExecShell = new DevExpress.XtraEditors.CheckEdit();
			this.tbEachShellCommand = new DevExpress.XtraEditors.TextEdit();
			this.chkOpenDestinationFolder = new DevExpress.XtraEditors.CheckEdit();
			this.chkEachExecShell = new DevExpress.XtraEditors.CheckEdit();
			this.chkEachAsk = new DevExpress.XtraEditors.CheckEdit();
			this.chkAllRemoveSrcMsg = new DevExpress.XtraEditors.CheckEdit();
			this.chkAllAsk = new DevExpress.XtraEditors.CheckEdit();
			this.chkEachPrint = new DevExpress.XtraEditors.CheckEdit();
			this.chkKeepMsgAttributes = new DevExpress.XtraEditors.CheckEdit();
			this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			((System.ComponentModel.ISupportInitialize)(this.txtAllShellCommand.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAllExecShell.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbEachShellCommand.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkOpenDestinationFolder.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEachExecShell.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEachAsk.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAllRemoveSrcMsg.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAllAsk.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEachPrint.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkKeepMsgAttributes.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
			this.groupControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtAllShellCommand
			// 
			this.txtAllShellCommand.Location = new System.Drawing.Point(45, 158);
			this.txtAllShellCommand.Name = "txtAllShellCommand";
			this.txtAllShellCommand.Size = new System.Drawing.Size(362, 20);
			this.txtAllShellCommand.TabIndex = 43;
			// 
			// chkAllExecShell
			// 
			this.chkAllExecShell.Location = new System.Drawing.Point(26, 133);
			this.chkAllExecShell.Name = "chkAllExecShell";
			this.chkAllExecShell.Properties.Caption = "<|EXPORT|>";
			this.chkAllExecShell.Size = new System.Drawing.Size(138, 19);
			this.chkAllExecShell.TabIndex = 42;
			this.chkAllExecShell.CheckedChanged += new System.EventHandler(this.chkAllExecShell_CheckedChanged);
			// 
			// tbEachShellCommand
			// 
			this.tbEachShellCommand.Location = new System.Drawing.Point(45, 104);
			this.tbEachShellCommand.Name = "tbEachShellCommand";
			this.tbEachShellCommand.Size = new System.Drawing.Size(362, 20);
			this.tbEachShellCommand.TabIndex = 41;
			// 
			// chkOpenDestinationFolder
			// 
			this.chkOpenDestinationFolder.Location = new System.Drawing.Point(26, 108);
			this.chkOpenDestinationFolder.Name = "chkOpenDestinationFolder";
			this.chkOpenDestinationFolder.Properties.Caption = "<|ADD_CREATED_PROPERTY|>";
			this.chkOpenDestinationFolder.Size = new System.Drawing.Size(135, 19);
			this.chkOpenDestinationFolder.TabIndex = 40;
			this.chkOpenDestinationFolder.CheckedChanged += new System.EventHandler(this.chkOpenDestinationFolder_CheckedChanged);
			// 
			// chkEachExecShell
			// 
			this.chkEachExecShell.Location = new System.Drawing.Point(26, 79);
			this.chkEachExecShell.Name = "chkEachExecShell";
			this.chkEachExecShell.Properties.Caption = "<|EXPORT|>";
			this.chkEachExecShell.Size = new System.Drawing.Size(138, 19);
			this.chkEachExecShell.TabIndex = 39;
			this.chkEachExecShell.CheckedChanged += new System.EventHandler(this.chkEachExecShell_CheckedChanged);
			// 
			// chkEachAsk
			// 
			this.chkEachAsk.Location = new System.Drawing.Point(60, 83);
			this.chkEachAsk.Name = "chkEachAsk";
			this.chkEachAsk.Properties.Caption = "<|SCHEDULED|>";
			this.chkEachAsk.Size = new System.Drawing.Size(144, 19);
			this.chkEachAsk.TabIndex = 45;
			this.chkEachAsk.CheckedChanged += new System.EventHandler(this.chkEachAsk_CheckedChanged);
			// 
			// chkAllRemoveSrcMsg
			// 
			this.chkAllRemoveSrcMsg.Location = new System.Drawing.Point(26, 33);
			this.chkAllRemoveSrcMsg.Name = "chkAllRemoveSrcMsg";
			this.chkAllRemoveSrcMsg.Properties.Caption = "<|SET_COMPLETE_CMD|>";
			this.chkAllRemoveSrcMsg.Size = new System.Drawing.Size(215, 19);
			this.chkAllRemoveSrcMsg.TabIndex = 46;
			this.chkAllRemoveSrcMsg.CheckedChanged += new System.EventHandler(this.chkAllRemoveSrcMsg_CheckedChanged);
			// 
			// chkAllAsk
			// 
			this.chkAllAsk.Location = new System.Drawing.Point(43, 58);
			this.chkAllAsk.Name = "chkAllAsk";
			this.chkAllAsk.Properties.Caption = "<|SET_START_CMD|>";
			this.chkAllAsk.Size = new System.Drawing.Size(142, 19);
			this.chkAllAsk.TabIndex = 47;
			this.chkAllAsk.CheckedChanged += new System.EventHandler(this.chkAllAsk_CheckedChanged);
			// 
			// chkEachPrint
			// 
			this.chkEachPrint.Location = new System.Drawing.Point(26, 54);
			this.chkEachPrint.Name = "chkEachPrint";
			this.chkEachPrint.Properties.Caption = "<|UTC_DATES|>";
			this.chkEachPrint.Size = new System.Drawing.Size(215, 19);
			this.chkEachPrint.TabIndex = 48;
			// 
			// chkKeepMsgAttributes
			// 
			this.chkKeepMsgAttributes.Location = new System.Drawing.Point(26, 29);
			this.chkKeepMsgAttributes.Name = "chkKeepMsgAttributes";
			this.chkKeepMsgAttributes.Properties.Caption = "<|OUTLOOK_HEADER_TIMEZONES|>";
			this.chkKeepMsgAttributes.Size = new System.Drawing.Size(298, 19);
			this.chkKeepMsgAttributes.TabIndex = 51;
			this.chkKeepMsgAttributes.CheckedChanged += new System.EventHandler(this.chkKeepMsgAttributes_CheckedChanged);
			// 
			// groupControl3
			// 
			this.groupControl3.Controls.Add(this.chkKeepMsgAttributes);
			this.groupControl3.Controls.Add(this.chkEachPrint);
			this.groupControl3.Controls.Add(this.chkEachExecShell);
			this.groupControl3.Controls.Add(this.tbEachShellCommand);
			this.groupControl3.Location = new System.Drawing.Point(12, 4);
			this.groupControl3.Name = "groupControl3";
			this.groupControl3.Size = new System.Drawing.Size(466, 174);
			this.groupControl3.TabIndex = 52;
			this.groupControl3.Text = "<|ADDITIONAL_PROPERTIES_TAGS_ETC|>";
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.chkAllRemoveSrcMsg);
			this.groupControl1.Controls.Add(this.chkOpenDestinationFolder);
			this.groupControl1.Controls.Add(this.chkAllAsk);
			this.groupControl1.Controls.Add(this.chkAllExecShell);
			this.groupControl1.Controls.Add(this.txtAllShellCommand);
			this.groupControl1.Controls.Add(this.chkEachAsk);
			this.groupControl1.Location = new System.Drawing.Point(12, 149);
			this.groupControl1.Name = "groupControl1";
			this.groupControl1.Size = new System.Drawing.Size(466, 198);
			this.groupControl1.TabIndex = 53;
			this.groupControl1.Text = "<|OUTLOOK_TASK_EQUIV_SETTINGS|>";
			// 
			// AfterExportTab
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupControl1);
			this.Controls.Add(this.groupControl3);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Name = "IcalendarControl";
			this.Size = new System.Drawing.Size(492, 350);
			((System.ComponentModel.ISupportInitialize)(this.txtAllShellCommand.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAllExecShell.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbEachShellCommand.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkOpenDestinationFolder.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEachExecShell.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEachAsk.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAllRemoveSrcMsg.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAllAsk.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEachPrint.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkKeepMsgAttributes.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
			this.groupControl3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// chkEachPrint has no CheckedChanged handler, so toggling it does not rerun UpdateGUI.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit txtAllShellCommand;
        private DevExpress.XtraEditors.CheckEdit chkAllExecShell;
        private DevExpress.XtraEditors.TextEdit tbEachShellCommand;
        private DevExpress.XtraEditors.CheckEdit chkOpenDestinationFolder;
        private DevExpress.XtraEditors.CheckEdit chkEachExecShell;
        private DevExpress.XtraEditors.CheckEdit chkEachAsk;
        private DevExpress.XtraEditors.CheckEdit chkAllRemoveSrcMsg;
        private DevExpress.XtraEditors.CheckEdit chkAllAsk;
        private DevExpress.XtraEditors.CheckEdit chkEachPrint;
        private DevExpress.XtraEditors.CheckEdit chkKeepMsgAttributes;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.GroupControl groupControl1;
    }

}
