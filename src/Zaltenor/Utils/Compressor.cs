/*
 * Compresses and decompresses files and strings with gzip. The file methods stream in 8 KB chunks
 * from source to destination and return silently when the source file is missing. The string
 * methods round-trip UTF-8 text through in-memory byte arrays.
 */
using System.IO;
using System.IO.Compression;

namespace Zaltenor.Utils
{
    /// <summary>
    /// Compressor of streams and files based on gz
    /// </summary>
    public static class Compressor
    {

        /// <summary>
        /// Compresses a file with gz from srcPath to destPath
        /// destPath usually has name srcName.compressexted_extension
        /// e.g. file.doc -> file.doc.gz
        /// </summary>
        /// <param name="srcFilePath"></param>
        /// <param name="destFilePath"></param>
        public static void FileGzCompress(string srcFilePath, string destFilePath)
        {
            FileInfo fi = new FileInfo(srcFilePath);
            if (!fi.Exists)
                return;
            // Hidden files and files already ending in .gz are skipped, and no destination file is
            // created for them.
            if (
                ((File.GetAttributes(fi.FullName) & FileAttributes.Hidden) == FileAttributes.Hidden)
                || (fi.Extension == ".gz")
                )
                return;
            // FileShare.ReadWrite allows a source file that another process still has open for
            // writing to be read.
            using (FileStream sFs = fi.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (FileStream destFs = File.Create(destFilePath))
            using (GZipStream compressionStream = new GZipStream(destFs, CompressionMode.Compress))
            {
                byte[] buffer = new byte[8192];
                int nRead = sFs.Read(buffer, 0, 8192);
                while (nRead != 0)
                {
                    compressionStream.Write(buffer, 0, nRead);
                    nRead = sFs.Read(buffer, 0, 8192);
                }
            }
        }

        /// <summary>
        /// Decompresses a file with gz
        /// from srcPath to destPath
        /// srcPath usually has name linked with compression 
        /// e.g. file.doc.gz -> file.doc
        /// </summary>
        /// <param name="srcFilePath"></param>
        /// <param name="destFilePath"></param>
        public static void FileGzDecompress(string srcFilePath, string destFilePath)
        {
            FileInfo fi = new FileInfo(srcFilePath);
            if (!fi.Exists)
                return;
            // File.Create overwrites an existing destination; a corrupt source throws part-way
            // through and leaves a partial output file.
            using (FileStream sFs = fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
            using (FileStream destFs = File.Create(destFilePath))
            using (GZipStream compressionStream = new GZipStream(sFs, CompressionMode.Decompress))
            {
                byte[] buffer = new byte[8192];
                int nRead = compressionStream.Read(buffer, 0, 8192);
                while (nRead != 0)
                {
                    destFs.Write(buffer, 0, nRead);
                    nRead = compressionStream.Read(buffer, 0, 8192);
                }
            }
        }

        /// <summary>
        /// Compresses string using gz
        /// </summary>
        /// <param name="srcString"></param>
        /// <returns></returns>
        public static byte[] StringCompress(string srcString)
        {
            byte[] res = null;
            using (MemoryStream destStream = new MemoryStream())
            {
                // This inner using has to close before ToArray so that the final compressed block
                // and trailer are already in destStream.
                using (GZipStream compressionStream = new GZipStream(destStream, CompressionMode.Compress))
                {
                    byte[] cbytes = ByteStringConvertor.ToByteArray(srcString);
                    compressionStream.Write(cbytes, 0, cbytes.Length);
                }
                res = destStream.ToArray();
            }
            return res;
        }

        /// <summary>
        /// Decompresses given byte array using gz
        /// </summary>
        /// <param name="srcBytes"></param>
        /// <returns></returns>
        public static string StringDecompress(byte[] srcBytes)
        {
            string res = null;
            using (MemoryStream srcStream = new MemoryStream(srcBytes, false))
            {
                using (GZipStream decompressStream = new GZipStream(srcStream, CompressionMode.Decompress))
                {
                    byte [] decompressedBytes=null;
                    using (MemoryStream targetStream = new MemoryStream())
                    {
                        int read=0;
                        byte[] buffer = new byte[128];
                        // Read returns 0 only at the end of the decompressed data, so every chunk
                        // before that is copied.
                        while ( (read = decompressStream.Read(buffer, 0, 128)) != 0 )
                        {
                            targetStream.Write(buffer, 0, read);
                        }
                        decompressedBytes = targetStream.ToArray();
                    }
                    if (decompressedBytes!=null)
                    {
                        res = ByteStringConvertor.ToString(decompressedBytes, decompressedBytes.Length);
                    }
                }
            }
            return res;
        }
    }
}
