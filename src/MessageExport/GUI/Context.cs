/*
 * Keeps application-wide settings and shared objects behind one static Context instance. Boolean
 * options are stored under the current user's registry as one-byte binary values, where a first
 * byte of 1 means true. Most flags read as false when the program's key or the value is missing;
 * the command bar flag instead defaults to true and is cached after its first read. The singleton
 * also carries the export profile collection, the profile locking state and an Outlook application
 * object supplied by callers. ShowExportTree additionally depends on the active profile's output
 * settings.
 */
using Microsoft.Win32;
using MessageCenter;
using System.Data;
using Microsoft.Office.Interop.Outlook;
using System.Diagnostics;


namespace MessageExport.GUI
{
	public class Context
	{
		private Profiles profiles_ = new Profiles();
		private ProfileLocking profilelocking_ = new ProfileLocking();
		public static bool ShowExportTree
		{
			get
			{
				// With no active profile, the export tree is never shown, whatever the stored flag
				// says.
				ExportProfile profile = self_.Profiles.Item(self_.Profiles.Active);
				if (profile == null)
					return false;
				// The tree is offered only when output goes to the default folder and the zip
				// method is not ZipEmailsAndAttachments; for example, a profile with a custom
				// output folder returns false here.
				if (profile.OutputFolder.OutputFolderSelected != MessageCenter.Utils.OutputFolderSelect.DefaultOutputFolder || profile.CompressOutput.CompressMethod == MessageCenter.Utils.CompressZipMethod.ZipEmailsAndAttachments)
				{
					return false;
				}
				using RegistryKey rr = Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");
				// If the program's key under HKEY_CURRENT_USER does not exist yet, nothing was
				// saved, so false is returned without reading further.
				if (rr == null)
					return false;

				using RegistryKey software = MessageCenter.Utils.Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);

				// A missing value means false; otherwise only the first byte is tested, so {1}
				// gives true and {0} or any other byte gives false.
				if (software.GetValue("ShowExportTree") == null)
					return false;
				else
					return ((byte[])software.GetValue("ShowExportTree"))[0] == 1;

			}
			set
			{     
				RegistryKey software = MessageCenter.Utils.Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
				// Writes a single byte, 0 or 1, as a binary value; the finally block closes the
				// key even if SetValue throws.
				try
				{
					if (value == false)
						software.SetValue("ShowExportTree", new byte[]{0}, RegistryValueKind.Binary);
					else
						software.SetValue("ShowExportTree", new byte[]{1}, RegistryValueKind.Binary);
				}
				finally
				{
					software.Close();
				}
			}
		}
		public static bool DontShowFreeModeMessage
		{
			get
			{
				// Follows the ShowExportTree pattern without the profile check: no program key or
				// no value reads as false.
				RegistryKey rr = Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");
				if (rr == null)
					return false;
				RegistryKey software = MessageCenter.Utils.Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadSubTree);

				if (software.GetValue("DontShowFreeModeMessage") == null)
					return false;
				else
					return ((byte[])software.GetValue("DontShowFreeModeMessage"))[0] == 1;

			}
			set
			{
				RegistryKey software = MessageCenter.Utils.Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
				try
				{
					if (value == false)
						software.SetValue("DontShowFreeModeMessage", new byte[]{0}, RegistryValueKind.Binary);
					else
						software.SetValue("DontShowFreeModeMessage", new byte[]{1}, RegistryValueKind.Binary);
				}
				finally
				{
					software.Close();
				}
			}
		}
		public static bool DontShowTrialModeMessage
		{
			get
			{
				// Uses the same one-byte storage and false default as DontShowFreeModeMessage,
				// under its own value name.
				RegistryKey rr = Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");
				if (rr == null)
					return false;
				RegistryKey software = MessageCenter.Utils.Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadSubTree);

				if (software.GetValue("DontShowTrialModeMessage") == null)
					return false;
				else
					return ((byte[])software.GetValue("DontShowTrialModeMessage"))[0] == 1;

			}
			set
			{
				RegistryKey software = MessageCenter.Utils.Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
				try
				{
					if (value == false)
						software.SetValue("DontShowTrialModeMessage", new byte[]{0}, RegistryValueKind.Binary);
					else    
						software.SetValue("DontShowTrialModeMessage", new byte[]{1}, RegistryValueKind.Binary);
				}
				finally
				{
					software.Close();
				}
			}
		}
		/// <summary>
		/// Held only in memory for the life of the process and never written to the registry.
		/// </summary>
		private static string exporttreefolder_ = "";
		public static string ExportTreeFolder
		{
			get
			{
				return exporttreefolder_;
			}
			set
			{
				exporttreefolder_ = value;
			}
		}
		private static bool _showCommandBar = true;
		/// <summary>
		/// Records whether _showCommandBar has been loaded, so the getter reads the registry at
		/// most once; after that only the setter changes the value.
		/// </summary>
		private static bool _showCommandBarCached = false;
		public static bool ShowCommandBar
		{
			get
			{
				if (!_showCommandBarCached)
				{
					using RegistryKey rr = Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");

					// Unlike the other flags, a missing key or value means true, so the command
					// bar shows by default.
					if (rr == null)
						_showCommandBar = true;
					else
					{
						using RegistryKey software = MessageCenter.Utils.Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);

						if (software.GetValue("ShowCommandBar") == null)
							_showCommandBar = true;
						else
							_showCommandBar = ((byte[])software.GetValue("ShowCommandBar"))[0] == 1;
					}
					// Marked as cached even when the default was used, so a missing value is not
					// looked up again.
					_showCommandBarCached = true;
				}
				return _showCommandBar;
			}
			set
			{     
				// The cache is updated before the registry write, so later reads return the new
				// value without going back to the registry.
				_showCommandBar = value;
				_showCommandBarCached = true;
				RegistryKey software = MessageCenter.Utils.Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
				try
				{
					if (value == false)
						software.SetValue("ShowCommandBar", new byte[]{0}, RegistryValueKind.Binary);
					else
						software.SetValue("ShowCommandBar", new byte[]{1}, RegistryValueKind.Binary);
				}
				finally
				{
					software.Close();
				}
			}
		}
		public static bool ManualLicenseActivation
		{
			get
			{
				// Stored and defaulted like the other flags: absent key or value reads as false,
				// and only a first byte of 1 means true.
				RegistryKey rr = Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");
				if (rr == null)
					return false;
				RegistryKey software = MessageCenter.Utils.Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);

				if (software.GetValue("ManualLicenseActivation") == null)
					return false;
				else
					return ((byte[])software.GetValue("ManualLicenseActivation"))[0] == 1;

			}
			set
			{
				RegistryKey software = MessageCenter.Utils.Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
				try
				{
					if (value == false)
						software.SetValue("ManualLicenseActivation", new byte[] { 0 }, RegistryValueKind.Binary);
					else
						software.SetValue("ManualLicenseActivation", new byte[] { 1 }, RegistryValueKind.Binary);
				}
				finally
				{
					software.Close();
				}
			}
		}
		public static void GOTO_BUY_LINK()
		{
			// Asks the system to open a fixed web page in a normal window.
			Process process = new Process();
			process.StartInfo.FileName = @"http://www.zaltenor.com/messageexport/buy.html";
			process.StartInfo.Verb = "open";
			process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
			try
			{
				// Any exception from starting the process is caught and discarded, so the caller
				// never learns whether the page opened.
				process.Start();
			}
			catch
			{
			}
		}

		/// <summary>
		/// The single shared instance, created by the static initializer; Instance hands it out,
		/// and ShowExportTree reads the active profile through it.
		/// </summary>
		static private Context self_ = new Context();

		static public Context Instance { get { return self_; } }
		public Profiles Profiles { get { return profiles_; } }
		public ProfileLocking ProfileLocking { get { return profilelocking_; } }
		/// <summary>
		/// Stores only the reference the caller sets; Context neither creates nor releases the
		/// Outlook application.
		/// </summary>
		private Microsoft.Office.Interop.Outlook.Application outlookApp_;
		public Microsoft.Office.Interop.Outlook.Application OutlookApp
		{
			get { return outlookApp_; }
			set { outlookApp_ = value; }
		}
	}
}
