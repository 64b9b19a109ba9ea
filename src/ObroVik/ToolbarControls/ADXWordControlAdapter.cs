/*
 * Specializes the control adapter for Word. Its behavioral change is that HostType reports
 * ohaWord, so the base owner-taking constructor initializes the shared manager for Word, and
 * ToString returns a fixed label.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObroVik.ToolbarControls
{
    [ToolboxItem(true)]
    [ADXToolBoxItem(typeof(ADXWordControlAdapter), "ADXWordControlAdapter.ico", "ADXWordControlAdapter-11.ico")]
    [DesignTimeVisible(true)]
    [ComVisible(false)]
    
    public class ADXWordControlAdapter : ADXControlAdapter
    {
        public ADXWordControlAdapter()
        {
            this.InitializeComponent();
        }

        public ADXWordControlAdapter(IContainer container)
            : base(container)
        {
            container.Add(this);
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
        }


        #region internal code

        /// <summary>
        /// The dummy argument only selects this overload; base does the reflection lookup and
        /// manager setup.
        /// </summary>
        public ADXWordControlAdapter(object owner, int dummy)
            : base(owner, dummy)
        {
        }

        public override string ToString()
        {
            return "ADXControlAdapter.ohaWord";
        }

        /// <summary>
        /// Read during the base constructor, before this class's constructor body runs.
        /// </summary>
        internal override ADXOfficeHostApp HostType
        {
            get { return ADXOfficeHostApp.ohaWord; }
        }
        #endregion
    };

}
