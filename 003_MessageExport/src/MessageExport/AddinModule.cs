using System;

using MessageCenter;
using MessageCenter.Utils;

namespace MessageExport {
    /// <summary>
    /// The class Outlook starts. It holds Outlook's application object and offers the add-in's
    /// commands.
    /// </summary>
    public class AddinModule {
        private Microsoft.Office.Interop.Outlook._Application outlookApp;

        public Microsoft.Office.Interop.Outlook._Application OutlookApp {
            get {
                return outlookApp;
                }
            }

        /// <summary>
        /// Exports with the given profile. ScheduleHandler calls it unattended, with itself as the
        /// caller.
        /// </summary>
        public void ExportLaunch(ExportProfile profile, bool interactive, object caller) {
            using (Log log = new Log("AddinModule.ExportLaunch")) {
                log.Info("Export with profile " + (profile == null ? "(none)" : profile.Name) + (interactive ? ", interactive" : ", unattended"));
                }
            new MailExporter(this, caller) { Profile = profile }.Export(interactive);
            }
        }
}
