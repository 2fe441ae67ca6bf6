/*
 * Provides the static handlers and Can... predicates for actions on server connections, server
 * models and worksets. It also provides the callbacks that QuadriModel raises when a server
 * workset is validated, opened or closed, or needs a type registry. The static constructor
 * registers those callbacks the first time any static member of the class is touched. Most actions
 * resolve a QuadriModel from the target, falling back to the active model, and create a named
 * Operation that tags the log lines. They then delegate to ServerUI, Reserve or Share and pass any
 * ServerAccessException to ServerOperations. Predicates chain the private checks at the bottom
 * with short-circuit &&. Background receive keeps one thread per workset path in a static
 * dictionary, added on open and removed on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Device.Location;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Divelements.SandGrid;
using DevExpress.XtraVerticalGrid;
using log4net;
using QuadriBIMClientAPI.Model;
using Cyvovo.Core;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Application;
using Cyvovo.Core.CoordinateOperations;
using Cyvovo.Core.Log;
using Cyvovo.Core.Math;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.UI.UserControls;
using Cyvovo.Core.UI.DataWindows;
using Cyvovo.Beldalio.Core.Configuration;
using Cyvovo.Core.TypeDef;
using QuadriRestApiModels;
using System.Configuration;
using Cyvovo.Beldalio;
using Cyvovo.Beldalio.Core.UI.ErrorActions;
using CyvovoWebServices.Error;
using Cyvovo.Core.Newtonsoft.Json.Linq;
using Cyvovo.Core.Newtonsoft.Json;
using Cyvovo.Core.Newtonsoft.Json.Converters;
using Cyvovo.Core.AccessManagement;
using CyvovoWebServices;
using Cyvovo.Beldalio.Core.Bim360Plug;
using Cyvovo.FeatureModel;
using Cyvovo.Beldalio.Core.Server.UI.Backstage;
using Point = System.Drawing.Point;
using Convert = Beldalio.Core.Resources.ResourceUI.ResourceHelper.Convert;
using QuadriWindows = Beldalio.Core.Configuration.QuadriWindows;
using AccessManagementConstants = Beldalio.Core.Configuration.AccessManagementConstants;
using RelativeLocations = Beldalio.Core.Configuration.RelativeLocations;


namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Every member is static. Each ActionMethod attribute gives a label and a tooltip, and when
    /// there is a third argument it is the name of one of the predicate methods in this class.
    /// </summary>
    public class ServerActions
    {
        private static bool m_Initialized = false;
        /// <summary>
        /// Logger keyed by the declaring type found through reflection, so log lines are attributed
        /// to ServerActions.
        /// </summary>
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// A type initializer runs once, before the first access to any static member. The four
        /// QuadriModel hooks therefore only exist after something touches this class. Removing one
        /// of these assignments leaves QuadriModel without that behaviour: the type registry
        /// fallback, start and stop of background receive, or pre-open validation. The Utilities
        /// instance is created and never stored, so only its constructor matters here.
        /// </summary>
        static ServerActions()
        {
            QuadriModel.ServerTypeRegistryNeededCallback = new TypeRegistryNeededDelegate(HandleServerTypeRegistryNeededCallback);
            QuadriModel.ServerModelOpenedCallback = ServerModelOpened;
            QuadriModel.ServerModelClosedCallback = ServerModelClosed;
            QuadriModel.ModelPreValidationCallback = ModelPreValidation;
            Utilities aUtilities = new Utilities();
        }

        /// <summary>
        /// Resolves a missing type registry for a model that came from the server. Returns true
        /// when QuadriDCMConnect succeeds and false for models that did not come from the server.
        /// After a failed login it defers to the local callback only when ShowDeveloperInfo is set.
        /// </summary>
        internal static bool HandleServerTypeRegistryNeededCallback(RequiredTypeRegistryArgs args)
        {
            // A null argument is a programming error, not a "not handled" result, so it throws
            // instead of returning false.
            if (args == null) { throw new ArgumentNullException("args"); }

            var activeForm = ApplicationBase.Instance?.MainForm;
            // Off the UI thread, the same method is re-entered through Invoke on the main form.
            // Invoke blocks until the delegate finishes, so invokeRes holds the inner result when
            // it is returned. With no application instance or no main form, the method carries on
            // on the calling thread.
            if (activeForm != null && activeForm.InvokeRequired)
            {
                m_Log.DebugFormat("HandleServerTypeRegistryNeededCallback: Invoking in main thread");
                var invokeRes = false;
                activeForm.Invoke(new MethodInvoker(() => { invokeRes = HandleServerTypeRegistryNeededCallback(args); }));
                return invokeRes;
            }

            IUserLog userLogger = ApplicationBase.GetUserLogger(MethodInfo.GetCurrentMethod().DeclaringType);
            string modelName = args.ProjectName;
            // The server check needs the file form of the name. For example, project name Road is
            // checked as Road.QuadriModel, while the bare name is what goes to QuadriDCMConnect.
            string modelPath = string.Format("{0}.QuadriModel", args.ProjectName);
            bool modelIsFromServer = QuadriModel.IsFromServer(modelPath);
            if (!modelIsFromServer)
            {
                m_Log.DebugFormat("Not from server => return [{0}]", modelPath);
                return false;
            }

            Operation operation = new Operation("DownloadMissingTypeReg");
            m_Log.Debug($"It's a server model and the type registry is missing! Re-login will download the registry from the server. Operation = {operation}");
            userLogger.Warn(string.Format("Feature Catalogue with ID {0} could not be found in the local cache", args.TypeRegistryId));
            userLogger.Info("To update the local cache with the missing Feature Catalogue, sign in where this workset originates");

            // The model is passed as null, so the connect call has only the model name to work
            // from.
            QuadriModel model = null;
            bool loginCancelled;
            bool proxyLoginCancelled;
            // The two cancellation flags are filled but not inspected: any false result takes the
            // failure path below.
            bool result = ServerUI.QuadriDCMConnect(modelName, model, operation, out loginCancelled, out proxyLoginCancelled);
            if (result)
            {
                m_Log.Info("Re-login OK");
                return true;
            }

            m_Log.Warn("Re-login failed!");
            // If ShowDeveloperInfo is false, && short-circuits and the local callback is never
            // called, so the result is simply false.
            return Cyvovo.Beldalio.Beldalio.ShowDeveloperInfo && QuadriModel.LocalTypeRegistryNeededCallback(args);
        }

        /// <summary>
        /// Targets that are not a ServerEntity are ignored without a message.
        /// </summary>
        [ActionMethod("Log On", "Log On To Quadri DCM")]
        public static void LogOnEntity(object target)
        {
            try
            {
                if (target is ServerEntity)
                {
                    ServerEntity entity = target as ServerEntity;

                    Operation operation = new Operation("LogOnToServer");
                    m_Log.Info($"Log on to server model. Operation = {operation}");

                    // LogOn receives three empty strings. Its true flag and its DialogResult
                    // decide what follows.
                    DialogResult result = entity.LogOn(operation, true, "", "", "");

                    // The error box appears only when the user did not cancel or abort and the
                    // entity still reports it is not connected. A deliberate cancel therefore
                    // stays silent.
                    if ((DialogResult.Cancel != result) && (DialogResult.Abort != result) && !entity.IsConnected)
                    {
                        m_Log.Error("Could not connect to server '" + entity.ServerName + "'.");
                        string message = string.Format(ResourceDialogStrings.CouldNotConnectToServer, entity.ServerName);
                        MessageBox.Show(message, ResourceDialogStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (ServerAccessException serverException)
            {
                // HandleServerAccessException returns false when it cannot deal with the
                // exception. The bare throw then rethrows the original exception with its stack
                // trace intact.
                if (!ServerOperations.HandleServerAccessException(serverException))
                    throw;
            }
        }

        /// <summary>
        /// Logs off only after the user answers Yes in the confirmation box. A No answer leaves the
        /// entity untouched.
        /// </summary>
        [ActionMethod("Log Off", "Log Off Quadri DCM")]
        public static void LogOffEntity(object target)
        {
            try
            {
                if (target is ServerEntity)
                {
                    ServerEntity entity = target as ServerEntity;

                    if (MessageBox.Show(string.Format(Resource1.ServerConnectionLogOffMessage, entity.Name),
                        Resource1.ServerConnectionLogOffTitle, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                    {
                        entity.LogOff();
                    }
                }
            }
            catch (ServerAccessException serverException)
            {
                if (!ServerOperations.HandleServerAccessException(serverException))
                    throw;
            }
        }

        /// <summary>
        /// There is no try/catch here, so any exception from File.Delete or from reloading
        /// propagates to the caller.
        /// </summary>
        [ActionMethod("Remove", "Remove Quadri DCM Connection")]
        public static void RemoveEntity(object target)
        {
            if (target is ServerEntity)
            {
                ServerEntity entity = target as ServerEntity;

                if (MessageBox.Show(string.Format(Resource1.ServerConnectionRemoveMessage, entity.Name),
                    Resource1.ServerConnectionRemoveTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The connection file is deleted before the entities are reloaded, so the
                    // reload no longer picks up the removed connection.
                    System.IO.File.Delete(entity.ServerFileName);

                    ServerModelManager.Instance.LoadServerEntities();
                }

                // This runs whether or not the user confirmed, and only when the active form is an
                // AddQuadriCloudProject. Its explorer is re-initialised so it reflects the current
                // connection list.
                AddQuadriCloudProject form = Form.ActiveForm as AddQuadriCloudProject;
                if (form != null)
                {
                    form.InitExplorer();
                }
            }
        }

        /// <summary>
        /// The target must be a ServerEntity for the dialog to open, but the entity itself is not
        /// passed to the form.
        /// </summary>
        [ActionMethod("Add...", "Add Brimeto Quadri Connection")]
        public static void AddEntity(object target)
        {
            if (target is ServerEntity)
            {
                AddEntityForm frm = new AddEntityForm();
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Any exception from building or showing the edit form is caught and not rethrown. It is
        /// logged with its stack and shown to the user as a Fatal entry that names the connection
        /// file.
        /// </summary>
        [ActionMethod("EditServerProject...", "Edit Brimeto Quadri Connection")]
        public static void EditEntity(object target)
        {
            ServerEntity entity = target as ServerEntity;
            if (entity != null)
            {
                try
                {
                    EditEntityForm frm = new EditEntityForm(entity);
                    frm.ShowDialog();
                }
                catch (Exception ex)
                {
                    m_Log.Error("Exception when trying to open EditEntityForm", ex);
                    IUserLog userLog = ApplicationBase.GetUserLogger(MethodInfo.GetCurrentMethod().DeclaringType);
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(Resource1.Failed_to_Edit_Connection_File + " " + entity.ServerFileName);
                    userLog.Fatal(sb.ToString());
                }
            }
        }


        /// <summary>
        /// Process.Start with a file path opens the file with the shell's associated program for
        /// its extension.
        /// </summary>
        [ActionMethod(" Debug: Open Connections File")]
        public static void DebugOpenEntityFile(object target)
        {
            ServerEntity entity = target as ServerEntity;
            if (entity != null)
                System.Diagnostics.Process.Start(entity.ServerFileName);
        }

        /// <summary>
        /// Because GetQuadriModel falls back to the active model, a target that is not a
        /// QuadriModel deletes the local version of the active workset. When neither exists,
        /// nothing happens.
        /// </summary>
        [ActionMethod("Delete local version...", "You should only delete the local version of this project if you don't plan to work on this project anymore in the foreseeable future", "CanDeleteActiveWorkset")]
        public static void DeleteWorkset(object target)
        {
            try
            {
                QuadriModel quadriModel = GetQuadriModel(target);
                if (quadriModel != null)
                {
                    Operation operation = new Operation("DeleteWorkset");
                    m_Log.DebugFormat($"Deleting workset. Operation = {operation}");
                    ServerUI.DeleteWorkset(quadriModel, operation);
                }
            }
            catch (ServerAccessException serverException)
            {
                if (!ServerOperations.HandleServerAccessException(serverException))
                    throw;
            }
        }

        /// <summary>
        /// Uses the same target resolution as DeleteWorkset, so a target that is not a QuadriModel
        /// acts on the active model.
        /// </summary>
        [ActionMethod(" Debug: Disconnect Workset and Convert To Local", "Converts workset to a local model and removes all ties to server.\nRead-only is reset for all tasks and objects.", "CanDeleteActiveWorkset")]
        public static void DebugDisconnectWorkset(object target)
        {
            try
            {
                QuadriModel quadriModel = GetQuadriModel(target);
                if (quadriModel != null)
                {
                    Operation operation = new Operation("DisconnectWorkset");
                    m_Log.DebugFormat($"Disconnecting workset. Operation = {operation}");
                    ServerUI.DebugDisconnectWorkset(quadriModel, operation);
                }
            }
            catch (ServerAccessException serverException)
            {
                if (!ServerOperations.HandleServerAccessException(serverException))
                    throw;
            }
        }

        /// <summary>
        /// Takes no target and always acts on DataManager.ActiveModel. If the active model is not a
        /// QuadriModel, the method does nothing.
        /// </summary>
        [ActionMethod("Delete active Quadri DCM Connection...", "Delete Quadri DCM Connection", "CanDeleteActiveWorkset")]
        public static void DeleteActiveWorkset()
        {
            try
            {
                var activeModel = ApplicationBase.DataManager.ActiveModel as QuadriModel;
                if (activeModel != null)
                {
                    Operation operation = new Operation("DeleteActiveWorkset");
                    m_Log.DebugFormat($"Deleting active workset. Operation = {operation}");
                    ServerUI.DeleteWorkset(activeModel, operation);
                }
            }
            catch (ServerAccessException serverException)
            {
                if (!ServerOperations.HandleServerAccessException(serverException))
                    throw;
            }
        }


        /// <summary>
        /// The dialog is rate-limited to once per 30 days after the date stored by
        /// RemoveServerWorksetForm. Until then, only the remaining whole days are logged.
        /// </summary>
        [ActionMethod("Remove Quadri DCM workset...", "", "CanRemoveWorksets")]
        public static void RemoveWorksets()
        {
            RemoveServerWorksetForm form = new RemoveServerWorksetForm();
            DateTime currentRememberLaterDate = RemoveServerWorksetForm.CurrentRememberLaterDate();
            DateTime oneMonthAfterRememberLaterDate = currentRememberLaterDate.AddDays(30);

            // For example, if the remember-later date was 40 days ago, then date plus 30 is
            // already in the past and the dialog is shown. If it was 10 days ago, the dialog is
            // skipped.
            if (oneMonthAfterRememberLaterDate < DateTime.Now.ToUniversalTime())
            {
                DialogResult result = form.ShowDialog();
            }
            else
            {
                // Continuing the example: a date set 10 days ago leaves about 20 days.
                // TimeSpan.Days drops the fractional part, so 19.6 days is logged as 19.
                long ticks = oneMonthAfterRememberLaterDate.Ticks - DateTime.Now.Ticks;
                TimeSpan span = new TimeSpan(ticks);
                int days = span.Days;
                m_Log.DebugFormat("It's {0} days until remove workset dialog is shown again.", days);
            }
        }

        

        /// <summary>
        /// The licence is the only requirement. Sign-in state and active tools are not consulted.
        /// </summary>
        public static bool CanRemoveWorksets()
        {
            if (!ApplicationBase.AccessManager.IsLicensed)
                return false;

            return true;
        }


        /// <summary>
        /// Refreshes the reservation state of the target model or, failing that, of the active
        /// model.
        /// </summary>
        [ActionMethod("Refresh reservation status", "Refresh reservation status", "CanRefreshLockedBy")]
        public static void RefreshLockedBy(object target)
        {
            try
            {
                QuadriModel quadriModel = GetQuadriModel(target);
                if (quadriModel != null)
                {
                    Operation operation = new Operation("RefreshReservationStatus");
                    m_Log.DebugFormat($"Refreshing reservation status. Operation = {operation}");
                    ServerUI.RefreshReservationStatus(quadriModel, operation);
                }
                else
                {
                    // Reached only when neither the target nor the active model is a QuadriModel.
                    MessageBox.Show(Resource1.ServerActions_No_active_Quadri_Model, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                }
            }
            catch (ServerAccessException ex)
            {
                // The exception is logged before handling, so it is recorded even when the handler
                // deals with it.
                m_Log.Error("Got a ServerAccessException in RefreshLockedBy", ex);
                if (!ServerOperations.HandleServerAccessException(ex))
                    throw;
            }
        }

        [ActionMethod("Reserve", "Reserve", "CanReserve")]
        public static void ReserveAction(object target)
        {
            try
            {
                // Passes true. The selected-items-only variant below passes false to the same
                // Reserve call.
                Reserve.RunReserve(target, true, new Operation("Reserve"));
            }
            catch (ServerAccessException ex)
            {
                m_Log.Error("Got a ServerAccessException in ReserveAction", ex);
                if (!ServerOperations.HandleServerAccessException(ex))
                    throw;
            }
        }

        [ActionMethod("Release", "Release", "CanRelease")]
        public static void ReleaseAction(object target)
        {
            try
            {
                // Mirrors ReserveAction: true here, false in ReleaseSelectedItemsOnlyAction.
                Reserve.RunRelease(target, true, new Operation("Release"));
            }
            catch (ServerAccessException ex)
            {
                m_Log.Error("Got a ServerAccessException in ReleaseAction", ex);
                if (!ServerOperations.HandleServerAccessException(ex))
                    throw;
            }
        }

        /// <summary>
        /// Enabled by CanReserveSelectedItemsOnly, which demands shared, not-reserved folders whose
        /// parents allow individual reservations.
        /// </summary>
        [ActionMethod("Reserve selected item(s) only", "Reserve selected items only", "CanReserveSelectedItemsOnly")]
        public static void ReserveSelectedItemsOnlyAction(object target)
        {
            try
            {
                Reserve.RunReserve(target, false, new Operation("ReserveSelected"));
            }
            catch (ServerAccessException serverException)
            {
                if (!ServerOperations.HandleServerAccessException(serverException))
                    throw;
            }
        }

        [ActionMethod("Release selected item(s) only", "Release selected items only", "CanReleaseSelectedItemsOnly")]
        public static void ReleaseSelectedItemsOnlyAction(object target)
        {
            try
            {
                Reserve.RunRelease(target, false, new Operation("ReleaseSelected"));
            }
            catch (ServerAccessException serverException)
            {
                if (!ServerOperations.HandleServerAccessException(serverException))
                    throw;
            }
        }

        /// <summary>
        /// Both receive actions share this label and predicate. They differ only in the preview
        /// flag passed to QuadriDCMReceive and in the Operation name that appears in the logs.
        /// </summary>
        [ActionMethod("QuadriDCMReceive", "QuadriDCMReceive", "CanReceive")]
        public static void QuadriDCMReceiveActionWithPreview(object target)
        {
            try
            {
                QuadriModel quadriModel = GetQuadriModel(target);
                if (quadriModel != null)
                {
                    Operation operation = new Operation("Receive");
                    ServerUI.QuadriDCMReceive(quadriModel, true, operation);
                }
            }
            catch (ServerAccessException serverException)
            {
                if (!ServerOperations.HandleServerAccessException(serverException))
                    throw;
            }
        }

        /// <summary>
        /// Same as the preview variant but passes false, so ServerUI is asked to receive without
        /// showing a preview.
        /// </summary>
        [ActionMethod("QuadriDCMReceive", "QuadriDCMReceive", "CanReceive")]
        public static void QuadriDCMReceiveActionWithoutPreview(object target)
        {
            try
            {
                QuadriModel quadriModel = GetQuadriModel(target);
                if (quadriModel != null)
                {
                    Operation operation = new Operation("ReceiveWithoutPreview");
                    ServerUI.QuadriDCMReceive(quadriModel, false, operation);
                }
            }
            catch (ServerAccessException serverException)
            {
                if (!ServerOperations.HandleServerAccessException(serverException))
                    throw;
            }
        }

        /// <summary>
        /// Unlike the other actions, this one ignores the handler's result, so a
        /// ServerAccessException never leaves this method.
        /// </summary>
        [ActionMethod("Open Workset", "Display the Open Workset UI", "CanOpenServerWorkset")]
        public static void OpenServerWorkset()
        {
            try
            {
                ServerUI.OpenServerWorkset();
            }
            catch (ServerAccessException serverException)
            {
                ServerOperations.HandleServerAccessException(serverException);
            }
        }

        /// <summary>
        /// Requires that no comprehensive tool is running and that the user is licensed. Sign-in is
        /// not checked here, unlike CanOpenQuadriDCMProject.
        /// </summary>
        public static bool CanOpenServerWorkset()
        {            
            if(ApplicationBase.Instance.ToolManager.ActiveComprehensiveTool != null)
                return false;

            if (!ApplicationBase.AccessManager.IsLicensed)
                return false;

            return true;
        }

        /// <summary>
        /// The target is ignored. Both this toolbar action and the context-menu variant below only
        /// open the cloud projects panel through Join.
        /// </summary>
        [ActionMethod("Add Quadri DCM TaskType", "Add Quadri DCM TaskType", "CanOpenQuadriDCMProject")]
        public static void AddQuadriDCMProject(object target)
        {
            Join();
        }

        /// <summary>
        /// Checks run in order: no comprehensive tool, licensed, signed in. The first failure
        /// returns false.
        /// </summary>
        public static bool CanOpenQuadriDCMProject()
        {
            if (ApplicationBase.Instance.ToolManager.ActiveComprehensiveTool != null)
                return false;

            if (!ApplicationBase.AccessManager.IsLicensed)
                return false;

            if (!ApplicationBase.AccessManager.IsSignedIn)
                return false;

            return true;            
        }

        
        /// <summary>
        /// Has no predicate argument, so this context-menu entry carries no enabling check of its
        /// own, unlike AddQuadriDCMProject.
        /// </summary>
        [ActionMethod("Add Quadri DCM TaskType", "Add Quadri DCM TaskType")]
        public static void AddQuadriDCMProjectContextMenu(object target)
        {
            Join();                     
        }

        /// <summary>
        /// Works on ServerModel targets, which CanLogOffServer already limits to models that are
        /// logged on. Other targets do nothing.
        /// </summary>
        [ActionMethod("Log off", "Log off the server", "CanLogOffServer")]
        public static void LogOffServer(object target)
        {
            try
            {
                ServerModel serverModel = target as ServerModel;
                if (serverModel != null)
                {
                    ServerUI.LogOffFromServer(ServerModelManager.Instance, serverModel);
                }
            }
            catch (ServerAccessException serverException)
            {
                if (!ServerOperations.HandleServerAccessException(serverException))
                    throw;
            }
        }

        [ActionMethod("Modify", "Modify the server properties")]
        public static void ModifyServer(object target)
        {
            try
            {
                string message = "Trying to modify: ";

                ServerModel serverModel = target as ServerModel;
                if (serverModel != null)
                {
                    message += serverModel.ServerName;
                }
                else
                {
                    message += "<Not Given>";
                }

                MessageBox.Show(message);
            }
            catch (ServerAccessException serverException)
            {
                if (!ServerOperations.HandleServerAccessException(serverException))
                    throw;
            }
        }

        [ActionMethod("Remove", "Remove the server from the list")]
        public static void RemoveServer(object target)
        {
            try
            {
                string message = "Trying to remove: ";

                ServerModel serverModel = target as ServerModel;
                if (serverModel != null)
                {
                    message += serverModel.ServerName;
                }
                else
                {
                    message += "<Not Given>";
                }

                MessageBox.Show(message);
            }
            catch (ServerAccessException serverException)
            {
                if (!ServerOperations.HandleServerAccessException(serverException))
                    throw;
            }
        }

        /// <summary>
        /// Sets a wait cursor on the main form for the duration. The finally block restores the
        /// default cursor even when the check throws.
        /// </summary>
        [ActionMethod(" Debug: Check for local changes to read-only objects")]
        public static void DebugCheckForLocalChangesToReadOnlyObjects(object target)
        {
            Cyvovo.Beldalio.Beldalio.Instance.UI.MainForm.Cursor = Cursors.WaitCursor;
            try
            {
                QuadriModel quadriModel = GetQuadriModel(target);
                if (quadriModel != null)
                {
                    // A positive result goes to the user log as Fatal, naming the model. A clean
                    // result is shown in an information box instead.
                    if (Utilities.ChangesToReadOnlyObjects(quadriModel))
                    {
                        string message = string.Format(Resource1.MsgReadonlyFeaturesAreUpdated,
                            quadriModel.Name);
                        IUserLog userLog = ApplicationBase.GetUserLogger(MethodInfo.GetCurrentMethod().DeclaringType);
                        userLog.Fatal(message);
                    }
                    else
                    {
                        MessageBox.Show("There are no modifications of readonly objects", System.Windows.Forms.Application.ProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show(Resource1.ServerActions_No_active_Quadri_Model, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
            finally
            {
                Cyvovo.Beldalio.Beldalio.Instance.UI.MainForm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Shares with releaseReservations false. The only difference from
        /// ShareAndReleaseSelectedAction is that flag and the Operation name.
        /// </summary>
        [ActionMethod("ShareSelected", "ShareSelected", "CanShareSelected")]
        public static void ShareSelectedAction(object target)
        {
            Operation operation = new Operation("ShareSelected");
            m_Log.Info($"Sharing selected tasks. Operation = {operation}");
            ShareSelected(target, false, operation);
        }


        /// <summary>
        /// Same flow as ShareSelectedAction, but passes true so the share dialog also releases
        /// reservations.
        /// </summary>
        [ActionMethod("ShareAndReleaseSelected", "ShareAndReleaseSelected", "CanShareSelected")]
        public static void ShareAndReleaseSelectedAction(object target)
        {
            Operation operation = new Operation("ShareAndReleaseSelected");
            m_Log.Info($"Sharing and releasing selected tasks. Operation = {operation}");
            ShareSelected(target, true, operation);
        }
        /// <summary>
        /// The result depends only on whether a comprehensive tool is active.
        /// </summary>
        public static bool CanDoServerDefault()
        {
            if (!m_Initialized)
            {
                m_Initialized = true;
            }

            return !IsComprehensiveToolActive();
        }

        /// <summary>
        /// The &amp;&amp; chain short-circuits from left to right. The cheap checks on tools and
        /// models run before the task list is built, and QuadriModel.ReadOnly, a static flag, is
        /// checked last. Reserving needs at least one shared task that is still ReadOnly, which is
        /// how IsAnyTaskNotReserved marks a task as not reserved.
        /// </summary>
        public static bool CanReserve(object target)
        {
            return !IsComprehensiveToolActive()
                && IsFromActiveModel(target)
                && IsFromServer(target)
                && AnySharedTasksSelected(target)
                && IsAnyTaskNotReserved(target)
                && CheckReservePermission(target)
                && !QuadriModel.ReadOnly;
        }

        /// <summary>
        /// All() over an empty list returns true, so a target that yields no task types passes this
        /// check.
        /// </summary>
        private static bool CheckReservePermission(object target)
        {
            List<QuadriTaskType> selection = ServerUI.ConvertToTaskTypeList(target, false);
            return selection.All(CheckReservePermission);
        }

        /// <summary>
        /// A task type with no parent folder is always allowed. Otherwise the parent folder
        /// decides, given the task definition's tag, or null when the item is not a
        /// QuadriTaskDefinition.
        /// </summary>
        private static bool CheckReservePermission(QuadriTaskType taskType)
        {
            if (taskType.ParentFolder == null)
            {
                return true;
            }

            QuadriTaskDefinition taskDefinition = taskType as QuadriTaskDefinition;
            return taskType.ParentFolder.IsChildAllowTo((taskDefinition != null ? taskDefinition.TaskTypeTag : null), ChildPermission.Reserve);
        }

        /// <summary>
        /// Same chain as CanReserve, except that it needs at least one shared task that is not
        /// ReadOnly and it does not consult QuadriModel.ReadOnly.
        /// </summary>
        public static bool CanRelease(object target)
        {
            return !IsComprehensiveToolActive()
                && IsFromActiveModel(target)
                && IsFromServer(target)
                && AnySharedTasksSelected(target)
                && IsAnyTaskReserved(target)
                && CheckReservePermission(target);
        }

        /// <summary>
        /// When the resolved model's server properties carry a TcpsProjectId, selecting the task
        /// root disables this action, either alone or inside a list. Without a model, the
        /// null-conditional chain yields null and this extra rule is skipped.
        /// </summary>
        public static bool CanReserveSelectedItemsOnly(object target)
        {
            var quadriModel = GetQuadriModel(target);
            var loginWithBim360 = !string.IsNullOrEmpty(quadriModel?.ServerSource?.Properties?.TcpsProjectId);
            if (loginWithBim360)
            {
                if (target is List<object> list)
                {
                    // quadriModel is non-null here, because loginWithBim360 can only be true when
                    // the whole ?. chain resolved.
                    if (list.Contains(quadriModel.TaskRoot)) return false;
                }
                else
                {
                    if (target == quadriModel?.TaskRoot) return false;
                }
            }

            // Beyond the shared checks, it needs a shared, not-reserved folder or composite
            // definition in the selection. Every selected folder must also allow individual
            // reservations.
            return !IsComprehensiveToolActive()
                   && IsFromActiveModel(target)
                   && IsFromServer(target)
                   && AnySharedNotReservedFoldersSelected(target)
                   && AllFoldersAllowsIndividualReservations(target)
                   && CheckReservePermission(target)
                   && !QuadriModel.ReadOnly;
        }

        /// <summary>
        /// The release counterpart: it needs a shared folder that is already reserved, meaning not
        /// ReadOnly, and, like CanRelease, it skips the QuadriModel.ReadOnly check.
        /// </summary>
        public static bool CanReleaseSelectedItemsOnly(object target)
        {
            return !IsComprehensiveToolActive()
                && IsFromActiveModel(target)
                && IsFromServer(target)
                && AnySharedReservedFoldersSelected(target)
                && AllFoldersAllowsIndividualReservations(target)
                && CheckReservePermission(target);
        }

        
        /// <summary>
        /// A null target is replaced by the active model, so toolbar calls without a selection are
        /// judged against the open workset.
        /// </summary>
        public static bool CanReceive(object target)
        {
            if(target == null)
                target = Cyvovo.Core.Application.ApplicationBase.DataManager.ActiveModel;
            
            // IsLoggedInIfRequired is last, so licence and sign-in are consulted only for a model
            // from the server that is active.
            return !IsComprehensiveToolActive() 
                && IsFromActiveModel(target)
                && IsFromServer(target)
                && IsLoggedInIfRequired();
        }

        /// <summary>
        /// Needs no selection; the model comes from the target or the active model through
        /// IsFromServer.
        /// </summary>
        public static bool CanRefreshLockedBy(object target)
        {
            return !IsComprehensiveToolActive()
                && IsFromActiveModel(target)
                && IsFromServer(target)
                && !QuadriModel.ReadOnly;
        }

        public static bool CanShowWhatsNewOnServer(object target)
        {
            return !IsComprehensiveToolActive() && IsFromActiveModel(target) && IsFromServer(target);
        }

        /// <summary>
        /// IsFromServer resolves a target that is not a model to the active model, so this
        /// predicate can still be true for items in the open workset.
        /// </summary>
        public static bool CanDeleteActiveWorkset(object target)
        {
            //We never want to delete from an active model
            return !IsComprehensiveToolActive() && IsFromServer(target) && !QuadriModel.ReadOnly;
        }

        public static bool CanOpenFromServer(object target)
        {
            return !IsComprehensiveToolActive();
        }


        /// <summary>
        /// Lets other components veto sharing. When several handlers are attached, invoking the
        /// multicast delegate returns only the last handler's result.
        /// </summary>
        public static event CanShareHandler CanShareTarget;

        /// <summary>
        /// A null target is replaced by the active model before the veto event and the checks run.
        /// </summary>
        public static bool CanShare(object target)
        {
            if (target == null)
                target = Cyvovo.Core.Application.ApplicationBase.DataManager.ActiveModel;

            // The event is given the target itself here. CanShareSelected gives it the model of
            // the first selected task instead.
            if (!(CanShareTarget == null))
            {
                if (!CanShareTarget(target))
                    return false;
            }

            // HasDataToShare is asked of the resolved model, not of the selection, so any pending
            // change in the model enables Share.
            return !IsComprehensiveToolActive() 
                && IsFromActiveModel(target)
                && IsFromServer(target)
                && HasDataToShare(target)
                && !QuadriModel.ReadOnly;
        }

        /// <summary>
        /// Only ServerModel targets qualify, and only while they are not logged on. This mirrors
        /// CanLogOffServer.
        /// </summary>
        public static bool CanLogOnServer(object target)
        {
            ServerModel serverModel = target as ServerModel;
            if (serverModel == null)
            {
                return false;
            }

            return !serverModel.IsLoggedOn;
        }

        public static bool CanLogOffServer(object target)
        {
            ServerModel serverModel = target as ServerModel;
            if (serverModel == null)
            {
                return false;
            }

            return serverModel.IsLoggedOn;
        }

        /// <summary>
        /// Guards run in a fixed order and each returns false early. The task list is built only
        /// after the model-level checks pass.
        /// </summary>
        public static bool CanShareSelected(object target)
        {
            if (target == null)
                return false;

            if (IsComprehensiveToolActive())
                return false;

            if (!IsFromActiveModel(target))
                return false;

            if (!IsFromServer(target))
                return false;

            if (QuadriModel.ReadOnly)
                return false;

            // The false flag here differs from the true flag used by the reservation helpers when
            // converting the target.
            List<QuadriTaskType> selection = ServerUI.ConvertToTaskTypeList(target, false);

            // Any selected folder with read only task? If so we don't want to share.

            if (selection.Any(t => t.ReadOnly))
                return false;

            // Only the first selected task's model is offered to the veto event, on the assumption
            // that all items come from one model, which IsFromActiveModel has already checked.
            if (!(CanShareTarget == null))
            {
                if (selection.Count > 0)
                {
                    if (!CanShareTarget((selection[0] as QuadriTaskType).Model))
                        return false;
                }
            }

            // Returns true at the first task with changes. An empty selection, or one with no
            // changed tasks, ends in false.
            foreach (QuadriTaskType task in selection)
            {
                if (Utilities.TaskTypeHasChanges(task))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Runs before a workset file is opened. Both checks must pass:
        /// TransactionControl.CanOpenWorkset first, then the internal stream version check. The
        /// first failure stops the open.
        /// </summary>
        private static bool ModelPreValidation(string quadriModelFilename)
        {
            Operation operation = new Operation("OpenWorkset");
            m_Log.Info($"Model pre-validation called before opening workset. Operation = {operation}");

            if (!new TransactionControl(quadriModelFilename, operation).CanOpenWorkset())
            {
                return false;
            }

            return ServerUI.IsInternalStreamVersionOK(quadriModelFilename, operation);
        }

        // ************************************************************************************
        // Background receive feature.
        // Disabled by default. Enable by the setting 'BackgroundReceiveEnable'.
        // *************************************************************************************
        private static bool ServerModelOpened(string quadriModelFilename)
        {
            // Set in settings whether we should enable this "hidden" feature?
            Cyvovo.Beldalio.Properties.Settings pluginSettings = Cyvovo.Beldalio.Properties.Settings.Default;
            // The workset path minus its extension is used as the key. Only worksets whose
            // properties carry a TcpsProjectId are eligible. Proxy settings from configuration are
            // copied in, and a sign-on is attempted with its last flag false. After that, a
            // dedicated thread signs on again with true and starts the server's receive loop.
            if (!pluginSettings.BackgroundReceiveEnable)
                return false;

            Operation operation = new Operation("BackgroundReceive");
            m_Log.Info($"Workset opened. Checking if server supports background receive. Operation = {operation}");

            // For example, dir\Road.QuadriModel becomes dir\Road. ServerModelClosed builds the key
            // the same way, and the two must stay identical or the thread is never found on close.
            string qFileName = Path.GetDirectoryName(quadriModelFilename) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(quadriModelFilename);
            ServerProperties worksetProperties = Utilities.getWorksetProperties(qFileName);

            // Without a TcpsProjectId there is nothing to receive from, so the feature stays off
            // for this workset.
            if (string.IsNullOrEmpty(worksetProperties.TcpsProjectId))
                return false;

            // NB For some reason we cannot leave this out?
            worksetProperties.ProxySetting = (ProxyState)BeldalioConfiguration.ProxySetting;
            worksetProperties.ProxyName = BeldalioConfiguration.ProxyName;
            worksetProperties.ProxyPort = BeldalioConfiguration.ProxyPort.ToString();

            bool loginCancelled;
            if (!Utilities.DoSingleSignOnLogin(worksetProperties, operation, out loginCancelled, false))
            {
                // NB We don't have to worry because if the retry here does also fail a bit later we get
                // a login dialog popping up, when trying to send.... or in case of receive CDU....
                // But we do have to have a 2nd attempt here, so that we have valid credentials BEFORE
                // we pass over the server properties in the thread below.....
                m_Log.Info($"Single sign on failed when preparing for background receive.");
                return false;
            }

            m_Log.Info("Background receive starting...");

            // The lambda captures the key, the interval from settings, the prepared properties and
            // the operation. The thread is started before it is recorded in the dictionary.
            Thread thread = new Thread(() => BackgroundReceive(qFileName, pluginSettings.BackgroundReceiveIntervalMinutes, worksetProperties, operation));
            thread.Start();
            m_Log.Info(string.Format("Background receive started in thread {0}", thread.ManagedThreadId));
            // Dictionary.Add throws on an existing key, while Remove on a missing key just returns
            // false. Removing first lets a reopened workset replace its entry.
            backgroundReceiveThreads.Remove(qFileName); // make sure that it's not there already
            backgroundReceiveThreads.Add(qFileName, thread);

            return true;
        }

        /// <summary>
        /// Maps each workset path without extension to its background receive thread. It is read
        /// and written from the open and close callbacks.
        /// </summary>
        private static Dictionary<string, Thread> backgroundReceiveThreads = new Dictionary<string, Thread>();

        /// <summary>
        /// Runs on the background thread. A ServerAccessException during sign-on counts as a failed
        /// login, but other exceptions are not caught here. The receive call is reached only when
        /// login succeeds and the server reports support, and it gets the interval and the
        /// operation's string form.
        /// </summary>
        private static void BackgroundReceive(string quadriFilename, int backgroundReceiveIntervalMinutes, ServerProperties worksetProperties, Operation operation)
        {
            bool loginResult = false;
            try
            {
                m_Log.Info("Start DoSingleSignOnLogin.");
                // Single-sign on login
                bool loginCancelled;
                loginResult = Utilities.DoSingleSignOnLogin(worksetProperties, operation, out loginCancelled, true);
                m_Log.Info("End DoSingleSignOnLogin.");
            }
            catch (ServerAccessException)
            {
                loginResult = false;
            }

            if (!loginResult)
            {
                m_Log.Info("Could not logon to the model server.");
            }
            else if (!ServerManagerFactory.Instance().isBackgroundReceiveSupported())
            {
                m_Log.Info("Background receive not supported by server.");
            }
            else
            {
                ServerManagerFactory.Instance().backgroundReceive(quadriFilename, worksetProperties, backgroundReceiveIntervalMinutes, operation.ToString());
            }
        }

        /// <summary>
        /// The thread is aborted and its entry removed only while the thread is still alive. The
        /// entry of a finished thread stays until the next open for that path replaces it. The
        /// method returns true in every case.
        /// </summary>
        private static bool ServerModelClosed(string quadriModelFilename)
        {
            string qFileName = Path.GetDirectoryName(quadriModelFilename) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(quadriModelFilename);

            if (backgroundReceiveThreads.ContainsKey(qFileName))
            {
                if (backgroundReceiveThreads[qFileName].IsAlive)
                {
                    backgroundReceiveThreads[qFileName].Abort();
                    backgroundReceiveThreads.Remove(qFileName);
                }
            }
            return true;
        }
        /// <summary>
        /// Returns the target if it is a QuadriModel, otherwise the active model if that is one,
        /// and otherwise null. Many actions rely on this fallback to act on the open workset.
        /// </summary>
        private static QuadriModel GetQuadriModel(object target)
        {
            return target as QuadriModel ?? ApplicationBase.DataManager.ActiveModel as QuadriModel;
        }

        private static bool IsComprehensiveToolActive()
        {
            return Cyvovo.Beldalio.Beldalio.Instance.ToolManager.ActiveComprehensiveTool != null;
        }

        /// <summary>
        /// A positive TaskTypeID is what these helpers treat as shared. Here, shared and not
        /// ReadOnly counts as reserved.
        /// </summary>
        private static bool IsAnyTaskReserved(object target)
        {
            List<QuadriTaskType> selection = ServerUI.ConvertToTaskTypeList(target, true);
            foreach (QuadriTaskType taskType in selection)
            {
                if (taskType.TaskTypeID > 0 && !taskType.ReadOnly)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The inverse test: a shared task that is ReadOnly counts as not yet reserved, which is
        /// what CanReserve needs.
        /// </summary>
        private static bool IsAnyTaskNotReserved(object target)
        {
            List<QuadriTaskType> selection = ServerUI.ConvertToTaskTypeList(target, true);
            foreach (QuadriTaskType taskType in selection)
            {
                if (taskType.TaskTypeID > 0 && taskType.ReadOnly)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True at the first positive TaskTypeID. Items with an ID of zero or less are ignored.
        /// </summary>
        private static bool AnySharedTasksSelected(object target)
        {
            List<QuadriTaskType> selection = ServerUI.ConvertToTaskTypeList(target, true);
            foreach (QuadriTaskType taskType in selection)
            {
                if (taskType.TaskTypeID > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Like IsAnyTaskNotReserved, but the item must also be a QuadriCompositeTaskDefinition or
        /// a QuadriTaskFolder, and the list is built with the false flag.
        /// </summary>
        private static bool AnySharedNotReservedFoldersSelected(object target)
        {
            List<QuadriTaskType> selection = ServerUI.ConvertToTaskTypeList(target, false);
            foreach (QuadriTaskType taskType in selection)
            {
                if (taskType.TaskTypeID > 0 && taskType.ReadOnly)
                {
                    if (taskType is QuadriCompositeTaskDefinition || taskType is QuadriTaskFolder)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reserved counterpart of the check above: a shared folder or composite definition that is
        /// not ReadOnly.
        /// </summary>
        private static bool AnySharedReservedFoldersSelected(object target)
        {
            List<QuadriTaskType> selection = ServerUI.ConvertToTaskTypeList(target, false);
            foreach (QuadriTaskType taskType in selection)
            {
                if (taskType.TaskTypeID > 0 && !taskType.ReadOnly)
                {
                    if (taskType is QuadriCompositeTaskDefinition || taskType is QuadriTaskFolder)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A List&lt;object&gt; target passes only if every element is in the active model, and
        /// All() makes an empty list pass. Any other target is checked as a single object.
        /// </summary>
        private static bool IsFromActiveModel(object target)
        {
            if (!(target is List<object>))
                return IsObjectFromActiveModel(target);

            List<object> list = target as List<object>;
            return list.All(IsObjectFromActiveModel);
        }

        /// <summary>
        /// Only models, task definitions and task folders yield a model. For any other object,
        /// model stays null, so the result is true only when no model is active.
        /// </summary>
        private static bool IsObjectFromActiveModel(object target)
        {
            QuadriModel model = null;

            if (target is QuadriModel)
            {
                model = target as QuadriModel;
            }

            else if (target is QuadriTaskDefinition)
            {
                QuadriTaskDefinition taskDefinition = target as QuadriTaskDefinition;
                model = taskDefinition.Model;
            }
            else if (target is QuadriTaskFolder)
            {
                QuadriTaskFolder taskFolder = target as QuadriTaskFolder;
                model = taskFolder.Model;
            }

            return model == Cyvovo.Core.Application.ApplicationBase.DataManager.ActiveModel;
        }

        /// <summary>
        /// Uses the same fallback as GetQuadriModel, so a selection that is not a model is judged
        /// by the active model.
        /// </summary>
        private static bool IsFromServer(object target)
        {
            QuadriModel quadriModel = GetQuadriModel(target);
            return quadriModel != null && quadriModel.IsFromServer();
        }

        /// <summary>
        /// A missing model means nothing to share. Otherwise the model's own HasDataToShare flag
        /// decides.
        /// </summary>
        private static bool HasDataToShare(object target)
        {
            QuadriModel quadriModel = GetQuadriModel(target);
            if (quadriModel == null)
                return false;

            return quadriModel.HasDataToShare;
        }

        /// <summary>
        /// Returns false only when the connect succeeds and the server's instance info says
        /// selective sharing is unsupported. No model, no instance info, or a failed connect all
        /// return true. loginCancelled is set by the connect call, and callers read it only after a
        /// false result.
        /// </summary>
        private static bool IsShareSelectedTasksSupport(object target, Operation operation, out bool loginCancelled)
        {
            loginCancelled = false;

            QuadriModel model = GetQuadriModel(target);
            if (model == null)
            {
                return true; // No model => no API support!
            }

            string modelName = Utilities.GetQuadriModelNameFromQuadriModel(model);
            bool proxyLoginCancelled;
            if (ServerUI.QuadriDCMConnect(modelName, model, operation, out loginCancelled, out proxyLoginCancelled))
            {
                QuadriInstanceInfo quadriInstanceInfo = ServerManagerFactory.Instance().getQuadriInstanceInfo();
                if (quadriInstanceInfo == null)
                {
                    return true; // No API = old API
                }
                else
                {
                    return quadriInstanceInfo.ShareSelectedTasksSupport;
                }
            }

            return true; // Do not show Error if the QuadriDCMConnect failed.
        }

        /// <summary>
        /// Only the ITaskFolder items are checked, each with a null tag. Other task types are
        /// ignored, so a selection without folders passes. The debug log records both counts, for
        /// example 5 items and 2 folders.
        /// </summary>
        private static bool AllFoldersAllowsIndividualReservations(object target)
        {
            List<QuadriTaskType> taskList = ServerUI.ConvertToTaskTypeList(target, false);

            m_Log.DebugFormat("AllFoldersAllowsIndividualReservations [taskList.Count:{0}, ITaskFolder count:{1}", taskList.Count, taskList.OfType<ITaskFolder>().Count());

            return taskList.OfType<ITaskFolder>().All(t => t.IsChildAllowTo(null, ChildPermission.Reserve));
        }

        /// <summary>
        /// An empty selection returns without any message. An unsupported server shows a warning,
        /// unless the user cancelled the login. The dialog then does the actual sharing with the
        /// chosen release flag.
        /// </summary>
        private static void ShareSelected(object target, bool releaseReservations, Operation operation)
        {
            List<QuadriTaskType> selection = ServerUI.ConvertToTaskTypeList(target, false);

            if (selection.Count == 0)
                return;

            bool loginCancelled;
            if (!IsShareSelectedTasksSupport(target, operation, out loginCancelled))
            {
                if (loginCancelled)
                {
                    return;
                }
                else
                {
                    // The warning is shown only when the server answered and lacks selective share
                    // support, not when the login was cancelled.
                    Cyvovo.Core.UI.VnMessageBox.Show(Cyvovo.Beldalio.Beldalio.Instance.MainForm, Resource1.SelectTasksToShare_Error_NotSupportedByServer, Resource1.ShareSelectedTitle, MessageBoxButtons.OK, Cyvovo.Core.UI.VnMessageBoxIcon.Warning);

                    m_Log.Debug("Return after getting false from IsShareSelectedTasksSupport(target)");

                    return;
                }
            }

            // A missing model is only logged. The dialog still receives whatever
            // FindModelFromTarget returned.
            QuadriModel model = ServerUI.FindModelFromTarget(target);
            if (model == null)
                m_Log.Debug("Could not find Quadri model from target.");

            SelectTasksToShareDialog.ShareSelectedTasksDialog shareSelectedTasksDialog = new SelectTasksToShareDialog.ShareSelectedTasksDialog(model, selection, releaseReservations, operation);
            shareSelectedTasksDialog.ShowDialog();

        }

        [ActionMethod("ShareSelectedSilentlyAction", "ShareSelectedSilentlyAction", "CanShareSelected")]
        public static void ShareSelectedSilentlyAction(object target)
        {
            // This action is unlike other actions since we expect the last object in list to be a string containing a description.
            string description = string.Empty;

            // Only a List<object> whose last element is a string supplies a description. For
            // example, [taskA, "weekly update"] gives "weekly update", and any other target keeps
            // the empty string. The whole list, string included, is still passed on as the target.
            List<object> arguments = target as List<object>;
            if (arguments != null && arguments.Count >= 1 && (arguments[arguments.Count - 1] is string))
            {
                description = (string)arguments[arguments.Count - 1];
            }

            Operation operation = new Operation("ShareSelectedSilent");
            m_Log.Info($"Share selected tasks silently. Operation = {operation}");
            ShareSelectedSilently(target, description, false, operation);
        }

        /// <summary>
        /// Shares with no dialog. Failures are logged rather than shown, and ServerAccessExceptions
        /// are not rethrown even when the handler cannot deal with them.
        /// </summary>
        private static void ShareSelectedSilently(object target, string description, bool releaseReservations, Operation operation)
        {
            List<QuadriTaskType> selection = ServerUI.ConvertToTaskTypeList(target, false);

            // When no task types come out of the target, the whole model is shared and
            // itemsToShare stays null.
            bool shareAll = selection.Count == 0;

            bool loginCancelled;
            if (!IsShareSelectedTasksSupport(target, operation, out loginCancelled))
            {
                if (loginCancelled)
                {
                    return;
                }
                else
                {
                    m_Log.Debug("Return after getting false from IsShareSelectedTasksSupport(target)");

                    return;
                }
            }

            QuadriModel model = ServerUI.FindModelFromTarget(target);
            if (model == null)
                m_Log.Debug("Could not find Quadri model from target.");

            string modelName = Utilities.GetQuadriModelNameFromQuadriModel(model);

            // Both maps are filled by reference by the download call. They are then handed to
            // getShareDependencies so it can work out what must be shared along with the chosen
            // task types.
            Dictionary<int, HashSet<int>> conflictingTaskTypeIds = new Dictionary<int, HashSet<int>>();
            Dictionary<int, HashSet<int>> unfinishedTaskTypes = new Dictionary<int, HashSet<int>>();

            List<int> taskTypeIds = new List<int>();
            foreach (QuadriTaskType taskType in selection)
            {
                taskTypeIds.Add(taskType.TaskTypeID);
            }

            ItemsToShare itemsToShare = null;
            // Dependencies are computed only for a non-empty selection. Result objects are
            // downloaded into the task types first, so the dependency query sees the conflicting
            // and unfinished ids.
            if (selection != null && selection.Count > 0)
            {
                ServerProperties worksetProperties = Utilities.getWorksetProperties(model);
                ServerManagerFactory.Instance().downloadResultObjectsToTaskTypes(modelName, worksetProperties, ref conflictingTaskTypeIds, ref unfinishedTaskTypes, operation.ToString());

                itemsToShare = ServerManagerFactory.Instance().getShareDependencies(modelName, model.TaskTree.TaskManagerPtr, taskTypeIds, conflictingTaskTypeIds, unfinishedTaskTypes);
            }

            try
            {
                // A false return from Share.Run is only logged. The locally-changed flag is
                // refreshed either way, so the UI reflects whatever was shared.
                if (!Share.Run(model, releaseReservations, shareAll, itemsToShare, operation, description))
                {
                    m_Log.Error("Share failed");
                }

                ServerUI.RefreshLocallyChangedFlag(model);
            }
            catch (ServerAccessException sae)
            {
                m_Log.Error("Exception while running share silently!", sae);

                if (!ServerOperations.HandleServerAccessException(sae))
                {
                    m_Log.Error("Cannot handle the server exception", sae);
                }
            }
        }

        [ActionMethod("ReceiveSilentlyAction", "ReceiveSilentlyAction", "CanReceive")]
        public static void ReceiveSilentlyAction(object target)
        {
            ReceiveSilently(target);
        }

        /// <summary>
        /// Receives without preview. As in ShareSelectedSilently, a missing model is only logged,
        /// and server exceptions are logged but not rethrown.
        /// </summary>
        private static void ReceiveSilently(object target)
        {
            QuadriModel model = ServerUI.FindModelFromTarget(target);
            if (model == null)
                m_Log.Debug("Could not find Quadri model from target.");

            try
            {
                Operation operation = new Operation("ReceiveSilent");
                m_Log.Info($"Receive silently. Operation = {operation}");
                ServerUI.QuadriDCMReceive(model, false, operation);
            }
            catch (ServerAccessException sae)
            {
                m_Log.Error("Exception while running receive silently!", sae);

                if (!ServerOperations.HandleServerAccessException(sae))
                {
                    m_Log.Error("Cannot handle the server exception", sae);
                }
            }
        }
        /// <summary>
        /// When the product name matches the viewer name in this string, being signed in is enough.
        /// For every other product the user must be both licensed and signed in.
        /// </summary>
        private static bool IsLoggedInIfRequired()
        {
            if (System.Windows.Forms.Application.ProductName == "QuadriViewer") return Cyvovo.Core.Application.ApplicationBase.AccessManager.IsSignedIn;
            if (!Cyvovo.Core.Application.ApplicationBase.AccessManager.IsLicensed)
                return false;

            if (!ApplicationBase.AccessManager.IsSignedIn)
                return false;

            return true;
        }

        /// <summary>
        /// All Add TaskType actions end here, showing the cloud projects panel in the backstage
        /// view.
        /// </summary>
        private static void Join()
        {            
            CloudProjectsPanel.ShowCloudProjectsPanelInBackstage();
        }
    }
}
