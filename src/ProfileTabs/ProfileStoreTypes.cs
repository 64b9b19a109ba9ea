namespace ProfileTabs
{
    public delegate void ProfileHandler(MessageCenter.ExportProfile profile);

    /// <summary>The built-in default profiles, the same as Properties.Resources.profiles.</summary>
    internal static class DefaultProfiles
    {
        public static string GetXml()
        {
            return MessageExport.Properties.Resources.profiles;
        }
    }
}
