/*
 * Shows a dictionary as a grid of read-only names and editable values. Each edit is written back
 * into the very dictionary object the caller assigned, so the caller sees it without a separate
 * save.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zaltenor.Forms
{
    /// <summary>
    /// Edits the values of a name/value property list in place: each value the user changes is
    /// written into PropertyStorage at once.
    /// </summary>
    public class PropertyEditor2 : UserControl
    {
        readonly DataGridView _grid;
        Dictionary<string, string> _storage;

        public PropertyEditor2()
        {
            _grid = new DataGridView
            {
                Name = "propertyGrid",
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            _grid.Columns.Add("name", "Name");
            _grid.Columns.Add("value", "Value");
            _grid.Columns[0].ReadOnly = true;
            _grid.CellValueChanged += OnCellValueChanged;
            Controls.Add(_grid);
            Size = new System.Drawing.Size(360, 240);
        }

        public Dictionary<string, string> PropertyStorage
        {
            get { return _storage; }
            set
            {
                // Storage is nulled first, so any CellValueChanged raised while the rows are
                // cleared and refilled finds null and writes nothing.
                _storage = null;
                _grid.Rows.Clear();
                if (value != null)
                    foreach (KeyValuePair<string, string> property in value)
                        _grid.Rows.Add(property.Key, property.Value);
                _storage = value;
            }
        }

        void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores header rows (index -1) and the name column.
            if (_storage == null || e.RowIndex < 0 || e.ColumnIndex != 1) return;
            DataGridViewRow row = _grid.Rows[e.RowIndex];
            // The row's name cell is the key, so entries are matched by name, not position. A null
            // cell is stored as an empty string.
            _storage[(string)row.Cells[0].Value] = (string)row.Cells[1].Value ?? "";
        }
    }
}
