/*
 * Checks the hashing and gzip helpers. Hashes are compared against the framework's own MD5 and
 * SHA-256, and compression is checked by round trips and by the files it declines to compress.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MessageCenter.Utils;
using Xunit;
using Zaltenor.Utils;

namespace MessageExport.Tests.MessageCenter
{
    public class UtilsTests
    {
        [Fact]
        public void CrcHashesBytesFilesAndStrings()
        {
            byte[] data = Encoding.UTF8.GetBytes("MessageExport");
            // CRC.Hash is the MD5 digest as upper-case hex with no separators. BitConverter gives
            // that format once its dashes are removed.
            string md5 = BitConverter.ToString(MD5.Create().ComputeHash(data)).Replace("-", "");
            Assert.Equal(md5, CRC.CreateFromByteArray(data).Hash);

            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, data);
            Assert.Equal(md5, CRC.CreateFromFile(file).Hash);
            Assert.Equal(md5, CRC.ArrayToString(CRC.GetMD5HashOfFile(file)));
            File.Delete(file);

            byte[] text = ByteStringConvertor.ToByteArray("abc");
            // The string hashes take their bytes from ByteStringConvertor and return Base64, not
            // hex.
            Assert.Equal(Convert.ToBase64String(SHA256.Create().ComputeHash(text)), CRC.GetSHA256Hash("abc"));
            Assert.Equal(Convert.ToBase64String(MD5.Create().ComputeHash(text)), CRC.GetMD5Hash("abc"));
        }

        [Fact]
        public void CompressorRoundTripsAndLeavesHiddenAndGzFiles()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string src = Path.Combine(dir, "mail.txt");
            File.WriteAllText(src, "body of the mail");
            Compressor.FileGzCompress(src, src + ".gz");
            Compressor.FileGzDecompress(src + ".gz", Path.Combine(dir, "back.txt"));
            Assert.Equal("body of the mail", File.ReadAllText(Path.Combine(dir, "back.txt")));
            // The non-ASCII character checks that string compression keeps the text encoding
            // through the round trip.
            Assert.Equal("text ü", Compressor.StringDecompress(Compressor.StringCompress("text ü")));

            string hidden = Path.Combine(dir, ".hidden");
            File.WriteAllText(hidden, "x");
            File.SetAttributes(hidden, File.GetAttributes(hidden) | FileAttributes.Hidden);
            // A hidden file and a file already ending in .gz are both skipped, so no output file
            // is made for either.
            Compressor.FileGzCompress(hidden, hidden + ".out");
            Compressor.FileGzCompress(src + ".gz", src + ".gz.out");
            Assert.False(File.Exists(hidden + ".out"));
            Assert.False(File.Exists(src + ".gz.out"));
            Directory.Delete(dir, true);
        }
    }
}
