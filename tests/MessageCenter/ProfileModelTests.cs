/*
 * Exercises the export profile model and its helpers. A profile with a value set for each kind of
 * member is written by Save, read by Load into a fresh profile and written again, and the two
 * outputs must match. Clone must then share no mutable part with the profile it copies. Enum
 * description lookups and both naming schemas are checked separately.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using MessageCenter;
using MessageCenter.Utils;
using Xunit;
using Zaltenor.Toys;

namespace MessageExport.Tests.MessageCenter
{
    public class ProfileModelTests
    {
        /// <summary>
        /// Runs a Save method inside a single element named node and closes the writer so the text
        /// is complete. It then parses the text back and returns the root element, which is what
        /// Load receives.
        /// </summary>
        static XmlNode RoundTrip(Action<XmlTextWriter> save)
        {
            StringWriter text = new StringWriter();
            XmlTextWriter x = new XmlTextWriter(text);
            x.WriteStartElement("node");
            save(x);
            x.WriteEndElement();
            x.Close();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text.ToString());
            return doc.DocumentElement;
        }

        [Fact]
        public void ProfileSaveLoadKeepsEveryKindOfMemberAndCloneIsIndependent()
        {
            ExportProfile p = new ExportProfile();
            // The angle brackets and ampersand check that Save escapes the name and Load restores
            // it.
            p.Name = "Mine <&>";
            p.OrderNo = 3;
            p.IsForQuickExport = true;
            p.ExportFormat = ExportFormat.PROFILEEVSF2SYSTEM;
            p.ExportTarget = ExportTarget.File;
            p.ActionForExistingFiles = ActionForExistedFiles.Skip;
            p.OutputFolder.OutputFolderSelected = OutputFolderSelect.Predefined;
            p.OutputFolder.GenerateFolderTree = GenerateFolderTreeSelect.UseMessageAttributes;
            p.OutputFolder.PredefinedFolder = "/tmp/out";
            p.CompressOutput.CompressMethod = CompressZipMethod.ZipAndDelete;
            p.CompressOutput.Level = ZipCompressLevel.Best;
            p.CompressOutput.Password = "pw";
            p.ExportName.ExportNameSelection = ExportNameSelect.ADVANCED;
            p.ExportName.ExportNameEmptySelection = ExportNameEmptySelection.ASK_NAME;
            p.ExportName.AdvancedNamingSchema.Expression = "%FromName%-%Subject%";
            p.ExportName.WizardAdvancedNamingSchema.ActiveFields = new List<NSField> { new CustomTextNSField("X"), new FromEmailNameNSField() };
            p.FormatProperties["charset"] = "utf-8";
            p.PredefinedFolders = new List<FolderItem> { new FolderItem(@"\\Mailbox\Inbox", "E1") };
            p.IsOnAfterExportEachPrint = true;
            p.OnAfterExportAllShellCommand = "echo done";
            p.SchedulerHours = 5;
            p.SchedulerFirstExe = new DateTime(2024, 2, 3, 4, 5, 6, DateTimeKind.Local);
            p.SharePointURL = "http://127.0.0.1/lib";

            ExportProfile q = new ExportProfile();
            q.Load(RoundTrip(p.Save));
            // Saving the loaded copy must give the same XML as saving p, so every member Save
            // writes is also read back by Load.
            Assert.Equal(RoundTrip(p.Save).OuterXml, RoundTrip(q.Save).OuterXml);
            Assert.Equal("Mine <&>", q.Name);
            // The expected members differ by name from the ones assigned above, so these
            // assertions pin what each saved and reloaded value compares equal to.
            Assert.Equal(ExportFormat.Calendar, q.ExportFormat);
            Assert.Equal(OutputFolderSelect.PredefinedFolder, q.OutputFolder.OutputFolderSelected);
            Assert.Equal(CompressZipMethod.MergeItemsCompress, q.CompressOutput.CompressMethod);
            Assert.Equal(ExportNameEmptySelection.index, q.ExportName.ExportNameEmptySelection);
            Assert.Equal(p.SchedulerFirstExe, q.SchedulerFirstExe);
            Assert.Equal(p.ExportHistory.Key, q.ExportHistory.Key);
            // The reloaded wizard schema joins the custom text and the sender address with an
            // underscore, which shows both active fields survived in order.
            Assert.Equal("X_a@b", q.ExportName.WizardAdvancedNamingSchema.MakeName("A", "a@b", "S"));
            Assert.Equal("E1", q.PredefinedFolders.Single().EntryID);

            // Each change below is made on the clone only. The asserts that follow show that q's
            // dictionary, lists, nested settings and history were not shared with it.
            ExportProfile c = (ExportProfile)q.Clone();
            c.Name = "copy";
            c.FormatProperties["charset"] = "latin1";
            c.PredefinedFolders.Clear();
            c.OutputFolder.PredefinedFolder = "/elsewhere";
            c.ExportName.WizardAdvancedNamingSchema.ActiveFields.Clear();
            c.ExportHistory.Clear();
            Assert.Equal("Mine <&>", q.Name);
            Assert.Equal("utf-8", q.FormatProperties["charset"]);
            Assert.Single(q.PredefinedFolders);
            Assert.Equal("/tmp/out", q.OutputFolder.PredefinedFolder);
            Assert.Equal(2, q.ExportName.WizardAdvancedNamingSchema.ActiveFields.Count);
            // Unlike a reload, a clone gets a history key of its own.
            Assert.NotEqual(q.ExportHistory.Key, c.ExportHistory.Key);
        }

        [Fact]
        public void EnumDescriptionsRoundTripAndListEachValueOnce()
        {
            foreach (Type type in new[] { typeof(ExportFormat), typeof(ExportTarget), typeof(ExportAttachmentsMode), typeof(ActionForExistedFiles),
                typeof(ZipCompressLevel), typeof(OutputFolderSelect), typeof(GenerateFolderTreeSelect), typeof(CompressZipMethod),
                typeof(ExportNameSelect), typeof(ExportNameEmptySelection) })
            {
                // Distinct drops members that share a value with another, so the count is of
                // values, not names. The description list must then hold exactly one distinct
                // entry per value.
                object[] values = Enum.GetValues(type).Cast<object>().Distinct().ToArray();
                List<string> list = EnumHelper.ToDescriptionList(type);
                Assert.Equal(values.Length, list.Distinct().Count());
                Assert.Equal(values.Length, list.Count);
                foreach (object v in values)
                {
                    string d = EnumHelper.GetDescription(v);
                    Assert.Equal(v, EnumHelper.ParseDescription(type, d));
                    // A value's position in the description list must equal the index that
                    // GetIndexOfType reports for it.
                    Assert.Equal(list.IndexOf(d), EnumHelper.GetIndexOfType(type, v));
                }
            }
            Assert.Equal(new[] { "Text", "HTML", "RTF", "XML", "XPS", "Calendar" }, EnumHelper.ToDescriptionList(typeof(ExportFormat)));
            // Mailbox and pst must be one value, since the checks above allow no two values to
            // share a description.
            Assert.Equal(EnumHelper.GetDescription(ExportTarget.Mailbox), EnumHelper.GetDescription(ExportTarget.pst));
        }

        [Fact]
        public void NamingSchemasMakeNamesFromMailFields()
        {
            // Fields is the set the schema offers. ActiveFields, set next, is what MakeName uses,
            // in order, joined with underscores.
            WizardNamingSchema wizard = new WizardNamingSchema(new List<NSField> { new FromNameNSField(), new FromEmailNameNSField(), new SubjectNSField() });
            wizard.ActiveFields = new List<NSField> { new FromNameNSField(), new CustomTextNSField("mail"), new SubjectNSField() };
            Assert.Equal("Ann_mail_Hi", wizard.MakeName("Ann", "ann@x.org", "Hi"));
            // A null sender name drops both its field and its separator rather than leaving an
            // empty part.
            Assert.Equal("mail_Hi", wizard.MakeName(null, "ann@x.org", "Hi"));

            AdvancedNamingSchema adv = new AdvancedNamingSchema(new List<NSField>(wizard.Fields));
            // Placeholder names match regardless of case, and text outside the percent signs is
            // kept as written.
            adv.Expression = "%subject% (%FromEmail%)";
            Assert.True(adv.Check());
            Assert.Equal("Hi (ann@x.org)", adv.MakeName("Ann", "ann@x.org", "Hi"));
            // Each of these fails Check: an empty expression, an unclosed placeholder, a field the
            // schema does not offer, and a lone percent sign. For each, MakeName then yields an
            // empty string.
            foreach (string bad in new[] { "", "%Subject", "%Date%", "100% sure" })
            {
                adv.Expression = bad;
                Assert.False(adv.Check());
                Assert.Equal("", adv.MakeName("Ann", "ann@x.org", "Hi"));
            }
        }
    }
}
