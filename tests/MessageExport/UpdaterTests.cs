/*
 * Runs the updater's launch path against a launcher file the test controls. With no launcher
 * present, CheckNow must start nothing and must not throw, yet it sets a value of 1 under an
 * updater key built from the root written to the install key. A shell script then written as the
 * launcher is started by Run and echoes its arguments into a marker file. Any launcher already
 * present is moved aside and restored, and both registry trees are deleted afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using MessageExport.Logic.Updates;
using Microsoft.Win32;
using Xunit;

namespace MessageExport.Tests.MessageExport
{
    public class UpdaterTests
    {
        // The key and value names are the string table's placeholders.
        static readonly string InstallKey = "DecodedString183" + Path.Combine("DecodedString184", "DecodedString1");

        [Fact]
        public void LaunchCopiesTheInstallOptionAndStartsOnlyAPresentLauncher()
        {
            // A unique root keeps the per-root updater key and the marker file apart from other
            // runs.
            string root = "root" + Guid.NewGuid().ToString("N");
            string launcher = Updater.UpdateLauncher;
            string marker = Path.Combine(Path.GetTempPath(), root + ".args");
            Assert.Equal(Path.Combine(Path.GetDirectoryName(typeof(Updater).Assembly.Location), "DecodedString179"), launcher);
            string standIn = launcher + ".standin";   // the build puts the launcher stand-in there
            // Moving an existing launcher away makes the no-launcher step possible; the finally
            // block moves it back.
            if (File.Exists(launcher))
                File.Move(launcher, standIn);
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(InstallKey))
                {
                    key.SetValue("DecodedString189", root);
                    key.SetValue("DecodedString185", "Yes");
                }
                Assert.False(File.Exists(launcher));
                Updater.CheckNow();   // no launcher: nothing starts, nothing throws
                string updaterKey = Path.Combine(Path.Combine("DecodedString190", root), "DecodedString191");
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(updaterKey))
                    Assert.Equal(1, key.GetValue("DecodedString192"));

                // The script writes its arguments into the marker, so the assertion below sees
                // exactly what Run passed; it needs sh and chmod on the host.
                File.WriteAllText(launcher, "#!/bin/sh\necho \"$@\" > " + marker + "\n");
                Process.Start("chmod", "+x " + launcher).WaitForExit();
                Updater.Run();
                // Polls up to 50 × 100 ms = 5 s because the started process writes the marker on
                // its own schedule.
                for (int i = 0; i < 50 && !File.Exists(marker); i++)
                    Thread.Sleep(100);
                Assert.Equal("DecodedString181", File.ReadAllText(marker).Trim());
            }
            finally
            {
                File.Delete(launcher);
                if (File.Exists(standIn))
                    File.Move(standIn, launcher);
                File.Delete(marker);
                Registry.CurrentUser.DeleteSubKeyTree("DecodedString183DecodedString184", false);
                Registry.CurrentUser.DeleteSubKeyTree("DecodedString190", false);
            }
        }
    }
}
