/*
 * Builds a folder tree and a control that wraps it. FolderTreeView makes its roots in the
 * constructor: a Bookmarks node, the user's profile, Documents and Desktop folders, and each
 * logical drive. Every folder node starts with one blank child and lists its visible subfolders
 * the first time it expands. ExplorerTreeControl adds a toolbar and an optional context menu whose
 * commands only raise events carrying paths. It never edits BookmarksList itself, so the handlers
 * must change the list and call InitializeBookmarksTree to show the change. SelectedFolder follows
 * the tree's selection and the folder that items are dropped on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace Zaltenor.Forms
{
    /// <summary>
    /// Carries the paths an event is about: the one selected folder for the bookmark events, or the
    /// files chosen for a new mail.
    /// </summary>
    public class PathsSelectArgs : EventArgs
    {
        public PathsSelectArgs(List<string> paths)
        {
            Paths = paths;
        }

        public List<string> Paths { get; private set; }
    }

    /// <summary>
    /// A tree of the file system: a Bookmarks branch built from BookmarksList, the user's folders and
    /// the drives. Each folder node holds its path in Tag and lists its subfolders when first expanded.
    /// </summary>
    public class FolderTreeView : TreeView
    {
        /// <summary>
        /// Its Tag stays null, so it is never loaded lazily, drops on it are ignored, and selecting
        /// it sets SelectedFolder to null.
        /// </summary>
        readonly TreeNode _bookmarks = new TreeNode("Bookmarks") { Name = "bookmarks" };

        public FolderTreeView()
        {
            Name = "folderTree";
            HideSelection = false;
            AllowDrop = true;
            Nodes.Add(_bookmarks);
            string[] userFolders =
            {
                Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                Environment.GetFolderPath(Environment.SpecialFolder.Desktop)
            };
            // Skips empty results and folders that do not exist. Distinct keeps a single node when
            // two of these folders resolve to the same path string.
            foreach (string folder in userFolders.Where(f => f.Length > 0 && Directory.Exists(f)).Distinct())
                AddFolder(Nodes, folder, Path.GetFileName(folder));
            // A drive root such as C:\ is used both as the node's text and as its path.
            foreach (string drive in Directory.GetLogicalDrives())
                AddFolder(Nodes, drive, drive);
        }

        public List<DirectoryInfo> BookmarksList { get; set; }

        internal TreeNode BookmarksNode
        {
            get { return _bookmarks; }
        }

        /// <summary>
        /// Rebuilds the bookmark children from BookmarksList, and a null list leaves the branch
        /// empty. Nothing watches the list, so call this after each change to it.
        /// </summary>
        public void InitializeBookmarksTree()
        {
            _bookmarks.Nodes.Clear();
            if (BookmarksList != null)
                foreach (DirectoryInfo folder in BookmarksList)
                    AddFolder(_bookmarks.Nodes, folder.FullName, folder.Name);
            _bookmarks.Expand();
        }

        /// <summary>
        /// The blank child has a null Tag. It makes the expand glyph show and marks the node as not
        /// yet loaded.
        /// </summary>
        static void AddFolder(TreeNodeCollection nodes, string path, string text)
        {
            TreeNode node = nodes.Add(text);
            node.Tag = path;
            node.Nodes.Add(new TreeNode());
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            // Loads only a folder node whose single child is still the blank placeholder. A loaded
            // node with exactly one real subfolder has a child with a Tag, so it is not listed
            // again.
            if (e.Node.Tag == null || e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Tag != null)
                return;
            // The placeholder goes first, so a folder that is empty or cannot be read ends with no
            // children and loses its expander.
            e.Node.Nodes.Clear();
            try
            {
                // Subfolders are sorted by name and hidden ones are left out. Access and I/O
                // errors, such as a drive with no media, are swallowed and leave the node empty.
                foreach (DirectoryInfo folder in new DirectoryInfo((string)e.Node.Tag).GetDirectories().OrderBy(d => d.Name))
                    if ((folder.Attributes & FileAttributes.Hidden) == 0)
                        AddFolder(e.Node.Nodes, folder.FullName, folder.Name);
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// The folder tree with a toolbar: add the selected folder to the bookmarks, remove the selected
    /// bookmark, and start a new mail from chosen files. Items dropped on a folder select it and
    /// raise DragDropped.
    /// </summary>
    public class ExplorerTreeControl : UserControl
    {
        /// <summary>
        /// Only its background color is used, and it is copied to the tree once, when the control
        /// is created.
        /// </summary>
        readonly AppearanceObject _appearance = new AppearanceObject();
        readonly FolderTreeView _tree = new FolderTreeView { Dock = DockStyle.Fill };
        readonly ToolStrip _toolBar = new ToolStrip { Name = "toolBar", Dock = DockStyle.Top };
        readonly ContextMenuStrip _menu = new ContextMenuStrip();
        bool _toolBarEnabled = true;

        public ExplorerTreeControl()
        {
            _toolBar.Items.Add(new ToolStripButton("Add", null, OnAddBookmark, "btnAddBookmark") { ToolTipText = "Add bookmark" });
            _toolBar.Items.Add(new ToolStripButton("Remove", null, OnRemoveBookmark, "btnRemoveBookmark") { ToolTipText = "Remove bookmark" });
            _toolBar.Items.Add(new ToolStripButton("New mail", null, OnNewMailFromFiles, "btnNewMailFromFiles") { ToolTipText = "New mail from files" });
            _menu.Items.Add("Add bookmark", null, OnAddBookmark);
            _menu.Items.Add("Remove bookmark", null, OnRemoveBookmark);
            _menu.Items.Add("New mail from files", null, OnNewMailFromFiles);
            // A node without a path, such as the Bookmarks root, sets SelectedFolder to null, and
            // that disables Add bookmark.
            _tree.AfterSelect += (sender, e) => SelectedFolder = e.Node.Tag as string;
            // Any drag entering the tree is offered as a copy, whatever data it carries.
            _tree.DragEnter += (sender, e) => e.Effect = DragDropEffects.Copy;
            _tree.DragDrop += OnDragDrop;
            Controls.Add(_tree);
            Controls.Add(_toolBar);
        }

        public event EventHandler<PathsSelectArgs> AddedToBookmarks;
        public event EventHandler DragDropped;
        public event EventHandler<PathsSelectArgs> NewMailFromFiles;
        public event EventHandler<PathsSelectArgs> RemovedFromBookmarks;

        public AppearanceObject Appearance
        {
            get { return _appearance; }
        }

        public FolderTreeView FolderTree
        {
            get { return _tree; }
        }

        /// <summary>The tree's context menu, with the toolbar's commands.</summary>
        public bool MenuEnabled
        {
            get { return _tree.ContextMenuStrip != null; }
            // The menu always exists, and this only attaches it to the tree or detaches it. It is
            // off until set, because the tree starts with no context menu.
            set { _tree.ContextMenuStrip = value ? _menu : null; }
        }

        public int SelectTimeout { get; set; }

        /// <summary>
        /// Setting it from outside does not move the tree's selection, yet Add bookmark uses this
        /// value and not the selected node.
        /// </summary>
        public string SelectedFolder { get; set; }

        public bool ToolBarEnabled
        {
            get { return _toolBarEnabled; }
            // Only hides or shows the toolbar; the context menu is left as it is.
            set { _toolBarEnabled = _toolBar.Visible = value; }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Read once; changes made to Appearance later do not reach the tree.
            if (_appearance.Options.UseBackColor)
                _tree.BackColor = _appearance.BackColor;
        }

        void OnAddBookmark(object sender, EventArgs e)
        {
            // Does nothing without a selected folder or a listener.
            if (SelectedFolder != null && AddedToBookmarks != null)
                AddedToBookmarks(this, new PathsSelectArgs(new List<string> { SelectedFolder }));
        }

        void OnRemoveBookmark(object sender, EventArgs e)
        {
            TreeNode node = _tree.SelectedNode;
            // Only a direct child of Bookmarks counts, so a subfolder under a bookmark, or any
            // other folder, cannot be removed this way.
            if (node != null && node.Parent == _tree.BookmarksNode && RemovedFromBookmarks != null)
                RemovedFromBookmarks(this, new PathsSelectArgs(new List<string> { (string)node.Tag }));
        }

        void OnNewMailFromFiles(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Multiselect = true })
            {
                // Raised only when the dialog returns OK, with the full names of all the chosen
                // files.
                if (dialog.ShowDialog(this) == DialogResult.OK && NewMailFromFiles != null)
                    NewMailFromFiles(this, new PathsSelectArgs(dialog.FileNames.ToList()));
            }
        }

        void OnDragDrop(object sender, DragEventArgs e)
        {
            // Drop coordinates arrive in screen space and are converted to the tree's. If the
            // point misses every node, the current selection is used as the target.
            TreeNode node = _tree.GetNodeAt(_tree.PointToClient(new Point(e.X, e.Y))) ?? _tree.SelectedNode;
            if (node == null || node.Tag == null)
                return;
            _tree.SelectedNode = node;
            // The target becomes SelectedFolder before DragDropped is raised, so handlers read it
            // from there. The dropped data itself is not passed on.
            SelectedFolder = (string)node.Tag;
            if (DragDropped != null)
                DragDropped(this, EventArgs.Empty);
        }
    }
}
