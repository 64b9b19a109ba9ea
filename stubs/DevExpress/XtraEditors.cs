// Stands in for the DevExpress WinForms library (DevExpress.XtraEditors): its editors written on
// Windows Forms, with only the members the add-in uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        readonly FormIconOptions _iconOptions = new FormIconOptions();
        readonly UserLookAndFeel _lookAndFeel = new UserLookAndFeel();

        public FormIconOptions IconOptions { get { return _iconOptions; } }

        public UserLookAndFeel LookAndFeel { get { return _lookAndFeel; } }
    }

    public class FormIconOptions
    {
        public Image Image { get; set; }
    }

    public class SimpleButtonImageOptions
    {
        readonly Button _owner;

        internal SimpleButtonImageOptions(Button owner) { _owner = owner; }

        public Image Image
        {
            get { return _owner.Image; }
            set { _owner.Image = value; }
        }
    }

    /// <summary>Vertical: the label keeps its width, wraps its text and grows in height to fit it.
    /// Zero is the default, sized to the text.</summary>
    public enum LabelAutoSizeMode { Vertical = 1 }

    public class LabelControl : Label
    {
        LabelAutoSizeMode _autoSizeMode;

        public LabelControl() { AutoSize = true; }

        /// <summary>
        /// Only stored: this stub draws the text as plain Label text, while DevExpress's
        /// LabelControl renders its HTML formatting tags when this is true.
        /// </summary>
        public bool AllowHtmlString { get; set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return _autoSizeMode; }
            set
            {
                _autoSizeMode = value;
                AutoSize = value != LabelAutoSizeMode.Vertical;
                FitHeight();
            }
        }

        void FitHeight()
        {
            if (_autoSizeMode != LabelAutoSizeMode.Vertical || Width <= 0) return;
            int height = TextRenderer.MeasureText(Text, Font, new Size(Width, 0), TextFormatFlags.WordBreak).Height;
            if (height != Height) Height = height;
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitHeight(); }

        protected override void OnResize(EventArgs e) { base.OnResize(e); FitHeight(); }
    }

    public class TextEdit : TextBox
    {
        readonly RepositoryItemTextEdit _properties;

        public TextEdit() { _properties = new RepositoryItemTextEdit(this); }

        public RepositoryItemTextEdit Properties { get { return _properties; } }

        public object EditValue
        {
            get { return Text; }
            set { Text = value == null ? "" : value.ToString(); }
        }
    }

    /// <summary>A check box. With CheckStyles.Radio it draws as a radio button and, once checked,
    /// unchecks the radio siblings of its RadioGroupIndex. A click checks a radio and toggles a
    /// check box, unless Properties.ReadOnly; Click is raised either way.</summary>
    public class CheckEdit : CheckBox
    {
        readonly RepositoryItemCheckEdit _properties;

        public CheckEdit()
        {
            _properties = new RepositoryItemCheckEdit(this);
            AutoCheck = false;
        }

        public RepositoryItemCheckEdit Properties { get { return _properties; } }

        public object EditValue
        {
            get { return Checked; }
            set { Checked = value is bool && (bool)value; }
        }

        bool IsRadio { get { return _properties.CheckStyle == CheckStyles.Radio; } }

        protected override void OnClick(EventArgs e)
        {
            if (!_properties.ReadOnly) Checked = IsRadio || !Checked;
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked && IsRadio && _properties.RadioGroupIndex >= 0 && Parent != null)
            {
                foreach (Control sibling in Parent.Controls)
                {
                    CheckEdit other = sibling as CheckEdit;
                    if (other != null && other != this && other.IsRadio && other._properties.RadioGroupIndex == _properties.RadioGroupIndex)
                        other.Checked = false;
                }
            }
            base.OnCheckedChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!IsRadio)
            {
                base.OnPaint(e);
                return;
            }
            e.Graphics.Clear(BackColor);
            int box = 13;
            ButtonState state = (Checked ? ButtonState.Checked : ButtonState.Normal) | (Enabled ? ButtonState.Normal : ButtonState.Inactive);
            ControlPaint.DrawRadioButton(e.Graphics, new Rectangle(0, (Height - box) / 2, box, box), state);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(box + 4, 0, Width - box - 4, Height),
                Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        readonly RepositoryItemComboBox _properties;

        public ComboBoxEdit() { _properties = new RepositoryItemComboBox(this); }

        public RepositoryItemComboBox Properties { get { return _properties; } }
    }

    public class PictureEdit : PictureBox
    {
        readonly RepositoryItemPictureEdit _properties = new RepositoryItemPictureEdit();

        public RepositoryItemPictureEdit Properties { get { return _properties; } }

        public object EditValue
        {
            get { return Image; }
            set { Image = value as Image; }
        }

        public bool ShowToolTips { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (_properties.Appearance.Options.UseBackColor) BackColor = _properties.Appearance.BackColor;
        }
    }

    public class SimpleButton : Button
    {
        readonly SimpleButtonImageOptions _imageOptions;
        readonly UserLookAndFeel _lookAndFeel = new UserLookAndFeel();

        public SimpleButton() { _imageOptions = new SimpleButtonImageOptions(this); }

        public SimpleButtonImageOptions ImageOptions { get { return _imageOptions; } }

        public UserLookAndFeel LookAndFeel { get { return _lookAndFeel; } }

        /// <summary>
        /// Only stored, and no tooltip appears in this stub; a DevExpress SimpleButton shows this
        /// text as a tooltip when the pointer rests on it.
        /// </summary>
        public string ToolTip { get; set; }
    }

    /// <summary>A captioned panel.</summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }

        public void EndInit() { }
    }

    public static class XtraMessageBox
    {
        /// <summary>
        /// Each overload forwards to the standard Windows Forms MessageBox, so the dialog lacks the
        /// DevExpress skin that the real XtraMessageBox draws.
        /// </summary>
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
