/*
 * Keeps an ordered list of export profiles, the name of the selected profile, and events that tell
 * listeners about changes. It moves profiles between memory, XML files in the data folder and
 * values under a per-user registry key. LoadProfilesFrom parses a profile file, decrypting a
 * sibling file first when one exists, then falls back to a default-profiles folder and then to
 * built-in XML. After loading, a per-version deployment entry may merge default profiles in or
 * replace the list. SaveProfiles writes the list back and encrypts it when profile locking is on.
 * Each add, remove, clear or NotifyProfilesChanged raises Changed and then runs UpdateSelection,
 * which moves the selection off a non-quick-export profile.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using App.Strings;
using DevExpress.XtraEditors;
using MessageCenter;
using MessageCenter.Utils;
using Microsoft.Win32;
using MessageExport.GUI;

namespace ProfileTabs
{
	internal class ProfileStore : XmlStreamer
	{
		/// <summary>
		/// Name of the selected profile, or null when none is selected. SetSelectedName also writes
		/// it to the registry, but selection changes made by UpdateSelection or RemoveProfile
		/// change only this field.
		/// </summary>
		private string selectedName;

		/// <summary>
		/// Registry value name for the default-profile checksum. It is built once, on first use,
		/// from a fixed prefix and the session version, so each version keeps its own stored hash.
		/// </summary>
		private string hashValueName;

		/// <summary>
		/// Profiles in insertion order. Methods that list profiles sort them by OrderNo, while
		/// IndexOfProfile and GetProfileAt use this raw order.
		/// </summary>
		private List<ExportProfile> profiles = new List<ExportProfile>();

		/// <summary>
		/// Raised with the store after profiles are added, removed or cleared, and on
		/// NotifyProfilesChanged.
		/// </summary>
		private event StoreHandler Changed;

		/// <summary>
		/// Raised when UpdateSelection changes the name, whenever SetSelectedName forces it, and
		/// once more at the end of NormalizeSelection.
		/// </summary>
		private event StoreHandler SelectionChanged;

		/// <summary>
		/// Raised only by NotifyProfileChanged, with the profile that changed.
		/// </summary>
		private event ProfileHandler ProfileChanged;

		/// <summary>
		/// The events are private, so listeners subscribe and unsubscribe through these Add and
		/// Remove pairs.
		/// </summary>
		public void AddChanged(StoreHandler handler)
		{
			Changed += handler;
		}

		public void RemoveChanged(StoreHandler handler)
		{
			Changed -= handler;
		}

		public void AddSelectionChanged(StoreHandler handler)
		{
			SelectionChanged += handler;
		}

		public void RemoveSelectionChanged(StoreHandler handler)
		{
			SelectionChanged -= handler;
		}

		public void AddProfileChanged(ProfileHandler handler)
		{
			ProfileChanged += handler;
		}

		public void RemoveProfileChanged(ProfileHandler handler)
		{
			ProfileChanged -= handler;
		}

		public string GetSelectedName()
		{
			return selectedName;
		}

		/// <summary>
		/// Writes the name to the field and to the registry, then forces notification, so
		/// SelectionChanged fires even when the name is unchanged. If the named profile is not
		/// marked for quick export, UpdateSelection replaces it in memory, but the registry keeps
		/// the name given here.
		/// </summary>
		public void SetSelectedName(string name)
		{
			selectedName = name;
			this.SaveSelectedName(selectedName);
			this.UpdateSelection(forceNotify: true);
		}

		/// <summary>
		/// Reads the registry, not the field, so after list changes it can differ from
		/// GetSelectedName.
		/// </summary>
		public string GetStoredSelectedName()
		{
			return this.ReadSelectedName();
		}

		/// <summary>
		/// Clones the profile, puts a fixed prefix before its name and lets the user edit the copy
		/// in ProfileForm. Only on OK is the copy added to the store that AddinSettings returns and
		/// the list saved; AddProfile appends a suffix until the name is unique. Returns false on
		/// null, on cancel, or on an exception, which is logged and shown in a message box.
		/// </summary>
		public bool DuplicateProfile(ExportProfile profile)
		{
			using Log log = new Log(StringTable.DecodedString411());
			bool result = false;
			try
			{
				if (profile != null)
				{
					ExportProfile exportProfile = (ExportProfile)profile.Clone();
					exportProfile.Name = StringTable.DecodedString412() + profile.Name;
					if (ProfileForm.Show(exportProfile) == DialogResult.OK)
					{
						AddinSettings.GetInstance().GetProfileStore().AddProfile(exportProfile);
						AddinSettings.GetInstance().GetProfileStore().SaveProfiles();
						result = true;
					}
				}
			}
			catch (Exception ex)
			{
				log.Warning(ex.ToString());
				XtraMessageBox.Show(ex.ToString(), StringTable.DecodedString413(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return result;
		}

		private string GetHashValueName()
		{
			if (hashValueName == null)
			{
				hashValueName = StringTable.DecodedString414() + Session.Instance.Version;
			}
			return hashValueName;
		}

		/// <summary>
		/// The key is closed even when the write throws; the exception then reaches the caller.
		/// </summary>
		private void SetDefaultsHash(string hash)
		{
			RegistryKey registryKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
			try
			{
				registryKey.SetValue(this.GetHashValueName(), hash, RegistryValueKind.String);
			}
			finally
			{
				registryKey.Close();
			}
		}

		/// <summary>
		/// Returns the same fixed fallback string when either the per-user key or the hash value is
		/// missing. The first key is opened only to test that it exists; the value is read through
		/// the key that Reg returns.
		/// </summary>
		private string GetDefaultsHash()
		{
			using RegistryKey root = Registry.CurrentUser.OpenSubKey(StringTable.DecodedString221());
			if (root == null)
			{
				return StringTable.DecodedString108();
			}
			using RegistryKey registryKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
			if (registryKey.GetValue(this.GetHashValueName()) == null)
			{
				return StringTable.DecodedString108();
			}
			return registryKey.GetValue(this.GetHashValueName()) as string;
		}

		/// <summary>
		/// Errors from the write are swallowed, so a failed save leaves the selection only in
		/// memory.
		/// </summary>
		private void SaveSelectedName(string name)
		{
			RegistryKey registryKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
			try
			{
				registryKey.SetValue(StringTable.DecodedString415(), name);
			}
			catch (Exception)
			{
			}
			finally
			{
				registryKey.Close();
			}
		}

		/// <summary>
		/// Looks first under the per-user key, opened read-only. A missing or empty value there
		/// falls through to the key that Reg returns, whose value may be null.
		/// </summary>
		private string ReadSelectedName()
		{
			using RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(StringTable.DecodedString221());
			if (registryKey == null)
			{
				return StringTable.DecodedString108();
			}
			string text = registryKey.GetValue(StringTable.DecodedString415(), StringTable.DecodedString108()) as string;
			if (!string.IsNullOrEmpty(text))
			{
				return text;
			}
			using RegistryKey registryKey2 = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
			if (registryKey2 == null)
			{
				return StringTable.DecodedString108();
			}
			return registryKey2.GetValue(StringTable.DecodedString415()) as string;
		}

		/// <summary>
		/// Sorts by OrderNo on each call. OrderBy is stable, so profiles with equal numbers keep
		/// their insertion order. When quickOnly is set, only quick-export profiles are kept.
		/// </summary>
		public ExportProfile[] GetProfiles(bool quickOnly)
		{
			List<ExportProfile> list = new List<ExportProfile>();
			foreach (ExportProfile item in profiles.OrderBy((ExportProfile x) => x.OrderNo).ToList())
			{
				if (!quickOnly || item.IsForQuickExport)
				{
					list.Add(item);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Returns a new list, so reordering it leaves the store's order alone; its items are the
		/// stored profile objects themselves.
		/// </summary>
		public List<ExportProfile> GetSortedProfiles()
		{
			return profiles.OrderBy((ExportProfile x) => x.OrderNo).ToList();
		}

		public string[] GetProfileNames(bool quickOnly)
		{
			List<string> list = new List<string>();
			foreach (ExportProfile item in profiles.OrderBy((ExportProfile x) => x.OrderNo).ToList())
			{
				if (!quickOnly || item.IsForQuickExport)
				{
					list.Add(item.Name);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Uses an exact, case-sensitive comparison and returns the first match in insertion order.
		/// Returns -1 for a null name or no match. The index is valid for GetProfileAt, not for the
		/// sorted lists.
		/// </summary>
		public int IndexOfProfile(string name)
		{
			int result = -1;
			if (name != null)
			{
				for (int i = 0; i < profiles.Count; i++)
				{
					if (name == profiles[i].Name)
					{
						result = i;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Renames the given profile in place. Adding a second profile named A appends the suffix
		/// once, and a third gets it twice, because each pass re-checks the grown name.
		/// UpdateSelection then picks a quick-export profile if nothing is selected.
		/// </summary>
		public void AddProfile(ExportProfile profile)
		{
			while (this.IndexOfProfile(profile.Name) >= 0)
			{
				profile.Name += StringTable.DecodedString416();
			}
			profiles.Add(profile);
			RaiseChanged();
			this.UpdateSelection(forceNotify: false);
		}

		/// <summary>
		/// If the removed profile was selected, the selection moves to the first remaining profile
		/// in insertion order, or to null when the list is empty. UpdateSelection then moves it off
		/// a non-quick-export profile. An unknown name changes nothing and raises no event.
		/// </summary>
		public void RemoveProfile(string name)
		{
			int num = this.IndexOfProfile(name);
			if (num >= 0)
			{
				profiles.RemoveAt(num);
				if (name == selectedName)
				{
					selectedName = profiles.Count > 0 ? profiles[0].Name : null;
				}
				RaiseChanged();
				this.UpdateSelection(forceNotify: false);
			}
		}

		/// <summary>
		/// selectedName is left as is. UpdateSelection finds no profile for it (index -1) and keeps
		/// it, so SelectionChanged does not fire here.
		/// </summary>
		public void ClearProfiles()
		{
			profiles.Clear();
			RaiseChanged();
			this.UpdateSelection(forceNotify: false);
		}

		public int GetCount()
		{
			return profiles.Count;
		}

		public bool IsEmpty()
		{
			return profiles.Count == 0;
		}

		/// <summary>
		/// True when no profile is marked for quick export, including when the list is empty.
		/// </summary>
		public bool HasNoQuickProfiles()
		{
			return this.GetProfileNames(quickOnly: true).Length == 0;
		}

		/// <summary>
		/// Returns null for out-of-range indexes, including the -1 that IndexOfProfile gives for a
		/// missing name; that is how GetProfileByName returns null.
		/// </summary>
		public ExportProfile GetProfileAt(int index)
		{
			ExportProfile result = null;
			if (index >= 0 && index < profiles.Count)
			{
				result = profiles[index];
			}
			return result;
		}

		public ExportProfile GetProfileByName(string name)
		{
			return this.GetProfileAt(this.IndexOfProfile(name));
		}

		/// <summary>
		/// File.Delete does nothing when a file is missing. A failure on the first delete skips the
		/// second and is only logged.
		/// </summary>
		public void DeleteProfileFiles()
		{
			using Log log = new Log(StringTable.DecodedString417());
			try
			{
				File.Delete(Path.Combine(Folders.GetDataFolder(), StringTable.DecodedString269()));
				File.Delete(Path.Combine(Folders.GetDataFolder(), StringTable.DecodedString267()));
			}
			catch (Exception ex)
			{
				log.Warning(StringTable.DecodedString418(), ex);
			}
		}

		/// <summary>
		/// Uses the data-folder profile file when it or its decrypted sibling exists. Otherwise it
		/// uses a file of the same name under a subfolder of the roaming application-data folder.
		/// Built-in fallback is allowed in both cases.
		/// </summary>
		public void LoadProfiles()
		{
			string text = Path.Combine(Folders.GetDataFolder(), StringTable.DecodedString269());
			string path = Path.ChangeExtension(text, StringTable.DecodedString419());
			if (!File.Exists(text) && !File.Exists(path))
			{
				text = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringTable.DecodedString420()), StringTable.DecodedString269());
			}
			this.LoadProfilesFrom(text, useBuiltInFallback: true);
		}

		/// <summary>
		/// Replaces the profiles in the store that AddinSettings returns. Top-level children named
		/// as the locking section go to profile locking; every other child becomes a profile and is
		/// added in file order.
		/// </summary>
		public void LoadProfilesFrom(string fileName, bool useBuiltInFallback)
		{
			using Log log = new Log(StringTable.DecodedString421());
			string path = Path.ChangeExtension(fileName, StringTable.DecodedString422());
			string text = Path.ChangeExtension(fileName, StringTable.DecodedString419());
			bool needSave = false;
			bool loadFailed = false;
			string deploymentMode;
			string deploymentFile;
			try
			{
				if (File.Exists(text))
				{
					log.Info(StringTable.DecodedString423());
					// The decrypted text is parsed from a temp file, which is deleted once parsing
					// succeeds. CompatibilityLoad's result decides whether the list is saved again
					// after loading.
					path = Folders.GetTemp();
					using StreamWriter streamWriter = new StreamWriter(path);
					streamWriter.WriteLine(Encryption.Decrypt(File.ReadAllBytes(text)));
					streamWriter.Close();
					needSave = AddinSettings.GetInstance().GetProfileLocking().CompatibilityLoad();
				}
				using XmlTextReader xmlTextReader = new XmlTextReader(path);
				xmlTextReader.XmlResolver = null;
				xmlTextReader.Normalization = true;
				xmlTextReader.WhitespaceHandling = WhitespaceHandling.None;
				XmlDocument xmlDocument = new XmlDocument();
				// This Read skips the first node, so each ReadNode in the loop takes one whole
				// top-level element whose children are the entries.
				xmlTextReader.Read();
				// The list is cleared before parsing. The default-folder retry clears again
				// through the same line, and the built-in fallback clears before it loads.
				AddinSettings.GetInstance().GetProfileStore().ClearProfiles();
				while (xmlTextReader.Read())
				{
					XmlNode xmlNode = xmlDocument.ReadNode(xmlTextReader);
					if (xmlNode == null)
					{
						continue;
					}
					XmlNodeList childNodes = xmlNode.ChildNodes;
					if (childNodes == null)
					{
						continue;
					}
					foreach (XmlNode item in childNodes)
					{
						if (item.Name == StringTable.DecodedString424())
						{
							AddinSettings.GetInstance().GetProfileLocking().Load(item);
							continue;
						}
						ExportProfile exportProfile = new ExportProfile();
						exportProfile.Load(item);
						AddinSettings.GetInstance().GetProfileStore().AddProfile(exportProfile);
					}
				}
				xmlTextReader.Close();
				// Throws when the file held no profiles, which sends an empty file down the same
				// recovery path as an unreadable one. The name is not stored, so NormalizeSelection
				// still reads the user's stored choice.
				selectedName = profiles[0].Name;
				if (File.Exists(text))
				{
					File.Delete(path);
				}
				this.NormalizeSelection();
				if (needSave)
				{
					SaveProfiles();
				}
			}
			catch (Exception ex)
			{
				// Any failure, including an empty file, tries the plain file in the
				// default-profiles folder, but only when its checksum differs from the stored
				// hash. The hash is stored before the recursive load, so if that file also fails,
				// the inner call sees no change, does not recurse again, and falls back to
				// built-in profiles itself.
				log.Warning(string.Format(StringTable.DecodedString425(), fileName), ex);
				loadFailed = true;
				try
				{
					string text2 = Folders.GetDefaultProfilesFolder();
					if (!Directory.Exists(text2))
					{
						log.Info(text2 + StringTable.DecodedString426());
					}
					else if (File.Exists(Path.Combine(text2, StringTable.DecodedString269())))
					{
						text2 = Path.Combine(text2, StringTable.DecodedString269());
						if (File.Exists(text2))
						{
							log.Info(StringTable.DecodedString427() + text2);
							string hash = CRC.CreateFromFile(text2).Hash;
							if (hash != this.GetDefaultsHash())
							{
								this.SetDefaultsHash(hash);
								this.LoadProfilesFrom(text2, useBuiltInFallback);
								loadFailed = false;
								SaveProfiles();
							}
						}
					}
				}
				catch (Exception ex2)
				{
					log.Warning(StringTable.DecodedString428(), ex2);
					loadFailed = true;
				}
			}
			// Each child of each top-level element in the built-in XML becomes a profile. The
			// first profile is then selected, which also stores it in the registry, and the list
			// is saved.
			if (loadFailed && useBuiltInFallback)
			{
				log.Warning(StringTable.DecodedString429());
				AddinSettings.GetInstance().GetProfileStore().ClearProfiles();
				XmlTextReader xmlTextReader2 = new XmlTextReader(new StringReader(DefaultProfiles.GetXml()));
				xmlTextReader2.XmlResolver = null;
				xmlTextReader2.Normalization = true;
				xmlTextReader2.WhitespaceHandling = WhitespaceHandling.None;
				XmlDocument xmlDocument2 = new XmlDocument();
				xmlTextReader2.Read();
				while (xmlTextReader2.Read())
				{
					foreach (XmlNode childNode in xmlDocument2.ReadNode(xmlTextReader2).ChildNodes)
					{
						ExportProfile exportProfile2 = new ExportProfile();
						exportProfile2.Load(childNode);
						AddinSettings.GetInstance().GetProfileStore().AddProfile(exportProfile2);
					}
				}
				xmlTextReader2.Close();
				this.SetSelectedName(profiles[0].Name);
				SaveProfiles();
			}
			// Runs after every load path, including the recursive one. Merge mode adds missing
			// default profiles. The restore modes clear the list and reload it from a default or
			// deployment file. Each runs only when its file's checksum differs from the stored
			// hash, and both save afterwards.
			if (this.TryGetDeployment(Session.Instance.Version.ToString(), out deploymentMode, out deploymentFile))
			{
				if (this.ShouldMergeDefaults(deploymentMode))
				{
					MergeDefaultProfiles();
					SaveProfiles();
				}
				else
				{
					if (this.ShouldRestoreDefaults(deploymentMode, deploymentFile))
					{
						this.ClearProfiles();
						this.RestoreProfiles(deploymentMode, deploymentFile);
						SaveProfiles();
					}
				}
			}
		}

		/// <summary>
		/// Prefers the stored registry name when a profile of that name exists; otherwise it takes
		/// the first profile in insertion order. SetSelectedName writes the choice back and
		/// notifies, so SelectionChanged fires twice here.
		/// </summary>
		public void NormalizeSelection()
		{
			string text = this.GetStoredSelectedName();
			if (!string.IsNullOrEmpty(text) && AddinSettings.GetInstance().GetProfileStore().GetProfileByName(text) != null)
			{
				this.SetSelectedName(text);
			}
			else
			{
				this.SetSelectedName(AddinSettings.GetInstance().GetProfileStore().GetProfileAt(0).Name);
			}
			if (SelectionChanged != null)
			{
				SelectionChanged(this);
			}
			// Renumbering happens only when the first profile in insertion order has OrderNo -1.
			// Profiles are numbered from 0 in sorted order, so OrderNo values -1, -1, 5 become 0,
			// 1, 2.
			if (AddinSettings.GetInstance().GetProfileStore().GetProfileAt(0).OrderNo == -1)
			{
				List<ExportProfile> list = AddinSettings.GetInstance().GetProfileStore().GetSortedProfiles();
				int num = 0;
				foreach (ExportProfile item in list)
				{
					item.OrderNo = num;
					num++;
				}
			}
		}

		/// <summary>
		/// Reads an XML file from the common application-data folder into a DataSet. It needs the
		/// expected dataset name and table, and takes mode and file from the first row whose
		/// version column equals version exactly. A missing file, no matching row or a read error
		/// returns false.
		/// </summary>
		private bool TryGetDeployment(string version, out string mode, out string file)
		{
			using Log log = new Log(StringTable.DecodedString430());
			bool result = false;
			mode = null;
			file = null;
			try
			{
				string text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), StringTable.DecodedString431());
				if (File.Exists(text))
				{
					DataSet dataSet = new DataSet();
					dataSet.ReadXml(text);
					if (dataSet != null && dataSet.DataSetName == StringTable.DecodedString432())
					{
						DataTable dataTable = dataSet.Tables[StringTable.DecodedString433()];
						if (dataTable != null)
						{
							foreach (DataRow row in dataTable.Rows)
							{
								object obj = row[StringTable.DecodedString434()];
								if (obj != null && obj is string && (string)obj == version)
								{
									mode = (string)row[StringTable.DecodedString435()];
									file = (string)row[StringTable.DecodedString436()];
									result = true;
									string text2 = StringTable.DecodedString437() + mode;
									if (!string.IsNullOrEmpty(file))
									{
										text2 = text2 + StringTable.DecodedString438() + file;
									}
									log.Info(text2);
									break;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				log.Warning(StringTable.DecodedString439(), ex);
			}
			return result;
		}

		/// <summary>
		/// True only for the merge mode value and an existing default-profiles folder. Errors are
		/// logged and give false.
		/// </summary>
		private bool ShouldMergeDefaults(string mode)
		{
			using Log log = new Log(StringTable.DecodedString440());
			if (mode != StringTable.DecodedString441())
			{
				return false;
			}
			try
			{
				string defaultProfilesFolder = Folders.GetDefaultProfilesFolder();
				if (!Directory.Exists(defaultProfilesFolder))
				{
					log.Info(defaultProfilesFolder + StringTable.DecodedString426());
					return false;
				}
				// The default file that the merge reads, the encrypted one or else the plain one,
				// counts as changed when its checksum differs from the single stored hash.
				if (File.Exists(Path.Combine(defaultProfilesFolder, StringTable.DecodedString269())) && !File.Exists(Path.Combine(defaultProfilesFolder, StringTable.DecodedString267())) && CRC.CreateFromFile(Path.Combine(defaultProfilesFolder, StringTable.DecodedString269())).Hash != this.GetDefaultsHash())
				{
					return true;
				}
				if (File.Exists(Path.Combine(defaultProfilesFolder, StringTable.DecodedString267())) && CRC.CreateFromFile(Path.Combine(defaultProfilesFolder, StringTable.DecodedString267())).Hash != this.GetDefaultsHash())
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				log.Warning(StringTable.DecodedString442(), ex);
			}
			return false;
		}

		/// <summary>
		/// Two modes are accepted. One checks the default-profiles folder the same way
		/// ShouldMergeDefaults does; the other checks the deployment file named by the entry, which
		/// must exist. Any other mode, a missing folder or file, or an error gives false.
		/// </summary>
		private bool ShouldRestoreDefaults(string mode, string file)
		{
			using Log log = new Log(StringTable.DecodedString443());
			if (mode != StringTable.DecodedString444() && mode != StringTable.DecodedString445())
			{
				return false;
			}
			try
			{
				if (mode == StringTable.DecodedString444())
				{
					string defaultProfilesFolder = Folders.GetDefaultProfilesFolder();
					if (!Directory.Exists(defaultProfilesFolder))
					{
						return false;
					}
					if (File.Exists(Path.Combine(defaultProfilesFolder, StringTable.DecodedString269())) && !File.Exists(Path.Combine(defaultProfilesFolder, StringTable.DecodedString267())) && CRC.CreateFromFile(Path.Combine(defaultProfilesFolder, StringTable.DecodedString269())).Hash != this.GetDefaultsHash())
					{
						return true;
					}
					if (File.Exists(Path.Combine(defaultProfilesFolder, StringTable.DecodedString267())) && CRC.CreateFromFile(Path.Combine(defaultProfilesFolder, StringTable.DecodedString267())).Hash != this.GetDefaultsHash())
					{
						return true;
					}
				}
				else
				{
					if (File.Exists(file) && CRC.CreateFromFile(file).Hash != this.GetDefaultsHash())
					{
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				log.Warning(StringTable.DecodedString446(), ex);
			}
			return false;
		}

		/// <summary>
		/// Adds profiles to the store without clearing it; the caller in LoadProfilesFrom clears
		/// first. In explicit-file mode, a file whose lower-cased extension is the encrypted one is
		/// decrypted into a temp file, and a missing or empty path logs and returns with nothing
		/// changed. Every other mode reads the default folder, preferring the encrypted default
		/// file.
		/// </summary>
		public void RestoreProfiles(string mode, string file)
		{
			using Log log = new Log(StringTable.DecodedString447());
			string defaultProfilesFolder = Folders.GetDefaultProfilesFolder();
			string text = Path.Combine(defaultProfilesFolder, StringTable.DecodedString269());
			string path = Path.Combine(defaultProfilesFolder, StringTable.DecodedString267());
			try
			{
				if (mode == StringTable.DecodedString445())
				{
					if (!string.IsNullOrEmpty(file) && File.Exists(file))
					{
						if (Path.GetExtension(file).ToLower() == StringTable.DecodedString419())
						{
							text = Folders.GetTemp();
							using StreamWriter streamWriter = new StreamWriter(text);
							streamWriter.WriteLine(Encryption.Decrypt(File.ReadAllBytes(file)));
							streamWriter.Close();
						}
						else
						{
							text = file;
						}
					}
					else
					{
						log.Warning(StringTable.DecodedString448());
						return;
					}
				}
				else
				{
					if (File.Exists(path))
					{
						text = Folders.GetTemp();
						using StreamWriter streamWriter2 = new StreamWriter(text);
						streamWriter2.WriteLine(Encryption.Decrypt(File.ReadAllBytes(path)));
						streamWriter2.Close();
					}
				}
				using XmlTextReader xmlTextReader = new XmlTextReader(text);
				xmlTextReader.XmlResolver = null;
				xmlTextReader.Normalization = true;
				xmlTextReader.WhitespaceHandling = WhitespaceHandling.None;
				XmlDocument xmlDocument = new XmlDocument();
				xmlTextReader.Read();
				while (xmlTextReader.Read())
				{
					foreach (XmlNode childNode in xmlDocument.ReadNode(xmlTextReader).ChildNodes)
					{
						if (childNode.Name == StringTable.DecodedString424())
						{
							AddinSettings.GetInstance().GetProfileLocking().Load(childNode);
							continue;
						}
						ExportProfile exportProfile = new ExportProfile();
						exportProfile.Load(childNode);
						AddinSettings.GetInstance().GetProfileStore().AddProfile(exportProfile);
					}
				}
				xmlTextReader.Close();
				// The decrypted temporary copy is deleted once read.
				if (text != file && text != Path.Combine(defaultProfilesFolder, StringTable.DecodedString269()))
				{
					File.Delete(text);
				}
				// The stored hash must come from the file the checks compare against: the explicit
				// file, or else the default one. The encrypted default's checksum is taken over its
				// encrypted bytes, not the decrypted temporary copy, so the next start sees no change.
				if (mode == StringTable.DecodedString445())
				{
					this.SetDefaultsHash(CRC.CreateFromFile(file).Hash);
				}
				else if (File.Exists(path))
				{
					this.SetDefaultsHash(CRC.CreateFromFile(path).Hash);
				}
				else
				{
					this.SetDefaultsHash(CRC.CreateFromFile(text).Hash);
				}
				// The selection is rechecked against the new list. If anything above throws, no
				// hash is stored, so the next load sees a change and tries again.
				this.NormalizeSelection();
			}
			catch (Exception ex)
			{
				log.Warning(StringTable.DecodedString449(), ex);
			}
		}

		/// <summary>
		/// Adds only default profiles whose exact names are not already in the store, so existing
		/// profiles of the same name keep their settings. The locking section is loaded as in a
		/// full load. The stored hash comes from the encrypted default file when it exists,
		/// otherwise from the plain one.
		/// </summary>
		public void MergeDefaultProfiles()
		{
			using Log log = new Log(StringTable.DecodedString450());
			string defaultProfilesFolder = Folders.GetDefaultProfilesFolder();
			string text = Path.Combine(defaultProfilesFolder, StringTable.DecodedString269());
			string path = Path.Combine(defaultProfilesFolder, StringTable.DecodedString267());
			try
			{
				if (File.Exists(path))
				{
					text = Folders.GetTemp();
					using StreamWriter streamWriter = new StreamWriter(text);
					streamWriter.WriteLine(Encryption.Decrypt(File.ReadAllBytes(path)));
					streamWriter.Close();
				}
				using XmlTextReader xmlTextReader = new XmlTextReader(text);
				xmlTextReader.XmlResolver = null;
				xmlTextReader.Normalization = true;
				xmlTextReader.WhitespaceHandling = WhitespaceHandling.None;
				XmlDocument xmlDocument = new XmlDocument();
				xmlTextReader.Read();
				while (xmlTextReader.Read())
				{
					foreach (XmlNode childNode in xmlDocument.ReadNode(xmlTextReader).ChildNodes)
					{
						if (childNode.Name == StringTable.DecodedString424())
						{
							AddinSettings.GetInstance().GetProfileLocking().Load(childNode);
							continue;
						}
						ExportProfile exportProfile = new ExportProfile();
						exportProfile.Load(childNode);
						// Because of this name check, AddProfile never renames a merged profile.
						if (AddinSettings.GetInstance().GetProfileStore().GetProfileByName(exportProfile.Name) == null)
						{
							AddinSettings.GetInstance().GetProfileStore().AddProfile(exportProfile);
						}
					}
				}
				xmlTextReader.Close();
				if (File.Exists(path))
				{
					// The decrypted temporary copy is deleted once read.
					File.Delete(text);
				}
				if (File.Exists(path))
				{
					this.SetDefaultsHash(CRC.CreateFromFile(path).Hash);
				}
				else
				{
					this.SetDefaultsHash(CRC.CreateFromFile(text).Hash);
				}
			}
			catch (Exception ex)
			{
				log.Warning(StringTable.DecodedString451(), ex);
			}
		}

		/// <summary>
		/// When unlocked, writes the plain data-folder file and deletes the encrypted one. When
		/// locked, deletes the plain file, writes the XML to a temp file and encrypts that into the
		/// second file. The root holds one locking element, followed by one element per profile in
		/// OrderNo order.
		/// </summary>
		public void SaveProfiles()
		{
			using Log log = new Log(StringTable.DecodedString452());
			try
			{
				string text = Path.Combine(Folders.GetDataFolder(), StringTable.DecodedString269());
				string text2 = Path.Combine(Folders.GetDataFolder(), StringTable.DecodedString267());
				if (AddinSettings.GetInstance().GetProfileLocking().isLocked)
				{
					File.Delete(text);
					text = Folders.GetTemp();
				}
				else
				{
					File.Delete(text2);
				}
				using XmlTextWriter xmlTextWriter = new XmlTextWriter(text, Encoding.UTF8);
				xmlTextWriter.Formatting = Formatting.Indented;
				xmlTextWriter.Indentation = 4;
				xmlTextWriter.IndentChar = ' ';
				xmlTextWriter.WriteStartDocument();
				xmlTextWriter.WriteStartElement(StringTable.DecodedString176());
				xmlTextWriter.WriteStartElement(StringTable.DecodedString424());
				AddinSettings.GetInstance().GetProfileLocking().Save(xmlTextWriter);
				xmlTextWriter.WriteEndElement();
				foreach (ExportProfile item in AddinSettings.GetInstance().GetProfileStore().GetProfiles(quickOnly: false))
				{
					xmlTextWriter.WriteStartElement(StringTable.DecodedString453());
					item.Save(xmlTextWriter);
					xmlTextWriter.WriteEndElement();
				}
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteEndDocument();
				xmlTextWriter.Close();
				if (AddinSettings.GetInstance().GetProfileLocking().isLocked)
				{
					this.EncryptProfileFile(text, text2);
				}
			}
			catch (Exception ex)
			{
				log.Warning(StringTable.DecodedString454(), ex);
			}
		}

		/// <summary>
		/// Reads the temp XML as text, writes its encrypted bytes to the target and deletes the
		/// temp file only after that write succeeds.
		/// </summary>
		private void EncryptProfileFile(string sourcePath, string targetPath, int attempts = 10)
		{
			try
			{
				File.WriteAllBytes(targetPath, Encryption.Encrypt(File.ReadAllText(sourcePath)));
				File.Delete(sourcePath);
			}
			catch (Exception)
			{
				// A failure is tried up to 10 times in all; the last one is rethrown, and
				// SaveProfiles logs it.
				if (attempts <= 1)
				{
					throw;
				}
				this.EncryptProfileFile(sourcePath, targetPath, attempts - 1);
			}
		}

		/// <summary>
		/// For callers that change profiles in place: raises Changed and rechecks the selection, as
		/// an add or remove would.
		/// </summary>
		public void NotifyProfilesChanged()
		{
			RaiseChanged();
			this.UpdateSelection(forceNotify: false);
		}

		public void NotifyProfileChanged(ExportProfile profile)
		{
			if (ProfileChanged != null)
			{
				ProfileChanged(profile);
			}
		}

		private void RaiseChanged()
		{
			if (Changed != null)
			{
				Changed(this);
			}
		}

		/// <summary>
		/// A selected name that matches a non-quick-export profile is cleared. A null selection
		/// then takes the first quick-export profile in insertion order, or stays null if there is
		/// none. A name that matches no profile is kept. With profiles A (not quick) and B (quick)
		/// and A selected, the name becomes B and listeners are notified. Exceptions, including
		/// those from handlers, are logged.
		/// </summary>
		private void UpdateSelection(bool forceNotify)
		{
			using Log log = new Log(StringTable.DecodedString455());
			try
			{
				string previous = selectedName;
				int index = IndexOfProfile(selectedName);
				if (index >= 0 && !GetProfileAt(index).IsForQuickExport)
				{
					selectedName = null;
				}
				if (selectedName == null)
				{
					foreach (ExportProfile item in profiles)
					{
						if (selectedName == null && item.IsForQuickExport)
						{
							selectedName = item.Name;
							break;
						}
					}
				}
				if (SelectionChanged != null && (selectedName != previous || forceNotify))
				{
					SelectionChanged(this);
				}
			}
			catch (Exception ex)
			{
				log.Error(StringTable.DecodedString456(), ex);
			}
		}
	}
}
