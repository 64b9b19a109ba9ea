/*
 * A settings tab that edits how an export profile names exported files: either an advanced
 * expression or a wizard-built field schema, plus a rule for when the generated name comes out
 * empty. Deploy stores the profile and copies its values into the controls, and Apply writes the
 * control state back into that same profile object. Prepare installs a default three-field wizard
 * schema, which the load step replaces with the profile's own. The option check edits behave as
 * paired radio buttons: their click handlers set both members of a pair and then refresh which
 * inputs are enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MessageCenter;
using MessageCenter.Utils;

namespace MessageExport.GUI {
    class ProfileForm_ExportName : UserControl, IProfileFormTab {
        /// <summary>
        /// Working copy of the advanced schema, built from a copied field list during load; only
        /// the Check button uses it, so it stays null until Deploy runs.
        /// </summary>
        private AdvancedNamingSchema _advancednms_en;
        private ExportProfile _prof;
        /// <summary>
        /// Created once in the constructor, reused for every custom-field request, and disposed in
        /// Dispose.
        /// </summary>
        private CustomNameFieldDialog _custNameFieldDialog;

        private IContainer components;
        private TextEdit _predefname_en;
        private Label label10;
        private Label label9;
        private TextEdit _ansexpr_en;
        private SimpleButton btcheckexpression_en;
        private CheckEdit _selfillbyindex_en;
        private CheckEdit _selasknameifempty_en;
        private CheckEdit _selwiz_en;
        private CheckEdit _selans_en;
        private WizardSchemaControl _wns_en;


        public IWin32Window Owner { get; set; }


        public ProfileForm_ExportName() {
            InitializeComponent();
            _custNameFieldDialog = new CustomNameFieldDialog();
            _wns_en.NSCustomFieldAdding += NsCustomFieldAdding;
        }

        /// <summary>
        /// Answers the wizard's request for a custom field. OK returns the dialog text with cancel
        /// false; any other result gives null with cancel true.
        /// </summary>
        private void NsCustomFieldAdding(out string customValue, out bool cancel) {
            if (_custNameFieldDialog.ShowDialog(Owner) == DialogResult.OK) {
                customValue = _custNameFieldDialog.CusText;
                cancel = false;
            } else {
                customValue = null;
                cancel = true;
            }
        }

        public void Deploy(ExportProfile _profile) {
            _prof = _profile;
            // Load runs with ProfileForm._isloading set, which makes ExportNameCheck return early.
            // The explicit check after it is what sets the enabled state of the inputs.
            ExportNameLoad();
            ExportNameCheck();
        }

        public void Prepare() {
            ExportNamePrepare();
        }

        public void Apply() {
            ExportNameSave();
        }

        private void ExportNamePrepare() {
            List<NSField> flds = new List<NSField>();
            flds.Add(new FromNameNSField());
            flds.Add(new FromEmailNameNSField());
            flds.Add(new SubjectNSField());
            _wns_en.Schema = new WizardNamingSchema(flds);
        }

        private void ExportNameLoad() {
            // A static flag shared with ProfileForm, so the click handlers below only change check
            // states while loading.
            ProfileForm._isloading = true;
            _ansexpr_en.Text = _prof.ExportName.AdvancedNamingSchema.Expression;
            _predefname_en.Text = _prof.ExportName.ForEmptyDefinedIndex;
            if (_prof.ExportName.ExportNameEmptySelection ==
                ExportNameEmptySelection.ASK_NAME) {
                // The handlers are reused with null arguments for their exclusive-check logic. Any
                // stored value other than ASK_NAME selects fill-by-index.
                _selasknameifempty_en_Click(null, null);
            } else {
                _selfillbyindex_en_Click(null, null);
            }
            switch (
                _prof.ExportName.ExportNameSelection) {
                case ExportNameSelect.ADVANCED:
                    _selans_en_Click(null, null);
                    break;
                case ExportNameSelect.WIZARD:
                    _selwiz_en_Click(null, null);
                    break;
                default:
                    // Only ADVANCED and WIZARD are accepted. Any other value throws before either
                    // schema is copied.
                    throw new IndexOutOfRangeException("invalid naming schema");
            }
            // New List copies the sequence of fields, so the working schema gets its own list
            // rather than the profile's.
            _advancednms_en =
                new AdvancedNamingSchema(
                    new List<NSField>(
                        _prof.ExportName.AdvancedNamingSchema.Fields
                    )
                );
            WizardNamingSchema wns =
                new WizardNamingSchema(
                    new List<NSField>(
                        _prof.ExportName.WizardAdvancedNamingSchema.Fields
                    )
                );
            wns.ActiveFields = _prof.ExportName.WizardAdvancedNamingSchema.ActiveFields;
            _wns_en.Schema = wns;
            _ansexpr_en.Text = _prof.ExportName.AdvancedNamingSchema.Expression;

            ProfileForm._isloading = false;
        }

        private void ExportNameSave() {
            _prof.ExportName.AdvancedNamingSchema.Expression = _ansexpr_en.Text;
            _prof.ExportName.ForEmptyDefinedIndex = _predefname_en.Text;
            // If neither naming option is checked, the stored selection is left as it was.
            if (_selans_en.Checked) {
                _prof.ExportName.ExportNameSelection = ExportNameSelect.ADVANCED;
            } else if (_selwiz_en.Checked) {
                _prof.ExportName.ExportNameSelection = ExportNameSelect.WIZARD;
            }
            // Only the wizard's active fields are written back; its field list is not saved by
            // this method.
            _prof.ExportName.WizardAdvancedNamingSchema.ActiveFields =
                _wns_en.Schema.ActiveFields;
            _prof.ExportName.AdvancedNamingSchema.Expression = _ansexpr_en.Text;

            // Anything other than prompt-for-name is stored as USE_INDEX.
            if (_selasknameifempty_en.Checked) {
                _prof.ExportName.ExportNameEmptySelection =
                    ExportNameEmptySelection.ASK_NAME;
            } else {
                _prof.ExportName.ExportNameEmptySelection =
                    ExportNameEmptySelection.USE_INDEX;
            }
        }


        /// <summary>
        /// The expression box and Check button are enabled only in advanced mode, and the wizard
        /// only in wizard mode. The predefined-name box needs fill-by-index to be both checked and
        /// enabled.
        /// </summary>
        private void ExportNameCheck() {
            if (ProfileForm._isloading) return;
            _ansexpr_en.Enabled = _selans_en.Checked;
            btcheckexpression_en.Enabled = _selans_en.Checked;
            _wns_en.Enabled = _selwiz_en.Checked;
            _predefname_en.Enabled =
                _selfillbyindex_en.Checked && _selfillbyindex_en.Enabled;
        }

        /// <summary>
        /// Clears both naming options, so ExportNameCheck disables the expression box, the Check
        /// button and the wizard.
        /// </summary>
        private void _selasknameforeachitem_en_Click(object sender, EventArgs e) {
            _selans_en.Checked = false;
            _selwiz_en.Checked = false;

            ExportNameCheck();
        }

        /// <summary>
        /// The check edits are ReadOnly and each has its own RadioGroupIndex, so exclusivity comes
        /// only from these handlers setting both partners.
        /// </summary>
        private void _selans_en_Click(object sender, EventArgs e) {
            _selans_en.Checked = true;
            _selwiz_en.Checked = false;

            ExportNameCheck();
        }

        private void _selwiz_en_Click(object sender, EventArgs e) {
            _selwiz_en.Checked = true;
            _selans_en.Checked = false;

            ExportNameCheck();
        }

        private void _selasknameifempty_en_Click(object sender, EventArgs e) {
            _selasknameifempty_en.Checked = true;
            _selfillbyindex_en.Checked = false;
            ExportNameCheck();
        }

        private void _selfillbyindex_en_Click(object sender, EventArgs e) {
            _selfillbyindex_en.Checked = true;
            _selasknameifempty_en.Checked = false;
            ExportNameCheck();
        }

        private void btcheckexpression_en_Click(object sender, EventArgs e)
        {
            // The text is copied into the working schema before validation. Empty text is not
            // checked; instead a warning says the name will come from the empty-name options.
            _advancednms_en.Expression = _ansexpr_en.Text;
            if (_ansexpr_en.Text != "")
            {
                if (_advancednms_en.Check())
                {
                    XtraMessageBox.Show("Advanced naming schema check is OK!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (_ansexpr_en.Text != "")
                {
                    XtraMessageBox.Show("The naming schema entered is invalid. Please correct.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                XtraMessageBox.Show("The naming schema entered is empty. Exported file name will be generated based on options below.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
#region Component Designer generated code

        protected override void Dispose( bool disposing ) {
            if( disposing && components != null ) {
                components.Dispose();
            }
            // The dialog is not in the components container, so it is disposed here separately.
            if( disposing ) {
                _custNameFieldDialog.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        /// <summary>
        /// Check edits use radio style and are ReadOnly. Fill-by-index starts checked through
        /// EditValue true.
        /// </summary>
        private void InitializeComponent() {
            this._predefname_en = new DevExpress.XtraEditors.TextEdit();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this._ansexpr_en = new DevExpress.XtraEditors.TextEdit();
            this.btcheckexpression_en = new DevExpress.XtraEditors.SimpleButton();
            this._selfillbyindex_en = new DevExpress.XtraEditors.CheckEdit();
            this._selasknameifempty_en = new DevExpress.XtraEditors.CheckEdit();
            this._selwiz_en = new DevExpress.XtraEditors.CheckEdit();
            this._selans_en = new DevExpress.XtraEditors.CheckEdit();
            this._wns_en = new MessageCenter.WizardSchemaControl();
            ((System.ComponentModel.ISupportInitialize)(this._predefname_en.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ansexpr_en.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._selfillbyindex_en.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._selasknameifempty_en.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._selwiz_en.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._selans_en.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _predefname_en
            // 
            this._predefname_en.Location = new System.Drawing.Point(212, 303);
            this._predefname_en.Name = "_predefname_en";
            this._predefname_en.Size = new System.Drawing.Size(237, 20);
            this._predefname_en.TabIndex = 23;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(25, 260);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(134, 13);
            this.label10.TabIndex = 22;
            this.label10.Text = "If generated name is empty";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(42, 47);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(58, 13);
            this.label9.TabIndex = 21;
            this.label9.Text = "Expression";
            // 
            // _ansexpr_en
            // 
            this._ansexpr_en.Location = new System.Drawing.Point(106, 45);
            this._ansexpr_en.Name = "_ansexpr_en";
            this._ansexpr_en.Size = new System.Drawing.Size(262, 20);
            this._ansexpr_en.TabIndex = 20;
            // 
            // btcheckexpression_en
            // 
            this.btcheckexpression_en.Location = new System.Drawing.Point(374, 43);
            this.btcheckexpression_en.Name = "btcheckexpression_en";
            this.btcheckexpression_en.Size = new System.Drawing.Size(75, 23);
            this.btcheckexpression_en.TabIndex = 19;
            this.btcheckexpression_en.Text = "Check";
            this.btcheckexpression_en.Click += new System.EventHandler(this.btcheckexpression_en_Click);
            // 
            // _selfillbyindex_en
            // 
            this._selfillbyindex_en.EditValue = true;
            this._selfillbyindex_en.Location = new System.Drawing.Point(42, 303);
            this._selfillbyindex_en.Name = "_selfillbyindex_en";
            this._selfillbyindex_en.Properties.Caption = "Fill by predefined with index";
            this._selfillbyindex_en.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._selfillbyindex_en.Properties.RadioGroupIndex = 4;
            this._selfillbyindex_en.Properties.ReadOnly = true;
            this._selfillbyindex_en.Size = new System.Drawing.Size(164, 19);
            this._selfillbyindex_en.TabIndex = 18;
            this._selfillbyindex_en.Click += new System.EventHandler(this._selfillbyindex_en_Click);
            // 
            // _selasknameifempty_en
            // 
            this._selasknameifempty_en.Location = new System.Drawing.Point(42, 279);
            this._selasknameifempty_en.Name = "_selasknameifempty_en";
            this._selasknameifempty_en.Properties.Caption = "Prompt for name";
            this._selasknameifempty_en.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._selasknameifempty_en.Properties.RadioGroupIndex = 3;
            this._selasknameifempty_en.Properties.ReadOnly = true;
            this._selasknameifempty_en.Size = new System.Drawing.Size(117, 19);
            this._selasknameifempty_en.TabIndex = 17;
            this._selasknameifempty_en.TabStop = false;
            this._selasknameifempty_en.Click += new System.EventHandler(this._selasknameifempty_en_Click);
            // 
            // _selwiz_en
            // 
            this._selwiz_en.Location = new System.Drawing.Point(26, 68);
            this._selwiz_en.Name = "_selwiz_en";
            this._selwiz_en.Properties.Caption = "Naming schema wizard";
            this._selwiz_en.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._selwiz_en.Properties.RadioGroupIndex = 2;
            this._selwiz_en.Properties.ReadOnly = true;
            this._selwiz_en.Size = new System.Drawing.Size(134, 19);
            this._selwiz_en.TabIndex = 16;
            this._selwiz_en.TabStop = false;
            this._selwiz_en.Click += new System.EventHandler(this._selwiz_en_Click);
            // 
            // _selans_en
            // 
            this._selans_en.Location = new System.Drawing.Point(26, 23);
            this._selans_en.Name = "_selans_en";
            this._selans_en.Properties.Caption = "Advanced naming schema";
            this._selans_en.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._selans_en.Properties.RadioGroupIndex = 1;
            this._selans_en.Properties.ReadOnly = true;
            this._selans_en.Size = new System.Drawing.Size(151, 19);
            this._selans_en.TabIndex = 15;
            this._selans_en.TabStop = false;
            this._selans_en.Click += new System.EventHandler(this._selans_en_Click);
            // 
            // _wns_en
            // 
            this._wns_en.Location = new System.Drawing.Point(28, 91);
            this._wns_en.Name = "_wns_en";
            this._wns_en.Schema = null;
            this._wns_en.Size = new System.Drawing.Size(421, 162);
            this._wns_en.TabIndex = 24;
            // 
            // ProfileForm_ExportName
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._predefname_en);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this._ansexpr_en);
            this.Controls.Add(this.btcheckexpression_en);
            this.Controls.Add(this._selfillbyindex_en);
            this.Controls.Add(this._selasknameifempty_en);
            this.Controls.Add(this._selwiz_en);
            this.Controls.Add(this._selans_en);
            this.Controls.Add(this._wns_en);
            this.Name = "ProfileForm_ExportName";
            this.Size = new System.Drawing.Size(492, 350);
            ((System.ComponentModel.ISupportInitialize)(this._predefname_en.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ansexpr_en.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._selfillbyindex_en.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._selasknameifempty_en.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._selwiz_en.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._selans_en.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
