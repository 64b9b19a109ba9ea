/*
 * Tests the document library client against a DocumentLibraryServer that serves a fresh temporary
 * folder with fixed credentials. xUnit makes a new instance for each test, so each test starts its
 * own server and removes the folder afterwards. CheckURL answers with a status sentence, while
 * UploadFile copies a local file into the library.
 */
using System;
using System.IO;
using System.Net;
using SharePointStandIn;
using Xunit;

namespace MessageExport.Tests.MessageCenter
{
    public class SharePointTests : IDisposable
    {
        readonly string _folder = Path.Combine(Path.GetTempPath(), "sp-tests-" + Guid.NewGuid().ToString("N"));
        readonly DocumentLibraryServer _server = new DocumentLibraryServer("alice", "secret");

        public SharePointTests()
        {
            _server.Start(_folder);
        }

        public void Dispose()
        {
            _server.Stop();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void CheckUrlReportsTheLibraryOrWhyItWasNotReached()
        {
            File.WriteAllText(Path.Combine(_folder, "a.txt"), "a");
            global::MessageCenter.SharePoint client = new global::MessageCenter.SharePoint();
            client.Init("alice", "secret");
            // The item count is the number of files in the served folder, here the single one just
            // written.
            Assert.Equal("Library found: Shared Documents, 1 items.", client.CheckURL(_server.Url + "/"));
            Assert.Contains("HTTP 404", client.CheckURL(_server.Url.Replace("Shared", "Other") + "/"));
            // Nothing listens on port 1, so the request fails before any HTTP status is received.
            Assert.StartsWith("Library not reached: ", client.CheckURL("http://127.0.0.1:1/"));
            client.Init("alice", "wrong");
            Assert.Contains("HTTP 401", client.CheckURL(_server.Url + "/"));
        }

        [Fact]
        public void UploadFileStoresTheFileAndThrowsWhenRefused()
        {
            // The source lies beside the served folder, not in it, and its name has spaces and a
            // hash sign that the upload must carry into the URL intact. Dispose would not remove a
            // file here, so the finally block does.
            string source = Path.Combine(_folder, "..", Path.GetFileName(_folder) + " mail #1.txt");
            File.WriteAllText(source, "body");
            try
            {
                global::MessageCenter.SharePoint client = new global::MessageCenter.SharePoint();
                client.Init("alice", "secret");
                client.UploadFile(_server.Url + "/", source);
                Assert.Equal("body", File.ReadAllText(Path.Combine(_folder, Path.GetFileName(source))));
                client.Init("alice", "wrong");
                Assert.Throws<WebException>(() => client.UploadFile(_server.Url, source));
            }
            finally
            {
                File.Delete(source);
            }
        }
    }
}
