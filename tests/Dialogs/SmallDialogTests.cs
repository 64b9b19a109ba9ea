/*
 * Tests two small dialogs by queueing a scripted answer with Ui.Answer before showing each dialog
 * modally inside Ui.Run. The answer then runs within the dialog's own modal loop once the window
 * is visible. The trial test also reads and writes a registry value around the run, so each case
 * starts and ends without it.
 */
using System.Windows.Forms;
using App.Strings;
using DevExpress.XtraEditors;
using MessageCenter.Utils;
using MessageExport.GUI;
using ProfileTabs;
using Xunit;
using static MessageExport.Tests.Dialogs.Ui;

namespace MessageExport.Tests.Dialogs
{
    public class SmallDialogTests
    {
        /// <summary>Shows the dialog, types into its boxes and clicks the button; returns the result.</summary>
        static DialogResult Type(Form dialog, string button, params string[] boxesAndTexts)
        {
            // The answer has to be queued before ShowDialog, because that call blocks until the
            // window closes, and Ui hands the answer to the window only once it shows as modal.
            Answer(form =>
            {
                // boxesAndTexts alternates field names and texts, so
                // "_password","pw","_confirm","px" fills two boxes; an odd count would index past
                // the end.
                for (int i = 0; i < boxesAndTexts.Length; i += 2)
                    Get<TextEdit>(form, boxesAndTexts[i]).Text = boxesAndTexts[i + 1];
                Click(form, button);
            });
            DialogResult result = DialogResult.None;
            // Run takes an Action, so the result leaves the body through the captured local.
            Run(() => result = dialog.ShowDialog());
            return result;
        }

        /// <summary>Makes a window on the UI thread.</summary>
        static T Make<T>(System.Func<T> make)
        {
            T made = default(T);
            // Windows are created inside Run so that all window code stays on the thread Ui
            // drives.
            Run(() => made = make());
            return made;
        }

        [Fact]
        public void LockDialogGivesNoPasswordWhenTheTwoFieldsDiffer()
        {
            var lockDialog = Make(() => new LockPwdDialog());
            // The two texts differ ("pw" against "px"), so the dialog must leave its password
            // empty.
            Type(lockDialog, "OKButton", "_password", "pw", "_confirm", "px");
            Assert.Equal("", lockDialog.password);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TrialDialogShowsItsTextsAndDontShowAgainWithCancelSetsTheSwitch(bool expired)
        {
            // The registry value name depends on expired; it is deleted first, and DeleteValue
            // with false does not throw when the value is absent.
            string value = expired ? StringTable.DecodedString222() : StringTable.DecodedString223();
            using (var key = Reg.GetRegistryKey(Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree))
                key.DeleteValue(value, false);
            Answer(dialog =>
            {
                Assert.Equal(expired ? StringTable.DecodedString506() : StringTable.DecodedString509(), Get<LabelControl>(dialog, "message").Text);
                Assert.Equal(expired ? StringTable.DecodedString508() : StringTable.DecodedString510(), dialog.Text);
                // Ticking the box and then pressing cancel is expected to return Ignore and store
                // the single byte 1 under the value.
                Get<CheckEdit>(dialog, "showAtStartup").Checked = true;
                Click(dialog, "cancel");
            });
            DialogResult result = DialogResult.None;
            Run(() => result = new TrialExpiredDialog(expired).ShowDialog());
            Assert.Equal(DialogResult.Ignore, result);
            using (var key = Reg.GetRegistryKey(Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                Assert.Equal(new byte[] { 1 }, key.GetValue(value));
                // This removes the value again so the next case starts without it.
                key.DeleteValue(value);
            }
        }
    }
}
