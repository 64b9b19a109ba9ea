/*
 * Drives AddinModule.Tick by hand instead of waiting for the timer. AddProfile points each
 * profile's output at dir/name, and Schedule fills in the scheduler fields before notifying the
 * profile list. Exported counts a profile's files and then deletes its folder, so each count
 * covers only the exports since the previous look. Incoming mail enters through outlook.Deliver
 * into a named store, and the tests check the exported files together with the processed user
 * property.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MessageCenter;
using MessageCenter.GUI;
using MessageCenter.Utils;
using MessageExport.GUI;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace MessageExport.Tests.Start
{
    /// <summary>The timer's scheduled exports and the export of incoming mail.</summary>
    public partial class StartTests
    {
        /// <summary>
        /// A Specified output folder of dir/name puts each profile's files where Exported can find
        /// them by name.
        /// </summary>
        ExportProfile AddProfile(string name, ExportTarget target)
        {
            ExportProfile profile = new ExportProfile { Name = name, ExportTarget = target };
            profile.OutputFolder.OutputFolderSelected = OutputFolderSelect.Specified;
            profile.OutputFolder.PredefinedFolder = Path.Combine(dir, name);
            Context.Instance.Profiles.Add(profile);
            return profile;
        }

        /// <summary>
        /// A seconds value of 0 gives a one-shot schedule with SchedulerRepeat false. A null last
        /// leaves the end time disabled, with DateTime.MinValue stored.
        /// </summary>
        ExportProfile Schedule(string name, DateTime first, int seconds, DateTime? last)
        {
            ExportProfile profile = AddProfile(name, ExportTarget.Mailbox);
            profile.SchedulerEnabled = true;
            profile.SchedulerFirstExe = first;
            profile.SchedulerRepeat = seconds > 0;
            profile.SchedulerSeconds = seconds;
            profile.SchedulerLastExeEnabled = last != null;
            profile.SchedulerLastExe = last ?? DateTime.MinValue;
            Context.Instance.Profiles.NotifyThatSchedulerChanged(profile);   // as the profile dialog's OK does
            return profile;
        }

        /// <summary>The files written for the profile; its folder is emptied for the next look.</summary>
        int Exported(string name)
        {
            string folder = Path.Combine(dir, name);
            if (!Directory.Exists(folder))
                return 0;
            // A missing folder counts as 0. Otherwise the files are counted and the folder
            // deleted, so the next call starts from nothing.
            int count = Directory.GetFiles(folder).Length;
            Directory.Delete(folder, true);
            return count;
        }

        [Fact]
        public void AOneShotScheduleExportsOnceAtTheTickAfterItsTime()
        {
            // The first run is one second ahead, so the immediate tick is too early. The tick
            // after 1.2 s writes 2 files, and a third tick writes none because a one-shot schedule
            // runs only once.
            Schedule("once", DateTime.Now.AddSeconds(1), 0, null);
            module.Tick();
            Assert.Equal(0, Exported("once"));
            Thread.Sleep(1200);
            module.Tick();
            Assert.Equal(2, Exported("once"));
            module.Tick();
            Assert.Equal(0, Exported("once"));
        }

        [Fact]
        public void ARepeatingScheduleRunsAfterEachIntervalUntilItsEndAndACancelSkipsOnlyOneProfile()
        {
            DateTime start = DateTime.Now;
            // Both profiles start at +1 s, repeat every 2 s and stop at +4 s. Trace: the tick at
            // about 1.2 s runs them, and an immediate second tick does not. At about 3.4 s both
            // run for 2 + 2 = 4 files, and at about 5.6 s, past the end, nothing runs.
            Schedule("first", start.AddSeconds(1), 2, start.AddSeconds(4));
            Schedule("second", start.AddSeconds(1), 2, start.AddSeconds(4));
            Thread.Sleep(1200);
            // Cancel is clicked on a two-step progress dialog before the tick. Exactly one of the
            // two profiles then writes nothing and the dialog is closed. Which profile is skipped
            // is not fixed, hence the OrderBy.
            ProgressDialog.Begin(2);   // a progress dialog whose Cancel is pressed
            Application.OpenForms.OfType<ProgressDialog>().Single().Controls.OfType<Button>().Single().PerformClick();
            module.Tick();
            Assert.Empty(Application.OpenForms.OfType<ProgressDialog>());
            Assert.Equal(new[] { 0, 2 }, new[] { Exported("first"), Exported("second") }.OrderBy(n => n));
            module.Tick();   // before the interval has passed
            Assert.Equal(0, Exported("first") + Exported("second"));
            Thread.Sleep(2200);
            module.Tick();
            Assert.Equal(4, Exported("first") + Exported("second"));
            Thread.Sleep(2200);   // past the end time
            module.Tick();
            Assert.Equal(0, Exported("first") + Exported("second"));
        }

        [Fact]
        public void NewMailInAnyStoreIsExportedOnceForEachFileProfileAndMarked()
        {
            AddProfile("in-a", ExportTarget.File);
            AddProfile("in-b", ExportTarget.File);
            // Delivery goes to the "Shared" store rather than "Mailbox", and each of the two
            // File-target profiles gets one file named after the mail.
            Outlook.MailItem mail = outlook.Deliver(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "Start", "new.eml"), "Shared");
            Assert.Equal(MEUserProperties.ME_PROCESSED_PROPERTY_VALUE, OutlookUtility.GetUserProperty(mail, MEUserProperties.ME_PROCESSED_PROPERTY_NAME));
            Assert.Equal(new[] { "New mail" }, Directory.GetFiles(Path.Combine(dir, "in-a")).Select(Path.GetFileNameWithoutExtension));
            Assert.Equal(1, Exported("in-a"));
            Assert.Equal(1, Exported("in-b"));
            module.Tick();   // a second poll finds nothing new
            Assert.Equal(0, Exported("in-a") + Exported("in-b"));
        }

        [Fact]
        public void WithNoFileProfileAPollDoesNoOutlookWork()
        {
            // No File-target profile is added here, so after a Tick the delivered mail still lacks
            // the processed property.
            Outlook.MailItem mail = outlook.Deliver(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "Start", "new.eml"), "Mailbox");
            module.Tick();
            Assert.Null(OutlookUtility.GetUserProperty(mail, MEUserProperties.ME_PROCESSED_PROPERTY_NAME));
        }
    }
}
