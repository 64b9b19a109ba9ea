/*
 * Shows a trial notice whose texts depend on the expired flag given to the constructor. It offers
 * a help link, an OK button and a second button that closes with DialogResult.Ignore. The Load
 * handler replaces the designer texts. Only the Ignore button acts on the show-at-startup box,
 * switching startup or notify on through AddinSettings. OK closes with DialogResult.OK and changes
 * no setting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using App.Strings;
using ProfileTabs;

namespace MessageExport.GUI {
    public class TrialExpiredDialog : XtraForm {
        private System.ComponentModel.IContainer components;
        private SimpleButton ok;
        private SimpleButton cancel;
        private LabelControl message;
        private PictureEdit pictureEdit1;
        private LinkLabel linkLabel;
        private CheckEdit showAtStartup;
        private bool expired = true;

        public TrialExpiredDialog(bool expired) {
            this.expired = expired;
            InitializeComponent();
        }

		#region Control constructor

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrialExpiredDialog));
            this.ok = new DevExpress.XtraEditors.SimpleButton();
            this.cancel = new DevExpress.XtraEditors.SimpleButton();
            this.message = new DevExpress.XtraEditors.LabelControl();
            this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
            this.linkLabel = new System.Windows.Forms.LinkLabel();
            this.showAtStartup = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.showAtStartup.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // ok
            // 
            this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok.Location = new System.Drawing.Point(145, 103);
            this.ok.Name = StringTable.DecodedString246();
            this.ok.Size = new System.Drawing.Size(148, 23);
            this.ok.TabIndex = 0;
            this.ok.Text = StringTable.DecodedString511();
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // cancel
            // 
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.cancel.Location = new System.Drawing.Point(299, 103);
            this.cancel.Name = StringTable.DecodedString244();
            this.cancel.Size = new System.Drawing.Size(148, 23);
            this.cancel.TabIndex = 1;
            this.cancel.Text = StringTable.DecodedString245();
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // message
            // 
            this.message.AllowHtmlString = true;
            this.message.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.message.Location = new System.Drawing.Point(64, 6);
            this.message.Name = StringTable.DecodedString239();
            this.message.Size = new System.Drawing.Size(383, 39);
            this.message.TabIndex = 4;
            this.message.Text = StringTable.DecodedString512();
            // 
            // pictureEdit1
            // 
            this.pictureEdit1.EditValue = resources.GetObject(StringTable.DecodedString513());
            this.pictureEdit1.Location = new System.Drawing.Point(15, 12);
            this.pictureEdit1.Name = StringTable.DecodedString375();
            this.pictureEdit1.Properties.AllowFocused = false;
            this.pictureEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pictureEdit1.Properties.Appearance.ForeColor = System.Drawing.Color.Transparent;
            this.pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
            this.pictureEdit1.Properties.Appearance.Options.UseForeColor = true;
            this.pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureEdit1.Properties.ReadOnly = true;
            this.pictureEdit1.Properties.ShowMenu = false;
            this.pictureEdit1.ShowToolTips = false;
            this.pictureEdit1.Size = new System.Drawing.Size(42, 42);
            this.pictureEdit1.TabIndex = 5;
            // 
            // linkLabel
            // 
            this.linkLabel.AutoSize = true;
            this.linkLabel.Location = new System.Drawing.Point(64, 58);
            this.linkLabel.Name = StringTable.DecodedString514();
            this.linkLabel.Size = new System.Drawing.Size(346, 13);
            this.linkLabel.TabIndex = 2;
            this.linkLabel.TabStop = true;
            this.linkLabel.Text = StringTable.DecodedString507();
            this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.label_linkClick);
            // 
            // showAtStartup
            // 
            this.showAtStartup.Location = new System.Drawing.Point(9, 107);
            this.showAtStartup.Name = StringTable.DecodedString515();
            this.showAtStartup.Properties.Caption = StringTable.DecodedString516();
            this.showAtStartup.Size = new System.Drawing.Size(129, 19);
            this.showAtStartup.TabIndex = 3;
            // 
            // TrialExpiredDialog
            // 
            this.AcceptButton = this.ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(459, 138);
            this.ControlBox = false;
            this.Controls.Add(this.showAtStartup);
            this.Controls.Add(this.linkLabel);
            this.Controls.Add(this.pictureEdit1);
            this.Controls.Add(this.message);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.DecodedString152())));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.DecodedString517();
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringTable.DecodedString508();
            this.Load += new System.EventHandler(this.MobileListForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.showAtStartup.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
		#endregion

		#region Control methods
		private void label_linkClick(object sender, LinkLabelLinkClickedEventArgs e) {
            AddinSettings.OpenHelpFile();
        }
        private void ok_Click(object sender, EventArgs e) {

        }
        /// <summary>
        /// This also runs on Escape, since this button is the CancelButton. Example: box checked
        /// and expired true calls SetStartupEnabled(true). Box checked and expired false calls
        /// SetNotifyEnabled(true). Box unchecked leaves settings untouched.
        /// </summary>
        private void cancel_Click(object sender, EventArgs e) {
            if (showAtStartup.Checked) {
                if (expired) {
                    AddinSettings.SetStartupEnabled(true);
                } else {
                    AddinSettings.SetNotifyEnabled(true);
                }
            }
        }
			
		#endregion
		/// <summary>
		/// Both branches take the link text from the same string; only the message and the window
		/// title differ.
		/// </summary>
		private void MobileListForm_Load(object sender, EventArgs e) {
            if (expired) {
                this.message.Text = StringTable.DecodedString506();
                this.linkLabel.Text = StringTable.DecodedString507();
                this.Text = StringTable.DecodedString508();
            } else {
                this.message.Text = StringTable.DecodedString509();
                this.linkLabel.Text = StringTable.DecodedString507();
                this.Text = StringTable.DecodedString510();
            }
        }
	}

}
