// Stands in for the DevExpress WinForms library (DevExpress.XtraTab): a tab control on Windows
// Forms' TabControl whose pages can be hidden (PageVisible) and keep their place in TabPages.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public enum TabButtons { None }

    public enum TabButtonShowMode { Always }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        readonly XtraTabPageCollection _pages;
        readonly UserLookAndFeel _lookAndFeel = new UserLookAndFeel();

        public XtraTabControl() { _pages = new XtraTabPageCollection(this); }

        /// <summary>All pages, the hidden ones too; only the visible ones show as tabs.</summary>
        public new XtraTabPageCollection TabPages { get { return _pages; } }

        /// <summary>
        /// HeaderAutoFill, HeaderButtons and HeaderButtonsShowMode are only stored in this stub; in
        /// DevExpress they change how the tab headers are laid out and which header buttons appear.
        /// </summary>
        public DefaultBoolean HeaderAutoFill { get; set; }

        public TabButtons HeaderButtons { get; set; }

        public TabButtonShowMode HeaderButtonsShowMode { get; set; }

        public UserLookAndFeel LookAndFeel { get { return _lookAndFeel; } }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { if (value != null && base.TabPages.Contains(value)) SelectedTab = value; }
        }

        /// <summary>The index of the selected page in TabPages, counting hidden pages.</summary>
        public int SelectedTabPageIndex
        {
            get { return _pages.Pages.IndexOf(SelectedTabPage); }
        }

        internal void ShowVisiblePages()
        {
            XtraTabPage[] visible = _pages.Pages.Where(p => p.PageVisible).ToArray();
            if (visible.SequenceEqual(base.TabPages.Cast<TabPage>())) return;
            TabPage selected = SelectedTab;
            base.TabPages.Clear();
            base.TabPages.AddRange(visible);
            if (selected != null && visible.Contains(selected)) SelectedTab = selected;
        }

        public void BeginInit() { }

        public void EndInit() { }
    }

    public class XtraTabPage : TabPage
    {
        bool _pageVisible = true;

        internal XtraTabControl Owner { get; set; }

        /// <summary>False hides the page's tab.</summary>
        public bool PageVisible
        {
            get { return _pageVisible; }
            set
            {
                _pageVisible = value;
                if (Owner != null) Owner.ShowVisiblePages();
            }
        }
    }

    public class XtraTabPageCollection
    {
        readonly XtraTabControl _owner;
        readonly List<XtraTabPage> _pages = new List<XtraTabPage>();

        internal XtraTabPageCollection(XtraTabControl owner) { _owner = owner; }

        public void AddRange(XtraTabPage[] pages)
        {
            foreach (XtraTabPage page in pages)
            {
                page.Owner = _owner;
                _pages.Add(page);
            }
            _owner.ShowVisiblePages();
        }

        internal List<XtraTabPage> Pages { get { return _pages; } }
    }
}
