using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using Zaltenor.Forms;

namespace MessageExport.Tests.Zaltenor
{
    public class FormsTests
    {
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void ScheduleEditorAcceptsRejectsAndReportsEnabling()
        {
            ScheduleEditor editor = new ScheduleEditor { TrackChanges = false };
            editor.Data._hours = 3;
            editor.Deploy();
            List<bool> raised = new List<bool>();
            editor.EnableChanged += (control, enabled) => { raised.Add(enabled); control.RejectChanges(); };
            NumericUpDown hours = Find<NumericUpDown>(editor, "nHours");
            CheckBox enabledBox = Find<CheckBox>(editor, "chEnabled");

            hours.Value = 7;
            enabledBox.Checked = true;
            Assert.Equal(new[] { true }, raised);
            Assert.False(enabledBox.Checked);
            Assert.Equal(3, hours.Value);

            hours.Value = 5;
            Assert.Equal(3, editor.Data._hours);
            editor.AcceptChanges();
            Assert.Equal(5, editor.Data._hours);
            hours.Value = 9;
            editor.RejectChanges();
            Assert.Equal(5, hours.Value);
        }

        [Fact]
        public void PropertyEditorWritesEditedValues()
        {
            Dictionary<string, string> properties = new Dictionary<string, string> { { "a", "1" }, { "b", "2" } };
            PropertyEditor2 editor = new PropertyEditor2 { PropertyStorage = properties };
            Find<DataGridView>(editor, "propertyGrid").Rows[1].Cells[1].Value = "3";
            Assert.Equal("1", properties["a"]);
            Assert.Equal("3", properties["b"]);
        }
    }
}
