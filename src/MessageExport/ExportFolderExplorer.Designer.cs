using System;
using System.Collections.Generic;
using System.Linq;

using Zaltenor.Forms;
using ProfileTabs;

namespace MessageExport {
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    internal class ExportFolderExplorer : ObroVik.OL.ADXOlForm {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        public static event DoStartExportHandler DoStartExport;
        public static event DoNewMailFromFilesHandler DoNewMailFromFiles;

        public ExportFolderExplorer()
            :base(){
            InitializeComponent();
            ResetBookmarks();
            this.folderTreeControl1.FolderTree.InitializeBookmarksTree();
            this.folderTreeControl1.MenuEnabled = false;
            }

        private void ResetBookmarks() {
            List<System.IO.DirectoryInfo> bookmarks = new List<System.IO.DirectoryInfo>();
            List<string> bookmarks_remove = new List<string>();
            if(MLSettings.Default.Favorites != null && MLSettings.Default.Favorites.Count>0) {
                foreach(string fav in MLSettings.Default.Favorites) {
                    System.IO.DirectoryInfo item = new System.IO.DirectoryInfo(fav);
                    if(item.Exists) {
                        bookmarks.Add(item);
                    } else {
                        bookmarks_remove.Add(fav);
                    }
                }
            }
            foreach(string fav in bookmarks_remove) {
                MLSettings.Default.Favorites.Remove(fav);
            }
            bookmarks = bookmarks.OrderBy(x => x.Name).ToList();
            folderTreeControl1.FolderTree.BookmarksList = bookmarks;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportFolderExplorer));
            this.folderTreeControl1 = new ExplorerTreeControl();
            this.SuspendLayout();
            // 
            // folderTreeControl1
            // 
            this.folderTreeControl1.Appearance.BackColor = System.Drawing.Color.White;
            this.folderTreeControl1.Appearance.Options.UseBackColor = true;
            this.folderTreeControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.folderTreeControl1.Location = new System.Drawing.Point(0, 0);
            this.folderTreeControl1.MenuEnabled = false;
            this.folderTreeControl1.Name = "folderTreeControl1";
            this.folderTreeControl1.SelectedFolder = null;
            this.folderTreeControl1.SelectTimeout = 0;
            this.folderTreeControl1.Size = new System.Drawing.Size(256, 323);
            this.folderTreeControl1.TabIndex = 2;
            this.folderTreeControl1.ToolBarEnabled = true;
            this.folderTreeControl1.DragDropped += new System.EventHandler(this.folderTreeControl1_DragDropped);
            this.folderTreeControl1.NewMailFromFiles += folderTreeControl1_NewMailFromFiles;
            this.folderTreeControl1.AddedToBookmarks += folderTreeControl1_AddedToBookmarks;
            this.folderTreeControl1.RemovedFromBookmarks += folderTreeControl1_RemovedFromBookmarks;
            // 
            // ExportFolderExplorer
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(256, 323);
            this.Controls.Add(this.folderTreeControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ExportFolderExplorer";
            this.Text = "Export";
            this.ADXBeforeFormShow += new ObroVik.OL.ADXOlForm.BeforeFormShow_EventHandler(this.ExportFolderExplorer_ADXBeforeFormShow);
            this.ResumeLayout(false);

        }

        void folderTreeControl1_NewMailFromFiles(object sender, PathsSelectArgs e) {
            if (DoNewMailFromFiles != null) {
                DoNewMailFromFiles.Invoke(sender, e);
            }
        }

        void folderTreeControl1_AddedToBookmarks(object sender, PathsSelectArgs e) {
            if (MLSettings.Default.Favorites == null)
                MLSettings.Default.Favorites = new System.Collections.Specialized.StringCollection();
            foreach(string path in e.Paths)
                if(!MLSettings.Default.Favorites.Contains(path))
                    MLSettings.Default.Favorites.Add(path);
            MLSettings.Default.Save();
            ResetBookmarks();
            this.folderTreeControl1.FolderTree.InitializeBookmarksTree();
        }

        void folderTreeControl1_RemovedFromBookmarks(object sender, PathsSelectArgs e) {
            if (MLSettings.Default.Favorites == null)
                MLSettings.Default.Favorites = new System.Collections.Specialized.StringCollection();
            foreach (string path in e.Paths)
                if (MLSettings.Default.Favorites.Contains(path))
                    MLSettings.Default.Favorites.Remove(path);
            MLSettings.Default.Save();
            ResetBookmarks();
            this.folderTreeControl1.FolderTree.InitializeBookmarksTree();
        }

        private void ExportFolderExplorer_ADXBeforeFormShow() {
            this.Visible = AddinServices.IsFormVisible();
        }

        #endregion

        private ExplorerTreeControl folderTreeControl1;


        private void folderTreeControl1_DragDropped(object sender, EventArgs e) {
            AddinServices.SetCurrentFolder(this.folderTreeControl1.SelectedFolder);
            if(DoStartExport != null)
                DoStartExport.Invoke(false, sender);
            }

        }
}
