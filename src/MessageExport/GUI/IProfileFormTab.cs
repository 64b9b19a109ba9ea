using MessageCenter.Utils;

namespace MessageExport.GUI
{
    /// <summary>
    /// A page of the profile dialog: Prepare fills its lists once, Deploy shows a profile, Apply
    /// writes the page back into it.
    /// </summary>
    public interface IProfileFormTab
    {
        void Deploy(MessageCenter.ExportProfile profile);
        void Prepare();
        void Apply();
    }

    /// <summary>The export format picked on the profile page, so the dialog can show the pages it uses.</summary>
    public delegate void UpdateTabsDelegate(ExportFormat format);

    /// <summary>Whether the profile exports into one archive file, which fixes the output folder.</summary>
    public delegate void ArchiveSpecifiedHandler(bool archiveSpecified);

    /// <summary>Whether the SharePoint page exports to a document library.</summary>
    public delegate void ExportToSharePointHandler(bool enabled);
}
