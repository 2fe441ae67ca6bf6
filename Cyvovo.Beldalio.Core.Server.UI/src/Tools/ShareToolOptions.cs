/*
 * The shared state of the share tool: the model being shared, whether reservations are released,
 * and whether everything or only chosen items are shared. It also holds the 2D and 3D preview
 * windows of local changes and the task-selection dialog. Most setters call NotifyChange so the
 * ribbon controls can resync. Previews show either the whole model or the objects resolved from
 * ItemsToShare. Window-manager events let the class forget a preview window closed outside it. A
 * flag keeps CloseWindow from reacting to removals that happen while it closes a window itself.
 */
using QuadriBIMClientAPI.Model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cyvovo.Core;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Application;
using Cyvovo.Core.Collections;
using Cyvovo.Core.CoordinateOperations;
using Cyvovo.Core.IO;
using Cyvovo.Core.Model;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.Server.UI;
using Cyvovo.Beldalio.Core.Server.UI.SelectTasksToShareDialog;
using Cyvovo.Core.UI.Forms.UserControls;
using Cyvovo.Core.UI.Utils;
using Cyvovo.Beldalio;
using Cyvovo.Beldalio.Data;
using Cyvovo.Beldalio.Properties;
using Cyvovo.Beldalio.Tools.UI;
using Cyvovo.Core.UI.Collections;
using Cyvovo.Beldalio.Core.UI;

namespace Cyvovo.Beldalio.Core.Server.UI.Tools
{
	public class ShareToolOptions : ToolOptions
	{
		private ToolMode m_Mode = ToolMode.ShareAndReserve;
		private QuadriModel m_CurrentModel;
		private UiWindowBase m_Window2D;
		private UiWindowBase m_Window3D;
		/// <summary>
		/// True while CloseWindow is closing a window, so that WindowManagerWindowsChanged ignores
		/// removals during that time.
		/// </summary>
		private bool m_ClosingWindow = false;
		private bool m_ReleaseReservations = false;
		/// <summary>
		/// Share everything by default. ItemsToShare is only consulted when this is false.
		/// </summary>
		private bool m_shareAll = true;
		private Dictionary<int, HashSet<int>> m_resultFeatureIDToTaskTypeIDs;
		private Dictionary<int, HashSet<int>> m_resultNetElementIDToTaskTypeIDs;
		private SelectTasksToShareDialog.SelectTasksToShareDialog m_selectTasksToShareDialog;
        private HashSet<int> m_selectedTaskTypeIDs;
        private ItemsToShare m_itemsToShare;
        private int m_tasksToShareCount;

		public ShareToolOptions()
		{
			// These subscriptions are how the options learn that a preview window has gone away;
			// the finalizer removes them.
			Beldalio.Instance.UI.WindowManager.WindowsChanged += WindowManagerWindowsChanged;
			Beldalio.Instance.UI.WindowManager.ActiveWindowChanged += WindowManagerActiveWindowChanged;
		}

		public ShareToolOptions(Operation operation)
			: this()
		{
			Operation = operation;
		}

		~ShareToolOptions()
		{
			Beldalio.Instance.UI.WindowManager.WindowsChanged -= WindowManagerWindowsChanged;
			Beldalio.Instance.UI.WindowManager.ActiveWindowChanged -= WindowManagerActiveWindowChanged;
		}

		/// <summary>
		/// Closes both previews and returns the selection to share-all with nothing chosen, a zero
		/// count and no operation. Mode, CurrentModel and ReleaseReservations are left as they are.
		/// </summary>
		public override void Reset()
		{
			BeginUpdate();
			CloseWindow2D();
			CloseWindow3D();

			ShareAll = true;
			SelectedTaskTypeIDs = null;
			ItemsToShare = null;
			TasksToShareCount = 0;

			Operation = null;
			EndUpdate();
		}

		public ToolMode Mode
		{
			get
			{
				return m_Mode;
			}
			set
			{
				m_Mode = value;
				NotifyChange();
			}
		}

		public QuadriModel CurrentModel
		{
			get
			{
				return m_CurrentModel;
			}
			set
			{
				// Notifies only on a real change, unlike most of the other setters, which notify
				// on every assignment.
				if (value != m_CurrentModel)
				{
					m_CurrentModel = value;
					NotifyChange();
				}
			}
		}

	
		public bool ReleaseReservations
		{
			get 
			{ 
				return m_ReleaseReservations;
			}			
			set
			{
				m_ReleaseReservations = value;
				NotifyChange();
			}
		}

		/// <summary>
		/// A plain property: assigning it raises no change notification.
		/// </summary>
		public Operation Operation {get; set; }

		/// <summary>
		/// Only stored here; the share tool sets it to null on exit. Its setter raises no
		/// notification.
		/// </summary>
		public Dictionary<int, HashSet<int>> ResultFeatureIDToTaskTypeIDs
		{
			get
			{
				return m_resultFeatureIDToTaskTypeIDs;
			}
			set
			{
				m_resultFeatureIDToTaskTypeIDs = value;
			}
		}

		public Dictionary<int, HashSet<int>> ResultNetElementIDToTaskTypeIDs
		{
			get
			{
				return m_resultNetElementIDToTaskTypeIDs;
			}
			set
			{
				m_resultNetElementIDToTaskTypeIDs = value;
			}
		}
		
		public bool SelectTasksToShareDialog_OkPressed { get; set; }

		private void WindowManagerActiveWindowChanged(object sender, FormChangedEventArgs e)
		{
		}

		private void WindowManagerWindowsChanged(object sender, ObservableCollectionEventArgs<UiWindowBase> e)
		{
			// Only removals not caused by CloseWindow matter. The removed window is matched
			// against both tracked references, and a change is raised even if neither matched.
			if (e.ChangeType == CollectionChangeType.Removed)
			{
				if (!m_ClosingWindow)
				{
					if (e.ChangedItem == m_Window2D)
					{
						m_Window2D = null;
					}
					if (e.ChangedItem == m_Window3D)
					{
						m_Window3D = null;
					}

					NotifyChange();
				}
			}
		}

		public void OpenWindow2D()
		{
			QuadriModel target = CurrentModel;
			if (target == null)
			{
				MessageBox.Show(Resource1.ServerActions_No_active_Quadri_Model, global::System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			// Opening does nothing if a 2D window is already tracked. Without a model, the user
			// gets a message and nothing opens.
			if (m_Window2D != null)
				return;

			string drawingRuleName = GetDrawingRuleName(WindowType.Plan);
			
			// Share-all shows the whole model; otherwise only the objects resolved from
			// ItemsToShare are shown.
			if (m_shareAll)
				m_Window2D = ServerUI.OpenWindowWithTargetAndDrawingRules(target, drawingRuleName, WindowType.Plan);
			else
			{
				List<object> objectsToShare = Utilities.GetObjectsToShare(target, m_itemsToShare);
				m_Window2D = ServerUI.OpenWindowWithTargetAndDrawingRules(objectsToShare, drawingRuleName, WindowType.Plan);
			}

			// The open call may return null; in that case no styling is applied, but a change is
			// still raised, and Window2DVisible stays false.
			if (m_Window2D != null)
			{
				m_Window2D.BackColor = System.Drawing.Color.FromArgb(Cyvovo.Beldalio.Properties.Settings.Default.UploadedToServer_PlanWindow_BackgroundColour_Argb);
				m_Window2D.Text = string.Format("{0} {1}", Resource1.WindowTextOnLocalChanges, target.Name);
			}

			NotifyChange();
		}

		public void CloseWindow2D()
		{
			CloseWindow(ref m_Window2D);
		}

		/// <summary>
		/// Follows the same flow as OpenWindow2D, using the scene window type, the 3D drawing rule
		/// and the 3D background colour.
		/// </summary>
		public void OpenWindow3D()
		{
			QuadriModel target = CurrentModel;
			if (target == null)
			{
				MessageBox.Show(Resource1.ServerActions_No_active_Quadri_Model, global::System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			if (m_Window3D != null)
				return;

			string drawingRuleName = GetDrawingRuleName(WindowType.Scene);

			if (m_shareAll)
				m_Window3D = ServerUI.OpenWindowWithTargetAndDrawingRules(target, drawingRuleName, WindowType.Scene);
			else
			{
				List<object> objectsToShare = Utilities.GetObjectsToShare(target, m_itemsToShare);
				m_Window3D = ServerUI.OpenWindowWithTargetAndDrawingRules(objectsToShare, drawingRuleName, WindowType.Scene);
			}

			if (m_Window3D != null)
			{
				m_Window3D.BackColor = System.Drawing.Color.FromArgb(Cyvovo.Beldalio.Properties.Settings.Default.UploadedToServer_3D_BackgroundColour_Argb);
				m_Window3D.Text = string.Format("{0} {1}", Resource1.WindowTextOnLocalChanges, target.Name);
			}

			NotifyChange();
		}

		public void CloseWindow3D()
		{
			CloseWindow(ref m_Window3D);
		}

		/// <summary>
		/// Refreshes whichever previews are open with queries for the current sharing scope. With
		/// no preview open it returns before any queries are collected.
		/// </summary>
		public void UpdateWindow2DAnd3D()
		{
			if (m_Window2D == null && m_Window3D == null)
				return;

			// Find Objects to share
			List<object> target;
			if (m_shareAll)
			{
				// Share-all uses the model itself as the only source.
				target = new List<object>();
				target.Add(m_CurrentModel);
			}
			else
			{
				target = Utilities.GetObjectsToShare(m_CurrentModel, m_itemsToShare);
			}

			// Find Queries
			List<IQuery> queries = ContextActionHelper.CollectQueriesFromMultipleSources(target);
			
			List<SourceDisplayDataPair> queryObjectSetPairsWithAllData = new List<SourceDisplayDataPair>();

			foreach (IQuery query in queries)
			{
				// Each query becomes one display pair, and both windows receive the same list.
				QueryObjectSetPair qosPair = new QueryObjectSetPair(query);
				SourceDisplayDataPair sddPair = new SourceDisplayDataPair(qosPair);
				queryObjectSetPairsWithAllData.Add(sddPair);
			}

			// Instruct 2D window to refresh it self
			if (m_Window2D != null)
			{
				// A tracked window that is not a GraphicalWindow is skipped without error.
				GraphicalWindow graphicalWindow = m_Window2D as GraphicalWindow;
				if (graphicalWindow != null)
				{
					graphicalWindow.RefreshView(queryObjectSetPairsWithAllData, GetDrawingRuleName(WindowType.Plan));
				}
			}

			// Instruct 3D window to refresh it self
			if (m_Window3D != null)
			{
				GraphicalWindow graphicalWindow = m_Window3D as GraphicalWindow;
				if (graphicalWindow != null)
				{
					graphicalWindow.RefreshView(queryObjectSetPairsWithAllData, GetDrawingRuleName(WindowType.Scene));
				}
			}
		}

		/// <summary>
		/// Takes the field by ref so it can clear it. A null window or one already disposed is
		/// skipped, and no change is raised for it.
		/// </summary>
		private void CloseWindow(ref UiWindowBase window)
		{
			if (window == null)
				return;

			if (window.IsDisposed)
				return;

			if (!m_ClosingWindow)
			{
				// The flag is set before Close, so any removal event raised while closing is
				// ignored. The field is cleared and the change raised here instead.
				m_ClosingWindow = true;
				window.Close();
				window.Dispose();
				window = null;
				NotifyChange();
				m_ClosingWindow = false;
			}
		}

		/// <summary>
		/// True while a 2D window is tracked; ShareToolOptionsControl mirrors this as the checked
		/// state of its button.
		/// </summary>
		public bool Window2DVisible
		{
			get
			{
				return m_Window2D != null;
			}
		}

		public bool Window3DVisible
		{
			get
			{
				return m_Window3D != null;
			}
		}

		public void OpenSelectTasksToShareDialog()
		{
			// Does nothing while a dialog from this instance is visible. Otherwise a new dialog is
			// built on these options and shown modally, so the call blocks until it closes.
			if ( m_selectTasksToShareDialog != null && true == m_selectTasksToShareDialog.Visible )
			{
				return;
			}
			
			m_selectTasksToShareDialog = new SelectTasksToShareDialog.SelectTasksToShareDialog(this );
			m_selectTasksToShareDialog.ShowDialog();
		}
		
		/// <summary>
		/// Closes the last dialog created, if any. The reference itself is kept.
		/// </summary>
		public void CloseSelectTasksToShareDialog()
		{
			if ( m_selectTasksToShareDialog != null )
			{
				m_selectTasksToShareDialog.Close();
			}
		}
        
		public bool ShareAll
		{
			get { return m_shareAll; }
			set
			{
				m_shareAll = value;
				NotifyChange();
			}
		}

        public HashSet<int> SelectedTaskTypeIDs
        {
	        get
	        {
		        return m_selectedTaskTypeIDs;
	        }
	        set
	        {
		        m_selectedTaskTypeIDs = value;
		        NotifyChange();
			}
        }

        public ItemsToShare ItemsToShare
        {
	        get
	        {
		        return m_itemsToShare;
	        }
	        set
	        {
		        m_itemsToShare = value;
		        NotifyChange();
	        }
        }

        public int TasksToShareCount
        {
	        get
	        {
		        return m_tasksToShareCount;
	        }
	        set
	        {
		        m_tasksToShareCount = value;
		        NotifyChange();
	        }
        }
        
        /// <summary>
        /// Any type other than Scene uses the plan settings. Example: for WindowType.Scene with an
        /// empty 3D presentation-style setting, the 3D default drawing rule from the resources is
        /// returned.
        /// </summary>
        private string GetDrawingRuleName(WindowType windowType)
        {
	        string drawingRuleName;
	        if (WindowType.Scene == windowType)
	        {
		        drawingRuleName = Cyvovo.Beldalio.Properties.Settings.Default.UploadedToServer_3D_PresentationStyle;
		        if (String.IsNullOrEmpty(drawingRuleName))
			        drawingRuleName = Resource1.Server_Share_DefaultDrawingRule3D;
	        }
	        else
	        {
		        drawingRuleName = Cyvovo.Beldalio.Properties.Settings.Default.UploadedToServer_PlanWindow_PresentationStyle;
		        if (String.IsNullOrEmpty(drawingRuleName))
			        drawingRuleName = Resource1.Server_Share_DefaultDrawingRule2D;
			}

	        return drawingRuleName;
        }

	}
}
