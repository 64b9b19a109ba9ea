/*
 * Exports a list of Outlook mail items to files as an export profile directs. Export resolves the
 * output folder and, when compressing, sets up a temporary staging folder and possibly an archive.
 * It then passes each item to ExportItem, which picks a subfolder and file name, writes the item
 * in the chosen format, and saves its attachments. The files then stay in place, are zipped per
 * item, or become archive entries that WriteArchive writes once at the end. The fields staging,
 * archive, oldEntries, archiveEntries, finalFiles and emptyNameIndex carry state across the items
 * of a run and are never reset. After the loop, the upload, shell commands, source deletion and
 * folder opening act on what the loop collected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using MessageCenter.GUI;
using MessageCenter.Utils;
using Microsoft.Office.Interop.Outlook;

namespace MessageCenter
{
    /// <summary>
    /// Exports Outlook mail items to files as an export profile says. Only an interactive run asks
    /// the user; an unattended run takes the branch that does not ask, or logs and skips.
    /// </summary>
    public class ItemExporter
    {
        /// <summary>User property holding the profile's history key on each item it exported.</summary>
        public const string HistoryPropertyName = "MessageExportHistory";
        /// <summary>User property set on each exported item when the profile marks them.</summary>
        public const string ExportedPropertyName = "MessageExported";

        // The points where an interactive run asks the user; tests replace them.
        /// <summary>Asks for the output folder; null when cancelled.</summary>
        public static Func<string> AskFolder = ShowFolderDialog;
        /// <summary>Asks for a file name, given the item's subject; null when cancelled.</summary>
        public static Func<string, string> AskName = ShowNamePrompt;
        /// <summary>Asks a yes/no question.</summary>
        public static Func<string, bool> Confirm = text => MessageBox.Show(text, "MessageExport", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        /// <summary>Lets the user pick attachments (names, preselection); null when cancelled.</summary>
        public static Func<string[], bool[], bool[]> SelectAttachments = ShowAttachmentsDialog;
        /// <summary>Opens a folder in the shell.</summary>
        public static Action<string> OpenFolder = folder => Process.Start(folder);

        /// <summary>
        /// The Windows set of forbidden characters, checked alongside Path.GetInvalidFileNameChars
        /// so that names stay valid on Windows even where the platform's own set is smaller.
        /// </summary>
        static readonly char[] InvalidFileNameChars = "\\/:*?\"<>|".ToCharArray();

        readonly ExportProfile profile;
        readonly bool interactive;
        readonly string currentFolder;
        readonly Log log = new Log("ItemExporter");
        /// <summary>
        /// Counter for the fallback names of items whose name comes out empty; it is incremented
        /// before use, so the first such name ends in "_1".
        /// </summary>
        int emptyNameIndex;
        /// <summary>
        /// Temporary folder used only when compressing; it stays null otherwise, and Export's
        /// finally deletes it.
        /// </summary>
        string staging;
        // Archive mode: the archive, the entries it keeps, and this export's entries (name -> staged file).
        string archive;
        /// <summary>
        /// Names of the entries already in the archive when this export appends to it. The
        /// comparison ignores case, so "A.txt" and "a.txt" count as the same entry.
        /// </summary>
        HashSet<string> oldEntries = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Keys are entry paths with '/' separators, such as "Inbox/Report.txt"; values are the
        /// staged files whose contents go into those entries.
        /// </summary>
        Dictionary<string, string> archiveEntries = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        // The files this export leaves: exported files, attachments, zips or the archive.
        List<string> finalFiles = new List<string>();

        /// <summary>
        /// currentFolder is consulted only when the profile fixes no folder and the run is
        /// interactive.
        /// </summary>
        public ItemExporter(ExportProfile profile, bool interactive, string currentFolder)
        {
            this.profile = profile;
            this.interactive = interactive;
            this.currentFolder = currentFolder;
        }

        public void Export(IList<MailItem> items)
        {
            // An empty list returns before any question is asked or any folder is created.
            if (items.Count == 0)
            {
                log.Info("Nothing to export.");
                return;
            }
            // The short-circuit means Confirm runs only in an interactive run, so an unattended
            // export never shows a message box.
            if (profile.DisplayDialogBeforeExport && interactive
                && !Confirm(string.Format("Export {0} item(s) with the profile '{1}'?", items.Count, profile.Name)))
                return;
            // Null or empty means the user cancelled the dialog, or an unattended run has no fixed
            // folder; nothing is written.
            string root = GetOutputFolder();
            if (string.IsNullOrEmpty(root))
                return;
            Directory.CreateDirectory(root);
            CompressZipMethod compress = profile.CompressOutput.CompressMethod;
            if (compress != CompressZipMethod.None)
                staging = Path.Combine(Path.GetTempPath(), "MessageExport-" + Guid.NewGuid().ToString("N"));
            // Only the items that ExportItem reports as written are collected, and only these can
            // be removed from Outlook later.
            List<MailItem> exported = new List<MailItem>();
            try
            {
                // This must run before the loop, because ExportItem checks oldEntries when it
                // picks entry names.
                if (compress == CompressZipMethod.AsArchive)
                    PrepareArchive(root);
                if (interactive)
                    ProgressDialog.Begin(items.Count);
                foreach (MailItem item in items)
                {
                    ProgressDialog.Step(item.Subject);
                    // An item whose history property equals this profile's key was exported by the
                    // profile before. It is skipped and not added to exported.
                    if (profile.TurnOnHistory && OutlookUtility.GetUserProperty(item, HistoryPropertyName) == profile.ExportHistory.Key)
                    {
                        log.Info("Already exported, skipped: " + item.Subject);
                        continue;
                    }
                    try
                    {
                        if (ExportItem(item, root))
                            exported.Add(item);
                    }
                    catch (CancelExportException)
                    {
                        // A cancellation aborts the whole run. The finally block still closes the
                        // progress dialog and deletes staging, but WriteArchive and every
                        // after-export step below are skipped.
                        throw;
                    }
                    catch (System.Exception ex)
                    {
                        // Any other failure costs only this item; the loop goes on with the next
                        // one.
                        log.Error("Item not exported: " + item.Subject, ex);
                    }
                }
                // The archive is written once after all items, and only when at least one entry
                // was added, so a run that skipped everything leaves an existing archive
                // untouched.
                if (compress == CompressZipMethod.AsArchive && archiveEntries.Count > 0)
                    WriteArchive();
            }
            finally
            {
                if (interactive)
                    ProgressDialog.Terminate();
                // Staging is deleted only after WriteArchive has read the staged files into the
                // archive.
                if (staging != null && Directory.Exists(staging))
                    Directory.Delete(staging, true);
            }
            // The after-export steps run outside the try block and use finalFiles, which by now
            // holds every exported file, zip or archive.
            if (profile.DoExportToSharePoint)
                UploadToSharePoint();
            if (profile.IsOnAfterExportAll && !string.IsNullOrEmpty(profile.OnAfterExportAllShellCommand))
                RunShellCommand(profile.OnAfterExportAllShellCommand, root);
            if (profile.IsOnAfterExportAllRemoveSrcMsg)
                RemoveSourceItems(exported);
            if (profile.IsOpenDestinationFolder)
            {
                // A folder that cannot be opened is only logged; the export has already finished.
                try { OpenFolder(root); }
                catch (System.Exception ex) { log.Warning("The folder was not opened: " + root, ex); }
            }
        }

        /// <summary>The profile's typed folder; otherwise, in an interactive run, the pane's folder or the user's choice.</summary>
        string GetOutputFolder()
        {
            OutputFolderSettings output = profile.OutputFolder;
            // A predefined folder wins in both interactive and unattended runs, provided it is not
            // empty.
            if (output.OutputFolderSelected == OutputFolderSelect.PredefinedFolder && !string.IsNullOrEmpty(output.PredefinedFolder))
                return output.PredefinedFolder;
            if (!interactive)
            {
                log.Warning("The profile '" + profile.Name + "' fixes no output folder; an unattended export cannot ask for one. Nothing exported.");
                return null;
            }
            // The folder open in the pane is used before the user is asked.
            if (!string.IsNullOrEmpty(currentFolder))
                return currentFolder;
            return AskFolder();
        }

        /// <summary>Writes one item with its attachments; false when it was skipped.</summary>
        bool ExportItem(MailItem item, string root)
        {
            // This is relative and may be "", in which case Path.Combine(root, sub) is root
            // itself.
            string sub = MakeSubfolder(item);
            // The name is measured against the final folder even when the files go to staging, so
            // shortening matches the path the files will end up at.
            string name = MakeFileName(item, Path.Combine(root, sub));
            if (name == null)
                return false;
            CompressZipMethod compress = profile.CompressOutput.CompressMethod;
            // When compressing, each item gets its own GUID folder in staging, so two items that
            // are both named "Report" never overwrite each other's staged files.
            string dir = Path.Combine(compress == CompressZipMethod.None ? root : Path.Combine(staging, Guid.NewGuid().ToString("N")), sub);
            Directory.CreateDirectory(dir);
            // Existing files are checked only when writing in place; staged paths are always
            // fresh, and zip or entry name clashes are resolved further down.
            string path = compress == CompressZipMethod.None
                ? ResolveExisting(Path.Combine(dir, name + Extension()), File.Exists)
                : Path.Combine(dir, name + Extension());
            if (path == null)
            {
                log.Info("The file exists, skipped: " + Path.Combine(dir, name + Extension()));
                return false;
            }
            WriteItem(item, path);
            List<string> files = new List<string> { path };
            // Attachments resolve name clashes against existing files only when they are written
            // in place.
            files.AddRange(SaveAttachments(item, path, compress == CompressZipMethod.None));

            List<string> itemFinal = new List<string>();
            if (compress == CompressZipMethod.None)
                itemFinal = files;
            else if (compress == CompressZipMethod.Compressed)
            {
                Directory.CreateDirectory(Path.Combine(root, sub));
                // Compressed mode makes one zip per item, named like the item's file, for example
                // root/sub/Report.zip.
                string zip = ResolveExisting(Path.Combine(root, sub, name + ".zip"), File.Exists);
                if (zip == null)
                {
                    log.Info("The file exists, skipped: " + Path.Combine(root, sub, name + ".zip"));
                    return false;
                }
                // Entries take only the file names, so the item file and its attachments sit flat
                // inside the zip.
                using (ZipOutputStream z = OpenZip(zip))
                    foreach (string file in files)
                        AddEntry(z, Path.GetFileName(file), file);
                itemFinal.Add(zip);
            }
            else
            {
                foreach (string file in files)
                {
                    // Archive mode checks entry names against both this run's entries and the kept
                    // old ones. Skip drops the file, and Rename gives names such as "Inbox/Report
                    // (1).txt". Any other action keeps the name, so the new file replaces the
                    // entry, and WriteArchive leaves out the old one. itemFinal stays empty here,
                    // because WriteArchive adds the archive itself to finalFiles.
                    string entry = ResolveExisting(Path.Combine(sub, Path.GetFileName(file)).Replace('\\', '/'), e => archiveEntries.ContainsKey(e) || oldEntries.Contains(e));
                    if (entry != null)
                        archiveEntries[entry] = file;
                }
            }
            foreach (string file in itemFinal)
            {
                // In Compressed mode the times and the command apply to the zip, not to the staged
                // files.
                if (profile.KeepExportedMsgAttributes)
                {
                    File.SetCreationTime(file, item.CreationTime);
                    File.SetLastWriteTime(file, item.ReceivedTime);
                }
                if (profile.IsOnAfterExportEach && !string.IsNullOrEmpty(profile.OnAfterExportEachShellCommand))
                    RunShellCommand(profile.OnAfterExportEachShellCommand, file);
            }
            finalFiles.AddRange(itemFinal);

            // The markers are set only after the item was written, and the item is saved only when
            // a property changed.
            if (profile.TurnOnHistory)
                OutlookUtility.SetUserProperty(item, HistoryPropertyName, profile.ExportHistory.Key);
            if (profile.MarkExported)
                OutlookUtility.SetUserProperty(item, ExportedPropertyName, profile.Name);
            if (profile.TurnOnHistory || profile.MarkExported)
                item.Save();
            return true;
        }

        #region Names and folders

        /// <summary>The file name without extension; null when the user cancels the name prompt.</summary>
        string MakeFileName(MailItem item, string dir)
        {
            ExportNameSettings settings = profile.ExportName;
            // Both schemas build the name from the sender's name, the sender's address and the
            // subject.
            string name = settings.ExportNameSelection == ExportNameSelect.ADVANCED
                ? settings.AdvancedNamingSchema.MakeName(item.SenderName, item.SenderEmailAddress, item.Subject)
                : settings.WizardAdvancedNamingSchema.MakeName(item.SenderName, item.SenderEmailAddress, item.Subject);
            name = CleanName(name);
            if (name.Length == 0)
            {
                // Only an interactive run asks. A cancel returns null, so the item is skipped,
                // while an empty answer falls through to the fallback name.
                if (settings.ExportNameEmptySelection == ExportNameEmptySelection.ASK_NAME && interactive)
                {
                    string asked = AskName(item.Subject);
                    if (asked == null)
                        return null;
                    name = CleanName(asked);
                }
                if (name.Length == 0)
                    name = CleanName(settings.ForEmptyDefinedIndex) + "_" + (++emptyNameIndex);
            }
            if (settings.ShortenFileNameAutomatically)
            {
                // Keeps the full path within the classic 259 characters, leaving room for the
                // extension and an index that a rename may add.
                int room = 259 - dir.Length - 1 - Extension().Length - 6;
                if (name.Length > room)
                    name = name.Substring(0, Math.Max(room, 8)).TrimEnd(' ', '.');
            }
            return name;
        }

        /// <summary>Replaces the characters that are invalid in file names.</summary>
        static string CleanName(string name)
        {
            // A null name becomes "", and surrounding whitespace is removed first.
            StringBuilder s = new StringBuilder((name ?? "").Trim());
            // Control characters below a space are replaced as well as the forbidden ones, so, for
            // example, "a:b" becomes "a_b".
            for (int i = 0; i < s.Length; i++)
                if (s[i] < ' ' || Array.IndexOf(InvalidFileNameChars, s[i]) >= 0 || Array.IndexOf(Path.GetInvalidFileNameChars(), s[i]) >= 0)
                    s[i] = '_';
            // Windows drops trailing dots and spaces, so they are removed. A name such as "..."
            // becomes "", which MakeFileName then treats as empty.
            return s.ToString().TrimEnd('.', ' ');
        }

        /// <summary>The item's subfolder below the output folder, as GenerateFolderTree says.</summary>
        string MakeSubfolder(MailItem item)
        {
            List<string> parts = new List<string>();
            switch (profile.OutputFolder.GenerateFolderTree)
            {
                case GenerateFolderTreeSelect.UseOutlookFolders:
                    // FolderPath is split on backslashes, and the empty pieces from its leading
                    // separators are dropped. Each folder level becomes a subfolder.
                    MAPIFolder folder = item.Parent as MAPIFolder;
                    if (folder != null)
                        foreach (string part in folder.FolderPath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
                            parts.Add(CleanName(part));
                    break;
                // Each active field of the wizard schema yields one folder level, in the schema's
                // order.
                case GenerateFolderTreeSelect.UseMessageAttributes:
                    foreach (NSField field in profile.OutputFolder.WizardNamingSchema.ActiveFields)
                        parts.Add(CleanName(field.GetValue(item.SenderName, item.SenderEmailAddress, item.Subject)));
                    break;
            }
            // Empty levels are removed, and with no levels left, Path.Combine of an empty array
            // gives "", so the item goes straight into the output folder.
            parts.RemoveAll(p => p.Length == 0);
            return Path.Combine(parts.ToArray());
        }

        string Extension()
        {
            switch (profile.ExportFormat)
            {
                case ExportFormat.HTML: return ".html";
                case ExportFormat.RTF: return ".rtf";
                case ExportFormat.XML: return ".xml";
                case ExportFormat.XPS: return ".xps";
                case ExportFormat.Calendar: return ".ics";
                // Text and any format not listed use ".txt".
                default: return ".txt";
            }
        }

        /// <summary>
        /// The path to write when it may exist already, as ActionForExistingFiles says: the same
        /// path, a free path with an index, or null to skip.
        /// </summary>
        string ResolveExisting(string path, Func<string, bool> exists)
        {
            // The predicate lets the same rules serve both files on disk and names of archive
            // entries.
            if (!exists(path))
                return path;
            switch (profile.ActionForExistingFiles)
            {
                case ActionForExistedFiles.Skip:
                    return null;
                case ActionForExistedFiles.Rename:
                    string dir = Path.GetDirectoryName(path), stem = Path.GetFileNameWithoutExtension(path), ext = Path.GetExtension(path);
                    // The loop tries "a (1).txt", then "a (2).txt" and so on until the predicate
                    // reports a free name.
                    for (int i = 1; ; i++)
                    {
                        string candidate = Path.Combine(dir, stem + " (" + i + ")" + ext);
                        // Path.Combine uses '\\' on Windows, so archive entry names, which use
                        // '/', are turned back to '/' here.
                        if (dir.Length == 0 || path.IndexOf('/') >= 0)
                            candidate = candidate.Replace('\\', '/');
                        if (!exists(candidate))
                            return candidate;
                    }
                default:
                    // Any other action returns the existing path, and the caller overwrites it.
                    return path;
            }
        }

        #endregion

        #region Formats

        /// <summary>
        /// Writes the item in the profile's format. Outlook's text, HTML and RTF start with the
        /// mail header, which is taken out unless the profile includes it.
        /// </summary>
        void WriteItem(MailItem item, string path)
        {
            switch (profile.ExportFormat)
            {
                case ExportFormat.Text:
                    item.SaveAs(path, OlSaveAsType.olTXT);
                    if (!profile.IncludeMailHeader)
                        Rewrite(path, @"\A.*?\r?\n\r?\n", "");
                    break;
                case ExportFormat.HTML:
                    item.SaveAs(path, OlSaveAsType.olHTML);
                    if (!profile.IncludeMailHeader)
                        Rewrite(path, @"(<body\b[^>]*>\s*)<p>.*?</p>", "$1");
                    if (profile.RemoveLinks)
                        Rewrite(path, @"</?a\b[^>]*>", "", -1);
                    break;
                case ExportFormat.RTF:
                    item.SaveAs(path, OlSaveAsType.olRTF);
                    if (!profile.IncludeMailHeader)
                        Rewrite(path, @"(\{\\b [^}]*:\}[^\r\n]*\\par\r?\n)+\\par\r?\n", "");
                    break;
                case ExportFormat.Calendar:
                    item.SaveAs(path, OlSaveAsType.olICal);
                    break;
                case ExportFormat.XML:
                    WriteXml(item, path);
                    break;
                case ExportFormat.XPS:
                    // The header is built by hand here; "f" formats the received time as a full
                    // date with a short time in the current culture.
                    string header = "From: " + item.SenderName + " <" + item.SenderEmailAddress + ">" + Environment.NewLine
                        + "Sent: " + item.ReceivedTime.ToString("f") + Environment.NewLine
                        + "To: " + item.To + Environment.NewLine
                        + "Subject: " + item.Subject + Environment.NewLine + Environment.NewLine;
                    Xps.XpsRenderer.Render((profile.IncludeMailHeader ? header : "") + item.Body, path);
                    break;
            }
        }

        /// <summary>Replaces the first count matches (-1: all) of the pattern in the file.</summary>
        static void Rewrite(string path, string pattern, string replacement, int count = 1)
        {
            // Singleline lets "." match line breaks, so a pattern can span the whole header.
            Regex regex = new Regex(pattern, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            // The whole file is read, changed in memory and written back in one step.
            File.WriteAllText(path, regex.Replace(File.ReadAllText(path), replacement, count));
        }

        void WriteXml(MailItem item, string path)
        {
            using (XmlTextWriter x = new XmlTextWriter(path, Encoding.UTF8))
            {
                x.Formatting = Formatting.Indented;
                x.WriteStartDocument();
                x.WriteStartElement("item");
                x.WriteElementString("EntryID", item.EntryID);
                // The "s" format gives a sortable, ISO 8601 style local time without a time zone.
                x.WriteElementString("CreationTime", item.CreationTime.ToString("s"));
                x.WriteElementString("ReceivedTime", item.ReceivedTime.ToString("s"));
                x.WriteElementString("SenderName", item.SenderName);
                x.WriteElementString("SenderEmailAddress", item.SenderEmailAddress);
                x.WriteElementString("To", item.To);
                x.WriteElementString("Subject", item.Subject);
                x.WriteElementString("Body", item.Body);
                x.WriteStartElement("Attachments");
                // Outlook collections count from 1, so the loop runs from 1 to Count. Only the
                // attachment names are listed.
                for (int i = 1; i <= item.Attachments.Count; i++)
                    x.WriteElementString("Attachment", item.Attachments[i].FileName);
                x.WriteEndElement();
                x.WriteEndElement();
            }
        }

        #endregion

        #region Attachments

        /// <summary>Saves the chosen attachments beside the exported file and returns their paths.</summary>
        List<string> SaveAttachments(MailItem item, string exportedPath, bool final)
        {
            List<string> saved = new List<string>();
            int count = item.Attachments.Count;
            if (profile.ExportAttachments == ExportAttachmentsMode.NoAttachments || count == 0)
                return saved;
            string[] names = new string[count];
            bool[] chosen = new bool[count];
            // Outlook's attachments count from 1, and the arrays count from 0, hence i + 1.
            for (int i = 0; i < count; i++)
            {
                names[i] = item.Attachments[i + 1].FileName;
                chosen[i] = true;
                // The never list wins. Otherwise a name is chosen when all are chosen by default
                // or it is on the always list. With never "exe", always "pdf" and no default,
                // "a.pdf" is chosen, while "b.doc" and "c.exe" are not.
                if (profile.ManuallySelectAttachments)
                    chosen[i] = !Matches(names[i], profile.ManuallySelectAttachmentsNeverSelected)
                        && (profile.ManuallySelectAttachmentsAllByDefault || Matches(names[i], profile.ManuallySelectAttachmentsAlwaysSelected));
            }
            if (profile.ManuallySelectAttachments && interactive)
                chosen = SelectAttachments(names, chosen) ?? new bool[count];
            // Attachments go beside the item's file, in staging or in the final folder.
            string dir = Path.GetDirectoryName(exportedPath);
            string stem = Path.GetFileNameWithoutExtension(exportedPath);
            for (int i = 0; i < count; i++)
            {
                if (!chosen[i])
                    continue;
                // Breadcrumbs lead from an attachment back to its item: the item's name comes first.
                string file = CleanName(profile.IncludeBreadcrumbs ? stem + "_" + names[i] : names[i]);
                string path = final ? ResolveExisting(Path.Combine(dir, file), File.Exists) : Path.Combine(dir, file);
                if (path == null)
                    continue;
                item.Attachments[i + 1].SaveAsFile(path);
                saved.Add(path);
            }
            // Links are added only when this mode is set and something was saved.
            if (profile.ExportAttachments == ExportAttachmentsMode.SaveOrigAndExportedFiles && saved.Count > 0)
                LinkAttachments(exportedPath, saved);
            return saved;
        }

        /// <summary>The exported file lists the saved attachments: links in HTML, lines in text.</summary>
        void LinkAttachments(string exportedPath, List<string> saved)
        {
            if (profile.ExportFormat == ExportFormat.HTML)
            {
                StringBuilder links = new StringBuilder("<hr/>");
                foreach (string file in saved)
                    links.AppendFormat("<a href=\"{0}\">{1}</a><br/>", Uri.EscapeDataString(Path.GetFileName(file)), System.Security.SecurityElement.Escape(Path.GetFileName(file)));
                string html = File.ReadAllText(exportedPath);
                // The links go before the last closing body tag, or at the end when there is none.
                int end = html.LastIndexOf("</body>", StringComparison.OrdinalIgnoreCase);
                File.WriteAllText(exportedPath, end >= 0 ? html.Insert(end, links.ToString()) : html + links);
            }
            else if (profile.ExportFormat == ExportFormat.Text)
            {
                // Text gets a blank line and then one file name per line; other formats stay
                // unchanged.
                StringBuilder lines = new StringBuilder(Environment.NewLine);
                foreach (string file in saved)
                    lines.AppendLine(Path.GetFileName(file));
                File.AppendAllText(exportedPath, lines.ToString());
            }
        }

        /// <summary>
        /// True when the name matches one of the list's patterns, separated by ';' or ',': a
        /// wildcard pattern ("*.pdf"), an extension ("pdf", ".pdf") or a file name.
        /// </summary>
        static bool Matches(string name, string list)
        {
            // A null or empty list matches nothing.
            foreach (string token in (list ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string pattern = token.Trim();
                if (pattern.Length == 0)
                    continue;
                if (pattern.IndexOfAny(new[] { '*', '?' }) < 0)
                    pattern = pattern.StartsWith(".") ? "*" + pattern : pattern.IndexOf('.') < 0 ? "*." + pattern : pattern;
                // Regex.Escape turns "*" and "?" into "\*" and "\?". These become ".*" and ".",
                // and the pattern is anchored, so "*.pdf" matches "a.PDF" but not "a.pdf.exe".
                string regex = "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
                if (Regex.IsMatch(name, regex, RegexOptions.IgnoreCase))
                    return true;
            }
            return false;
        }

        #endregion

        #region Compression

        ZipOutputStream OpenZip(string path)
        {
            ZipOutputStream z = new ZipOutputStream(File.Create(path));
            // The level enum's numeric value is the compression level.
            z.SetLevel((int)profile.CompressOutput.Level);
            // The password applies only when protection is on and the password is not empty. The
            // caller disposes the stream, which finishes the zip.
            if (profile.CompressOutput.IsProtected && !string.IsNullOrEmpty(profile.CompressOutput.Password))
                z.Password = profile.CompressOutput.Password;
            return z;
        }

        static void AddEntry(ZipOutputStream z, string entryName, string file)
        {
            // ZipEntry.CleanName turns the name into a relative path with '/' separators.
            ZipEntry entry = new ZipEntry(ZipEntry.CleanName(entryName));
            entry.DateTime = File.GetLastWriteTime(file);
            z.PutNextEntry(entry);
            using (FileStream f = File.OpenRead(file))
                f.CopyTo(z);
            z.CloseEntry();
        }

        /// <summary>
        /// Finds the profile's archive and whether this export appends to it or overwrites it, as
        /// the profile says. Overwriting an existing archive asks first when AskForOverwrite is
        /// set; a "no" appends instead.
        /// </summary>
        void PrepareArchive(string root)
        {
            CompressOutputSettings settings = profile.CompressOutput;
            // The default name is the cleaned profile name, and ".zip" is added when the name has
            // no extension.
            string name = string.IsNullOrEmpty(settings.PredefinedFileName) ? CleanName(profile.Name) : settings.PredefinedFileName;
            if (Path.GetExtension(name).Length == 0)
                name += ".zip";
            // The file name may include subfolders, so their folder is created next.
            archive = Path.Combine(root, name);
            Directory.CreateDirectory(Path.GetDirectoryName(archive));
            // The export appends when the archive exists and overwriting is off.
            bool append = File.Exists(archive) && !settings.OverwriteExistedFiles;
            // An unattended run overwrites without asking; in an interactive run, a "no" appends
            // instead.
            if (File.Exists(archive) && settings.OverwriteExistedFiles && settings.AskForOverwrite && interactive)
                append = !Confirm("The archive " + archive + " exists. Overwrite it?");
            // Appending reads only the entry names now; WriteArchive copies the contents. Without
            // appending, oldEntries stays empty and the new archive holds only this run's entries.
            if (append)
                using (ZipFile old = new ZipFile(archive))
                    foreach (ZipEntry entry in old)
                        oldEntries.Add(entry.Name);
        }

        /// <summary>Writes the archive: the old entries that stay, then this export's.</summary>
        void WriteArchive()
        {
            CompressOutputSettings settings = profile.CompressOutput;
            // The new archive is built beside the old one and swapped in at the end, so the old
            // archive stays whole until the new one is complete.
            string temp = archive + ".tmp";
            using (ZipOutputStream z = OpenZip(temp))
            {
                if (oldEntries.Count > 0)
                {
                    // The old entries are copied first, except those that this export replaces.
                    using (ZipFile old = new ZipFile(archive))
                    {
                        // The password lets the old entries be read when they are encrypted.
                        if (settings.IsProtected)
                            old.Password = settings.Password;
                        foreach (ZipEntry entry in old)
                        {
                            // Folder entries, and entries that this run replaces, are left out.
                            if (!entry.IsFile || archiveEntries.ContainsKey(entry.Name))
                                continue;
                            // Only the name and the date carry over, and the content is compressed
                            // again under the current level and password.
                            ZipEntry copy = new ZipEntry(entry.Name) { DateTime = entry.DateTime };
                            z.PutNextEntry(copy);
                            using (Stream s = old.GetInputStream(entry))
                                s.CopyTo(z);
                            z.CloseEntry();
                        }
                    }
                }
                foreach (KeyValuePair<string, string> entry in archiveEntries)
                    AddEntry(z, entry.Key, entry.Value);
            }
            // File.Move fails when the target exists, so the old archive is deleted just before
            // the move.
            if (File.Exists(archive))
                File.Delete(archive);
            File.Move(temp, archive);
            finalFiles.Add(archive);
        }

        #endregion

        #region After export

        void UploadToSharePoint()
        {
            SharePoint sharePoint = new SharePoint();
            // One branch signs in with the Windows logon, the other with the profile's login and
            // password.
            if (profile.SharePointUseWinLogon)
                sharePoint.InitDefault();
            else
                sharePoint.Init(profile.SharePointLogin, profile.SharePointPassword);
            // Each file is uploaded separately, and a failure is logged without stopping the
            // others.
            foreach (string file in finalFiles)
            {
                try
                {
                    sharePoint.UploadFile(profile.SharePointURL, file);
                }
                catch (System.Exception ex)
                {
                    log.Error("Not uploaded to SharePoint: " + file, ex);
                }
            }
        }

        /// <summary>Runs the command through the shell with the path as its last argument, and waits for it.</summary>
        void RunShellCommand(string command, string path)
        {
            // The path is quoted, so "copy" with C:\out\a.txt becomes copy "C:\out\a.txt".
            string line = command + " \"" + path + "\"";
            ProcessStartInfo start = Environment.OSVersion.Platform == PlatformID.Win32NT
                ? new ProcessStartInfo("cmd.exe", "/c \"" + line + "\"")
                : new ProcessStartInfo("/bin/sh", "-c \"" + line.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
            // CreateNoWindow takes effect only without shell execute.
            start.UseShellExecute = false;
            start.CreateNoWindow = true;
            try
            {
                // The export waits for the command to finish; a command that fails to start is
                // only logged.
                using (Process process = Process.Start(start))
                    process.WaitForExit();
            }
            catch (System.Exception ex)
            {
                log.Warning("The shell command failed: " + line, ex);
            }
        }

        /// <summary>
        /// Deletes the exported source items. When the profile asks first, an unattended run
        /// removes nothing.
        /// </summary>
        void RemoveSourceItems(List<MailItem> items)
        {
            if (items.Count == 0)
                return;
            // When the profile asks first, an unattended run returns here, so the Confirm calls
            // below happen only in an interactive run.
            if (profile.IsOnAfterExportAllAsk)
            {
                if (!interactive)
                {
                    log.Info("The profile asks before removing the source items; an unattended export keeps them.");
                    return;
                }
                if (!Confirm(string.Format("Remove the {0} exported item(s) from Outlook?", items.Count)))
                    return;
            }
            foreach (MailItem item in items)
            {
                // The per-item question comes only when both ask flags are set, and a "no" keeps
                // that item.
                if (profile.IsOnAfterExportAllAsk && profile.IsOnAfterExportEachAsk && !Confirm("Remove the item '" + item.Subject + "'?"))
                    continue;
                item.Delete();
            }
        }

        #endregion

        #region Dialogs

        static string ShowFolderDialog()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
        }

        static string ShowNamePrompt(string subject)
        {
            using (Form form = new Form())
            {
                TextBox box = new TextBox { Left = 12, Top = 12, Width = 300 };
                Button ok = new Button { Text = "OK", Left = 156, Top = 44, DialogResult = DialogResult.OK };
                Button cancel = new Button { Text = "Cancel", Left = 237, Top = 44, DialogResult = DialogResult.Cancel };
                form.Text = "File name for: " + subject;
                form.ClientSize = new System.Drawing.Size(324, 80);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Controls.AddRange(new Control[] { box, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                // OK with an empty box returns "", not null, and MakeFileName then falls back to
                // an indexed name.
                return form.ShowDialog() == DialogResult.OK ? box.Text : null;
            }
        }

        static bool[] ShowAttachmentsDialog(string[] names, bool[] chosen)
        {
            using (Form form = new Form())
            {
                CheckedListBox list = new CheckedListBox { Left = 12, Top = 12, Width = 300, Height = 150, CheckOnClick = true };
                // The preselection computed from the profile shows as checked boxes.
                for (int i = 0; i < names.Length; i++)
                    list.Items.Add(names[i], chosen[i]);
                Button ok = new Button { Text = "OK", Left = 156, Top = 172, DialogResult = DialogResult.OK };
                Button cancel = new Button { Text = "Cancel", Left = 237, Top = 172, DialogResult = DialogResult.Cancel };
                form.Text = "Attachments to export";
                form.ClientSize = new System.Drawing.Size(324, 208);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Controls.AddRange(new Control[] { list, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                // A cancel returns null, and SaveAttachments then saves no attachment.
                if (form.ShowDialog() != DialogResult.OK)
                    return null;
                bool[] result = new bool[names.Length];
                for (int i = 0; i < names.Length; i++)
                    result[i] = list.GetItemChecked(i);
                return result;
            }
        }

        #endregion
    }
}
