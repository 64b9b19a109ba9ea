/*
 * Tests the list of received mail items used to spot new mail. Every IncomingSyncItems instance
 * reads and writes one fixed file, so tests that touch the file delete it first and last. Add
 * decides whether an item is new and raises NewMailReceived. SetSyncTime and RemoveByTime trim
 * items per account, and the account list comes from the inbox of each Outlook store.
 */
using System;
using System.Collections.Generic;
using System.IO;
using global::MessageExport.IncomingProcessings;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace MessageExport.Tests.MessageExport
{
    public class IncomingSyncItemsTests
    {
        /// <summary>
        /// Items differ only in the minute of one fixed received time. That is enough to place them
        /// before, at or after a sync time.
        /// </summary>
        static IncomingSyncItem Item(string id, int minute, string senderSubject, string account = "A")
        {
            return new IncomingSyncItem { EntryID = id, ReceivedTime = new DateTime(2024, 5, 1, 10, minute, 0), SenderSubject = senderSubject, AccountID = account };
        }

        [Fact]
        public void FileIsCreatedAndItemsAndSyncTimesLoadBackAfterSave()
        {
            IncomingSyncItems items = new IncomingSyncItems();
            // Deleting first makes Load start with no file on disk.
            File.Delete(items.FileName);
            try
            {
                // Load on an absent file creates it and leaves the list empty.
                items.Load();
                Assert.True(File.Exists(items.FileName));
                Assert.Empty(items.Items);

                items.Add(Item("e1", 1, "ann|Hi"));
                items.SyncTimes.Add(new SyncTime { AccountID = "A", LatestTime = new DateTime(2024, 5, 1) });
                items.Save();

                // A second instance reads the same file, so this checks what was saved rather than
                // in-memory state.
                IncomingSyncItems loaded = new IncomingSyncItems();
                loaded.Load();
                Assert.Equal("e1", loaded.Items[0].EntryID);
                Assert.Equal(new DateTime(2024, 5, 1, 10, 1, 0), loaded.Items[0].ReceivedTime);
                Assert.Equal("ann|Hi", loaded.Items[0].SenderSubject);
                Assert.Equal("A", loaded.Items[0].AccountID);
                Assert.Equal(new DateTime(2024, 5, 1), loaded.SyncTimes[0].LatestTime);
            }
            finally
            {
                File.Delete(items.FileName);
            }
        }

        [Fact]
        public void AddRaisesOnlyForNewItemsMatchedByIdOrByTimeWithSenderSubject()
        {
            IncomingSyncItems items = new IncomingSyncItems();
            List<string> raised = new List<string>();
            items.NewMailReceived += (s, e) => raised.Add(e.EntryID);
            items.Add(Item("e1", 1, "ann|Hi"));
            items.Add(Item("e1", 2, "bob|Other"));       // same entry id
            items.Add(Item("e2", 1, "ann|Hi"));          // same time and sender-subject
            items.Add(Item("e3", 1, "bob|Other"));       // same time only: new
            items.Add(Item("e4", 5, "ann|Hi"));          // same sender-subject only: new
            // Duplicates are neither raised nor stored, so only three of the five calls add an
            // item.
            Assert.Equal(new[] { "e1", "e3", "e4" }, raised);
            Assert.Equal(3, items.Items.Count);
        }

        [Fact]
        public void SyncTimeAndRemoveByTimeApplyPerAccount()
        {
            IncomingSyncItems items = new IncomingSyncItems();
            File.Delete(items.FileName);
            try
            {
                items.Add(Item("a1", 1, "x", "A"));
                items.Add(Item("a5", 5, "y", "A"));
                items.Add(Item("b1", 1, "z", "B"));
                items.SyncTimes.Add(new SyncTime { AccountID = "A" });
                items.SyncTimes.Add(new SyncTime { AccountID = "B" });
                DateTime five = new DateTime(2024, 5, 1, 10, 5, 0);
                // SetSyncTime drops account A's items received strictly before the given time and
                // records that time as A's latest. It also saves the file, which is why the fresh
                // instance below loads two items. Account B's items and time are left alone.
                items.SetSyncTime(five, "A");
                Assert.Equal(new[] { "a5", "b1" }, items.Items.ConvertAll(i => i.EntryID));   // a5 at exactly that time stays
                Assert.Equal(five, items.SyncTimes[0].LatestTime);
                Assert.Equal(DateTime.MinValue, items.SyncTimes[1].LatestTime);

                IncomingSyncItems saved = new IncomingSyncItems();
                saved.Load();
                Assert.Equal(2, saved.Items.Count);

                // RemoveByTime trims only account B. b1 at 10:01 is earlier than 10:06 and goes,
                // while a5 belongs to A and stays even though it is earlier too.
                items.RemoveByTime(five.AddMinutes(1), "B");
                Assert.Equal(new[] { "a5" }, items.Items.ConvertAll(i => i.EntryID));
            }
            finally
            {
                File.Delete(items.FileName);
            }
        }

        [Fact]
        public void AccountsAreTheInboxesOfTheOutlookStores()
        {
            string mailbox = Path.Combine(Path.GetTempPath(), "syncmb" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(mailbox, "One", "Inbox"));
            Directory.CreateDirectory(Path.Combine(mailbox, "Two", "Inbox"));
            try
            {
                // Each subfolder of the temporary folder opens as a store with its own inbox.
                Application app = Application.FromFolder(mailbox);
                IncomingSyncItems items = new IncomingSyncItems();
                // The ids returned are the inbox EntryIDs in store order, not store ids.
                List<string> ids = items.GetAccountsIds(app);
                NameSpace ns = app.GetNamespace("MAPI");
                Assert.Equal(new[] { ns.Stores["One"].GetDefaultFolder(OlDefaultFolders.olFolderInbox).EntryID,
                    ns.Stores["Two"].GetDefaultFolder(OlDefaultFolders.olFolderInbox).EntryID }, ids);

                DateTime now = new DateTime(2024, 6, 1);
                items.SyncTimes.Add(new SyncTime { AccountID = "stale" });
                // The stale entry is replaced. Afterwards there is one sync time per account id,
                // in the same order, each set to the given time.
                items.InitializeSyncTimesAccounts(now, app);
                Assert.Equal(ids, items.SyncTimes.ConvertAll(t => t.AccountID));
                Assert.All(items.SyncTimes, t => Assert.Equal(now, t.LatestTime));

                // A null application yields an empty list rather than an exception.
                Assert.Empty(items.GetAccountsIds(null));
            }
            finally
            {
                Directory.Delete(mailbox, true);
            }
        }
    }
}
