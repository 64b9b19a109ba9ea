/*
 * Constructing and disposing the helper both run Clean. Clean deletes the profile files and the
 * update file from the data and installed folders, removes the registry values the profile list
 * keeps, and sets both profile lockings back to unlocked. The static helpers build profiles XML
 * text, and the Write methods place it in the installed folder.
 */
using System;
using System.IO;
using System.Linq;
using MessageCenter.Utils;
using Microsoft.Win32;

namespace MessageExport.Tests.MessageExport
{
    /// <summary>
    /// The profile files and registry values that the profile lists read, cleared before and after
    /// each test that uses them, so no test depends on another's leftovers.
    /// </summary>
    sealed class ProfileFiles : IDisposable
    {
        /// <summary>
        /// Data holds the user's profiles file, which Profiles.Load reads first. Installed holds
        /// the fallback copy and the update file.
        /// </summary>
        public readonly string Data = Folders.GetDataFolder();
        public readonly string Installed = Folders.GetDefaultProfilesFolder();
        public string UpdateFile { get { return Path.Combine(Installed, "ProfileUpdate.xml"); } }

        public ProfileFiles()
        {
            Clean();
        }

        public void Dispose()
        {
            Clean();
        }

        void Clean()
        {
            // Both the plain and the encrypted profile file names are removed from both folders.
            foreach (string f in new[] { "profiles.xml", "profiles.dat", "DecodedString269", "DecodedString267" })
            {
                File.Delete(Path.Combine(Data, f));
                File.Delete(Path.Combine(Installed, f));
            }
            File.Delete(UpdateFile);
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MessageCenter", "profiles.xml"));
            // The LastImportCRC_ values are cleared along with the active profile, so an import
            // recorded by an earlier test cannot stop this one's.
            using (RegistryKey key = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree))
                foreach (string name in key.GetValueNames().Where(n => n == "ActiveProfile" || n.StartsWith("LastImportCRC_") || n.StartsWith("DecodedString41")))
                    key.DeleteValue(name);
            Registry.CurrentUser.DeleteSubKeyTree("DecodedString221", false);
            // Both lockings are reset to unlocked with an empty hash, so a Lock made in one test
            // does not carry into the next.
            GUI.Context.Instance.ProfileLocking.Load(Prefs(false));
            ProfileTabs.AddinSettings.GetInstance().GetProfileLocking().Load(Prefs(false));
        }

        static System.Xml.XmlNode Prefs(bool locked)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml("<preferences><locked>" + (locked ? "true" : "false") + "</locked><hash/></preferences>");
            return doc.DocumentElement;
        }

        /// <summary>A profiles file as a user would write it: a profile needs only the elements it changes.</summary>
        public static string Xml(params string[] profiles)
        {
            // The preferences say unlocked, and each profile string is wrapped in its own profile
            // element.
            return "<?xml version=\"1.0\"?>\n<profiles><preferences><locked>false</locked></preferences>"
                + string.Concat(profiles.Select(p => "<profile>" + p + "</profile>")) + "</profiles>";
        }

        public static string Profile(string name, bool quick = false)
        {
            return "<Name>" + name + "</Name><IsForQuickExport>" + (quick ? "true" : "false") + "</IsForQuickExport>";
        }

        public void WriteInstalled(string xml)
        {
            Directory.CreateDirectory(Installed);
            File.WriteAllText(Path.Combine(Installed, "profiles.xml"), xml);
        }

        public void WriteUpdate(string action, string file)
        {
            Directory.CreateDirectory(Installed);
            // The entry carries the running session's version, so the update applies to this run.
            // Action says how the installed profiles are taken, and file names an external file
            // when one is used.
            File.WriteAllText(UpdateFile, "<Versions><Entry><Version>" + global::MessageCenter.Session.Instance.Version + "</Version><Action>" + action
                + "</Action><File>" + file + "</File></Entry></Versions>");
        }
    }
}
