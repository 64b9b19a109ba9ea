/*
 * Detects a 64-bit process by its 8-byte pointers, and defines an exception whose message takes
 * either an inner exception or details after a colon.
 */
using System;

namespace MessageCenter.Utils
{
    public static class WOWDetect
    {
        public static bool Is64BitProcess
        {
            get { return IntPtr.Size == 8; }
        }
    }

    public class EnvironmentException : Exception
    {
        public EnvironmentException(string message, Exception inner) : base(message, inner) { }

        public EnvironmentException(string message, string details) : base(message + ": " + details) { }
    }
}
