/*
 * Keeps an ordered list of export profiles, tracks which one is active, and saves both: the list
 * goes to profiles.xml in the data folder, or to an encrypted profiles.dat when profile locking is
 * on, and the active name goes to the registry. Load reads the data-folder file first, then the
 * installed profiles.xml, then the embedded default set. After that it applies a per-version merge
 * or replace described in ProfileUpdate.xml, guarded by a CRC stored in the registry so that an
 * installed file is imported once. Add, Remove, Clear and the Active setter pass through
 * _CheckActiveProfile, which moves the active name onto a quick-export profile and raises
 * ActiveChanged. Load fills the list through Context.Instance.Profiles but reads this object's own
 * _listprofiles, so it expects to run on that instance.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using MessageCenter;
using MessageCenter.Utils;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.IO;
using System.Data;
using System.Security.Cryptography;
using MessageExport.Properties;

namespace MessageExport.GUI
{
    /// <summary>
    /// Signature of ProfilesChanged and ActiveChanged; handlers receive the collection itself.
    /// </summary>
    public delegate void ProfilesNotifyHandler        (Profiles sender);
    /// <summary>
    /// Signature of ScheduleChanged; handlers receive the one profile whose schedule was changed.
    /// </summary>
    public delegate void ProfileScheduleHandler       (ExportProfile profile);


    public class Profiles : XmlStreamer
    {
        /// <summary>
        /// Name of the active profile, or null when there is none. The Active setter also writes it
        /// to the registry, while Load and Remove assign it directly without storing it.
        /// </summary>
        private string _active;

        /// <summary>
        /// Profiles in insertion order. IndexOf and Item(int) work on this order, while ToArray,
        /// Tolist and ToStringArray sort by OrderNo.
        /// </summary>
        private List<ExportProfile> _listprofiles = new List<ExportProfile>();

		/// <summary>
		/// Chooses the active profile after a load: the registry value if it names an existing
		/// profile, otherwise the first profile in insertion order. It expects at least one
		/// profile, because on an empty list Item(0) returns null and reading .Name throws. Going
		/// through the Active setter writes the choice back to the registry.
		/// </summary>
		public void PostLoad()
        {
            string stored = this.ActiveStored;

            if(!String.IsNullOrEmpty(stored) && Context.Instance.Profiles.Item(stored) != null)
                this.Active = stored;               
            else
                this.Active = Context.Instance.Profiles.Item(0).Name;

			// This is raised in addition to the ActiveChanged that the Active setter raises
			// through _CheckActiveProfile(true), so handlers see the event twice.
			if (ActiveChanged != null)
                ActiveChanged(this);

			// An OrderNo of -1 on the first profile marks a file saved without ordering, and only
			// that first entry is tested. Tolist sorts with a stable OrderBy, so a list whose
			// entries are all -1 keeps its stored order and is renumbered 0, 1, 2 and so on.
			if (Context.Instance.Profiles.Item(0).OrderNo == -1)
			{
				List<ExportProfile> profilelist = Context.Instance.Profiles.Tolist();
				int idx = 0;
				foreach (ExportProfile element in profilelist)
				{
					element.OrderNo = idx;
					idx++;
				}
			}
        }
		
		#region Upgrade profiles license

        /// <summary>
        /// Looks up the update rule for one program version in ProfileUpdate.xml under the common
        /// application data folder. The root must be named Versions, and each Entry row carries
        /// Version, Action and File. The first row whose Version equals the argument supplies the
        /// outputs and makes the result true. A missing file, wrong root, missing table, no match
        /// or any read error gives false, with both outputs left null unless a match was already
        /// found.
        /// </summary>
        private bool LoadProfileAction(string version, out string action, out string fileExternal)
        {
            using (Log log = new Log("Profiles.LoadProfileAction"))
            {
                bool result = false;

                action = null;
                fileExternal = null;

                try
                {
                    string specialPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    String file = Path.Combine(specialPath, "Zaltenor, LLC\\MessageExport\\ProfileUpdate.xml");

                    if (File.Exists(file))
                    {
                        DataSet dataSet = new DataSet();

                        dataSet.ReadXml(file);

                        // After ReadXml, DataSetName holds the document's root element name, which
                        // is how the expected file format is recognised.
                        if (dataSet != null && dataSet.DataSetName == "Versions")
                        {
                            DataTable table = dataSet.Tables["Entry"];

                            if (table != null)
                            {
                                foreach (DataRow rowData in table.Rows)
                                {
                                    object versionData = rowData["Version"];

                                    // Rows whose Version cell is not a string, such as DBNull when
                                    // the entry has no Version element, are skipped instead of
                                    // throwing on the cast.
                                    if (versionData != null && versionData is string)
                                    {
                                        string versionLocal = (string)versionData;

                                        // Exact, case-sensitive comparison with the caller's text,
                                        // which Load takes from
                                        // Session.Instance.Version.ToString().
                                        if (versionLocal == version)
                                        {
                                            action = (string)rowData["Action"];
                                            fileExternal = (string)rowData["File"];

                                            result = true;

                                            string s = "Found update option: action=" + action;
                                            if (!string.IsNullOrEmpty(fileExternal))
                                                s += ", file=" + fileExternal;

                                            log.Info(s);

                                            // Only the first matching entry counts; any later
                                            // entries for the same version are ignored.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // A malformed or unreadable update file only disables the upgrade step; the
                    // profiles already loaded stay as they are.
                    log.Warning("Skip profiles update", exception);
                }

                return result;
            }
        }

        /// <summary>
        /// A merge is due only for "rb_merge", and only when the file it reads from the default
        /// profiles folder, profiles.dat or else profiles.xml, hashes differently from the CRC of
        /// the last import. This stops
        /// the same installed profiles from being merged again on every start.
        /// </summary>
        private bool MergeNeeded(string action)
        {
            using (Log log = new Log("Profiles.MergeNeeded"))
            {
                // Merge not needed.
                if (action != "rb_merge")
                    return false;

                // MessageExport folder.
                string folder;

                try
                {
                    // With no default profiles folder there is nothing to merge from, so no merge
                    // is done.
                    folder = Folders.GetDefaultProfilesFolder();
                    if (!Directory.Exists(folder))
                    {
                        log.Info(folder + "not found");
                        return false;
                    }

                    // Do CRC profiles.xml
                    if (File.Exists(Path.Combine(folder, "profiles.xml")) && !File.Exists(Path.Combine(folder, "profiles.dat")))
                    {
                        // The merge reads profiles.dat when it is there, so profiles.xml is
                        // compared only when it is the file read.
                        if (CRC.CreateFromFile(Path.Combine(folder, "profiles.xml")).Hash != LastImportCRC)
                            return true;
                    }

                    // Do CRC profiles.dat
                    if (File.Exists(Path.Combine(folder, "profiles.dat")))
                    {
                        // When profiles.dat exists, only its hash decides, because MergeProfiles
                        // reads the .dat in that case.
                        if (CRC.CreateFromFile(Path.Combine(folder, "profiles.dat")).Hash != LastImportCRC)
                            return true;
                    }
                }
                catch (Exception exception)
                {
                    // Any file or hashing error counts as "no merge" and is only logged.
                    log.Warning("Decline merging ", exception);
                }

                return false;
            }
        }

        /// <summary>
        /// A replace is due for "rb_replace" when the default-folder file it reads has changed, or for
        /// "rb_external" when the given external file exists and its CRC differs from the last
        /// import. A missing external file counts as no replace.
        /// </summary>
        private bool ReplaceNeeded(string action, string fileExternal)
        {
            using (Log log = new Log("Profiles.ReplaceNeeded"))
            {
                // Replace not needed.
                if (action != "rb_replace" && action != "rb_external")
                    return false;

                // MessageExport folder.
                string folder;

                try
                {
                    // Profiles from MessageExport folder.
                    if (action == "rb_replace")
                    {
                        // For rb_replace the source is the same default-folder pair that
                        // ReplaceProfiles reads, so the same .dat-over-.xml rule applies to the
                        // check.
                        folder = Folders.GetDefaultProfilesFolder();
                        if (!Directory.Exists(folder))
                            return false;

                        // Do CRC profiles.xml, read only when there is no profiles.dat
                        if (File.Exists(Path.Combine(folder, "profiles.xml")) && !File.Exists(Path.Combine(folder, "profiles.dat")))
                        {
                            if (CRC.CreateFromFile(Path.Combine(folder, "profiles.xml")).Hash != LastImportCRC)
                                return true;
                        }

                        // Do CRC profiles.dat
                        if (File.Exists(Path.Combine(folder, "profiles.dat")))
                        {
                            if (CRC.CreateFromFile(Path.Combine(folder, "profiles.dat")).Hash != LastImportCRC)
                                return true;
                        }
                    }
                    // Profiles from specific folder.
                    else
                    {
                        // File.Exists returns false for a null or empty path, so an entry without
                        // a File value never triggers an external replace.
                        if (File.Exists(fileExternal))
                        {
                            // Do CRC.
                            if (CRC.CreateFromFile(fileExternal).Hash != LastImportCRC)
                                return true;
                        }
                    }
                }
                catch (Exception exception)
                {
                    // As with merging, any error here means the current profiles are kept.
                    log.Warning("Decline replacing ", exception);
                }

                return false;
            }
        }

        /// <summary>
        /// Adds profiles from the update source to the list; the caller in Load clears the list
        /// first. For rb_external it reads the given file, decrypting it first when its extension
        /// is .dat. For other actions it reads profiles.dat from the default folder (decrypted) or
        /// else profiles.xml. Preferences go to ProfileLocking. The source's CRC is then recorded
        /// and PostLoad reselects the active profile. On failure the error is logged and the list
        /// may be only partly filled.
        /// </summary>
        public void ReplaceProfiles(string action, string fileExternal)
        {
            using (Log log = new Log("Profiles.Replace"))
            {
                String path = Folders.GetDefaultProfilesFolder();

                string filenameXml = Path.Combine(path, "profiles.xml");
                string filenameDat = Path.Combine(path, "profiles.dat");

                try
                {
                    // Profiles from specific folder.
                    if (action == "rb_external")
                    {
                        if (!string.IsNullOrEmpty(fileExternal) && File.Exists(fileExternal))
                        {
                            // The extension test ignores case, so "Team.DAT" is decrypted while
                            // "team.xml" is read directly.
                            if (Path.GetExtension(fileExternal).ToLower() == ".dat")
                            {
                                // The decrypted text is written to a temp file so that the
                                // XmlTextReader below can read both forms through one path.
                                filenameXml = Folders.GetTemp();
                                using (TextWriter writer = new StreamWriter(filenameXml))
                                {
                                    writer.WriteLine(Encryption.Decrypt(File.ReadAllBytes(fileExternal)));
                                    writer.Close();
                                }
                            }
                            else
                            {
                                filenameXml = fileExternal;
                            }
                        }
                        else
                        {
                            log.Warning("Can't load external profiles");
                            // Returns before LastImportCRC is written, so the stored CRC keeps its
                            // old value.
                            return;
                        }
                    }
                    // Profiles from PRODUCT folder.
                    else
                    {
                        // Encrypted from PRODUCT folder.
                        if (File.Exists(filenameDat))
                        {
                            filenameXml = Folders.GetTemp();
                            using TextWriter writer = new StreamWriter(filenameXml);
                            writer.WriteLine(Encryption.Decrypt(File.ReadAllBytes(filenameDat)));
                            writer.Close();
                        }
                    }

                    using XmlTextReader reader = new XmlTextReader(filenameXml);
                    // Dropping whitespace keeps ChildNodes down to the element nodes; otherwise
                    // indentation text nodes would each be loaded as a profile.
                    reader.Normalization = true;
                    reader.WhitespaceHandling = WhitespaceHandling.None;

                    XmlDocument doc = new XmlDocument();
                    // The first Read steps over the XML declaration, so the loop's Read lands on
                    // the root element. This relies on the file starting with a declaration, which
                    // Save writes through WriteStartDocument.
                    reader.Read();

                    while (reader.Read())
                    {
                        // ReadNode consumes the whole root subtree and leaves the reader after it,
                        // so the loop normally runs once.
                        XmlNode node = doc.ReadNode(reader);

                        XmlNodeList nodes = node.ChildNodes;
                        foreach (XmlNode item in nodes)
                        {
                            // A preferences element holds the locking settings; every other child
                            // element, whatever its name, is loaded as a profile.
                            if (item.Name == "preferences")
                            {
                                Context.Instance.ProfileLocking.Load(item);
                            }
                            else
                            {
                                ExportProfile profile = new ExportProfile();

                                profile.Load(item);

                                // Add renames a clashing name by appending "~", so an imported
                                // "Mail" becomes "Mail~" when "Mail" already exists.
                                Context.Instance.Profiles.Add(profile);
                            }
                        }
                    }

                    reader.Close();

                    // The decrypted temp copy is deleted once read.
                    if (filenameXml != fileExternal && filenameXml != Path.Combine(path, "profiles.xml"))
                        File.Delete(filenameXml);

                    // Save CRC of the file read: the external one, else the encrypted one.
                    if (action == "rb_external")
                        LastImportCRC = CRC.CreateFromFile(fileExternal).Hash;
                    else if (File.Exists(filenameDat))
                        LastImportCRC = CRC.CreateFromFile(filenameDat).Hash;
                    else
                        LastImportCRC = CRC.CreateFromFile(filenameXml).Hash;
                    // PostLoad restores the stored active name if it still exists and numbers the
                    // profiles when the first one has no order.
                    PostLoad();
                }
                catch (Exception exception)
                {
                    log.Warning("Loading profile to replace failed", exception);
                }
            }
        }

        /// <summary>
        /// Reads the default folder's profiles.dat (decrypted) or profiles.xml, and adds only
        /// profiles whose name is not already in the list. Profiles the user already has under the
        /// same name are therefore kept unchanged. The CRC of the file read is recorded afterwards,
        /// and errors are only logged.
        /// </summary>
        public void MergeProfiles()
        {
            using (Log log = new Log("Profiles.Merge"))
            {
                String path = Folders.GetDefaultProfilesFolder();

                string filenameXml = Path.Combine(path, "profiles.xml");
                string filenameDat = Path.Combine(path, "profiles.dat");

                try
                {
                    // Encrypted.
                    if (File.Exists(filenameDat))
                    {
                        filenameXml = Folders.GetTemp();
                        using TextWriter writer = new StreamWriter(filenameXml);
                        writer.WriteLine(Encryption.Decrypt(File.ReadAllBytes(filenameDat)));
                        writer.Close();
                    }

                    using XmlTextReader reader = new XmlTextReader(filenameXml);
                    reader.Normalization = true;
                    reader.WhitespaceHandling = WhitespaceHandling.None;

                    XmlDocument doc = new XmlDocument();
                    reader.Read();

                    while (reader.Read())
                    {
                        XmlNode node = doc.ReadNode(reader);

                        XmlNodeList nodes = node.ChildNodes;
                        foreach (XmlNode item in nodes)
                        {
                            if (item.Name == "preferences")
                            {
                                Context.Instance.ProfileLocking.Load(item);
                            }
                            else
                            {
                                ExportProfile profile = new ExportProfile();

                                profile.Load(item);

                                // This name check comes before Add, so a clash skips the profile
                                // instead of adding a renamed copy as ReplaceProfiles would.
                                if (Context.Instance.Profiles.Item(profile.Name) == null)
                                    Context.Instance.Profiles.Add(profile);
                            }
                        }
                    }

                    reader.Close();

                    // filenameXml points to the temp copy only when profiles.dat exists, so the
                    // installed profiles.xml is never deleted here.
                    if (File.Exists(filenameDat))
                        File.Delete(filenameXml);       // the decrypted temp copy

                    // Save CRC from encrypted file.
                    if (File.Exists(filenameDat))
                        LastImportCRC = CRC.CreateFromFile(filenameDat).Hash;
                    else
                        LastImportCRC = CRC.CreateFromFile(filenameXml).Hash;
                }
                catch (Exception exception)
                {
                    log.Warning("Loading profile to merge failed", exception);
                }
            }
        }

        /// <summary>
        /// Name of the registry value that holds the last import CRC, built once per instance from
        /// the program version. For a version that prints as "3.2", the name is
        /// "LastImportCRC_3.2". A new version therefore starts with no stored CRC, so its installed
        /// profiles are compared and imported afresh.
        /// </summary>
        private string LastKeyCRC
        {
            get
            {
                if (_lastKeyCRC == null)
                {
                    _lastKeyCRC = "LastImportCRC_" + MessageCenter.Session.Instance.Version.ToString();
                }

                return _lastKeyCRC;
            }
        }

        private string _lastKeyCRC;

        /// <summary>
        /// Reads the stored CRC for this version from the key returned by Reg.GetRegistryKey. It
        /// returns an empty string when the per-user product key under HKEY_CURRENT_USER does not
        /// exist or the value is unset.
        /// </summary>
        private string LastImportCRC
        {
            get
            {
                using RegistryKey oldRootKey = Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");
                if (oldRootKey == null)
                {
                    return "";
                }

                using RegistryKey key = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (key.GetValue(this.LastKeyCRC) == null)
                {
                    return "";
                }

                return (key.GetValue(this.LastKeyCRC) as string);
            }
            // The key is closed in finally even when SetValue throws; the exception itself still
            // reaches the caller, which in Load is inside a try.
            set
            {
                RegistryKey key = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);

                try
                {
                    key.SetValue(this.LastKeyCRC, value, RegistryValueKind.String);
                }
                finally
                {
                    key.Close();
                }
            }

        }

        #endregion

        /// <summary>
        /// Writes the active name under ActiveProfile and swallows any error. RegistryKey.SetValue
        /// throws on a null value, so storing a null name is silently skipped.
        /// </summary>
        private void storeActiveProfile(string profile)
        {
            RegistryKey key = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
            try
            {
                key.SetValue("ActiveProfile", profile);
            }
            catch (Exception)
            {
            }
            finally
            {
                key.Close();
            }
        }

        /// <summary>
        /// Prefers the ActiveProfile value under the per-user product key. If that value is empty,
        /// it falls back to the key from Reg.GetRegistryKey. When the per-user key itself is
        /// missing it returns an empty string at once, so the fallback is reached only when that
        /// key exists but holds no name.
        /// </summary>
        private string loadActiveProfile()
        {
            String result;

            // Profile from current user registry.
            using RegistryKey oldRootKey = Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");

            if (oldRootKey == null)
            {
                return "";
            }

            result = oldRootKey.GetValue("ActiveProfile", "") as string;

            if (!String.IsNullOrEmpty(result))
            {
                return result;
            }

            // Profile from installer package.
            using RegistryKey key = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);

            if (key == null)
            {
                return "";
            }

            return key.GetValue("ActiveProfile") as string;
        }

        /// <summary>
        /// The setter stores the requested name first and then calls _CheckActiveProfile(true),
        /// which may replace the name and always raises ActiveChanged. For example, setting
        /// "Archive" on a profile that is not for quick export stores "Archive" in the registry,
        /// while Active becomes the first quick-export profile.
        /// </summary>
        public string Active
        {
            get
            {
                return this._active;
            }
            set
            {
                this._active = value;
                this.storeActiveProfile(this._active);
                _CheckActiveProfile(true);
            }
        }

        /// <summary>
        /// Read from the registry on every access, so it reflects the last stored name rather than
        /// the current _active value.
        /// </summary>
        public string ActiveStored
        {
            get
            {
                return this.loadActiveProfile();
            }
        }

        /// <summary>
        /// Clones the profile, names the clone "Copy of " plus the original name, and opens it in
        /// ProfileForm. Only on OK is the clone added and the list saved. Add may still append "~"
        /// when the edited name is taken. It returns true only when the copy was added; errors are
        /// logged and shown in a message box, and the result is then false.
        /// </summary>
        public bool Duplicate(ExportProfile profile)
        {
            using (Log log = new Log("Profiles.Duplicate"))
            {
                bool result = false;

                try
                {


                        if (profile != null)
                        {
                            ExportProfile clone = (ExportProfile)profile.Clone();

                            clone.Name = "Copy of " + profile.Name;
                            if (ProfileForm.Show(clone) == DialogResult.OK)
                            {
                                Context.Instance.Profiles.Add(clone);
                                Context.Instance.Profiles.Save();
                                result = true;
                            }
                        }
                }
                catch (Exception exception)
                {
                    log.Warning(exception.ToString());
                    XtraMessageBox.Show(exception.ToString(), "Can't make a profile copy", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }

                return result;            
            }
        }

        /// <summary>
        /// ProfilesChanged is raised by Add, Remove, Clear and NotifyThatProfilesChanged.
        /// ActiveChanged is raised by _CheckActiveProfile and PostLoad. ScheduleChanged is raised
        /// only through NotifyThatSchedulerChanged.
        /// </summary>
        public event ProfilesNotifyHandler          ProfilesChanged;
        public event ProfilesNotifyHandler          ActiveChanged;
        public event ProfileScheduleHandler         ScheduleChanged;

        public Profiles()
        {
        }

        /// <summary>
        /// Returns a new array sorted by OrderNo, keeping insertion order for equal numbers. When
        /// the flag is set, only profiles marked for quick export are included.
        /// </summary>
        public ExportProfile[] ToArray(bool only_for_quickexport)
        {
            List<ExportProfile> list = new List<ExportProfile>();

            List<ExportProfile> lp = _listprofiles.OrderBy(x => x.OrderNo).ToList<ExportProfile>();
            foreach (ExportProfile profile in lp)
            {
                if (!only_for_quickexport || profile.IsForQuickExport)
                    list.Add(profile);
            }

            return list.ToArray();
        }

        /// <summary>
        /// A new sorted list, so callers can change the returned list without touching the stored
        /// one, though the profiles inside are shared.
        /// </summary>
        public List<ExportProfile> Tolist()
        {
            return _listprofiles.OrderBy(x => x.OrderNo).ToList<ExportProfile>();
        }

        /// <summary>
        /// Same order and filter as ToArray, but returns names only; IsQuickExportEmpty relies on
        /// it.
        /// </summary>
        public string[] ToStringArray(bool only_for_quickexport )
        {
            List<string> list = new List<string>();

            List<ExportProfile> lp = _listprofiles.OrderBy(x => x.OrderNo).ToList<ExportProfile>();
            foreach (ExportProfile item in lp)
            {
                if (!only_for_quickexport || item.IsForQuickExport)
                    list.Add(item.Name);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Returns the insertion position of the first profile whose name matches exactly, case
        /// included, and -1 for a null or unknown name. The position is not the OrderNo.
        /// </summary>
        public int IndexOf(string name)
        {
            int result = -1;

            if (name != null)
            {
                for (int i = 0; i < _listprofiles.Count; i++)
                {
                    if (name == _listprofiles[i].Name)
                    {
                        result = i;
                        break;
                    }
                }
            }

            return result;

        }

        /// <summary>
        /// Changes the caller's profile name until it is unique: adding "A" when "A" and "A~" exist
        /// stores it as "A~~". Listeners are notified before the active check, so a list with no
        /// active profile gets its first quick-export profile as active.
        /// </summary>
        public void Add(ExportProfile profile)
        {
            while (IndexOf(profile.Name) >= 0)
            {
                profile.Name = profile.Name + "~";
            }
            _listprofiles.Add(profile);

            _NotifyThatProfilesChanged();
            _CheckActiveProfile(false);
        }

        /// <summary>
        /// An unknown name changes nothing and raises no events.
        /// </summary>
        public void Remove(string name)
        {
            int i = IndexOf(name);
            if (i >= 0)
            {
                _listprofiles.RemoveAt(i);
                // Removing the active profile moves the active name to the new first item without
                // storing it, or to none when the list is now empty.
                if (name == _active)
                {
                    _active = _listprofiles.Count > 0 ? _listprofiles[0].Name : null;
                }
                _NotifyThatProfilesChanged();
                _CheckActiveProfile(false);
            }
        }

        /// <summary>
        /// _active is left as it was. With no entries, IndexOf finds nothing, so
        /// _CheckActiveProfile keeps that name unless it was already null.
        /// </summary>
        public void Clear()
        {
            _listprofiles.Clear();

            _NotifyThatProfilesChanged();
            _CheckActiveProfile(false);
        }

        public int Count
        {
            get { return _listprofiles.Count; }
        }

        public bool IsEmpty
        {
            get { return 0 == _listprofiles.Count; }
        }

        /// <summary>
        /// True when no profile is marked for quick export, including when the list is empty.
        /// </summary>
        public bool IsQuickExportEmpty
        {
            get { return 0 == ToStringArray(true).Length; }
        }

        /// <summary>
        /// Returns null for any index out of range, so Item(name) with an unknown name also returns
        /// null instead of throwing.
        /// </summary>
        public ExportProfile Item(int index)
        {
            ExportProfile result = null;

            if (index >= 0 && index < _listprofiles.Count)
            {
                result = _listprofiles[index];
            }

            return result;
        }

        public ExportProfile Item(string name)
        {
            return Item(IndexOf(name));
        }

        private static Profiles _self = new Profiles();

        /// <summary>
        /// Deletes both the plain and the encrypted profile files in the data folder. File.Delete
        /// does not throw for a missing file, so only real IO or access errors are logged.
        /// </summary>
        public void Delete()
        {
            using (Log log = new Log("Profiles.Delete"))
            {
                try
                {
                    File.Delete(Path.Combine(Folders.GetDataFolder(), "profiles.xml"));               
                    File.Delete(Path.Combine(Folders.GetDataFolder(), "profiles.dat"));                 
                }
                catch (Exception e)
                {
                    log.Warning("Unable to delete export profiles.", e);
                }
            }
        }

        /// <summary>
        /// Uses the data folder's profiles.xml, or its .dat twin. If neither exists it points at
        /// profiles.xml under ApplicationData\MessageCenter, and then loads with the default set
        /// allowed as a last resort.
        /// </summary>
        public void Load()
        {
            string filename = Path.Combine(Folders.GetDataFolder(), "profiles.xml");
            string encrypted_filename = Path.ChangeExtension(filename, ".dat");

            if (!File.Exists(filename) && !File.Exists(encrypted_filename))
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MessageCenter");
                filename = Path.Combine(path, "profiles.xml");
            }

            Load(filename, true);
        }

        /// <summary>
        /// Loads profiles in stages. First it reads the named file, preferring its .dat form. If
        /// that fails it imports the installed profiles.xml when that file's CRC differs from the
        /// last import. If that also fails or is skipped, and the flag allows, it loads the
        /// embedded default set and saves it. Whichever path ran, it ends by applying the
        /// per-version merge or replace rule.
        /// </summary>
        public void Load(String profiles_filename, bool use_default_if_fail)
        {
            using (Log log = new Log("Profiles.Load"))
            {

                // Both forms are derived from the given name by changing the extension, so passing
                // either profiles.xml or profiles.dat finds the same pair.
                String fname = Path.ChangeExtension(profiles_filename, ".xml");
                String encrypted_filename = Path.ChangeExtension(profiles_filename, ".dat");
                bool need_save = false;
                bool need_to_default = false;

                try
                {

                    if (File.Exists(encrypted_filename))
                    {
                        log.Info("Encrypted");
                        fname = Folders.GetTemp();
                        using TextWriter writer = new StreamWriter(fname);
                        writer.WriteLine(Encryption.Decrypt(File.ReadAllBytes(encrypted_filename)));
                        writer.Close();

                        // When this returns true, the list is saved again after loading.
                        need_save = Context.Instance.ProfileLocking.CompatibilityLoad();

                    }

                    using XmlTextReader reader = new XmlTextReader(fname);
                    reader.Normalization = true;
                    reader.WhitespaceHandling = WhitespaceHandling.None;

                    XmlDocument doc = new XmlDocument();
                    reader.Read();

                    // The list is cleared only after the reader has opened the file, so a missing
                    // file throws before the current profiles are discarded.
                    Context.Instance.Profiles.Clear();

                    while (reader.Read())
                    {
                        XmlNode node = doc.ReadNode(reader);
                        // Here a null node or missing child list is skipped, which the update
                        // loaders do not do.
                        if (node == null)
                            continue;

                        XmlNodeList nodes = node.ChildNodes;
                        if (nodes != null)
                        {
                            foreach (XmlNode item in nodes)
                            {
                                if (item.Name == "preferences")
                                {
                                    Context.Instance.ProfileLocking.Load(item);
                                }
                                else
                                {
                                ExportProfile profile = new ExportProfile();

                                profile.Load(item);

                                Context.Instance.Profiles.Add(profile);

                                }

                            }
                        }
                    }

                    reader.Close();

                    // An empty file makes this throw, which sends the load to the installed or
                    // default fallback. The name is not stored, so PostLoad still reads the
                    // user's stored choice.
                    _active = _listprofiles[0].Name; //Now we need active profile info

                    // fname is a temp copy only when the .dat was read, so a plain profiles.xml is
                    // never deleted.
                    if (File.Exists(encrypted_filename))        
                        File.Delete(fname);                

                     PostLoad();

                    if (need_save)
                        Save();



                }
                catch (Exception e)
                {
                    // Any failure above, including an empty list, leads here. Profiles added
                    // before the failure stay in the list unless a later stage clears it.
                    log.Warning(string.Format("Profiles load failed. File '{0}' Using installed.", profiles_filename), e);
                    need_to_default = true;

                    // should be loaded profiles from ProgramData folder //
                    try
                    {
						// Only the installed profiles.xml is considered here, never a .dat.
						string programDataFolder = MessageCenter.Utils.Folders.GetDefaultProfilesFolder();
						if (!Directory.Exists(programDataFolder))
						{
							log.Info(programDataFolder + "not found");
						}
						else if (File.Exists(Path.Combine(programDataFolder, "profiles.xml")))
						{
							string filename = Path.Combine(programDataFolder, "profiles.xml");
							log.Info("Loading profiles from file " + filename);

							string csum = MessageCenter.Utils.CRC.CreateFromFile(filename).Hash;
							// The CRC is stored before the nested Load. If that nested load fails
							// too, its own fallback finds the same CRC and stops instead of
							// recursing again. An unchanged file is not re-imported, so
							// need_to_default stays true and the embedded defaults are used.
							if (csum != LastImportCRC)
							{
								LastImportCRC = csum;

								// The nested call also runs its own upgrade step at its end,
								// before this outer call runs its own.
								Load(filename, use_default_if_fail);

								need_to_default = false;
								Save();
							}
						}
					}
                    catch (Exception e2)
                    {
						log.Warning("Profiles load failed (installed)", e2);

						need_to_default =true;
                    }
                }

                // The embedded default set is read the same way as the files, but every child
                // element becomes a profile with no preferences handling. Setting Active through
                // the property stores the name and raises ActiveChanged, and this needs the
                // resource to hold at least one profile.
                if (need_to_default && use_default_if_fail)
                {
                    log.Warning("Using default profiles.");
                    Context.Instance.Profiles.Clear();

                    XmlTextReader reader = new XmlTextReader(new StringReader(Resources.profiles));

                    reader.Normalization = true;
                    reader.WhitespaceHandling = WhitespaceHandling.None;

                    XmlDocument doc = new XmlDocument();
                    reader.Read();

                    while (reader.Read())
                    {
                        XmlNode node = doc.ReadNode(reader);

                        XmlNodeList nodes = node.ChildNodes;
                        foreach (XmlNode item in nodes)
                        {
                            ExportProfile profile = new ExportProfile();

                            profile.Load(item);

                            Context.Instance.Profiles.Add(profile);
                        }
                    }
                    reader.Close();

                    Active = _listprofiles[0].Name; //Now we need active profile info

                    Save();
                }

                // Load profiles from installer.
                try
                {
                    // This runs after every path above, including the default set, so an installed
                    // update still applies over a fresh default list.
                    String action;
                    String fileExternal;
                    bool profileActionDefined = this.LoadProfileAction(MessageCenter.Session.Instance.Version.ToString(), out action, out fileExternal);

                    if (profileActionDefined)
                    {
                        // Merge is checked first; the action is a single string, so at most one of
                        // the two branches does anything.
                        if (this.MergeNeeded(action))
                        {
                            this.MergeProfiles();
                            this.Save();
                        }
                        else if (this.ReplaceNeeded(action, fileExternal))
                        {
                            // The list is cleared before replacing, since ReplaceProfiles only
                            // adds entries.
                            this.Clear();

                            this.ReplaceProfiles(action, fileExternal);
                            this.Save();
                        }
                    }
                }
                catch (Exception exception)
                {
                    log.Warning("Upgrade profiles failed", exception);
                }
            }
        }


        /// <summary>
        /// Writes a profiles root holding the preferences element and then every profile in OrderNo
        /// order. When locking is on, the plain file is removed, the XML goes to a temp file and is
        /// then encrypted into profiles.dat. Otherwise profiles.dat is removed, because Load
        /// prefers the .dat and would otherwise read stale data. Errors are logged and not
        /// rethrown.
        /// </summary>
        public void Save()
        {
            using (MessageCenter.Utils.Log log = new Log("Profiles.Save"))
            {
                try
                {
                    String fname = Path.Combine(Folders.GetDataFolder(), "profiles.xml");
                    String encrypted_filename = Path.Combine(Folders.GetDataFolder(), "profiles.dat");

                    if (Context.Instance.ProfileLocking.isLocked)
                    {
                        File.Delete(fname);                 // we uses temp file
                        fname = Folders.GetTemp();
                    }
                    else
                        File.Delete(encrypted_filename);    // remove the encrypted file

                    using XmlTextWriter x = new XmlTextWriter(fname, System.Text.Encoding.UTF8);
                    x.Formatting = Formatting.Indented;
                    x.Indentation = 4;
                    x.IndentChar = ' ';
                    // The XML declaration written here is what the loaders' first Read steps over.
                    x.WriteStartDocument();
                    x.WriteStartElement("profiles");
                    x.WriteStartElement("preferences");
                    Context.Instance.ProfileLocking.Save(x);
                    x.WriteEndElement();

                    foreach (ExportProfile profile in Context.Instance.Profiles.ToArray(false))
                    {
                        x.WriteStartElement("profile");
                        profile.Save(x);
                        x.WriteEndElement();
                    }
                    x.WriteEndElement();
                    x.WriteEndDocument();
                    x.Close();

                    // if locked then encrypted the underlying XML:
                    if (Context.Instance.ProfileLocking.isLocked)
                    {
                        // Encryption happens only after the writer is closed, so the temp file is
                        // complete when it is read back.
                        ProfileSaveHelper(fname, encrypted_filename);
                    }
 

                }
                catch (Exception e)
                {
                    log.Warning("Profiles save failed", e);
                }
            }
        }

        /// <summary>
        /// Gives the encrypt-and-delete step ten attempts in all.
        /// </summary>
        private void ProfileSaveHelper(String filename, String encrypted_filename)
        {
            ProfileSaveHelper(filename, encrypted_filename, 10);
        }

        /// <summary>
        /// Each failure retries at once with one fewer attempt and no delay. When only one is left
        /// the exception is rethrown, and Save then logs it. The temp file is deleted only after a
        /// successful write, so on final failure it is left on disk.
        /// </summary>
        private void ProfileSaveHelper(String filename, String encrypted_filename, int attempts)
        {
            try
            {
                File.WriteAllBytes(encrypted_filename,Encryption.Encrypt(File.ReadAllText(filename)));
                File.Delete(filename);
            }
            catch (Exception)
            {
                //consume this problem, try again.
                if (attempts <= 1)
                    throw;
                ProfileSaveHelper(filename, encrypted_filename, attempts - 1);
            }
        }


        /// <summary>
        /// Lets code that edits profiles in place raise the same events as Add and Remove, and
        /// recheck that the active profile is still marked for quick export.
        /// </summary>
        public void NotifyThatProfilesChanged()
        {
            _NotifyThatProfilesChanged();
            _CheckActiveProfile(false);
        }

        /// <summary>
        /// Only raises ScheduleChanged; the list and the active name are untouched.
        /// </summary>
        public void NotifyThatSchedulerChanged(ExportProfile profile)
        {
            if (ScheduleChanged != null)
                ScheduleChanged(profile);
        }

        private void _NotifyThatProfilesChanged()
        {
            if (ProfilesChanged != null)
                ProfilesChanged(this);
        }

        /// <summary>
        /// Keeps the active name on a quick-export profile. If it names an existing profile that is
        /// not for quick export, or is null, the first quick-export profile in insertion order
        /// takes its place, or null when there is none. For example, [A(not quick), B(quick)] with
        /// active "A" becomes "B". A name with no matching profile is left alone. ActiveChanged is
        /// raised when the name changed or when notify is true.
        /// </summary>
        private void _CheckActiveProfile(bool notify)
        {
            using (Log log = new Log("_CheckActiveProfile"))
            {
                string old = _active;

                try
                {
                    int activeIndex = IndexOf(_active);

                    if (activeIndex >= 0 && !Item(activeIndex).IsForQuickExport)
                        _active = null;

                    if (_active == null)
                    {
                        foreach (ExportProfile item in _listprofiles)
                        {
                            if (_active == null && item.IsForQuickExport)
                            {
                                _active = item.Name;
                                break;
                            }
                        }
                    }

                    if (ActiveChanged != null)
                    {
                        if (_active != old || notify)
                        {
                            ActiveChanged(this);
                        }
                    }

                }
                catch (Exception e)
                {
                    // Exceptions, including those thrown by ActiveChanged handlers, are logged
                    // here and do not reach Add, Remove or the Active setter.
                    log.Error("Exception in _CheckActiveProfile", e);
                }

            }
        }
    }
}
