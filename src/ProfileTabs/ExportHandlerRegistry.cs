using MessageExport.GUI;

namespace ProfileTabs
{
    /// <summary>Lets the placed pages hear the SharePoint page's export checkbox.</summary>
    internal static class ExportHandlerRegistry
    {
        public static void AddSharePointStateHandler(ExportToSharePointHandler handler)
        {
            ProfileForm_SharePoint.EventSharePointEnabled += handler;
        }
    }
}
