/*
 * Drives the profile dialog, the copy made by Duplicate and the profile wizard through their
 * controls, then checks the result on the profile object, in the context's profile list or in
 * profiles.xml as read back by Saved. Each test hands Answer what to do in a form before the step
 * that shows it, nesting further Answer calls for the dialogs and message boxes that form opens,
 * and runs that step inside Run. The constructor and Dispose share the fields: saved profile files
 * are held in memory and removed, a temporary mailbox backs the Outlook session, and the context
 * list holds only _profile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using App.Strings;
using DevExpress.XtraEditors;
using MessageCenter;
using MessageCenter.Utils;
using MessageExport.GUI;
using Outlook = Microsoft.Office.Interop.Outlook;
using ProfileTabs;
using SharePointStandIn;
using Xunit;
using Zaltenor.Toys;
using static MessageExport.Tests.Dialogs.Ui;

namespace MessageExport.Tests.Dialogs
{
    /// <summary>
    /// The profile dialog, the copy and the wizard, driven through their controls. The user's
    /// profile files are kept aside and put back; Outlook is the stand-in with one Inbox.
    /// </summary>
    public class ProfileDialogTests : IDisposable
    {
        /// <summary>
        /// Folder of profiles.xml and profiles.dat; Saved reads profiles.xml from here after a
        /// dialog's OK.
        /// </summary>
        readonly string _data = Folders.GetDataFolder();
        /// <summary>
        /// Bytes of the profile files that existed before the test, keyed by full path, for Dispose
        /// to write back; files that were absent at the start are only deleted.
        /// </summary>
        readonly Dictionary<string, byte[]> _kept = new Dictionary<string, byte[]>();
        /// <summary>
        /// A new GUID per test instance keeps mailboxes of different tests apart; the "N" format
        /// gives 32 hex digits with no dashes.
        /// </summary>
        readonly string _mailbox = Path.Combine(Path.GetTempPath(), "dialogs-" + Guid.NewGuid().ToString("N"));
        readonly Outlook.Application _outlook;
        readonly Outlook.MAPIFolder _inbox;
        /// <summary>
        /// The only profile in the context list during each test; tests set its fields, pass it to
        /// the dialog and check it afterwards.
        /// </summary>
        readonly ExportProfile _profile = new ExportProfile { Name = "Mine", IsForQuickExport = true };

        public ProfileDialogTests()
        {
            // Each file is deleted once its bytes are kept, so every test starts with no saved
            // profiles; the Calendar test relies on profiles.xml still being absent after Cancel.
            foreach (string name in new[] { "profiles.xml", "profiles.dat" })
            {
                string file = Path.Combine(_data, name);
                if (File.Exists(file))
                {
                    _kept[file] = File.ReadAllBytes(file);
                    File.Delete(file);
                }
            }
            // The Inbox folder exists before FromFolder opens the mailbox; the schedule test picks
            // it in the folder chooser and compares its EntryID.
            Directory.CreateDirectory(Path.Combine(_mailbox, "Mailbox", "Inbox"));
            _outlook = Outlook.Application.FromFolder(_mailbox);
            // Outlook collections are indexed from 1, so Stores[1] is the first store.
            _inbox = _outlook.Session.Stores[1].GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);
            // Session.Instance and Context.Instance are static, so the dialogs under test find
            // this Outlook and this profile list.
            Session.Instance.OutlookApp = _outlook;
            Context.Instance.Profiles.Clear();
            Context.Instance.Profiles.Add(_profile);
        }

        /// <summary>
        /// xUnit makes a new instance for each test and calls Dispose after it, so every test gets
        /// its own setup and clean-up.
        /// </summary>
        public void Dispose()
        {
            Context.Instance.Profiles.Clear();
            // File.Delete does nothing for a missing file, so this also runs after tests that
            // saved nothing.
            foreach (string name in new[] { "profiles.xml", "profiles.dat" })
                File.Delete(Path.Combine(_data, name));
            foreach (var file in _kept)
                File.WriteAllBytes(file.Key, file.Value);
            // The recursive delete also removes the SharePoint test's library folder, which lives
            // under the mailbox.
            Directory.Delete(_mailbox, true);
        }

        /// <summary>The saved profile of that name, read back from profiles.xml.</summary>
        ExportProfile Saved(string name)
        {
            // XmlDocument.Load throws when profiles.xml is missing, so call this only after a step
            // that saves. Each profile child of the root is loaded into a fresh ExportProfile; the
            // first whose Name matches is returned.
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(_data, "profiles.xml"));
            foreach (XmlNode node in doc.DocumentElement.SelectNodes("profile"))
            {
                ExportProfile profile = new ExportProfile();
                profile.Load(node);
                if (profile.Name == name)
                    return profile;
            }
            return null;
        }

        static void Select(Form form, string page)
        {
            // Makes the named tab page the selected page of the form's tabControl; tests do this
            // before using the Schedule, Profiles, Attachments and Actions pages.
            Get<DevExpress.XtraTab.XtraTabControl>(form, "tabControl").SelectedTabPage = Get<DevExpress.XtraTab.XtraTabPage>(form, page);
        }

        static T Page<T>(Form form, string page, string control)
        {
            // A two-step lookup through Get: first the page control on the form, then the named
            // control inside it.
            return Get<T>(Get<Control>(form, page), control);
        }

        DialogResult Show(ExportProfile profile)
        {
            // The lambda writes the dialog result into this local, which stays None unless
            // ProfileForm.Show returns.
            DialogResult result = DialogResult.None;
            Run(() => result = ProfileForm.Show(profile));
            return result;
        }

        [Fact]
        public void EditShowsTheProfileOnEveryPageAndOkSavesThePages()
        {
            // Each value is shown on a different page, so the first asserts show that every page
            // was filled from the profile.
            _profile.ExportName.AdvancedNamingSchema.Expression = "%Subject% x";
            _profile.CompressOutput.PredefinedFileName = "/tmp/all.zip";
            _profile.OutputFolder.PredefinedFolder = "/tmp/out";
            _profile.SharePointURL = "http://127.0.0.1/lib/";
            _profile.OnAfterExportAllShellCommand = "echo all";
            _profile.SchedulerHours = 3;
            _profile.FormatProperties["Encoding"] = "utf-8";
            Answer(form =>
            {
                Assert.Equal("Export profile: Mine", form.Text);
                Assert.Equal("Mine", Page<TextEdit>(form, "tabNamingScheme", "edName").Text);
                Assert.Equal("%Subject% x", Page<TextEdit>(form, "tabAttachmentOptions", "expressionTextEdit").Text);
                Assert.Equal("/tmp/all.zip", Page<TextEdit>(form, "tabIcalendarControl", "txtOutputFile").Text);
                Assert.Equal("/tmp/out", Page<TextEdit>(form, "tabPropertiesControl", "txtPredefinedFolder").Text);
                Assert.Equal("http://127.0.0.1/lib/", Page<TextEdit>(form, "tabMessageActionsOptions", "sharepoint_address").Text);
                Assert.Equal("echo all", Page<TextEdit>(form, "tabCleanUpControl", "txtAllShellCommand").Text);
                // The Schedule page is selected before nHours is read and changed.
                Select(form, "tabSchedule");
                Assert.Equal(3, Page<NumericUpDown>(form, "Schedule", "nHours").Value);

                Page<NumericUpDown>(form, "Schedule", "nHours").Value = 5;
                Page<TextEdit>(form, "tabNamingScheme", "edName").Text = "Edited";
                Page<TextEdit>(form, "tabCleanUpControl", "txtAllShellCommand").Text = "echo done";
                Page<CheckEdit>(form, "tabMessageActionsOptions", "_chk_export_to_sharepoint").Checked = true;
                Page<TextEdit>(form, "tabMessageActionsOptions", "sharepoint_address").Text = "127.0.0.1/docs/Forms/AllItems.aspx";
                Select(form, "tabProfiles");
                // Handler for the properties editor, given before the btProperties click that
                // opens it: the value in the first row, which the final asserts show is Encoding,
                // goes from utf-8 to latin1 and is accepted.
                Answer(editor =>
                {
                    DataGridView grid = (DataGridView)editor.Controls.Find("propertyGrid", true)[0];
                    grid.Rows[0].Cells[1].Value = "latin1";
                    ((Button)editor.AcceptButton).PerformClick();
                });
                Click(Get<Control>(form, "tabNamingScheme"), "btProperties");
                Click(form, "btnOK");
            });
            Assert.Equal(DialogResult.OK, Show(_profile));

            // The profile is read back from profiles.xml under the name typed in the form.
            ExportProfile saved = Saved("Edited");
            Assert.Equal(5, saved.SchedulerHours);
            Assert.Equal("echo done", saved.OnAfterExportAllShellCommand);
            Assert.True(saved.DoExportToSharePoint);
            Assert.Equal("http://127.0.0.1/docs/", saved.SharePointURL);
            Assert.Equal("latin1", saved.FormatProperties["Encoding"]);
            // The edited profile took Mine's place in the list rather than being added beside it.
            Assert.Equal(new[] { "Edited" }, Context.Instance.Profiles.ToStringArray(false));
        }

        [Fact]
        public void CalendarHidesFourPagesAndCancelLeavesTheProfile()
        {
            Answer(form =>
            {
                Page<TextEdit>(form, "tabNamingScheme", "edName").Text = "Changed";
                // The combo holds format descriptions, so Calendar is chosen by its description
                // text.
                Page<ComboBoxEdit>(form, "tabNamingScheme", "cbFormat").SelectedItem = EnumHelper.GetDescription(ExportFormat.Calendar);
                var shown = new[] { "tabProfiles", "tabAttachments", "tabIcalendar", "tabProperties", "tabActions", "tabCleanUp", "tabSchedule" }
                    .Select(page => Get<DevExpress.XtraTab.XtraTabPage>(form, page).PageVisible);
                // For Calendar, the four middle tabs (attachments, iCalendar, properties and
                // actions) are hidden; Profiles, CleanUp and Schedule stay visible.
                Assert.Equal(new[] { true, false, false, false, false, true, true }, shown);
                Click(form, "btnCancel");
            });
            Assert.Equal(DialogResult.Cancel, Show(_profile));
            // After Cancel, the name and format typed in the form are not in the profile: Text is
            // still its format, since this test never sets one, and no profiles.xml was written.
            Assert.Equal("Mine", _profile.Name);
            Assert.Equal(ExportFormat.Text, _profile.ExportFormat);
            Assert.False(File.Exists(Path.Combine(_data, "profiles.xml")));
        }

        [Fact]
        public void ScheduleWithoutFoldersAsksForThemAndIsRejectedWhenNoneArePicked()
        {
            _profile.ExportTarget = ExportTarget.File;
            Answer(form =>
            {
                Select(form, "tabSchedule");
                CheckBox enabled = Page<CheckBox>(form, "Schedule", "chEnabled");
                ComboBoxEdit target = Page<ComboBoxEdit>(form, "tabNamingScheme", "cbExpTarget");
                // First try: the folder chooser opened by ticking chEnabled is cancelled, so the
                // tick is undone and the target stays File.
                Answer(chooser => chooser.CancelButton.PerformClick());
                enabled.Checked = true;
                Assert.False(enabled.Checked);
                Assert.Equal(EnumHelper.GetDescription(ExportTarget.File), target.SelectedItem);

                // Second try: Inbox, found under the first root node of the chooser's single
                // TreeView, is picked and accepted, so the tick stays and the target becomes
                // Mailbox.
                Answer(chooser =>
                {
                    TreeView tree = chooser.Controls.OfType<TreeView>().Single();
                    tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Inbox");
                    chooser.AcceptButton.PerformClick();
                });
                enabled.Checked = true;
                Assert.True(enabled.Checked);
                Assert.Equal(EnumHelper.GetDescription(ExportTarget.Mailbox), target.SelectedItem);
                Click(form, "btnOK");
            });
            var told = new List<ExportProfile>();
            ProfileScheduleHandler tell = told.Add;
            // The handler is subscribed only around Show and removed in finally, so a failing
            // assert leaves no handler on the shared list; it must fire exactly once, with this
            // profile.
            Context.Instance.Profiles.ScheduleChanged += tell;
            try { Assert.Equal(DialogResult.OK, Show(_profile)); }
            finally { Context.Instance.Profiles.ScheduleChanged -= tell; }
            Assert.Equal(new[] { _profile }, told);
            Assert.True(_profile.SchedulerEnabled);
            Assert.Equal(ExportTarget.Mailbox, _profile.ExportTarget);
            Assert.Equal(_inbox.EntryID, _profile.PredefinedFolders.Single().EntryID);
        }

        [Fact]
        public void DuplicateAddsTheCopyOnlyOnOk()
        {
            // copied starts as true, so the first assert shows that Duplicate really returned
            // false.
            bool copied = true;
            // The form shown by Duplicate is cancelled, so Duplicate returns false and the list
            // keeps only Mine.
            Answer(form => Click(form, "btnCancel"));
            Run(() => copied = Context.Instance.Profiles.Duplicate(_profile));
            Assert.False(copied);
            Assert.Equal(new[] { "Mine" }, Context.Instance.Profiles.ToStringArray(false));

            // With OK, the copy is named "Copy of Mine", added after the original and saved to
            // profiles.xml.
            Answer(form => Click(form, "btnOK"));
            Run(() => copied = Context.Instance.Profiles.Duplicate(_profile));
            Assert.True(copied);
            Assert.Equal(new[] { "Mine", "Copy of Mine" }, Context.Instance.Profiles.ToStringArray(false));
            Assert.NotNull(Saved("Copy of Mine"));
        }

        [Fact]
        public void AttachmentExtrasAreSavedAndABadCustomFieldIsRefused()
        {
            _profile.ExportAttachments = ExportAttachmentsMode.SaveOrigMSGFiles;
            _profile.ExportFormat = ExportFormat.HTML;
            var messages = new List<string>();
            Answer(form =>
            {
                // Handler for the extras dialog, given before the btAttExtProps click that opens
                // it.
                Answer(extras =>
                {
                    Get<CheckEdit>(extras, "manuallySelectCheckbox").Checked = true;
                    Get<TextEdit>(extras, "alwaysSelectedAttachments").Text = "*.pdf";
                    Get<CheckEdit>(extras, "breadcrumbsCheckbox").Checked = true;
                    Click(extras, "okButton");
                });
                Click(Get<Control>(form, "tabNamingScheme"), "btAttExtProps");

                Select(form, "tabAttachments");
                // Handler for the custom-field dialog, which the click on _text in the attachment
                // options page's wizardSchemaControl opens.
                Answer(dialog =>
                {
                    TextEdit text = Get<TextEdit>(dialog, "teCus");
                    // Each Note(messages) handler takes one message box; as the final assert on
                    // messages shows, its text is added to the list. One handler is set up before
                    // each refused OK.
                    Answer(Note(messages));
                    // The first OK, before any text is typed in teCus, is refused with the first
                    // message.
                    Click(dialog, "btnOK");
                    // The characters the code refuses beyond the path's: the placeholder's letters.
                    text.Text = "a" + StringTable.DecodedString227()[0];
                    Answer(Note(messages));
                    Click(dialog, "btnOK");
                    // Two plain letters are accepted and the dialog closes; the text ends up in
                    // the last active field of the wizard naming schema.
                    text.Text = "ab";
                    Click(dialog, "btnOK");
                });
                Click(Page<Control>(form, "tabAttachmentOptions", "wizardSchemaControl"), "_text");
                Click(form, "btnOK");
            });
            Assert.Equal(DialogResult.OK, Show(_profile));
            Assert.Equal(new[] { StringTable.DecodedString228(), StringTable.DecodedString229() }, messages);
            Assert.True(_profile.ManuallySelectAttachments);
            Assert.Equal("*.pdf", _profile.ManuallySelectAttachmentsAlwaysSelected);
            Assert.True(_profile.IncludeBreadcrumbs);
            Assert.Equal("ab", ((CustomTextNSField)_profile.ExportName.WizardAdvancedNamingSchema.ActiveFields.Last()).Text);
        }

        [Fact]
        public void SharePointPageTidiesTheUrlVerifiesItAndTurnsOffTheOtherOptions()
        {
            // The library folder sits under the mailbox, so Dispose removes it.
            string library = Path.Combine(_mailbox, "library");
            // The server asks for Basic login alice and password secret, so Verify succeeds only
            // with default credentials off and these typed in.
            DocumentLibraryServer server = new DocumentLibraryServer("alice", "secret");
            server.Start(library);
            var messages = new List<string>();
            try
            {
                Answer(form =>
                {
                    Select(form, "tabActions");
                    Control page = Get<Control>(form, "tabMessageActionsOptions");
                    Get<CheckEdit>(page, "_chk_export_to_sharepoint").Checked = true;
                    // Ticking SharePoint export disables the existing-files choice on the naming
                    // page and the archive option on the iCalendar page.
                    Assert.False(Page<Control>(form, "tabNamingScheme", "cbExistedFiles").Enabled);
                    Assert.False(Page<Control>(form, "tabIcalendarControl", "rbArchive").Enabled);

                    Get<CheckEdit>(page, "checkEditUseDefaultCredentials").Checked = false;
                    Get<TextEdit>(page, "sharepoint_login").Text = "alice";
                    Get<TextEdit>(page, "sharepoint_pass").Text = "secret";
                    TextEdit address = Get<TextEdit>(page, "sharepoint_address");
                    // The address gets surrounding spaces, a missing slash after http:, the
                    // Forms/AllItems.aspx page and a trailing dot; Verify turns it back into
                    // server.Url plus "/", and its message begins "Library found".
                    address.Text = " " + server.Url.Replace("http://", "http:/") + "/Forms/AllItems.aspx. ";
                    Answer(Note(messages));
                    Click(page, "bt_verify");
                    Assert.Equal(server.Url + "/", address.Text);
                    Click(form, "btnOK");
                });
                Assert.Equal(DialogResult.OK, Show(_profile));
            }
            finally
            {
                // The server is stopped in finally, so a failed assert still closes the listener
                // and ends its thread.
                server.Stop();
            }
            Assert.StartsWith("Library found", messages.Single());
            Assert.Equal(server.Url + "/", _profile.SharePointURL);
            Assert.Equal("alice", _profile.SharePointLogin);
        }

        [Fact]
        public void WizardSetsNameFormatNamingFieldsAndFolder()
        {
            ExportProfile profile = new ExportProfile();
            Answer(wizard =>
            {
                // A 200-character name is cut to 127 characters, as the assert below shows.
                Get<TextEdit>(wizard, "nameEdit").Text = new string('n', 200);
                Get<ComboBoxEdit>(wizard, "formatComboBox").SelectedItem = EnumHelper.GetDescription(ExportFormat.HTML);
                Control schema = Get<Control>(wizard, "schemaControl");
                // Two Next clicks come before the naming-field step, one more before the folder
                // step, and a last one before Finish.
                Control next = wizard.Controls.Find("wizardNext", true)[0];
                ((Button)next).PerformClick();
                ((Button)next).PerformClick();
                // Adding the first entry of _fields leaves the active fields as Subject, then
                // FromName, as the assert below shows.
                Get<ListBox>(schema, "_fields").SelectedIndex = 0;
                Click(schema, "_add");
                ((Button)next).PerformClick();
                Press(Get<CheckEdit>(wizard, "predefinedFolderCheckEdit"));
                // Letters that the placeholder DecodedString138, which the code strips, does not hold.
                Get<TextEdit>(wizard, "outputPathEdit").Text = "/w/yz";
                ((Button)next).PerformClick();
                ((Button)wizard.Controls.Find("wizardFinish", true)[0]).PerformClick();
            });
            DialogResult result = DialogResult.None;
            Run(() => result = ExportProfileWizard.EditProfile(profile));
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(new string('n', 127), profile.Name);
            Assert.Equal(ExportFormat.HTML, profile.ExportFormat);
            Assert.Equal(new NSField[] { new SubjectNSField(), new FromNameNSField() }, profile.ExportName.WizardAdvancedNamingSchema.ActiveFields);
            Assert.Equal(OutputFolderSelect.PredefinedFolder, profile.OutputFolder.OutputFolderSelected);
            Assert.Equal("/w/yz", profile.OutputFolder.PredefinedFolder);

            // The name the code takes for empty gets the default name.
            Answer(wizard =>
            {
                Get<TextEdit>(wizard, "nameEdit").Text = StringTable.DecodedString108();
                Control next = wizard.Controls.Find("wizardNext", true)[0];
                for (int i = 0; i < 4; i++)
                    ((Button)next).PerformClick();
                ((Button)wizard.Controls.Find("wizardFinish", true)[0]).PerformClick();
            });
            // The same profile goes through the wizard again with four Next clicks and Finish,
            // without touching the folder step.
            Run(() => result = ExportProfileWizard.EditProfile(profile));
            Assert.Equal(StringTable.DecodedString458(), profile.Name);
            Assert.Equal(OutputFolderSelect.PredefinedFolder, profile.OutputFolder.OutputFolderSelected);   // the saved folder stays
            Assert.Equal("/w/yz", profile.OutputFolder.PredefinedFolder);
        }
    }
}
