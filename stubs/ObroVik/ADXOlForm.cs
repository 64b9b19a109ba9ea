// Stands in for the ObroVik add-in framework's Outlook pane form (ObroVik.OL.ADXOlForm): a Windows
// Forms form that raises ADXBeforeFormShow each time it is shown, before it paints.
using System.Windows.Forms;

namespace ObroVik.OL
{
    public class ADXOlForm : Form
    {
        public delegate void BeforeFormShow_EventHandler();

        /// <summary>Raised as the form is shown, before its first paint. A handler that sets Visible
        /// to false hides it again at once.</summary>
        public event BeforeFormShow_EventHandler ADXBeforeFormShow;

        protected override void SetVisibleCore(bool value)
        {
            bool showing = value && !Visible;
            base.SetVisibleCore(value);
            if (showing && ADXBeforeFormShow != null) ADXBeforeFormShow();
        }
    }
}
