/*
 * Asks the user for a single line of text and exposes it through CusText. The OK handler rejects
 * blank input, and input containing an invalid path character or a character from an extra string
 * table entry; in either case it shows a message box and leaves the dialog open. Only valid input
 * sets DialogResult to OK, which closes a modal dialog. Cancel closes it through its preset
 * DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

using MessageCenter;
using MessageCenter.License;

using Microsoft.Office.Interop.Outlook;
using ProfileTabs;
using MessageCenter.Utils;
using System.IO;

using App.Strings;
namespace MessageExport.GUI
{
    public class CustomNameFieldDialog : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraEditors.LabelControl lblCus;

        private DevExpress.XtraEditors.TextEdit teCus;

        private DevExpress.XtraEditors.SimpleButton btnOK;

        private DevExpress.XtraEditors.SimpleButton btnCancel;
        public CustomNameFieldDialog()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Returns the raw, untrimmed text, which can also be read after the dialog was cancelled.
        /// </summary>
        public string CusText
        {
            get { return this.teCus.Text; }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Starts from the platform's invalid path characters and appends the extra ones, so a
            // single IndexOfAny call checks both sets.
            string invalidChars = new string(Path.GetInvalidPathChars());
            invalidChars += StringTable.DecodedString227();
            // Whitespace-only text counts as empty, but the character check below runs on the
            // untrimmed text.
            if (this.teCus.Text.Trim() == string.Empty)
            {
                MessageBox.Show(this.Owner, StringTable.DecodedString228());
            }
            else if (this.teCus.Text.IndexOfAny(invalidChars.ToCharArray()) >= 0)
            {
                MessageBox.Show(this.Owner, StringTable.DecodedString229());
            }
            else
            {
                this.DialogResult = DialogResult.OK;

            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
		
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lblCus = new DevExpress.XtraEditors.LabelControl();
            this.teCus = new DevExpress.XtraEditors.TextEdit();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.teCus.Properties)).BeginInit();
            this.SuspendLayout();
            this.lblCus.Location = new System.Drawing.Point(12, 6);
            this.lblCus.Name = StringTable.DecodedString230();
            this.lblCus.Size = new System.Drawing.Size(22, 13);
            this.lblCus.TabIndex = 0;
            this.lblCus.Text = StringTable.DecodedString231();
            this.teCus.Location = new System.Drawing.Point(12, 22);
            this.teCus.Name = StringTable.DecodedString232();
            this.teCus.Size = new System.Drawing.Size(317, 20);
            this.teCus.TabIndex = 1;
            this.btnOK.Location = new System.Drawing.Point(92, 58);
            this.btnOK.Name = StringTable.DecodedString233();
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = StringTable.DecodedString234();
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(173, 58);
            this.btnCancel.Name = StringTable.DecodedString235();
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = StringTable.DecodedString236();
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(341, 92);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.teCus);
            this.Controls.Add(this.lblCus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.DecodedString237();
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringTable.DecodedString238();
            ((System.ComponentModel.ISupportInitialize)(this.teCus.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }

}
