/*
 * Starts an external update launcher that sits next to the add-in assembly, passing one
 * command-line argument per command. Before each launch, Launch syncs an updater option into a
 * per-user registry key. It reads the option from that key when the key's root lists the add-in's
 * install directory; otherwise it derives the option from an installer registry value and writes
 * it there. Registry reads try the process's own view first, and for some reads the other view
 * too, and within each view check the current user before the local machine. Launch swallows every
 * failure, in both the option sync and the process start.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Microsoft.Win32;

using App.Strings;

namespace MessageExport.Logic.Updates {
    public static class Updater {
        private static bool noErrors;

        /// <summary>
        /// CodeBase is a file URI, so Uri.LocalPath turns it into a filesystem path; the launcher
        /// is then looked for in the directory holding the executing assembly.
        /// </summary>
        public static string UpdateLauncher {
            get {
                return Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), StringTable.DecodedString179());
                }
            }

        public static bool NoErrors {
            get {
                return noErrors;
                }
            set {
                noErrors = value;
                }
            }

        /// <summary>
        /// CheckNow, Run and Configure differ only in the argument string they hand to Launch.
        /// </summary>
        public static void CheckNow() {
            Launch(StringTable.DecodedString180());
            }

        public static void Run() {
            Launch(StringTable.DecodedString181());
            }

        public static void Configure(Form form) {
            // Reading Handle creates the form's native window if it has none yet; IntPtr.ToString
            // formats it as a decimal number appended to the argument.
            Launch(StringTable.DecodedString182() + form.Handle.ToString());
            }

        /// <summary>
        /// Result is -1, 0, 1 or 2: a missing value becomes an empty string and gives -1. Otherwise
        /// the lowercased value, after the regex replacement, is compared with two strings, giving
        /// 0 or 2. Anything else gives 1, so a present but unrecognised value still counts as
        /// option 1.
        /// </summary>
        public static int _CheckInstallUpdaterOption() {
            int option = -1;
            // Passing true reads both registry views, unlike ReadUpdaterString, which reads only
            // the process's own view.
            string value = (ReadRegistryValue(StringTable.DecodedString183() + Path.Combine(StringTable.DecodedString184(), StringTable.DecodedString1()), StringTable.DecodedString185(), true) ?? string.Empty).ToString().ToLower();
            if (!string.IsNullOrEmpty(value)) {
                Regex regex = new Regex(StringTable.DecodedString186());
                value = regex.Replace(value, StringTable.DecodedString108());
                if (value == StringTable.DecodedString187())
                    option = 0;
                else if (value == StringTable.DecodedString188())
                    option = 2;
                else
                    option = 1;
                }
            return option;
            }

        /// <summary>
        /// Null when the installer registry has no root name or an empty one; callers treat null as
        /// "no key".
        /// </summary>
        public static string _CalvirexRootKeyString() {
            string keyPath = null;
            string root = ReadUpdaterString(StringTable.DecodedString189());
            if (!string.IsNullOrEmpty(root))
                keyPath = Path.Combine(StringTable.DecodedString190(), root);
            return keyPath;
            }

        /// <summary>
        /// Same path as the root key, one level deeper; WriteUpdaterOption and
        /// _CheckCalvirexUpdaterOption both use it.
        /// </summary>
        public static string _CalvirexUpdaterKeyString() {
            string keyPath = null;
            string root = ReadUpdaterString(StringTable.DecodedString189());
            if (!string.IsNullOrEmpty(root))
                keyPath = Path.Combine(Path.Combine(StringTable.DecodedString190(), root), StringTable.DecodedString191());
            return keyPath;
            }

        /// <summary>
        /// Returns -1 unless the root key has a value name containing the add-in's install
        /// directory and the updater key holds an int under the option name. Any exception on the
        /// way also yields -1.
        /// </summary>
        public static int _CheckCalvirexUpdaterOption() {
            int option = -1;
            try {
                string rootKey = _CalvirexRootKeyString();
                if (!string.IsNullOrEmpty(rootKey)) {
                    string[] valueNames;
                    using (RegistryKey root = Registry.CurrentUser.OpenSubKey(rootKey))
                        valueNames = root.GetValueNames();
                    bool found = false;
                    string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                    foreach (string name in valueNames) {
                        // A substring test, so any value name that merely contains the directory
                        // path counts as a match.
                        if (name.Contains(Path.GetDirectoryName(new Uri(codeBase).LocalPath))) {
                            found = true;
                            break;
                            }
                        }
                    if (found) {
                        string updaterKey = _CalvirexUpdaterKeyString();
                        if (!string.IsNullOrEmpty(updaterKey)) {
                            RegistryKey key = null;
                            key = Registry.CurrentUser.OpenSubKey(updaterKey);
                            if (key != null) {
                                object value = key.GetValue(StringTable.DecodedString192());
                                // Only a DWORD value, which the registry returns boxed as int, is
                                // accepted; other kinds leave -1.
                                if (value != null && value is int)
                                    option = (int)value;
                                key.Close();
                                }
                            }
                        }
                    }
                }
            catch {
                }
            return option;
            }

        /// <summary>
        /// Opens the key for writing or creates it, then stores the option as a DWORD. Errors are
        /// logged and rethrown, and Launch catches them.
        /// </summary>
        private static void WriteUpdaterOption(int option) {
            try {
                string keyPath = _CalvirexUpdaterKeyString();
                if (!string.IsNullOrEmpty(keyPath)) {
                    RegistryKey key = null;
                    key = Registry.CurrentUser.OpenSubKey(keyPath, true);
                    if (key == null)
                        key = Registry.CurrentUser.CreateSubKey(keyPath, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    if (key != null) {
                        key.SetValue(StringTable.DecodedString192(), option, RegistryValueKind.DWord);
                        key.Close();
                        }
                    }
                }
            catch (Exception ex) {
                using (MessageCenter.Utils.Log log = new MessageCenter.Utils.Log(StringTable.DecodedString193())) {
                    log.Error(StringTable.DecodedString194(), ex);
                    }
                throw ex;
                }
            }

        /// <summary>
        /// A per-user option wins. The installer option is consulted and copied only when the
        /// per-user one is -1, and -1 itself is never written. The option only goes to the
        /// registry; the launcher receives just the argument. Separate try blocks keep a registry
        /// failure from stopping the launch.
        /// </summary>
        private static void Launch(string arguments) {
            int option = 0;
            try {
                option = _CheckCalvirexUpdaterOption();
                if (option == -1) {
                    option = _CheckInstallUpdaterOption();
                    if (option != -1)
                        WriteUpdaterOption(option);
                    }
                }
            catch {
                }
            try {
                if (File.Exists(UpdateLauncher))
                    Process.Start(UpdateLauncher, arguments);
                }
            catch (Exception) {
                }
            }

        /// <summary>
        /// Returns the value's ToString, or null when neither hive in the process's own view has
        /// it.
        /// </summary>
        internal static string ReadUpdaterString(string valueName) {
            object value = ReadRegistryValue(StringTable.DecodedString183() + Path.Combine(StringTable.DecodedString184(), StringTable.DecodedString1()), valueName, false);
            if (value != null)
                return value.ToString();
            return null;
            }

        private static object ReadRegistryValue(string keyPath, string valueName, bool bothViews) {
            object value = null;
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, and the matching view is
            // read first. For example, a 32-bit process finds a value present only in the 64-bit
            // view only when bothViews is true.
            if (IntPtr.Size == 4) {
                value = ReadRegistry32(keyPath, valueName);
                if (value == null && bothViews)
                    value = ReadRegistry64(keyPath, valueName);
                }
            else if (IntPtr.Size == 8) {
                value = ReadRegistry64(keyPath, valueName);
                if (value == null && bothViews)
                    value = ReadRegistry32(keyPath, valueName);
                }
            return value;
            }

        /// <summary>
        /// The null-conditional call makes a missing key yield null instead of throwing. The
        /// local-machine hive is read only when the current-user hive gave nothing.
        /// </summary>
        private static object ReadRegistry32(string keyPath, string valueName) {
            object value;
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32))
            using (RegistryKey key = baseKey.OpenSubKey(keyPath))
                value = key?.GetValue(valueName);
            if (value == null)
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey key = baseKey.OpenSubKey(keyPath))
                    value = key?.GetValue(valueName);
            return value;
            }

        /// <summary>
        /// Mirror of ReadRegistry32 for the 64-bit view, with the same
        /// current-user-then-local-machine order.
        /// </summary>
        private static object ReadRegistry64(string keyPath, string valueName) {
            object value;
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
            using (RegistryKey key = baseKey.OpenSubKey(keyPath))
                value = key?.GetValue(valueName);
            if (value == null)
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey key = baseKey.OpenSubKey(keyPath))
                    value = key?.GetValue(valueName);
            return value;
            }
        }
}
