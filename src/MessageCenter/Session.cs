using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;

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

        /// <summary>The host's Outlook, set when the add-in starts; PickFolders asks it.</summary>
        public Application OutlookApp { get; set; }

        /// <summary>
        /// Asks the user for an Outlook folder. Returns the folders to use (the picked one), or null
        /// when the user cancels.
        /// </summary>
        public List<FolderItem> PickFolders(List<FolderItem> folders, IntPtr owner)
        {
            MAPIFolder folder = OutlookApp.GetNamespace("MAPI").PickFolder();
            if (folder == null)
                return null;
            return new List<FolderItem> { new FolderItem(folder.Name, folder.EntryID) };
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
