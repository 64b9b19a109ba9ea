/*
 * Talks over HTTP to a SharePoint document library, using the credentials that Init or InitDefault
 * chose. CheckURL sends a GET and turns every outcome, failures included, into a message for the
 * user. UploadFile PUTs a local file under its escaped name and lets errors propagate. Both
 * methods build requests through CreateRequest, so credentials are sent only after one of the Init
 * methods has run.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;

namespace MessageCenter
{
    /// <summary>
    /// Client of a SharePoint document library: checks its address and uploads files to it.
    /// </summary>
    public class SharePoint
    {
        ICredentials _credentials;

        public SharePoint()
        {
        }

        public void Init(string login, string password)
        {
            _credentials = new NetworkCredential(login, password);
        }

        public void InitDefault()
        {
            // DefaultCredentials are those of the user running the process.
            _credentials = CredentialCache.DefaultCredentials;
        }

        /// <summary>
        /// Asks the library address and returns what was found as a message for the user.
        /// </summary>
        public string CheckURL(string url)
        {
            try
            {
                HttpWebRequest request = CreateRequest(url, "GET");
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string body = reader.ReadToEnd();
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        // A body that parses as XML is read for the root element's Title and
                        // ItemCount attributes; a missing attribute shows as empty text.
                        doc.LoadXml(body);
                        return string.Format("Library found: {0}, {1} items.",
                            doc.DocumentElement.GetAttribute("Title"), doc.DocumentElement.GetAttribute("ItemCount"));
                    }
                    catch (XmlException)
                    {
                        // A body that is not XML, such as an HTML page, still counts as reached
                        // and reports the HTTP status.
                        return string.Format("Library found: HTTP {0} {1}.", (int)response.StatusCode, response.StatusDescription);
                    }
                }
            }
            catch (WebException ex)
            {
                // GetResponse throws WebException for error statuses. When a response came back,
                // its status is reported; otherwise, as with no connection or an unresolved name,
                // the exception message is reported.
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response != null)
                {
                    using (response)
                    {
                        return string.Format("Library not reached: HTTP {0} {1}.", (int)response.StatusCode, response.StatusDescription);
                    }
                }
                return "Library not reached: " + ex.Message;
            }
            catch (Exception ex)
            {
                // Other failures, such as an address that WebRequest.Create rejects, also become a
                // message, so CheckURL does not throw.
                return "Library not reached: " + ex.Message;
            }
        }

        /// <summary>
        /// Puts the file into the library under its own name. Throws when the library refuses it.
        /// </summary>
        public void UploadFile(string libraryUrl, string filePath)
        {
            string url = libraryUrl.TrimEnd('/') + "/" + Uri.EscapeDataString(Path.GetFileName(filePath));
            HttpWebRequest request = CreateRequest(url, "PUT");
            using (FileStream file = File.OpenRead(filePath))
            {
                // The length has to be set before GetRequestStream is called.
                request.ContentLength = file.Length;
                using (Stream body = request.GetRequestStream())
                {
                    file.CopyTo(body);
                }
            }
            // GetResponse waits for the server's answer and throws WebException for error
            // statuses; Close releases the connection.
            request.GetResponse().Close();
        }

        HttpWebRequest CreateRequest(string url, string method)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.Credentials = _credentials;
            return request;
        }
    }
}
