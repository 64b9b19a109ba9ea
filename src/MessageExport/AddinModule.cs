using System;
using System.Windows.Forms;

using Microsoft.Office.Interop.Outlook;

using MessageCenter;
using MessageCenter.License;
using MessageCenter.Utils;
using MessageExport.GUI;
using MessageExport.Logic.IncomingMessages;
using MessageExport.Logic.Updates;
using ProfileTabs;
using Zaltenor.Forms;

namespace MessageExport {
    /// <summary>
    /// Raised when items are dropped on a folder of the export pane; the pane passes false.
    /// </summary>
    public delegate void DoStartExportHandler(bool value, object sender);

    public delegate void DoNewMailFromFilesHandler(object sender, PathsSelectArgs e);

    /// <summary>
    /// The class Outlook starts. Startup joins the add-in to Outlook's application object; then
    /// there is one public method per command.
    /// </summary>
    public class AddinModule {
        private Microsoft.Office.Interop.Outlook.Application outlookApp;
        private ScheduleHandler scheduleHandler;
        private IncomingMessageManager incomingMessageManager;
        private Timer timer;
        private ExportFolderExplorer exportFolderExplorer;
        private string paneFolder;

        public Microsoft.Office.Interop.Outlook._Application OutlookApp {
            get {
                return outlookApp;
                }
            }

        /// <summary>
        /// The profile that the export command uses when it is given none.
        /// </summary>
        public ExportProfile ActiveProfile {
            get {
                return GUI.Context.Instance.Profiles.Item(GUI.Context.Instance.Profiles.Active);
                }
            }

        /// <summary>
        /// Called once by the host as Outlook would at startup. The licence check shows the trial
        /// notice as its dialog says; it restricts nothing else.
        /// </summary>
        public void Startup(Microsoft.Office.Interop.Outlook.Application application) {
            outlookApp = application;
            // MessageExport.Context makes the Logger as it is created, and forwards the
            // application to GUI.Context. The session picks Outlook folders with it.
            Context.Instance.OutlookApp = application;
            AddinSettings.GetInstance().SetOutlookApplication(application);
            Session.Instance.OutlookApp = application;
            using (Log log = new Log("AddinModule.Startup")) {
                GUI.Context.Instance.Profiles.Load();
                log.Info(GUI.Context.Instance.Profiles.Count + " profiles loaded");

                QLM5LicProtector protector = new QLM5LicProtector();
                LicType license = protector.License();
                log.Info("Licence " + license);
                if (license == LicType.Expired && !AddinSettings.IsStartupEnabled()) {
                    using (TrialExpiredDialog dialog = new TrialExpiredDialog(true))
                        dialog.ShowDialog();
                    }
                else if (license == LicType.Evaluation && !AddinSettings.IsNotifyEnabled()) {
                    using (TrialExpiredDialog dialog = new TrialExpiredDialog(false))
                        dialog.ShowDialog();
                    }

                scheduleHandler = new ScheduleHandler(this);
                foreach (ExportProfile profile in GUI.Context.Instance.Profiles.ToArray(false))
                    scheduleHandler.UpdateProfile(profile);
                incomingMessageManager = new IncomingMessageManager(this);
                outlookApp.NewMailEx += OnNewMailEx;
                timer = new Timer();
                timer.Interval = 10000;
                timer.Tick += delegate { Tick(); };
                timer.Start();

                exportFolderExplorer = new ExportFolderExplorer();
                ExportFolderExplorer.DoStartExport += OnDoStartExport;
                ExportFolderExplorer.DoNewMailFromFiles += OnDoNewMailFromFiles;
                }
            }

        public void Shutdown() {
            outlookApp.NewMailEx -= OnNewMailEx;
            timer.Stop();
            timer.Dispose();
            ExportFolderExplorer.DoStartExport -= OnDoStartExport;
            ExportFolderExplorer.DoNewMailFromFiles -= OnDoNewMailFromFiles;
            exportFolderExplorer.Dispose();
            }

        /// <summary>
        /// The export pane, a folder tree with bookmarks.
        /// </summary>
        public Form ExportPane {
            get {
                return exportFolderExplorer;
                }
            }

        /// <summary>
        /// One beat of the timer: the scheduled exports that are due, then incoming mail.
        /// </summary>
        public void Tick() {
            scheduleHandler.Run();
            incomingMessageManager.CheckForAndProcessNewMessages();
            }

        /// <summary>
        /// The folder that items were last dropped on in the pane, where an interactive export
        /// goes when its profile fixes no folder; null until a drop.
        /// </summary>
        public string PaneFolder {
            get {
                return paneFolder;
                }
            }

        private void OnNewMailEx(string entryIDCollection) {
            incomingMessageManager.CheckForAndProcessNewMessages();
            }

        private void OnDoStartExport(bool value, object sender) {
            // The pane has set its folder as the current folder before raising this.
            paneFolder = AddinServices.GetCurrentFolder();
            ExportLaunch(ActiveProfile, true, sender);
            }

        private void OnDoNewMailFromFiles(object sender, PathsSelectArgs e) {
            MailItem mail = OutlookApp.CreateItem(OlItemType.olMailItem);
            foreach (string path in e.Paths)
                mail.Attachments.Add(path);
            mail.Display();
            }

        /// <summary>
        /// Exports the selection with the given profile, or with the active quick-export profile.
        /// </summary>
        public void Export(ExportProfile profile = null) {
            ExportLaunch(profile ?? ActiveProfile, true, this);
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

        public void EditProfile(ExportProfile profile = null) {
            if (!AskPasswordIfLocked())
                return;
            // OK saves the list with the edited profile (ProfileForm.ApplyChanges).
            ProfileForm.Show(profile ?? ActiveProfile);
            }

        /// <summary>
        /// Profiles.Duplicate shows the copy in the profile dialog, and adds and saves it on OK.
        /// </summary>
        public void CopyProfile(ExportProfile profile = null) {
            if (!AskPasswordIfLocked())
                return;
            GUI.Context.Instance.Profiles.Duplicate(profile ?? ActiveProfile);
            }

        public void NewProfile() {
            if (!AskPasswordIfLocked())
                return;
            ExportProfile profile = new ExportProfile();
            if (ExportProfileWizard.EditProfile(profile) == DialogResult.OK) {
                GUI.Context.Instance.Profiles.Add(profile);
                GUI.Context.Instance.Profiles.Save();
                GUI.Context.Instance.Profiles.NotifyThatSchedulerChanged(profile);
                }
            }

        /// <summary>
        /// A locked list is saved only as profiles.dat.
        /// </summary>
        public void LockProfiles() {
            ProfileLocking locking = GUI.Context.Instance.ProfileLocking;
            if (locking.isLocked)
                return;
            using (LockPwdDialog dialog = new LockPwdDialog()) {
                // The password is empty when the two fields differ.
                if (dialog.ShowDialog() == DialogResult.OK && dialog.password.Length > 0) {
                    locking.Lock(dialog.password);
                    GUI.Context.Instance.Profiles.Save();
                    }
                }
            }

        public void UnlockProfiles() {
            ProfileLocking locking = GUI.Context.Instance.ProfileLocking;
            if (!locking.isLocked)
                return;
            using (UnlockPwdDialog dialog = new UnlockPwdDialog()) {
                if (dialog.ShowDialog() == DialogResult.OK) {
                    if (locking.Unlock(dialog.password))
                        GUI.Context.Instance.Profiles.Save();
                    else
                        using (Log log = new Log("AddinModule.UnlockProfiles"))
                            log.Warning("Wrong password, the profiles stay locked");
                    }
                }
            }

        public void CheckForUpdates() {
            Updater.CheckNow();
            }

        /// <summary>
        /// True when the list is not locked, or when the user gives its password.
        /// </summary>
        private bool AskPasswordIfLocked() {
            ProfileLocking locking = GUI.Context.Instance.ProfileLocking;
            if (!locking.isLocked)
                return true;
            using (UnlockPwdDialog dialog = new UnlockPwdDialog())
                return dialog.ShowDialog() == DialogResult.OK && locking.CheckPassword(dialog.password);
            }
        }
}
