/*
 * Holds the settings of an export profile as plain objects and keeps them in XML. Save writes each
 * setting as a child element, with the output folder, compression and naming settings nested under
 * their own group elements. Load reads the same names back and keeps the constructor defaults for
 * any element that is absent. Clone builds a deep copy by passing the profile through Save and
 * then Load, so a setting must appear in both, with the same element name, or copies and reloaded
 * profiles lose it. WriteElement turns values into invariant XML text, and the matching Read
 * helpers parse that text back. ExportProfileHelper supplies the default naming fields and small
 * checks on formats and names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using MessageCenter.Utils;

namespace MessageCenter
{
    /// <summary>An Outlook folder picked for a profile: its path (e.g. \\Mailbox\Inbox) and entry id.</summary>
    public class FolderItem
    {
        public FolderItem() { }

        /// <summary>
        /// Load builds each folder with this constructor and passes an empty string for a missing
        /// attribute, never null.
        /// </summary>
        public FolderItem(string name, string entryID)
        {
            Name = name;
            EntryID = entryID;
        }

        public string Name { get; set; }

        public string EntryID { get; set; }

        public override string ToString()
        {
            // Only the path shows when the item is turned into text; the entry id stays out of it.
            return Name;
        }
    }

    /// <summary>
    /// The export history: the export writes Key as a user property on each exported item, so an
    /// item whose property holds the current key is already exported. Clear starts a new history.
    /// </summary>
    public class ExportHistoryList
    {
        /// <summary>
        /// Every new history starts with its own key, so a freshly made profile counts every item
        /// as not yet exported.
        /// </summary>
        public ExportHistoryList()
        {
            Clear();
        }

        public string Key { get; set; }

        public void Clear()
        {
            // The N format gives 32 hex digits without hyphens. Items carrying the previous key no
            // longer match, so after Clear all of them count as not exported again.
            Key = Guid.NewGuid().ToString("N");
        }
    }

    public class OutputFolderSettings
    {
        public OutputFolderSettings()
        {
            // By default, output goes to the original folder with no folder tree. Of the three
            // default fields, only the sender name is active in the folder schema.
            OutputFolderSelected = OutputFolderSelect.OriginalFolder;
            GenerateFolderTree = GenerateFolderTreeSelect.DoNotGenerate;
            PredefinedFolder = "";
            WizardNamingSchema = new WizardNamingSchema(ExportProfileHelper.DefaultFields());
            WizardNamingSchema.ActiveFields = new List<NSField> { new FromNameNSField() };
        }

        public OutputFolderSelect OutputFolderSelected { get; set; }
        public GenerateFolderTreeSelect GenerateFolderTree { get; set; }
        public string PredefinedFolder { get; set; }
        /// <summary>
        /// The schema object is created once in the constructor and never replaced; Load fills this
        /// same instance.
        /// </summary>
        public WizardNamingSchema WizardNamingSchema { get; private set; }
    }

    public class CompressOutputSettings
    {
        public CompressOutputSettings()
        {
            CompressMethod = CompressZipMethod.None;
            Level = ZipCompressLevel.Normal;
            // Empty strings rather than null, so a round trip through Save and Load gives back
            // exactly these values.
            Password = "";
            PredefinedFileName = "";
        }

        public CompressZipMethod CompressMethod { get; set; }
        public ZipCompressLevel Level { get; set; }
        public bool IsProtected { get; set; }
        public string Password { get; set; }
        /// <summary>The archive file when all items go into one archive.</summary>
        public string PredefinedFileName { get; set; }
        public bool AskForOverwrite { get; set; }
        public bool OverwriteExistedFiles { get; set; }
    }

    public class ExportNameSettings
    {
        public ExportNameSettings()
        {
            // Names default to the advanced wizard with the subject as its only active field, and
            // an empty name falls back to an index.
            ExportNameSelection = ExportNameSelect.WizardAdvanced;
            ExportNameEmptySelection = ExportNameEmptySelection.USE_INDEX;
            ForEmptyDefinedIndex = "Message";
            WizardAdvancedNamingSchema = new WizardNamingSchema(ExportProfileHelper.DefaultFields());
            WizardAdvancedNamingSchema.ActiveFields = new List<NSField> { new SubjectNSField() };
            AdvancedNamingSchema = new AdvancedNamingSchema(ExportProfileHelper.DefaultFields());
            AdvancedNamingSchema.Expression = "%Subject%";
        }

        public ExportNameSelect ExportNameSelection { get; set; }
        public ExportNameEmptySelection ExportNameEmptySelection { get; set; }
        /// <summary>The predefined name used (with an index) when a name comes out empty.</summary>
        public string ForEmptyDefinedIndex { get; set; }
        public bool ShortenFileNameAutomatically { get; set; }
        public WizardNamingSchema WizardAdvancedNamingSchema { get; private set; }
        public AdvancedNamingSchema AdvancedNamingSchema { get; private set; }
    }

    /// <summary>
    /// An export profile. Save writes it as child elements of the &lt;profile&gt; element the
    /// caller opened; Load reads them back, leaving the defaults for elements that are missing.
    /// </summary>
    public class ExportProfile : ICloneable
    {
        /// <summary>
        /// The constructor sets every default that Load keeps for absent elements.
        /// PredefinedFolders is the one list left null, and Save writes no element for it until it
        /// is set.
        /// </summary>
        public ExportProfile()
        {
            Name = "";
            OrderNo = -1;
            ExportFormat = ExportFormat.Text;
            ExportTarget = ExportTarget.Mailbox;
            ExportAttachments = ExportAttachmentsMode.NoAttachments;
            ActionForExistingFiles = ActionForExistedFiles.Rename;
            OutputFolder = new OutputFolderSettings();
            CompressOutput = new CompressOutputSettings();
            ExportName = new ExportNameSettings();
            ExportHistory = new ExportHistoryList();
            FormatProperties = new Dictionary<string, string>();
            OnAfterExportAllShellCommand = "";
            OnAfterExportEachShellCommand = "";
            ManuallySelectAttachmentsAlwaysSelected = "";
            ManuallySelectAttachmentsNeverSelected = "";
            SharePointURL = "";
            SharePointLogin = "";
            SharePointPassword = "";
            // The first run time is the moment of construction. A profile filled by Load or made
            // by Clone takes the stored time instead. The last run starts at DateTime.MinValue.
            SchedulerFirstExe = DateTime.Now;
            SchedulerLastExe = DateTime.MinValue;
        }

        public string Name { get; set; }
        public int OrderNo { get; set; }
        public bool IsForQuickExport { get; set; }
        public ExportFormat ExportFormat { get; set; }
        public ExportTarget ExportTarget { get; set; }
        public ExportAttachmentsMode ExportAttachments { get; set; }
        public ActionForExistedFiles ActionForExistingFiles { get; set; }
        public bool DisplayDialogBeforeExport { get; set; }
        public bool IncludeMailHeader { get; set; }
        public bool IncludeBreadcrumbs { get; set; }
        public bool RemoveLinks { get; set; }
        public bool MarkExported { get; set; }
        public bool TurnOnHistory { get; set; }
        public bool KeepExportedMsgAttributes { get; set; }

        public OutputFolderSettings OutputFolder { get; private set; }
        public CompressOutputSettings CompressOutput { get; private set; }
        public ExportNameSettings ExportName { get; private set; }
        public ExportHistoryList ExportHistory { get; private set; }
        /// <summary>Options of the export format, by name.</summary>
        public Dictionary<string, string> FormatProperties { get; private set; }
        /// <summary>The Outlook folders the Mailbox target exports.</summary>
        public List<FolderItem> PredefinedFolders { get; set; }

        public bool ManuallySelectAttachments { get; set; }
        public bool ManuallySelectAttachmentsAllByDefault { get; set; }
        public string ManuallySelectAttachmentsAlwaysSelected { get; set; }
        public string ManuallySelectAttachmentsNeverSelected { get; set; }

        public bool IsOnAfterExportAll { get; set; }
        public bool IsOnAfterExportAllAsk { get; set; }
        public bool IsOnAfterExportAllRemoveSrcMsg { get; set; }
        public string OnAfterExportAllShellCommand { get; set; }
        public bool IsOnAfterExportEach { get; set; }
        public bool IsOnAfterExportEachAsk { get; set; }
        public bool IsOnAfterExportEachPrint { get; set; }
        public string OnAfterExportEachShellCommand { get; set; }
        public bool IsOpenDestinationFolder { get; set; }

        public bool SchedulerEnabled { get; set; }
        public DateTime SchedulerFirstExe { get; set; }
        public bool SchedulerRepeat { get; set; }
        public int SchedulerHours { get; set; }
        public int SchedulerMinutes { get; set; }
        public int SchedulerSeconds { get; set; }
        public bool SchedulerLastExeEnabled { get; set; }
        public DateTime SchedulerLastExe { get; set; }

        public bool DoExportToSharePoint { get; set; }
        public string SharePointURL { get; set; }
        public bool SharePointUseWinLogon { get; set; }
        public string SharePointLogin { get; set; }
        public string SharePointPassword { get; set; }

        /// <summary>An independent copy, made by writing the profile and reading it back.</summary>
        public object Clone()
        {
            // The profile is wrapped in a profile element, as a caller of Save would do. Close
            // flushes the writer so the StringWriter holds the complete text.
            StringWriter text = new StringWriter();
            XmlTextWriter x = new XmlTextWriter(text);
            x.WriteStartElement("profile");
            Save(x);
            x.WriteEndElement();
            x.Close();

            // Reading into a new profile gives it fresh nested objects, list and dictionary, so
            // changes to the copy never reach the original. A setting that Save omits or Load
            // skips comes out with the constructor default instead of the original's value.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text.ToString());
            ExportProfile copy = new ExportProfile();
            copy.Load(doc.DocumentElement);
            return copy;
        }

        /// <summary>
        /// Writes child elements only; the caller opens and closes the enclosing element. Each
        /// element name must match the one Load asks for, because Load finds children by name and
        /// ignores their order.
        /// </summary>
        public void Save(XmlTextWriter x)
        {
            WriteElement(x, "Name", Name);
            WriteElement(x, "OrderNo", OrderNo);
            WriteElement(x, "IsForQuickExport", IsForQuickExport);
            WriteElement(x, "ExportFormat", ExportFormat);
            WriteElement(x, "ExportTarget", ExportTarget);
            WriteElement(x, "ExportAttachments", ExportAttachments);
            WriteElement(x, "ActionForExistingFiles", ActionForExistingFiles);
            WriteElement(x, "DisplayDialogBeforeExport", DisplayDialogBeforeExport);
            WriteElement(x, "IncludeMailHeader", IncludeMailHeader);
            WriteElement(x, "IncludeBreadcrumbs", IncludeBreadcrumbs);
            WriteElement(x, "RemoveLinks", RemoveLinks);
            WriteElement(x, "MarkExported", MarkExported);
            WriteElement(x, "TurnOnHistory", TurnOnHistory);
            WriteElement(x, "KeepExportedMsgAttributes", KeepExportedMsgAttributes);

            // Groups become nested elements. Each naming schema writes its own children inside a
            // wrapper element, and Load hands that wrapper back to the schema's Load.
            x.WriteStartElement("OutputFolder");
            WriteElement(x, "OutputFolderSelected", OutputFolder.OutputFolderSelected);
            WriteElement(x, "GenerateFolderTree", OutputFolder.GenerateFolderTree);
            WriteElement(x, "PredefinedFolder", OutputFolder.PredefinedFolder);
            x.WriteStartElement("WizardNamingSchema");
            OutputFolder.WizardNamingSchema.Save(x);
            x.WriteEndElement();
            x.WriteEndElement();

            x.WriteStartElement("CompressOutput");
            WriteElement(x, "CompressMethod", CompressOutput.CompressMethod);
            WriteElement(x, "Level", CompressOutput.Level);
            WriteElement(x, "IsProtected", CompressOutput.IsProtected);
            WriteElement(x, "Password", CompressOutput.Password);
            WriteElement(x, "PredefinedFileName", CompressOutput.PredefinedFileName);
            WriteElement(x, "AskForOverwrite", CompressOutput.AskForOverwrite);
            WriteElement(x, "OverwriteExistedFiles", CompressOutput.OverwriteExistedFiles);
            x.WriteEndElement();

            x.WriteStartElement("ExportName");
            WriteElement(x, "ExportNameSelection", ExportName.ExportNameSelection);
            WriteElement(x, "ExportNameEmptySelection", ExportName.ExportNameEmptySelection);
            WriteElement(x, "ForEmptyDefinedIndex", ExportName.ForEmptyDefinedIndex);
            WriteElement(x, "ShortenFileNameAutomatically", ExportName.ShortenFileNameAutomatically);
            x.WriteStartElement("WizardAdvancedNamingSchema");
            ExportName.WizardAdvancedNamingSchema.Save(x);
            x.WriteEndElement();
            x.WriteStartElement("AdvancedNamingSchema");
            ExportName.AdvancedNamingSchema.Save(x);
            x.WriteEndElement();
            x.WriteEndElement();

            // Only the history key is stored, so a copy or reloaded profile still recognises the
            // items the original marked as exported.
            WriteElement(x, "ExportHistory", ExportHistory.Key);

            // Each option becomes a property element with a name attribute and the value as text.
            // A null value is written as empty, so it comes back as an empty string.
            x.WriteStartElement("FormatProperties");
            foreach (KeyValuePair<string, string> pair in FormatProperties)
            {
                x.WriteStartElement("property");
                x.WriteAttributeString("name", pair.Key);
                x.WriteString(pair.Value ?? "");
                x.WriteEndElement();
            }
            x.WriteEndElement();

            // A null list writes no element, and Load then leaves the list null. An empty list
            // writes an empty element and comes back as an empty list, so the two cases stay
            // apart.
            if (PredefinedFolders != null)
            {
                x.WriteStartElement("PredefinedFolders");
                foreach (FolderItem folder in PredefinedFolders)
                {
                    x.WriteStartElement("folder");
                    // A null name or entry id is written as an empty attribute and returns as an
                    // empty string.
                    x.WriteAttributeString("name", folder.Name ?? "");
                    x.WriteAttributeString("entryid", folder.EntryID ?? "");
                    x.WriteEndElement();
                }
                x.WriteEndElement();
            }

            WriteElement(x, "ManuallySelectAttachments", ManuallySelectAttachments);
            WriteElement(x, "ManuallySelectAttachmentsAllByDefault", ManuallySelectAttachmentsAllByDefault);
            WriteElement(x, "ManuallySelectAttachmentsAlwaysSelected", ManuallySelectAttachmentsAlwaysSelected);
            WriteElement(x, "ManuallySelectAttachmentsNeverSelected", ManuallySelectAttachmentsNeverSelected);

            WriteElement(x, "IsOnAfterExportAll", IsOnAfterExportAll);
            WriteElement(x, "IsOnAfterExportAllAsk", IsOnAfterExportAllAsk);
            WriteElement(x, "IsOnAfterExportAllRemoveSrcMsg", IsOnAfterExportAllRemoveSrcMsg);
            WriteElement(x, "OnAfterExportAllShellCommand", OnAfterExportAllShellCommand);
            WriteElement(x, "IsOnAfterExportEach", IsOnAfterExportEach);
            WriteElement(x, "IsOnAfterExportEachAsk", IsOnAfterExportEachAsk);
            WriteElement(x, "IsOnAfterExportEachPrint", IsOnAfterExportEachPrint);
            WriteElement(x, "OnAfterExportEachShellCommand", OnAfterExportEachShellCommand);
            WriteElement(x, "IsOpenDestinationFolder", IsOpenDestinationFolder);

            WriteElement(x, "SchedulerEnabled", SchedulerEnabled);
            WriteElement(x, "SchedulerFirstExe", SchedulerFirstExe);
            WriteElement(x, "SchedulerRepeat", SchedulerRepeat);
            WriteElement(x, "SchedulerHours", SchedulerHours);
            WriteElement(x, "SchedulerMinutes", SchedulerMinutes);
            WriteElement(x, "SchedulerSeconds", SchedulerSeconds);
            WriteElement(x, "SchedulerLastExeEnabled", SchedulerLastExeEnabled);
            WriteElement(x, "SchedulerLastExe", SchedulerLastExe);

            WriteElement(x, "DoExportToSharePoint", DoExportToSharePoint);
            WriteElement(x, "SharePointURL", SharePointURL);
            WriteElement(x, "SharePointUseWinLogon", SharePointUseWinLogon);
            WriteElement(x, "SharePointLogin", SharePointLogin);
            WriteElement(x, "SharePointPassword", SharePointPassword);
        }

        /// <summary>
        /// Each read passes the current value as its default, so an absent element keeps the
        /// constructor value. A present but malformed element throws from its parse helper, leaving
        /// the settings read before it already changed.
        /// </summary>
        public void Load(XmlNode node)
        {
            Name = ReadString(node, "Name", Name);
            OrderNo = ReadInt(node, "OrderNo", OrderNo);
            IsForQuickExport = ReadBool(node, "IsForQuickExport", IsForQuickExport);
            ExportFormat = ReadEnum(node, "ExportFormat", ExportFormat);
            ExportTarget = ReadEnum(node, "ExportTarget", ExportTarget);
            ExportAttachments = ReadEnum(node, "ExportAttachments", ExportAttachments);
            ActionForExistingFiles = ReadEnum(node, "ActionForExistingFiles", ActionForExistingFiles);
            DisplayDialogBeforeExport = ReadBool(node, "DisplayDialogBeforeExport", DisplayDialogBeforeExport);
            IncludeMailHeader = ReadBool(node, "IncludeMailHeader", IncludeMailHeader);
            IncludeBreadcrumbs = ReadBool(node, "IncludeBreadcrumbs", IncludeBreadcrumbs);
            RemoveLinks = ReadBool(node, "RemoveLinks", RemoveLinks);
            MarkExported = ReadBool(node, "MarkExported", MarkExported);
            TurnOnHistory = ReadBool(node, "TurnOnHistory", TurnOnHistory);
            KeepExportedMsgAttributes = ReadBool(node, "KeepExportedMsgAttributes", KeepExportedMsgAttributes);

            // A missing group element leaves every setting of that group at its default; inside a
            // present group, each child is still optional.
            XmlNode of = node["OutputFolder"];
            if (of != null)
            {
                OutputFolder.OutputFolderSelected = ReadEnum(of, "OutputFolderSelected", OutputFolder.OutputFolderSelected);
                OutputFolder.GenerateFolderTree = ReadEnum(of, "GenerateFolderTree", OutputFolder.GenerateFolderTree);
                OutputFolder.PredefinedFolder = ReadString(of, "PredefinedFolder", OutputFolder.PredefinedFolder);
                if (of["WizardNamingSchema"] != null)
                    OutputFolder.WizardNamingSchema.Load(of["WizardNamingSchema"]);
            }

            XmlNode co = node["CompressOutput"];
            if (co != null)
            {
                CompressOutput.CompressMethod = ReadEnum(co, "CompressMethod", CompressOutput.CompressMethod);
                CompressOutput.Level = ReadEnum(co, "Level", CompressOutput.Level);
                CompressOutput.IsProtected = ReadBool(co, "IsProtected", CompressOutput.IsProtected);
                CompressOutput.Password = ReadString(co, "Password", CompressOutput.Password);
                CompressOutput.PredefinedFileName = ReadString(co, "PredefinedFileName", CompressOutput.PredefinedFileName);
                CompressOutput.AskForOverwrite = ReadBool(co, "AskForOverwrite", CompressOutput.AskForOverwrite);
                CompressOutput.OverwriteExistedFiles = ReadBool(co, "OverwriteExistedFiles", CompressOutput.OverwriteExistedFiles);
            }

            XmlNode en = node["ExportName"];
            if (en != null)
            {
                ExportName.ExportNameSelection = ReadEnum(en, "ExportNameSelection", ExportName.ExportNameSelection);
                ExportName.ExportNameEmptySelection = ReadEnum(en, "ExportNameEmptySelection", ExportName.ExportNameEmptySelection);
                ExportName.ForEmptyDefinedIndex = ReadString(en, "ForEmptyDefinedIndex", ExportName.ForEmptyDefinedIndex);
                ExportName.ShortenFileNameAutomatically = ReadBool(en, "ShortenFileNameAutomatically", ExportName.ShortenFileNameAutomatically);
                if (en["WizardAdvancedNamingSchema"] != null)
                    ExportName.WizardAdvancedNamingSchema.Load(en["WizardAdvancedNamingSchema"]);
                if (en["AdvancedNamingSchema"] != null)
                    ExportName.AdvancedNamingSchema.Load(en["AdvancedNamingSchema"]);
            }

            // A missing element keeps the key the constructor made, while an empty element sets
            // the key to an empty string.
            ExportHistory.Key = ReadString(node, "ExportHistory", ExportHistory.Key);

            XmlNode fp = node["FormatProperties"];
            if (fp != null)
            {
                // Clearing happens only when the element exists. Children not named property, or
                // lacking a name attribute, are skipped, and a repeated name keeps the last value
                // read.
                FormatProperties.Clear();
                foreach (XmlNode p in fp.ChildNodes)
                    if (p.Name == "property" && p.Attributes["name"] != null)
                        FormatProperties[p.Attributes["name"].Value] = p.InnerText;
            }

            XmlNode pf = node["PredefinedFolders"];
            if (pf != null)
            {
                // The list is rebuilt from scratch and replaces any earlier one; children not
                // named folder are ignored.
                PredefinedFolders = new List<FolderItem>();
                foreach (XmlNode f in pf.ChildNodes)
                    if (f.Name == "folder")
                        PredefinedFolders.Add(new FolderItem(
                            f.Attributes["name"] == null ? "" : f.Attributes["name"].Value,
                            f.Attributes["entryid"] == null ? "" : f.Attributes["entryid"].Value));
            }

            ManuallySelectAttachments = ReadBool(node, "ManuallySelectAttachments", ManuallySelectAttachments);
            ManuallySelectAttachmentsAllByDefault = ReadBool(node, "ManuallySelectAttachmentsAllByDefault", ManuallySelectAttachmentsAllByDefault);
            ManuallySelectAttachmentsAlwaysSelected = ReadString(node, "ManuallySelectAttachmentsAlwaysSelected", ManuallySelectAttachmentsAlwaysSelected);
            ManuallySelectAttachmentsNeverSelected = ReadString(node, "ManuallySelectAttachmentsNeverSelected", ManuallySelectAttachmentsNeverSelected);

            IsOnAfterExportAll = ReadBool(node, "IsOnAfterExportAll", IsOnAfterExportAll);
            IsOnAfterExportAllAsk = ReadBool(node, "IsOnAfterExportAllAsk", IsOnAfterExportAllAsk);
            IsOnAfterExportAllRemoveSrcMsg = ReadBool(node, "IsOnAfterExportAllRemoveSrcMsg", IsOnAfterExportAllRemoveSrcMsg);
            OnAfterExportAllShellCommand = ReadString(node, "OnAfterExportAllShellCommand", OnAfterExportAllShellCommand);
            IsOnAfterExportEach = ReadBool(node, "IsOnAfterExportEach", IsOnAfterExportEach);
            IsOnAfterExportEachAsk = ReadBool(node, "IsOnAfterExportEachAsk", IsOnAfterExportEachAsk);
            IsOnAfterExportEachPrint = ReadBool(node, "IsOnAfterExportEachPrint", IsOnAfterExportEachPrint);
            OnAfterExportEachShellCommand = ReadString(node, "OnAfterExportEachShellCommand", OnAfterExportEachShellCommand);
            IsOpenDestinationFolder = ReadBool(node, "IsOpenDestinationFolder", IsOpenDestinationFolder);

            SchedulerEnabled = ReadBool(node, "SchedulerEnabled", SchedulerEnabled);
            // Round-trip mode restores the Kind that Save wrote, so a local time stays local and a
            // UTC time stays UTC.
            SchedulerFirstExe = ReadDateTime(node, "SchedulerFirstExe", SchedulerFirstExe);
            SchedulerRepeat = ReadBool(node, "SchedulerRepeat", SchedulerRepeat);
            SchedulerHours = ReadInt(node, "SchedulerHours", SchedulerHours);
            SchedulerMinutes = ReadInt(node, "SchedulerMinutes", SchedulerMinutes);
            SchedulerSeconds = ReadInt(node, "SchedulerSeconds", SchedulerSeconds);
            SchedulerLastExeEnabled = ReadBool(node, "SchedulerLastExeEnabled", SchedulerLastExeEnabled);
            SchedulerLastExe = ReadDateTime(node, "SchedulerLastExe", SchedulerLastExe);

            DoExportToSharePoint = ReadBool(node, "DoExportToSharePoint", DoExportToSharePoint);
            SharePointURL = ReadString(node, "SharePointURL", SharePointURL);
            SharePointUseWinLogon = ReadBool(node, "SharePointUseWinLogon", SharePointUseWinLogon);
            SharePointLogin = ReadString(node, "SharePointLogin", SharePointLogin);
            SharePointPassword = ReadString(node, "SharePointPassword", SharePointPassword);
        }

        /// <summary>
        /// Turns each value into invariant XML text. Bools become true or false, ints carry no
        /// culture separators, and DateTimes keep their offset or Z suffix. Enums use their first
        /// declared name, anything else its ToString, and null becomes an empty element.
        /// </summary>
        static void WriteElement(XmlTextWriter x, string name, object value)
        {
            string text;
            if (value is bool)
                text = XmlConvert.ToString((bool)value);
            else if (value is int)
                text = XmlConvert.ToString((int)value);
            else if (value is DateTime)
                text = XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
            else if (value is Enum)
                text = FirstName((Enum)value);
            else
                text = value == null ? "" : value.ToString();
            // WriteElementString escapes markup characters, so text such as a shell command
            // containing < or & comes back unchanged through Load.
            x.WriteElementString(name, text);
        }

        /// <summary>The first name declared for an enum value, not one of its aliases.</summary>
        static string FirstName(Enum value)
        {
            System.Reflection.FieldInfo first = null;
            foreach (System.Reflection.FieldInfo field in value.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
                if (field.GetValue(null).Equals(value) && (first == null || field.MetadataToken < first.MetadataToken))
                    first = field;
            return first == null ? value.ToString() : first.Name;
        }

        static string ReadString(XmlNode node, string name, string def)
        {
            // node[name] finds the first child element of that name. Its text is returned as is,
            // so an empty element yields an empty string, not the default.
            XmlNode child = node[name];
            return child == null ? def : child.InnerText;
        }

        static bool ReadBool(XmlNode node, string name, bool def)
        {
            XmlNode child = node[name];
            // Trimming and lowering first lets text like True or FALSE with surrounding spaces
            // parse, since XmlConvert.ToBoolean is case-sensitive and accepts only true, false, 1
            // and 0. Any other text throws FormatException.
            return child == null ? def : XmlConvert.ToBoolean(child.InnerText.Trim().ToLowerInvariant());
        }

        static int ReadInt(XmlNode node, string name, int def)
        {
            XmlNode child = node[name];
            // Parses with the invariant culture to match Save. Text that is not a whole number
            // within int range throws.
            return child == null ? def : int.Parse(child.InnerText, CultureInfo.InvariantCulture);
        }

        static DateTime ReadDateTime(XmlNode node, string name, DateTime def)
        {
            XmlNode child = node[name];
            return child == null ? def : XmlConvert.ToDateTime(child.InnerText, XmlDateTimeSerializationMode.RoundtripKind);
        }

        static T ReadEnum<T>(XmlNode node, string name, T def)
        {
            XmlNode child = node[name];
            // Trimmed and matched without regard to case, so the written name, an alias or a
            // number string all parse. An unknown name throws ArgumentException.
            return child == null ? def : (T)Enum.Parse(typeof(T), child.InnerText.Trim(), true);
        }
    }

    public static class ExportProfileHelper
    {
        /// <summary>The fields every naming schema offers.</summary>
        internal static List<NSField> DefaultFields()
        {
            // Builds new field objects on each call, so no two schemas share field instances.
            return new List<NSField> { new FromNameNSField(), new FromEmailNameNSField(), new SubjectNSField() };
        }

        /// <summary>True when the format keeps the item's attachments inside the exported file.</summary>
        public static bool CanStoreAttachmentsInFormat(ExportFormat format)
        {
            // Only Calendar returns true; every other format returns false.
            return format == ExportFormat.Calendar;
        }

        /// <summary>The name with every one of the given characters removed.</summary>
        public static string ValidateName(string name, char[] invalid)
        {
            // Null stays null. Characters are removed, not replaced: with slash and colon as
            // invalid, a/b:c becomes abc, and a name made only of invalid characters becomes
            // empty.
            if (name == null)
                return null;
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            foreach (char c in name)
                if (Array.IndexOf(invalid, c) < 0)
                    result.Append(c);
            return result.ToString();
        }
    }
}
