/*
 * Defines the three license states and an abstract protector contract: an implementation reports
 * the state, days left, serial and PC keys and a vault flag, activates with a key (optionally with
 * a PC key) and deactivates with a message.
 */
namespace MessageCenter.License
{
    public enum LicType
    {
        Evaluation,
        Permanent,
        Expired
    }

    public abstract class BaseLicProtector
    {
        public abstract bool Init();
        public abstract LicType License();
        public abstract int DaysLeft();
        public abstract string SerialKey();
        public abstract string PcId();
        public abstract string PcKey();
        public abstract bool VaultEnabled();
        public abstract bool Activate(string key);
        public abstract bool Activate(string key, string pckey);
        public abstract bool Deactivate(out string msg);
    }
}
