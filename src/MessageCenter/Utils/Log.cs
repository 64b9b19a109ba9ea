/*
 * Prefixes each message with a scope name and raises the singleton Session's info, warning or
 * error event with it. Nothing is reported when no handler is attached.
 */
using System;

namespace MessageCenter.Utils
{
    /// <summary>
    /// A log scope named after the code that opens it; it reports through the Session's log events.
    /// </summary>
    public class Log : IDisposable
    {
        readonly string _scope;

        public Log(string scope)
        {
            _scope = scope;
        }

        string Text(string message, Exception ex)
        {
            // An exception is appended after a space in its full ToString form, stack trace
            // included.
            return ex == null ? _scope + ": " + message : _scope + ": " + message + " " + ex;
        }

        public void Info(string message) { Session.Instance.Info(Text(message, null)); }
        public void Info(string message, Exception ex) { Session.Instance.Info(Text(message, ex)); }
        public void Warning(string message) { Session.Instance.Warning(Text(message, null)); }
        public void Warning(string message, Exception ex) { Session.Instance.Warning(Text(message, ex)); }
        public void Error(string message, Exception ex) { Session.Instance.Error(Text(message, ex)); }

        /// <summary>
        /// Holds nothing to release; disposing has no effect.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
