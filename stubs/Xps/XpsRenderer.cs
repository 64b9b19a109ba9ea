// Stand-in for the XPS document writer that the export prints an item to. It renders plain text
// only: one FixedPage per document, one Glyphs line per text line, with no font part embedded.
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Text;

namespace Xps
{
    /// <summary>
    /// Lines go top to bottom from y 40 in steps of 16 on an 816 by 1056 page; empty lines get no
    /// Glyphs but keep their space. An existing file at the path is deleted, then the five package
    /// parts are zipped.
    /// </summary>
    public static class XpsRenderer
    {
        /// <summary>Writes text to path as an XPS package (a zip with the fixed-document parts).</summary>
        public static void Render(string text, string path)
        {
            var page = new StringBuilder("<FixedPage xmlns=\"http://schemas.microsoft.com/xps/2005/06\" Width=\"816\" Height=\"1056\" xml:lang=\"und\">");
            int y = 40;
            foreach (string line in (text ?? "").Replace("\r", "").Split('\n'))
            {
                if (line.Length > 0)
                    page.AppendFormat("<Glyphs OriginX=\"40\" OriginY=\"{0}\" FontRenderingEmSize=\"12\" FontUri=\"/Resources/font.ttf\" Fill=\"#000000\" UnicodeString=\"{1}\"/>", y, SecurityElement.Escape(line));
                y += 16;
            }
            page.Append("</FixedPage>");
            if (File.Exists(path))
                File.Delete(path);
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                Part(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"fdseq\" ContentType=\"application/vnd.ms-package.xps-fixeddocumentsequence+xml\"/><Default Extension=\"fdoc\" ContentType=\"application/vnd.ms-package.xps-fixeddocument+xml\"/><Default Extension=\"fpage\" ContentType=\"application/vnd.ms-package.xps-fixedpage+xml\"/></Types>");
                Part(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"R0\" Type=\"http://schemas.microsoft.com/xps/2005/06/fixedrepresentation\" Target=\"/FixedDocSeq.fdseq\"/></Relationships>");
                Part(zip, "FixedDocSeq.fdseq", "<FixedDocumentSequence xmlns=\"http://schemas.microsoft.com/xps/2005/06\"><DocumentReference Source=\"/Documents/1/FixedDoc.fdoc\"/></FixedDocumentSequence>");
                Part(zip, "Documents/1/FixedDoc.fdoc", "<FixedDocument xmlns=\"http://schemas.microsoft.com/xps/2005/06\"><PageContent Source=\"/Documents/1/Pages/1.fpage\"/></FixedDocument>");
                Part(zip, "Documents/1/Pages/1.fpage", page.ToString());
            }
        }

        private static void Part(ZipArchive zip, string name, string xml)
        {
            using (var w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                w.Write(xml);
        }
    }
}
