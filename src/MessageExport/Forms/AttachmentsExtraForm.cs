/*
 * Lets the user edit an export profile's attachment-selection and breadcrumb settings in a modal
 * dialog. The caller assigns Profile before the form loads. The Load handler copies the profile
 * into the controls, and the OK handler copies them back and sets DialogResult.OK. Cancel carries
 * DialogResult.Cancel and writes nothing. Both check boxes route their changes through
 * enableControls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using App.Strings;

namespace MessageExport.Forms {
	public class AttachmentsExtraForm : XtraForm {
		/// <summary>
		/// OK writes straight into this object, so the caller sees the changes through its own
		/// reference.
		/// </summary>
		private MessageCenter.ExportProfile profile;
		private System.ComponentModel.IContainer components;
		private SimpleButton cancelButton;
		private SimpleButton okButton;
		private CheckEdit manuallySelectCheckbox;
		private LabelControl alwaysSelectedLabel;
		private TextEdit alwaysSelectedAttachments;
		private TextEdit neverSelectedAttachments;
		private LabelControl neverSelectedLabel;
		private CheckEdit manuallySelectAllCheckbox;
		private DevExpress.XtraEditors.GroupControl extraSettingsGroup;
		private DevExpress.XtraEditors.CheckEdit breadcrumbsCheckbox;

		#region Control public properties
		public MessageCenter.ExportProfile Profile {
			get {
				return this.profile;
			}
			set {
				this.profile = value;
			}
		}
		#endregion
		#region Form constructor
		public AttachmentsExtraForm() {
			this.InitializeComponent();
		}
		#endregion
		#region Form user event handlers

		#region AttachmentsExtraForm_Load method
		/// <summary>
		/// Profile must be assigned before the form is shown, because this reads from it. Setting
		/// Checked raises CheckedChanged only when the value differs, so enableControls may run
		/// several times here. The explicit call covers the case where neither box changes.
		/// </summary>
		private void AttachmentsExtraForm_Load(object sender, EventArgs e) {
			this.manuallySelectCheckbox.Checked = this.Profile.ManuallySelectAttachments;
			this.enableControls();

			this.manuallySelectAllCheckbox.Checked = this.Profile.ManuallySelectAttachmentsAllByDefault;
			this.alwaysSelectedAttachments.Text = this.Profile.ManuallySelectAttachmentsAlwaysSelected;
			this.neverSelectedAttachments.Text = this.Profile.ManuallySelectAttachmentsNeverSelected;

			this.breadcrumbsCheckbox.Checked = this.Profile.IncludeBreadcrumbs;
		}
		#endregion
		#region okButton_Click method
		/// <summary>
		/// Fields are saved even when enableControls has disabled them, so a disabled text box
		/// still overwrites its profile value.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e) {
			this.Profile.ManuallySelectAttachments = manuallySelectCheckbox.Checked;
			this.Profile.ManuallySelectAttachmentsAllByDefault = manuallySelectAllCheckbox.Checked;
			this.Profile.ManuallySelectAttachmentsAlwaysSelected = alwaysSelectedAttachments.Text;
			this.Profile.ManuallySelectAttachmentsNeverSelected = neverSelectedAttachments.Text;
			this.Profile.IncludeBreadcrumbs = breadcrumbsCheckbox.Checked;

			this.DialogResult = DialogResult.OK;
		}
		#endregion
		#region manuallySelectAllCheckbox_CheckedChanged method
		private void manuallySelectAllCheckbox_CheckedChanged(object sender, EventArgs e) {
			this.enableControls();
		}
		#endregion
		#region manuallySelectCheckbox_CheckedChanged method
		private void manuallySelectCheckbox_CheckedChanged(object sender, EventArgs e) {
			this.enableControls();
		}
		#endregion
		#endregion
		#region Control methods
		#region Dispose method
		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region InitializeComponent method
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttachmentsExtraForm));
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.manuallySelectCheckbox = new DevExpress.XtraEditors.CheckEdit();
            this.alwaysSelectedLabel = new DevExpress.XtraEditors.LabelControl();
            this.alwaysSelectedAttachments = new DevExpress.XtraEditors.TextEdit();
            this.neverSelectedAttachments = new DevExpress.XtraEditors.TextEdit();
            this.neverSelectedLabel = new DevExpress.XtraEditors.LabelControl();
            this.manuallySelectAllCheckbox = new DevExpress.XtraEditors.CheckEdit();
            this.extraSettingsGroup = new DevExpress.XtraEditors.GroupControl();
            this.breadcrumbsCheckbox = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.manuallySelectCheckbox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alwaysSelectedAttachments.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.neverSelectedAttachments.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.manuallySelectAllCheckbox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.extraSettingsGroup)).BeginInit();
            this.extraSettingsGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.breadcrumbsCheckbox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(325, 274);
            this.cancelButton.Name = StringTable.DecodedString520();
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = StringTable.DecodedString236();
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(232, 274);
            this.okButton.Name = StringTable.DecodedString521();
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = StringTable.DecodedString234();
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // manuallySelectCheckbox
            // 
            this.manuallySelectCheckbox.Location = new System.Drawing.Point(11, 12);
            this.manuallySelectCheckbox.Name = StringTable.DecodedString522();
            this.manuallySelectCheckbox.Properties.Caption = StringTable.DecodedString523();
            this.manuallySelectCheckbox.Size = new System.Drawing.Size(357, 19);
            this.manuallySelectCheckbox.TabIndex = 2;
            this.manuallySelectCheckbox.CheckedChanged += new System.EventHandler(this.manuallySelectCheckbox_CheckedChanged);
            // 
            // alwaysSelectedLabel
            // 
            this.alwaysSelectedLabel.Location = new System.Drawing.Point(14, 71);
            this.alwaysSelectedLabel.Name = StringTable.DecodedString230();
            this.alwaysSelectedLabel.Size = new System.Drawing.Size(307, 13);
            this.alwaysSelectedLabel.TabIndex = 3;
            this.alwaysSelectedLabel.Text = StringTable.DecodedString524();
            // 
            // alwaysSelectedAttachments
            // 
            this.alwaysSelectedAttachments.EditValue = StringTable.DecodedString525();
            this.alwaysSelectedAttachments.Location = new System.Drawing.Point(14, 90);
            this.alwaysSelectedAttachments.Name = StringTable.DecodedString526();
            this.alwaysSelectedAttachments.Size = new System.Drawing.Size(356, 20);
            this.alwaysSelectedAttachments.TabIndex = 4;
            // 
            // neverSelectedAttachments
            // 
            this.neverSelectedAttachments.EditValue = StringTable.DecodedString527();
            this.neverSelectedAttachments.Enabled = false;
            this.neverSelectedAttachments.Location = new System.Drawing.Point(14, 148);
            this.neverSelectedAttachments.Name = StringTable.DecodedString528();
            this.neverSelectedAttachments.Size = new System.Drawing.Size(356, 20);
            this.neverSelectedAttachments.TabIndex = 6;
            // 
            // neverSelectedLabel
            // 
            this.neverSelectedLabel.Location = new System.Drawing.Point(14, 129);
            this.neverSelectedLabel.Name = StringTable.DecodedString239();
            this.neverSelectedLabel.Size = new System.Drawing.Size(319, 13);
            this.neverSelectedLabel.TabIndex = 5;
            this.neverSelectedLabel.Text = StringTable.DecodedString529();
            // 
            // manuallySelectAllCheckbox
            // 
            this.manuallySelectAllCheckbox.Location = new System.Drawing.Point(12, 33);
            this.manuallySelectAllCheckbox.Name = StringTable.DecodedString530();
            this.manuallySelectAllCheckbox.Properties.Caption = StringTable.DecodedString531();
            this.manuallySelectAllCheckbox.Size = new System.Drawing.Size(279, 19);
            this.manuallySelectAllCheckbox.TabIndex = 7;
            this.manuallySelectAllCheckbox.CheckedChanged += new System.EventHandler(this.manuallySelectAllCheckbox_CheckedChanged);
            // 
            // extraSettingsGroup
            // 
            this.extraSettingsGroup.Controls.Add(this.manuallySelectAllCheckbox);
            this.extraSettingsGroup.Controls.Add(this.neverSelectedAttachments);
            this.extraSettingsGroup.Controls.Add(this.alwaysSelectedLabel);
            this.extraSettingsGroup.Controls.Add(this.neverSelectedLabel);
            this.extraSettingsGroup.Controls.Add(this.alwaysSelectedAttachments);
            this.extraSettingsGroup.Location = new System.Drawing.Point(12, 37);
            this.extraSettingsGroup.Name = StringTable.DecodedString532();
            this.extraSettingsGroup.Size = new System.Drawing.Size(388, 183);
            this.extraSettingsGroup.TabIndex = 8;
            this.extraSettingsGroup.Text = StringTable.DecodedString533();
            // 
            // breadcrumbsCheckbox
            // 
            this.breadcrumbsCheckbox.Location = new System.Drawing.Point(10, 236);
            this.breadcrumbsCheckbox.Name = StringTable.DecodedString534();
            this.breadcrumbsCheckbox.Properties.Caption = StringTable.DecodedString535();
            this.breadcrumbsCheckbox.Size = new System.Drawing.Size(391, 19);
            this.breadcrumbsCheckbox.TabIndex = 9;
            // 
            // AttachmentsExtraForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(413, 313);
            this.Controls.Add(this.breadcrumbsCheckbox);
            this.Controls.Add(this.extraSettingsGroup);
            this.Controls.Add(this.manuallySelectCheckbox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.DecodedString152())));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.DecodedString536();
            this.ShowInTaskbar = false;
            this.Text = StringTable.DecodedString537();
            this.Load += new System.EventHandler(this.AttachmentsExtraForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.manuallySelectCheckbox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alwaysSelectedAttachments.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.neverSelectedAttachments.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.manuallySelectAllCheckbox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extraSettingsGroup)).EndInit();
            this.extraSettingsGroup.ResumeLayout(false);
            this.extraSettingsGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.breadcrumbsCheckbox.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#region Control private methods
		/// <summary>
		/// Example: manual selection on and all-by-default on enables the group, disables the
		/// always-selected box and enables the never-selected box. With manual selection off, the
		/// whole group is disabled.
		/// </summary>
		private void enableControls() {
			this.extraSettingsGroup.Enabled = this.manuallySelectCheckbox.Checked;
			this.alwaysSelectedAttachments.Enabled = !this.manuallySelectAllCheckbox.Checked;
			this.neverSelectedAttachments.Enabled = this.manuallySelectAllCheckbox.Checked;
		}
		#endregion
		#endregion

	}
}
