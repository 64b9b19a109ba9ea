/*
 * Exercises the GUI Context switches, which are kept as single-byte binary registry values under
 * the key Reg returns. Each switch is written and read back. The export-tree switch also depends
 * on the active profile's compression, and the command-bar switch is answered from a cache that
 * only Context setters update. The test profile and all five registry values are removed in the
 * finally block whatever the outcome.
 */
using System;
using System.IO;
using MessageCenter;
using MessageCenter.Utils;
using Microsoft.Win32;
using ProfileTabs;
using Xunit;
using GuiContext = global::MessageExport.GUI.Context;

namespace MessageExport.Tests.MessageExport
{
    public class SettingsTests
    {
        /// <summary>
        /// Writes one byte directly under Reg's key, bypassing Context, so the test can change the
        /// stored value behind the cache.
        /// </summary>
        static void SetByte(string name, byte value)
        {
            using (RegistryKey key = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree))
                key.SetValue(name, new byte[] { value }, RegistryValueKind.Binary);
        }

        static void DeleteValues(params string[] names)
        {
            using (RegistryKey key = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree))
                foreach (string name in names)
                    key.DeleteValue(name, false);
        }

        [Fact]
        public void ContextSwitchesReadBackAndTheCommandBarIsCached()
        {
            string[] names = { "ShowExportTree", "DontShowFreeModeMessage", "DontShowTrialModeMessage", "ManualLicenseActivation", "ShowCommandBar" };
            // Clearing the list first makes "Tree" the only profile, and so the active one whose
            // compression the export-tree getter consults.
            GuiContext.Instance.Profiles.Clear();
            ExportProfile profile = new ExportProfile { Name = "Tree", IsForQuickExport = true };
            GuiContext.Instance.Profiles.Add(profile);
            GuiContext.Instance.Profiles.Active = "Tree";
            try
            {
                GuiContext.ShowExportTree = true;
                Assert.True(GuiContext.ShowExportTree);
                profile.CompressOutput.CompressMethod = CompressZipMethod.ZipEmailsAndAttachments;
                Assert.False(GuiContext.ShowExportTree);          // no tree when zipping all items together
                profile.CompressOutput.CompressMethod = CompressZipMethod.None;
                GuiContext.ShowExportTree = false;
                Assert.False(GuiContext.ShowExportTree);

                // Each switch is set both ways, and the trial switch is always the opposite of the
                // free-mode switch, so a getter that read another switch's value would fail one of
                // the rounds.
                foreach (bool on in new[] { true, false })
                {
                    GuiContext.DontShowFreeModeMessage = on;
                    GuiContext.DontShowTrialModeMessage = !on;
                    GuiContext.ManualLicenseActivation = on;
                    Assert.Equal(on, GuiContext.DontShowFreeModeMessage);
                    Assert.Equal(!on, GuiContext.DontShowTrialModeMessage);
                    Assert.Equal(on, GuiContext.ManualLicenseActivation);
                }

                GuiContext.ShowCommandBar = false;
                SetByte("ShowCommandBar", 1);
                Assert.False(GuiContext.ShowCommandBar);           // the cache answers, not the registry
                // A write through MessageExport.Context is seen by the GUI getter at once, unlike
                // the raw registry write above.
                global::MessageExport.Context.ShowCommandBar = true;
                Assert.True(GuiContext.ShowCommandBar);
            }
            finally
            {
                GuiContext.Instance.Profiles.Clear();
                DeleteValues(names);
            }
        }
    }
}
