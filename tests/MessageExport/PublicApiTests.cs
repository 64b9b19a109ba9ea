/*
 * Checks the logger's public surface end to end: creating a Logger opens the session log in the
 * logs folder, a named Log writes its info, warning and error lines there, and closing the log
 * reports that file as the last log.
 */
using System;
using System.IO;
using MessageCenter.Utils;
using Xunit;
using GuiContext = global::MessageExport.GUI.Context;
using PublicContext = global::MessageExport.Context;

namespace MessageExport.Tests.MessageExport
{
    public class PublicApiTests
    {
        [Fact]
        public void LoggerWritesSessionEventsToTheLogFileItReports()
        {
            new global::MessageExport.Logger();
            string file = global::MessageExport.Logger.GetCurrentLogFilePath();
            Assert.Equal(Path.Combine(Folders.GetLogsFolder(), "MessageExport.log"), file);

            // A fresh marker ties each asserted line to this run, so older text in the same log
            // file cannot satisfy the Contains checks.
            string marker = Guid.NewGuid().ToString("N");
            using (Log log = new Log("PublicApiTests"))
            {
                log.Info("info " + marker);
                log.Warning("warning " + marker);
                log.Error("error " + marker, new InvalidOperationException("boom"));
            }
            global::MessageExport.Logger.CloseCurrentLog();
            Assert.Equal(file, global::MessageExport.Logger.GetLastLogFilePath());
            string text = File.ReadAllText(file);
            Assert.Contains("INFO  Logger - PublicApiTests: info " + marker, text);
            Assert.Contains("WARN  Logger - PublicApiTests: warning " + marker, text);
            Assert.Contains("ERROR Logger - PublicApiTests: error " + marker, text);
            Assert.Contains("boom", text);
            // Starts a new log after the close above, so logging is not left closed when the test
            // ends.
            global::MessageExport.Logger.StartNewLog();
        }
    }
}
