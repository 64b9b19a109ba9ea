/*
 * Keeps add-in settings in two places: boolean flags stored as one-byte binary registry values
 * under the key that Reg.GetRegistryKey returns, and process-wide state held in static fields and
 * one shared instance. Each Set method writes a byte of 1 or 0 and closes the key. Most Is methods
 * first check that a fixed subkey of HKEY_CURRENT_USER exists, then read the first byte, and treat
 * a missing key or value as false. The mail flag is the exception: it defaults to true and is
 * cached after its first read or write. The shared instance owns the profile store, the profile
 * locking object and the Outlook application reference.
 */
using System.Diagnostics;
using Microsoft.Win32;
using MessageCenter;
using MessageCenter.License;
using MessageCenter.Utils;

using Microsoft.Office.Interop.Outlook;
using MessageCenter.EnterpriseVault;

using App.Strings;
namespace ProfileTabs
{
	internal class AddinSettings
	{
		public AddinSettings()
		{
		}
		
		/// <summary>
		/// Created once at type initialization and returned by GetInstance, so every caller shares
		/// the profile store and Outlook reference held below.
		/// </summary>
		private static AddinSettings m_instance = new AddinSettings(); 
		
        /// <summary>
        /// An in-memory path that starts from a string table value and is replaced only through
        /// SetCurrentFolder; it is not written to the registry here.
        /// </summary>
        private static string m_currentFolder = StringTable.DecodedString108(); 
        /// <summary>
        /// _mailEnabledCached being false means IsMailEnabled must still read the registry.
        /// Defaulting _mailEnabled to true matches what IsMailEnabled returns when the value is
        /// absent.
        /// </summary>
        private static bool _mailEnabled = true;
        private static bool _mailEnabledCached = false;
        
        private ProfileStore _exportProfiles = new ProfileStore();
        private ProfileLocking _profilesLocking = new ProfileLocking();
        private Microsoft.Office.Interop.Outlook.Application _outlookApplication;

        public static void SetAutoExportEnabled(bool pbResult)
		{
			RegistryKey	keyAppMX = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
			try
			{
				if( pbResult )
				{
					// Stored as a one-byte binary value, so readers compare element 0 with 1, and
					// any other byte reads back as false.
					keyAppMX.SetValue( StringTable.DecodedString220(), new byte[1]{1} , RegistryValueKind.Binary );
				}
				else
				{
					keyAppMX.SetValue( StringTable.DecodedString220(), new byte[1]{0} , RegistryValueKind.Binary );
				}
			}
			finally
			{
				keyAppMX.Close();
			}
		}
		public static bool IsAutoExportEnabled()
		{
            // The auto-export flag only counts for the currently selected profile; if no profile
            // has that name, the method returns false without touching the registry.
            ExportProfile profile = GetInstance().GetProfileStore().GetProfileByName(GetInstance().GetProfileStore().GetSelectedName());
            if (profile == null)
                return false;

            // Auto export is reported as enabled only when the profile writes to a specific folder
            // and its compression method is not ZipAndDelete. For any other combination the stored
            // flag is ignored and false is returned.
            if (profile.OutputFolder.OutputFolderSelected == OutputFolderSelect.SpecificFolder
                && profile.CompressOutput.CompressMethod != CompressZipMethod.ZipAndDelete)
            {
                using RegistryKey root = Registry.CurrentUser.OpenSubKey(StringTable.DecodedString221());
                // The root subkey is opened only to test that it exists; if it is missing, this
                // method never opens the settings key.
                if (root == null)
                    return false;

                using RegistryKey result = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                // A null result means the value does not exist, which counts as disabled.
                if (result.GetValue(StringTable.DecodedString220()) == null)
                    return false;
                else
                    return ((byte[])result.GetValue(StringTable.DecodedString220()))[0] == 1;
            }
            return false;
		}

        public static void SetStartupEnabled(bool pbResult)
        {
            RegistryKey keyAppMX = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
            try
            {
                if(pbResult)
				{
					keyAppMX.SetValue( StringTable.DecodedString222(), new byte[1]{1} , RegistryValueKind.Binary );
				}
				else
				{
					keyAppMX.SetValue( StringTable.DecodedString222(), new byte[1]{0} , RegistryValueKind.Binary );
				}
			}
			finally
			{
				keyAppMX.Close();
			}
		}
		public static bool IsStartupEnabled()
		{
            using RegistryKey root = Registry.CurrentUser.OpenSubKey(StringTable.DecodedString221());
            if (root == null)
				return false;

            using RegistryKey result = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadSubTree);
            if (result.GetValue(StringTable.DecodedString222()) == null)
				return false;
			else
				return ((byte[])result.GetValue( StringTable.DecodedString222() ))[0]==1;
		}

        public static void SetNotifyEnabled(bool pbResult)
        {
            RegistryKey keyAppMX = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
            try
            {
                if (pbResult == true)
                {
                    keyAppMX.SetValue(StringTable.DecodedString223(), new byte[1] { 1 }, RegistryValueKind.Binary);
                }
                else
                {
                    keyAppMX.SetValue(StringTable.DecodedString223(), new byte[1] { 0 }, RegistryValueKind.Binary);
                }
            }
            finally
            {
                keyAppMX.Close();
            }
        }
        public static bool IsNotifyEnabled()
        {
            using RegistryKey root = Registry.CurrentUser.OpenSubKey(StringTable.DecodedString221());
            if (root == null)
                return false;

            using RegistryKey result = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadSubTree);
            if (result.GetValue(StringTable.DecodedString223()) == null)
                return false;
            else
                return ((byte[])result.GetValue(StringTable.DecodedString223()))[0] == 1;

        }

        /// <summary>
        /// Stores the path in memory only, so every caller of GetCurrentFolder in the process sees
        /// the last value set.
        /// </summary>
        public static void SetCurrentFolder(string path)
        {
            m_currentFolder = path;
        }

        public static string GetCurrentFolder()
        {
            return m_currentFolder;
        }

        public static void SetMailEnabled(bool pbResult)
        {
            // The cache is updated before the registry write, so IsMailEnabled returns the new
            // value from here on even if the write below throws.
            _mailEnabled = pbResult;
            _mailEnabledCached = true;
            RegistryKey keyAppMX = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
            try
            {
                if (pbResult)
                {
                    keyAppMX.SetValue(StringTable.DecodedString224(), new byte[1] { 1 }, RegistryValueKind.Binary);
                }
                else
                {
                    keyAppMX.SetValue(StringTable.DecodedString224(), new byte[1] { 0 }, RegistryValueKind.Binary);
                }
            }
            finally
            {
                keyAppMX.Close();
            }
        }

        public static bool IsMailEnabled()
        {
            // Only the first call reaches the registry; later calls return the cached field until
            // SetMailEnabled changes it.
            if (_mailEnabledCached == false)
            {
                using RegistryKey root = Registry.CurrentUser.OpenSubKey(StringTable.DecodedString221());
                // Unlike the other flags, a missing root key or value means mail is enabled.
                if (root == null)
                    _mailEnabled = true;
                else
                {
                    using RegistryKey result = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                    if (result.GetValue(StringTable.DecodedString224()) == null)
                        _mailEnabled = true;
                    else
                        _mailEnabled = ((byte[])result.GetValue(StringTable.DecodedString224()))[0] == 1;
                }
                _mailEnabledCached = true;
            }
            return _mailEnabled;
        }

        public static void SetPromptEnabled(bool pbResult)
        {
            RegistryKey keyAppMX = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
            try
            {
                if (pbResult == true)
                {
                    keyAppMX.SetValue(StringTable.DecodedString225(), new byte[1] { 1 }, RegistryValueKind.Binary);
                }
                else
                {
                    keyAppMX.SetValue(StringTable.DecodedString225(), new byte[1] { 0 }, RegistryValueKind.Binary);
                }
            }
            finally
            {
                keyAppMX.Close();
            }
        }
        public static bool IsPromptEnabled()
        {
            using RegistryKey root = Registry.CurrentUser.OpenSubKey(StringTable.DecodedString221());
            if (root == null)
                return false;

            using RegistryKey result = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (result.GetValue(StringTable.DecodedString225()) == null)
                return false;
            else
                return ((byte[])result.GetValue(StringTable.DecodedString225()))[0] == 1;
        }

        /// <summary>
        /// Starts the process with the verb from the string table and ignores any exception from
        /// Start, so a missing file or handler shows nothing to the user. The using declaration
        /// disposes the Process object when the method returns.
        /// </summary>
        public static void OpenHelpFile()
        {
            using System.Diagnostics.Process myProcess = new Process();
            myProcess.StartInfo.FileName = StringTable.DecodedString226();
            myProcess.StartInfo.Verb = StringTable.DecodedString133();
            myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            try
            {
                myProcess.Start();
            }
            catch{}
        }

        public static AddinSettings GetInstance()
        {
            return m_instance;
        }

		public ProfileStore GetProfileStore()
		{
			return this._exportProfiles;
		}

        public ProfileLocking GetProfileLocking()
        {
            return this._profilesLocking;
        }

        public Microsoft.Office.Interop.Outlook.Application GetOutlookApplication()
        {
            return this._outlookApplication;
        }

        /// <summary>
        /// Only stores the reference; GetOutlookApplication returns null until this has been
        /// called.
        /// </summary>
        public void SetOutlookApplication(Microsoft.Office.Interop.Outlook.Application application)
        {
            this._outlookApplication = application;
        }
    }
}
