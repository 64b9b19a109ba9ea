using System;

namespace MessageCenter
{
    public class LogEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public LogEventArgs(string message)
        {
            Message = message;
        }
    }

    public delegate void LogEventHandler(object sender, LogEventArgs args);

    /// <summary>
    /// The add-in's session: its version and the log events that MessageExport.Logger forwards to log4net.
    /// </summary>
    public class Session
    {
        static readonly Session _instance = new Session();

        public static Session Instance
        {
            get { return _instance; }
        }

        public string Version
        {
            get { return typeof(Session).Assembly.GetName().Version.ToString(); }
        }

        public event LogEventHandler LogError;
        public event LogEventHandler LogInfo;
        public event LogEventHandler LogWarning;

        internal void Report(LogEventHandler handler, string message)
        {
            if (handler != null)
                handler(this, new LogEventArgs(message));
        }

        internal void Error(string message) { Report(LogError, message); }
        internal void Info(string message) { Report(LogInfo, message); }
        internal void Warning(string message) { Report(LogWarning, message); }
    }
}
