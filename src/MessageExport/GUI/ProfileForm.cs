/*
 * Edits one export profile in a modal, tabbed dialog that is built once and reused for every
 * profile. Show creates the single instance on first use, points it at the given profile, has
 * every tab and the schedule editor copy the profile's values in, and opens it modally. OK has
 * each tab write its controls back into that same profile object, copies the schedule fields over
 * and saves the profile list. Cancel skips all the Apply calls and calls only the naming tab's
 * CommitFormat. The naming tab reports format changes through a delegate, which hides or shows
 * pages for the calendar format.
 */
using System;
using System.Windows.Forms;

using MessageCenter;
using MessageCenter.Utils;
using Zaltenor.Forms;
using ProfileTabs;

namespace MessageExport.GUI
{
    public class ProfileForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// The one reused dialog; null until the first Show, and assigned nowhere else in this
        /// class.
        /// </summary>
        private static ProfileForm _instance = null;

        /// <summary>
        /// Profile being edited, replaced on each Show; the tabs' Apply calls write into this very
        /// object.
        /// </summary>
        private MessageCenter.ExportProfile _profile;
        /// <summary>
        /// Set true by AfterExportTab.DeployData while it loads a profile and false afterwards;
        /// being public and static, one flag is shared by the whole process.
        /// </summary>
        public static bool _isloading = false;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Page order is fixed by the AddRange call in InitializeComponent, not by these
        /// declarations, and btnHelp_Click's case numbers depend on that order.
        /// </summary>
        private DevExpress.XtraTab.XtraTabControl tabControl;
        private DevExpress.XtraTab.XtraTabPage tabProfiles;
        private DevExpress.XtraTab.XtraTabPage tabAttachments;
        private DevExpress.XtraTab.XtraTabPage tabProperties;
        private DevExpress.XtraTab.XtraTabPage tabIcalendar;
        private DevExpress.XtraTab.XtraTabPage tabCleanUp;
        private DevExpress.XtraTab.XtraTabPage tabActions;
        private DevExpress.XtraTab.XtraTabPage tabSchedule;

        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnHelp;

        /// <summary>
        /// Hosts the format choice and calls back into UpdateWhichTabsShown through the delegate
        /// set in the constructor.
        /// </summary>
        private ExportProfileTab tabNamingScheme;

        private ExportNameTab tabAttachmentOptions;
        private OutputFolderTab tabPropertiesControl;
        private ProfileExportTab tabIcalendarControl;
        private AfterExportTab tabCleanUpControl;
        private ProfileForm_SharePoint tabMessageActionsOptions;
        private ScheduleEditor Schedule;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;


        /// <summary>
        /// Private, so instances come only from Show. InitializeComponent sets the tabs handler and
        /// the attachment tab's Owner to null, so the real values must be assigned after it.
        /// </summary>
        private ProfileForm()
        {
            InitializeComponent();

            tabNamingScheme.SetUpdateTabsHandler(new UpdateTabsDelegate(UpdateWhichTabsShown));

            DevExpress.LookAndFeel.LookAndFeelHelper.ForceDefaultLookAndFeelChanged();

            tabAttachmentOptions.Owner = this;
        }

        /// <summary>
        /// Any format other than Calendar shows all seven pages. Calendar hides attachments,
        /// iCalendar, properties and actions, leaving profile, clean-up and schedule, and disables
        /// three clean-up boxes.
        /// </summary>
        private void UpdateWhichTabsShown(ExportFormat format)
        {
            this.tabIcalendar.PageVisible = format != ExportFormat.Calendar;
            this.tabAttachments.PageVisible = format != ExportFormat.Calendar;
            this.tabProperties.PageVisible = format != ExportFormat.Calendar;
            this.tabActions.PageVisible = format != ExportFormat.Calendar;

            tabCleanUpControl.UpdateForFormat(format);
        }

        /// <summary>
        /// Returns the dialog result, which is OK only after btnAccept_Click has applied and saved
        /// the changes. The profile must be non-null, since RefreshTitle and UpdateWhichTabsShown
        /// read it at once.
        /// </summary>
        public static DialogResult Show(ExportProfile profile)
        {
            if (_instance == null)
            {
                // Skins are enabled before the first form is constructed, so it is created with
                // them in effect.
                DevExpress.Skins.SkinManager.EnableFormSkins();
                DevExpress.Skins.SkinManager.EnableFormSkinsIfNotVista();
                DevExpress.LookAndFeel.LookAndFeelHelper.ForceDefaultLookAndFeelChanged();

                _instance = new ProfileForm();
                // Called only on creation, so the EnableChanged subscription in PrepareTabs is
                // attached once rather than on every Show.
                _instance.PrepareTabs();
            }

            _instance._profile = profile;
            _instance.RefreshTitle();
            _instance.RefreshGUI();

            // Each Show starts on the first page, whatever page was open when the dialog last
            // closed.
            _instance.tabControl.SelectedTabPage = _instance.tabProfiles;

            // Runs after RefreshGUI so page visibility follows the format of the profile just
            // loaded rather than the previous one.
            _instance.UpdateWhichTabsShown(_instance._profile.ExportFormat);

            return _instance.ShowDialog();
        }

        public ExportProfile Profile
        {
            get
            {
                return _profile;
            }
        }

        private void RefreshTitle()
        {
            // The title is the resource prefix followed directly by the profile name, with no
            // separator added here.
            this.Text = strings.ProfileDialogTitle + Profile.Name;
        }

        private void RefreshGUI()
        {
            // Each tab keeps a reference to this profile, and its Apply later writes into it.
            tabNamingScheme.Deploy(_profile);
            tabAttachmentOptions.Deploy(_profile);
            tabIcalendarControl.Deploy(_profile);
            tabPropertiesControl.Deploy(_profile);
            tabMessageActionsOptions.Deploy(_profile);
            tabCleanUpControl.Deploy(_profile);
            // The schedule fields are written before Deploy, so the editor shows this profile's
            // schedule and OK keeps it even when the schedule page was never opened.
            Schedule.Data._enabled = _profile.SchedulerEnabled;
            Schedule.Data._firstExe = _profile.SchedulerFirstExe;
            Schedule.Data._repeat = _profile.SchedulerRepeat;
            Schedule.Data._hours = _profile.SchedulerHours;
            Schedule.Data._minutes = _profile.SchedulerMinutes;
            Schedule.Data._seconds = _profile.SchedulerSeconds;
            Schedule.Data._lastExeEnabled = _profile.SchedulerLastExeEnabled;
            Schedule.Data._lastExe = _profile.SchedulerLastExe;
            Schedule.Deploy();
        }

        private void PrepareTabs()
        {
            // Schedule enable changes are forwarded to the naming tab as events.
            Schedule.EnableChanged += tabNamingScheme.OnScheduleEnableChanged;
            tabNamingScheme.Prepare();
            tabAttachmentOptions.Prepare();
            tabIcalendarControl.Prepare();
            tabPropertiesControl.Prepare();
            tabMessageActionsOptions.Prepare();
            tabCleanUpControl.Prepare();
        }

        /// <summary>
        /// Tabs write first, then the schedule editor's Data is copied field by field after
        /// AcceptChanges, mirroring RefreshGUI. The profile changes only here, on OK.
        /// </summary>
        private void ApplyChanges()
        {
            tabNamingScheme.Apply();
            tabAttachmentOptions.Apply();
            tabIcalendarControl.Apply();
            tabPropertiesControl.Apply();
            tabMessageActionsOptions.Apply();
            tabCleanUpControl.Apply();
            Schedule.AcceptChanges();

            _profile.SchedulerEnabled = Schedule.Data._enabled;
            _profile.SchedulerFirstExe = Schedule.Data._firstExe;
            _profile.SchedulerRepeat = Schedule.Data._repeat;
            _profile.SchedulerHours = Schedule.Data._hours;
            _profile.SchedulerMinutes = Schedule.Data._minutes;
            _profile.SchedulerSeconds = Schedule.Data._seconds;
            _profile.SchedulerLastExeEnabled = Schedule.Data._lastExeEnabled;
            _profile.SchedulerLastExe = Schedule.Data._lastExe;
            
            // The profile is edited in place: the list and the scheduler are told, and the list is
            // saved with it. A copy not yet in the list is added by its caller.
            Context.Instance.Profiles.NotifyThatProfilesChanged();
            Context.Instance.Profiles.NotifyThatSchedulerChanged(_profile);
            Context.Instance.Profiles.Save();
        }

        /// <summary>
        /// Only the naming tab gets a call on cancel; no other tab and not the schedule editor
        /// writes anything back.
        /// </summary>
        private void RestoreChanges()
        {
            tabNamingScheme.CommitFormat();
        }

        private void btnAccept_Click(object sender, System.EventArgs e)
        {
            ApplyChanges();
            // Setting DialogResult on a modal form closes it and becomes the value ShowDialog, and
            // so Show, returns.
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            RestoreChanges();
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            // Indexes follow the TabPages.AddRange order in InitializeComponent, so reordering
            // pages there means renumbering these cases.
            switch (tabControl.SelectedTabPageIndex)
            {
                // Any index outside 0 to 6 opens no help.
                default:
                    break;
                case 0: // Profile Tab
                {
                    Help.ShowHelp(null, Globals.Root.HelpFileName, strings.HelpUrlProfile);
                    break;
                }
                case 1: // Attachment Tab
                {
                    Help.ShowHelp(null, Globals.Root.HelpFileName, strings.HelpUrlAttachments);
                    break;
                }
                case 2: // Icalendar Tab
                {
                    Help.ShowHelp(null, Globals.Root.HelpFileName, strings.IcalTabHelpUrl);
                    break;
                }
                case 3: // body and headers Tab
                {
                    Help.ShowHelp(null, Globals.Root.HelpFileName, strings.HelpUrlProperties);
                    break;
                }
                case 4: // Actions Tab
                {
                    Help.ShowHelp(null, Globals.Root.HelpFileName, strings.ActionsTabHelpUrl);
                    break;
                }
                case 5: // Clean up Tab
                {
                    Help.ShowHelp(null, Globals.Root.HelpFileName, strings.HelpUrlCleanUp);
                    break;
                }
                case 6: // Schedule Tab
                {
                    Help.ShowHelp(null, Globals.Root.HelpFileName, strings.ScheduleTabHelpUrl);
                    break;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileForm));
            this.tabControl = new DevExpress.XtraTab.XtraTabControl();
            this.tabProfiles = new DevExpress.XtraTab.XtraTabPage();
            this.tabNamingScheme = new ProfileTabs.ExportProfileTab();
            this.tabAttachments = new DevExpress.XtraTab.XtraTabPage();
            this.tabAttachmentOptions = new ProfileTabs.ExportNameTab();
            this.tabIcalendar = new DevExpress.XtraTab.XtraTabPage();
            this.tabIcalendarControl = new ProfileTabs.ProfileExportTab();
            this.tabProperties = new DevExpress.XtraTab.XtraTabPage();
            this.tabPropertiesControl = new ProfileTabs.OutputFolderTab();
            this.tabActions = new DevExpress.XtraTab.XtraTabPage();
            this.tabMessageActionsOptions = new ProfileForm_SharePoint();
            this.tabCleanUp = new DevExpress.XtraTab.XtraTabPage();
            this.tabCleanUpControl = new ProfileTabs.AfterExportTab();
            this.tabSchedule = new DevExpress.XtraTab.XtraTabPage();
            this.Schedule = new Zaltenor.Forms.ScheduleEditor();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnHelp = new DevExpress.XtraEditors.SimpleButton();
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabProfiles.SuspendLayout();
            this.tabAttachments.SuspendLayout();
            this.tabIcalendar.SuspendLayout();
            this.tabProperties.SuspendLayout();
            this.tabActions.SuspendLayout();
            this.tabCleanUp.SuspendLayout();
            this.tabSchedule.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.True;
            this.tabControl.HeaderButtons = DevExpress.XtraTab.TabButtons.None;
            this.tabControl.HeaderButtonsShowMode = DevExpress.XtraTab.TabButtonShowMode.Always;
            this.tabControl.Location = new System.Drawing.Point(3, 2);
            this.tabControl.LookAndFeel.SkinName = "Money Twins";
            this.tabControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedTabPage = this.tabProfiles;
            this.tabControl.Size = new System.Drawing.Size(548, 381);
            this.tabControl.TabIndex = 0;
            this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabProfiles,
            this.tabAttachments,
            this.tabIcalendar,
            this.tabProperties,
            this.tabActions,
            this.tabCleanUp,
            this.tabSchedule});
            // 
            // tabProfiles
            // 
            this.tabProfiles.Controls.Add(this.tabNamingScheme);
            this.tabProfiles.Name = "tabProfiles";
            this.tabProfiles.Size = new System.Drawing.Size(546, 356);
            this.tabProfiles.Text = "<|PROFILE|>";
            // 
            // tabNamingScheme
            // 
            this.tabNamingScheme.Location = new System.Drawing.Point(0, 0);
            this.tabNamingScheme.Name = "tabNamingScheme";
            this.tabNamingScheme.SetUpdateTabsHandler(null);
            this.tabNamingScheme.Size = new System.Drawing.Size(492, 350);
            this.tabNamingScheme.TabIndex = 0;
            // 
            // tabAttachments
            // 
            this.tabAttachments.Controls.Add(this.tabAttachmentOptions);
            this.tabAttachments.Name = "tabAttachments";
            this.tabAttachments.Size = new System.Drawing.Size(546, 356);
            this.tabAttachments.Text = "<|ATTACHMENTS|>";
            // 
            // tabAttachmentOptions
            // 
            this.tabAttachmentOptions.Location = new System.Drawing.Point(0, 0);
            this.tabAttachmentOptions.Name = "tabAttachmentOptions";
            this.tabAttachmentOptions.Owner = null;
            this.tabAttachmentOptions.Size = new System.Drawing.Size(492, 350);
            this.tabAttachmentOptions.TabIndex = 0;
            // 
            // tabIcalendar
            // 
            this.tabIcalendar.Controls.Add(this.tabIcalendarControl);
            this.tabIcalendar.Name = "tabIcalendar";
            this.tabIcalendar.Size = new System.Drawing.Size(546, 356);
            this.tabIcalendar.Text = "<|ICAL|>";
            // 
            // tabIcalendarControl
            // 
            this.tabIcalendarControl.Location = new System.Drawing.Point(0, 0);
            this.tabIcalendarControl.Name = "tabIcalendarControl";
            this.tabIcalendarControl.Size = new System.Drawing.Size(492, 350);
            this.tabIcalendarControl.TabIndex = 0;
            // 
            // tabProperties
            // 
            this.tabProperties.Controls.Add(this.tabPropertiesControl);
            this.tabProperties.Name = "tabProperties";
            this.tabProperties.Size = new System.Drawing.Size(546, 356);
            this.tabProperties.Text = "<|PROPERTIES|>";
            // 
            // tabPropertiesControl
            // 
            this.tabPropertiesControl.Location = new System.Drawing.Point(0, 0);
            this.tabPropertiesControl.Name = "tabPropertiesControl";
            this.tabPropertiesControl.Size = new System.Drawing.Size(492, 350);
            this.tabPropertiesControl.TabIndex = 0;
            // 
            // tabActions
            // 
            this.tabActions.Controls.Add(this.tabMessageActionsOptions);
            this.tabActions.Name = "tabActions";
            this.tabActions.Size = new System.Drawing.Size(546, 356);
            this.tabActions.Text = "<|ACTIONS|>";
            // 
            // tabMessageActionsOptions
            // 
            this.tabMessageActionsOptions.Location = new System.Drawing.Point(0, 0);
            this.tabMessageActionsOptions.Name = "tabMessageActionsOptions";
            this.tabMessageActionsOptions.Size = new System.Drawing.Size(492, 350);
            this.tabMessageActionsOptions.TabIndex = 0;
            // 
            // tabCleanUp
            // 
            this.tabCleanUp.Controls.Add(this.tabCleanUpControl);
            this.tabCleanUp.Name = "tabCleanUp";
            this.tabCleanUp.Size = new System.Drawing.Size(546, 356);
            this.tabCleanUp.Text = "<|CLEANUP|>";
            // 
            // tabCleanUpControl
            // 
            this.tabCleanUpControl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabCleanUpControl.Location = new System.Drawing.Point(0, 0);
            this.tabCleanUpControl.Name = "tabCleanUpControl";
            this.tabCleanUpControl.Size = new System.Drawing.Size(492, 350);
            this.tabCleanUpControl.TabIndex = 0;
            // 
            // tabSchedule
            // 
            this.tabSchedule.Controls.Add(this.Schedule);
            this.tabSchedule.Name = "tabSchedule";
            this.tabSchedule.Size = new System.Drawing.Size(546, 356);
            this.tabSchedule.Text = "<|SCHEDULE|>";
            // 
            // Schedule
            // 
            this.Schedule.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Schedule.Location = new System.Drawing.Point(8, 8);
            this.Schedule.Name = "Schedule";
            this.Schedule.Size = new System.Drawing.Size(476, 338);
            this.Schedule.TabIndex = 0;
            this.Schedule.TrackChanges = false;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(454, 390);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(91, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "<|OK|>";
            this.btnOK.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(307, 390);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(91, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "<|CANCEL|>";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(7, 390);
            this.btnHelp.LookAndFeel.SkinName = "Money Twins";
            this.btnHelp.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(26, 23);
            this.btnHelp.TabIndex = 3;
            this.btnHelp.Text = "?";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // defaultLookAndFeel1
            // 
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Money Twins";
            // 
            // ProfileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(553, 422);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("ProfileForm.IconOptions.Image")));
            this.LookAndFeel.SkinName = "Money Twins";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProfileForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "<|PROFILE|>";
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabProfiles.ResumeLayout(false);
            this.tabAttachments.ResumeLayout(false);
            this.tabIcalendar.ResumeLayout(false);
            this.tabProperties.ResumeLayout(false);
            this.tabActions.ResumeLayout(false);
            this.tabCleanUp.ResumeLayout(false);
            this.tabSchedule.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
