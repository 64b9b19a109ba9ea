namespace MessageExport.GUI
{
    partial class ProfileForm_AfterExport
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._all_shell_cmd = new DevExpress.XtraEditors.TextEdit();
            this._chk_all_exec_shell = new DevExpress.XtraEditors.CheckEdit();
            this._each_shell_cmd = new DevExpress.XtraEditors.TextEdit();
            this._chk_open_dst_folder = new DevExpress.XtraEditors.CheckEdit();
            this._chk_each_exec_shell = new DevExpress.XtraEditors.CheckEdit();
            this._chk_each_ask_before_remove = new DevExpress.XtraEditors.CheckEdit();
            this._chk_all_remove_src_msg = new DevExpress.XtraEditors.CheckEdit();
            this._chk_all_ask_before_remove = new DevExpress.XtraEditors.CheckEdit();
            this._chk_each_print = new DevExpress.XtraEditors.CheckEdit();
            this._chk_keep_msg_attributes = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this._all_shell_cmd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_all_exec_shell.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._each_shell_cmd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_open_dst_folder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_each_exec_shell.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_each_ask_before_remove.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_all_remove_src_msg.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_all_ask_before_remove.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_each_print.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_keep_msg_attributes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _all_shell_cmd
            // 
            this._all_shell_cmd.Location = new System.Drawing.Point(45, 158);
            this._all_shell_cmd.Name = "_all_shell_cmd";
            this._all_shell_cmd.Size = new System.Drawing.Size(362, 20);
            this._all_shell_cmd.TabIndex = 43;
            // 
            // _chk_all_exec_shell
            // 
            this._chk_all_exec_shell.Location = new System.Drawing.Point(26, 133);
            this._chk_all_exec_shell.Name = "_chk_all_exec_shell";
            this._chk_all_exec_shell.Properties.Caption = "Execute shell command";
            this._chk_all_exec_shell.Size = new System.Drawing.Size(138, 19);
            this._chk_all_exec_shell.TabIndex = 42;
            this._chk_all_exec_shell.CheckedChanged += new System.EventHandler(this._chk_all_exec_shell_CheckedChanged);
            // 
            // _each_shell_cmd
            // 
            this._each_shell_cmd.Location = new System.Drawing.Point(45, 104);
            this._each_shell_cmd.Name = "_each_shell_cmd";
            this._each_shell_cmd.Size = new System.Drawing.Size(362, 20);
            this._each_shell_cmd.TabIndex = 41;
            // 
            // _chk_open_dst_folder
            // 
            this._chk_open_dst_folder.Location = new System.Drawing.Point(26, 108);
            this._chk_open_dst_folder.Name = "_chk_open_dst_folder";
            this._chk_open_dst_folder.Properties.Caption = "Open destination folder";
            this._chk_open_dst_folder.Size = new System.Drawing.Size(135, 19);
            this._chk_open_dst_folder.TabIndex = 40;
            this._chk_open_dst_folder.CheckedChanged += new System.EventHandler(this._chk_open_dst_folder_CheckedChanged);
            // 
            // _chk_each_exec_shell
            // 
            this._chk_each_exec_shell.Location = new System.Drawing.Point(26, 79);
            this._chk_each_exec_shell.Name = "_chk_each_exec_shell";
            this._chk_each_exec_shell.Properties.Caption = "Execute shell command";
            this._chk_each_exec_shell.Size = new System.Drawing.Size(138, 19);
            this._chk_each_exec_shell.TabIndex = 39;
            this._chk_each_exec_shell.CheckedChanged += new System.EventHandler(this._chk_each_exec_shell_CheckedChanged);
            // 
            // _chk_each_ask_before_remove
            // 
            this._chk_each_ask_before_remove.Location = new System.Drawing.Point(60, 83);
            this._chk_each_ask_before_remove.Name = "_chk_each_ask_before_remove";
            this._chk_each_ask_before_remove.Properties.Caption = "Ask for each message";
            this._chk_each_ask_before_remove.Size = new System.Drawing.Size(144, 19);
            this._chk_each_ask_before_remove.TabIndex = 45;
            this._chk_each_ask_before_remove.CheckedChanged += new System.EventHandler(this._chk_each_ask_before_remove_CheckedChanged);
            // 
            // _chk_all_remove_src_msg
            // 
            this._chk_all_remove_src_msg.Location = new System.Drawing.Point(26, 33);
            this._chk_all_remove_src_msg.Name = "_chk_all_remove_src_msg";
            this._chk_all_remove_src_msg.Properties.Caption = "Remove all source messages";
            this._chk_all_remove_src_msg.Size = new System.Drawing.Size(215, 19);
            this._chk_all_remove_src_msg.TabIndex = 46;
            this._chk_all_remove_src_msg.CheckedChanged += new System.EventHandler(this._chk_all_remove_src_msg_CheckedChanged);
            // 
            // _chk_all_ask_before_remove
            // 
            this._chk_all_ask_before_remove.Location = new System.Drawing.Point(43, 58);
            this._chk_all_ask_before_remove.Name = "_chk_all_ask_before_remove";
            this._chk_all_ask_before_remove.Properties.Caption = "Ask before remove";
            this._chk_all_ask_before_remove.Size = new System.Drawing.Size(142, 19);
            this._chk_all_ask_before_remove.TabIndex = 47;
            this._chk_all_ask_before_remove.CheckedChanged += new System.EventHandler(this._chk_all_ask_before_remove_CheckedChanged);
            // 
            // _chk_each_print
            // 
            this._chk_each_print.Location = new System.Drawing.Point(26, 54);
            this._chk_each_print.Name = "_chk_each_print";
            this._chk_each_print.Properties.Caption = "Print exported messages";
            this._chk_each_print.Size = new System.Drawing.Size(215, 19);
            this._chk_each_print.TabIndex = 48;
            // 
            // _chk_keep_msg_attributes
            // 
            this._chk_keep_msg_attributes.Location = new System.Drawing.Point(26, 29);
            this._chk_keep_msg_attributes.Name = "_chk_keep_msg_attributes";
            this._chk_keep_msg_attributes.Properties.Caption = "Keep exported messages properties";
            this._chk_keep_msg_attributes.Size = new System.Drawing.Size(298, 19);
            this._chk_keep_msg_attributes.TabIndex = 51;
            this._chk_keep_msg_attributes.CheckedChanged += new System.EventHandler(this._chk_keep_msg_attributes_CheckedChanged);
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this._chk_keep_msg_attributes);
            this.groupControl1.Controls.Add(this._chk_each_print);
            this.groupControl1.Controls.Add(this._chk_each_exec_shell);
            this.groupControl1.Controls.Add(this._each_shell_cmd);
            this.groupControl1.Location = new System.Drawing.Point(12, 4);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(466, 140);
            this.groupControl1.TabIndex = 52;
            this.groupControl1.Text = "For each item";
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this._chk_all_remove_src_msg);
            this.groupControl2.Controls.Add(this._chk_open_dst_folder);
            this.groupControl2.Controls.Add(this._chk_all_ask_before_remove);
            this.groupControl2.Controls.Add(this._chk_all_exec_shell);
            this.groupControl2.Controls.Add(this._all_shell_cmd);
            this.groupControl2.Controls.Add(this._chk_each_ask_before_remove);
            this.groupControl2.Location = new System.Drawing.Point(12, 149);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(466, 198);
            this.groupControl2.TabIndex = 53;
            this.groupControl2.Text = "After whole export";
            // 
            // ProfileForm_AfterExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl2);
            this.Controls.Add(this.groupControl1);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "ProfileForm_AfterExport";
            this.Size = new System.Drawing.Size(492, 350);
            ((System.ComponentModel.ISupportInitialize)(this._all_shell_cmd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_all_exec_shell.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._each_shell_cmd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_open_dst_folder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_each_exec_shell.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_each_ask_before_remove.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_all_remove_src_msg.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_all_ask_before_remove.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_each_print.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chk_keep_msg_attributes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.TextEdit _all_shell_cmd;
        private DevExpress.XtraEditors.CheckEdit _chk_all_exec_shell;
        private DevExpress.XtraEditors.TextEdit _each_shell_cmd;
        private DevExpress.XtraEditors.CheckEdit _chk_open_dst_folder;
        private DevExpress.XtraEditors.CheckEdit _chk_each_exec_shell;
        private DevExpress.XtraEditors.CheckEdit _chk_each_ask_before_remove;
        private DevExpress.XtraEditors.CheckEdit _chk_all_remove_src_msg;
        private DevExpress.XtraEditors.CheckEdit _chk_all_ask_before_remove;
        private DevExpress.XtraEditors.CheckEdit _chk_each_print;
        private DevExpress.XtraEditors.CheckEdit _chk_keep_msg_attributes;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.GroupControl groupControl2;
    }
}
