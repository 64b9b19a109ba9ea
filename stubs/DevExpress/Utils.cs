// Stands in for the DevExpress WinForms library (DevExpress.Utils): the appearance settings that
// the controls read.
using System.Drawing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True }

    public class AppearanceObject
    {
        readonly AppearanceOptions _options = new AppearanceOptions();

        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }

        public AppearanceOptions Options { get { return _options; } }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }

        public bool UseForeColor { get; set; }
    }
}
