/*
 * Hosts the add-in once per test. The constructor copies the sample mailbox into a unique temp dir
 * and opens an Outlook application over that copy. It then starts a 50 ms timer that answers modal
 * dialogs, and only after that starts AddinModule through Host.Program.Start. Dispose shuts the
 * module down and deletes the copy. Tests reach private controls and events by reflection through
 * Field, Click and Raise, then check effects on disk: profiles.xml or profiles.dat, saved
 * settings, exported files, the log and the launcher's record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MessageCenter;
using MessageCenter.Utils;
using MessageExport.GUI;
using MessageExport.Logic.Updates;
using MessageExport.Tests.MessageExport;
using Xunit;
using Zaltenor.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace MessageExport.Tests.Start
{
    /// <summary>
    /// The add-in's commands, through AddinModule as the host starts it, on a copy of the sample
    /// mailbox. Each modal dialog the add-in shows goes to Answer, which fills and closes it.
    /// </summary>
    public partial class StartTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own folder and
        /// mailbox copy.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
        readonly string data = Folders.GetDataFolder();
        readonly ProfileFiles files = new ProfileFiles();   // no profiles, lock or switch left by other tests
        readonly Outlook.Application outlook;
        /// <summary>
        /// shown records every modal dialog seen, in order. answered holds the ones already
        /// handled, so a dialog is answered once per showing. A visibility change removes a form
        /// from answered, so a dialog shown again is answered again.
        /// </summary>
        readonly List<Form> shown = new List<Form>(), answered = new List<Form>();
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        /// <summary>
        /// The default answer does nothing. That leaves DialogResult at None, so the timer closes
        /// the dialog with Cancel.
        /// </summary>
        Action<Form> answer = form => { };
        AddinModule module;

        public StartTests()
        {
            CopyFolder(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "Start", "mailbox"), Path.Combine(dir, "mailbox"));
            outlook = Outlook.Application.FromFolder(Path.Combine(dir, "mailbox"));
            // A modal dialog blocks the test inside its own message loop, but the timer keeps
            // ticking in that loop, which is how the test gets control to fill in and close the
            // dialog.
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != null && f.Modal && f.Visible && !answered.Contains(f)).ToList())
                {
                    shown.Add(form);
                    answered.Add(form);
                    form.VisibleChanged += delegate { answered.Remove(form); };
                    answer(form);
                    // An answer that sets no result still closes the dialog with Cancel, so an
                    // unanswered dialog cannot block a test.
                    if (form.DialogResult == DialogResult.None)
                        form.DialogResult = DialogResult.Cancel;
                }
            };
            // The timer starts before the module so that dialogs shown during startup, such as the
            // expired dialog, are answered too.
            timer.Start();
            module = Host.Program.Start(outlook);
        }

        public void Dispose()
        {
            module.Shutdown();
            timer.Dispose();
            files.Dispose();
            Directory.Delete(dir, true);
        }

        static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string sub in Directory.GetDirectories(from))
                CopyFolder(sub, Path.Combine(to, Path.GetFileName(sub)));
        }

        /// <summary>
        /// Reads a private instance field by name; a missing field throws with the type and the
        /// name instead of returning null.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            FieldInfo field = owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            if (field == null) throw new Exception(owner.GetType() + " has no " + name);
            return (T)field.GetValue(owner);
        }

        /// <summary>Clicks a button, even one that its page hides.</summary>
        static void Click(Control button)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
        }

        /// <summary>Raises an event of the pane's tree as the control itself does.</summary>
        static void Raise(ExplorerTreeControl tree, string name, EventArgs e)
        {
            ((Delegate)typeof(ExplorerTreeControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree)).DynamicInvoke(tree, e);
        }

        /// <summary>
        /// Names are read from profiles.xml in the data folder, so the assertions check what was
        /// saved rather than the in-memory list.
        /// </summary>
        string[] ProfileNamesOnDisk()
        {
            return System.Xml.Linq.XDocument.Load(Path.Combine(data, "profiles.xml")).Root.Elements("profile")
                .Select(p => (string)p.Element("Name")).ToArray();
        }

        [Fact]
        public void StartupLoadsTheProfilesWritesTheLogAndShowsTheExpiredDialogOnce()
        {
            Assert.NotEmpty(Context.Instance.Profiles.ToArray(false));
            Assert.NotNull(module.ActiveProfile);
            // Startup shows exactly one modal dialog, the trial-expired one, which the timer has
            // already closed by the time the test body runs.
            Assert.Single(shown);
            Assert.IsType<TrialExpiredDialog>(shown[0]);
            string log = Logger.GetCurrentLogFilePath();
            // FileShare.ReadWrite lets the file be read while the logger still holds the current
            // log open for writing.
            using (StreamReader reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                Assert.Contains("AddinModule.Startup", reader.ReadToEnd());
        }

        [Fact]
        public void NewCopyAndEditChangeTheProfileListOnDisk()
        {
            // The finish button is found anywhere in the wizard's control tree and clicked through
            // Click, so it works even if its page is hidden.
            answer = form => { Field<TextBox>(form, "nameEdit").Text = "Wizard made"; Click(Field<Control>(form, "wizardControl").Controls.Find("wizardFinish", true)[0]); };
            module.NewProfile();
            Assert.Contains("Wizard made", ProfileNamesOnDisk());

            answer = form => Click(Field<Button>(form, "btnOK"));
            module.CopyProfile();
            // The copy dialog's OK saves a profile named "Copy of " followed by the active
            // profile's name.
            Assert.Contains("Copy of " + module.ActiveProfile.Name, ProfileNamesOnDisk());

            answer = form =>
            {
                Func<Control, IEnumerable<Control>> all = null;
                // Lists a control and then all of its descendants, depth first, to find the single
                // text box that still holds the old name.
                all = c => c.Controls.Cast<Control>().SelectMany(all).Prepend(c);
                all(form).OfType<TextBox>().Single(t => t.Text == "Wizard made").Text = "Edited";
                Click(Field<Button>(form, "btnOK"));
            };
            module.EditProfile(Context.Instance.Profiles.Item("Wizard made"));
            Assert.Contains("Edited", ProfileNamesOnDisk());
            Assert.DoesNotContain("Wizard made", ProfileNamesOnDisk());
        }

        [Fact]
        public void LockWritesOnlyTheDatFileAndUnlockTakesOnlyTheRightPassword()
        {
            // Builds the password dialog's answer. A null second leaves the confirm box untouched,
            // as for unlocking.
            Action<string, string> password = (first, second) => answer = form =>
            {
                Field<TextBox>(form, "_password").Text = first;
                if (second != null)
                    Field<TextBox>(form, "_confirm").Text = second;
                Click(Field<Button>(form, "OKButton"));
            };
            password("secret", "secret");
            module.LockProfiles();
            // Locking replaces profiles.xml with profiles.dat, and unlocking with the right
            // password does the reverse.
            Assert.True(File.Exists(Path.Combine(data, "profiles.dat")));
            Assert.False(File.Exists(Path.Combine(data, "profiles.xml")));

            password("wrong", null);
            module.UnlockProfiles();
            Assert.True(Context.Instance.ProfileLocking.isLocked);
            // A wrong password leaves the profiles locked, so EditProfile must not open a
            // ProfileForm.
            module.EditProfile();   // a wrong password opens no profile dialog
            Assert.DoesNotContain(shown, f => f is ProfileForm);

            password("secret", null);
            module.UnlockProfiles();
            Assert.False(Context.Instance.ProfileLocking.isLocked);
            Assert.True(File.Exists(Path.Combine(data, "profiles.xml")));
            Assert.False(File.Exists(Path.Combine(data, "profiles.dat")));
        }

        [Fact]
        public void PaneBookmarksPersistAndADropExportsIntoThatFolder()
        {
            string folder = Path.Combine(dir, "out");
            Directory.CreateDirectory(folder);
            ExplorerTreeControl tree = Field<ExplorerTreeControl>(module.ExportPane, "folderTreeControl1");
            tree.SelectedFolder = folder;
            tree.Controls.OfType<ToolStrip>().Single().Items["btnAddBookmark"].PerformClick();
            // Reload rereads the saved settings, so the assertion sees what was persisted rather
            // than the in-memory Favorites.
            MLSettings.Default.Reload();
            Assert.Contains(folder, MLSettings.Default.Favorites.Cast<string>());

            // The new bookmark is found under the "bookmarks" node by its Tag path and selected,
            // so the remove button acts on it.
            tree.FolderTree.SelectedNode = tree.FolderTree.Nodes["bookmarks"].Nodes.Cast<TreeNode>().Single(n => (string)n.Tag == folder);
            tree.Controls.OfType<ToolStrip>().Single().Items["btnRemoveBookmark"].PerformClick();
            MLSettings.Default.Reload();
            Assert.DoesNotContain(folder, MLSettings.Default.Favorites.Cast<string>());

            tree.SelectedFolder = folder;
            Raise(tree, "DragDropped", EventArgs.Empty);
            // The drop exports into the selected folder. The two file names are sorted because the
            // order in which they are written is not fixed.
            Assert.Equal(new[] { "Lunch_", "Quarterly report" }, Directory.GetFiles(folder).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n));
        }

        [Fact]
        public void ThePaneShowsOnlyWithTheExportTreeSwitchOn()
        {
            foreach (bool on in new[] { true, false })
            {
                // Both values are tried: with the switch off, the pane stays hidden even after
                // Show.
                global::MessageExport.Context.ShowExportTree = on;
                module.ExportPane.Show();
                Assert.Equal(on, module.ExportPane.Visible);
                module.ExportPane.Hide();
            }
        }

        [Fact]
        public void NewMailFromFilesAttachesThem()
        {
            string[] files = { Path.Combine(dir, "a.txt"), Path.Combine(dir, "b.txt") };
            foreach (string file in files)
                File.WriteAllText(file, file);
            // Raising the tree's event directly with the two paths should open one unsent mail
            // that carries both files as attachments, in order.
            Raise(Field<ExplorerTreeControl>(module.ExportPane, "folderTreeControl1"), "NewMailFromFiles", new PathsSelectArgs(files.ToList()));
            Outlook.MailItem mail = outlook.DisplayedItems.Single();
            Assert.False(mail.Sent);
            Assert.Equal(new[] { "a.txt", "b.txt" }, mail.Attachments.Cast<Outlook.Attachment>().Select(a => a.FileName));
        }

        [Fact]
        public void CheckForUpdatesStartsTheLauncherWithItsArguments()
        {
            // The launcher writes its arguments to a ".log" file beside itself. The old record is
            // deleted first, so the wait below sees only this run's.
            string record = Updater.UpdateLauncher + ".log";
            File.Delete(record);
            module.CheckForUpdates();
            // Polls up to 50 × 100 ms = 5 s because the launcher runs as a separate process.
            for (int i = 0; i < 50 && !File.Exists(record); i++)
                Thread.Sleep(100);
            Assert.Equal("DecodedString180", File.ReadAllText(record).Trim());
            File.Delete(record);
        }
    }
}
