// Stand-in for Microsoft Outlook's interop assembly (Microsoft.Office.Interop.Outlook): the host program, which
// is not rebuilt here. It holds stores, folders and mail items in memory, read from a mailbox folder:
//
//   <mailbox>/<store display name>/<Outlook folder>/[<subfolder>/...]<item>.eml  (+ attachment files beside it)
//
// The default folders are the store's "Inbox", "Sent Items" and "Deleted Items", made when first asked for. An item file is header lines,
// a blank line, then the body:
//   From: Name <address>          To: ...          Subject: ...
//   Date: 2024-05-01T10:00:00     (ISO 8601; the creation and received time)
//   Sent: no                      (optional; items are sent by default)
//   Content-Type: text/html       (optional; the body is then HTML)
//   Attachment: report.pdf        (one line per file lying beside the item file)
//   X-Property-<name>: value      (user properties, written back by Save)
// Entry ids are the hex of the path relative to the mailbox folder, so they survive a reload.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders { olFolderDeletedItems = 3, olFolderSentMail = 5, olFolderInbox = 6 }

    public enum OlItemType { olMailItem = 0 }

    public enum OlSaveAsType { olTXT = 0, olRTF = 1, olMSG = 3, olHTML = 5, olICal = 8 }

    public enum OlUserPropertyType { olText = 1 }

    public delegate void ApplicationEvents_11_NewMailExEventHandler(string EntryIDCollection);

    public interface _Application
    {
        NameSpace GetNamespace(string Type);
        NameSpace Session { get; }
        Explorer ActiveExplorer();
        MailItem CreateItem(OlItemType ItemType);
    }

    public class Application : _Application
    {
        private readonly NameSpace session;
        private readonly Explorer explorer;

        /// <summary>The items whose Display() was called, in order.</summary>
        public readonly List<MailItem> DisplayedItems = new List<MailItem>();

        public event ApplicationEvents_11_NewMailExEventHandler NewMailEx;

        public Application() : this(null) { }

        private Application(string mailbox)
        {
            session = new NameSpace(this, mailbox);
            explorer = new Explorer();
        }

        /// <summary>Loads a mailbox folder: one subfolder per store.</summary>
        public static Application FromFolder(string path)
        {
            var app = new Application(Path.GetFullPath(path).TrimEnd('/', '\\'));
            foreach (string dir in Directory.GetDirectories(app.session.mailbox).OrderBy(d => d, StringComparer.Ordinal))
                app.session.Stores.list.Add(new Store(app.session, dir));
            return app;
        }

        public NameSpace GetNamespace(string Type) { return session; }

        public NameSpace Session { get { return session; } }

        public Explorer ActiveExplorer() { return explorer; }

        public MailItem CreateItem(OlItemType ItemType)
        {
            // ItemType is ignored: this stub always makes a MailItem, whereas Outlook makes an
            // item of the requested type.
            var item = new MailItem(this) { Sent = false };
            item.CreationTime = item.ReceivedTime = DateTime.Now;
            return item;
        }

        /// <summary>New mail arrives: the message file (and its attachments) is copied into the store's Inbox,
        /// and NewMailEx is raised with the new item's entry id.</summary>
        public MailItem Deliver(string messageFile, string storeName)
        {
            MAPIFolder inbox = session.Stores[storeName].GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            MailItem item = MailItem.Read(this, messageFile);
            item.CreationTime = item.ReceivedTime = DateTime.Now;
            item.MoveTo(inbox, false);
            NewMailEx?.Invoke(item.EntryID);
            return item;
        }

        internal static string Id(string mailbox, string path)
        {
            string rel = path.Substring(mailbox.Length).TrimStart('/', '\\').Replace('\\', '/');
            return BitConverter.ToString(Encoding.UTF8.GetBytes(rel)).Replace("-", "");
        }
    }

    public class NameSpace
    {
        internal readonly Application app;
        internal readonly string mailbox;

        internal NameSpace(Application app, string mailbox)
        {
            this.app = app;
            this.mailbox = mailbox;
            Stores = new Stores();
        }

        public Stores Stores { get; }

        /// <summary>Shows the folder chooser, a tree of the stores and their folders. Answers the folder selected
        /// when OK is pressed, or null on Cancel or with none selected.</summary>
        public MAPIFolder PickFolder()
        {
            using (var form = new Form { Text = "Select Folder", Width = 320, Height = 420, StartPosition = FormStartPosition.CenterScreen })
            {
                var tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
                foreach (Store store in Stores.list)
                    tree.Nodes.Add(Node(store.GetRootFolder()));
                tree.ExpandAll();
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 140, Top = 8 };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 220, Top = 8 };
                var buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
                buttons.Controls.AddRange(new Control[] { ok, cancel });
                form.Controls.AddRange(new Control[] { tree, buttons });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                MAPIFolder picked = null;
                form.FormClosing += delegate { picked = tree.SelectedNode?.Tag as MAPIFolder; };
                return form.ShowDialog() == DialogResult.OK ? picked : null;
            }
        }

        private static TreeNode Node(MAPIFolder folder)
        {
            var node = new TreeNode(folder.Name) { Tag = folder };
            foreach (MAPIFolder sub in folder.Folders.list)
                node.Nodes.Add(Node(sub));
            return node;
        }

        public MailItem GetItemFromID(string EntryIDItem, object EntryIDStore = null)
        {
            MailItem item = AllFolders().SelectMany(f => f.list).FirstOrDefault(i => i.EntryID == EntryIDItem);
            if (item == null)
                throw new COMException("The item with entry id " + EntryIDItem + " was not found.");
            return item;
        }

        public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null)
        {
            MAPIFolder folder = AllFolders().FirstOrDefault(f => f.EntryID == EntryIDFolder);
            if (folder == null)
                throw new COMException("The folder with entry id " + EntryIDFolder + " was not found.");
            return folder;
        }

        private IEnumerable<MAPIFolder> AllFolders()
        {
            var stack = new Stack<MAPIFolder>(Stores.list.Select(s => s.GetRootFolder()));
            while (stack.Count > 0)
            {
                MAPIFolder f = stack.Pop();
                yield return f;
                foreach (MAPIFolder sub in f.Folders.list)
                    stack.Push(sub);
            }
        }
    }

    public class Stores
    {
        internal readonly List<Store> list = new List<Store>();

        public int Count { get { return list.Count; } }

        /// <summary>1-based position, or the display name.</summary>
        public Store this[object Index]
        {
            get
            {
                if (Index is string name)
                    return list.FirstOrDefault(s => s.DisplayName == name) ?? throw new COMException("No store " + name);
                return list[Convert.ToInt32(Index) - 1];
            }
        }
    }

    public class Store
    {
        private readonly MAPIFolder root;

        internal Store(NameSpace session, string dir)
        {
            Session = session;
            DisplayName = Path.GetFileName(dir);
            FilePath = dir;
            root = new MAPIFolder(this, null, dir);
        }

        internal NameSpace Session { get; }
        public string DisplayName { get; }
        public string FilePath { get; }
        public MAPIFolder GetRootFolder() { return root; }

        /// <summary>The folder of the default name under the root, made when the store has none yet.</summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            string name = FolderType == OlDefaultFolders.olFolderInbox ? "Inbox"
                : FolderType == OlDefaultFolders.olFolderSentMail ? "Sent Items" : "Deleted Items";
            MAPIFolder folder = root.Folders.list.FirstOrDefault(f => f.Name == name);
            if (folder == null)
                root.Folders.list.Add(folder = new MAPIFolder(this, root, Directory.CreateDirectory(Path.Combine(FilePath, name)).FullName));
            return folder;
        }
    }

    public class MAPIFolder
    {
        internal readonly List<MailItem> list = new List<MailItem>();
        internal readonly string dir;

        internal MAPIFolder(Store store, MAPIFolder parent, string dir)
        {
            Store = store;
            this.dir = dir;
            Name = Path.GetFileName(dir);
            FolderPath = parent == null ? "\\\\" + Name : parent.FolderPath + "\\" + Name;
            EntryID = Application.Id(store.Session.mailbox, dir);
            Folders = new Folders();
            foreach (string sub in Directory.GetDirectories(dir).OrderBy(d => d, StringComparer.Ordinal))
                Folders.list.Add(new MAPIFolder(store, this, sub));
            foreach (string file in Directory.GetFiles(dir, "*.eml").OrderBy(d => d, StringComparer.Ordinal))
            {
                MailItem item = MailItem.Read(store.Session.app, file);
                item.Parent = this;
                list.Add(item);
            }
        }

        public string Name { get; }
        public string EntryID { get; }
        public string FolderPath { get; }
        public Folders Folders { get; }
        public OlItemType DefaultItemType { get { return OlItemType.olMailItem; } }
        public Store Store { get; }

        public Items Items { get { return new Items(list); } }
    }

    public class Folders
    {
        internal readonly List<MAPIFolder> list = new List<MAPIFolder>();
    }

    public class Items : IEnumerable
    {
        private List<MailItem> list;

        /// <summary>A view of a folder's items: live until Sort or Restrict makes its own list.</summary>
        internal Items(List<MailItem> list) { this.list = list; }

        public int Count { get { return list.Count; } }

        public object this[object Index] { get { return list[Convert.ToInt32(Index) - 1]; } }

        public IEnumerator GetEnumerator() { return list.ToList().GetEnumerator(); }

        /// <summary>Sorts by [CreationTime], [ReceivedTime] or [Subject]; another property name keeps the order.</summary>
        public void Sort(string Property, object Descending = null)
        {
            Func<MailItem, object> key = Key(Property);
            if (key == null)
                return;
            var sorted = list.OrderBy(key).ToList();
            if (Descending != null && Convert.ToBoolean(Descending))
                sorted.Reverse();
            list = sorted;
        }

        /// <summary>Filters on comparisons of [CreationTime] or [ReceivedTime] with a quoted date, joined by AND,
        /// e.g. "[CreationTime] >= '05/01/2024 10:00'". A condition it cannot read restricts nothing: the add-in builds its
        /// filter from string-table placeholders, and it checks each item's time again itself.</summary>
        public Items Restrict(string Filter)
        {
            IEnumerable<MailItem> result = list;
            foreach (string part in Regex.Split(Filter, @"\s+AND\s+", RegexOptions.IgnoreCase))
            {
                Match m = Regex.Match(part, @"^\s*\[(CreationTime|ReceivedTime)\]\s*(>=|<=|<>|=|>|<)\s*(['""])(.*)\3\s*$",
                    RegexOptions.IgnoreCase);
                DateTime date;
                // Outlook understands many more properties and operators and rejects a filter it
                // cannot parse with an error; here such a part is skipped and leaves the items as
                // they are.
                if (!m.Success || !(DateTime.TryParse(m.Groups[4].Value, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
                    || DateTime.TryParse(m.Groups[4].Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)))
                    continue;
                bool creation = m.Groups[1].Value.Equals("CreationTime", StringComparison.OrdinalIgnoreCase);
                string op = m.Groups[2].Value;
                result = result.Where(i =>
                {
                    int c = (creation ? i.CreationTime : i.ReceivedTime).CompareTo(date);
                    return op == ">=" ? c >= 0 : op == "<=" ? c <= 0 : op == ">" ? c > 0 : op == "<" ? c < 0
                        : op == "=" ? c == 0 : c != 0;
                });
            }
            return new Items(result.ToList());
        }

        private static Func<MailItem, object> Key(string property)
        {
            switch (property.Trim('[', ']', ' ').ToLowerInvariant())
            {
                case "creationtime": return i => i.CreationTime;
                case "receivedtime": return i => i.ReceivedTime;
                case "subject": return i => i.Subject;
                default: return null;
            }
        }
    }

    public class Explorer
    {
        private readonly Selection selection = new Selection();

        public Selection Selection { get { return selection; } }

        public MAPIFolder CurrentFolder { get; set; }

        public void AddToSelection(object Item) { selection.list.Add(Item); }

        public void ClearSelection() { selection.list.Clear(); }
    }

    public class Selection
    {
        internal readonly List<object> list = new List<object>();

        public int Count { get { return list.Count; } }

        public object this[object Index] { get { return list[Convert.ToInt32(Index) - 1]; } }
    }

    public class MailItem
    {
        /// <summary>
        /// Only Read sets this field, so Body has no setter in this stub, while Outlook's
        /// MailItem.Body can be written.
        /// </summary>
        private string body = "";
        private string html;
        /// <summary>The item's message file, or null for an item made by CreateItem.</summary>
        private string file;

        internal MailItem(Application app)
        {
            Application = app;
            Attachments = new Attachments();
            UserProperties = new UserProperties();
        }

        public Application Application { get; }
        public string EntryID { get; private set; } = "";
        /// <summary>
        /// CreationTime and ReceivedTime are read-only in Outlook; here both can be set.
        /// </summary>
        public DateTime CreationTime { get; set; }
        public DateTime ReceivedTime { get; set; }
        public bool Sent { get; internal set; } = true;
        /// <summary>
        /// SenderName and SenderEmailAddress have public setters here; in Outlook both are
        /// read-only.
        /// </summary>
        public string SenderName { get; set; } = "";
        public string SenderEmailAddress { get; set; } = "";
        public string To { get; set; } = "";
        public string Subject { get; set; } = "";
        public Attachments Attachments { get; }
        public UserProperties UserProperties { get; }
        /// <summary>The folder that holds the item; null for a new or deleted item.</summary>
        public MAPIFolder Parent { get; internal set; }

        /// <summary>The plain body; an HTML item's is the text of its HTML.</summary>
        public string Body { get { return body; } }

        /// <summary>Writes the item back to its message file, with its user properties and new attachments.</summary>
        public void Save()
        {
            // An item from CreateItem has no file, so Save does nothing for it in this stub,
            // unlike Outlook, which saves a new mail item to the Drafts folder.
            if (file != null)
                Write(file, true);
        }

        public void SaveAs(string Path, object Type = null)
        {
            OlSaveAsType type = Type == null ? OlSaveAsType.olMSG : (OlSaveAsType)Convert.ToInt32(Type);
            string text;
            switch (type)
            {
                // olMSG writes this stub's own header-and-body text file, not Outlook's binary MSG
                // format.
                case OlSaveAsType.olMSG: Write(Path, false); return;
                case OlSaveAsType.olTXT: text = string.Join("\r\n", Header().Select(h => h[0] + ":\t" + h[1])) + "\r\n\r\n" + body; break;
                case OlSaveAsType.olHTML: text = AsHtml(); break;
                case OlSaveAsType.olRTF: text = AsRtf(); break;
                case OlSaveAsType.olICal: text = AsICal(); break;
                default: throw new COMException("Save as " + type + " is not supported.");
            }
            File.WriteAllText(Path, text, new UTF8Encoding(false));
        }

        /// <summary>Moves the item to its store's Deleted Items; deletes it for good when it is there already.</summary>
        public void Delete()
        {
            MAPIFolder deleted = Parent?.Store.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems);
            if (deleted != null && deleted != Parent)
            {
                MoveTo(deleted, true);
                return;
            }
            Parent?.list.Remove(this);
            Parent = null;
            if (file != null)
                File.Delete(file);
            file = null;
        }

        /// <summary>Shows the mail as one line on standard output: its subject and its attachments' file names.</summary>
        public void Display(object Modal = null)
        {
            // Outlook would open the item in its own window instead; here nothing is shown on
            // screen.
            Application.DisplayedItems.Add(this);
            Console.WriteLine("Mail \"" + Subject + "\" with attachments: " + string.Join(", ", Attachments.list.Select(a => a.FileName)));
        }

        /// <summary>Puts the item into a folder, writing its message file there (under a free name).</summary>
        internal void MoveTo(MAPIFolder folder, bool removeOld)
        {
            string name = System.IO.Path.GetFileNameWithoutExtension(file), target = System.IO.Path.Combine(folder.dir, name + ".eml");
            for (int n = 2; File.Exists(target); n++)
                target = System.IO.Path.Combine(folder.dir, name + " (" + n + ").eml");
            Write(target, true);
            if (removeOld)
            {
                Parent.list.Remove(this);
                File.Delete(file);
            }
            file = target;
            EntryID = Application.Id(folder.Store.Session.mailbox, target);
            Parent = folder;
            folder.list.Add(this);
        }

        internal static MailItem Read(Application app, string path)
        {
            var item = new MailItem(app) { file = System.IO.Path.GetFullPath(path) };
            string mailbox = app.Session.mailbox;
            if (mailbox != null && item.file.StartsWith(mailbox))
                item.EntryID = Application.Id(mailbox, item.file);
            string[] lines = File.ReadAllText(path).Replace("\r\n", "\n").Split('\n');
            int n = 0;
            bool isHtml = false;
            item.CreationTime = File.GetLastWriteTime(path);
            for (; n < lines.Length && lines[n] != ""; n++)
            {
                int colon = lines[n].IndexOf(':');
                if (colon < 0)
                    throw new FormatException(path + ": the header line \"" + lines[n] + "\" has no colon.");
                string key = lines[n].Substring(0, colon).Trim(), value = lines[n].Substring(colon + 1).Trim();
                switch (key.ToLowerInvariant())
                {
                    case "from":
                        Match m = Regex.Match(value, @"^(.*?)\s*<(.*)>$");
                        item.SenderName = m.Success ? m.Groups[1].Value.Trim('"') : value;
                        item.SenderEmailAddress = m.Success ? m.Groups[2].Value : value;
                        break;
                    case "to": item.To = value; break;
                    case "subject": item.Subject = value; break;
                    case "date": item.CreationTime = DateTime.Parse(value, CultureInfo.InvariantCulture); break;
                    case "sent": item.Sent = !value.Equals("no", StringComparison.OrdinalIgnoreCase); break;
                    case "content-type": isHtml = value.StartsWith("text/html", StringComparison.OrdinalIgnoreCase); break;
                    case "attachment":
                        item.Attachments.list.Add(new Attachment(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(item.file), value)));
                        break;
                    default:
                        if (key.StartsWith("X-Property-", StringComparison.OrdinalIgnoreCase))
                            item.UserProperties.Add(key.Substring(11), OlUserPropertyType.olText).Value = value;
                        break;
                }
            }
            item.ReceivedTime = item.CreationTime;
            string text = string.Join("\n", lines.Skip(n + 1));
            item.html = isHtml ? text : null;
            item.body = isHtml ? PlainText(text) : text;
            return item;
        }

        /// <summary>Writes the message file; with copyAttachments, attachment files not beside it are copied there.</summary>
        private void Write(string path, bool copyAttachments)
        {
            string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
            var sb = new StringBuilder();
            string from = SenderName != "" && SenderName != SenderEmailAddress && SenderEmailAddress != ""
                ? SenderName + " <" + SenderEmailAddress + ">" : SenderEmailAddress != "" ? SenderEmailAddress : SenderName;
            sb.Append("From: " + from + "\nTo: " + To + "\nSubject: " + Subject + "\nDate: "
                + CreationTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "\n");
            if (!Sent)
                sb.Append("Sent: no\n");
            if (html != null)
                sb.Append("Content-Type: text/html\n");
            foreach (Attachment a in Attachments.list)
            {
                if (copyAttachments && System.IO.Path.GetDirectoryName(a.source) != dir)
                {
                    string copy = System.IO.Path.Combine(dir, a.FileName);
                    File.Copy(a.source, copy, true);
                    a.source = copy;
                }
                sb.Append("Attachment: " + a.FileName + "\n");
            }
            foreach (UserProperty p in UserProperties.list)
                sb.Append("X-Property-" + p.Name + ": " + p.Value + "\n");
            sb.Append("\n").Append(html ?? body);
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }

        /// <summary>The header lines of the text, HTML and RTF formats.</summary>
        private List<string[]> Header()
        {
            var h = new List<string[]>
            {
                new[] { "From", SenderEmailAddress != "" && SenderName != SenderEmailAddress ? SenderName + " <" + SenderEmailAddress + ">" : SenderName },
                new[] { "Sent", ReceivedTime.ToString("f", CultureInfo.InvariantCulture) },
                new[] { "To", To },
                new[] { "Subject", Subject },
            };
            if (Attachments.Count > 0)
                h.Add(new[] { "Attachments", string.Join("; ", Attachments.list.Select(a => a.FileName)) });
            return h;
        }

        private string AsHtml()
        {
            string inner = html == null ? HtmlText(body) : Regex.Match(html, @"<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase) is Match m && m.Success ? m.Groups[1].Value : html;
            var sb = new StringBuilder("<html>\r\n<head>\r\n<meta charset=\"utf-8\">\r\n<title>" + WebUtility.HtmlEncode(Subject) + "</title>\r\n</head>\r\n<body>\r\n<p>\r\n");
            foreach (string[] h in Header())
                sb.Append("<b>" + h[0] + ":</b> " + WebUtility.HtmlEncode(h[1]) + "<br>\r\n");
            return sb.Append("</p>\r\n").Append(inner).Append("\r\n</body>\r\n</html>\r\n").ToString();
        }

        private string AsRtf()
        {
            var sb = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs20" + "\r\n");
            foreach (string[] h in Header())
                sb.Append(@"{\b " + h[0] + @":} " + Rtf(h[1]) + "\\par\r\n");
            return sb.Append("\\par\r\n").Append(Rtf(body)).Append("}\r\n").ToString();
        }

        private static string Rtf(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s.Replace("\r\n", "\n"))
            {
                if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
                else if (c == '\n') sb.Append("\\par\r\n");
                else if (c == '\t') sb.Append("\\tab ");
                else if (c > 127) sb.Append("\\u" + (short)c + "?");
                else sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>The mail as an iCalendar VEVENT at its received time.</summary>
        private string AsICal()
        {
            string utc = "yyyyMMdd'T'HHmmss'Z'";
            var lines = new List<string>
            {
                "BEGIN:VCALENDAR", "VERSION:2.0", "PRODID:-//Outlook stand-in//EN", "METHOD:PUBLISH", "BEGIN:VEVENT",
                "UID:" + (EntryID != "" ? EntryID : Guid.NewGuid().ToString("N")),
                "DTSTAMP:" + DateTime.UtcNow.ToString(utc, CultureInfo.InvariantCulture),
                "DTSTART:" + ReceivedTime.ToUniversalTime().ToString(utc, CultureInfo.InvariantCulture),
                "DTEND:" + ReceivedTime.ToUniversalTime().ToString(utc, CultureInfo.InvariantCulture),
                "SUMMARY:" + ICal(Subject),
                "ORGANIZER;CN=" + ICal(SenderName) + ":mailto:" + SenderEmailAddress,
                "DESCRIPTION:" + ICal(body),
                "END:VEVENT", "END:VCALENDAR",
            };
            var sb = new StringBuilder();
            foreach (string line in lines)
                for (int i = 0; i < line.Length; i += 74)
                    sb.Append(i == 0 ? "" : " ").Append(line.Substring(i, Math.Min(74, line.Length - i))).Append("\r\n");
            return sb.ToString();
        }

        private static string ICal(string s)
        {
            return s.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\n").Replace("\n", "\\n");
        }

        private static string HtmlText(string text)
        {
            return WebUtility.HtmlEncode(text).Replace("\r\n", "\n").Replace("\n", "<br>\r\n");
        }

        private static string PlainText(string html)
        {
            string s = Regex.Replace(html, @"<(script|style|head)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<br\s*/?>|</p>|</div>|</tr>", "\n", RegexOptions.IgnoreCase);
            return WebUtility.HtmlDecode(Regex.Replace(s, "<[^>]*>", "")).Trim();
        }
    }

    public class Attachments : IEnumerable
    {
        internal readonly List<Attachment> list = new List<Attachment>();

        public int Count { get { return list.Count; } }

        public Attachment this[object Index] { get { return list[Convert.ToInt32(Index) - 1]; } }

        /// <summary>Attaches the file at Source (a path).</summary>
        public Attachment Add(object Source)
        {
            // Outlook also accepts an Outlook item as Source; here anything but a string fails
            // this cast with an InvalidCastException.
            string path = System.IO.Path.GetFullPath((string)Source);
            if (!File.Exists(path))
                throw new COMException("Cannot find the file " + path + ".");
            var a = new Attachment(path);
            list.Add(a);
            return a;
        }

        public IEnumerator GetEnumerator() { return list.ToList().GetEnumerator(); }
    }

    public class Attachment
    {
        /// <summary>The file that holds the attachment's content.</summary>
        internal string source;

        internal Attachment(string source)
        {
            this.source = source;
            FileName = Path.GetFileName(source);
        }

        public string FileName { get; }

        public void SaveAsFile(string Path) { File.Copy(source, Path, true); }
    }

    public class UserProperties
    {
        internal readonly List<UserProperty> list = new List<UserProperty>();

        /// <summary>The property of that name, or null.</summary>
        public UserProperty Find(string Name, object Custom = null)
        {
            return list.FirstOrDefault(p => p.Name.Equals(Name, StringComparison.OrdinalIgnoreCase));
        }

        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            UserProperty p = Find(Name);
            if (p == null)
                list.Add(p = new UserProperty(Name));
            return p;
        }
    }

    public class UserProperty
    {
        internal UserProperty(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public object Value { get; set; } = "";
    }
}
