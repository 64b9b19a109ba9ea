using System.ComponentModel;

namespace MessageCenter.Utils
{
    // Each value is declared once with its [Description]; the other names the files use are
    // aliases of it. EnumHelper lists each value once, by its first name.

    public enum ExportFormat
    {
        [Description("Text")] Text,
        [Description("HTML")] HTML,
        [Description("RTF")] RTF,
        [Description("XML")] XML,
        [Description("XPS")] XPS,
        [Description("Calendar")] Calendar,
        PROFILEEVSF2SYSTEM = Calendar,
    }

    public enum ExportTarget
    {
        /// <summary>The profile's predefined Outlook folders; scheduling runs this target.</summary>
        [Description("Mailbox folders")] Mailbox,
        pst = Mailbox,
        /// <summary>Incoming mail, exported by IncomingMessageManager.</summary>
        [Description("Incoming mail")] File,
    }

    public enum ExportAttachmentsMode
    {
        [Description("No attachments")] NoAttachments,
        [Description("Save original MSG files")] SaveOrigMSGFiles,
        [Description("Save original and exported files")] SaveOrigAndExportedFiles,
    }

    public enum ActionForExistedFiles
    {
        [Description("Overwrite")] Overwrite,
        [Description("Rename (add an index)")] Rename,
        [Description("Skip")] Skip,
    }

    /// <summary>The folder is either chosen at export time (first group) or typed in the profile.</summary>
    public enum OutputFolderSelect
    {
        [Description("Ask for the folder")] OriginalFolder,
        UserInputAtStart = OriginalFolder,
        Profile = OriginalFolder,
        DefaultOutputFolder = OriginalFolder,
        SpecificFolder = OriginalFolder,
        [Description("Predefined folder")] Specified,
        Predefined = Specified,
        PredefinedFolder = Specified,
    }

    public enum GenerateFolderTreeSelect
    {
        /// <summary>Flat: every file goes into the output folder.</summary>
        [Description("Do not generate folder tree")] Recreate,
        DoNotGenerate = Recreate,
        /// <summary>Subfolders after the item's Outlook folder path.</summary>
        [Description("Folder tree from Outlook folders")] NoSubfolder,
        UseOutlookFolders = NoSubfolder,
        /// <summary>Subfolders from the output folder's naming schema.</summary>
        [Description("Folder tree from message attributes")] Bind,
        UseMessageAttributes = Bind,
    }

    public enum CompressZipMethod
    {
        [Description("Do not compress")] None,
        NotCompress = None,
        /// <summary>A zip per item.</summary>
        [Description("Compress each item")] Compressed,
        EachItemSeparatelyCompress = Compressed,
        /// <summary>All items into the profile's archive file.</summary>
        [Description("Compress all items into one archive")] AsArchive,
        MergeItemsCompress = AsArchive,
        ZipEmailsAndAttachments = AsArchive,
        ZipAndDelete = AsArchive,
    }

    /// <summary>Each value is its zip level (0..9).</summary>
    public enum ZipCompressLevel
    {
        [Description("None")] None = 0,
        [Description("Fastest")] Fastest = 1,
        [Description("Normal")] Normal = 5,
        [Description("Best")] Best = 9,
    }

    public enum ExportNameSelect
    {
        [Description("Advanced naming schema")] advanced,
        ADVANCED = advanced,
        [Description("Naming schema wizard")] WizardAdvanced,
        WIZARD = WizardAdvanced,
    }

    public enum ExportNameEmptySelection
    {
        /// <summary>Ask for a name.</summary>
        [Description("Ask for a name")] index,
        ASK_NAME = index,
        /// <summary>The predefined name with an index.</summary>
        [Description("Predefined name with an index")] clear,
        USE_INDEX = clear,
    }

    public class CancelExportException : System.Exception
    {
        public CancelExportException() { }

        public CancelExportException(string message) : base(message) { }
    }

    /// <summary>Base of the profile lists that read and write XML.</summary>
    public class XmlStreamer
    {
    }
}
