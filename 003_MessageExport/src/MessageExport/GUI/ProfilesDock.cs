using ADExplorer;
using MessageExport.Properties;
using MessageExport.GUI;
using Microsoft.Office.Interop.Outlook;
using MessageCenter.Utils;
using MessageCenter.AdvPack.Entity;

namespace MessageExport.GUI
{
	/// <summary>
	/// Callback signatures: one receives a single export profile, the other the Profiles list that
	/// raised it.
	/// </summary>
	public delegate void ProfileScheduleHandler(MessageCenter.ExportProfile profile);
	public delegate void ProfilesNotifyHandler(Profiles sender);
}
