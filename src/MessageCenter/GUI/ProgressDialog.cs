using System;
using System.Drawing;
using System.Windows.Forms;
using MessageCenter.Utils;

namespace MessageCenter.GUI
{
    /// <summary>
    /// Shows the progress of an interactive export. There is one at a time: Begin shows it, Step
    /// advances it and throws CancelExportException once the user has pressed Cancel, and
    /// Terminate closes it.
    /// </summary>
    public class ProgressDialog : Form
    {
        static ProgressDialog current;

        ProgressBar bar = new ProgressBar();
        Label label = new Label();
        Button cancelButton = new Button();
        bool cancelled;

        ProgressDialog(int count)
        {
            Text = "MessageExport";
            ClientSize = new Size(360, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            label.SetBounds(12, 10, 336, 20);
            bar.SetBounds(12, 34, 336, 20);
            bar.Maximum = Math.Max(count, 1);
            cancelButton.SetBounds(273, 64, 75, 25);
            cancelButton.Text = "Cancel";
            cancelButton.Click += delegate { cancelled = true; };
            Controls.AddRange(new Control[] { label, bar, cancelButton });
        }

        public static void Begin(int count)
        {
            Terminate();
            current = new ProgressDialog(count);
            current.Show();
            Application.DoEvents();
        }

        /// <summary>Shows the item about to be exported; throws when the user has cancelled.</summary>
        public static void Step(string text)
        {
            if (current == null)
                return;
            Application.DoEvents();
            if (current.cancelled)
                throw new CancelExportException();
            current.label.Text = text;
            if (current.bar.Value < current.bar.Maximum)
                current.bar.Value++;
        }

        public static void Terminate()
        {
            if (current == null)
                return;
            current.Close();
            current.Dispose();
            current = null;
        }
    }
}
