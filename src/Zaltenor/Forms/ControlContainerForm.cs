using System.Drawing;
using System.Windows.Forms;

namespace Zaltenor.Forms
{
    /// <summary>
    /// A dialog that shows one editor control above OK and Cancel. The editor keeps its own data;
    /// the caller reads it when the dialog returns OK.
    /// </summary>
    public class ControlContainerForm : Form
    {
        public ControlContainerForm(UserControl control)
        {
            Button ok = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            control.Location = new Point(8, 8);
            ClientSize = new Size(control.Width + 16, control.Height + 52);
            ok.Location = new Point(ClientSize.Width - 2 * (ok.Width + 8), ClientSize.Height - ok.Height - 12);
            cancel.Location = new Point(ClientSize.Width - cancel.Width - 8, ok.Top);
            control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ok.Anchor = cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Controls.AddRange(new Control[] { control, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
        }
    }
}
