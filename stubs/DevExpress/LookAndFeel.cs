// Stands in for the DevExpress WinForms library (DevExpress.LookAndFeel, DevExpress.Skins): skins
// are not drawn, so these only keep what they are told.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }

        public bool UseDefaultLookAndFeel { get; set; }
    }

    public class DefaultLookAndFeel : Component
    {
        readonly UserLookAndFeel _lookAndFeel = new UserLookAndFeel();

        public DefaultLookAndFeel(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        public UserLookAndFeel LookAndFeel { get { return _lookAndFeel; } }
    }

    public static class LookAndFeelHelper
    {
        public static void ForceDefaultLookAndFeelChanged() { }
    }
}

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        public static void EnableFormSkins() { }

        public static void EnableFormSkinsIfNotVista() { }
    }
}
