/*
 * The top-level share tool. On entry it fixes the model to share in its ShareToolOptions: the
 * activation target if that is a QuadriModel, otherwise the active model. On confirm it runs the
 * share with the chosen release, scope and item options. On exit it closes the preview windows and
 * the task dialog and resets the selection to share-all. It owns a ShowLocalChangesInListTool
 * sub-tool whose model it keeps in step. Asynchronous rendering is switched off from entry to exit
 * and then put back.
 */
using QuadriBIMClientAPI.Model;
using System.Collections.Generic;
using System.Windows.Forms;
using Cyvovo.Core.Tools;
using Cyvovo.Beldalio.Core.UI.OSG;

namespace Cyvovo.Beldalio.Core.Server.UI.Tools
{
	public class ShareToServerComprehensiveTool : ComprehensiveTool
	{
		ShowLocalChangesInListTool m_ListTool;
		private static readonly log4net.ILog m_Log;

		/// <summary>
		/// Holds the asynchronous rendering setting saved in OnBeforeEnter, which Exit writes back.
		/// </summary>
		bool m_asyncRenderingBeforeEnter;

		static ShareToServerComprehensiveTool()
		{
			m_Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
			Utilities utilities = new Utilities();
		}

		public ShareToServerComprehensiveTool()
			: base(false, new ShareToolOptions(new Operation("Share")))
		{
		}

		public override string ModusText
		{
			get
			{
				return Resource1.ToolModus_Share;
			}
		}

		protected override void OnBeforeEnter(ToolActivationArgs args, ref bool cancel)
		{
			base.OnBeforeEnter(args, ref cancel);
			// Whatever the base decided, entry is not cancelled here; a missing model throws an
			// exception instead.
			cancel = false;

			QuadriModel model = null;
			if (args != null)
				model = args.Target as QuadriModel;

			if (model == null)
				model = Cyvovo.Core.Application.ApplicationBase.DataManager.ActiveModel as QuadriModel;

			if (model == null)
				throw new System.InvalidOperationException("No Active Model!");

			// Goes through the property below, which also hands the model to the list sub-tool
			// when the model changes.
			this.CurrentModel = model;

			ShareToolOptions shareOptions = this.Options as ShareToolOptions;
			if (shareOptions != null)
			{
				// Each entry starts with release turned off, so reservations are kept unless the
				// user ticks the box again.
				shareOptions.ReleaseReservations = false;
			}

			m_asyncRenderingBeforeEnter = OsgCommonSettings.Default.AsynchronousRenderingEnabled;
			OsgCommonSettings.Default.AsynchronousRenderingEnabled = false;
		}


		protected override void Confirm(ref bool doConfirm)
		{
			// Stays false unless Share.Run returns true, so an exception that the handler absorbs
			// leaves the tool unconfirmed.
			doConfirm = false;
			try
			{
				ShareToolOptions shareOptions = this.Options as ShareToolOptions;
				bool release = shareOptions != null && shareOptions.ReleaseReservations;
				Operation op = shareOptions.Operation;
				bool shareAll = true;

				ItemsToShare itemsToShare = null;
				if (shareOptions != null)
				{
					shareAll = shareOptions.ShareAll;
					itemsToShare = shareOptions.ItemsToShare;
				}

				doConfirm = Share.Run(CurrentModel, release, shareAll, itemsToShare, op, null);

				// Runs once Share.Run returns, whatever its result. An exception from the share
				// skips it.
				ServerUI.RefreshLocallyChangedFlag(this.CurrentModel);
			}
			catch (ServerAccessException serverException)
			{
				m_Log.Error("Exception while running share!", serverException);
				if (!ServerOperations.HandleServerAccessException(serverException))
				{
					throw;
				}
			}
		}


		protected override void Exit()
		{
			base.Exit();
			// Resets the options so the next entry starts fresh. ReleaseReservations is left alone
			// here because OnBeforeEnter resets it.
			ShareToolOptions shareOptions = this.Options as ShareToolOptions;
			if (shareOptions != null)
			{
				shareOptions.CloseWindow2D();
				shareOptions.CloseWindow3D();
				shareOptions.CloseSelectTasksToShareDialog();
				shareOptions.ResultFeatureIDToTaskTypeIDs = null; // Resets filters
				shareOptions.ResultNetElementIDToTaskTypeIDs = null; // Resets filters
				shareOptions.ShareAll = true; // Resets to "Share all"
				shareOptions.SelectedTaskTypeIDs = null; // Clears any checkboxes states in the 'Select tasks to share' dialog
				shareOptions.ItemsToShare = null; // Clears any checkboxes states in the 'Select tasks to share' dialog
			    shareOptions.SelectTasksToShareDialog_OkPressed = false; // Resets okButton to false
			}

			// Restores the rendering mode that was in effect before entry.
			OsgCommonSettings.Default.AsynchronousRenderingEnabled = m_asyncRenderingBeforeEnter;
		}

		protected override void SetupSubTools(IList<ToolBase> subTools)
		{
			// The list tool is built with its own ShareToolOptions, so its model is kept in step
			// by the CurrentModel setter below rather than by shared options.
			m_ListTool = new ShowLocalChangesInListTool();
			subTools.Add(m_ListTool);
		}

		protected QuadriModel CurrentModel
		{
			get
			{
				ShareToolOptions shareOptions = this.Options as ShareToolOptions;
				if (shareOptions == null)
					return null;

				return shareOptions.CurrentModel;
			}
			set
			{
				ShareToolOptions shareOptions = this.Options as ShareToolOptions;
				if (shareOptions == null)
					return;

				// Only a real change is pushed to the options and to the list sub-tool.
				if (value != shareOptions.CurrentModel)
				{
					shareOptions.CurrentModel = value;
					m_ListTool.CurrentModel = shareOptions.CurrentModel;
				}
			}
		}

		public override bool CanActivate(ToolActivationArgs args)
		{
			object target = args?.Target;
			// A null args gives a null target, and ServerActions.CanShare decides what to do with
			// it.
			return ServerActions.CanShare(target);
		}

		protected override bool CanConfirm()
		{
			// Confirm is always allowed; whether the share actually ran is reported through
			// doConfirm.
			return true;
		}
	}
}
