// Stand-in for a SharePoint server's document library, served on 127.0.0.1 and keeping its files in
// a given folder. GET on the library address answers its title and file count as
// <Library Title=".." ItemCount=".." />, PUT on library/name stores a file, other paths get 404.
// Started with a login and password, it asks for them by Basic authentication; without, anyone may.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Threading;

namespace SharePointStandIn
{
    /// <summary>
    /// One background thread takes requests from the HttpListener until Stop closes it, answering
    /// them one at a time. An exception while answering gives 500, and a wrong or missing Basic
    /// login gives 401 before the path is looked at. Paths are unescaped, cut at the query,
    /// stripped of trailing slashes and matched to the library path ignoring case. A PUT replaces a
    /// file of the same name and answers 200, or creates it and answers 201.
    /// </summary>
    public class DocumentLibraryServer
    {
        public const string LibraryPath = "/sites/docs/Shared Documents";

        readonly string _login;
        readonly string _password;
        HttpListener _listener;
        Thread _thread;
        string _folder;

        public DocumentLibraryServer() : this(null, null)
        {
        }

        public DocumentLibraryServer(string login, string password)
        {
            _login = login;
            _password = password;
        }

        /// <summary>The library address, http://127.0.0.1:PORT/sites/docs/Shared%20Documents.</summary>
        public string Url { get; private set; }

        /// <summary>Serves the folder's files on the given port, or on a free one when it is 0.</summary>
        public void Start(string folder, int port = 0)
        {
            _folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(_folder);
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.AuthenticationSchemes = _login == null ? AuthenticationSchemes.Anonymous : AuthenticationSchemes.Basic;
            _listener.Start();
            Url = "http://127.0.0.1:" + port + Uri.EscapeUriString(LibraryPath);
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public void Stop()
        {
            _listener.Close();
            _thread.Join();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            if (_login != null)
            {
                HttpListenerBasicIdentity user = context.User == null ? null : context.User.Identity as HttpListenerBasicIdentity;
                if (user == null || user.Name != _login || user.Password != _password)
                {
                    response.StatusCode = 401;
                    return;
                }
            }
            string path = Uri.UnescapeDataString(context.Request.RawUrl.Split('?')[0]).TrimEnd('/');
            string method = context.Request.HttpMethod;
            if (method == "GET" && string.Equals(path, LibraryPath, StringComparison.OrdinalIgnoreCase))
            {
                string title = SecurityElement.Escape(Path.GetFileName(LibraryPath));
                int count = Directory.GetFiles(_folder).Length;
                byte[] body = System.Text.Encoding.UTF8.GetBytes(
                    "<Library Title=\"" + title + "\" ItemCount=\"" + count + "\" />");
                response.ContentType = "text/xml; charset=utf-8";
                response.OutputStream.Write(body, 0, body.Length);
                return;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (method == "PUT" && name.Length > 0 && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && string.Equals(path.Substring(0, path.Length - name.Length - 1), LibraryPath, StringComparison.OrdinalIgnoreCase))
            {
                string file = Path.Combine(_folder, name);
                response.StatusCode = File.Exists(file) ? 200 : 201;
                using (FileStream output = File.Create(file))
                {
                    context.Request.InputStream.CopyTo(output);
                }
                return;
            }
            response.StatusCode = 404;
        }
    }
}
