namespace ProfileTabs
{
    using App.Strings;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using Zaltenor.Forms;
    using Zaltenor.Toys;
    using MessageCenter;
    using MessageCenter.Utils;
    using MessageExport.Forms;
    using MessageExport.GUI;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    internal class ExportProfileTab : UserControl, IProfileFormTab
    {
        private UpdateTabsDelegate _updateTabs;
        public UpdateTabsDelegate GetUpdateTabsHandler()
        {
            return this._updateTabs;
        }

        public void SetUpdateTabsHandler(UpdateTabsDelegate handler)
        {
            this._updateTabs = handler;
        }

        public ExportProfileTab()
        {
            this.InitializeComponent();
        }

        public void Deploy(MessageCenter.ExportProfile _profile)
        {
            this._profile = _profile;
            this._format = this._profile.ExportFormat;
            this.ProfileToForm();
            this.OptionEnabled();
        }

        public void Prepare()
        {
            this.UpdateFormatCombo();
        }

        public void Apply()
        {
            this.FormToProfile();
        }

        public void CommitFormat()
        {
            this._profile.ExportFormat = this._format;
        }

        private void UpdateFormatCombo()
        {
            this.cbFormat.Properties.Items.Clear();
            this.cbFormat.Properties.Items.AddRange(EnumHelper.ToDescriptionList(typeof(MessageCenter.Utils.ExportFormat)).ToArray());
            this.cbExpTarget.Properties.Items.Clear();
            this.cbExpTarget.Properties.Items.AddRange(EnumHelper.ToDescriptionList(typeof(MessageCenter.Utils.ExportTarget)).ToArray());
            this.cbExpAttachments.Properties.Items.Clear();
            this.cbExpAttachments.Properties.Items.AddRange(EnumHelper.ToDescriptionList(typeof(MessageCenter.Utils.ExportAttachmentsMode)).ToArray());
            this.cbExistedFiles.Properties.Items.Clear();
            this.cbExistedFiles.Properties.Items.AddRange(EnumHelper.ToDescriptionList(typeof(MessageCenter.Utils.ActionForExistedFiles)).ToArray());
            ExportHandlerRegistry.AddSharePointStateHandler(new ExportToSharePointHandler(this.Instance_UpdateExportToSharePointState));
        }

        private void Instance_UpdateExportToSharePointState(bool sharePointEnabled)
        {
            this.cbExistedFiles.Enabled = !sharePointEnabled;
            this.lbExistedFiles.Enabled = !sharePointEnabled;
            this._disableChangeActionForExistingFilesValue = sharePointEnabled;
            this.OptionEnabled();
        }

        private void ProfileToForm()
        {
            MessageExport.GUI.ProfileForm._isloading = true;
            this.FormatAttachmentComboBox(this._profile.ExportFormat);
            this.edName.Text = this._profile.Name;
            this.cbExpTarget.SelectedItem = EnumHelper.GetDescription(this._profile.ExportTarget);
            this.cbFormat.SelectedItem = EnumHelper.GetDescription(this._profile.ExportFormat);
            this.cbExpAttachments.SelectedItem = EnumHelper.GetDescription(this._profile.ExportAttachments);
            this.cbExistedFiles.SelectedItem = EnumHelper.GetDescription(this._profile.ActionForExistingFiles);
            this.chDisplayDialog.Checked = this._profile.DisplayDialogBeforeExport;
            this.chIsQuickExport.Checked = this._profile.IsForQuickExport;
            this.chEnableHistory.Checked = this._profile.TurnOnHistory;
            this.chMarkAsExported.Checked = this._profile.MarkExported;
            this.chIncludeMailHeader.Checked = this._profile.IncludeMailHeader;
            this.chRemoveLinks.Checked = this._profile.RemoveLinks;
            try
            {
                if (this.mFolderItemCache == null)
                {
                    this.mFolderItemCache = new List<MessageCenter.FolderItem>();
                }
                this.mFolderItemCache.Clear();
                if (this._profile.PredefinedFolders != null && this._profile.PredefinedFolders.Count > 0)
                {
                    this.mFolderItemCache.AddRange(this._profile.PredefinedFolders);
                }
                this.teFolders.Text = this.FormatFolders(this.mFolderItemCache);
            }
            catch
            {
                this.mFolderItemCache = null;
                this.teFolders.Text = "";
            }
            MessageExport.GUI.ProfileForm._isloading = false;
        }

        private string FormatFolders(List<MessageCenter.FolderItem> folders)
        {
            if (folders == null || folders.Count <= 0)
            {
                return string.Empty;
            }
            StringBuilder stringBuilder = new StringBuilder();
            foreach (MessageCenter.FolderItem folder in folders)
            {
                stringBuilder.Append(folder.Name.ToString());
                stringBuilder.Append(" | ");
            }
            return stringBuilder.ToString();
        }

        private void FormToProfile()
        {
            if (this.edName.Text == "")
                this._profile.Name = StringTable.DecodedString458();
            else if (this.edName.Text.Length > 127)
                this._profile.Name = this.edName.Text.Substring(0, 127);
            else
                this._profile.Name = this.edName.Text;
            this._profile.ExportTarget = (MessageCenter.Utils.ExportTarget)EnumHelper.ParseDescription(typeof(MessageCenter.Utils.ExportTarget), this.cbExpTarget.SelectedItem.ToString());
            this._profile.ExportFormat = (MessageCenter.Utils.ExportFormat)EnumHelper.ParseDescription(typeof(MessageCenter.Utils.ExportFormat), this.cbFormat.SelectedItem.ToString());
            this._profile.ExportAttachments = (MessageCenter.Utils.ExportAttachmentsMode)EnumHelper.ParseDescription(typeof(MessageCenter.Utils.ExportAttachmentsMode), this.cbExpAttachments.SelectedItem.ToString());
            this._profile.ActionForExistingFiles = (MessageCenter.Utils.ActionForExistedFiles)EnumHelper.ParseDescription(typeof(MessageCenter.Utils.ActionForExistedFiles), this.cbExistedFiles.SelectedItem.ToString());
            this._profile.DisplayDialogBeforeExport = this.chDisplayDialog.Checked;
            this._profile.IsForQuickExport = this.chIsQuickExport.Checked;
            this._profile.TurnOnHistory = this.chEnableHistory.Checked;
            this._profile.MarkExported = this.chMarkAsExported.Checked;
            this._profile.IncludeMailHeader = this.chIncludeMailHeader.Checked;
            this._profile.RemoveLinks = this.chRemoveLinks.Checked;
            if (this.mFolderItemCache != null)
            {
                this._profile.PredefinedFolders = new List<MessageCenter.FolderItem>();
                this._profile.PredefinedFolders.AddRange(this.mFolderItemCache);
            }
        }

        private void FormatAttachmentComboBox(MessageCenter.Utils.ExportFormat format)
        {
            if (format == MessageCenter.Utils.ExportFormat.HTML || format == MessageCenter.Utils.ExportFormat.RTF)
            {
                string description = EnumHelper.GetDescription(MessageCenter.Utils.ExportAttachmentsMode.SaveOrigMSGFiles);
                if (this.cbExpAttachments.Properties.Items.IndexOf(description) == -1)
                {
                    this.cbExpAttachments.Properties.Items.Add(description);
                }
                description = EnumHelper.GetDescription(MessageCenter.Utils.ExportAttachmentsMode.SaveOrigAndExportedFiles);
                if (this.cbExpAttachments.Properties.Items.IndexOf(description) == -1)
                {
                    this.cbExpAttachments.Properties.Items.Add(description);
                    return;
                }
            }
            else
            {
                string description = EnumHelper.GetDescription(MessageCenter.Utils.ExportAttachmentsMode.SaveOrigMSGFiles);
                int num = this.cbExpAttachments.Properties.Items.IndexOf(description);
                if (num >= 0)
                {
                    if (this.cbExpAttachments.SelectedIndex == num)
                    {
                        this.cbExpAttachments.SelectedIndex = 0;
                    }
                    this.cbExpAttachments.Properties.Items.RemoveAt(num);
                }
                description = EnumHelper.GetDescription(MessageCenter.Utils.ExportAttachmentsMode.SaveOrigAndExportedFiles);
                num = this.cbExpAttachments.Properties.Items.IndexOf(description);
                if (num >= 0)
                {
                    if (this.cbExpAttachments.SelectedIndex == num)
                    {
                        this.cbExpAttachments.SelectedIndex = 0;
                    }
                    this.cbExpAttachments.Properties.Items.RemoveAt(num);
                }
            }
        }

        private void FormatAttachmentOptions(MessageCenter.Utils.ExportFormat format)
        {
            if (format == MessageCenter.Utils.ExportFormat.HTML || format == MessageCenter.Utils.ExportFormat.RTF || format == MessageCenter.Utils.ExportFormat.XML || format == MessageCenter.Utils.ExportFormat.XPS || format == MessageCenter.Utils.ExportFormat.Text)
            {
                this.btProperties.Enabled = true;
            }
            else
            {
                this.btProperties.Enabled = false;
            }
            this._profile.ExportFormat = format;
        }

        private void DisableFooterCheckedBox(MessageCenter.Utils.ExportFormat format)
        {
            if (format == MessageCenter.Utils.ExportFormat.XML)
            {
                this.chIncludeMailHeader.Visible = false;
                this.chIncludeMailHeader.Checked = false;
            }
            else
            {
                this.chIncludeMailHeader.Visible = true;
            }
            this._profile.ExportFormat = format;
        }

        private void OptionEnabled()
        {
            if (MessageExport.GUI.ProfileForm._isloading)
            {
                return;
            }
            this.btEraseHistory.Enabled = this.chEnableHistory.Checked;
            MessageCenter.Utils.ExportTarget lExportTarget = (MessageCenter.Utils.ExportTarget)EnumHelper.ParseDescription(typeof(MessageCenter.Utils.ExportTarget), this.cbExpTarget.SelectedItem.ToString());
            bool enabled = lExportTarget == MessageCenter.Utils.ExportTarget.Mailbox;
            this.teFolders.Enabled = enabled;
            this.btFolderSelect.Enabled = enabled;
            this.btAdditionalFolder.Enabled = enabled;
            MessageCenter.Utils.ExportFormat lFormat = (MessageCenter.Utils.ExportFormat)EnumHelper.ParseDescription(typeof(MessageCenter.Utils.ExportFormat), this.cbFormat.SelectedItem.ToString());
            if (!this._disableChangeActionForExistingFilesValue)
            {
                if (lFormat == MessageCenter.Utils.ExportFormat.XPS)
                {
                    this.cbExistedFiles.Enabled = false;
                }
                else
                {
                    this.cbExistedFiles.Enabled = true;
                }
            }
            bool attachmentsSelectable = !MessageCenter.ExportProfileHelper.CanStoreAttachmentsInFormat((MessageCenter.Utils.ExportFormat)EnumHelper.ParseDescription(typeof(MessageCenter.Utils.ExportFormat), this.cbFormat.SelectedItem.ToString()));
            this.cbExpAttachments.Enabled = attachmentsSelectable;
            if (attachmentsSelectable)
            {
                ExportAttachmentsMode expAttachMode = ExportAttachmentsMode.NoAttachments;
                try
                {
                    if (this.cbExpAttachments.SelectedItem != null)
                    {
                        expAttachMode = (ExportAttachmentsMode)EnumHelper.ParseDescription(typeof(ExportAttachmentsMode), this.cbExpAttachments.SelectedItem.ToString());
                    }
                }
                catch
                {
                }
                this.btAttExtProps.Enabled = (expAttachMode != ExportAttachmentsMode.NoAttachments);
            }
            else
            {
                this.btAttExtProps.Enabled = false;
            }
            this.FormatAttachmentOptions(lFormat);
        }

        private void chEnableHistory_CheckedChanged(object sender, EventArgs e)
        {
            this.OptionEnabled();
        }

        private void chMarkAsExported_CheckedChanged(object sender, EventArgs e)
        {
            this.OptionEnabled();
        }

        private void chDisplayDialog_CheckedChanged(object sender, EventArgs e)
        {
            this.OptionEnabled();
        }

        private void chIsQuickExport_CheckedChanged(object sender, EventArgs e)
        {
            this.OptionEnabled();
        }

        private void cbExpTarget_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._settingTargetInCode)
            {
                return;
            }
            this.OptionEnabled();
            if (!MessageExport.GUI.ProfileForm._isloading && (MessageCenter.Utils.ExportTarget)EnumHelper.ParseDescription(typeof(MessageCenter.Utils.ExportTarget), this.cbExpTarget.SelectedItem.ToString()) == MessageCenter.Utils.ExportTarget.Mailbox && (this.mFolderItemCache == null || this.mFolderItemCache.Count <= 0))
            {
                this.btFolderSelect_Click(this, new EventArgs());
            }
        }

        public void OnScheduleEnableChanged(Zaltenor.Forms.INotifiedControl control, bool enabled)
        {
            if (!enabled)
            {
                return;
            }
            using (MessageCenter.Utils.Log log = new MessageCenter.Utils.Log(StringTable.DecodedString559()))
            {
                MessageCenter.Utils.ExportTarget lOldExpTarget = (MessageCenter.Utils.ExportTarget)EnumHelper.ParseDescription(typeof(MessageCenter.Utils.ExportTarget), this.cbExpTarget.SelectedItem.ToString());
                if (lOldExpTarget != MessageCenter.Utils.ExportTarget.Mailbox)
                {
                    this._settingTargetInCode = true;
                    this.cbExpTarget.SelectedItem = EnumHelper.GetDescription(MessageCenter.Utils.ExportTarget.Mailbox);
                    this._settingTargetInCode = false;
                }
                if (this.mFolderItemCache == null)
                {
                    log.Info(StringTable.DecodedString560());
                }
                else
                {
                    log.Info(string.Format(StringTable.DecodedString561(), this.mFolderItemCache.Count));
                }
                if (this.mFolderItemCache != null && this.mFolderItemCache.Count > 0)
                {
                    return;
                }
                this.btFolderSelect_Click(this, new EventArgs());
                if (this.mFolderItemCache != null && this.mFolderItemCache.Count > 0)
                {
                    return;
                }

                this._settingTargetInCode = true;
                this.cbExpTarget.SelectedItem = EnumHelper.GetDescription(lOldExpTarget);
                this._settingTargetInCode = false;
                control.RejectChanges();
            }
        }

        private void cbFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OptionEnabled();
            MessageCenter.Utils.ExportFormat lFormat = (MessageCenter.Utils.ExportFormat)EnumHelper.ParseDescription(typeof(MessageCenter.Utils.ExportFormat), this.cbFormat.SelectedItem.ToString());
            this.FormatAttachmentComboBox(lFormat);
            this.FormatAttachmentOptions(lFormat);
            this.DisableFooterCheckedBox(lFormat);
            if (this.GetUpdateTabsHandler() != null)
            {
                this.GetUpdateTabsHandler()(lFormat);
            }
        }

        private void cbExpAttachments_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OptionEnabled();
        }

        private void cbExistedFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OptionEnabled();
        }

        private void btEraseHistory_Click(object sender, EventArgs e)
        {
            try
            {
                this._profile.ExportHistory.Clear();
            }
            catch
            {
                XtraMessageBox.Show(StringTable.DecodedString562());
            }
        }

        private void btFolderSelect_Click(object sender, EventArgs e)
        {
            List<MessageCenter.FolderItem> lFolders = Session.Instance.PickFolders(this.mFolderItemCache, this.Handle);
            if (lFolders != null)
            {
                this.mFolderItemCache = lFolders;
                this.teFolders.Text = this.FormatFolders(this.mFolderItemCache);
            }
        }

        private void btAttExtProps_Click(object sender, EventArgs e)
        {
            new AttachmentsExtraForm
            {
                Profile = this._profile,
                StartPosition = FormStartPosition.CenterParent
            }.ShowDialog(this);
        }

        private DialogResult ShowControlForm(UserControl formContent, string caption)
        {
            using Zaltenor.Forms.ControlContainerForm controlContainerForm = new Zaltenor.Forms.ControlContainerForm(formContent);
            controlContainerForm.StartPosition = FormStartPosition.CenterParent;
            formContent.Text = caption;
            controlContainerForm.Text = caption;
            return controlContainerForm.ShowDialog(this);
        }

        private void bShowPropEditor(object sender, EventArgs e)
        {
            Zaltenor.Forms.PropertyEditor2 lElementEditor = new Zaltenor.Forms.PropertyEditor2();
            lElementEditor.PropertyStorage = this._profile.FormatProperties;
            this.ShowControlForm(lElementEditor, StringTable.DecodedString563());
        }

        private void btnEditSchedule_Click(object sender, EventArgs e)
        {
            ScheduleEditor lElementEditor = new ScheduleEditor();
            lElementEditor.Data._enabled = this._profile.SchedulerEnabled;
            lElementEditor.Data._firstExe = this._profile.SchedulerFirstExe;
            lElementEditor.Data._repeat = this._profile.SchedulerRepeat;
            lElementEditor.Data._hours = this._profile.SchedulerHours;
            lElementEditor.Data._minutes = this._profile.SchedulerMinutes;
            lElementEditor.Data._seconds = this._profile.SchedulerSeconds;
            lElementEditor.Data._lastExeEnabled = this._profile.SchedulerLastExeEnabled;
            lElementEditor.Data._lastExe = this._profile.SchedulerLastExe;
            if (this.ShowControlForm(lElementEditor, StringTable.DecodedString564()) == DialogResult.OK)
            {
                this._profile.SchedulerEnabled = lElementEditor.Data._enabled;
                this._profile.SchedulerFirstExe = lElementEditor.Data._firstExe;
                this._profile.SchedulerRepeat = lElementEditor.Data._repeat;
                this._profile.SchedulerHours = lElementEditor.Data._hours;
                this._profile.SchedulerMinutes = lElementEditor.Data._minutes;
                this._profile.SchedulerSeconds = lElementEditor.Data._seconds;
                this._profile.SchedulerLastExeEnabled = lElementEditor.Data._lastExeEnabled;
                this._profile.SchedulerLastExe = lElementEditor.Data._lastExe;
                MessageExport.GUI.Context.Instance.Profiles.NotifyThatSchedulerChanged(this._profile);
            }
        }

        private void chIncludeMailHeader_CheckedChanged(object sender, EventArgs e)
        {
            this.OptionEnabled();
        }

        private void chRemoveLinks_CheckedChanged(object sender, EventArgs e)
        {
            this.OptionEnabled();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private MessageCenter.ExportProfile _profile;

        private List<MessageCenter.FolderItem> mFolderItemCache;

        private bool _disableChangeActionForExistingFilesValue;

        private bool _settingTargetInCode;

        private MessageCenter.Utils.ExportFormat _format = MessageCenter.Utils.ExportFormat.Text;

        private IContainer components;

        private Label lbExistedFiles;

        private ComboBoxEdit cbExistedFiles;

        private Label lbExpAttachment;

        private ComboBoxEdit cbExpAttachments;

        private ComboBoxEdit cbFormat;

        private Label lbFormat;

        private Label lbExpTarget;

        private ComboBoxEdit cbExpTarget;

        private SimpleButton btEraseHistory;

        private CheckEdit chEnableHistory;

        private CheckEdit chIsQuickExport;

        private CheckEdit chDisplayDialog;

        private TextEdit edName;

        private Label lbName;

        private CheckEdit chMarkAsExported;

        private GroupControl gbOptions;

        private GroupControl gbQuickExport;

        private TextEdit teFolders;

        private SimpleButton btFolderSelect;

        private SimpleButton btProperties;

        private SimpleButton btAdditionalFolder;

        private SimpleButton btAttExtProps;

        private LabelControl lbFolders;

        private CheckBox chIncludeMailHeader;

        private CheckBox chRemoveLinks;

        private void InitializeComponent()
        {
            this.lbExistedFiles = new Label();
            this.cbExistedFiles = new ComboBoxEdit();
            this.lbExpAttachment = new Label();
            this.cbExpAttachments = new ComboBoxEdit();
            this.cbFormat = new ComboBoxEdit();
            this.lbFormat = new Label();
            this.lbExpTarget = new Label();
            this.cbExpTarget = new ComboBoxEdit();
            this.btEraseHistory = new SimpleButton();
            this.chEnableHistory = new CheckEdit();
            this.chIsQuickExport = new CheckEdit();
            this.chDisplayDialog = new CheckEdit();
            this.edName = new TextEdit();
            this.lbName = new Label();
            this.chMarkAsExported = new CheckEdit();
            this.gbOptions = new GroupControl();
            this.chIncludeMailHeader = new CheckBox();
            this.lbFolders = new LabelControl();
            this.btAdditionalFolder = new SimpleButton();
            this.btProperties = new SimpleButton();
            this.btAttExtProps = new SimpleButton();
            this.btFolderSelect = new SimpleButton();
            this.teFolders = new TextEdit();
            this.gbQuickExport = new GroupControl();
            this.chRemoveLinks = new CheckBox();
            this.cbExistedFiles.Properties.BeginInit();
            this.cbExpAttachments.Properties.BeginInit();
            this.cbFormat.Properties.BeginInit();
            this.cbExpTarget.Properties.BeginInit();
            this.chEnableHistory.Properties.BeginInit();
            this.chIsQuickExport.Properties.BeginInit();
            this.chDisplayDialog.Properties.BeginInit();
            this.edName.Properties.BeginInit();
            this.chMarkAsExported.Properties.BeginInit();
            this.gbOptions.BeginInit();
            this.gbOptions.SuspendLayout();
            this.teFolders.Properties.BeginInit();
            this.gbQuickExport.BeginInit();
            this.gbQuickExport.SuspendLayout();
            base.SuspendLayout();
            this.lbExistedFiles.AutoSize = true;
            this.lbExistedFiles.Location = new Point(68, 167);
            this.lbExistedFiles.Margin = new Padding(4, 0, 4, 0);
            this.lbExistedFiles.Name = "lbExistedFiles";
            this.lbExistedFiles.Size = new Size(136, 16);
            this.lbExistedFiles.TabIndex = 34;
            this.lbExistedFiles.Text = "If the output file exists";
            this.cbExistedFiles.Location = new Point(237, 164);
            this.cbExistedFiles.Margin = new Padding(4);
            this.cbExistedFiles.Name = "cbExistedFiles";
            this.cbExistedFiles.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton(ButtonPredefines.Combo)
			});
            this.cbExistedFiles.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            this.cbExistedFiles.Size = new Size(315, 22);
            this.cbExistedFiles.TabIndex = 33;
            this.cbExistedFiles.SelectedIndexChanged += new EventHandler(this.cbExistedFiles_SelectedIndexChanged);
            this.lbExpAttachment.AutoSize = true;
            this.lbExpAttachment.Location = new Point(88, 135);
            this.lbExpAttachment.Margin = new Padding(4, 0, 4, 0);
            this.lbExpAttachment.Name = "lbExpAttachment";
            this.lbExpAttachment.Size = new Size(117, 16);
            this.lbExpAttachment.TabIndex = 32;
            this.lbExpAttachment.Text = "Export attachments";
            this.cbExpAttachments.Location = new Point(237, 130);
            this.cbExpAttachments.Margin = new Padding(4);
            this.cbExpAttachments.Name = "cbExpAttachments";
            this.cbExpAttachments.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton(ButtonPredefines.Combo)
			});
            this.cbExpAttachments.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            this.cbExpAttachments.Size = new Size(315, 22);
            this.cbExpAttachments.TabIndex = 31;
            this.cbExpAttachments.SelectedIndexChanged += new EventHandler(this.cbExpAttachments_SelectedIndexChanged);
            this.cbFormat.Location = new Point(237, 97);
            this.cbFormat.Margin = new Padding(4);
            this.cbFormat.Name = "cbFormat";
            this.cbFormat.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton(ButtonPredefines.Combo)
			});
            this.cbFormat.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            this.cbFormat.Size = new Size(315, 22);
            this.cbFormat.TabIndex = 29;
            this.cbFormat.SelectedIndexChanged += new EventHandler(this.cbFormat_SelectedIndexChanged);
            this.lbFormat.AutoSize = true;
            this.lbFormat.Location = new Point(127, 103);
            this.lbFormat.Margin = new Padding(4, 0, 4, 0);
            this.lbFormat.Name = "lbFormat";
            this.lbFormat.Size = new Size(85, 16);
            this.lbFormat.TabIndex = 28;
            this.lbFormat.Text = "Export format";
            this.lbExpTarget.AutoSize = true;
            this.lbExpTarget.Location = new Point(137, 34);
            this.lbExpTarget.Margin = new Padding(4, 0, 4, 0);
            this.lbExpTarget.Name = "lbExpTarget";
            this.lbExpTarget.Size = new Size(74, 16);
            this.lbExpTarget.TabIndex = 26;
            this.lbExpTarget.Text = "Export target";
            this.cbExpTarget.Location = new Point(237, 31);
            this.cbExpTarget.Margin = new Padding(4);
            this.cbExpTarget.Name = "cbExpTarget";
            this.cbExpTarget.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton(ButtonPredefines.Combo)
			});
            this.cbExpTarget.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            this.cbExpTarget.Size = new Size(315, 22);
            this.cbExpTarget.TabIndex = 25;
            this.cbExpTarget.SelectedIndexChanged += new EventHandler(this.cbExpTarget_SelectedIndexChanged);
            this.btEraseHistory.Location = new Point(455, 62);
            this.btEraseHistory.Margin = new Padding(4);
            this.btEraseHistory.Name = "btEraseHistory";
            this.btEraseHistory.Size = new Size(128, 28);
            this.btEraseHistory.TabIndex = 24;
            this.btEraseHistory.Text = "Forget history";
            this.btEraseHistory.Click += new EventHandler(this.btEraseHistory_Click);
            this.chEnableHistory.Location = new Point(16, 31);
            this.chEnableHistory.Margin = new Padding(4);
            this.chEnableHistory.Name = "chEnableHistory";
            this.chEnableHistory.Properties.Caption = "Remember exported items";
            this.chEnableHistory.Size = new Size(596, 24);
            this.chEnableHistory.TabIndex = 23;
            this.chEnableHistory.CheckedChanged += new EventHandler(this.chEnableHistory_CheckedChanged);
            this.chIsQuickExport.Location = new Point(251, 84);
            this.chIsQuickExport.Margin = new Padding(4);
            this.chIsQuickExport.Name = "chIsQuickExport";
            this.chIsQuickExport.Properties.Caption = "Quick export item";
            this.chIsQuickExport.Size = new Size(216, 24);
            this.chIsQuickExport.TabIndex = 22;
            this.chIsQuickExport.CheckedChanged += new EventHandler(this.chIsQuickExport_CheckedChanged);
            this.chDisplayDialog.Location = new Point(251, 53);
            this.chDisplayDialog.Margin = new Padding(4);
            this.chDisplayDialog.Name = "chDisplayDialog";
            this.chDisplayDialog.Properties.Caption = "Display export dialog box before export";
            this.chDisplayDialog.Size = new Size(344, 24);
            this.chDisplayDialog.TabIndex = 21;
            this.chDisplayDialog.CheckedChanged += new EventHandler(this.chDisplayDialog_CheckedChanged);
            this.edName.Location = new Point(253, 18);
            this.edName.Margin = new Padding(4);
            this.edName.Name = "edName";
            this.edName.Size = new Size(315, 22);
            this.edName.TabIndex = 20;
            this.lbName.AutoSize = true;
            this.lbName.Location = new Point(145, 22);
            this.lbName.Margin = new Padding(4, 0, 4, 0);
            this.lbName.Name = "lbName";
            this.lbName.Size = new Size(82, 16);
            this.lbName.TabIndex = 19;
            this.lbName.Text = "Configuration";
            this.chMarkAsExported.Location = new Point(16, 64);
            this.chMarkAsExported.Margin = new Padding(4);
            this.chMarkAsExported.Name = "chMarkAsExported";
            this.chMarkAsExported.Properties.Caption = "Use Marked as Exported flag";
            this.chMarkAsExported.Size = new Size(431, 24);
            this.chMarkAsExported.TabIndex = 39;
            this.chMarkAsExported.CheckedChanged += new EventHandler(this.chMarkAsExported_CheckedChanged);
            this.gbOptions.Controls.Add(this.chRemoveLinks);
            this.gbOptions.Controls.Add(this.chIncludeMailHeader);
            this.gbOptions.Controls.Add(this.lbFolders);
            this.gbOptions.Controls.Add(this.btAdditionalFolder);
            this.gbOptions.Controls.Add(this.btProperties);
            this.gbOptions.Controls.Add(this.btAttExtProps);
            this.gbOptions.Controls.Add(this.btFolderSelect);
            this.gbOptions.Controls.Add(this.teFolders);
            this.gbOptions.Controls.Add(this.cbExpTarget);
            this.gbOptions.Controls.Add(this.lbExpTarget);
            this.gbOptions.Controls.Add(this.lbFormat);
            this.gbOptions.Controls.Add(this.cbFormat);
            this.gbOptions.Controls.Add(this.lbExistedFiles);
            this.gbOptions.Controls.Add(this.cbExistedFiles);
            this.gbOptions.Controls.Add(this.cbExpAttachments);
            this.gbOptions.Controls.Add(this.lbExpAttachment);
            this.gbOptions.Location = new Point(16, 116);
            this.gbOptions.Margin = new Padding(4);
            this.gbOptions.Name = "gbOptions";
            this.gbOptions.Size = new Size(621, 222);
            this.gbOptions.TabIndex = 40;
            this.gbOptions.Text = "Export options";
            this.chIncludeMailHeader.AutoSize = true;
            this.chIncludeMailHeader.Location = new Point(237, 196);
            this.chIncludeMailHeader.Margin = new Padding(4);
            this.chIncludeMailHeader.Name = "chIncludeMailHeader";
            this.chIncludeMailHeader.Size = new Size(142, 20);
            this.chIncludeMailHeader.TabIndex = 44;
            this.chIncludeMailHeader.Text = "Include email header";
            this.chIncludeMailHeader.UseVisualStyleBackColor = true;
            this.chIncludeMailHeader.CheckedChanged += new EventHandler(this.chIncludeMailHeader_CheckedChanged);
            this.lbFolders.Location = new Point(132, 69);
            this.lbFolders.Margin = new Padding(4);
            this.lbFolders.Name = "lbFolders";
            this.lbFolders.Size = new Size(80, 16);
            this.lbFolders.TabIndex = 43;
            this.lbFolders.Text = "For mailbox";
            this.btAdditionalFolder.ImageOptions.Image = Resources.GetAdditionalFolderImage();
            this.btAdditionalFolder.Location = new Point(560, 31);
            this.btAdditionalFolder.Margin = new Padding(4);
            this.btAdditionalFolder.Name = "btAdditionalFolder";
            this.btAdditionalFolder.Size = new Size(35, 26);
            this.btAdditionalFolder.TabIndex = 42;
            this.btAdditionalFolder.Text = "...";
            this.btAdditionalFolder.ToolTip = "Select additional export folder";
            this.btAdditionalFolder.Visible = false;
            this.btAdditionalFolder.Click += new EventHandler(this.btnEditSchedule_Click);
            this.btProperties.ImageOptions.Image = Resources.GetPropertiesImage();
            this.btProperties.Location = new Point(560, 97);
            this.btProperties.Margin = new Padding(4);
            this.btProperties.Name = "btProperties";
            this.btProperties.Size = new Size(35, 26);
            this.btProperties.TabIndex = 41;
            this.btProperties.Text = "...";
            this.btProperties.ToolTip = "Configure export formats";
            this.btProperties.Click += new EventHandler(this.bShowPropEditor);
            this.btAttExtProps.Location = new Point(560, 129);
            this.btAttExtProps.Margin = new Padding(4);
            this.btAttExtProps.Name = "btAttExtProps";
            this.btAttExtProps.Size = new Size(35, 26);
            this.btAttExtProps.TabIndex = 41;
            this.btAttExtProps.Text = "...";
            this.btAttExtProps.Click += new EventHandler(this.btAttExtProps_Click);
            this.btFolderSelect.Location = new Point(560, 64);
            this.btFolderSelect.Margin = new Padding(4);
            this.btFolderSelect.Name = "btFolderSelect";
            this.btFolderSelect.Size = new Size(35, 26);
            this.btFolderSelect.TabIndex = 40;
            this.btFolderSelect.Text = "...";
            this.btFolderSelect.ToolTip = "Select export folder";
            this.btFolderSelect.Click += new EventHandler(this.btFolderSelect_Click);
            this.teFolders.Location = new Point(237, 65);
            this.teFolders.Margin = new Padding(4);
            this.teFolders.Name = "teFolders";
            this.teFolders.Properties.ReadOnly = true;
            this.teFolders.Size = new Size(315, 22);
            this.teFolders.TabIndex = 35;
            this.gbQuickExport.Controls.Add(this.chMarkAsExported);
            this.gbQuickExport.Controls.Add(this.chEnableHistory);
            this.gbQuickExport.Controls.Add(this.btEraseHistory);
            this.gbQuickExport.Location = new Point(16, 340);
            this.gbQuickExport.Margin = new Padding(4);
            this.gbQuickExport.Name = "gbQuickExport";
            this.gbQuickExport.Size = new Size(621, 103);
            this.gbQuickExport.TabIndex = 41;
            this.gbQuickExport.Text = "Quick export";
            this.chRemoveLinks.AutoSize = true;
            this.chRemoveLinks.Location = new Point(445, 196);
            this.chRemoveLinks.Margin = new Padding(4);
            this.chRemoveLinks.Name = "chRemoveLinks";
            this.chRemoveLinks.Size = new Size(107, 20);
            this.chRemoveLinks.TabIndex = 45;
            this.chRemoveLinks.Text = "Remove links";
            this.chRemoveLinks.UseVisualStyleBackColor = true;
            this.chRemoveLinks.CheckedChanged += new EventHandler(this.chRemoveLinks_CheckedChanged);
            base.AutoScaleDimensions = new SizeF(8f, 16f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.gbQuickExport);
            base.Controls.Add(this.chIsQuickExport);
            base.Controls.Add(this.chDisplayDialog);
            base.Controls.Add(this.edName);
            base.Controls.Add(this.lbName);
            base.Controls.Add(this.gbOptions);
            base.Margin = new Padding(4);
            base.Name = "FmProfileTabMain";
            base.Size = new Size(656, 460);
            this.cbExistedFiles.Properties.EndInit();
            this.cbExpAttachments.Properties.EndInit();
            this.cbFormat.Properties.EndInit();
            this.cbExpTarget.Properties.EndInit();
            this.chEnableHistory.Properties.EndInit();
            this.chIsQuickExport.Properties.EndInit();
            this.chDisplayDialog.Properties.EndInit();
            this.edName.Properties.EndInit();
            this.chMarkAsExported.Properties.EndInit();
            this.gbOptions.EndInit();
            this.gbOptions.ResumeLayout(false);
            this.gbOptions.PerformLayout();
            this.teFolders.Properties.EndInit();
            this.gbQuickExport.EndInit();
            this.gbQuickExport.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
