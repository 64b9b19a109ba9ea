// Stands in for the DevExpress WinForms library (DevExpress.XtraWizard): a wizard on Windows Forms
// that shows one page at a time, in the order of Pages, with Back, Next, Finish and Cancel buttons.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    public enum Direction { Forward, Backward }

    public delegate void WizardPageChangingEventHandler(object sender, WizardPageChangingEventArgs e);

    public class WizardPageChangingEventArgs : EventArgs
    {
        internal WizardPageChangingEventArgs(BaseWizardPage page, Direction direction)
        {
            Page = page;
            Direction = direction;
        }

        public Direction Direction { get; private set; }

        /// <summary>The page about to show; a handler may put another page here.</summary>
        public BaseWizardPage Page { get; set; }
    }

    public class BaseWizardPage : Panel
    {
        /// <summary>The text drawn on a welcome or completion page, beside the wizard's image.</summary>
        internal virtual string BodyText { get { return null; } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (BodyText == null) return;
            WizardControl wizard = Parent as WizardControl;
            int x = 12;
            if (wizard != null && wizard.Image != null)
            {
                e.Graphics.DrawImage(wizard.Image, 0, 0, wizard.Image.Width, wizard.Image.Height);
                x += wizard.Image.Width;
            }
            TextRenderer.DrawText(e.Graphics, BodyText, Font, new Rectangle(x, 12, Width - x - 12, Height - 24), ForeColor,
                TextFormatFlags.WordBreak | TextFormatFlags.Left | TextFormatFlags.Top);
        }
    }

    public class WizardPage : BaseWizardPage
    {
        public string DescriptionText { get; set; }
    }

    public class WelcomeWizardPage : BaseWizardPage
    {
        public string IntroductionText { get; set; }

        internal override string BodyText { get { return Text + "\n\n" + IntroductionText; } }
    }

    public class CompletionWizardPage : BaseWizardPage
    {
        public string FinishText { get; set; }

        public string ProceedText { get; set; }

        internal override string BodyText { get { return Text + "\n\n" + FinishText + "\n\n" + ProceedText; } }
    }

    public class WizardPageCollection
    {
        readonly WizardControl _owner;
        readonly List<BaseWizardPage> _pages = new List<BaseWizardPage>();

        internal WizardPageCollection(WizardControl owner) { _owner = owner; }

        internal List<BaseWizardPage> Pages { get { return _pages; } }

        public void AddRange(BaseWizardPage[] pages)
        {
            _pages.AddRange(pages);
            foreach (BaseWizardPage page in pages)
                if (page.Parent != _owner) _owner.Controls.Add(page);
            _owner.ShowPage(_owner.SelectedPage ?? _pages[0]);
        }
    }

    /// <summary>Next and Back raise SelectedPageChanging, then show the page the handler left in e.Page.
    /// Finish raises FinishClick and, unless cancelled, closes the form with OK; Cancel closes it with Cancel.</summary>
    public class WizardControl : Control, ISupportInitialize
    {
        readonly WizardPageCollection _pages;
        readonly Label _header = new Label { Dock = DockStyle.Top, Height = 48, BackColor = Color.White, Padding = new Padding(12, 6, 12, 6) };
        readonly Button _back = new Button { Name = "wizardBack", Text = "< Back" };
        readonly Button _next = new Button { Name = "wizardNext", Text = "Next >" };
        readonly Button _finish = new Button { Name = "wizardFinish", Text = "Finish" };
        readonly Button _cancel = new Button { Name = "wizardCancel", Text = "Cancel" };

        public WizardControl()
        {
            _pages = new WizardPageCollection(this);
            Dock = DockStyle.Fill;
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            bar.Controls.AddRange(new Control[] { _cancel, _finish, _next, _back });
            Controls.Add(_header);
            Controls.Add(bar);
            _back.Click += delegate { Step(-1, Direction.Backward); };
            _next.Click += delegate { Step(1, Direction.Forward); };
            _finish.Click += delegate { Finish(); };
            _cancel.Click += delegate { Close(DialogResult.Cancel); };
        }

        public event WizardPageChangingEventHandler SelectedPageChanging;

        public event CancelEventHandler FinishClick;

        public WizardPageCollection Pages { get { return _pages; } }

        /// <summary>
        /// Only stored: pages switch at once in this stub, while the DevExpress wizard animates the
        /// change when this is true.
        /// </summary>
        public bool AllowTransitionAnimation { get; set; }

        /// <summary>Drawn at the left of the welcome and completion pages.</summary>
        public Image Image { get; set; }

        /// <summary>
        /// Ignored in this stub, which always draws Image at its own size at the top left of a
        /// welcome or completion page; DevExpress uses it to place and stretch the image.
        /// </summary>
        public ImageLayout ImageLayout { get; set; }

        internal BaseWizardPage SelectedPage { get; private set; }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            BaseWizardPage page = e.Control as BaseWizardPage;
            if (page == null) return;
            page.Dock = DockStyle.Fill;
            page.BringToFront();
            page.Visible = page == SelectedPage;
        }

        internal void ShowPage(BaseWizardPage page)
        {
            SelectedPage = page;
            foreach (BaseWizardPage p in _pages.Pages) p.Visible = p == page;
            WizardPage interior = page as WizardPage;
            _header.Visible = interior != null;
            _header.Text = interior == null ? "" : interior.Text + "\n" + interior.DescriptionText;
            int index = _pages.Pages.IndexOf(page);
            bool last = index == _pages.Pages.Count - 1;
            _back.Enabled = index > 0;
            _next.Visible = !last;
            _finish.Visible = last;
        }

        void Step(int step, Direction direction)
        {
            int index = _pages.Pages.IndexOf(SelectedPage) + step;
            if (index < 0 || index >= _pages.Pages.Count) return;
            WizardPageChangingEventArgs e = new WizardPageChangingEventArgs(_pages.Pages[index], direction);
            if (SelectedPageChanging != null) SelectedPageChanging(this, e);
            if (e.Page != null) ShowPage(e.Page);
        }

        void Finish()
        {
            CancelEventArgs e = new CancelEventArgs();
            if (FinishClick != null) FinishClick(this, e);
            if (!e.Cancel) Close(DialogResult.OK);
        }

        void Close(DialogResult result)
        {
            Form form = FindForm();
            if (form != null) form.DialogResult = result;
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
