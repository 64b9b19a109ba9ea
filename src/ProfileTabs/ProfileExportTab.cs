/*
 * Edits an export profile's output compression settings: no compression, compressed output, or a
 * single archive file that is appended to or overwritten, plus a compression level and an optional
 * password. Deploy copies the profile into the controls through loadset and then refreshes
 * enabling through disp, and Apply writes the controls back through storeset. The mode boxes
 * behave as mutually exclusive radios because their handlers set one box and clear the others
 * before calling disp. Prepare fills the level list that loadset and storeset read, and registers
 * a SharePoint-state callback that forces no compression and disables the archive option.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MessageCenter;
using Zaltenor.Toys;
using MessageCenter.Utils;
using MessageExport.GUI;
using App.Strings;

namespace ProfileTabs
{
    internal class ProfileExportTab : UserControl, IProfileFormTab
    {
        #region private fields

        ExportProfile _profile;
        bool _sharePointEnabled;
        /// <summary>
        /// Static, so every instance of the tab notifies the same subscriber list whenever its disp
        /// runs.
        /// </summary>
        static ArchiveSpecifiedHandler archiveSpecifiedHandler;

        private IContainer components;
        private Label lblPassword;
        private TextEdit txtPassword;
        private CheckEdit ckPassword;
        private Label lblLevel;
        private ComboBoxEdit comboBoxEdit1;
        private CheckEdit ckConfirmOverwrite;
        private CheckEdit rbOverwrite;
        private CheckEdit rbAppend;
        private SimpleButton simpleButton1;
        private TextEdit txtOutputFile;
        private CheckEdit rbArchive;
        private CheckEdit rbCompress;
        private CheckEdit rbNoCompress;
        private GroupControl groupControl1;
        private GroupControl groupControl2;

        #endregion

        #region public handler registration

        /// <summary>
        /// Lock-free add: it combines the handler with a snapshot of the field and publishes the
        /// result through CompareExchange only if the field still holds that snapshot. If another
        /// thread changed the field in between, the loop retries using the value that thread
        /// stored, so no concurrent registration is lost.
        /// </summary>
        public static void AddArchiveSpecifiedHandler(ArchiveSpecifiedHandler value)
        {
            ArchiveSpecifiedHandler handler = archiveSpecifiedHandler;
            ArchiveSpecifiedHandler assumedHandler;
            do
            {
                assumedHandler = handler;
                ArchiveSpecifiedHandler newHandler = (ArchiveSpecifiedHandler)Delegate.Combine(assumedHandler, value);
                handler = System.Threading.Interlocked.CompareExchange<ArchiveSpecifiedHandler>(ref archiveSpecifiedHandler, newHandler, assumedHandler);
            } while (handler != assumedHandler);
        }

        /// <summary>
        /// The same compare-and-retry loop as the add method, using Delegate.Remove; removing a
        /// handler that was never added leaves the list unchanged.
        /// </summary>
        public static void RemoveArchiveSpecifiedHandler(ArchiveSpecifiedHandler value)
        {
            ArchiveSpecifiedHandler handler = archiveSpecifiedHandler;
            ArchiveSpecifiedHandler assumedHandler;
            do
            {
                assumedHandler = handler;
                ArchiveSpecifiedHandler newHandler = (ArchiveSpecifiedHandler)Delegate.Remove(assumedHandler, value);
                handler = System.Threading.Interlocked.CompareExchange<ArchiveSpecifiedHandler>(ref archiveSpecifiedHandler, newHandler, assumedHandler);
            } while (handler != assumedHandler);
        }
        #endregion

        #region public methods
        public ProfileExportTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The parameter shadows the field, so the assignment needs this.
        /// </summary>
        public void Deploy(ExportProfile _profile)
        {
            this._profile = _profile;
            loadset();
            disp();
        }
        public void Prepare()
        {
            initialize();
        }
        public void Apply()
        {
            storeset();
        }
        /// <summary>
        /// Tells subscribers whether the archive mode is currently selected.
        /// </summary>
        public void RaiseArchiveSpecified()
        {
            if (archiveSpecifiedHandler != null)
            {
                archiveSpecifiedHandler(rbArchive.Checked);
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Callback given to ExportHandlerRegistry. When the SharePoint export is turned on, the
        /// mode is forced to no compression and the archive option is disabled. While the flag is
        /// set, disp leaves the file box, browse button and overwrite confirmation as they are.
        /// </summary>
        void reflectchanges(bool sharePointEnabled)
        {
            if (sharePointEnabled)
            {
                // Calls the click handler directly with null arguments, so the mode boxes switch
                // as if the no-compression option had been clicked.
                rbNoCompress_CheckedChanged(null, null);
            }
            rbArchive.Enabled = !sharePointEnabled;
            // The flag is stored only after the forced switch, so the disp inside that switch
            // still sees the old flag; the disp call below then applies the new state.
            _sharePointEnabled = sharePointEnabled;
            disp();
        }

        void initialize()
        {
            comboBoxEdit1.Properties.Items.Clear();
            // The description order added here is the index order that loadset uses for
            // SelectedIndex.
            comboBoxEdit1.Properties.Items.AddRange(EnumHelper.ToDescriptionList(typeof(ZipCompressLevel)).ToArray());
            ExportHandlerRegistry.AddSharePointStateHandler(new ExportToSharePointHandler(reflectchanges));
        }

        void loadset()
        {
            // This static flag is raised while the controls are filled from the profile and
            // lowered once loading finishes.
            ProfileForm._isloading = true;
            comboBoxEdit1.SelectedIndex = EnumHelper.GetIndexOfType(typeof(ZipCompressLevel), _profile.CompressOutput.Level);
            ckPassword.Checked = _profile.CompressOutput.IsProtected;
            ckConfirmOverwrite.Checked = _profile.CompressOutput.AskForOverwrite;
            txtPassword.Text = _profile.CompressOutput.Password;
            txtOutputFile.Text = _profile.CompressOutput.PredefinedFileName;
            // Each stored mode replays the matching click handlers. An archive also chooses
            // overwrite or append from OverwriteExistedFiles.
            switch (_profile.CompressOutput.CompressMethod)
            {
                case CompressZipMethod.None:
                    rbNoCompress_CheckedChanged(null, null);
                    break;
                case CompressZipMethod.Compressed:
                    rbCompress_CheckedChanged(null, null);
                    break;
                case CompressZipMethod.AsArchive:
                    if (_profile.CompressOutput.OverwriteExistedFiles)
                    {
                        rbArchiveRadio_CheckedChanged(null, null);
                        rbOverwrite_CheckedChanged(null, null);
                    }
                    else
                    {
                        rbArchiveRadio_CheckedChanged(null, null);
                        rbAppend_CheckedChanged(null, null);
                    }
                    break;

                default:
                    // A compress method outside the three handled values throws.
                    throw new IndexOutOfRangeException(StringTable.DecodedString600());
            }
            ProfileForm._isloading = false;
        }

        void storeset()
        {
            _profile.CompressOutput.IsProtected = ckPassword.Checked;
            _profile.CompressOutput.AskForOverwrite = ckConfirmOverwrite.Checked;
            _profile.CompressOutput.Password = txtPassword.Text;

            // The mode is read from whichever box is checked. Archive is stored only when the file
            // box differs from a string-table value; otherwise the file text is saved and the mode
            // falls back to None.
            if (rbNoCompress.Checked)
                _profile.CompressOutput.CompressMethod = CompressZipMethod.None;

            else if (rbCompress.Checked)
                _profile.CompressOutput.CompressMethod = CompressZipMethod.Compressed;
            else
                if (txtOutputFile.Text != StringTable.DecodedString108())
                {
                    _profile.CompressOutput.CompressMethod = CompressZipMethod.AsArchive;
                    // First pass: characters that are invalid in paths, plus extra characters from
                    // the string table, are handed to ValidateName for the whole path.
                    string invalidPathChars = new String(Path.GetInvalidPathChars());
                    invalidPathChars += StringTable.DecodedString138();
                    _profile.CompressOutput.PredefinedFileName = ExportProfileHelper.ValidateName(txtOutputFile.Text, invalidPathChars.ToCharArray());
                    try
                    {
                        // Second pass: only the file-name part is cleaned with invalid file-name
                        // characters and then recombined with its directory. If the Path calls
                        // throw, the result of the first pass is kept.
                        _profile.CompressOutput.PredefinedFileName = Path.Combine(Path.GetDirectoryName(_profile.CompressOutput.PredefinedFileName), ExportProfileHelper.ValidateName(Path.GetFileName(_profile.CompressOutput.PredefinedFileName), Path.GetInvalidFileNameChars()));
                    }
                    catch (Exception) { }
                }
                else
                {
                    _profile.CompressOutput.PredefinedFileName = txtOutputFile.Text;
                    _profile.CompressOutput.CompressMethod = CompressZipMethod.None;
                }
            // Saved for every mode, not only for archives.
            _profile.CompressOutput.OverwriteExistedFiles = rbOverwrite.Checked;

            // The level is parsed back from the combo's display text, so a selected item is
            // required here.
            _profile.CompressOutput.Level = (ZipCompressLevel)EnumHelper.ParseDescription(typeof(ZipCompressLevel), comboBoxEdit1.SelectedItem.ToString());
        }
        private void disp()
        {
            // Append and overwrite are usable only while the archive option is both enabled and
            // checked.
            rbAppend.Enabled = rbArchive.Enabled && rbArchive.Checked;
            rbOverwrite.Enabled = rbArchive.Enabled && rbArchive.Checked;
            // While SharePoint export is on, the file box, browse button and overwrite
            // confirmation keep their state.
            if (!_sharePointEnabled)
            {
                txtOutputFile.Enabled = rbArchive.Enabled && rbArchive.Checked;
                simpleButton1.Enabled = txtOutputFile.Enabled;
                ckConfirmOverwrite.Enabled = rbOverwrite.Enabled && rbOverwrite.Checked;
                // Subscribers are notified here and again at the end, so they get two
                // notifications when SharePoint is off.
                RaiseArchiveSpecified();
            }
            // Level and password apply only to compressed or archive output. For example, with
            // archive mode and the protect box checked, the combo, protect box, password field and
            // its label are all enabled.
            comboBoxEdit1.Enabled = !rbNoCompress.Checked;
            ckPassword.Enabled = comboBoxEdit1.Enabled;
            txtPassword.Enabled = ckPassword.Enabled && ckPassword.Checked;
            lblPassword.Enabled = ckPassword.Enabled && ckPassword.Checked;
            RaiseArchiveSpecified();
        }
        #endregion

        #region control events
        /// <summary>
        /// The mode boxes are ReadOnly and wired to Click, so this handler sets Checked itself.
        /// loadset and reflectchanges also call it with null arguments.
        /// </summary>
        private void rbCompress_CheckedChanged(object sender, EventArgs e)
        {
            rbCompress.Checked = true;
            rbNoCompress.Checked = false;
            rbArchive.Checked = false;
            disp();
        }

        private void rbNoCompress_CheckedChanged(object sender, EventArgs e)
        {
            rbNoCompress.Checked = true;
            rbCompress.Checked = false;
            rbArchive.Checked = false;
            disp();
        }

        private void rbArchiveRadio_CheckedChanged(object sender, EventArgs e)
        {
            rbArchive.Checked = true;
            rbNoCompress.Checked = false;
            rbCompress.Checked = false;
            disp();
        }

        /// <summary>
        /// The same manual exclusivity, applied to the append and overwrite pair.
        /// </summary>
        private void rbAppend_CheckedChanged(object sender, EventArgs e)
        {
            rbAppend.Checked = true;
            rbOverwrite.Checked = false;
            disp();
        }

        private void rbOverwrite_CheckedChanged(object sender, EventArgs e)
        {
            rbOverwrite.Checked = true;
            rbAppend.Checked = false;
            disp();
        }

        private void ckPassword_CheckedChanged(object sender, EventArgs e)
        {
            disp();
        }

        /// <summary>
        /// A cancelled dialog leaves the text unchanged. The chosen path is only cleaned later, in
        /// storeset.
        /// </summary>
        private void OpenFileDialogButton_Click(object sender, EventArgs e)
        {
            using SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = StringTable.DecodedString601();
            saveFileDialog.Filter = StringTable.DecodedString602();
            if (DialogResult.OK == saveFileDialog.ShowDialog())
            {
                txtOutputFile.Text = saveFileDialog.FileName;
            }
        }
        #endregion

        #region component designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each radio-styled box has its own RadioGroupIndex and is ReadOnly, so exclusivity comes
        /// only from the Click handlers. The protect box is wired to CheckedChanged instead.
        /// </summary>
        private void InitializeComponent()
        {
            lblPassword = new Label();
            txtPassword = new TextEdit();
            ckPassword = new CheckEdit();
            lblLevel = new Label();
            comboBoxEdit1 = new ComboBoxEdit();
            ckConfirmOverwrite = new CheckEdit();
            rbOverwrite = new CheckEdit();
            rbAppend = new CheckEdit();
            simpleButton1 = new SimpleButton();
            txtOutputFile = new TextEdit();
            rbArchive = new CheckEdit();
            rbCompress = new CheckEdit();
            rbNoCompress = new CheckEdit();
            groupControl1 = new GroupControl();
            groupControl2 = new GroupControl();
            ((ISupportInitialize)txtPassword.Properties).BeginInit();
            ((ISupportInitialize)ckPassword.Properties).BeginInit();
            ((ISupportInitialize)comboBoxEdit1.Properties).BeginInit();
            ((ISupportInitialize)ckConfirmOverwrite.Properties).BeginInit();
            ((ISupportInitialize)rbOverwrite.Properties).BeginInit();
            ((ISupportInitialize)rbAppend.Properties).BeginInit();
            ((ISupportInitialize)txtOutputFile.Properties).BeginInit();
            ((ISupportInitialize)rbArchive.Properties).BeginInit();
            ((ISupportInitialize)rbCompress.Properties).BeginInit();
            ((ISupportInitialize)rbNoCompress.Properties).BeginInit();
            ((ISupportInitialize)groupControl1).BeginInit();
            groupControl1.SuspendLayout();
            ((ISupportInitialize)groupControl2).BeginInit();
            groupControl2.SuspendLayout();
            SuspendLayout();
            // 
            // lblPassword
            // 
            lblPassword.AutoSize = true;
            lblPassword.Location = new Point(46, 110);
            lblPassword.Name = StringTable.DecodedString241();
            lblPassword.Size = new Size(53, 13);
            lblPassword.TabIndex = 54;
            lblPassword.Text = StringTable.DecodedString242();
            // 
            // txtPassword
            // 
            txtPassword.Location = new Point(49, 128);
            txtPassword.Name = StringTable.DecodedString603();
            txtPassword.Properties.PasswordChar = '*';
            txtPassword.Size = new Size(237, 20);
            txtPassword.TabIndex = 53;
            // 
            // ckPassword
            // 
            ckPassword.Location = new Point(28, 86);
            ckPassword.Name = StringTable.DecodedString604();
            ckPassword.Properties.Caption = StringTable.DecodedString605();
            ckPassword.Size = new Size(117, 18);
            ckPassword.TabIndex = 52;
            ckPassword.CheckedChanged += new EventHandler(ckPassword_CheckedChanged);
            // 
            // lblLevel
            // 
            lblLevel.AutoSize = true;
            lblLevel.Location = new Point(27, 35);
            lblLevel.Name = StringTable.DecodedString606();
            lblLevel.Size = new Size(92, 13);
            lblLevel.TabIndex = 51;
            lblLevel.Text = StringTable.DecodedString607();
            // 
            // comboBoxEdit1
            // 
            comboBoxEdit1.Location = new Point(30, 57);
            comboBoxEdit1.Name = StringTable.DecodedString608();
            comboBoxEdit1.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            comboBoxEdit1.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            comboBoxEdit1.Size = new Size(256, 20);
            comboBoxEdit1.TabIndex = 50;
            // 
            // ckConfirmOverwrite
            // 
            ckConfirmOverwrite.Location = new Point(195, 148);
            ckConfirmOverwrite.Name = StringTable.DecodedString609();
            ckConfirmOverwrite.Properties.Caption = StringTable.DecodedString610();
            ckConfirmOverwrite.Size = new Size(105, 18);
            ckConfirmOverwrite.TabIndex = 48;
            // 
            // rbOverwrite
            // 
            rbOverwrite.Location = new Point(45, 148);
            rbOverwrite.Name = StringTable.DecodedString611();
            rbOverwrite.Properties.Caption = StringTable.DecodedString612();
            rbOverwrite.Properties.CheckStyle = CheckStyles.Radio;
            rbOverwrite.Properties.RadioGroupIndex = 10;
            rbOverwrite.Properties.ReadOnly = true;
            rbOverwrite.Size = new Size(118, 18);
            rbOverwrite.TabIndex = 47;
            rbOverwrite.TabStop = false;
            rbOverwrite.Click += new EventHandler(rbOverwrite_CheckedChanged);
            // 
            // rbAppend
            // 
            rbAppend.EditValue = true;
            rbAppend.Location = new Point(45, 125);
            rbAppend.Name = StringTable.DecodedString613();
            rbAppend.Properties.Caption = StringTable.DecodedString614();
            rbAppend.Properties.CheckStyle = CheckStyles.Radio;
            rbAppend.Properties.RadioGroupIndex = 9;
            rbAppend.Properties.ReadOnly = true;
            rbAppend.Size = new Size(139, 18);
            rbAppend.TabIndex = 46;
            rbAppend.Click += new EventHandler(rbAppend_CheckedChanged);
            // 
            // simpleButton1
            // 
            simpleButton1.Location = new Point(354, 95);
            simpleButton1.Name = StringTable.DecodedString615();
            simpleButton1.Size = new Size(75, 23);
            simpleButton1.TabIndex = 45;
            simpleButton1.Text = StringTable.DecodedString484();
            simpleButton1.Click += new EventHandler(OpenFileDialogButton_Click);
            // 
            // txtOutputFile
            // 
            txtOutputFile.Location = new Point(48, 97);
            txtOutputFile.Name = StringTable.DecodedString616();
            txtOutputFile.Size = new Size(292, 20);
            txtOutputFile.TabIndex = 44;
            // 
            // rbArchive
            // 
            rbArchive.Location = new Point(26, 69);
            rbArchive.Name = StringTable.DecodedString617();
            rbArchive.Properties.Caption = StringTable.DecodedString618();
            rbArchive.Properties.CheckStyle = CheckStyles.Radio;
            rbArchive.Properties.RadioGroupIndex = 8;
            rbArchive.Properties.ReadOnly = true;
            rbArchive.Size = new Size(207, 18);
            rbArchive.TabIndex = 41;
            rbArchive.TabStop = false;
            rbArchive.Click += new EventHandler(rbArchiveRadio_CheckedChanged);
            // 
            // rbCompress
            // 
            rbCompress.Location = new Point(26, 46);
            rbCompress.Name = StringTable.DecodedString619();
            rbCompress.Properties.Caption = StringTable.DecodedString620();
            rbCompress.Properties.CheckStyle = CheckStyles.Radio;
            rbCompress.Properties.RadioGroupIndex = 7;
            rbCompress.Properties.ReadOnly = true;
            rbCompress.Size = new Size(228, 18);
            rbCompress.TabIndex = 40;
            rbCompress.TabStop = false;
            rbCompress.Click += new EventHandler(rbCompress_CheckedChanged);
            // 
            // rbNoCompress
            // 
            rbNoCompress.EditValue = true;
            rbNoCompress.Location = new Point(26, 23);
            rbNoCompress.Name = StringTable.DecodedString621();
            rbNoCompress.Properties.Caption = StringTable.DecodedString622();
            rbNoCompress.Properties.CheckStyle = CheckStyles.Radio;
            rbNoCompress.Properties.RadioGroupIndex = 6;
            rbNoCompress.Properties.ReadOnly = true;
            rbNoCompress.Size = new Size(105, 18);
            rbNoCompress.TabIndex = 39;
            rbNoCompress.Click += new EventHandler(rbNoCompress_CheckedChanged);
            // 
            // groupControl1
            // 
            groupControl1.Controls.Add(rbNoCompress);
            groupControl1.Controls.Add(rbCompress);
            groupControl1.Controls.Add(rbArchive);
            groupControl1.Controls.Add(txtOutputFile);
            groupControl1.Controls.Add(simpleButton1);
            groupControl1.Controls.Add(rbAppend);
            groupControl1.Controls.Add(rbOverwrite);
            groupControl1.Controls.Add(ckConfirmOverwrite);
            groupControl1.Location = new Point(12, 4);
            groupControl1.Name = StringTable.DecodedString532();
            groupControl1.Size = new Size(463, 185);
            groupControl1.TabIndex = 56;
            groupControl1.Text = StringTable.DecodedString623();
            // 
            // groupControl2
            // 
            groupControl2.Controls.Add(lblPassword);
            groupControl2.Controls.Add(lblLevel);
            groupControl2.Controls.Add(txtPassword);
            groupControl2.Controls.Add(comboBoxEdit1);
            groupControl2.Controls.Add(ckPassword);
            groupControl2.Location = new Point(12, 180);
            groupControl2.Name = StringTable.DecodedString556();
            groupControl2.Size = new Size(463, 167);
            groupControl2.TabIndex = 57;
            groupControl2.Text = StringTable.DecodedString624();
            // 
            // ProfileExportTab
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupControl2);
            Controls.Add(groupControl1);
            Name = StringTable.DecodedString625();
            Size = new Size(492, 350);
            ((ISupportInitialize)txtPassword.Properties).EndInit();
            ((ISupportInitialize)ckPassword.Properties).EndInit();
            ((ISupportInitialize)comboBoxEdit1.Properties).EndInit();
            ((ISupportInitialize)ckConfirmOverwrite.Properties).EndInit();
            ((ISupportInitialize)rbOverwrite.Properties).EndInit();
            ((ISupportInitialize)rbAppend.Properties).EndInit();
            ((ISupportInitialize)txtOutputFile.Properties).EndInit();
            ((ISupportInitialize)rbArchive.Properties).EndInit();
            ((ISupportInitialize)rbCompress.Properties).EndInit();
            ((ISupportInitialize)rbNoCompress.Properties).EndInit();
            ((ISupportInitialize)groupControl1).EndInit();
            groupControl1.ResumeLayout(false);
            ((ISupportInitialize)groupControl2).EndInit();
            groupControl2.ResumeLayout(false);
            groupControl2.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
