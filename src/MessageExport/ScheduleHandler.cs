/*
 * Holds the export profiles that still have a future scheduled run and exports the due ones each
 * time AddinModule's timer calls Run. Profiles enter through UpdateProfile, which AddinModule
 * calls at startup for each profile and the profile list's ScheduleChanged event calls on edits.
 * Each UpdateProfile drops the profile and re-adds it with a freshly computed next run time. Run
 * collects due profiles, exports them unattended through AddinModule.ExportLaunch, and reschedules
 * each one it ran.
 */
using System;
using System.Collections.Generic;

using MessageCenter.Utils;
using MessageCenter.GUI;

using ProfileTabs;

using MessageCenter;

namespace MessageExport {

    public class ScheduleHandler {

        private AddinModule module;
        /// <summary>
        /// Holds the same profiles as PendingProfilesInfo; Run uses only its count.
        /// </summary>
        private List<ExportProfile> PendingProfiles = new List<ExportProfile>();
        /// <summary>
        /// Holds the profiles due in the current Run. Being non-empty on entry makes Run return at
        /// once, so a tick arriving while an export is still running does nothing.
        /// </summary>
        private List<ExportProfile> RunProfiles = new List<ExportProfile>();
        /// <summary>
        /// Keyed by profile name, so two scheduled profiles with the same name make Dictionary.Add
        /// throw.
        /// </summary>
        private Dictionary<string, ScheduledExport> PendingProfilesInfo = new Dictionary<string, ScheduledExport>();

        public ScheduleHandler(AddinModule module) {
            this.module = module;
            GUI.Context.Instance.Profiles.ScheduleChanged += new GUI.ProfileScheduleHandler(ProfileChanged);
            }

        void ProfileChanged(ExportProfile profile) {
            UpdateProfile(profile);
            }

        /// <summary>
        /// A repeating profile is due once now passes NextRunTime, and, if a last run time is
        /// enabled, only while now is still before it. A one-off profile is due once now passes
        /// NextRunTime.
        /// </summary>
        public void Run() {
            if (PendingProfiles.Count > 0) {
                if (RunProfiles.Count > 0)
                    return;
                foreach (KeyValuePair<string, ScheduledExport> scheduled in PendingProfilesInfo) {
                    if (scheduled.Value.Profile.SchedulerRepeat) {
                        if (DateTime.Now > scheduled.Value.NextRunTime && ((scheduled.Value.Profile.SchedulerLastExeEnabled && DateTime.Now < scheduled.Value.Profile.SchedulerLastExe)|| !scheduled.Value.Profile.SchedulerLastExeEnabled))
                            RunProfiles.Add(scheduled.Value.Profile);
                        }
                    else {
                        if (DateTime.Now > scheduled.Value.NextRunTime)
                            RunProfiles.Add(scheduled.Value.Profile);
                        }
                    }
                if(RunProfiles.Count>0) {
                    foreach(ExportProfile ep in RunProfiles) {
                        // Only profiles targeting pst are exported and rescheduled here; the
                        // others are cleared from RunProfiles without running.
                        if (ep.ExportTarget == MessageCenter.Utils.ExportTarget.pst) {
                            try {
                                module.ExportLaunch(ep, false, this);
                                }
                            catch (CancelExportException) {
                                // A cancelled export closes the progress dialog; other exceptions
                                // are dropped so the remaining profiles still run and this one is
                                // still rescheduled.
                                ProgressDialog.Terminate();
                                }
                            catch (Exception) {
                                }
                            UpdateProfile(ep);
                            }
                        }
                    RunProfiles.Clear();
                    }
                }
            }

        /// <summary>
        /// Removing first lets repeated calls replace the entry rather than add a second one. The
        /// profile is not re-added when its schedule is disabled, when it is a one-off whose first
        /// time has passed, or when an enabled last run time has passed.
        /// </summary>
        public void UpdateProfile(ExportProfile profile) {
            RemoveScheduled(profile);
            if (profile.SchedulerEnabled) {
                bool ok = true;
                if(profile.SchedulerFirstExe < DateTime.Now && !profile.SchedulerRepeat)
                    ok = false;
                else if(profile.SchedulerLastExeEnabled && profile.SchedulerLastExe < DateTime.Now)
                    ok = false;
                
                if(ok)
                    AddScheduled(profile);
                }
            }

        /// <summary>
        /// DateTime.MinValue means "no run". Example: a repeating profile with a 1 h 30 min
        /// interval whose first time has passed, rescheduled at 10:00, gets 11:30. If its last run
        /// time is enabled and set to 11:00, it gets MinValue instead. The interval counts from the
        /// moment of rescheduling.
        /// </summary>
        private DateTime GetNextRunTime(ExportProfile profile) {
            DateTime returnValue = DateTime.MinValue;
            DateTime now = DateTime.Now;
            if (profile.SchedulerRepeat) {
                DateTime runTime = DateTime.MinValue;
                if (profile.SchedulerFirstExe > now)
                    runTime = profile.SchedulerFirstExe;
                else {
                    runTime = now.AddHours(profile.SchedulerHours);
                    runTime = runTime.AddMinutes(profile.SchedulerMinutes);
                    runTime = runTime.AddSeconds(profile.SchedulerSeconds);
                    }
                if(profile.SchedulerLastExeEnabled && runTime > profile.SchedulerLastExe) {
                    returnValue = DateTime.MinValue;
                    }
                else {
                    returnValue = runTime;
                    }
                }
            else {
                if (profile.SchedulerFirstExe > now)
                    returnValue = profile.SchedulerFirstExe;
                }
            return returnValue;
            }

        private void AddScheduled(ExportProfile profile) {
            ScheduledExport info = new ScheduledExport();
            info.Profile = profile;
            info.NextRunTime = GetNextRunTime(profile);
            // A MinValue time leaves the profile out of both collections, so Run never sees it.
            if (info.NextRunTime == DateTime.MinValue)
                return;
            PendingProfiles.Add(profile);
            PendingProfilesInfo.Add(profile.Name, info);
            }

        /// <summary>
        /// Removes the profile from the list by reference and from the dictionary by name.
        /// </summary>
        private void RemoveScheduled(ExportProfile profile) {
            if(PendingProfiles.Contains(profile))
                PendingProfiles.Remove(profile);
            PendingProfilesInfo.Remove(profile.Name);
            }
        }

    }
