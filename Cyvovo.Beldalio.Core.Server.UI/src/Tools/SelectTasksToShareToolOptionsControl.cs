/*
 * A ribbon button that opens the dialog for choosing which tasks to share, with a caption that
 * shows the current choice. A click first makes sure there is a server connection for the current
 * model, connecting if needed. It then opens the dialog only if the server reports that it
 * supports sharing selected tasks. The caption is rebuilt from ShareAll, ItemsToShare and
 * TasksToShareCount each time the options change. The dialog is opened through ShareToolOptions,
 * which holds all the selection state.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using QuadriBIMClientAPI.Model;
using Cyvovo.Core.Actions;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio;
using Cyvovo.Core.Application;
using Cyvovo.Core.UI.Utils;

namespace Cyvovo.Beldalio.Core.Server.UI.Tools
{
    public class SelectTasksToShareToolOptionsControl : RibbonToolOptionsControl
    {
        private UiRibbonButton m_button;
        private static readonly ILog m_log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        public SelectTasksToShareToolOptionsControl()
        {
            CreateRibbonUI();
        }

        public override Type ToolOptionsType
        {
            get { return typeof(ShareToolOptions); }
        }

        /// <summary>
        /// The button that opens the task selection; its caption tells what is shared.
        /// </summary>
        private void CreateRibbonUI()
        {
            m_button = new UiRibbonButton(Resource1.SelectTasksToShare_ButtonText)
            {
                TextContentRelation = UiTextContentRelation.TextAfter,
                SuperToolTip = new SuperToolTip(Resource1.SelectTasksToShare_ButtonText, Resource1.SelectTasksToShare_TooltipDesc)
            };
            m_button.Clicked += SelectTasksToShare_Clicked;
            RibbonChunkItem = m_button;
            // Sets the first caption. If Options is not yet a ShareToolOptions, UpdateButtonText
            // returns early and the plain resource caption stays.
            UpdateButtonText();
        }

        /// <summary>
        /// Only the caption is refreshed here; the base handler is not called.
        /// </summary>
        protected override void Options_Changed(object sender, EventArgs e)
        {
            UpdateButtonText();
        }

        private void SelectTasksToShare_Clicked(object sender, EventArgs e)
        {
            ShareToolOptions shareOptions = this.Options as ShareToolOptions;
            // With options of another type, a click does nothing.
            if (shareOptions == null) return;

            try
            {
                // Show hourglass cursor
                Cursor.Current = Cursors.WaitCursor;

                string quadriFileName = Utilities.GetQuadriModelNameFromQuadriModel(shareOptions.CurrentModel);
                bool connectedToServer = false;

                // When the first check already finds a connection, QuadriDCMConnect is skipped and
                // connectedToServer stays false. In that case the block below checks the
                // connection a second time using the properties looked up by model file name.
                if (ServerManagerFactory.Instance().isConnected(Utilities.getWorksetProperties(shareOptions.CurrentModel), shareOptions.Operation.ToString()) || ServerUI.QuadriDCMConnect(quadriFileName, shareOptions.CurrentModel, shareOptions.Operation, out connectedToServer, out bool hasPermission))
                {
	                if (!connectedToServer)
	                {
		                ServerProperties props = Utilities.getWorksetProperties(quadriFileName);
		                // If there is still no connection, an error is logged and shown to the
		                // user, but execution goes on to the server-capability check below.
		                if (!ServerManagerFactory.Instance().isConnected(props, shareOptions.Operation.ToString()))
		                {
			                m_log.Error("Could not connect to server '" + props.ServerName + "'.");
			                string message = string.Format(ResourceDialogStrings.CouldNotConnectToServer, props.ServerName);
			                MessageBox.Show(message, ResourceDialogStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
		                }
	                }

                    QuadriInstanceInfo quadriInstance = ServerManagerFactory.Instance().getQuadriInstanceInfo();
                    // The value is compared with true. A missing instance info, or any value other
                    // than true, shows the not-supported warning instead of opening the dialog.
                    if(quadriInstance != null && quadriInstance.ShareSelectedTasksSupport == true)
                    {
						// The dialog is shown modally, so this call returns only after the user
						// closes it.
						shareOptions.OpenSelectTasksToShareDialog();
                    }
                    else
                    {
                        VnMessageBox.Show(Beldalio.Instance.MainForm, Resource1.SelectTasksToShare_Error_NotSupportedByServer, Resource1.ShareSelectedTitle, MessageBoxButtons.OK, VnMessageBoxIcon.Warning);
                    }
                }
            }
            catch (ServerAccessException exception)
            {
                // Server access failures go to the shared handler. Only failures it does not
                // handle are rethrown, and a bare throw keeps their original stack.
                if (!ServerOperations.HandleServerAccessException(exception))
                {
                    throw;
                }
            }
            finally
			{
				// Runs on every path out of the try, including a rethrow, so the wait cursor never
				// stays on.
				Cursor.Current = Cursors.Default;
			}
        }

        private void UpdateButtonText()
        {
            ShareToolOptions shareOptions = this.Options as ShareToolOptions;
            if (shareOptions == null) return;
            if (m_button == null) return;

            string buttonText = Resource1.SelectTasksToShare_ButtonText;
            // Example: with ShareAll false and TasksToShareCount 3, the caption becomes the button
            // text followed by " (3)". With ShareAll true, the share-all label goes inside the
            // brackets instead.
            if (shareOptions.ShareAll)
            {
                m_button.Text = buttonText + " (" + Resource1.SelectTasksToShare_ButtonText_ShareAll + ")";               
            }
            else
            {
	            // When not sharing all and no items have been chosen yet, the caption keeps
	            // whatever text it showed last.
	            if (shareOptions.ItemsToShare == null) return;

                m_button.Text = buttonText + " (" + shareOptions.TasksToShareCount.ToString() + ")";                
            }
        }
    }
}
