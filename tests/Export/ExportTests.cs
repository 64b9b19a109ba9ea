/*
 * Checks the export settings against a mailbox built from files under a per-instance temporary
 * folder: two .eml messages and one attachment. The constructor opens that folder as the mail
 * application, selects every inbox item and places the application in the module's private
 * outlookApp field. Each test builds a profile with Profile, runs it through Export or
 * MailExporter, and inspects the output with Files and Read. Tests replace the static ItemExporter
 * hooks; Confirm, AskFolder and OpenFolder are captured at construction and put back in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Button = System.Windows.Forms.Button;
using Form = System.Windows.Forms.Form;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using MessageCenter;
using MessageCenter.Utils;
using Microsoft.Office.Interop.Outlook;
using SharePointStandIn;
using Xunit;

namespace MessageExport.Tests.Export
{
    /// <summary>The export's settings, on a mailbox of two items (one with an attachment) made per test.</summary>
    public class ExportTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so every instance gets its own
        /// folder; Dispose deletes it recursively.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "export-tests-" + Guid.NewGuid().ToString("N"));
        readonly string output;
        readonly Application app;
        readonly MAPIFolder inbox;
        readonly AddinModule module = new AddinModule();
        /// <summary>
        /// These capture the static hooks before any test replaces them. AskName is not kept here,
        /// so the test that swaps it restores it itself.
        /// </summary>
        readonly Func<string, bool> confirm = ItemExporter.Confirm;
        readonly Func<string> askFolder = ItemExporter.AskFolder;
        readonly Action<string> openFolder = ItemExporter.OpenFolder;

        public ExportTests()
        {
            // The store directory "Mailbox" becomes part of the exported paths when the Outlook
            // folder tree is mirrored.
            string box = Path.Combine(dir, "box", "Mailbox", "Inbox");
            Directory.CreateDirectory(box);
            Directory.CreateDirectory(Path.Combine(dir, "box", "Mailbox", "Deleted Items"));
            File.WriteAllText(Path.Combine(box, "report.pdf"), "%PDF report");
            // The first message has an HTML body with a link and an Attachment header naming
            // report.pdf. The second has a plain body "Noon?" and a subject ending in '?', which
            // shows up as '_' in the file names.
            File.WriteAllText(Path.Combine(box, "1.eml"), "From: Alice <alice@example.org>\nTo: bob@example.org\nSubject: Hello\n"
                + "Date: 2024-05-01T10:00:00\nContent-Type: text/html\nAttachment: report.pdf\n\n<html><body>Hi Bob, <a href=\"http://example.org\">look</a></body></html>\n");
            File.WriteAllText(Path.Combine(box, "2.eml"), "From: Carol <carol@example.org>\nTo: bob@example.org\nSubject: Lunch?\n"
                + "Date: 2024-05-02T12:00:00\n\nNoon?\n");
            app = Application.FromFolder(Path.Combine(dir, "box"));
            // Outlook collections are 1-based, so Stores[1] is the first store.
            inbox = app.Session.Stores[1].GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            // Selecting both items makes the selection what a default export works on.
            foreach (object item in inbox.Items)
                app.ActiveExplorer().AddToSelection(item);
            output = Path.Combine(dir, "out");
            // If the field were renamed, GetField would return null and SetValue would throw a
            // NullReferenceException.
            typeof(AddinModule).GetField("outlookApp", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(module, app);
        }

        public void Dispose()
        {
            ItemExporter.Confirm = confirm;
            ItemExporter.AskFolder = askFolder;
            ItemExporter.OpenFolder = openFolder;
            Directory.Delete(dir, true);
        }

        ExportProfile Profile(ExportFormat format = ExportFormat.Text)
        {
            ExportProfile profile = new ExportProfile { Name = "Test", ExportFormat = format };
            // The output folder does not exist until an export creates it.
            profile.OutputFolder.OutputFolderSelected = OutputFolderSelect.PredefinedFolder;
            profile.OutputFolder.PredefinedFolder = output;
            return profile;
        }

        void Export(ExportProfile profile, bool interactive = false)
        {
            module.ExportLaunch(profile, interactive, null);
        }

        /// <summary>
        /// Paths are made relative by cutting the folder and its separator, then sorted ordinally.
        /// "Hello (1).txt" therefore precedes "Hello.txt", because a space sorts before a dot. A
        /// missing folder yields an empty array.
        /// </summary>
        string[] Files(string folder = null)
        {
            folder = folder ?? output;
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(folder.Length + 1).Replace('\\', '/')).OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0];
        }

        string Read(string name)
        {
            return File.ReadAllText(Path.Combine(output, name));
        }

        [Fact]
        public void SelectionIsExportedInEachFormatNamedByTheWizardSchema()
        {
            // Six formats are written into one folder, two items each, which gives twelve files
            // named by sender name and subject joined with '_'.
            foreach (ExportFormat format in new[] { ExportFormat.Text, ExportFormat.HTML, ExportFormat.XML, ExportFormat.Calendar, ExportFormat.RTF, ExportFormat.XPS })
            {
                ExportProfile profile = Profile(format);
                profile.ExportName.WizardAdvancedNamingSchema.ActiveFields = new List<NSField> { new FromNameNSField(), new SubjectNSField() };
                profile.RemoveLinks = true;
                Export(profile);
            }
            Assert.Equal(new[] { "Alice_Hello.html", "Alice_Hello.ics", "Alice_Hello.rtf", "Alice_Hello.txt", "Alice_Hello.xml", "Alice_Hello.xps",
                "Carol_Lunch_.html", "Carol_Lunch_.ics", "Carol_Lunch_.rtf", "Carol_Lunch_.txt", "Carol_Lunch_.xml", "Carol_Lunch_.xps" }, Files());
            Assert.StartsWith(@"{\rtf1", Read("Carol_Lunch_.rtf"));
            Assert.DoesNotContain("Subject", Read("Carol_Lunch_.rtf"));
            // An XPS file is a zip package; the body text sits as a UnicodeString attribute in the
            // first page of the first document.
            using (ZipFile xps = new ZipFile(Path.Combine(output, "Carol_Lunch_.xps")))
                Assert.Contains("UnicodeString=\"Noon?\"", new StreamReader(xps.GetInputStream(xps.GetEntry("Documents/1/Pages/1.fpage"))).ReadToEnd());
            Assert.Equal("Noon?", Read("Carol_Lunch_.txt").Trim());
            // RemoveLinks drops the anchor element but keeps its text.
            Assert.DoesNotContain("<a ", Read("Alice_Hello.html"));
            Assert.Contains("Hi Bob, look", Read("Alice_Hello.html"));
            XmlDocument xml = new XmlDocument();
            xml.Load(Path.Combine(output, "Alice_Hello.xml"));
            Assert.Equal("report.pdf", xml.SelectSingleNode("/item/Attachments/Attachment").InnerText);
            Assert.Contains("SUMMARY:Lunch?", Read("Carol_Lunch_.ics"));
        }

        [Fact]
        public void MailboxFoldersAreExportedWithTheOutlookFolderTree()
        {
            ExportProfile profile = Profile();
            profile.ExportTarget = ExportTarget.Mailbox;
            // With a Mailbox target, the listed folders are exported. The selection is cleared so
            // that both files can only come from the inbox folder.
            profile.PredefinedFolders = new List<FolderItem> { new FolderItem(inbox.FolderPath, inbox.EntryID) };
            profile.OutputFolder.GenerateFolderTree = GenerateFolderTreeSelect.UseOutlookFolders;
            profile.IncludeMailHeader = true;
            app.ActiveExplorer().ClearSelection();
            Export(profile);
            // UseOutlookFolders mirrors the folder path below output, and without naming fields
            // the file is named by subject alone.
            Assert.Equal(new[] { "Mailbox/Inbox/Hello.txt", "Mailbox/Inbox/Lunch_.txt" }, Files());
            Assert.StartsWith("From:", Read("Mailbox/Inbox/Lunch_.txt"));
        }

        [Fact]
        public void ExistingFilesAreRenamedSkippedOrOverwritten()
        {
            ExportProfile profile = Profile();
            profile.ActionForExistingFiles = ActionForExistedFiles.Rename;
            Export(profile);
            // The second run under Rename inserts " (1)" before the extension.
            Export(profile);
            Assert.Equal(new[] { "Hello (1).txt", "Hello.txt", "Lunch_ (1).txt", "Lunch_.txt" }, Files());
            // Skip must leave this hand-written "old" in place, and Overwrite must replace it;
            // overwriting adds no files, so the count stays at four.
            File.WriteAllText(Path.Combine(output, "Lunch_.txt"), "old");
            profile.ActionForExistingFiles = ActionForExistedFiles.Skip;
            Export(profile);
            Assert.Equal("old", Read("Lunch_.txt"));
            profile.ActionForExistingFiles = ActionForExistedFiles.Overwrite;
            Export(profile);
            Assert.Equal("Noon?", Read("Lunch_.txt").Trim());
            Assert.Equal(4, Files().Length);
        }

        [Fact]
        public void ItemsAreZippedEachOrIntoOneProtectedArchive()
        {
            ExportProfile profile = Profile();
            // Each item gets its own archive holding its text and its attachment.
            profile.CompressOutput.CompressMethod = CompressZipMethod.EachItemSeparatelyCompress;
            profile.ExportAttachments = ExportAttachmentsMode.SaveOrigMSGFiles;
            Export(profile);
            Assert.Equal(new[] { "Hello.zip", "Lunch_.zip" }, Files());
            using (ZipFile zip = new ZipFile(Path.Combine(output, "Hello.zip")))
                Assert.Equal(new[] { "Hello.txt", "report.pdf" }, zip.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n).ToArray());

            Directory.Delete(output, true);
            profile.CompressOutput.CompressMethod = CompressZipMethod.MergeItemsCompress;
            profile.CompressOutput.PredefinedFileName = "all";
            profile.CompressOutput.IsProtected = true;
            profile.CompressOutput.Password = "pw";
            Export(profile);
            // Two runs merge into the same "all.zip": six entries, three per run, with the second
            // run's texts renamed, for example "Lunch_ (1).txt".
            Export(profile);
            Assert.Equal(new[] { "all.zip" }, Files());
            using (ZipFile zip = new ZipFile(Path.Combine(output, "all.zip")))
            {
                Assert.Equal(6, zip.Count);
                // An encrypted entry cannot be read without the password; after zip.Password is
                // set, the same entry reads back as the body.
                Assert.Throws<ZipException>(() => zip.GetInputStream(zip.GetEntry("Lunch_ (1).txt")).ReadByte());
                zip.Password = "pw";
                Assert.Equal("Noon?", new StreamReader(zip.GetInputStream(zip.GetEntry("Lunch_ (1).txt"))).ReadToEnd().Trim());
            }
        }

        [Fact]
        public void AttachmentsAreSavedAsTheModeSays()
        {
            ExportProfile profile = Profile(ExportFormat.HTML);
            // The attachment is saved beside the HTML under the item's file name plus '_', and
            // with breadcrumbs the HTML links to that file.
            profile.ExportAttachments = ExportAttachmentsMode.SaveOrigAndExportedFiles;
            profile.IncludeBreadcrumbs = true;
            Export(profile);
            Assert.Equal(new[] { "Hello.html", "Hello_report.pdf", "Lunch_.html" }, Files());
            Assert.Equal("%PDF report", Read("Hello_report.pdf"));
            Assert.Contains("<a href=\"Hello_report.pdf\">", Read("Hello.html"));

            Directory.Delete(output, true);
            // All attachments are selected by default, but "*.pdf" is never selected, which
            // removes the only attachment.
            profile.ManuallySelectAttachments = true;
            profile.ManuallySelectAttachmentsAllByDefault = true;
            profile.ManuallySelectAttachmentsNeverSelected = "*.pdf";
            Export(profile);
            Assert.Equal(new[] { "Hello.html", "Lunch_.html" }, Files());
        }

        [Fact]
        public void HistorySkipsItemsExportedBefore()
        {
            ExportProfile profile = Profile();
            profile.TurnOnHistory = true;
            string[] ids = inbox.Items.Cast<MailItem>().Select(i => i.EntryID).ToArray();
            // The exporter is used directly with the inbox EntryIDs, so both runs work on the same
            // items.
            MailExporter incoming = new MailExporter(module, this) { Profile = profile };
            incoming.ExportMessages(ids);
            // Deleting the output means an empty folder after the second run shows that history
            // skipped both items; clearing ExportHistory lets them export again.
            Directory.Delete(output, true);
            incoming.ExportMessages(ids);
            Assert.Empty(Files());
            profile.ExportHistory.Clear();
            incoming.ExportMessages(ids);
            Assert.Equal(2, Files().Length);
        }

        [Fact]
        public void RemoveSourceDeletesTheExportedItemsAskingOnlyInteractively()
        {
            ExportProfile profile = Profile();
            profile.IsOnAfterExportAllRemoveSrcMsg = true;
            profile.IsOnAfterExportAllAsk = true;
            // Unattended, the items stay (two remain). Interactive, Confirm is asked exactly once
            // and, answered true, empties the inbox; the two runs leave four files.
            Export(profile);
            Assert.Equal(2, inbox.Items.Count);
            List<string> asked = new List<string>();
            ItemExporter.Confirm = question => { asked.Add(question); return true; };
            Export(profile, true);
            Assert.Single(asked);
            Assert.Equal(0, inbox.Items.Count);
            Assert.Equal(4, Files().Length);
        }

        [Fact]
        public void FilesAreUploadedToSharePoint()
        {
            DocumentLibraryServer server = new DocumentLibraryServer("alice", "secret");
            // The server serves a folder under dir and is stopped in finally even if the export
            // throws; the upload is then checked in that folder.
            server.Start(Path.Combine(dir, "library"));
            try
            {
                ExportProfile profile = Profile();
                profile.DoExportToSharePoint = true;
                profile.SharePointURL = server.Url;
                profile.SharePointLogin = "alice";
                profile.SharePointPassword = "secret";
                Export(profile);
            }
            finally
            {
                server.Stop();
            }
            Assert.Equal(new[] { "Hello.txt", "Lunch_.txt" }, Files(Path.Combine(dir, "library")));
        }

        [Fact]
        public void WithNoFolderUnattendedLogsAndInteractiveAsks()
        {
            ExportProfile profile = Profile();
            profile.OutputFolder.OutputFolderSelected = OutputFolderSelect.UserInputAtStart;
            List<string> warnings = new List<string>();
            LogEventHandler warned = (sender, args) => warnings.Add(args.Message);
            // Session.Instance is shared, so the handler is detached in finally and does not keep
            // collecting after this test.
            Session.Instance.LogWarning += warned;
            try
            {
                Export(profile);
            }
            finally
            {
                Session.Instance.LogWarning -= warned;
            }
            Assert.Empty(Files());
            Assert.Contains(warnings, w => w.Contains("'Test' fixes no output folder"));
            // Interactively, AskFolder supplies the folder. With DisplayDialogBeforeExport set, a
            // false Confirm writes nothing and a true one exports both items.
            ItemExporter.AskFolder = () => output;
            profile.DisplayDialogBeforeExport = true;
            ItemExporter.Confirm = question => false;
            Export(profile, true);
            Assert.Empty(Files());
            ItemExporter.Confirm = question => true;
            Export(profile, true);
            Assert.Equal(2, Files().Length);
        }
        [Fact]
        public void AfterExportRunsTheShellCommandsKeepsTheItemTimesAndOpensTheFolder()
        {
            string log = Path.Combine(dir, "log");
            ExportProfile profile = Profile();
            profile.IsOnAfterExportEach = profile.IsOnAfterExportAll = profile.KeepExportedMsgAttributes = profile.IsOpenDestinationFolder = true;
            string opened = null;
            ItemExporter.OpenFolder = folder => opened = folder;
            // Each command appends an echo line to the log, and the line ends in the path it was
            // given. The two per-item lines end in file paths; the final line ends in the output
            // folder itself, which leaves "" once output and the separator are cut.
            profile.OnAfterExportEachShellCommand = profile.OnAfterExportAllShellCommand = "echo >> \"" + log + "\"";
            Export(profile);
            Assert.Equal(new[] { "Hello.txt", "Lunch_.txt", "" }, File.ReadAllLines(log).Select(l => l.Substring(output.Length).TrimStart('/', '\\')));
            // KeepExportedMsgAttributes gives the file the last-write time taken from the first
            // message's Date header.
            Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), File.GetLastWriteTime(Path.Combine(output, "Hello.txt")));
            Assert.Equal(output, opened);
        }

        [Fact]
        public void EmptyNamesAreIndexedOrAskedForAndCancelStopsTheExport()
        {
            ExportProfile profile = Profile();
            // With no naming fields, names fall back to numbered "Message_1" and "Message_2" in
            // item order.
            profile.ExportName.WizardAdvancedNamingSchema.ActiveFields = new List<NSField>();
            Export(profile);
            Assert.Equal(new[] { "Message_1.txt", "Message_2.txt" }, Files());

            Directory.Delete(output, true);
            profile.ExportName.ExportNameEmptySelection = ExportNameEmptySelection.ASK_NAME;
            Func<string, string> askName = ItemExporter.AskName;
            // The first asked name, "Hello!", is still written before the cancel takes effect, so
            // exactly one file remains.
            ItemExporter.AskName = subject =>
            {
                // The user presses Cancel in the progress dialog while the first name is asked for.
                Form progress = System.Windows.Forms.Application.OpenForms.OfType<global::MessageCenter.GUI.ProgressDialog>().Single();
                progress.Controls.OfType<Button>().Single().PerformClick();
                return subject + "!";
            };
            try
            {
                // The cancel must end the interactive export with CancelExportException, and the
                // progress dialog must be closed afterwards.
                Assert.Throws<CancelExportException>(() => Export(profile, true));
            }
            finally
            {
                ItemExporter.AskName = askName;
            }
            Assert.Equal(new[] { "Hello!.txt" }, Files());
            Assert.Empty(System.Windows.Forms.Application.OpenForms.OfType<global::MessageCenter.GUI.ProgressDialog>());
        }
    }
}
