/*
 * Pairs an export profile with the earliest time it may next run.
 */
using System;
using System.Windows.Forms;
using MessageCenter;
using MessageExport.GUI;

namespace MessageExport
{
    class ScheduleData
    {
        public ExportProfile profile;
        public DateTime nextRunNotBefore;
    }
}
