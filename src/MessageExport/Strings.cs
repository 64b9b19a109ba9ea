/*
 * Provides fixed strings for the profile dialog: its title, the page names of its help topics, and
 * the help file's path. The path is reached through the one GlobalsRoot instance that Globals
 * holds.
 */
using System.IO;

namespace MessageExport
{
    /// <summary>The profile dialog's title and the topics of the help file that its help button opens.</summary>
    internal static class strings
    {
        public static string ProfileDialogTitle { get { return "Export profile: "; } }
        public static string HelpUrlProfile { get { return "profile.htm"; } }
        public static string HelpUrlAttachments { get { return "attachments.htm"; } }
        public static string IcalTabHelpUrl { get { return "icalendar.htm"; } }
        public static string HelpUrlProperties { get { return "properties.htm"; } }
        public static string HelpUrlCleanUp { get { return "cleanup.htm"; } }
        public static string ActionsTabHelpUrl { get { return "actions.htm"; } }
        public static string ScheduleTabHelpUrl { get { return "schedule.htm"; } }
    }

    internal static class Globals
    {
        static readonly GlobalsRoot _root = new GlobalsRoot();

        public static GlobalsRoot Root { get { return _root; } }
    }

    internal class GlobalsRoot
    {
        /// <summary>The help file beside the add-in.</summary>
        public string HelpFileName
        {
            // The assembly's Location is the file it was loaded from, so the help file is looked
            // for in that same folder.
            get { return Path.Combine(Path.GetDirectoryName(typeof(GlobalsRoot).Assembly.Location), "MessageExport.chm"); }
        }
    }
}
