/*
 * Represents one configured server, built from a properties file or a properties object, with the
 * global proxy settings applied over it. LogOn either signs on through SSO or loops a login dialog
 * until a connection succeeds or the user gives up. On success it reads instance texts and builds
 * one ServerModel per model schema the server reports. IsConnected and ServerModels are the shared
 * state: changing either raises events, and a connection change also makes this entity the
 * manager's active one. LogOff logs out, cleans up the models and marks the entity disconnected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using QuadriBIMClientAPI.Model;
using Utilities = QuadriBIMClientAPI.Utils.Utilities;
using Cyvovo.Core;
using Cyvovo.Core.Math;
using Cyvovo.Core.Model;
using Cyvovo.Beldalio.Core.Resources;
using Cyvovo.Beldalio;
using Cyvovo.Beldalio.QuadriModel;
using System.Linq;



namespace Cyvovo.Beldalio.Core.Server.UI
{
    public class ServerEntity
    {
        private static readonly log4net.ILog m_Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The Remember flag on this dialog suppresses repeated SSL prompts. OnConnectionChanged
        /// replaces the dialog, so a remembered choice lasts only until the next connect or
        /// disconnect.
        /// </summary>
        private SSLWarningDialog m_sslWarnDialog;
        private bool m_IsConnected;
        private List<ServerModel> m_ServerModels = new List<ServerModel>();
        /// <summary>
        /// Writing this field directly skips the InfoChanged event that the Info setter raises.
        /// </summary>
        internal ServerModelInfo m_Info;

        private enum LoginStatus
        {
            LoginOK = 0,
            LoginAborted = 1,
            LoginUsernamePassordWrong = 2,
            LoginNotAdminUser = 3,
            LoginUnknownError = 4,
        }


        /// <summary>
        /// Creates a server entity using information from the specified properties file
        /// </summary>
        /// <param name="properties">Entity settings as File Properties</param>
        public ServerEntity(Utilities.FileProperties properties)
        {
            // If the file cannot be read, the constructor returns early and leaves
            // ServerProperties null, so a later LogOn throws InvalidDataException.
            var serverprop = Utilities.ReadServerPropertiesFromFile(properties.FullFileName);
            if (serverprop == null)
            {
                return;
            }
            //Apply Beldalio global proxy settings
            serverprop.ProxySetting = (ProxyState) BeldalioConfiguration.ProxySetting;
            // These values overwrite any proxy settings read from the file, so the global
            // configuration always wins.
            serverprop.ProxyName = BeldalioConfiguration.ProxyName;
            serverprop.ProxyPort = BeldalioConfiguration.ProxyPort.ToString();

            ServerFileName = properties.FullFileName;
            ServerProperties = serverprop;
            // m_IsConnected already starts false, so this assignment changes nothing and raises no
            // ConnectionChanged during construction.
            IsConnected = false;
            m_sslWarnDialog = new SSLWarningDialog() { Connection = serverprop, SSLMessage = "" };
        }


        /// <summary>
        /// Unlike the file-based constructor there is no null check: a null argument throws on the
        /// first assignment. ServerFileName is set to an empty string here rather than left null.
        /// </summary>
        public ServerEntity(ServerProperties serverProp)
        {
            //Apply Beldalio global proxy settings
            serverProp.ProxySetting = (ProxyState) BeldalioConfiguration.ProxySetting;
            serverProp.ProxyName = BeldalioConfiguration.ProxyName;
            serverProp.ProxyPort = BeldalioConfiguration.ProxyPort.ToString();

            ServerFileName = "";
            ServerProperties = serverProp;
            IsConnected = false;
           m_sslWarnDialog = new SSLWarningDialog() { Connection = serverProp, SSLMessage = "" };
        }

        public string ServerFileName { get; private set; }
        
        public event EventHandler ConnectionChanged;


        /// <summary>
        /// Notifies clients that this ServerEntity has changed connection state.
        /// </summary>
        /// <param name="e"></param>
        public void OnConnectionChanged(EventArgs e)
        {
            // The new dialog has no Connection or message set; ServerEntity_SSLWarning sets both
            // before showing it.
            m_sslWarnDialog = new SSLWarningDialog();
            if (ConnectionChanged != null)
            {
                ConnectionChanged(this, e);
            }
        }


        /// <summary>
        /// Gets or sets whether this entity is connected or not.
        /// </summary>
        public bool IsConnected
        {
            get { return m_IsConnected; }
            set
            {
                // Only a real transition has any effect. Each one, including a disconnect, makes
                // this entity the manager's ActiveServerEntity and then notifies subscribers.
                if (value != m_IsConnected)
                {
                    m_IsConnected = value;
                    ServerModelManager.Instance.ActiveServerEntity = this;
                    OnConnectionChanged(new EventArgs());
                }
            }
        }

        public string Name
        {
            get { return ServerProperties.Alias; }
        }

        public string ServerName
        {
            get { return ServerProperties.ServerName; }
        }


        public string QuadriAboutText { get; set; }
        public string QuadriBuildTxt { get; set; }

        public QuadriBIMClientAPI.Model.ServerProperties ServerProperties { get; protected set; }


        public event EventHandler ServerModelsChanding;


        public void OnServerModelsChanding(EventArgs e)
        {
            if (ServerModelsChanding != null)
            {
                ServerModelsChanding(this, e);
            }
        }


        public event EventHandler ServerModelsChanged;


        public void OnServerModelsChanged(EventArgs e)
        {
            if (ServerModelsChanged != null)
            {
                ServerModelsChanged(this, e);
            }
        }

        public List<ServerModel> ServerModels
        {
            get
            {
                return m_ServerModels;
            }
            private set
            {
                // Changing fires before the old models are cleaned up, so subscribers still see
                // the old list. A null value, as LogOff passes, becomes an empty list, so the
                // getter never returns null after a set.
                OnServerModelsChanding(new EventArgs());
                if (m_ServerModels != null)
                {
                    foreach (var model in m_ServerModels)
                    {
                        model.Cleanup();
                    }
                }
                m_ServerModels = value ?? new List<ServerModel>();
                OnServerModelsChanged(new EventArgs());
            }
        }


        /// <summary>
        /// Private method that create the server model
        /// </summary>
        /// <returns>List of new ServerModels or empty list.</returns>
        private List<ServerModel> CreateModels(Operation operation, string tcpsProjectId = "", string modelName = "", string projectName = "")
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();

            List<ServerModel> result = new List<ServerModel>();

            // With no project id, one model is built per schema the server returns for the
            // operation. With a project id, a single model is built with schema "Q_0" and the
            // caller's model name.
            if (string.IsNullOrEmpty(tcpsProjectId))
            {
                Dictionary<string, ModelSchemaInfo> modelSchemaInfos = ServerManagerFactory.Instance().getModelSchemaInfos(operation.ToString());
                m_Log.Debug(String.Format("Got model schema infos in {0} ms.", watch.ElapsedMilliseconds));

                foreach (KeyValuePair<string, ModelSchemaInfo> modelSchemaInfo in modelSchemaInfos)
                {
                    // The schema name is set on the object returned by Copy, not on the entity's
                    // own ServerProperties.
                    ServerProperties serverProp = ServerProperties.Copy();
                    serverProp.ModelSchemaName = modelSchemaInfo.Key;

                    ServerModel model = new ServerModel(serverProp)
                    {
                        ServerEntity = this,
                        ModelName = modelSchemaInfo.Value.ModelName,
                        SchemaName = modelSchemaInfo.Key,
                        ModelSchemaComments = modelSchemaInfo.Value.Description,
                        ModelSchemaIsAvailable = modelSchemaInfo.Value.IsAvailable
                    };
                    // The credentials come from the last login dialog attempt. After an SSO-only
                    // logon they hold whatever was set before, possibly null.
                    model.PrepareForLogOn(UserName, UserPassword);
                    result.Add(model);
                }
            }
            else
            {
                ServerProperties serverProp = ServerProperties.Copy();

                ServerModel model = new ServerModel(serverProp)
                {
                    ServerEntity = this,
                    ModelName = modelName,
                    SchemaName = "Q_0",
                    ModelSchemaComments = "",
                    ModelSchemaIsAvailable = true
                };
                model.PrepareForLogOn(UserName, UserPassword);
                result.Add(model);
            }

            m_Log.DebugFormat("Created {0} server models", result.Count);

            return result;
        }

        /// <summary>
        /// Notifies of changed Entity Info.
        /// </summary>
        internal event EventHandler<EntityInfoEventArgs> InfoChanged;

        private void OnInfoChanged(EntityInfoEventArgs e)
        {
            if (InfoChanged != null)
            {
                InfoChanged(this, e);
            }
        }

        internal ServerModelInfo Info
        {
            get
            {
                return m_Info;
            }

            set
            {
                // Handlers receive the old and new values. The event fires before the field
                // changes and also when the value is the same, for example Empty replaced by
                // Empty.
                OnInfoChanged(new EntityInfoEventArgs(m_Info, value));
                m_Info = value;
            }
        }


        /// <summary>
        /// Calls the login process.  Return Ok if successful.
        /// When successful creates the server models
        /// </summary>
        public DialogResult LogOn(Operation operation, bool forceReLogOn, string tcpsProjectId="", string modelName="", string projectName="")
        {
            // This precondition fails for an entity whose properties file could not be read.
            if (ServerProperties == null)
            {
                throw new InvalidDataException("ServerProperties cannot be null!");
            }

            Info = ServerModelInfo.Empty;
            DialogResult result = DialogResult.None;

            // SSO path outcomes: an aborted sign-on returns Cancel, a plain failure returns None,
            // and a ServerAccessException returns Abort if handled or is rethrown otherwise. On
            // success, IsConnected is true, so the dialog below is skipped and the code goes
            // straight to model creation.
            if (ServerProperties.UseSSOLogin)
            {
                try
                {
                    //Enable sso login and show QMM logon message
                    ServerManagerFactory.Instance().SSLWarning += ServerEntity_SSLWarning;
                    bool loginAborted;
                    IsConnected = Utilities.DoSingleSignOnLogin(ServerProperties, operation, out loginAborted, true);
                    ServerManagerFactory.Instance().SSLWarning -= ServerEntity_SSLWarning;
                    if (!IsConnected)
                    {
                        //Login failed - no QMM connection
                        ServerModels.Clear();
                        if (loginAborted)
                        {
                            return DialogResult.Cancel;
                        }
                        return DialogResult.None;
                    }
                    result = DialogResult.OK;
                }
                catch (ServerAccessException ex)
                {
                    if (!ServerOperations.HandleServerAccessException(ex))
                        throw;

                    ServerModels.Clear();
                    return DialogResult.Abort;
                }
            }
            // Forcing a re-logon applies only to non-SSO servers. Setting IsConnected false raises
            // ConnectionChanged and makes the dialog below appear even for a connected entity.
            if (forceReLogOn && !ServerProperties.UseSSOLogin)
            {
                IsConnected = false;
            }

            // result takes the dialog's final state: OK after a successful connect, Abort when the
            // observer team is already open, or the result of a closed or cancelled dialog.
            if (!IsConnected)
            {
                // Display login form.
                var login = new BeldalioLoginForm
                {
                    UserName = ServerProperties.UserName,
                    ShowAutoLogin = false,
                    ExtraTitleText = ServerName,
                    ServerName = ServerProperties.ServerName,
                    ServerQMMWeb = ServerProperties.QMMName,
                    ServerPort = ServerProperties.Port,
                    ServerUseSSL = ServerProperties.UseSSL
                };

                ShowLogOnDialog(login);
                result = login.DialogResult;
            }

            // Assigning ServerModels cleans up any previous models and raises the changing/changed
            // events around the new list.
            if (IsConnected)
            {
                try
                {
                    QuadriInstanceInfo infoObject = ServerManagerFactory.Instance().getQuadriInstanceInfo();
                    QuadriAboutText = infoObject.AboutTxt;
                    QuadriBuildTxt = infoObject.BuildVersionTxt;
                    ServerModels = CreateModels(operation, tcpsProjectId, modelName, projectName);
                }
                catch (ServerAccessException ex)
                {
                    if (!ServerOperations.HandleServerAccessException(ex))
                        throw;

                    ServerModels.Clear();
                    return DialogResult.Abort;
                }
            }
            else
            {
                ServerModels.Clear();
            }

            return result;
        }

        /// <summary>
        /// The dialog reopens after every failed attempt. The loop ends when the user closes it,
        /// when a connection succeeds, or when the observer-team case sets Abort. An unhandled
        /// ServerAccessException propagates out of it.
        /// </summary>
        private void ShowLogOnDialog(BeldalioLoginForm login)
        {
            while (login.ShowDialog() == DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    // These are stored so that CreateModels can pass them to each model's
                    // PrepareForLogOn.
                    UserName = login.UserName;
                    UserPassword = login.Password;


                    Stopwatch watch = new Stopwatch();
                    watch.Start();

                    Operation operation = new Operation("LogOnToServer");
                    m_Log.DebugFormat(String.Format("Login to server '{0}' with user '{1}'. Operation = {2}", ServerProperties.ServerName, UserName, operation));

                    //register event handler for new SSL messages
                    ServerManagerFactory.Instance().SSLWarning += ServerEntity_SSLWarning;
                    ServerManagerFactory.Instance().QuadriLowSpaceWarning += ServerEntity_QuadriLowSpaceWarning;
                    bool userLoginAborted;
                    bool retVal = false;
                    if (ServerProperties.UseSSOLogin)
                    {
                        retVal = Utilities.DoSingleSignOnLogin(ServerProperties, operation, out userLoginAborted, true);
                    }
                    else
                    {
                        retVal = ServerManagerFactory.Instance().connect(UserName, UserPassword, ServerProperties, operation.ToString());
                    }
                    if (retVal)
                    {
                        Info = ServerModelInfo.Empty;

                        // Raises ConnectionChanged and sets the active entity. The break leaves
                        // login.DialogResult at OK, which LogOn returns.
                        IsConnected = true;
                        m_Log.Debug(String.Format("Connected.. {0} ms", watch.ElapsedMilliseconds));

                        break;
                    }

                    // A failed connect with no exception falls through, and the loop shows the
                    // dialog again.
                    LoginFailed = true;
                    
                }
                catch (Exception ex)
                {
                    if (ServerModels != null)
                    {
                        ServerModels.Clear();
                    }
                    ServerAccessException saex = ex as ServerAccessException;
                    if (saex != null)
                    {
                        if (!ServerOperations.HandleServerAccessException(saex))
                            throw;
                        // Only this exception type ends the loop; any other handled server error,
                        // and any non-server exception (which is logged), lets the user try again.
                        if (saex.nvdbExceptionType == NvdbExceptionType.ObserverTeamAlreadyOpen)
                        {
                            login.DialogResult = DialogResult.Abort;
                            break;
                        }
                    }
                    else
                    {
                        m_Log.Error("Connection failed", ex);
                    }
                }
                finally
                {
                    // Runs on success, retry and rethrow alike, so the cursor is always restored
                    // and neither handler stays attached.
                    Cursor.Current = Cursors.Default;
                    ServerManagerFactory.Instance().SSLWarning -= ServerEntity_SSLWarning;
                    ServerManagerFactory.Instance().QuadriLowSpaceWarning -= ServerEntity_QuadriLowSpaceWarning;
                }
            }
        }


        private void ServerEntity_QuadriLowSpaceWarning(string msg)
        {
            MessageBox.Show(Cyvovo.Core.Application.ApplicationBase.Instance.MainForm, msg, System.Windows.Forms.Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);

        }

        /// <summary>
        /// Returns true without prompting once Remember is set; otherwise the user's OK accepts the
        /// SSL condition. The answer is kept only until the next connection change replaces the
        /// dialog.
        /// </summary>
        private bool ServerEntity_SSLWarning(ServerProperties connection, string sslMessage)
        {
            // If user already chose to remember Yes/No - don't ask again
            if (m_sslWarnDialog.Remember)
            {
                return true;
            }

            m_sslWarnDialog.Connection = connection;
            m_sslWarnDialog.SSLMessage = sslMessage;

            return (m_sslWarnDialog.ShowDialog(
                            Cyvovo.Core.Application.ApplicationBase.Instance.MainForm)) ==
                        DialogResult.OK;
        }

        protected bool LoginFailed { get; set; }

        protected string UserPassword { get; set; }

        protected string UserName { get; set; }

        public void LogOff()
        {
            // The logout method depends on the manager's selected server properties, not on this
            // entity's. QMM SSO servers use SSO logoff, and every other case uses a plain logout.
            ServerProperties serverProp = ServerManagerFactory.Instance().getSelectedServerProperties();
            if (serverProp != null && serverProp.UseSSOLogin && SSOLoginProviders.QMM == serverProp.SSOLoginProvider)
            {
                Utilities.DoSingleSignOnLogoff(serverProp);
            }
            else
            {
                ServerManagerFactory.Instance().logout();
            }
            // Cleans up the models and raises the model events, then raises ConnectionChanged if
            // the entity was connected.
            ServerModels = null;
            IsConnected = false;
        }

    }
}
