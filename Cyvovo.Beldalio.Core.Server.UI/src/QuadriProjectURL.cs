using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Quadri.GeodeticParameters;

using log4net;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// The Quadri project URL as transferred from the Quadri Server.
    /// <para>
    /// The SetSSL method may be called with a string argument to format the URL with http or https, but
    /// irrespective of whether it was https or http before the change, the new URL will have the original port.
    /// In Beldalio, the url is needed for a project for on-the-fly switching between http and https.
    /// </para>
    /// <para>
    /// While the worksetName is part of this class, it is actually not a part of the URL. But we need to
    /// remember it anyway.
    /// </para>
    /// </summary>
    public class QuadriProjectURL
    {

        #region Standard methods and properties
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="url">A URL pointing to a Quadri project</param>
        /// <param name="worksetName">A string that can be used to identify this URL, locally</param>
        public QuadriProjectURL(string url, string worksetName, string serverPropertiesFileAlias)
        {
            this.URL = url;
            this.WorksetName = worksetName;
            this.ServerPropertiesFileAlias = serverPropertiesFileAlias;
        }

        /// <summary>
        /// Constructor based on a string containing quadri project URL with embedded name etc. 
        /// </summary>
        /// <remarks>
        /// The string may have been created by calling AsSingleString on another QuadriProjectURL. 
        /// The contents may be: optional WorksetName, followed by URL. WorksetName must be enclosed in asterisks. 
        /// There is currently no way to encode a URL that contains an actual asterisk this way.
        /// </remarks>
        /// <param name="singleString">A string containing optional workset name and mandatory URL</param>
        public QuadriProjectURL(string singleString)
        {
            // Validity
            if (string.IsNullOrEmpty(singleString))
            {
                throw new System.ArgumentException("singleString empty");
            }

            // Optional workset name
            if ('*' == singleString[0])
            {
                // The workset name ends at the first '*' after the opening one, so a name
                // containing '*' cannot be encoded.
                int nextAsterisk = singleString.IndexOf('*', 1);
                if (-1 == nextAsterisk)
                {
                    throw new ArgumentException("singleString contains start asterisk but no end asterisk");
                }
                int wsLength = nextAsterisk - 1;
                // "**" leaves WorksetName null rather than empty, matching AsSingleString, which
                // omits empty names.
                if (0 < wsLength)
                {
                    this.WorksetName = singleString.Substring(1, wsLength);
                }

                // The rest may be empty, for example "*WS*" alone, and then URL becomes "".
                singleString = singleString.Substring(nextAsterisk + 1);
            }

            // Optional server properties file alias
            if (0 < singleString.Length && '|' == singleString[0])
            {
                int nextPipe = singleString.IndexOf('|', 1);
                if (-1 == nextPipe)
                {
                    throw new ArgumentException("singleString contains start pipe but no end pipe");
                }
                this.ServerPropertiesFileAlias = singleString.Substring(1, nextPipe - 1);

                this.URL = singleString.Substring(nextPipe + 1);
            }
            else
            {
                // Remainder is URL
                this.URL = singleString;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverProjectModel"><see cref="ServerProjectModel"/> from the Quadri Server interface. 
        /// Contains the server properties, workset and model...</param>
        /// <param name="serverCRS">Coordinate reference system from the Quadri Server</param>
        public QuadriProjectURL(ServerProjectModel serverProjectModel, QuadriBIMClientAPI.Model.CoordRefSystem serverCRS)
        {
            ServerModel serverModel = serverProjectModel.ServerModel;
            if (null != serverModel)
            {
                QuadriBIMClientAPI.Model.ServerProject project = serverProjectModel.Project;
                if(null != project)
                {
                    QuadriBIMClientAPI.Model.ServerProperties serverProperties = serverModel.ServerProperties;

                    QuadriBIMClientAPI.Model.SelectionCriteriaBase crit = project.SelectionCrit;
                    if (null != crit)
                    {
                        QuadriBIMClientAPI.Model.CoordRefSystem crs = crit.CoordRefSys;

                        // Here we tamper with the logic by (not) formatting in the coordinate reference system from the server.
                        // If the original project crs is found to be different from the crs provided by the server for the same character string,
                        // cyvovo_version, coord_sys and vertical_crs, we will format it in. This appeared to be necessary to avoid erroneous geodetic
                        // transformation in the registry.
                        // While it would have been convenient to do the same with the CompoundCRS, we have to postpone that a little, due to the crs conversions
                        // applied to enable switching between 3D and 2D in window title menus.
                        QuadriBIMClientAPI.Model.CoordRefSystem srvCrs = null;
                        // Every field is compared, CompoundCRS included. A difference in the
                        // compound code alone is enough to format the project CRS in.
                        if( crs.Library != serverCRS.Library
                            || crs.CoordSys != serverCRS.CoordSys 
                            || crs.VerticalCRS != serverCRS.VerticalCRS
                            || crs.CompoundCRS != serverCRS.CompoundCRS
                          )
                            srvCrs = crs;

                        // Any query part is left out when srvCrs is null. The project CRS is
                        // written into the URL only when it differs from the server CRS in
                        // library, CoordSys, VerticalCRS or CompoundCRS. When all four match, the
                        // URL carries no CRS and GetInfo returns a null worksetCrs.
                        this.URL = BuildURL(serverProperties.UseSSL,
                                            serverModel.ServerName, 
                                            serverProperties.Port, 
                                            serverProperties.ApplicationName, 
                                            serverModel.ModelName, 
                                            project.Name,
                                            srvCrs,
                                            serverProperties.TcpsProjectId, 
                                            serverProperties.TcpsOrganizationId );
                    }
                    // WorksetName is set even when SelectionCrit is null. In that case URL stays
                    // null, and GetInfo on this instance returns false.
                    this.WorksetName = project.Name;
                }
                // The alias is taken whenever ServerModel is non-null, even without a project.
                // This lets TryGetServerEntityFromServerPropertiesFile find the server by alias.
                this.ServerPropertiesFileAlias = serverModel.ServerProperties.Alias;
            }
        }



        /// <summary>
        /// Constructor for archive (or project): build url.
        /// </summary>
        /// <param name="props"></param>
        /// <param name="archive"></param>
        public QuadriProjectURL(QuadriBIMClientAPI.Model.ServerProperties props, QuadriBIMClientAPI.Model.Archive archive)
        {
            // Here the archive's Name is the model segment and its Description the project segment
            // of the path. No CRS is formatted in.
            string model = archive.Name;
            string workset = archive.Description;

            this.URL = BuildURL(
                props.UseSSL,
                props.ServerName,
                props.Port,
                props.ApplicationName,
                model, 
                workset,
                null,
                props.TcpsProjectId,
                props.TcpsOrganizationId );
            // Neither alias nor workset name is known for an archive. Server lookup must then fall
            // back to matching on the parsed URL.
            this.ServerPropertiesFileAlias = null;
            this.WorksetName = null;
        }

        /// <summary>
        /// <see cref="URL"/>
        /// </summary>
        /// <returns><see cref="URL"/></returns>
        public override string ToString()
        {
            return URL;
        }

        /// <summary>
        /// Determine if two instances of a QuadriProjectURL are equal, based on their URL and WorksetName.
        /// </summary>
        /// <param name="obj">The other instance of QuadriProjectURL</param>
        /// <returns>True if the URL and WorksetName strings are equal</returns>
        public override bool Equals(object obj)
        {
            QuadriProjectURL other = obj as QuadriProjectURL;
            if (null == other)
            {
                return false;
            }
            else
            {
                // All three of alias, workset name and URL must match. The same URL with a
                // different alias is a different instance.
                if (this.ServerPropertiesFileAlias != other.ServerPropertiesFileAlias)
                {
                    return false;
                }
                if (this.WorksetName != other.WorksetName)
                {
                    return false;
                }
                return (this.URL == other.URL);
            }
        }

        /// <summary>
        /// A hash code based on the AsSingleString
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // AsSingleString covers all three fields that Equals compares, so equal instances hash
            // equally. A null and an empty workset name hash the same but do not compare equal.
            return AsSingleString.GetHashCode();
        }


        /// <summary>
        /// Get the URL, and optionally the WorksetName, as a single, formatted string. 
        /// </summary>
        /// <remarks>
        /// URL may be empty, but not null. If it is null WorksetName cannot be retrieved.
        /// The returned string may be consumed by the QuadriProjectURL(string singleString) constructor.
        /// The format may change, but that is not a problem because the string is not consumed elsewhere.
        /// </remarks>
        public string AsSingleString
        {
            get
            {
                // The order workset, then alias, then URL must match the order the single-string
                // constructor strips them in.
                string ret = "";
                if( !string.IsNullOrEmpty(WorksetName) )
                {
                    ret = ret + "*" + WorksetName + "*";
                }

                // A non-null alias is written even when it is empty, as "||". An empty workset
                // name is left out entirely. Example: workset "WS", alias "A", URL u gives
                // "*WS*|A|u".
                if( null != ServerPropertiesFileAlias )
                {
                    ret = ret + "|" + ServerPropertiesFileAlias + "|";
                }

                ret = ret + this.URL;
                return ret;
            }
        }

        /// <summary>
        /// A Quadri project URL that, of sorts, identifies a project file on a designated server
        /// </summary>
        public string URL { get; set; }

        /// <summary>
        /// The alias of the server properties file this URL belongs to, if we know it. May be null.
        /// </summary>
        public string ServerPropertiesFileAlias { get; set; }

        /// <summary>
        /// A locally defined string to identify the URL
        /// </summary>
        public string WorksetName { get; set; }

        /// <summary>
        /// One of Novas_regioner as they are registered in TCPS
        /// </summary>
        public QuadriBIMClientAPI.Model.Regions? Region { get; set; }
        #endregion

        #region SSL and analysis methods
        /// <summary>
        /// Inject http or https in the URP property of this instance, preserving the port of the original URL
        /// </summary>
        /// <param name="useSSL"><c>true</c> to change to https, <c>false</c> to change to http</param>
        public void SetSSL(bool useSSL, string port)
        {
            // Only perform action if we really change SSL status
            bool currSSL;
            string serverName;
            string ignoredPort;
            string applicationName;
            string modelName;
            string projectName;
            QuadriBIMClientAPI.Model.CoordRefSystem worksetCRS;
            string tcpsProjectId;
            string tcpsOrganizationId;


            bool valid = GetInfo(out currSSL, out serverName, out ignoredPort, out applicationName, out modelName, out projectName, out worksetCRS, out tcpsProjectId, out tcpsOrganizationId);
            if (!valid)
            {
                // An unparsable URL is left as it is rather than rebuilt.
                return;
            }

            // When the scheme already matches, the URL is left untouched and the port argument is
            // not applied.
            if (useSSL == currSSL)
            {
                return;
            }

            // The port passed in is used, not the one parsed from the URL. This lets the caller
            // supply the port for the new scheme. For example, going to https with port "443"
            // gives a URL with no explicit port.
            this.URL = BuildURL(useSSL, serverName, port, applicationName, modelName, projectName, worksetCRS, tcpsProjectId, tcpsOrganizationId);
        }

        /// <summary>
        /// Analyze the URL property of this instance and decompose it into discrete components
        /// </summary>
        /// <param name="useSSL">OUT: Whether to use SSL in the connection. If certificates are not available this value will be
        /// ignored and the server will be contacted insecurely</param>
        /// <param name="serverName">OUT: The name/IP of the server</param>
        /// <param name="port">OUT: The port the server listens to</param>
        /// <param name="applicationName">OUT: The name of the application</param>
        /// <param name="modelName">OUT: The name of the archive, for Quadri3 and Quadri4</param>
        /// <param name="projectName">OUT: The name of the project to open</param>
        /// <param name="worksetCrs">OUT: The requested CoordRefSys of the workset, including the Quadri Cyvovo version and codes</param>
        /// <param name="tcpsProjectId">OUT: The Identification from TCPS for the specific project, if this is a TCPS server</param>
        /// <param name="tcpsOrganizationId">OUT: The Identification from TCPS for the organization, if this is a TCPS server</param>
        /// <returns>True if all components were abstracted with no problems</returns>
        public bool GetInfo(out bool useSSL, out string serverName, out string port, out string applicationName, out string modelName, out string projectName, out QuadriBIMClientAPI.Model.CoordRefSystem worksetCrs, out string tcpsProjectId, out string tcpsOrganizationId)
        {
            // Return values
            useSSL = false;
            serverName = port = applicationName = modelName = projectName = tcpsProjectId = tcpsOrganizationId = null;
            worksetCrs = null;

            // Parse URL
            if (string.IsNullOrEmpty(this.URL))
            {
                return false;
            }
            UriBuilder builder;
            try
            {
                builder = new UriBuilder(this.URL);
            }
            catch (UriFormatException ex)
            {
                m_log.Error("Uri '" + URL + "' could not be parsed by UriBuilder. Exception: " + ex.Message);
                return false;
            }
            serverName = builder.Host;
            port = builder.Port.ToString();
            // The scheme check is exact and case-sensitive against "https". Any other scheme
            // counts as not SSL.
            useSSL = "https" == builder.Scheme;

            // Split first and only path entry
            if (string.IsNullOrEmpty(builder.Path))
            {
                m_log.Error("Uri '" + URL + "': path is mandatory.");
                return false;
            }
            // '?' and '&' are split on as well as '/', so such characters inside a path segment
            // would cut it into more segments.
            char[] splitChars = { '/', '?', '&' };
            string[] pathEntries = builder.Path.Split(splitChars, System.StringSplitOptions.RemoveEmptyEntries);
            // At least three non-empty segments are required. The last two are always model and
            // project, and everything before them is the application name. Example: "/a/b/m/p"
            // gives application "a/b", model "m", project "p".
            if (pathEntries.Length < (2+1))
            {
                m_log.Error("Uri '" + URL + "' is missing one or more path entries; / APPLICATIONNAME / MODELNAME / PROJECTNAME is mandatory.");
                return false;
            }

            // We do not support tenants anymore - add the tenant path back to the application name
            applicationName = "";
            // The leading segments are rejoined with '/' so that a multi-segment application path
            // survives a GetInfo/BuildURL round trip unchanged.
            for(int index = 0; index < (pathEntries.Length - 2); ++index)
            {
                if (0 < index)
                {
                    applicationName += "/";
                }
                applicationName += pathEntries[index];
            }
            // The model and project names are unescaped here because BuildURL lets UriBuilder
            // escape them. An escaped space such as "%20" comes back as a space.
            modelName = System.Uri.UnescapeDataString(pathEntries[pathEntries.Length - 2]);
            projectName = System.Uri.UnescapeDataString(pathEntries[pathEntries.Length - 1]);

            NameValueCollection qscoll = System.Web.HttpUtility.ParseQueryString(builder.Query);

            tcpsProjectId = qscoll[TCPS_PROJECT_ID_URL_NAME];
            tcpsOrganizationId = qscoll[TCPS_ORGANIZATION_ID_URL_NAME];

            // Parse query
            string strProjectedCRS = qscoll[PROJECTED_CRS_URL_NAME];
            string strVerticalCRS = qscoll[VERTICAL_CRS_URL_NAME];
            string strCompoundCRS = qscoll[COMPOUND_CRS_URL_NAME];

            bool hasProjectedCRS = !string.IsNullOrEmpty(strProjectedCRS);
            bool hasVerticalCRS = !string.IsNullOrEmpty(strVerticalCRS);
            bool hasCompoundCRS = !string.IsNullOrEmpty(strCompoundCRS);
            // With no CRS query at all, the URL is still valid and worksetCrs stays null.
            if (hasProjectedCRS || hasVerticalCRS || hasCompoundCRS)
            {
                // ProjectedCRS and verticalCRS must be both, or none
                if(hasProjectedCRS != hasVerticalCRS)
                {
                    m_log.Error("Uri '" + URL + "': 'verticalCRS' must be set when 'projectedCRS' is set and vice versa.");
                    return false;
                }

                // None of the above may be combined with compoundCRS
                if (hasCompoundCRS && (hasProjectedCRS || hasVerticalCRS))
                {
                    m_log.Error("Uri '" + URL + "': 'projectedCRS' or 'verticalCRS' cannot be set when compoundCRS is set.");
                    return false;
                }

                // Parse CRS components
                string cyvovo_version = "";
                int coord_sys = 0;
                int vertical_crs = 0;
                int compound_crs = 0;

                // Every ParseCrsArg call writes cyvovo_version. With both projectedCRS and
                // verticalCRS present, the library from verticalCRS is the one kept.
                if(hasProjectedCRS && !ParseCrsArg(strProjectedCRS, out cyvovo_version, out coord_sys))
                {
                    return false;
                }
                if (hasVerticalCRS && !ParseCrsArg(strVerticalCRS, out cyvovo_version, out vertical_crs))
                {
                    return false;
                }
                if(hasCompoundCRS && !ParseCrsArg(strCompoundCRS, out cyvovo_version, out compound_crs))
                {
                    return false;
                }

                // Build CoordRefSystem
                worksetCrs = new QuadriBIMClientAPI.Model.CoordRefSystem();
                worksetCrs.Library = cyvovo_version;
                worksetCrs.CoordSys = coord_sys;
                worksetCrs.VerticalCRS = vertical_crs;
                worksetCrs.CompoundCRS = compound_crs;

                // For a compound CRS, CoordSys and VerticalCRS are filled from the geodetic
                // parameter registry. If the compound code is not found there, both stay 0.
                if(hasCompoundCRS)
                {
                    // Fill in the projected and vertical id:s based on the compound.
                    GeodeticParameterManager gpm = GeodeticParameterManager.Instance;
                    GeodeticParameter_Compound cgp = gpm.FindCompoundGeodeticParameter(compound_crs);
                    if(null != cgp)
                    {
                        worksetCrs.CoordSys = cgp.ReferencedProjectedGeodeticParameterId;
                        worksetCrs.VerticalCRS = cgp.ReferencedVerticalGeodeticParameterId;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Strips the workset name from a string and potentially an URL.
        /// </summary>
        /// <param name="singleString">This may or may not be a workset name string, optionally followed by an URL</param>
        /// <returns>If the provided string starts with a workset string in the form *WorksetName*URL, the name will be 
        /// stripped and the remaining URL is returned</returns>
        /// <exception cref="ArgumentException">If a '*'-character is found at the start of <paramref name="singleString"/>, but
        /// no closing '*'-character is found after the workset name</exception>
        public static string StripWorksetName(string singleString)
        {
            // The input must be non-empty. Only the workset part is removed; a following "|alias|"
            // part stays in the returned string.
            if ('*' == singleString[0])
            {
                int nextAsterisk = singleString.IndexOf('*', 1);
                if (-1 == nextAsterisk)
                {
                    throw new ArgumentException("singleString contains start asterisk but no end asterisk");
                }

                return singleString.Substring(nextAsterisk + 1);
            }

            return singleString;
        }
        #endregion

        #region private methods
        private static string BuildURL(bool ssl, 
                                       string serverName,
                                       string port,
                                       string appName, 
                                       string modelName,
                                       string projectName,
                                       QuadriBIMClientAPI.Model.CoordRefSystem worksetCRS,
                                       string tcpsProjectId,
                                       string tcpsOrganizationId )
        {
            string query = "";
            string scheme = ssl ? "https" : "http";
            int intPort = IsStandardPort(port, ssl) ? -1 : int.Parse(port);
            UriBuilder builder = new UriBuilder(scheme, serverName, intPort);
            builder.Path = appName + "/" + modelName + "/" + projectName;

            if (null != worksetCRS)
            {
                // A non-null CRS must carry either a compound code or both projected and vertical
                // codes. Otherwise it throws, so callers pass null when no CRS is wanted.
                if (0 == worksetCRS.CoordSys && 0 == worksetCRS.VerticalCRS && 0 == worksetCRS.CompoundCRS)
                {
                    throw new System.ArgumentException("CoordSys, VerticalCRS and CompoundCRS are all 0");
                }
                if (0 != worksetCRS.CoordSys && 0 == worksetCRS.VerticalCRS)
                {
                    throw new System.ArgumentException("CoordSys is not 0 but VerticalCRS is 0 - both must be given");
                }
                if (0 == worksetCRS.CoordSys && 0 != worksetCRS.VerticalCRS)
                {
                    throw new System.ArgumentException("CoordSys is 0 but VerticalCRS is not 0 - both must be given");
                }

                string lib = worksetCRS.Library;
                // A non-zero CompoundCRS takes precedence. CoordSys and VerticalCRS are then not
                // written, even if they are set.
                if (0 == worksetCRS.CompoundCRS)
                {
                    // projettert + vertikal
                    query = string.Format("{0}={1}:{2}&{3}={4}:{5}", PROJECTED_CRS_URL_NAME, lib, worksetCRS.CoordSys,
                                                                     VERTICAL_CRS_URL_NAME, lib, worksetCRS.VerticalCRS);
                }
                else
                {
                    // Compound
                    query = string.Format("{0}={1}:{2}", COMPOUND_CRS_URL_NAME, lib, worksetCRS.CompoundCRS);
                }
            }

            if (!string.IsNullOrEmpty(tcpsProjectId))
            {
                if (query != string.Empty)
                    query += "&";
                // This literal must equal TCPS_PROJECT_ID_URL_NAME, and the one below
                // TCPS_ORGANIZATION_ID_URL_NAME, or GetInfo will not read the ids back.
                query += "projectID=" + tcpsProjectId;
            }

            if (!string.IsNullOrEmpty(tcpsOrganizationId))
            {
                if (query != string.Empty)
                    query += "&";
                query += "organizationID=" + tcpsOrganizationId;
            }

            builder.Query = query;
            return builder.Uri.ToString();
        }

        private bool ParseCrsArg(string crsString, out string library, out int crsCode)
        {
            library = "";
            crsCode = 0;
            // Only the first colon splits the string, so any further colons end up in the code and
            // make TryParse fail.
            int colonIndex = crsString.IndexOf(':');
            bool valid = (-1 != colonIndex);
            if (!valid)
            {
                m_log.Error("Uri '" + URL + "': Could not parse CRS library from '" + crsString + "'.");
                return false;
            }
            library = crsString.Substring(0, colonIndex);
            // At least one character must follow the colon. "L:" is rejected, while ":123" is
            // accepted with an empty library.
            if (crsString.Length < (colonIndex + 2))
            {
                m_log.Error("Uri '" + URL + "': Could not parse CRS code from '" + crsString + "'.");
                return false;
            }
            string crsCodeStr = crsString.Substring(colonIndex + 1);
            if (!int.TryParse(crsCodeStr, out crsCode))
            {
                m_log.Error("Uri '" + URL + "': Could not parse CRS code '" + crsCodeStr + "' to an int.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tries to find the <see cref="ServerEntity"/> related to this url, based on its <see cref="ServerPropertiesFileAlias"/>.
        /// </summary>
        public ServerEntity GetServerEntityFromServerPropertiesFile()
        {
            if (null == ServerPropertiesFileAlias)
            {
                return null;
            }

            List<Utilities.FileProperties> fileData = Utilities.MakeListOfServerPropertiesFiles();
            foreach(Utilities.FileProperties file in fileData)
            {
                ServerEntity serverTest = new ServerEntity(file);
                if( serverTest.ServerProperties.Alias == ServerPropertiesFileAlias )
                {
                    return serverTest;
                }
            }
            return null;
        }

        /// <summary>
        /// Tries to find the ServerEntity for the server pointed at by this URL
        /// </summary>
        /// <remarks>
        /// The cases of server alias the URL is unable to determine are:
        ///   - If the port and protocol combination is matched by more than one servers without matching
        ///     the ServerName or Application Name suffixes
        /// </remarks>
        /// <returns>The found server, or <c>null</c> if the URL could not be matched to any existing server</returns>
        public ServerEntity TryGetServerEntityFromServerPropertiesFile()
        {
            // A known alias takes precedence. If no file has that alias, null is returned without
            // trying to match on the URL.
            if (null != ServerPropertiesFileAlias)
            {
                return GetServerEntityFromServerPropertiesFile();
            }

            bool currSSL;
            string serverName;
            string port;
            string applicationName;
            string modelName;
            string projectName;
            QuadriBIMClientAPI.Model.CoordRefSystem worksetCRS;
            string tcpsProjectId;
            string tcpsOrganizationId;


            // The boolean result is not checked. A failed parse leaves serverName null, which the
            // test below catches.
            GetInfo(out currSSL, out serverName, out port, out applicationName, out modelName, out projectName, out worksetCRS, out tcpsProjectId, out tcpsOrganizationId);
            if (null == serverName || null == port)
            {
                return null;
            }

            ServerEntity server = null;

            List<Utilities.FileProperties> fileData = Utilities.MakeListOfServerPropertiesFiles();

            // Try the complete match: ssl, servername, port, appname
            foreach (var file in fileData)
            {
                ServerEntity serverTest = new ServerEntity(file);
                if (serverTest.ServerProperties.UseSSL == currSSL &&
                    serverTest.ServerName == serverName &&
                    serverTest.ServerProperties.Port == port &&
                    serverTest.ServerProperties.ApplicationName == applicationName)
                {
                    if (null != server)
                    {
                        // More than one possible match
                        return null;
                    }
                    server = serverTest;
                }
            }

            if (null != server)
            {
                return server;
            }

            // Then, attempt to match on SSL, server name and port number
            foreach (var file in fileData)
            {
                ServerEntity serverTest = new ServerEntity(file);
                if (serverTest.ServerProperties.UseSSL == currSSL &&
                    serverTest.ServerName == serverName &&
                    serverTest.ServerProperties.Port == port)
                {
                    if (null != server)
                    {
                        // More than one possible match
                        return null;
                    }
                    server = serverTest;
                }
            }

            if (null != server)
            {
                return server;
            }

            // Then, attempt to match the server name and application name against the URL
            foreach (var file in fileData)
            {
                ServerEntity serverTest = new ServerEntity(file);
                // This tier and the last compare against the whole URL string, not the parsed
                // host. They match only when the URL holds just "server/app" or "server".
                if (serverTest.ServerName + "/" + serverTest.ServerProperties.ApplicationName == URL)
                {
                    if (null != server)
                    {
                        // More than one possible match
                        return null;
                    }
                    server = serverTest;
                }
            }

            if (null != server)
            {
                return server;
            }

            // Last, attempt to match the server name against the URL
            foreach (var file in fileData)
            {
                ServerEntity serverTest = new ServerEntity(file);
                if (serverTest.ServerName == URL)
                {
                    if (null != server)
                    {
                        // More than one possible match
                        return null;
                    }
                    server = serverTest;
                }
            }

            return server;
        }
        #endregion

        /// <summary>
        /// Check if the given port equals the default for the given protocol, http or https <see href="https://en.wikipedia.org/wiki/List_of_TCP_and_UDP_port_numbers#Well-known_ports"/>
        /// </summary>
        /// <param name="port"></param>
        /// <param name="ssl"></param>
        /// <returns></returns>
        private static bool IsStandardPort(string port, bool ssl)
        {
            // The comparison is on the exact string, so "0443" or " 443" is not seen as standard.
            if (ssl && "443" == port)
            {
                return true;
            }
            if (!ssl && "80" == port)
            {
                return true;
            }
            return false;
        }

        #region private constants
        private const string PROJECTED_CRS_URL_NAME = "projectedCRS";
        private const string VERTICAL_CRS_URL_NAME = "verticalCRS";
        private const string COMPOUND_CRS_URL_NAME = "compoundCRS";

        private const string TCPS_PROJECT_ID_URL_NAME = "projectID";
        private const string TCPS_ORGANIZATION_ID_URL_NAME = "organizationID";
        #endregion

        private static readonly log4net.ILog m_log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    }
}
