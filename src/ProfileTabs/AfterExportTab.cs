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
		/// Bound by Deploy and null until then, so Apply must not run before Deploy.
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

			// The parameter has the same name as the field, so the field needs the this qualifier.
			this._profile = _profile;

			DeployData();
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

        /// <summary>
        /// On Calendar these three boxes are only disabled. Their checked values are still written
        /// back by ApplyChanges.
        /// </summary>
        public void UpdateForFormat(ExportFormat format)
        {
            chkHeader.Enabled = format != ExportFormat.Calendar;
            ckOLTZ.Enabled = format != ExportFormat.Calendar;
            chkCreated.Enabled = format != ExportFormat.Calendar;
        }

		/// <summary>
		/// Sets the options in the GUI according to the data in the profile.
		/// </summary>
		private void DeployData()
		{

            // Marks a load in progress so change handlers elsewhere can ignore values set here.
            MessageExport.GUI.ProfileForm._isloading = true;

            chkAlarm.Checked = _profile.IsOnAfterExportEach;

            // If reading the stored value throws, the box falls back to checked.
            try { chkHeader.Checked = _profile.KeepExportedMsgAttributes; } catch { chkHeader.Checked = true; }

            tbFooter.Text = _profile.OnAfterExportEachShellCommand;
            chkSetComplete.Checked = _profile.IsOnAfterExportAllRemoveSrcMsg;
            chkSetStartCmd.Checked = _profile.IsOnAfterExportAllAsk;
            chkScheduled.Checked = _profile.IsOnAfterExportEachAsk;
            chkCreated.Checked = _profile.IsOpenDestinationFolder;
            ckOLTZ.Checked = _profile.IsOnAfterExportEachPrint;
            chkUse.Checked = _profile.IsOnAfterExportAll;
            txtDayList.Text = _profile.OnAfterExportAllShellCommand;

            MessageExport.GUI.ProfileForm._isloading = false;
            
        }

		/// <summary>
		/// Stores the changes made to the GUI into the current profile.
		/// </summary>
		private void ApplyChanges()
		{
			_profile.IsOnAfterExportEach = chkAlarm.Checked;
			_profile.OnAfterExportEachShellCommand = tbFooter.Text;
			_profile.KeepExportedMsgAttributes = chkHeader.Checked;
			_profile.IsOnAfterExportAllRemoveSrcMsg = chkSetComplete.Checked;
			_profile.IsOnAfterExportAllAsk = chkSetStartCmd.Checked;
			_profile.IsOnAfterExportEachAsk = chkScheduled.Checked;
			_profile.IsOnAfterExportAll = chkUse.Checked;
			_profile.OnAfterExportAllShellCommand = txtDayList.Text;
			_profile.IsOnAfterExportEachPrint = ckOLTZ.Checked;
			_profile.IsOpenDestinationFolder = chkCreated.Checked;

		}

		private void UpdateGUI()
		{
            // This is a dependency chain. chkScheduled is enabled only when chkSetStartCmd is
            // checked and enabled, and that in turn requires chkSetComplete. Disabling a box keeps
            // its checked state, and Apply still saves it.
            chkSetStartCmd.Enabled = chkSetComplete.Checked;
            chkScheduled.Enabled = chkSetStartCmd.Checked && chkSetStartCmd.Enabled;
            tbFooter.Enabled = chkAlarm.Checked;
            txtDayList.Enabled = chkUse.Checked;

		}

		/// <summary>
		/// Every checkbox handler recomputes the whole enabled state, so the order in which boxes
		/// change does not matter.
		/// </summary>
		private void chkScheduled_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateGUI();
		}

		private void chkAlarm_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateGUI();
		}

		private void chkSetComplete_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateGUI();
		}

		private void chkSetStartCmd_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateGUI();
		}

		private void chkCreated_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateGUI();
		}

		private void chkUse_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateGUI();
		}

		private void chkHeader_CheckedChanged(object sender, System.EventArgs e)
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
			this.txtDayList = new DevExpress.XtraEditors.TextEdit();
			this.chkUse = new DevExpress.XtraEditors.CheckEdit();
			this.tbFooter = new DevExpress.XtraEditors.TextEdit();
			this.chkCreated = new DevExpress.XtraEditors.CheckEdit();
			this.chkAlarm = new DevExpress.XtraEditors.CheckEdit();
			this.chkScheduled = new DevExpress.XtraEditors.CheckEdit();
			this.chkSetComplete = new DevExpress.XtraEditors.CheckEdit();
			this.chkSetStartCmd = new DevExpress.XtraEditors.CheckEdit();
			this.ckOLTZ = new DevExpress.XtraEditors.CheckEdit();
			this.chkHeader = new DevExpress.XtraEditors.CheckEdit();
			this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			((System.ComponentModel.ISupportInitialize)(this.txtDayList.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkUse.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbFooter.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCreated.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAlarm.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkScheduled.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSetComplete.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSetStartCmd.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ckOLTZ.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkHeader.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
			this.groupControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtDayList
			// 
			this.txtDayList.Location = new System.Drawing.Point(45, 158);
			this.txtDayList.Name = "txtDayList";
			this.txtDayList.Size = new System.Drawing.Size(362, 20);
			this.txtDayList.TabIndex = 43;
			// 
			// chkUse
			// 
			this.chkUse.Location = new System.Drawing.Point(26, 133);
			this.chkUse.Name = "chkUse";
			this.chkUse.Properties.Caption = "<|EXPORT|>";
			this.chkUse.Size = new System.Drawing.Size(138, 19);
			this.chkUse.TabIndex = 42;
			this.chkUse.CheckedChanged += new System.EventHandler(this.chkUse_CheckedChanged);
			// 
			// tbFooter
			// 
			this.tbFooter.Location = new System.Drawing.Point(45, 104);
			this.tbFooter.Name = "tbFooter";
			this.tbFooter.Size = new System.Drawing.Size(362, 20);
			this.tbFooter.TabIndex = 41;
			// 
			// chkCreated
			// 
			this.chkCreated.Location = new System.Drawing.Point(26, 108);
			this.chkCreated.Name = "chkCreated";
			this.chkCreated.Properties.Caption = "<|ADD_CREATED_PROPERTY|>";
			this.chkCreated.Size = new System.Drawing.Size(135, 19);
			this.chkCreated.TabIndex = 40;
			this.chkCreated.CheckedChanged += new System.EventHandler(this.chkCreated_CheckedChanged);
			// 
			// chkAlarm
			// 
			this.chkAlarm.Location = new System.Drawing.Point(26, 79);
			this.chkAlarm.Name = "chkAlarm";
			this.chkAlarm.Properties.Caption = "<|EXPORT|>";
			this.chkAlarm.Size = new System.Drawing.Size(138, 19);
			this.chkAlarm.TabIndex = 39;
			this.chkAlarm.CheckedChanged += new System.EventHandler(this.chkAlarm_CheckedChanged);
			// 
			// chkScheduled
			// 
			this.chkScheduled.Location = new System.Drawing.Point(60, 83);
			this.chkScheduled.Name = "chkScheduled";
			this.chkScheduled.Properties.Caption = "<|SCHEDULED|>";
			this.chkScheduled.Size = new System.Drawing.Size(144, 19);
			this.chkScheduled.TabIndex = 45;
			this.chkScheduled.CheckedChanged += new System.EventHandler(this.chkScheduled_CheckedChanged);
			// 
			// chkSetComplete
			// 
			this.chkSetComplete.Location = new System.Drawing.Point(26, 33);
			this.chkSetComplete.Name = "chkSetComplete";
			this.chkSetComplete.Properties.Caption = "<|SET_COMPLETE_CMD|>";
			this.chkSetComplete.Size = new System.Drawing.Size(215, 19);
			this.chkSetComplete.TabIndex = 46;
			this.chkSetComplete.CheckedChanged += new System.EventHandler(this.chkSetComplete_CheckedChanged);
			// 
			// chkSetStartCmd
			// 
			this.chkSetStartCmd.Location = new System.Drawing.Point(43, 58);
			this.chkSetStartCmd.Name = "chkSetStartCmd";
			this.chkSetStartCmd.Properties.Caption = "<|SET_START_CMD|>";
			this.chkSetStartCmd.Size = new System.Drawing.Size(142, 19);
			this.chkSetStartCmd.TabIndex = 47;
			this.chkSetStartCmd.CheckedChanged += new System.EventHandler(this.chkSetStartCmd_CheckedChanged);
			// 
			// ckOLTZ
			// 
			this.ckOLTZ.Location = new System.Drawing.Point(26, 54);
			this.ckOLTZ.Name = "ckOLTZ";
			this.ckOLTZ.Properties.Caption = "<|UTC_DATES|>";
			this.ckOLTZ.Size = new System.Drawing.Size(215, 19);
			this.ckOLTZ.TabIndex = 48;
			// 
			// chkHeader
			// 
			this.chkHeader.Location = new System.Drawing.Point(26, 29);
			this.chkHeader.Name = "chkHeader";
			this.chkHeader.Properties.Caption = "<|OUTLOOK_HEADER_TIMEZONES|>";
			this.chkHeader.Size = new System.Drawing.Size(298, 19);
			this.chkHeader.TabIndex = 51;
			this.chkHeader.CheckedChanged += new System.EventHandler(this.chkHeader_CheckedChanged);
			// 
			// groupControl3
			// 
			this.groupControl3.Controls.Add(this.chkHeader);
			this.groupControl3.Controls.Add(this.ckOLTZ);
			this.groupControl3.Controls.Add(this.chkAlarm);
			this.groupControl3.Controls.Add(this.tbFooter);
			this.groupControl3.Location = new System.Drawing.Point(12, 4);
			this.groupControl3.Name = "groupControl3";
			this.groupControl3.Size = new System.Drawing.Size(466, 174);
			this.groupControl3.TabIndex = 52;
			this.groupControl3.Text = "<|ADDITIONAL_PROPERTIES_TAGS_ETC|>";
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.chkSetComplete);
			this.groupControl1.Controls.Add(this.chkCreated);
			this.groupControl1.Controls.Add(this.chkSetStartCmd);
			this.groupControl1.Controls.Add(this.chkUse);
			this.groupControl1.Controls.Add(this.txtDayList);
			this.groupControl1.Controls.Add(this.chkScheduled);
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
			((System.ComponentModel.ISupportInitialize)(this.txtDayList.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkUse.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbFooter.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCreated.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAlarm.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkScheduled.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSetComplete.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSetStartCmd.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ckOLTZ.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkHeader.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
			this.groupControl3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        private DevExpress.XtraEditors.TextEdit txtDayList;
        private DevExpress.XtraEditors.CheckEdit chkUse;
        private DevExpress.XtraEditors.TextEdit tbFooter;
        private DevExpress.XtraEditors.CheckEdit chkCreated;
        private DevExpress.XtraEditors.CheckEdit chkAlarm;
        private DevExpress.XtraEditors.CheckEdit chkScheduled;
        private DevExpress.XtraEditors.CheckEdit chkSetComplete;
        private DevExpress.XtraEditors.CheckEdit chkSetStartCmd;
        private DevExpress.XtraEditors.CheckEdit ckOLTZ;
        private DevExpress.XtraEditors.CheckEdit chkHeader;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.GroupControl groupControl1;
    }

}
