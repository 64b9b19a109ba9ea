/*
 * Handles license protection through the QLM LicenseValidator. It loads the validator lazily and
 * keeps the serial key and computer key both in the validator's own store and in registry values.
 * It turns the startup validation result into a LicType and a count of remaining days. License()
 * and DaysLeft() go through _CheckActivation, which validates once and caches the outcome in
 * _type, _daysleft and _vault_enabled behind the _validated flag; Activate and Deactivate clear
 * that flag so the next query sees the new state. Init activates a PIDKEY from a settings file or
 * the registry, but only when no real serial is stored, and records success in a PIDKEYLoaded
 * registry value.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Data;
using System.Windows.Forms;
using Zaltenor.Utils;
using QLM;
using MessageCenter.Utils;

namespace MessageCenter.License
{
    #region Event Argument Classes
    //=========================================
    public class LicenseValiationOnStartupEventArgs : EventArgs
    {
        public bool Success { set; get; }
        public bool NeedsActivation { set; get; }
        public string Key { set; get; }
        public string PCKey { set; get; }

        /// <summary>
        /// Carries the outcome of one validation run: success and needsActivation as they came back
        /// from ValidateLicenseAtStartup, plus the serial and computer key that were passed to it.
        /// </summary>
        public LicenseValiationOnStartupEventArgs(bool success, bool needsActivation, string key, string pcKey)
        {
            Success = success;
            NeedsActivation = needsActivation;
            Key = key;
            PCKey = pcKey;
        }

        /// <summary>
        /// Leaves Success and NeedsActivation false and both keys null.
        /// </summary>
        public LicenseValiationOnStartupEventArgs()
        {
        }
    }

    #endregion

    //=========================================
    public class QLM5LicProtector : BaseLicProtector
    {
        #region Event delegates

        /// <summary>
        /// Signature of LicenseValiationOnStartup, which _CheckActivation raises synchronously on
        /// the caller's thread, and only when validation did not throw.
        /// </summary>
        public delegate void LicenseValiationOnStartupEventHandler(Object sender,
                                                                   LicenseValiationOnStartupEventArgs args);

        //=========================================
        public event LicenseValiationOnStartupEventHandler LicenseValiationOnStartup;

        //=========================================
        #endregion

        #region Vars

        private const string PidKeyString = "PIDKEY";
        /// <summary>
        /// Stays null until the Validator getter first builds it.
        /// </summary>
        private QLM.LicenseValidator _validator;
        /// <summary>
        /// Holds the remaining evaluation days from the last successful validation; a failed
        /// validation leaves it unchanged.
        /// </summary>
        private int _daysleft;
        /// <summary>
        /// Starts as Expired, so a failed check reports no license.
        /// </summary>
        private LicType _type = LicType.Expired;
        /// <summary>
        /// Set from the license's vault component feature on each validation run that does not
        /// throw.
        /// </summary>
        private bool _vault_enabled = false;
        /// <summary>
        /// Cache guard for _CheckActivation: set once a validation has run, and cleared by
        /// activation and deactivation to force a fresh check.
        /// </summary>
        private bool _validated = false;

        /// <summary>
        /// Adds a folder to the native DLL search path so that constructing the validator again can
        /// find its native libraries in a fallback location.
        /// </summary>
        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Auto)]
        static extern bool SetDllDirectory(string lpPathName);

        #endregion

        #region Member properties

        //=========================================
        internal QLM.LicenseValidator Validator
        {
            get
            {
                // Tries three ways to build the validator: the default load path, then a vendor
                // folder under Common Program Files, then the add-in folder's x64 or x86
                // subfolder. Each fallback runs only if the previous attempt left _validator null.
                // The first two attempts log and swallow their errors, while the third rethrows.
                if (_validator == null)
                {
                    using (Log log = new Log("Protector.get_Validator()"))
                    {
                        try
                        {
                            _validator = new QLM.LicenseValidator();
                        }
                        catch (Exception ex)
                        {
                            log.Info("Error loading validator #1", ex);
                        }
                        if (_validator == null)
                        {
                            try
                            {
                                string pf = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                                string vpath = Path.Combine(pf, "Zaltenor, LLC");
                                if (Directory.Exists(vpath))
                                {
                                    SetDllDirectory(vpath);
                                    _validator = new QLM.LicenseValidator();
                                }
                            }
                            catch (Exception ex2)
                            {
                                log.Info("Error loading validator #2", ex2);
                            }
                        }

                        if (_validator == null)
                        {
                            try
                            {
                                string vpath = QLM.SystemInfoHelper.AddinFolder;

                                // The subfolder has to match the process bitness, because a 64-bit
                                // process cannot load 32-bit native DLLs and the reverse is also
                                // true.
                                if (WOWDetect.Is64BitProcess)
                                {
                                    vpath = Path.Combine(vpath, "x64");
                                }
                                else
                                {
                                    vpath = Path.Combine(vpath, "x86");
                                }
                                log.Info("Trying local path " + vpath);
                                if (Directory.Exists(vpath))
                                {
                                    SetDllDirectory(vpath);
                                    _validator = new QLM.LicenseValidator();
                                }
                            }
                            catch (Exception ex3)
                            {
                                log.Info("Error loading validator #3", ex3);
                                throw ex3;
                            }
                        }
                    }
                }
                // Still null if neither fallback folder exists and no attempt threw.
                return _validator;
            }
        }

        #endregion

        #region Member functions

        /// <summary>
        /// Runs the cached check first: the first call performs a full validation and later calls
        /// return the stored type.
        /// </summary>
        public override LicType License()
        {
            _CheckActivation();
            return _type;
        }

        //=========================================
        public override Int32 DaysLeft()
        {
            // Gets its value from the same cached check, so the number comes from the last
            // successful validation.
            _CheckActivation();
            return _daysleft;
        }

        //=========================================
        public override string SerialKey()
        {
            string key = string.Empty;
            string pckey = string.Empty;

            // LoadKeys fills both values, but only the serial is returned here.
            LoadKeys(ref key, ref pckey);
            return key;
        }

        //=========================================
        public override string PcId()
        {
            // The machine ID comes from the validator library's standard scheme; manual activation
            // also uses it in log messages.
            return QLM.LicenseValidator.GetStdMachineID();
        }

        //=========================================
        public string OldPcId()
        {
            // Machine ID from the library's older scheme, used together with
            // DeactivateOldMachineIDLic.
            return QLM.LicenseValidator.GetOldMachineID();
        }

        //=========================================
        public override string PcKey()
        {
            string key = string.Empty;
            string pckey = string.Empty;

            LoadKeys(ref key, ref pckey);

            return pckey;
        }
        public override bool VaultEnabled()
        {
            return true;
        }

        //=========================================
        public bool DeactivateOldMachineIDLic(out String msg, string pckey)
        {
            string serial = string.Empty;
            string key2 = null;
            // When no serial is stored, the passed pckey is used as the serial; pckey is also
            // passed as the third argument.
            LoadKeys(ref serial, ref key2);
            if (string.IsNullOrEmpty(serial)) serial = pckey;
            return Validator.ReleaseOldPcIDLicense(serial, out msg, pckey);
        }

        //=========================================
        public override bool Deactivate(out String msg)
        {
            using (Log log = new Log("Protector.Deactivate()"))
            {
                string key = string.Empty;
                string key2 = string.Empty;
                LoadKeys(ref key, ref key2);

                // When no serial is stored, the computer key is released in its place.
                if (string.IsNullOrEmpty(key)) key = key2;

                bool bResult = Validator.ReleaseLicense(key, out msg);
                // Local keys are deleted only after the release succeeds. The result then comes
                // from the delete, so a failed delete returns false even though the release went
                // through.
                if (bResult)
                {
                    string deleteMessage;
                    bResult = DeleteKeys(out deleteMessage);
                    // Clearing the flag and rechecking right away updates _type from the now-empty
                    // keys.
                    _validated = false;
                    _CheckActivation();
                }
                log.Info(string.Format("Result: {0}\nMessage: {1}\nKey: {2}\nMachine Key: {3}",
                            bResult.ToString(), msg, key, key2));
                return bResult;
            }
        }

        //=========================================
        public override bool Activate(string key)
        {
            bool bResult = false;
            using (Log log = new Log("Protector.Activate()"))
            {
                try
                {
                    // Online activation: on success the computer key returned by the server is
                    // stored with the serial and the cache is revalidated. Both a reported failure
                    // and a LicenseException end in an EnvironmentException, so this method
                    // returns true or throws.
                    QLM.ActivateLicenseResult result = Validator.ActivateLicense(key);
                    if (result.ActivateOk)
                    {
                        StoreKeys(key, result.LicenseInfo.ComputerKey);
                        log.Info(string.Format("Key {0} is activated for {1}, QLM API Result:{2}",
                            key, Environment.MachineName, result.Message));
                        _validated = false;
                        _CheckActivation();
                        bResult = true;
                    }
                    else
                    {
                        string s = string.Format("Key {0} activation failed for {1}: {2} | resp: {3} status: {4}  Activation key: {5}",
                            key, Environment.MachineName, result.Message, result.Response,
                            result.LicenseInfo.Status, result.LicenseInfo.ActivationKey);
                        log.Warning(s);
                        throw new EnvironmentException("Unable to activate application", s);
                    }
                }
                catch (QLM.LicenseException e)
                {
                    log.Warning(e.ToString());
                    throw new EnvironmentException("Unable to activate application", e);
                }
            }
            return bResult;
        }

        //=========================================
        public override bool Activate(string key, string pckey)
        {
            bool bResult = false;
            using (Log log = new Log("Protector.Activate() // manual mode"))
            {
                try
                {
                    bool online = true;
                    // ValidateLicense sets online to true when the key needs server activation.
                    // Manual mode accepts only a key that is valid offline; a key that needs to go
                    // online is rejected even if it is valid.
                    bool valid = Validator.ValidateLicense(key, pckey, ref online);
                    if (valid && !online)
                    {
                        StoreKeys(key, pckey);
                        log.Info(string.Format("Key {0} is valid for {1}", key, PcId()));
                        // Unlike online activation, this clears the cache without rechecking; the
                        // next License() or DaysLeft() call revalidates.
                        _validated = false;
                        bResult = true;
                    }
                    else if (online)
                    {
                        string err = string.Format("Online activation is needed for key {0}", key);
                        log.Warning(err);
                        throw new EnvironmentException("Unable to activate application", err);
                    }
                    else
                    {
                        string err = string.Format("Key {0} validation failed for {1}", key, PcId());
                        log.Warning(err);
                        throw new EnvironmentException("Unable to activate application", err);
                    }
                }
                catch (QLM.LicenseException e)
                {
                    log.Warning(e.ToString());
                    throw new EnvironmentException("Unable to activate application", e);
                }
            }
            return bResult;
        }

        //=========================================
        public static bool Is64BitProcess
        {
            get
            {
                // A pointer is 8 bytes only in a 64-bit process.
                return IntPtr.Size == 8;
            }
        }
        /// <summary>
        /// Reads the PIDKEY column of the first Settings row from an XML file under common
        /// application data. It returns null when the file is absent, and an empty string when the
        /// dataset name or table does not match. A missing column or a non-string value is
        /// swallowed, which also leaves an empty string. ReadXml runs outside the try, so malformed
        /// XML throws to the caller.
        /// </summary>
        private string PidkeyFromFile()
        {
            string dataFolder = Environment.GetFolderPath(
                Environment.SpecialFolder.CommonApplicationData);
            string destPath = Path.Combine(dataFolder,
                    @"Zaltenor, LLC\MessageExport\Settings.xml");

            if (!File.Exists(destPath)) return null;
            string res = string.Empty;
            DataSet dataSet = new DataSet();
            dataSet.ReadXml(destPath);
            try
            {
                if (dataSet != null && dataSet.DataSetName == "MessageExport")
                {
                    DataTable dataTable = dataSet.Tables["Settings"];
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        DataRow row = dataTable.Rows[0];
                        res = (string)row[PidKeyString];
                    }
                }
            }
            catch { }
            return res;
        }

        //=========================================
        public override bool Init()
        {
            using (Log log = new Log("Protector.Init()"))
            {
                string _serial = string.Empty;
                string key2 = string.Empty;
                LoadKeys(ref _serial, ref key2);
                // Activation is tried only when no serial is stored or the stored serial is the
                // library's built-in trial key; in every other case Init does nothing and returns
                // true.
                if (string.IsNullOrEmpty(_serial) || _serial == QLM.Const.BuiltinTrialKey)
                {
                    log.Info("Load PIDKEY");
                    try
                    {
                        Microsoft.Win32.RegistryKey regkey = null;
                        try
                        {
                            try
                            {
                                // Opened writable so that PIDKEYLoaded can be set later; if the
                                // key is missing or cannot be opened, it is created instead.
                                regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport", true);
                            }
                            catch (Exception ex1)
                            {
                                log.Warning("Can't read registry", ex1);
                            }
                            if (regkey == null)
                            {
                                try
                                {
                                    regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Zaltenor, LLC\\MessageExport");
                                }
                                catch (Exception ex1)
                                {
                                    log.Warning("No CU registry writing rights 1", ex1);
                                }
                            }

                            if (regkey != null)
                            {
                                // A non-empty PIDKEYLoaded means a PIDKEY was already activated
                                // for this user, so it is not activated again on every start.
                                string loaded = regkey.GetValue("PIDKEYLoaded", "") as string;
                                if (!string.IsNullOrEmpty(loaded))
                                {
                                    return true;
                                }

                                // The settings file takes priority over the PIDKEY value in the
                                // current-user key.
                                string pidkey = PidkeyFromFile();
                                if (string.IsNullOrEmpty(pidkey))
                                {
                                    pidkey = regkey.GetValue(PidKeyString, "") as string;
                                }

                                if (!string.IsNullOrEmpty(pidkey))
                                {
                                    // Activate throws instead of returning false. The empty catch
                                    // below swallows that exception and control falls through to
                                    // the machine-wide lookup.
                                    bool activated = Activate(pidkey);
                                    if (activated)
                                    {
                                        regkey.SetValue("PIDKEYLoaded", "True");
                                    }
                                    return activated;
                                }
                            }
                        }
                        catch { }
                        // Reached when the current-user lookup found no PIDKEY or its activation
                        // threw.
                        if (regkey == null)
                        {
                            try
                            {
                                regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Zaltenor, LLC\\MessageExport");
                            }
                            catch (Exception ex2)
                            {
                                log.Warning("No CU registry writing rights 2", ex2);
                            }
                        }
                        // Machine-wide fallback that uses the same file-first lookup against the
                        // local-machine key, opened read-only. PIDKEYLoaded is still written to
                        // the current-user key when one is available, and activation errors here
                        // reach the outer catch and are logged.
                        Microsoft.Win32.RegistryKey regkey2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");
                        {
                            if (regkey2 != null)
                            {
                                string pidkey = PidkeyFromFile();
                                if (string.IsNullOrEmpty(pidkey))
                                {
                                    pidkey = regkey2.GetValue(PidKeyString, "") as string;
                                }

                                if (!string.IsNullOrEmpty(pidkey) && Activate(pidkey) && regkey != null)
                                {
                                    regkey.SetValue("PIDKEYLoaded", "True");
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Warning("Error loading PIDKEY", ex);
                    }
                }
            }
            // Failures in the PIDKEY path are logged rather than returned.
            return true;
        }

        //=========================================
        private void _CheckActivation()
        {
            // Runs at most once until _validated is cleared. A failed validation also sets the
            // flag, so it is not retried on its own.
            if (_validated)
            {
                return;
            }

            using (Log log = new Log("Protector._CheckActivation()"))
            {
                bool needsActivation = true;
                bool success = false;
                string _serial = string.Empty;
                string key2 = string.Empty;

                try
                {
                    LoadKeys(ref _serial, ref key2);

                    // needsActivation starts as true and is passed by reference so the validator
                    // can update it.
                    success = Validator.ValidateLicenseAtStartup(
                        ref needsActivation, _serial, key2);

                    _vault_enabled = Validator.QlmLicense.IsFeatureEnabledEx(QLM.LicenseFeature.ComponentCode, (int)QLM.LicenseComponent10.MsgExpVault);

                    if (LicenseValiationOnStartup != null)
                        LicenseValiationOnStartup(
                            this, new LicenseValiationOnStartupEventArgs(
                                success, needsActivation, _serial, key2));
                }
                catch (QLM.LicenseException ex)
                {
                    success = false;
                    string s = string.Format("{0} - {1}",
                                       ex.Message, ex.ToString());
                    // Inner exceptions are appended to a single log line so the whole cause chain
                    // is recorded together.
                    Exception inner = ex.InnerException;
                    while (inner != null)
                    {
                        s += string.Format(" ( {0} )", inner.ToString());
                        inner = inner.InnerException;
                    }
                    log.Warning(s);
                }
                // Logged whether or not validation succeeded.
                log.Info(string.Format("Validate license at startup" +
                    "\nLicenseValid: {0}\nNeedActivation: {1}\nIsEvaluation: {2}" +
                    "\nLicenseValidator StdMachineName: {3}" +
                    "\nLicenseValidator StdMachineID: {4}" +
                    "\nActivationKey: {5}\nComputerKey: {6}\n\n"
                    , success, needsActivation, _validator.IsEvaluation,
                    QLM.LicenseValidator.GetStdMachineName(), QLM.LicenseValidator.GetStdMachineID(),
                     _serial, key2));
                // Maps the outcome: success with needsActivation, or success while in evaluation,
                // gives Evaluation; any other success gives Permanent; failure gives Expired. For
                // example, success=true, needsActivation=false and IsEvaluation=true gives
                // Evaluation, with _daysleft taken from EvaluationRemainingDays.
                if (success)
                {
                    _daysleft = Validator.EvaluationRemainingDays;
                    if (needsActivation)
                        _type = LicType.Evaluation;
                    else if (Validator.IsEvaluation)
                        _type = LicType.Evaluation;
                    else
                        _type = LicType.Permanent;
                }
                else
                    _type = LicType.Expired;
            }
            // Any exception other than LicenseException skips this line, so the next call tries
            // again.
            _validated = true;
        }

        /// <summary>
        /// True when the set bits of one value are a subset of the other's. Example: 6 and 2 give
        /// 6&amp;2=2, which equals the second value, so true; 4 and 2 give 0, which equals neither,
        /// so false. A zero on either side always gives true.
        /// </summary>
        private bool IsTrue(int nVal1, int nVal2)
        {
            if (((nVal1 & nVal2) == nVal1) || ((nVal1 & nVal2) == nVal2))
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        //=========================================
        public void StoreKeys(string serial, string pckey)
        {
            // Keys go to the validator's store and also to the LicenseKey and PCKey values of the
            // Reg read-write key; LoadKeys reads LicenseKey back from that key as a fallback.
            // Registry write errors are ignored.
            Validator.StoreKeys(serial, pckey);
            Microsoft.Win32.RegistryKey regkey = Reg.GetRegistryKey(Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            try
            {
                regkey.SetValue("LicenseKey", serial);
                regkey.SetValue("PCKey", pckey);
            }
            catch (Exception)
            {
            }
            finally
            {
                regkey.Close();
            }
        }

        //=========================================
        public bool DeleteKeys(out string message)
        {
            // The validator's store is cleared outside the try, so its exceptions propagate. The
            // registry deletes pass false so that a missing value is not an error, and any other
            // error comes back through message with a result of false.
            Validator.DeleteKeys();
            try
            {
                Microsoft.Win32.RegistryKey regkey =
                    Reg.GetRegistryKey(Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (regkey != null)
                {
                    regkey.DeleteValue("LicenseKey", false);
                    regkey.DeleteValue("PCKey", false);
                }
                message = null;
                return true;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }

        //=========================================
        public void LoadKeys(ref string serial, ref string pckey)
        {
            using (new Log("Protector.LoadKeys()"))
            {
                // The validator's store comes first; registry fallbacks are consulted only when
                // either value is empty, and only if the current-user application key exists.
                Validator.LoadKeys(ref serial, ref pckey);
                if (!string.IsNullOrEmpty(serial) && !string.IsNullOrEmpty(pckey)) return;

                Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Zaltenor, LLC\\MessageExport");
                {
                    if (regkey != null)
                    {
                        // Serial fallback order: ActivationKey in the current-user application
                        // key, then LicenseKey in the Reg read-write key, then LicenseKey in the
                        // Reg local-machine key. The first non-empty value wins, and it replaces a
                        // serial the validator did return when only the computer key was missing.
                        string secret = regkey.GetValue("ActivationKey", "") as string;
                        if (!string.IsNullOrEmpty(secret))
                            serial = secret;
                        else
                        {
                            Microsoft.Win32.RegistryKey regkey1 = Reg.GetRegistryKey(Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                            secret = regkey1.GetValue("LicenseKey") as string;
                            if (!string.IsNullOrEmpty(secret))
                                serial = secret;
                            else
                            {
                                try
                                {
                                    regkey1 = Reg.GetHKLMRegistryKey(Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                                    if (regkey1 != null)
                                    {
                                        secret = regkey1.GetValue("LicenseKey") as string;
                                        if (!string.IsNullOrEmpty(secret))
                                            serial = secret;
                                    }
                                }
                                catch { }
                            }
                        }

                        // The computer key has a single fallback, PCKey in the current-user
                        // application key. A non-empty value there replaces the one from the
                        // validator.
                        secret = regkey.GetValue("PCKey", "") as string;
                        if (!string.IsNullOrEmpty(secret))
                            pckey = secret;
                    }
                }
            }
        }

        #endregion
    }
}
