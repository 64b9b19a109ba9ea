/*
 * Wraps AddinSettings so ProfileTabs code can reach the current folder, flags, profile store,
 * profile lock and Outlook application. It also defines ScheduledExport, the entry ScheduleHandler
 * keeps per pending profile.
 */
using System;
using App.Strings;
using MessageCenter;

namespace ProfileTabs {
	internal class AddinServices {
		/// <summary>
		/// Returns the single instance built by the static initializer below.
		/// </summary>
		public static AddinServices Instance()
		{
			return instance;
		}

		/// <summary>
		/// IsFormVisible reads the export tree switch of MessageExport.GUI.Context.
		/// </summary>
		public static void SetAutoExportEnabled(bool value)
		{
			AddinSettings.SetAutoExportEnabled(value);
		}

		public static bool IsFormVisible()
		{
			return MessageExport.GUI.Context.ShowExportTree;
		}

		/// <summary>
		/// The export pane stores the folder that items were dropped on here, and AddinModule reads
		/// it back through GetCurrentFolder before starting the export.
		/// </summary>
		public static void SetCurrentFolder(string path)
		{
			AddinSettings.SetCurrentFolder(path);
		}

		public static string GetCurrentFolder()
		{
			return AddinSettings.GetCurrentFolder();
		}

		public static void SetMailEnabled(bool value)
		{
			AddinSettings.SetMailEnabled(value);
		}

		public static bool IsMailEnabled()
		{
			return AddinSettings.IsMailEnabled();
		}

		public ProfileStore GetExportPreferences()
		{
			return AddinSettings.GetInstance().GetProfileStore();
		}

		public ProfileLocking GetProfileLock()
		{
			return AddinSettings.GetInstance().GetProfileLocking();
		}

		public Microsoft.Office.Interop.Outlook.Application GetOutlookApplication()
		{
			return AddinSettings.GetInstance().GetOutlookApplication();
		}

		public void SetOutlookApplication(Microsoft.Office.Interop.Outlook.Application application)
		{
			AddinSettings.GetInstance().SetOutlookApplication(application);
		}

		private MessageExport.Logger logger = new MessageExport.Logger();

		internal static string ControlName = StringTable.DecodedString158();
		private static AddinServices instance = new AddinServices();
	}

	/// <summary>
	/// ScheduleHandler never updates NextRunTime in place; UpdateProfile replaces the whole entry.
	/// </summary>
	internal class ScheduledExport {
		public ExportProfile Profile;

		public DateTime NextRunTime;
	}
}
