using log4net;
using MessageCenter;
using MessageCenter.Utils;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using App.Strings;
using ProfileTabs;

namespace MessageExport.Logic.IncomingMessages
{
    /// <summary>
    /// Polls every mail store's inbox for newly arrived mail, marks each new message as processed
    /// and passes it to every profile whose export target is File.
    /// </summary>
    public class IncomingMessageManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(IncomingMessageManager));

        /// <summary>
        /// Floor for every folder's check time, so mail that arrived before this instance was
        /// created is never handled.
        /// </summary>
        private DateTime appStartTime;
        private readonly object processLock = new object();
        /// <summary>
        /// Read outside the lock so a call that arrives while a scan is running returns at once
        /// instead of queueing behind it.
        /// </summary>
        private volatile bool methodIsExecuting = false;

        /// <summary>
        /// Keyed by folder EntryID; holds the creation time of the last message handled in that
        /// folder, or a time slightly before the last empty scan.
        /// </summary>
        private Dictionary<string, DateTime> folderCheckTimes;
        private AddinModule addinModule;

        public IncomingMessageManager(AddinModule addinModule)
        {
            this.addinModule = addinModule;
            this.appStartTime = DateTime.Now;
            this.folderCheckTimes = new Dictionary<string, DateTime>();
            log.Debug(string.Format(StringTable.DecodedString195(), this.appStartTime));
        }

        /// <summary>
        /// Scans the default inbox of every store in the current profile. Overlapping calls are
        /// dropped, not queued.
        /// </summary>
        public void CheckForAndProcessNewMessages()
        {

            if (this.methodIsExecuting)
            {
                log.Debug(StringTable.DecodedString196());
                return;
            }

            lock (this.processLock)
            {
                this.methodIsExecuting = true;

                log.Debug(StringTable.DecodedString197());

                //check to see if we have incoming message profiles
                //because it is fairly cpu intensive otherwise
                if (!isAnyIncomingProfiles())
                {
                    log.Debug(StringTable.DecodedString198());
                    // The flag must be cleared by hand here because this return happens before the
                    // try whose finally resets it.
                    this.methodIsExecuting = false;
                    return;
                }

                NameSpace outlookNameSpace = null;
                Stores stores = null;
                Store store = null;
                MAPIFolder folder = null;

                try
                {
                    if (addinModule.OutlookApp == null)
                    {
                        log.Debug(StringTable.DecodedString199());
                        // This return still passes through the finally, which clears the executing
                        // flag.
                        return;
                    }

                    //This is used to get access to outlook folders and to all the stores
                    //(which lets us handle pst/secondary stores e.g. shared mailboxes)
                    outlookNameSpace = addinModule.OutlookApp.GetNamespace(StringTable.DecodedString200());

                    //"Stores represents the collection of Store objects in the current profile. Represents all 
                    //Exchange server accounts in the user's profile plus any other PST or IMAP msg stores."
                    stores = outlookNameSpace.Stores;

                    if (stores == null)
                    {
                        log.Debug(StringTable.DecodedString201());
                        return;
                    }

                    log.Debug(string.Format(StringTable.DecodedString202(), stores.Count));

                    //get each store and then the inbox folder for that store
                    for (int i = 1; i <= stores.Count; i++)
                    {
                        // Outlook collections are 1-based, so the loop runs from 1 to Count
                        // inclusive.
                        store = stores[i];

                        if (store != null)
                        {
                            //Gets the default folder for the store object, in this case
                            //the inbox which is all we need to check for received messages
                            folder = store.GetDefaultFolder(OlDefaultFolders.olFolderInbox);

                            if (folder != null)
                            {
                                log.Debug(StringTable.DecodedString203() + store.FilePath + StringTable.DecodedString204());
                                // Each store and inbox is released once its scan is done.
                                CheckFolderForMessages(folder);
                                if (Marshal.IsComObject(folder)) Marshal.ReleaseComObject(folder);
                            }
                            if (Marshal.IsComObject(store)) Marshal.ReleaseComObject(store);
                        }

                    }
                  
                }
                finally
                {
                    if (stores != null)
                    {
                        if (Marshal.IsComObject(stores)) Marshal.ReleaseComObject(stores);
                    }

                    if (outlookNameSpace != null)
                    {
                        if (Marshal.IsComObject(outlookNameSpace)) Marshal.ReleaseComObject(outlookNameSpace);
                    }

                    // Cleared in the finally so that an exception thrown by one store's scan
                    // cannot leave all later polls skipped.
                    this.methodIsExecuting = false;
                }
            }

          
        }


        /// <summary>
        /// Restricts the folder's items to those newer than the folder's last check time, marks each
        /// sent mail item created since then that hasn't been processed yet as processed, updates the
        /// folder's last check time and hands the collected items to the incoming profiles
        /// </summary>
        /// <param name="folder"></param>
        private void CheckFolderForMessages(MAPIFolder folder)
        {

            // Only folders whose default item type is mail are scanned; any other folder returns
            // with no change to its check time.
            if (folder.DefaultItemType != OlItemType.olMailItem)
            {
                return;
            }

            List<string> processedEmailsEntryIds = new List<string>();

            Items items = null;
            Items sortedItems = null;

            object currentItem = null;

            try
            {
                //Gets all of the items in the target folder
                items = folder.Items;

                //We use the last-checked time for this folder to determine when we perform search.  This ensures we
                //never check for emails that predate the start time
                DateTime lastCheckDateTime = GetLastCheckDateForFolder(folder.EntryID);

                log.Debug(string.Format(StringTable.DecodedString205(), lastCheckDateTime));

                // The filter text is built from the folder's last check time, so each poll asks
                // Outlook only for items at or after the point the previous poll reached.
                string restrictedString = StringTable.DecodedString206() + lastCheckDateTime.ToString(StringTable.DecodedString207()) + StringTable.DecodedString208();

                log.Debug(StringTable.DecodedString209() + restrictedString + StringTable.DecodedString144());

                // Apply the filter on the items collection, calling find before restrict can have an adverse performance impact
                sortedItems = items.Restrict(restrictedString);
                // Sorting makes the last item marked the most recent one, which is why its
                // creation time can become the folder's next check time.
                sortedItems.Sort(StringTable.DecodedString210(), false);

                log.Debug(string.Format(StringTable.DecodedString211(), sortedItems.Count));

                DateTime? newLastCheckDateTime = null; ;

                for (int i = 1; i <= sortedItems.Count; i++)
                {
                    currentItem = sortedItems[i];

                    // Restrict can return meeting requests, reports and other non-mail items;
                    // these are released and skipped.
                    if (!(currentItem is MailItem))
                    {
                        if (Marshal.IsComObject(currentItem)) Marshal.ReleaseComObject(currentItem);
                        currentItem = null;
                        continue;
                    }

                    MailItem currentEmail = currentItem as MailItem;

                    log.Debug(string.Format(StringTable.DecodedString212(),
                                                i,
                                                currentEmail.Sent,
                                                currentEmail.CreationTime,
                                                lastCheckDateTime,
                                                (currentEmail.CreationTime >= lastCheckDateTime )));

                    //This is a double check for emails newer than the previous search to ensure that if outlook returns something
                    //older than the last check time we avoid handling that
                    if (currentEmail.Sent && (currentEmail.CreationTime >= lastCheckDateTime))
                    {

                        //We do a final check to ensure that the email hasn't been marked as processed yet (if it has we ignore it),
                        //if it hasn't been processed we mark it as processed here and then pass the entire EntryId of
                        //all selected emails into our handler for emails to process
                        string processedPropertyVal = MessageCenter.OutlookUtility.GetUserProperty(currentEmail, MEUserProperties.ME_PROCESSED_PROPERTY_NAME);

                        log.Debug(StringTable.DecodedString213() + processedPropertyVal + StringTable.DecodedString214());

                        // The processed marker is saved on the item itself, so a message that
                        // comes back in a later overlapping window is not exported twice, even if
                        // it is seen again.
                        if (processedPropertyVal != MEUserProperties.ME_PROCESSED_PROPERTY_VALUE)
                        {
                            processedEmailsEntryIds.Add(currentEmail.EntryID);

                            log.Debug(StringTable.DecodedString215());
                            MessageCenter.OutlookUtility.SetUserProperty(currentEmail, MEUserProperties.ME_PROCESSED_PROPERTY_NAME, MEUserProperties.ME_PROCESSED_PROPERTY_VALUE);
                            // Save is needed for the user property to persist; without it the
                            // marker would be lost and the item could be exported again.
                            currentEmail.Save();

                            // Because items are sorted ascending, this ends as the newest handled
                            // creation time. Example: items at 10:00:05 and 10:00:09 leave
                            // 10:00:09.
                            newLastCheckDateTime = currentEmail.CreationTime;
                        }
                    }

                    if (Marshal.IsComObject(currentItem)) Marshal.ReleaseComObject(currentItem);
                    currentItem = null;

                }

                if (newLastCheckDateTime != null)
                {
                    log.Debug(string.Format(StringTable.DecodedString216(), newLastCheckDateTime));
                    SetLastCheckDateForFolder(folder.EntryID, (DateTime)newLastCheckDateTime);
                }
                else
                {
                    log.Debug(StringTable.DecodedString217());
                    // With nothing new, the window moves to ten seconds before now, so items whose
                    // creation time sits just before the scan can still match next time.
                    SetLastCheckDateForFolder(folder.EntryID, DateTime.Now.AddSeconds(-10));
                }

                if (processedEmailsEntryIds != null && processedEmailsEntryIds.Count > 0)
                {
                    // Export runs only after every item has been marked and the check time
                    // updated, so a failed export does not cause the same messages to be picked up
                    // again.
                    ProcessEmails(processedEmailsEntryIds);
                }

            }

            finally
            {

                if (items != null)
                {
                    if (Marshal.IsComObject(items)) Marshal.ReleaseComObject(items);
                }

                if (sortedItems != null)
                {
                    if (Marshal.IsComObject(sortedItems)) Marshal.ReleaseComObject(sortedItems);
                }

                if (currentItem != null)
                {
                    // Only an item that the loop left without releasing, when an exception
                    // stopped it, is still held here.
                    if (Marshal.IsComObject(currentItem)) Marshal.ReleaseComObject(currentItem);
                }


            }

        }

        private void SetLastCheckDateForFolder(string entryID, DateTime entryChangeDate)
        {
            DateTime folderEntryDate;

            if (this.folderCheckTimes.TryGetValue(entryID, out folderEntryDate))
            {
                this.folderCheckTimes[entryID] = entryChangeDate;
            }
            else
            {
                this.folderCheckTimes.Add(entryID, entryChangeDate);
            }

            log.Debug(string.Format(StringTable.DecodedString218(), entryChangeDate));

        }

        private DateTime GetLastCheckDateForFolder(string entryId)
        {
            DateTime lastCheckDateTime;

            // A stored time older than the app start is ignored, so the window never reaches back
            // before startup.
            if (this.folderCheckTimes.TryGetValue(entryId, out lastCheckDateTime) && (lastCheckDateTime > this.appStartTime) )
            {
                return lastCheckDateTime;
            }
            else
            {
                return this.appStartTime;
            }
        }

        /// <summary>
        /// Hands a list of email entryids to the MessageCenter mail exporter for each incoming profile
        /// </summary>
        /// <param name="emailEntryIds"></param>
        private void ProcessEmails(IEnumerable<string> emailEntryIds)
        {
            // Each File-target profile gets its own exporter; a failure or cancel in one profile
            // is logged and the loop moves on to the next profile.
            foreach (ExportProfile profile in GUI.Context.Instance.Profiles.ToArray(false))
            {
                if (profile.ExportTarget == ExportTarget.File)
                {
                    try
                    {
                        var exporter = new MailExporter(this.addinModule, this) { Profile = profile };
                        exporter.ExportMessages(emailEntryIds.ToArray());
                    }
                    catch (CancelExportException)
                    {
                        log.Info(StringTable.DecodedString125());
                        // A cancel closes the progress dialog so that it does not stay open while
                        // later profiles run.
                        MessageCenter.GUI.ProgressDialog.Terminate();


                    }
                    catch (System.Exception ex)
                    {
                        log.Warn(StringTable.DecodedString219(), ex);
                    }
                }
            }
        }



        /// <summary>
        /// A cheap pre-check that runs before any Outlook COM work starts.
        /// </summary>
        private bool isAnyIncomingProfiles()
        {

            foreach (ExportProfile profile in GUI.Context.Instance.Profiles.ToArray(false))
            {
                if (profile.ExportTarget == ExportTarget.File)
                {
                    return true;
                }
            }

            return false;
        }



    }
}
