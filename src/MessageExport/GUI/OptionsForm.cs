using System;

namespace MessageExport.GUI
{
    internal static class OptionsForm
    {
        /// <summary>The login of the current Windows session, DOMAIN\user.</summary>
        public static string CurrentWindowsLogin()
        {
            return Environment.UserDomainName + "\\" + Environment.UserName;
        }
    }
}
