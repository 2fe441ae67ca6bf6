using System;
using System.Diagnostics;
using System.Drawing;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils;
using log4net;
using Microsoft.WindowsAPICodePack.Taskbar;
using QuadriBIMClientAPI.Model;
using static Cyvovo.Beldalio.Core.Server.UI.TransactionMetaData;
using Cyvovo.Core.Application;
using Cyvovo.Core.Log;
using Cyvovo.Beldalio;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    public class ServerOperations
    {
        #region Private fields

        private static int m_TotalNumberOfSteps;

        private static int m_CurrentProgress;

        private static QuadriBIMClientAPI.Model.Event m_CurrentStatusMessage;

        private static IUserLog m_UserLog;

        private static WorkerDelegate m_WorkToDo;

        private static bool m_Result;

        private static string m_Header;

        private static string m_HeaderDescription;

        private static int m_TickCount;

        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static ProgressDialogBox m_ProgressDialogBox;

        private static bool m_AbortEnabled;

        private static bool m_ThrowDebugExceptionEnabled;

        private static object m_LockObject = new object();

        private const int m_LimitForUsingDetailsDialog = 1000;

        private static Operation m_Operation;

        #endregion

        #region Public static methods

        public static bool StartProcess(
            Operation operation,
            string header,
            string headerDescription,
            int totalNumberOfSteps,
            ProgressDialogBox.OperationMode operationMode,
            WorkerDelegate workToDo)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            m_UserLog = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);

            m_Log.Debug($"Enter ServerOperations.StartProcess [header = '{header}', operation = {operation}]");

            m_Header = header;
            m_HeaderDescription = headerDescription;
            m_WorkToDo = workToDo;
            // Progress only moves forward, so it must be reset to 0 here. Otherwise a value of 100
            // from an earlier operation would block every update in this one.
            m_CurrentProgress = 0;
            m_CurrentStatusMessage = new QuadriBIMClientAPI.Model.Event();
            m_AbortEnabled = true;
            m_ThrowDebugExceptionEnabled = false;
            m_TotalNumberOfSteps = totalNumberOfSteps;
            m_Operation = operation;
            m_ProgressDialogBox = null;
            SetUpProgressCallbacks();

            try
            {
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
                // The dialog is shown modally on a thread-pool thread, so the calling thread is
                // not blocked and can run the work at once. The dialog may not exist yet when the
                // work starts, so Interrupted, ParentForm and the debug members must cope with a
                // null dialog.
                System.Threading.Tasks.Task.Run(() =>
                {
                    StartProgressDialogBox(operationMode);
                });
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed

                // The work runs on the calling thread, not on the dialog thread. m_Result is read
                // only after DoWork returns, and it stays false if a handled ServerAccessException
                // ends the work.
                DoWork();
                return m_Result;
            }
            finally
            {
                // Unsubscribing in finally keeps the singleton server callbacks from holding these
                // handlers after the operation, even when DoWork rethrows.
                TearDownProgressCallbacks();
                m_Log.DebugFormat("Exit ServerOperations.StartProcess [used: {0} ms, header: '{1}']", sw.ElapsedMilliseconds, header);
            }
        }

        private static void StartProgressDialogBox(ProgressDialogBox.OperationMode operationMode)
        {
            ProgressDialogBox dialog = new ProgressDialogBox(m_Header, m_HeaderDescription, operationMode);
            m_ProgressDialogBox = dialog;

            // Centres the dialog on the main form. For example, a form at X=100 and 800 wide, with
            // a dialog 300 wide, gives X = 100 + 400 - 150 = 350.
            dialog.Location = new Point(
                ApplicationBase.Instance.MainForm.Location.X + ApplicationBase.Instance.MainForm.Size.Width / 2 - dialog.Size.Width / 2,
                ApplicationBase.Instance.MainForm.Location.Y + ApplicationBase.Instance.MainForm.Size.Height / 2 - dialog.Size.Height / 2);

            dialog.ShowDialog();

            // Once closed, the dialog no longer owns dialogs or reports interruption.
            Interlocked.CompareExchange(ref m_ProgressDialogBox, null, dialog);
        }

        private static void DoWork()
        {
            QuadriBIMClientAPI.Model.ServerManagerFactory.Instance().progressReset();

            SetProgress(3);

            try
            {
                LogServerOpBegin(m_Header);

                m_Result = m_WorkToDo();

                return;
            }
            catch (ServerAccessException saException)
            {
                m_Log.Error("ServerAccessException in DoWork!", saException);

                // Progress is pushed to 100 before the error dialog opens, so the progress dialog
                // can finish first.
                SetProgress(100);

                // A false result means the exception asks for Attachment handling, which leaves
                // the message to the caller. The exception is rethrown unchanged for that reason.
                if (!HandleServerAccessException(saException))
                {
                    throw;
                }

                m_Result = false;
            }
            finally
            {
                // LogServerOpEnd runs before the final SetProgress(100), and it reads m_Result to
                // choose the completed or failed text. That result must already be set at this
                // point.
                LogServerOpEnd(m_Header);
                SetProgress(100);
            }
        }

        public static void SetProgress(double progress)
        {
            // The value is truncated toward zero before clamping, so 99.9 becomes 99. The value is
            // then clamped to the range 0 to 100.
            int progressNew = (int)progress;

            if (progressNew < 0)
            {
                progressNew = 0;
            }

            if (progressNew > 100)
            {
                progressNew = 100;
            }

            // Updates that do not raise progress are ignored, so the bar never moves backwards.
            // The comparison is made outside the lock, so two racing callers might store values
            // out of order.
            if (progressNew > m_CurrentProgress)
            {
                lock (m_LockObject)
                {
                    m_CurrentProgress = progressNew;
                }
            }
        }

        public static void SetMessage(QuadriBIMClientAPI.Model.Event message)
        {
            lock (m_LockObject)
            {
                m_CurrentStatusMessage = message;
            }
        }

        public static void NextSubOperationStarted(string userMessage, string devMessage)
        {
            QuadriBIMClientAPI.Model.ServerManagerFactory.Instance().timingLogSubOperationBegin(userMessage, devMessage);
        }

        public static void CurrentSubOperationCompleted()
        {
            QuadriBIMClientAPI.Model.ServerManagerFactory.Instance().timingLogSubOperationEnd();
        }

        public static void ReportValidationError(QuadriBIMClientAPI.Model.ValidationError validationError)
        {
            m_UserLog.Error(validationError.OracleErrorMessage);
        }

        private static void SetUpProgressCallbacks()
        {
            QuadriBIMClientAPI.Model.ServerCallback.Instance().SetProgressEvent += SetProgress;
            QuadriBIMClientAPI.Model.ServerCallback.Instance().SetMessageEvent += SetMessage;
            QuadriBIMClientAPI.Model.ServerCallback.Instance().SetValidationErrorEvent += ReportValidationError;
        }

        private static void TearDownProgressCallbacks()
        {
            QuadriBIMClientAPI.Model.ServerCallback.Instance().SetProgressEvent -= SetProgress;
            QuadriBIMClientAPI.Model.ServerCallback.Instance().SetMessageEvent -= SetMessage;
            QuadriBIMClientAPI.Model.ServerCallback.Instance().SetValidationErrorEvent -= ReportValidationError;
        }

        private static void LogServerOpBegin(string operation)
        {
            // Environment.TickCount wraps about every 24.9 days. Subtracting the two int values in
            // LogServerOpEnd still gives the right interval for any operation shorter than that.
            m_TickCount = System.Environment.TickCount;

            QuadriBIMClientAPI.Model.ServerManagerFactory.Instance().timingLogStart(operation, m_TotalNumberOfSteps, m_Operation.ToString());
            SetTaskBarState(TaskbarProgressBarState.Indeterminate);
        }

        private static void LogServerOpEnd(string operation)
        {
            // Coordinates one server operation at a time through static state: a modal progress
            // dialog, the progress and status values the dialog reads, timing logs and the taskbar
            // state. Running two operations at once would overwrite each other's fields.
            int tickCount = System.Environment.TickCount;

            int dt = tickCount - m_TickCount;
            TimeSpan elapsed = new TimeSpan(0, 0, 0, 0, milliseconds: dt);
            string elapsedString = elapsed.ToString();

            // TimeSpan.ToString prints seven fractional digits. Because the ticks come from whole
            // milliseconds, the last four digits are always zero, so 00:00:01.2340000 is shortened
            // to 00:00:01.234. A whole second prints with no fraction and is left as it is.
            if (elapsedString.EndsWith("0000"))
            {
                elapsedString = elapsedString.Substring(0, elapsedString.Length - 4);
            }

            string logLine = string.Format(
                "{0} {1}. {2} {3}", 
                operation, 
                m_Result ? Resource1.ServerOperationsCompletedMsg : Resource1.ServerOperationsFailedMsg,
                Resource1.ServerOperationsTimeSpentMsg,
                elapsedString);

            IUserLog log = ApplicationBase.GetUserLogger(typeof(ServerOperations));
            log.Info(logLine);

            QuadriBIMClientAPI.Model.ServerManagerFactory.Instance().timingLogStop();

            SetTaskBarState(TaskbarProgressBarState.NoProgress);
        }

        private static void SetTaskBarState(TaskbarProgressBarState state)
        {
            if (!TaskbarManager.IsPlatformSupported)
            {
                return;
            }

            // After the first failure, the taskbar is never touched again for the rest of the
            // process. This keeps a failing shell from logging an error on every operation.
            if (ExceptionFromTaskbarManager)
            {
                return;
            }

            try
            {
                TaskbarManager.Instance.SetProgressState(state); 
            }
            catch (Exception ex)
            {
                m_Log.ErrorFormat("Failed to set task taskbar progress state!", ex);

                ExceptionFromTaskbarManager = true;
            }
        }

        private static bool ExceptionFromTaskbarManager { get; set; }

        /// <summary>
        /// Returns true when the exception has been fully handled here, either by a dialog or a
        /// fatal log, or because it needs no action: a null exception or a cancellation. It returns
        /// false only for Attachment handling, and the caller must then report the exception
        /// itself.
        /// </summary>
        public static bool HandleServerAccessException(ServerAccessException ex)
        {
            if (ex == null)
            {
                return true;
            }

            if (NvdbExceptionType.Cancelled == ex.nvdbExceptionType)
            {
                return true;
            }

            string saExText = BuildServerAccessExceptionText(ex);

            m_Log.Debug($"HandleServerAccessException [{ex.exceptionHandling}]", ex);

            StringBuilder dataBuilder = new StringBuilder("HandleServerAccessException - ServerAccessException.Data:");
            foreach (System.Collections.DictionaryEntry pair in ex.Data)
            {
                dataBuilder.AppendLine("  " + pair.Key + " = " + pair.Value);
            }
            m_Log.Debug(dataBuilder.ToString());

            SetProgress(100);

            // Waits 1.5 seconds after setting progress to 100, so the progress dialog has time to
            // show completion before the message dialog opens.
            System.Threading.Thread.Sleep(1500);

            IUserLog log = ApplicationBase.GetUserLogger(
                MethodBase.GetCurrentMethod().DeclaringType);

            if (ex.exceptionHandling == ExceptionHandling.Fatal)
            {
                log.Fatal(saExText, ex);
            }
            else if (ex.exceptionHandling == ExceptionHandling.Attachment)
            {
                //No exception message should be shown here, since this method will show the message.
                return false;
            }
            else
            {
                string innerMessage = Environment.NewLine + DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");

                // Calls ToString on each Data entry directly, so each of these keys must be
                // present and non-null. Otherwise a NullReferenceException is thrown from inside
                // the error handler.
                if (!string.IsNullOrEmpty(ex.Data[ServerAccessException.TCPS_Project_ID].ToString()))
                {
                    innerMessage += Environment.NewLine + "Quadri Project ID: " + ex.Data[ServerAccessException.TCPS_Project_ID].ToString();
                }

                if (!string.IsNullOrEmpty(ex.Data[ServerAccessException.TCPS_Organization_ID].ToString()))
                {
                    innerMessage += Environment.NewLine + "Quadri Organization ID: " + ex.Data[ServerAccessException.TCPS_Organization_ID].ToString();
                }

                if (!string.IsNullOrEmpty(ex.Data[ServerAccessException.Operation_ID].ToString()))
                {
                    innerMessage += Environment.NewLine + "Operation ID: " + ex.Data[ServerAccessException.Operation_ID].ToString();
                }

                string schemaName = ex.Data[ServerAccessException.Model_SchemaName].ToString();
                // A schema name of q_0, in any case, is left out of the dialog.
                if (!string.IsNullOrEmpty(schemaName) && schemaName.ToLower() != "q_0")
                {
                    innerMessage += Environment.NewLine + "Schema name: " + ex.Data[ServerAccessException.Model_SchemaName].ToString();
                }

                // The server sends line breaks as the literal characters \n. They are turned into
                // real new lines here.
                string header = ex.Message.Replace("\\n", Environment.NewLine);

                QuadriDCMMessageDialog.QuadriDCMMesage messageType = QuadriDCMMessageDialog.QuadriDCMMesage.Error;
                string title;
                switch (ex.exceptionHandling)
                {
                    case ExceptionHandling.Beldalio:
                    case ExceptionHandling.BeldalioNoCloseFormAfterMessageBox:
                        messageType = QuadriDCMMessageDialog.QuadriDCMMesage.Error;
                        title = Resource1.MessageDialogHeader_Error;
                        break;
                    case ExceptionHandling.SimpleToplevelNotification:
                        messageType = QuadriDCMMessageDialog.QuadriDCMMesage.Information;
                        title = Resource1.MessageDialogHeader_Information;
                        break;
                    case ExceptionHandling.AttachmentWarning:
                        messageType = QuadriDCMMessageDialog.QuadriDCMMesage.Warning;
                        title = Resource1.MessageDialogHeader_Warning;
                        break;
                    case ExceptionHandling.Cancelled:
                        messageType = QuadriDCMMessageDialog.QuadriDCMMesage.Information;
                        title = Resource1.MessageDialogHeader_Information;
                        break;
                    case ExceptionHandling.Warning:
                        messageType = QuadriDCMMessageDialog.QuadriDCMMesage.Information;
                        title = Resource1.MessageDialogHeader_Information;
                        break;
                    default:
                        messageType = QuadriDCMMessageDialog.QuadriDCMMesage.Error;
                        title = Resource1.MessageDialogHeader_Error;
                        break;
                }

                // The expandable details control is used only when the detailed message is longer
                // than 1000 characters.
                bool hasLongMessage = !string.IsNullOrEmpty(ex.detailedMessage) && ex.detailedMessage.Length > m_LimitForUsingDetailsDialog;
                // Only error dialogs copy their details to the clipboard. Warning and information
                // dialogs do not.
                bool copyDetailsToClipboard =
                    messageType == QuadriDCMMessageDialog.QuadriDCMMesage.Error ?
                    true :
                    false;
                QuadriDCMMessageDialog dlg = new QuadriDCMMessageDialog(
                    title,
                    header,
                    innerMessage,
                    ex.detailedMessage,
                    useExpandControl: hasLongMessage,
                    copyDetailsToClipboard: copyDetailsToClipboard)
                {
                    MessageState = messageType
                };

                dlg.ShowDialog(ApplicationBase.Instance.MainForm);
            }

            return true;
        }

        /// <summary>
        /// Builds an exception text using the ServerAccessException.Message and the ServerAccessException.data.
        /// </summary>
        private static string BuildServerAccessExceptionText(ServerAccessException serverAccessException)
        {
            // This key is separate from ex.detailedMessage, which is what the dialog shows. The
            // text built here goes only to the fatal log.
            string key = "NCore.DetailedMessage";

            StringBuilder builder = new StringBuilder();

            builder.AppendLine(serverAccessException.Message);
            if (serverAccessException.Data.Contains(key))
            {
                string detailedMessage = serverAccessException.Data[key] as string;
                builder.AppendLine(detailedMessage);
            }

            // TrimEnd removes the trailing new line added by AppendLine. When the key is missing,
            // the result is just the message.
            return builder.ToString().TrimEnd();
        }

        /// <summary>
        /// Progress value as percent (between 0 and 100)
        /// </summary>
        public static int CurrentProgress
        {
            get
            {
                lock (m_LockObject)
                {
                    return m_CurrentProgress;
                }
            }
        }

        public static QuadriBIMClientAPI.Model.Event CurrentStatusMessage
        {
            get
            {
                lock (m_LockObject)
                {
                    return m_CurrentStatusMessage;
                }
            }
        }

        public static bool Interrupted
        {
            get
            {
                if (m_ProgressDialogBox == null)
                {
                    return false;
                }

                return m_ProgressDialogBox.Interrupted;
            }
        }

        public static void CheckForDebugExceptions()
        {
            if (!Beldalio.ShowDeveloperInfo)
            {
                return;
            }

            if (m_ProgressDialogBox != null)
            {
                if (m_ProgressDialogBox.DebugDoKill)
                {
                    // This branch exists only when developer info is shown. It ends the process
                    // immediately, with no cleanup and no finally blocks.
                    Process.GetCurrentProcess().Kill();
                    return;
                }

                if (m_ProgressDialogBox.DebugExceptionToThrow != null)
                {
                    throw m_ProgressDialogBox.DebugExceptionToThrow;
                }
            }
        }

        public static TransactionStageEnum DebugTransactionStage
        {
            get
            {
                if (m_ProgressDialogBox == null)
                {
                    return TransactionStageEnum.None;
                }

                return m_ProgressDialogBox.DebugTransactionStage;
            }
        }

        /// <summary>
        /// The abort button or slider in the progress bar is enabled or disabled,
        /// depending on if it is allowed to cancel the server operation.
        /// This is not guaranteed unless set by the operation currently in progress!
        /// </summary>
        public static bool AbortEnabled
        {
            get
            {
                lock (m_LockObject)
                {
                    return m_AbortEnabled;
                }
            }
            set
            {
                lock (m_LockObject)
                {
                    m_AbortEnabled = value;
                }
            }
        }

        public static bool ThrowDebugExceptionEnabled
        {
            get
            {
                lock (m_LockObject)
                {
                    return m_ThrowDebugExceptionEnabled;
                }
            }
            set
            {
                lock (m_LockObject)
                {
                    m_ThrowDebugExceptionEnabled = value;
                }
            }
        }

        public static ProgressDialogBox CurrentProgressDialogBox
        {
            get
            {
                lock (m_LockObject)
                {
                    return m_ProgressDialogBox;
                }
            }
        }

        /// <summary>
        /// Gives the form to use as owner for dialogs. While an operation shows progress, dialogs
        /// must belong to the modal progress dialog rather than the main form.
        /// </summary>
        public static Form ParentForm
        {
            get
            {
                if (m_ProgressDialogBox == null)
                {
                    return ApplicationBase.Instance.MainForm;
                }
                else
                {
                    return m_ProgressDialogBox;
                }
            }
        }

        #endregion
    }

    class ServerOperationCanceled : Exception
    {
        public ServerOperationCanceled() : base() { }
    }
}
