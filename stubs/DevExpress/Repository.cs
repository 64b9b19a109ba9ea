// Stands in for the DevExpress WinForms library (DevExpress.XtraEditors.Repository): the
// Properties objects of the editors, which pass their settings to the Windows Forms control.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : ISupportInitialize
    {
        readonly TextBox _owner;

        internal RepositoryItemTextEdit(TextBox owner) { _owner = owner; }

        public char PasswordChar
        {
            get { return _owner.PasswordChar; }
            set { _owner.PasswordChar = value; }
        }

        public int MaxLength
        {
            get { return _owner.MaxLength; }
            set { _owner.MaxLength = value; }
        }

        public bool ReadOnly
        {
            get { return _owner.ReadOnly; }
            set { _owner.ReadOnly = value; }
        }

        public void BeginInit() { }

        public void EndInit() { }
    }

    public class RepositoryItemCheckEdit : ISupportInitialize
    {
        readonly CheckBox _owner;
        CheckStyles _checkStyle;

        internal RepositoryItemCheckEdit(CheckBox owner)
        {
            _owner = owner;
            RadioGroupIndex = -1;
        }

        public string Caption
        {
            get { return _owner.Text; }
            set { _owner.Text = value; }
        }

        public CheckStyles CheckStyle
        {
            get { return _checkStyle; }
            // Only stored and redrawn: the stub's CheckBox still draws a check box, while
            // DevExpress draws a radio glyph for Radio.
            set { _checkStyle = value; _owner.Invalidate(); }
        }

        /// <summary>Radios with the same index among one parent's controls check one at a time; -1: none.</summary>
        public int RadioGroupIndex { get; set; }

        /// <summary>Clicks do not change the check; code still can.</summary>
        public bool ReadOnly { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }

    public class RepositoryItemButtonEdit : ISupportInitialize
    {
        readonly ComboBox _owner;
        TextEditStyles _textEditStyle;

        internal RepositoryItemButtonEdit(ComboBox owner) { _owner = owner; }

        public TextEditStyles TextEditStyle
        {
            get { return _textEditStyle; }
            set
            {
                _textEditStyle = value;
                _owner.DropDownStyle = value == 0 ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            }
        }

        public void BeginInit() { }

        public void EndInit() { }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        readonly ComboBoxItemCollection _items;
        readonly EditorButtonCollection _buttons = new EditorButtonCollection();

        internal RepositoryItemComboBox(ComboBox owner) : base(owner) { _items = new ComboBoxItemCollection(owner); }

        public ComboBoxItemCollection Items { get { return _items; } }

        public EditorButtonCollection Buttons { get { return _buttons; } }
    }

    /// <summary>
    /// Unlike the other items here, this one has no owner control, so its settings are only kept
    /// and change nothing on screen. In DevExpress they shape the picture editor.
    /// </summary>
    public class RepositoryItemPictureEdit : ISupportInitialize
    {
        readonly AppearanceObject _appearance = new AppearanceObject();

        public bool AllowFocused { get; set; }

        public AppearanceObject Appearance { get { return _appearance; } }

        public BorderStyles BorderStyle { get; set; }

        public bool ReadOnly { get; set; }

        public bool ShowMenu { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
