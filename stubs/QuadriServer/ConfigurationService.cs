// Stand-in for the configuration service: serves the feature catalogues over HTTP on this machine,
// at the address the caller's setting names (for example http://localhost:8765/). A catalogue is a
// JSON file kept under the server folder:
//   <folder>/configuration/featurecatalogs/<id>.json         {"PersistentId": "...", "Name": "...",
//   <folder>/configuration/customfeaturecatalogs/<id>.json    "Version": "...", "Date": "..."}
// GET <address>api/v2/featurecatalogs/<id> answers with the file, or 404 when there is none.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace QuadriServer
{
    public sealed class ConfigurationService : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();

        public ConfigurationService(string address)
        {
            m_Listener.Prefixes.Add(address);
            m_Listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "Configuration service" }.Start();
        }

        public static string CatalogueFolder
        {
            get { return Path.Combine(ModelServer.Folder, "configuration"); }
        }

        private void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                int api = Array.IndexOf(path, "v2");
                string file = api >= 0 && path.Length == api + 3 && (path[api + 1] == "featurecatalogs" || path[api + 1] == "customfeaturecatalogs")
                    ? Path.Combine(CatalogueFolder, path[api + 1], Path.GetFileName(path[api + 2]) + ".json")
                    : null;
                using (HttpListenerResponse response = context.Response)
                {
                    if (file == null || !File.Exists(file))
                    {
                        response.StatusCode = 404;
                        continue;
                    }

                    byte[] body = Encoding.UTF8.GetBytes(File.ReadAllText(file));
                    response.ContentType = "application/json";
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
        }

        public void Dispose()
        {
            m_Listener.Close();
        }
    }
}
