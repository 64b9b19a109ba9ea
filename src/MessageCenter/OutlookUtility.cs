using Microsoft.Office.Interop.Outlook;

namespace MessageCenter
{
    public static class OutlookUtility
    {
        /// <summary>The value of the item's text user property, or null when it has none.</summary>
        public static string GetUserProperty(MailItem item, string name)
        {
            UserProperty property = item.UserProperties.Find(name);
            return property == null ? null : property.Value as string;
        }

        /// <summary>Sets the item's text user property, adding it when missing; the caller saves the item.</summary>
        public static void SetUserProperty(MailItem item, string name, string value)
        {
            UserProperty property = item.UserProperties.Find(name) ?? item.UserProperties.Add(name, OlUserPropertyType.olText);
            property.Value = value;
        }
    }
}
