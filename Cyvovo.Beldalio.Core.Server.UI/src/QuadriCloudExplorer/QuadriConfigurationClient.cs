/*
 * Looks up display names of feature catalogs from the Quadri Configuration web API. One
 * HttpClient, built once per process in the static constructor, carries the API base address and a
 * bearer token. GetFeatureCatalogFriendlyName blocks on that client, tries the standard catalog
 * endpoint and then the custom one, and builds a name from the JSON reply. Names are kept in the
 * default MemoryCache, and on any failure the ID itself is returned.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.Caching;
using System.Text;
using System.Threading;
using log4net;
using Newtonsoft.Json;
using Cyvovo.Core.AccessManagement;
using Cyvovo.Core.Application;
using Cyvovo.Beldalio;

namespace Cyvovo.Beldalio.Core.Server.UI.QuadriCloudExplorer
{
    public class QuadriConfigurationClient
    {
        private static readonly ILog m_log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly HttpClient m_httpClient;

        static QuadriConfigurationClient()
        {
            m_httpClient = new HttpClient();

            IAccessManager accessManager = ApplicationBase.AccessManager;
            // The URL is the environment's configuration URL with "api/v2/" appended, so the
            // request paths below are relative to it. The session token is read once here, when
            // the type is first used.
            string url = ((EnvironmentBase)Beldalio.Instance.Environment).EnvironmentInfo.QuadriConfigurationUrl + "api/v2/";
            m_httpClient.BaseAddress = new Uri(url);
            m_httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessManager.CurrentSession.Access_token);
        }

        public static string GetFeatureCatalogFriendlyName(string id)
        {
            // Null or empty IDs are returned as they are, with no request and no cache lookup.
            if (string.IsNullOrEmpty(id))
            {
                return id;
            }

            // The cache is the process-wide default keyed by the bare ID, so its entries share a
            // key space with any other user of MemoryCache.Default.
            MemoryCache memoryCache = MemoryCache.Default;
            if (memoryCache.Get(id) is string cachedValue)
            {
                return cachedValue;
            }

            try
            {
                string contentStr;
                // Result blocks the calling thread until the response arrives.
                using (HttpResponseMessage fcResponse = m_httpClient.GetAsync("featurecatalogs/" + id).Result)
                {
                    Stream contentStream = null;
                    if (fcResponse.IsSuccessStatusCode)
                    {
                        contentStream = fcResponse.Content.ReadAsStreamAsync().Result;
                        using (StreamReader reader = new StreamReader(contentStream, Encoding.UTF8))
                        {
                            contentStr = reader.ReadToEnd();
                        }
                    }
                    else
                    {
                        // This might be a custom feature catalog.
                        using (HttpResponseMessage cfcResponse = m_httpClient.GetAsync("customfeaturecatalogs/" + id).Result)
                        {
                            if (!cfcResponse.IsSuccessStatusCode)
                            {
                                // Both endpoints failed, so both status codes are logged. Nothing
                                // is cached, and the next call for this ID asks the server again.
                                m_log.Error("Could not download feature catalog info from Quadri Configuration for feature catalog ID '" + id + "'."
                                    + string.Format("featurecatalogs/ response code = {0}, customfeaturecatalogs/ response code = {1}", fcResponse.StatusCode, cfcResponse.StatusCode));

                                return id;
                            }

                            contentStream = cfcResponse.Content.ReadAsStreamAsync().Result;
                            using (StreamReader reader = new StreamReader(contentStream, Encoding.UTF8))
                            {
                                contentStr = reader.ReadToEnd();
                            }
                        }
                    }
                }

                CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
                FeatureCatalogInfo info = JsonConvert.DeserializeObject<FeatureCatalogInfo>(contentStr);
                // DateTime.Parse reads the date with the current thread culture; a date it cannot
                // parse throws and ends in the catch below.
                DateTime date = DateTime.Parse(info.Date);
                // For Name "Roads", Version "2.1", PersistentId "p1" and a parsed date, the result
                // is "Roads 2.1 - <short date> [p1]", with the short date also in the current
                // culture.
                string name = info.Name + ' ' + info.Version + " - " + date.ToShortDateString() + " [" + info.PersistentId + ']';

                CacheItemPolicy cacheItemPolicy = new CacheItemPolicy()
                {
                    // Cache for 10 hours
                    AbsoluteExpiration = DateTimeOffset.Now.AddHours(10)
                };

                // Only successful lookups are cached, for ten hours from now. Add leaves an
                // existing entry in place if another call cached the same ID first.
                memoryCache.Add(id, name, cacheItemPolicy);

                return name;
            }
            catch (Exception ex)
            {
                // Any exception, whether from the request, the JSON or the date, is logged and the
                // ID is returned uncached.
                m_log.Error("Exception when downloading feature catalog info from Quadri Configuration for feature catalog ID '" + id + "'.", ex);
                return id;
            }
        }

        /// <summary>
        /// Shape of the catalog JSON as read by Newtonsoft.Json; only PersistentId, Version, Date
        /// and Name are used for the display name.
        /// </summary>
        public class FeatureCatalogInfo
        {
            public string PersistentId { get; set; }
            public string Version { get; set; }
            public string Date { get; set; }
            public string Name { get; set; }
            public string Standard { get; set; }
            public Uri BlobstorageUri { get; set; }
        }
    }
}
