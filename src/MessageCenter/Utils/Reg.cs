using Microsoft.Win32;

namespace MessageCenter.Utils
{
    public static class Reg
    {
        const string KeyPath = @"Software\Zaltenor, LLC\MessageExport";

        /// <summary>The per-user product key, created when missing.</summary>
        public static RegistryKey GetRegistryKey(RegistryKeyPermissionCheck check)
        {
            return Registry.CurrentUser.CreateSubKey(KeyPath, check);
        }

        /// <summary>The machine-wide product key; null when it is read and missing.</summary>
        public static RegistryKey GetHKLMRegistryKey(RegistryKeyPermissionCheck check)
        {
            if (check == RegistryKeyPermissionCheck.ReadSubTree)
                return Registry.LocalMachine.OpenSubKey(KeyPath, check);
            return Registry.LocalMachine.CreateSubKey(KeyPath, check);
        }
    }
}
