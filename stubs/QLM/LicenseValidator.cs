// Stand-in for the QLM licence library and its licence server. It always refuses: no key is ever
// valid, activation fails and release is refused. The keys it is given are kept and returned.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace QLM
{
    /// <summary>
    /// Machine IDs are the first 16 hex digits of an MD5 of the machine name, joined for the
    /// standard ID with processor count and OS version by '|'. Stored keys live only in the
    /// validator instance's fields, so a new instance loads nulls.
    /// </summary>
    public enum LicenseFeature { ComponentCode }

    public enum LicenseComponent10 { MsgExpVault = 1 }

    public static class Const
    {
        public const string BuiltinTrialKey = "BUILTIN-TRIAL";
    }

    public static class SystemInfoHelper
    {
        public static string AddinFolder
        {
            get { return Path.GetDirectoryName(typeof(SystemInfoHelper).Assembly.Location); }
        }
    }

    public class LicenseException : Exception
    {
        public LicenseException(string message) : base(message) { }
    }

    public class QlmLicense
    {
        public bool IsFeatureEnabledEx(LicenseFeature feature, int component)
        {
            return false;
        }
    }

    public class LicenseInfo
    {
        public string ActivationKey { get; set; }
        public string ComputerKey { get; set; }
        public object Status { get; set; }
    }

    public class ActivateLicenseResult
    {
        public bool ActivateOk { get; set; }
        public LicenseInfo LicenseInfo { get; set; }
        public string Message { get; set; }
        public string Response { get; set; }
    }

    public class LicenseValidator
    {
        const string Refused = "The licence server refused the key.";
        string _key, _computerKey;

        public QlmLicense QlmLicense { get; } = new QlmLicense();
        public bool IsEvaluation { get { return false; } }
        public int EvaluationRemainingDays { get { return 0; } }

        public static string GetStdMachineName()
        {
            return Environment.MachineName;
        }

        public static string GetStdMachineID()
        {
            return Hash(Environment.MachineName + "|" + Environment.ProcessorCount + "|" + Environment.OSVersion);
        }

        public static string GetOldMachineID()
        {
            return Hash(Environment.MachineName);
        }

        static string Hash(string text)
        {
            using (MD5 md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").Substring(0, 16);
        }

        public bool ValidateLicenseAtStartup(ref bool needsActivation, string key, string computerKey)
        {
            needsActivation = true;
            return false;
        }

        public bool ValidateLicense(string key, string computerKey, ref bool online)
        {
            online = false;
            return false;
        }

        public ActivateLicenseResult ActivateLicense(string key)
        {
            return new ActivateLicenseResult
            {
                ActivateOk = false,
                Message = Refused,
                Response = "<result>refused</result>",
                LicenseInfo = new LicenseInfo { ActivationKey = key, ComputerKey = null, Status = "Invalid" }
            };
        }

        public bool ReleaseLicense(string key, out string message)
        {
            message = Refused;
            return false;
        }

        public bool ReleaseOldPcIDLicense(string key, out string message, string computerKey)
        {
            message = Refused;
            return false;
        }

        public void StoreKeys(string key, string computerKey)
        {
            _key = key;
            _computerKey = computerKey;
        }

        public void LoadKeys(ref string key, ref string computerKey)
        {
            key = _key;
            computerKey = _computerKey;
        }

        public void DeleteKeys()
        {
            _key = _computerKey = null;
        }
    }
}
