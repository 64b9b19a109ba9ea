/*
 * Keeps two ScheduleValues: Data, the live values the owner reads and fills, and a snapshot taken
 * at each Deploy or AcceptChanges that RejectChanges restores. Display fills the controls under
 * the _showing flag, so the events it raises neither write into Data nor raise EnableChanged.
 * Outside it, OnEdited writes each edit when tracking is on. After setting Data's fields, the
 * owner calls Deploy, or lets the next showing do it if the values differ from the snapshot.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaltenor.Forms
{
    /// <summary>
    /// Edits a schedule: enabled, first run, repeat every hours/minutes/seconds, and an optional
    /// last run. Deploy shows Data; AcceptChanges writes the controls into Data; RejectChanges
    /// goes back to what was last deployed or accepted. With TrackChanges each edit is written
    /// into Data at once; without it only AcceptChanges writes. Each time the user turns the
    /// schedule on or off, EnableChanged tells the new state.
    /// </summary>
    public class ScheduleEditor : UserControl, INotifiedControl
    {
        /// <summary>
        /// Every field is a value type, so the MemberwiseClone in Copy gives a fully separate
        /// snapshot.
        /// </summary>
        public class ScheduleValues
        {
            public bool _enabled;
            public DateTime _firstExe;
            public bool _repeat;
            public int _hours;
            public int _minutes;
            public int _seconds;
            public bool _lastExeEnabled;
            public DateTime _lastExe;

            internal ScheduleValues Copy()
            {
                return (ScheduleValues)MemberwiseClone();
            }

            /// <summary>
            /// Copies into this instance rather than replacing it, because _data is readonly and
            /// the owner may hold the object returned by Data.
            /// </summary>
            internal void CopyFrom(ScheduleValues other)
            {
                _enabled = other._enabled;
                _firstExe = other._firstExe;
                _repeat = other._repeat;
                _hours = other._hours;
                _minutes = other._minutes;
                _seconds = other._seconds;
                _lastExeEnabled = other._lastExeEnabled;
                _lastExe = other._lastExe;
            }

            /// <summary>
            /// Field-by-field equality, used to tell whether Data was changed from outside since
            /// the last snapshot.
            /// </summary>
            internal bool SameAs(ScheduleValues other)
            {
                return _enabled == other._enabled && _firstExe == other._firstExe && _repeat == other._repeat
                    && _hours == other._hours && _minutes == other._minutes && _seconds == other._seconds
                    && _lastExeEnabled == other._lastExeEnabled && _lastExe == other._lastExe;
            }
        }

        public delegate void EnableChangedHandler(INotifiedControl control, bool enabled);

        readonly ScheduleValues _data = new ScheduleValues();
        /// <summary>
        /// Only ever replaced by a new copy and never edited, so a snapshot stays intact while Data
        /// changes.
        /// </summary>
        ScheduleValues _deployed = new ScheduleValues();
        bool _showing;

        readonly CheckBox chEnabled = new CheckBox { Name = "chEnabled", Text = "Run on a schedule", Location = new Point(8, 8), AutoSize = true };
        readonly DateTimePicker dtFirstExe = NewPicker("dtFirstExe", 40);
        readonly CheckBox chRepeat = new CheckBox { Name = "chRepeat", Text = "Repeat every", Location = new Point(8, 74), AutoSize = true };
        /// <summary>
        /// Hours go up to 9999 and minutes and seconds to 59. Minimum is left at NumericUpDown's
        /// default of 0.
        /// </summary>
        readonly NumericUpDown nHours = NewNumber("nHours", 120, 9999);
        readonly NumericUpDown nMinutes = NewNumber("nMinutes", 210, 59);
        readonly NumericUpDown nSeconds = NewNumber("nSeconds", 300, 59);
        readonly CheckBox chLastExe = new CheckBox { Name = "chLastExe", Text = "Last run", Location = new Point(8, 106), AutoSize = true };
        readonly DateTimePicker dtLastExe = NewPicker("dtLastExe", 104);

        public ScheduleEditor()
        {
            // On by default, so edits reach Data at once unless the owner turns tracking off.
            TrackChanges = true;
            Controls.AddRange(new Control[]
            {
                chEnabled, new Label { Text = "First run", Location = new Point(24, 44), AutoSize = true }, dtFirstExe,
                chRepeat, nHours, new Label { Text = "h", Location = new Point(182, 76), AutoSize = true },
                nMinutes, new Label { Text = "min", Location = new Point(272, 76), AutoSize = true },
                nSeconds, new Label { Text = "s", Location = new Point(362, 76), AutoSize = true },
                chLastExe, dtLastExe
            });
            foreach (CheckBox box in new[] { chEnabled, chRepeat, chLastExe }) box.CheckedChanged += OnEdited;
            foreach (DateTimePicker picker in new[] { dtFirstExe, dtLastExe }) picker.ValueChanged += OnEdited;
            foreach (NumericUpDown number in new[] { nHours, nMinutes, nSeconds }) number.ValueChanged += OnEdited;
            // Subscribed after OnEdited, and handlers run in subscription order. So with tracking
            // on, Data already holds the new enabled value when EnableChanged fires.
            chEnabled.CheckedChanged += OnEnabledChanged;
            Size = new Size(400, 140);
            // Every check box starts unchecked, so all controls but chEnabled start disabled.
            UpdateEnabling();
        }

        public event EnableChangedHandler EnableChanged;

        public ScheduleValues Data
        {
            get { return _data; }
        }

        public bool TrackChanges { get; set; }

        public void Deploy()
        {
            Display(_data);
            // Display does not touch _data, so the snapshot is exactly what was shown, before any
            // clamping.
            _deployed = _data.Copy();
        }

        public void AcceptChanges()
        {
            // Reads the controls even when tracking is on, then snapshots, so a later
            // RejectChanges returns to this point.
            Write(_data);
            _deployed = _data.Copy();
        }

        public void RejectChanges()
        {
            // Restores in place so that references to Data stay valid.
            _data.CopyFrom(_deployed);
            Display(_data);
        }

        /// <summary>
        /// Values written into Data since the last Deploy show when the editor next becomes visible.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // A change made to Data while hidden, such as the owner setting _enabled, shows up
            // here. It also resets the snapshot, so RejectChanges cannot go back past it.
            if (Visible && !_data.SameAs(_deployed))
                Deploy();
        }

        void Display(ScheduleValues values)
        {
            // Stops OnEdited from writing each half-set state into Data, and OnEnabledChanged from
            // reporting a change the user did not make.
            _showing = true;
            try
            {
                chEnabled.Checked = values._enabled;
                // DateTimePicker throws when given a value outside its range, and
                // default(DateTime) lies below the minimum. So a fresh ScheduleValues shows the
                // picker's minimum date.
                dtFirstExe.Value = InRange(values._firstExe);
                chRepeat.Checked = values._repeat;
                // Clamped because NumericUpDown throws outside its range: 75 minutes shows as 59
                // and -5 hours as 0. Data keeps 75 until something writes the controls back.
                nHours.Value = Math.Max(0, Math.Min(values._hours, nHours.Maximum));
                nMinutes.Value = Math.Max(0, Math.Min(values._minutes, nMinutes.Maximum));
                nSeconds.Value = Math.Max(0, Math.Min(values._seconds, nSeconds.Maximum));
                chLastExe.Checked = values._lastExeEnabled;
                dtLastExe.Value = InRange(values._lastExe);
            }
            finally
            {
                _showing = false;
            }
            UpdateEnabling();
        }

        void Write(ScheduleValues values)
        {
            values._enabled = chEnabled.Checked;
            // Reads the controls even when they are disabled, so turning the schedule off keeps
            // its dates and repeat settings.
            values._firstExe = dtFirstExe.Value;
            values._repeat = chRepeat.Checked;
            values._hours = (int)nHours.Value;
            values._minutes = (int)nMinutes.Value;
            values._seconds = (int)nSeconds.Value;
            values._lastExeEnabled = chLastExe.Checked;
            values._lastExe = dtLastExe.Value;
        }

        void OnEdited(object sender, EventArgs e)
        {
            UpdateEnabling();
            // Enabling is refreshed even while Display runs; only the write is skipped.
            if (!_showing && TrackChanges)
                Write(_data);
        }

        void OnEnabledChanged(object sender, EventArgs e)
        {
            // Skipped during Display, so Deploy and RejectChanges do not report the state they
            // restore.
            if (!_showing && EnableChanged != null)
                EnableChanged(this, chEnabled.Checked);
        }

        void UpdateEnabling()
        {
            // The first run and both sub-check boxes follow Enabled. The three counts also need
            // Repeat, and the last-run date also needs its own box.
            dtFirstExe.Enabled = chRepeat.Enabled = chLastExe.Enabled = chEnabled.Checked;
            nHours.Enabled = nMinutes.Enabled = nSeconds.Enabled = chEnabled.Checked && chRepeat.Checked;
            dtLastExe.Enabled = chEnabled.Checked && chLastExe.Checked;
        }

        static DateTime InRange(DateTime value)
        {
            if (value < DateTimePicker.MinimumDateTime) return DateTimePicker.MinimumDateTime;
            if (value > DateTimePicker.MaximumDateTime) return DateTimePicker.MaximumDateTime;
            return value;
        }

        static DateTimePicker NewPicker(string name, int top)
        {
            return new DateTimePicker
            {
                Name = name, Location = new Point(120, top), Width = 180,
                Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss"
            };
        }

        static NumericUpDown NewNumber(string name, int left, int maximum)
        {
            // Only the name, position, width and maximum differ between the three boxes.
            return new NumericUpDown { Name = name, Location = new Point(left, 72), Width = 60, Maximum = maximum };
        }
    }
}
