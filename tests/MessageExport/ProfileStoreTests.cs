using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using MessageCenter;
using Microsoft.Win32;
using ProfileTabs;
using Xunit;

namespace MessageExport.Tests.MessageExport
{
    // ProfileStore's file, element and registry names are string-table placeholders
    // ("DecodedString269" and so on); these tests use them as the names they are.
    public class ProfileStoreTests
    {
        static ProfileStore Store { get { return AddinSettings.GetInstance().GetProfileStore(); } }

        static string[] Names() { return Store.GetProfileNames(false); }

        static string Xml(params string[] profiles) { return ProfileFiles.Xml(profiles).Replace("preferences>", "DecodedString424>"); }

        [Fact]
        public void LoadsAGivenFileSavesAndAddsRemovesAndSelects()
        {
            using (ProfileFiles files = new ProfileFiles())
            {
                string given = Path.Combine(files.Data, "given");
                File.WriteAllText(given + ".DecodedString422", Xml(ProfileFiles.Profile("Plain"), ProfileFiles.Profile("Quick", true)));
                List<string> events = new List<string>();
                StoreHandler changed = s => events.Add("changed");
                Store.AddChanged(changed);
                try
                {
                    Store.LoadProfilesFrom(given + ".xml", false);
                    File.Delete(given + ".DecodedString422");
                    Assert.Equal(new[] { "Plain", "Quick" }, Names());
                    Assert.Equal("Quick", Store.GetSelectedName());
                    Assert.Contains("changed", events);

                    ExportProfile clash = new ExportProfile { Name = "Plain", IsForQuickExport = true };
                    Store.AddProfile(clash);
                    Assert.Equal("PlainDecodedString416", clash.Name);
                    Store.SetSelectedName(clash.Name);
                    using (RegistryKey key = global::MessageCenter.Utils.Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadSubTree))
                        Assert.Equal(clash.Name, key.GetValue("DecodedString415"));
                    // The read looks in the placeholder key "DecodedString221" and takes the placeholder default.
                    Assert.Equal("DecodedString108", Store.GetStoredSelectedName());
                    Store.RemoveProfile(clash.Name);
                    Assert.Equal("Quick", Store.GetSelectedName());

                    Store.SaveProfiles();
                    XmlDocument saved = new XmlDocument();
                    saved.Load(Path.Combine(files.Data, "DecodedString269"));
                    Assert.Equal("DecodedString176", saved.DocumentElement.Name);
                    Assert.Equal(new[] { "DecodedString424", "DecodedString453", "DecodedString453" },
                        saved.DocumentElement.ChildNodes.Cast<XmlNode>().Select(n => n.Name));

                    // What it saved it cannot read back: the load looks for "DecodedString269.DecodedString422",
                    // so it falls back to the built-in defaults.
                    Store.LoadProfiles();
                    Assert.DoesNotContain("Plain", Names());
                    Assert.Contains(Store.GetProfiles(false), p => p.IsForQuickExport);
                }
                finally
                {
                    Store.RemoveChanged(changed);
                }
            }
        }

        [Fact]
        public void LockedSaveWritesOnlyTheEncryptedFile()
        {
            using (ProfileFiles files = new ProfileFiles())
            {
                Store.ClearProfiles();
                Store.AddProfile(new ExportProfile { Name = "Secret" });
                AddinSettings.GetInstance().GetProfileLocking().Lock("pw");
                Store.SaveProfiles();
                Assert.False(File.Exists(Path.Combine(files.Data, "DecodedString269")));
                string plain = global::MessageCenter.Utils.Encryption.Decrypt(File.ReadAllBytes(Path.Combine(files.Data, "DecodedString267")));
                Assert.Contains("<Name>Secret</Name>", plain);
            }
        }

        [Fact]
        public void MergesAndRestoresTheCompanyDefaults()
        {
            using (ProfileFiles files = new ProfileFiles())
            {
                Directory.CreateDirectory(files.Installed);
                File.WriteAllText(Path.Combine(files.Installed, "DecodedString269"),
                    Xml(ProfileFiles.Profile("Mine"), ProfileFiles.Profile("Company", true)));
                Store.ClearProfiles();
                Store.AddProfile(new ExportProfile { Name = "Mine", ExportFormat = global::MessageCenter.Utils.ExportFormat.XPS });
                Store.MergeDefaultProfiles();
                Assert.Equal(new[] { "Mine", "Company" }, Names().OrderByDescending(n => n));
                Assert.Equal(global::MessageCenter.Utils.ExportFormat.XPS, Store.GetProfileByName("Mine").ExportFormat);

                Store.ClearProfiles();
                Store.RestoreProfiles("rb_replace", null);
                Assert.Equal(new[] { "Mine", "Company" }, Names().OrderByDescending(n => n));

                string external = Path.Combine(files.Installed, "external.xml");
                File.WriteAllText(external, Xml(ProfileFiles.Profile("External", true)));
                Store.ClearProfiles();
                Store.RestoreProfiles("DecodedString445", external);
                File.Delete(external);
                Assert.Equal(new[] { "External" }, Names());
                Assert.Equal("External", Store.GetSelectedName());
            }
        }
    }
}
