using System.Collections.Generic;

using MessageCenter;
using MessageCenter.Utils;
using Microsoft.Office.Interop.Outlook;

namespace MessageExport {
    /// <summary>
    /// Exports Outlook items with Profile: the given entry ids, or for a launch the Mailbox
    /// target's predefined folders or else the explorer's selection.
    /// </summary>
    public class MailExporter {
        private AddinModule addinModule;
        private object caller;

        public MailExporter(AddinModule addinModule, object caller) {
            this.addinModule = addinModule;
            this.caller = caller;
            }

        public ExportProfile Profile { get; set; }

        /// <summary>
        /// Exports the items with these entry ids, unattended. An id that Outlook no longer knows
        /// is logged and left out.
        /// </summary>
        public void ExportMessages(string[] entryIds) {
            NameSpace session = addinModule.OutlookApp.GetNamespace("MAPI");
            List<MailItem> items = new List<MailItem>();
            using (Log log = new Log("MailExporter")) {
                foreach (string entryId in entryIds) {
                    try {
                        MailItem item = session.GetItemFromID(entryId) as MailItem;
                        if (item != null)
                            items.Add(item);
                        }
                    catch (System.Exception ex) {
                        log.Warning("Item not found: " + entryId, ex);
                        }
                    }
                }
            new ItemExporter(Profile, false, null).Export(items);
            }

        /// <summary>
        /// Exports the Mailbox target's predefined folders, or the explorer's selection when the
        /// profile has none.
        /// </summary>
        public void Export(bool interactive) {
            List<MailItem> items = new List<MailItem>();
            if (Profile.ExportTarget == ExportTarget.Mailbox && Profile.PredefinedFolders != null && Profile.PredefinedFolders.Count > 0) {
                NameSpace session = addinModule.OutlookApp.GetNamespace("MAPI");
                foreach (FolderItem folder in Profile.PredefinedFolders)
                    foreach (object item in session.GetFolderFromID(folder.EntryID).Items)
                        if (item is MailItem)
                            items.Add((MailItem)item);
                }
            else {
                Selection selection = addinModule.OutlookApp.ActiveExplorer().Selection;
                for (int i = 1; i <= selection.Count; i++)
                    if (selection[i] is MailItem)
                        items.Add((MailItem)selection[i]);
                }
            new ItemExporter(Profile, interactive, interactive ? addinModule.PaneFolder : null).Export(items);
            }
        }
}
