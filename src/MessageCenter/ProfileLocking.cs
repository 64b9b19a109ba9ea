using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace MessageCenter
{
    /// <summary>
    /// The lock of the profile list. A locked list is saved only encrypted (profiles.dat), and
    /// unlocking takes the password it was locked with. The state and a hash of the password are
    /// kept in the profiles file's &lt;preferences&gt;.
    /// </summary>
    public class ProfileLocking
    {
        bool _locked;
        string _hash = "";

        public bool isLocked
        {
            get { return _locked; }
        }

        static string Hash(string password)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? "")));
        }

        public void Lock(string password)
        {
            _hash = Hash(password);
            _locked = true;
        }

        /// <summary>Unlocks when the password is the one the list was locked with.</summary>
        public bool Unlock(string password)
        {
            if (!CheckPassword(password))
                return false;
            _locked = false;
            _hash = "";
            return true;
        }

        public bool CheckPassword(string password)
        {
            return Hash(password) == _hash;
        }

        /// <summary>
        /// Called before loading a profile file that is already encrypted: such a file is a locked
        /// list, whatever the preferences that follow say. Returns true when that changed the
        /// state, so the caller saves again.
        /// </summary>
        public bool CompatibilityLoad()
        {
            bool changed = !_locked;
            _locked = true;
            return changed;
        }

        public void Load(XmlNode node)
        {
            XmlNode locked = node["locked"];
            XmlNode hash = node["hash"];
            if (locked != null)
                _locked = XmlConvert.ToBoolean(locked.InnerText.Trim());
            _hash = hash == null ? "" : hash.InnerText;
        }

        public void Save(XmlTextWriter x)
        {
            x.WriteElementString("locked", XmlConvert.ToString(_locked));
            x.WriteElementString("hash", _hash);
        }
    }
}
