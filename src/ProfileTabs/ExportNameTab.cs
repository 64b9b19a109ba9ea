/*
 * Edits the export-naming settings of an ExportProfile on one profile-form tab. Deploy copies the
 * profile's values into the controls and Apply writes them back; Prepare instead loads a default
 * three-field wizard schema. Two radio-style pairs of check edits choose the naming mode and what
 * happens for an empty name, and UpdateControls enables only the editors for the chosen mode.
 * LoadProfile raises the shared ProfileForm._isloading flag so that UpdateControls returns early
 * while values are pushed in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MessageCenter;
using MessageCenter.Utils;
using MessageExport.GUI;
using App.Strings;
namespace ProfileTabs
{
	internal class ExportNameTab : UserControl, IProfileFormTab
	{
		public IWin32Window Owner
		{
			get
			{
				return this.owner;
			}
			set
			{
				this.owner = value;
			}
		}

		/// <summary>
		/// The custom-field dialog is created once and reused each time the wizard control asks for
		/// a custom field.
		/// </summary>
		public ExportNameTab()
		{
			this.InitializeComponent();
			this.customNameFieldDialog = new CustomNameFieldDialog();
			this.wizardSchemaControl.NSCustomFieldAdding += this.OnCustomFieldAdding;
		}

		/// <summary>
		/// Shows the dialog modally over Owner. OK yields the dialog's text with cancel false; any
		/// other result yields null with cancel true.
		/// </summary>
		private void OnCustomFieldAdding(out string fieldText, out bool cancel)
		{
			if (this.customNameFieldDialog.ShowDialog(this.Owner) == DialogResult.OK)
			{
				fieldText = this.customNameFieldDialog.CusText;
				cancel = false;
				return;
			}
			fieldText = null;
			cancel = true;
		}

		/// <summary>
		/// The profile must be stored before LoadProfile reads it. UpdateControls runs afterwards
		/// because its calls during loading were skipped.
		/// </summary>
		public void Deploy(ExportProfile _profile)
		{
			this.profile = _profile;
			this.LoadProfile();
			this.UpdateControls();
		}

		public void Prepare()
		{
			this.LoadDefaultWizardSchema();
		}

		public void Apply()
		{
			this.SaveProfile();
		}

		private void LoadDefaultWizardSchema()
		{
			WizardNamingSchema wizardSchema = new WizardNamingSchema(new List<NSField>
			{
				new FromNameNSField(),
				new FromEmailNameNSField(),
				new SubjectNSField()
			});
			this.wizardSchemaControl.Schema = wizardSchema;
		}

		private void LoadProfile()
		{
			// While the flag is set, the click handlers called below toggle their pair but skip
			// UpdateControls.
			ProfileForm._isloading = true;
			this.expressionTextEdit.Text = this.profile.ExportName.AdvancedNamingSchema.Expression;
			this.emptyIndexTextEdit.Text = this.profile.ExportName.ForEmptyDefinedIndex;
			if (this.profile.ExportName.ExportNameEmptySelection == ExportNameEmptySelection.index)
			{
				// The click handlers are reused with null sender and args so that one call both
				// checks one option and clears its partner.
				this.emptyIndexCheckEdit_Click(null, null);
			}
			else
			{
				this.emptyDefinedCheckEdit_Click(null, null);
			}
			switch (this.profile.ExportName.ExportNameSelection)
			{
			case ExportNameSelect.advanced:
				this.advancedCheckEdit_Click(null, null);
				break;
			case ExportNameSelect.WizardAdvanced:
				this.wizardCheckEdit_Click(null, null);
				break;
			// Only the advanced and wizard selections are accepted; any other value throws.
			default:
				throw new IndexOutOfRangeException(StringTable.DecodedString626());
			}
			// New lists are built so adding or removing fields here leaves the profile's lists
			// untouched; the field objects themselves are shared.
			this.advancedNamingSchema = new AdvancedNamingSchema(new List<NSField>(this.profile.ExportName.AdvancedNamingSchema.Fields));
			WizardNamingSchema wizardSchema = new WizardNamingSchema(new List<NSField>(this.profile.ExportName.WizardAdvancedNamingSchema.Fields));
			wizardSchema.ActiveFields = this.profile.ExportName.WizardAdvancedNamingSchema.ActiveFields;
			this.wizardSchemaControl.Schema = wizardSchema;
			this.expressionTextEdit.Text = this.profile.ExportName.AdvancedNamingSchema.Expression;
			this.shortenFileNameCheckBox.Checked = this.profile.ExportName.ShortenFileNameAutomatically;
			ProfileForm._isloading = false;
		}

		/// <summary>
		/// If neither mode is checked, ExportNameSelection keeps its old value. Only ActiveFields
		/// is saved from the wizard schema, not its field list.
		/// </summary>
		private void SaveProfile()
		{
			this.profile.ExportName.AdvancedNamingSchema.Expression = this.expressionTextEdit.Text;
			this.profile.ExportName.ForEmptyDefinedIndex = this.emptyIndexTextEdit.Text;
			if (this.advancedCheckEdit.Checked)
			{
				this.profile.ExportName.ExportNameSelection = ExportNameSelect.advanced;
			}
			else if (this.wizardCheckEdit.Checked)
			{
				this.profile.ExportName.ExportNameSelection = ExportNameSelect.WizardAdvanced;
			}
			this.profile.ExportName.WizardAdvancedNamingSchema.ActiveFields = this.wizardSchemaControl.Schema.ActiveFields;
			this.profile.ExportName.AdvancedNamingSchema.Expression = this.expressionTextEdit.Text;
			// The empty-name choice becomes index when the index option is checked, and clear in
			// every other case.
			if (this.emptyIndexCheckEdit.Checked)
			{
				this.profile.ExportName.ExportNameEmptySelection = ExportNameEmptySelection.index;
			}
			else
			{
				this.profile.ExportName.ExportNameEmptySelection = ExportNameEmptySelection.clear;
			}
			this.profile.ExportName.ShortenFileNameAutomatically = this.shortenFileNameCheckBox.Checked;
		}

		private void UpdateControls()
		{
			if (ProfileForm._isloading)
			{
				return;
			}
			this.expressionTextEdit.Enabled = this.advancedCheckEdit.Checked;
			this.checkExpressionButton.Enabled = this.advancedCheckEdit.Checked;
			this.wizardSchemaControl.Enabled = this.wizardCheckEdit.Checked;
			// The text box for the empty case is enabled only when the defined option is both
			// checked and enabled.
			this.emptyIndexTextEdit.Enabled = (this.emptyDefinedCheckEdit.Checked && this.emptyDefinedCheckEdit.Enabled);
		}

		/// <summary>
		/// These check edits are read-only radios, so these handlers do all the toggling. Each sets
		/// its own box, clears its partner and refreshes the enabled state.
		/// </summary>
		private void advancedCheckEdit_Click(object sender, EventArgs e)
		{
			this.advancedCheckEdit.Checked = true;
			this.wizardCheckEdit.Checked = false;
			this.UpdateControls();
		}

		private void wizardCheckEdit_Click(object sender, EventArgs e)
		{
			this.wizardCheckEdit.Checked = true;
			this.advancedCheckEdit.Checked = false;
			this.UpdateControls();
		}

		private void emptyIndexCheckEdit_Click(object sender, EventArgs e)
		{
			this.emptyIndexCheckEdit.Checked = true;
			this.emptyDefinedCheckEdit.Checked = false;
			this.UpdateControls();
		}

		private void emptyDefinedCheckEdit_Click(object sender, EventArgs e)
		{
			this.emptyDefinedCheckEdit.Checked = true;
			this.emptyIndexCheckEdit.Checked = false;
			this.UpdateControls();
		}

		/// <summary>
		/// The expression is checked on the tab's working schema, not on the profile. Text equal to
		/// the string-table value gets one warning. Other text gets an information box if Check
		/// passes, and a warning if it fails.
		/// </summary>
		private void checkExpressionButton_Click(object sender, EventArgs e)
		{
			this.advancedNamingSchema.Expression = this.expressionTextEdit.Text;
			if (this.expressionTextEdit.Text != StringTable.DecodedString108())
			{
				if (this.advancedNamingSchema.Check())
				{
					XtraMessageBox.Show(StringTable.DecodedString627(), StringTable.DecodedString628(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}
				if (this.expressionTextEdit.Text != StringTable.DecodedString108())
				{
					XtraMessageBox.Show(StringTable.DecodedString629(), StringTable.DecodedString118(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
			}
			else
			{
				XtraMessageBox.Show(StringTable.DecodedString630(), StringTable.DecodedString118(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.emptyIndexTextEdit = new TextEdit();
			this.emptyNameLabel = new Label();
			this.expressionLabel = new Label();
			this.expressionTextEdit = new TextEdit();
			this.checkExpressionButton = new SimpleButton();
			this.emptyDefinedCheckEdit = new CheckEdit();
			this.emptyIndexCheckEdit = new CheckEdit();
			this.wizardCheckEdit = new CheckEdit();
			this.advancedCheckEdit = new CheckEdit();
			this.shortenFileNameCheckBox = new CheckBox();
			this.wizardSchemaControl = new WizardSchemaControl();
			((ISupportInitialize)this.emptyIndexTextEdit.Properties).BeginInit();
			((ISupportInitialize)this.expressionTextEdit.Properties).BeginInit();
			((ISupportInitialize)this.emptyDefinedCheckEdit.Properties).BeginInit();
			((ISupportInitialize)this.emptyIndexCheckEdit.Properties).BeginInit();
			((ISupportInitialize)this.wizardCheckEdit.Properties).BeginInit();
			((ISupportInitialize)this.advancedCheckEdit.Properties).BeginInit();
			base.SuspendLayout();
			this.emptyIndexTextEdit.Location = new Point(283, 373);
			this.emptyIndexTextEdit.Margin = new Padding(4);
			this.emptyIndexTextEdit.Name = StringTable.DecodedString631();
			this.emptyIndexTextEdit.Size = new Size(316, 22);
			this.emptyIndexTextEdit.TabIndex = 23;
			this.emptyNameLabel.AutoSize = true;
			this.emptyNameLabel.Location = new Point(33, 320);
			this.emptyNameLabel.Margin = new Padding(4, 0, 4, 0);
			this.emptyNameLabel.Name = StringTable.DecodedString632();
			this.emptyNameLabel.Size = new Size(168, 16);
			this.emptyNameLabel.TabIndex = 22;
			this.emptyNameLabel.Text = StringTable.DecodedString633();
			this.expressionLabel.AutoSize = true;
			this.expressionLabel.Location = new Point(56, 58);
			this.expressionLabel.Margin = new Padding(4, 0, 4, 0);
			this.expressionLabel.Name = StringTable.DecodedString634();
			this.expressionLabel.Size = new Size(74, 16);
			this.expressionLabel.TabIndex = 21;
			this.expressionLabel.Text = StringTable.DecodedString635();
			this.expressionTextEdit.Location = new Point(141, 55);
			this.expressionTextEdit.Margin = new Padding(4);
			this.expressionTextEdit.Name = StringTable.DecodedString636();
			this.expressionTextEdit.Size = new Size(349, 22);
			this.expressionTextEdit.TabIndex = 20;
			this.checkExpressionButton.Location = new Point(499, 53);
			this.checkExpressionButton.Margin = new Padding(4);
			this.checkExpressionButton.Name = StringTable.DecodedString637();
			this.checkExpressionButton.Size = new Size(100, 28);
			this.checkExpressionButton.TabIndex = 19;
			this.checkExpressionButton.Text = StringTable.DecodedString638();
			this.checkExpressionButton.Click += this.checkExpressionButton_Click;
			this.emptyDefinedCheckEdit.EditValue = true;
			this.emptyDefinedCheckEdit.Location = new Point(56, 373);
			this.emptyDefinedCheckEdit.Margin = new Padding(4);
			this.emptyDefinedCheckEdit.Name = StringTable.DecodedString639();
			this.emptyDefinedCheckEdit.Properties.Caption = StringTable.DecodedString640();
			this.emptyDefinedCheckEdit.Properties.CheckStyle = CheckStyles.Radio;
			this.emptyDefinedCheckEdit.Properties.RadioGroupIndex = 4;
			this.emptyDefinedCheckEdit.Properties.ReadOnly = true;
			this.emptyDefinedCheckEdit.Size = new Size(219, 24);
			this.emptyDefinedCheckEdit.TabIndex = 18;
			this.emptyDefinedCheckEdit.Click += this.emptyDefinedCheckEdit_Click;
			this.emptyIndexCheckEdit.Location = new Point(56, 343);
			this.emptyIndexCheckEdit.Margin = new Padding(4);
			this.emptyIndexCheckEdit.Name = StringTable.DecodedString641();
			this.emptyIndexCheckEdit.Properties.Caption = StringTable.DecodedString642();
			this.emptyIndexCheckEdit.Properties.CheckStyle = CheckStyles.Radio;
			this.emptyIndexCheckEdit.Properties.RadioGroupIndex = 3;
			this.emptyIndexCheckEdit.Properties.ReadOnly = true;
			this.emptyIndexCheckEdit.Size = new Size(156, 24);
			this.emptyIndexCheckEdit.TabIndex = 17;
			this.emptyIndexCheckEdit.TabStop = false;
			this.emptyIndexCheckEdit.Click += this.emptyIndexCheckEdit_Click;
			this.wizardCheckEdit.Location = new Point(35, 84);
			this.wizardCheckEdit.Margin = new Padding(4);
			this.wizardCheckEdit.Name = StringTable.DecodedString643();
			this.wizardCheckEdit.Properties.Caption = StringTable.DecodedString477();
			this.wizardCheckEdit.Properties.CheckStyle = CheckStyles.Radio;
			this.wizardCheckEdit.Properties.RadioGroupIndex = 2;
			this.wizardCheckEdit.Properties.ReadOnly = true;
			this.wizardCheckEdit.Size = new Size(179, 24);
			this.wizardCheckEdit.TabIndex = 16;
			this.wizardCheckEdit.TabStop = false;
			this.wizardCheckEdit.Click += this.wizardCheckEdit_Click;
			this.advancedCheckEdit.Location = new Point(35, 28);
			this.advancedCheckEdit.Margin = new Padding(4);
			this.advancedCheckEdit.Name = StringTable.DecodedString644();
			this.advancedCheckEdit.Properties.Caption = StringTable.DecodedString645();
			this.advancedCheckEdit.Properties.CheckStyle = CheckStyles.Radio;
			this.advancedCheckEdit.Properties.RadioGroupIndex = 1;
			this.advancedCheckEdit.Properties.ReadOnly = true;
			this.advancedCheckEdit.Size = new Size(201, 24);
			this.advancedCheckEdit.TabIndex = 15;
			this.advancedCheckEdit.TabStop = false;
			this.advancedCheckEdit.Click += this.advancedCheckEdit_Click;
			this.shortenFileNameCheckBox.AutoSize = true;
			this.shortenFileNameCheckBox.Location = new Point(283, 346);
			this.shortenFileNameCheckBox.Name = StringTable.DecodedString646();
			this.shortenFileNameCheckBox.Size = new Size(250, 20);
			this.shortenFileNameCheckBox.TabIndex = 25;
			this.shortenFileNameCheckBox.Text = StringTable.DecodedString647();
			this.shortenFileNameCheckBox.UseVisualStyleBackColor = true;
			this.wizardSchemaControl.Location = new Point(37, 112);
			this.wizardSchemaControl.Margin = new Padding(5);
			this.wizardSchemaControl.Name = StringTable.DecodedString478();
			this.wizardSchemaControl.Schema = null;
			this.wizardSchemaControl.Size = new Size(561, 199);
			this.wizardSchemaControl.TabIndex = 24;
			base.AutoScaleDimensions = new SizeF(8f, 16f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.shortenFileNameCheckBox);
			base.Controls.Add(this.emptyIndexTextEdit);
			base.Controls.Add(this.emptyNameLabel);
			base.Controls.Add(this.expressionLabel);
			base.Controls.Add(this.expressionTextEdit);
			base.Controls.Add(this.checkExpressionButton);
			base.Controls.Add(this.emptyDefinedCheckEdit);
			base.Controls.Add(this.emptyIndexCheckEdit);
			base.Controls.Add(this.wizardCheckEdit);
			base.Controls.Add(this.advancedCheckEdit);
			base.Controls.Add(this.wizardSchemaControl);
			base.Margin = new Padding(4);
			base.Name = StringTable.DecodedString648();
			base.Size = new Size(656, 431);
			((ISupportInitialize)this.emptyIndexTextEdit.Properties).EndInit();
			((ISupportInitialize)this.expressionTextEdit.Properties).EndInit();
			((ISupportInitialize)this.emptyDefinedCheckEdit.Properties).EndInit();
			((ISupportInitialize)this.emptyIndexCheckEdit.Properties).EndInit();
			((ISupportInitialize)this.wizardCheckEdit.Properties).EndInit();
			((ISupportInitialize)this.advancedCheckEdit.Properties).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// This is a working copy filled in LoadProfile and used only by the check button.
		/// </summary>
		private AdvancedNamingSchema advancedNamingSchema;

		private ExportProfile profile;

		private CustomNameFieldDialog customNameFieldDialog;

		/// <summary>
		/// This is the parent window for the custom-field dialog.
		/// </summary>
		private IWin32Window owner;

		private IContainer components;

		private TextEdit emptyIndexTextEdit;

		private Label emptyNameLabel;

		private Label expressionLabel;

		private TextEdit expressionTextEdit;

		private SimpleButton checkExpressionButton;

		private CheckEdit emptyDefinedCheckEdit;

		private CheckEdit emptyIndexCheckEdit;

		private CheckEdit wizardCheckEdit;

		private CheckEdit advancedCheckEdit;

		private WizardSchemaControl wizardSchemaControl;

		private CheckBox shortenFileNameCheckBox;
	}
}
