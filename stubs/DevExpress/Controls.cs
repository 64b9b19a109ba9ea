// Stands in for the DevExpress WinForms library (DevExpress.XtraEditors.Controls): the editors'
// enums, the combo box's item list and its button list.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public enum CheckStyles { Standard, Radio }

    public enum BorderStyles { NoBorder }

    public enum ButtonPredefines { Combo }

    /// <summary>Both styles make the combo box a pick list; zero, the default, leaves it editable.</summary>
    public enum TextEditStyles { DisableTextEditor = 1, HideTextEditor = 2 }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { }
    }

    public class EditorButtonCollection
    {
        readonly List<EditorButton> _buttons = new List<EditorButton>();

        public void AddRange(EditorButton[] buttons) { _buttons.AddRange(buttons); }
    }

    /// <summary>The combo box's list: the items of the owner ComboBox.</summary>
    public class ComboBoxItemCollection
    {
        readonly ComboBox.ObjectCollection _items;

        internal ComboBoxItemCollection(ComboBox owner) { _items = owner.Items; }

        public int Add(object item) { return _items.Add(item); }

        public void AddRange(object[] items) { _items.AddRange(items); }

        public void Clear() { _items.Clear(); }

        public int IndexOf(object item) { return _items.IndexOf(item); }

        public void RemoveAt(int index) { _items.RemoveAt(index); }
    }
}
