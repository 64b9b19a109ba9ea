/*
 * Tests the profile list, which the GUI context holds as one shared instance, so each test wraps
 * its work in ProfileFiles to start and end with no files, registry values or lock. Load picks the
 * user's file or falls back to installed or built-in profiles. It also applies a pending update
 * and keeps a quick-export profile active. Save writes a plain or an encrypted file depending on
 * the lock state.
 */
using System.IO;
using System.Linq;
using MessageCenter;
using global::MessageExport.GUI;
using Xunit;

namespace MessageExport.Tests.MessageExport
{
    public class ProfilesTests
    {
        static Profiles List { get { return Context.Instance.Profiles; } }

        /// <summary>
        /// Passing false lists every profile, not just the quick-export ones.
        /// </summary>
        static string[] Names() { return List.ToStringArray(false); }

        [Fact]
        public void LoadsTheDataFolderFileAddsWithTildeAndKeepsAQuickExportActive()
        {
            using (ProfileFiles files = new ProfileFiles())
            {
                File.WriteAllText(Path.Combine(files.Data, "profiles.xml"), ProfileFiles.Xml(
                    ProfileFiles.Profile("Plain") + "<OrderNo>1</OrderNo><ExportFormat>RTF</ExportFormat>",
                    ProfileFiles.Profile("Quick", true) + "<OrderNo>0</OrderNo>"));
                List.Load();
                // Profiles come back ordered by OrderNo, not by their place in the file.
                Assert.Equal(new[] { "Quick", "Plain" }, Names());
                Assert.Equal(global::MessageCenter.Utils.ExportFormat.RTF, List.Item("Plain").ExportFormat);
                Assert.Equal("Quick", List.Active);

                List.Active = "Plain";          // not for quick export: the first quick one stays active
                Assert.Equal("Quick", List.Active);
                // On Add, a name already in the list gets a tilde appended once per clash, and the
                // added object itself is renamed.
                ExportProfile clash = new ExportProfile { Name = "Quick", IsForQuickExport = true };
                List.Add(clash);
                List.Add(new ExportProfile { Name = "Quick" });
                Assert.Equal("Quick~", clash.Name);
                Assert.Equal(4, List.Count);
                Assert.NotNull(List.Item("Quick~~"));
                // Removing the active profile moves the choice to the next quick-export profile.
                // When none is left, as after the following removal, Active is null.
                List.Remove("Quick");
                Assert.Equal("Quick~", List.Active);
                List.Remove("Quick~");
                Assert.Null(List.Active);

                File.WriteAllText(Path.Combine(files.Data, "profiles.xml"), ProfileFiles.Xml(ProfileFiles.Profile("One", true), ProfileFiles.Profile("Two", true)));
                List.Load();
                List.Active = "Two";
                List.Load();                    // the stored choice stays active
                Assert.Equal("Two", List.Active);
                List.Remove("One");
                List.Remove("Two");             // the only profile, and the active one
                Assert.Null(List.Active);
            }
        }

        [Fact]
        public void LockedSaveWritesOnlyTheEncryptedFileWhichLoadsBack()
        {
            using (ProfileFiles files = new ProfileFiles())
            {
                File.WriteAllText(Path.Combine(files.Data, "profiles.xml"), ProfileFiles.Xml(ProfileFiles.Profile("Secret", true)));
                List.Load();
                // Locking before Save makes Save write profiles.dat in place of profiles.xml and
                // delete the plain file.
                Context.Instance.ProfileLocking.Lock("pw");
                List.Save();
                Assert.False(File.Exists(Path.Combine(files.Data, "profiles.xml")));
                byte[] dat = File.ReadAllBytes(Path.Combine(files.Data, "profiles.dat"));
                Assert.DoesNotContain("Secret", System.Text.Encoding.UTF8.GetString(dat));

                // Resetting the locking to empty preferences shows that the locked state after the
                // next Load comes from profiles.dat itself.
                Context.Instance.ProfileLocking.Load(new System.Xml.XmlDocument().CreateElement("preferences"));
                List.Clear();
                List.Load();
                Assert.Equal(new[] { "Secret" }, Names());
                Assert.True(Context.Instance.ProfileLocking.isLocked);
                Assert.False(Context.Instance.ProfileLocking.Unlock("wrong"));
                Assert.True(Context.Instance.ProfileLocking.Unlock("pw"));
                // Once unlocked, Save goes back to the plain file and removes the encrypted one.
                List.Save();
                Assert.True(File.Exists(Path.Combine(files.Data, "profiles.xml")));
                Assert.False(File.Exists(Path.Combine(files.Data, "profiles.dat")));
            }
        }

        [Fact]
        public void MissingOrEmptyFileFallsBackToInstalledThenToBuiltInDefaults()
        {
            using (ProfileFiles files = new ProfileFiles())
            {
                files.WriteInstalled(ProfileFiles.Xml(ProfileFiles.Profile("Company", true)));
                List.Load();
                Assert.Equal(new[] { "Company" }, Names());
                Assert.True(File.Exists(Path.Combine(files.Data, "profiles.xml")));   // saved at once

                File.WriteAllText(Path.Combine(files.Data, "profiles.xml"), "");
                List.Load();                    // installed file unchanged since its import: built-in defaults
                // The built-in set holds at least two profiles, one of them for quick export. The
                // first quick-export profile becomes active.
                ExportProfile[] builtIn = List.ToArray(false);
                Assert.True(builtIn.Length >= 2);
                Assert.Contains(builtIn, p => p.IsForQuickExport);
                Assert.Equal(List.ToArray(true)[0].Name, List.Active);
            }
        }

        [Fact]
        public void ProfileUpdateMergesReplacesOrTakesAnExternalFile()
        {
            using (ProfileFiles files = new ProfileFiles())
            {
                string user = Path.Combine(files.Data, "profiles.xml");
                string mine = ProfileFiles.Xml(ProfileFiles.Profile("Mine", true) + "<ExportFormat>XML</ExportFormat>");
                files.WriteInstalled(ProfileFiles.Xml(ProfileFiles.Profile("Mine"), ProfileFiles.Profile("Company", true)));

                File.WriteAllText(user, mine);
                files.WriteUpdate("rb_merge", "-");
                List.Load();
                // Merging keeps the user's Mine with its XML format and adds only Company. The
                // names are sorted before comparing so their order does not matter.
                Assert.Equal(new[] { "Mine", "Company" }, Names().OrderByDescending(n => n).ToArray());
                Assert.Equal(global::MessageCenter.Utils.ExportFormat.XML, List.Item("Mine").ExportFormat);
                List.Remove("Company");
                List.Save();
                List.Load();                    // the same installed file is not merged twice
                Assert.Equal(new[] { "Mine" }, Names());

                File.WriteAllText(user, mine);
                files.WriteInstalled(ProfileFiles.Xml(ProfileFiles.Profile("Company2", true)));
                files.WriteUpdate("rb_replace", "-");
                List.Load();
                // Replace discards the user's profiles in favour of the installed ones.
                Assert.Equal(new[] { "Company2" }, Names());
                // The installed file is written with Encryption.Encrypt, so Load must decrypt it
                // to read the profile.
                File.WriteAllBytes(Path.Combine(files.Installed, "profiles.dat"), global::MessageCenter.Utils.Encryption.Encrypt(ProfileFiles.Xml(ProfileFiles.Profile("Locked", true))));
                List.Load();                    // profiles.dat is read in place of profiles.xml
                Assert.Equal(new[] { "Locked" }, Names());
                File.WriteAllText(user, mine);
                List.Load();                    // and is not taken again while unchanged
                Assert.Equal(new[] { "Mine" }, Names());

                string external = Path.Combine(files.Installed, "external.xml");
                File.WriteAllText(external, ProfileFiles.Xml(ProfileFiles.Profile("External", true)));
                File.WriteAllText(user, mine);
                // With rb_external, the file named in the update entry is taken in place of the
                // installed one.
                files.WriteUpdate("rb_external", external);
                List.Load();
                Assert.Equal(new[] { "External" }, Names());
                File.WriteAllText(user, mine);
                List.Load();                    // the same external file is not taken twice
                // The external file is deleted only after that Load. So the user's file was kept
                // because the external one was unchanged, not because it was absent.
                File.Delete(external);
                Assert.Equal(new[] { "Mine" }, Names());
            }
        }
    }
}
