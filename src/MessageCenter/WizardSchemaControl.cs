/*
 * Lets the user build the ordered active list of a wizard naming schema: the schema's offered
 * fields appear on the left, the chosen ones on the right. Buttons add, remove, reorder or add
 * custom text. Every edit changes a private copy of the active fields and redraws the right list
 * through ShowActive. The schema receives the copy only when the Schema getter writes it back.
 * Custom text comes from the NSCustomFieldAdding handler, and the Text button is hidden at load
 * when no handler is attached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MessageCenter
{
    /// <summary>Asks for the text of a custom field; cancel is true when the user gave none.</summary>
    public delegate void NSCustomFieldAddingHandler(out string customValue, out bool cancel);

    /// <summary>
    /// Picks the active fields of a wizard naming schema, in order, from the schema's fields, and
    /// adds custom-text fields through NSCustomFieldAdding. The picked fields go into the schema
    /// when Schema is read.
    /// </summary>
    public class WizardSchemaControl : UserControl
    {
        WizardNamingSchema _schema;
        /// <summary>
        /// Working copy of the active fields; ShowActive mirrors it into _activeFields, so indexes
        /// in the two lists match.
        /// </summary>
        List<NSField> _active = new List<NSField>();

        ListBox _fields;
        ListBox _activeFields;
        Button _add;
        Button _remove;
        Button _up;
        Button _down;
        Button _text;

        public event NSCustomFieldAddingHandler NSCustomFieldAdding;

        public WizardSchemaControl()
        {
            _fields = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            _activeFields = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            _add = MakeButton("Add >", delegate { AddField(_fields.SelectedItem as NSField); });
            _remove = MakeButton("< Remove", delegate { RemoveSelected(); });
            _up = MakeButton("Up", delegate { MoveSelected(-1); });
            _down = MakeButton("Down", delegate { MoveSelected(1); });
            _text = MakeButton("Text...", delegate { AddCustomText(); });
            // Double-clicking an offered field does the same as Add.
            _fields.DoubleClick += delegate { AddField(_fields.SelectedItem as NSField); };

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            buttons.Controls.AddRange(new Control[] { _add, _remove, _up, _down, _text });

            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 2 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            // The middle column holds the buttons at a fixed width, and the two lists share the
            // rest equally.
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            table.Controls.Add(new Label { Text = "Fields", AutoSize = true }, 0, 0);
            table.Controls.Add(new Label { Text = "Name", AutoSize = true }, 2, 0);
            table.Controls.Add(_fields, 0, 1);
            table.Controls.Add(buttons, 1, 1);
            table.Controls.Add(_activeFields, 2, 1);
            Controls.Add(table);
            Size = new Size(361, 177);
        }

        Button MakeButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, Width = 90, AutoSize = true };
            button.Click += click;
            return button;
        }

        /// <summary>The schema shown; reading it writes the picked fields into its ActiveFields.</summary>
        public WizardNamingSchema Schema
        {
            get
            {
                if (_schema != null)
                    _schema.ActiveFields = _active;
                return _schema;
            }
            set
            {
                _schema = value;
                // Copied so that edits stay local until Schema is read.
                _active = value == null ? new List<NSField>() : new List<NSField>(value.ActiveFields);
                _fields.Items.Clear();
                if (value != null)
                    foreach (NSField field in value.Fields)
                        _fields.Items.Add(field);
                // -1 leaves nothing selected.
                ShowActive(-1);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // A custom text needs someone to ask for it.
            _text.Visible = NSCustomFieldAdding != null;
            base.OnLoad(e);
        }

        void ShowActive(int selected)
        {
            _activeFields.Items.Clear();
            foreach (NSField field in _active)
                _activeFields.Items.Add(field);
            // Out-of-range indexes, such as -1 after the last item is removed, leave the list
            // unselected.
            if (selected >= 0 && selected < _activeFields.Items.Count)
                _activeFields.SelectedIndex = selected;
        }

        void AddField(NSField field)
        {
            // Contains uses NSField.Equals, which compares type and caption, so a fixed field that
            // is already active is not added again.
            if (field == null || _active.Contains(field))
                return;
            _active.Add(field);
            ShowActive(_active.Count - 1);
        }

        void AddCustomText()
        {
            if (NSCustomFieldAdding == null)
                return;
            string text;
            bool cancel;
            NSCustomFieldAdding(out text, out cancel);
            // The handler sets both out values; a cancel or empty text adds nothing.
            if (!cancel && !string.IsNullOrEmpty(text))
            {
                _active.Add(new CustomTextNSField(text));
                ShowActive(_active.Count - 1);
            }
        }

        void RemoveSelected()
        {
            int index = _activeFields.SelectedIndex;
            if (index < 0)
                return;
            _active.RemoveAt(index);
            // Keeps the selection near the removed item: removing index 2 of three items leaves
            // two and selects index 1. Removing the only item gives -1, so nothing is selected.
            ShowActive(Math.Min(index, _active.Count - 1));
        }

        void MoveSelected(int step)
        {
            int index = _activeFields.SelectedIndex;
            int target = index + step;
            // Moves stop at the ends: Up on index 0 gives target -1 and does nothing.
            if (index < 0 || target < 0 || target >= _active.Count)
                return;
            NSField field = _active[index];
            _active.RemoveAt(index);
            // Removing and then inserting swaps neighbours: in [A, B, C], moving B down gives [A,
            // C, B], and the selection follows B to index 2.
            _active.Insert(target, field);
            ShowActive(target);
        }
    }
}
