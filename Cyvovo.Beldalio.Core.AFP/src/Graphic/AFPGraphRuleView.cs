/*
 * Shows the rules of one graphic rule file in a grid and switches between a view mode, where rules
 * are run against the model, and an edit mode, where they are added, cloned, deleted, reordered
 * and saved. The form reads its start date, model, file and run settings from the options object
 * once, in the constructor. Editing a rule opens a non-modal action-diagram dialog and writes the
 * resulting XML back into the rule only when that dialog closes with OK. Running resolves the data
 * selection into one diagram runner, then feeds each rule's XML through it in list order under a
 * cancellable progress item. Both the editor and the runner get the same external actions through
 * RegisterActions.
 */
using System;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Extensions;
using DevExpress.XtraGrid.Views.Base;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Utils.DragDrop;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Cyvovo.Core;
using Cyvovo.Core.Application;
using Cyvovo.Core.Configuration;
using Cyvovo.Core.Log;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.Progress;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Beldalio.Core.AFP.Tools;
using Cyvovo.Beldalio.Core.Configuration;
using Cyvovo.Beldalio.Core.Model;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes;

namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
	public class AFPGraphRuleView : Form, IContextHelp
	{
		protected DateTime           m_startDate;
		protected QuadriModel        m_model;
		protected AFPFileGraphRuleSet m_ruleSet;
		protected bool               m_isEdit;
		protected AFPGraphicRuleSettings m_settings;
		
		private AFPRuleSetToolOptions m_options;
		
		public AFPGraphRuleView(AFPRuleSetToolOptions options, bool isEdit = false)
		{
			m_options   = options;
			m_isEdit    = isEdit;
			// Start date, model and settings are copied here once, so later changes to the options
			// object do not reach this form; m_options itself is kept only so the Back button can
			// reopen file selection.
			m_startDate = m_options.StartDate.DateTime;
			m_model     = m_options.Model;
			m_ruleSet   = new AFPFileGraphRuleSet(AFPFileGraphRuleSet.GetFullFileName(m_options.SelectedFile));
			m_settings  = m_options.AFPGraphicSettings;
			
			// With no stored settings a default settings object is used, so Run and OnSettings can
			// read m_settings without a null check.
			if (m_settings == null) {
				m_settings = new AFPGraphicRuleSettings();
			}
			
			InitializeComponent();
			UpdateMode();
			
			m_btnBack.BackColor = System.Drawing.Color.Transparent;
			m_btnBack.Appearance.BackColor = System.Drawing.Color.Transparent;
			m_btnBack.Appearance.BorderColor = System.Drawing.Color.Transparent;
			
			var rules = m_ruleSet.Rules;
			rules.AllowEdit = true;
			rules.AllowRemove = true;
			rules.AllowNew = true;
			// Every add, remove or reorder in the bound list raises ListChanged, which keeps the
			// rule count in the title current.
			rules.ListChanged += Rules_ListChanged;
			m_ruleSetGrid.DataSource = rules;
			UpdateTitle();
			// Called once by hand with null arguments so the button enabled states match the empty
			// initial selection before the user clicks anything.
			OnSelectedRulesChanged(m_ruleSetView, null);
		}
		
		/// <summary>
		/// Lays out the visible buttons left to right from the grid's left edge with 8-pixel gaps,
		/// and shows the edit set (New, Edit, Delete, Clone, Save) or the view set (Edit, Settings,
		/// Run, Run sequence) depending on m_isEdit.
		/// </summary>
		private void UpdateMode()
		{
			int left = m_ruleSetGrid.Left;
			if (m_isEdit) {
				EditButton.Left = left;
				left += EditButton.Width + 8;
				DeleteButton.Left = left;
				DeleteButton.Visible = true;
				left += DeleteButton.Width + 8;
				CloneButton.Left = left;
				
				DeleteButton.Visible = true;
				CloneButton.Visible = true;
				
				m_btnSave.Visible = true;
				EditButton.Visible = true;
				NewButton.Visible = true;
				
				m_RunButton.Visible = false;
				m_RunSequenceButton.Visible = false;
				m_btnSettings.Visible = false;
			} else {
				
				EditButton.Left = left;
				left += EditButton.Width + 8;
				m_btnSettings.Left = left;
				m_btnSettings.Visible = true;
				m_RunButton.Visible = true;
				m_RunSequenceButton.Visible = true;
				
				NewButton.Visible = false;
				DeleteButton.Visible = false;
				CloneButton.Visible = false;
				m_btnSave.Visible = false;
			}
		}
		
		private void Rules_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			UpdateTitle();
		}
		
		private void UpdateTitle()
		{
			// The bold tags render because m_title has AllowHtmlString set in InitializeComponent.
			string setName = string.Format("<b>{0} ({1})</b>", m_ruleSet.Name, m_ruleSet.Rules.Count);
			m_title.Text = string.Format(Resources.AvailableRules, setName);
		}
		
		public string ContextHelpID {
			// The help lookup key is the full type name, so a subclass gets its own help entry.
			get { return GetType().FullName; }
		}
		
		/// <summary>
		/// Generic so that both the editor dialog and the diagram runner can receive the same
		/// actions through the caller's register delegate. Each call builds fresh action instances,
		/// so no action object is shared between a dialog and a runner. Two entries share one
		/// display resource but have different ids.
		/// </summary>
		public static void RegisterActions<T>(T dia, Action<T, string, string, ExternalActionShape.Action> registerMethod) where T : class
		{
			registerMethod(dia, "modify_feature_action",
			               Resources.GAFP_ModifyFeature,
			               new AFPModifyFeatureAction());
			
			registerMethod(dia, 
			               "create_feature_action", 
			               Resources.GAFP_CreateFeature,
			               new AFPCreateFeatureAction());
			
			registerMethod(dia, "validate_feature_action",
			               Resources.GAFP_AFPValidationRule,
			               new AFPValidateFeatureAction());
			
			
			registerMethod(dia, 
			               "create_feature_from_designcurve_action",
			               Resources.GAFP_CreateFeatureFromDesignCurve,
			               new AFPCreareFeatureFromDesignCurveAction());
			
			registerMethod(dia, 
			               "create_feature_from_difference_height_action",
			               Resources.GAFP_CreareFeatureFromDifferenceHeight,
			               new AFPCreateFeatFromDifferenceHeightAction());
			
			registerMethod(dia, 
			               "update_numbering_action",
			               Resources.GAFP_AFPSetNumbersInAttribute,
			               new AFPSetNumbersInAttributeAction());
			
			registerMethod(dia, 
			               "update_classification_code_action",
			               Resources.GAFP_AFPSetCoClassCodeOnAttribute,
			               new AFPSetCoClassCodeOnAttributeAction());
			
			registerMethod(dia, "validate_network_action",
			               Resources.GAFP_AFPNetworkValidationRule,
			               new AFPNetworkValidationAction());
			
			registerMethod(dia,
			               "modify_attribute_by_group_type_action",
			               Resources.GAFP_AFPModifyAttributeByGrType,
			               new AFPModifyAttributeByGroupTypeAction());
			
			registerMethod(dia,
			               "create_funksjonellvegklasse_action",
			               Resources.AFP_FunksjonellVegklasseAutoCreateRuleName,
			               new AFPFunksjonellVegklasseAutoCreateAction());
			
			registerMethod(dia,
			               "create_gate_action",
			               Resources.GAFP_AutoCreateGate,
			               new AFPGateAutoCreateAction());
			
			registerMethod(dia,
			               "create_innkjøringForbudt_action",
			               Resources.GAFP_InnkjøringForbudtAutoMakeRule,
			               new AFPInnkjøringForbudtAutoMakeAction());
			
			registerMethod(dia,
			               "create_tillattkjøreretning_action",
			               Resources.GAFP_TillattKjøreretningAutoMakeRule,
			               new AFPTillattKjoreretningAutoMakeAction());
			
			registerMethod(dia,
			               "map_attributes_action",
			               Resources.GAFP_MapAttributes,
			               new AFPMapAttributesAction());
			
			registerMethod(dia,
			               "set_feature_historical_action",
			               Resources.GAFP_SetFeatureHistoricalRule,
			               new AFPSetFeatureHistoricalAction());
			
			registerMethod(dia,
			               "create_extent_by_polygon_network_action",
			               Resources.GAFP_AFPCreateExtentByPolygonAction,
			               new AFPCreateExtentByPolygonAction());
			
			registerMethod(dia,
			               "create_extent_by_polygon_network_action_for_what",
			               Resources.GAFP_AFPCreateExtentByPolygonAction,
			               new AFPCreateExtentByPolygonActionForWhat());
			
			registerMethod(dia,
			               "map_featuretype_to_attribute_action",
			               Resources.GAFP_MapFeatureTypeToAttribute,
			               new AFPMapFeaturetypeToAttributeAction());
			
			registerMethod(dia,
			               "copy_attribute_from_mother",
			               Resources.GAFP_AFPCopyValueFromMother,
			               new AFPCopyValueFromMotherAction());
			
			registerMethod(dia,
			               "valid_outside_extent_action",
			               Resources.AFPValidExtentRule_Name,
			               new AFPValidExtentRuleAction());
		}
		
		protected void EditRule(AFPGraphRule rule)
		{
			// Edits with this form's start date and model as owner, with no callback; the change
			// reaches the list because the rule object itself is modified.
			EditRule(rule, m_startDate, m_model, this);
			
		}
		
		/// <summary>
		/// The dialog is shown non-modally, so this returns at once and the result is handled only
		/// in the FormClosed handler. With setRuleInfo null the two-argument dialog constructor is
		/// used and defName is ignored.
		/// </summary>
		public static void EditRule(AFPGraphRule rule, DateTime startDate, QuadriModel model, IWin32Window owner, Func<ActionInforControl, string> setRuleInfo = null, string defName = null, Action<AFPGraphRule> onFinishEdit = null)
		{
			
			var actionDlg = setRuleInfo == null ? new GraphicalActionForm(model, true) : new GraphicalActionForm(model, setRuleInfo, defName);
			actionDlg.Text = string.Format(Resources.AutoCheckRuleEditor, rule.Name);
			actionDlg.ActionParams = startDate;
			// Actions must be registered before LoadFromXml so the diagram in the stored document
			// can refer to them.
			RegisterActions(actionDlg, (dia, id, name, act) => dia.RegisterExternalAction(id, name, act));
			// The compatibility binder is registered before loading and cleared to null when the
			// dialog closes, whatever its result.
			SerializationSettings.Instance.RegisterBinder(BackwardCompatibleSerializerBinder.Instance);
			if (!string.IsNullOrWhiteSpace(rule.ActionDoc))
				actionDlg.LoadFromXml(rule.ActionDoc);
			
			actionDlg.Show(owner);
			actionDlg.FormClosed += (sender, e) => {
				if (actionDlg.DialogResult == DialogResult.OK)
				{
					// Only an OK close replaces the rule's XML and calls onFinishEdit; any other
					// close leaves the rule untouched.
					rule.ActionDoc = actionDlg.SaveAsXml();
					if (onFinishEdit != null)
					{
						onFinishEdit(rule);
					}
				}
				
				SerializationSettings.Instance.RegisterBinder(null);
			};
		}
		
		
		private void Rules_AddingNew(object sender, AddingNewEventArgs e)
		{
			AFPGraphRule newRule = new AFPGraphRule();
			EditRule(newRule);
			
			newRule.Name = UniqueName(Resources.GAFP_DefRuleName);
			e.NewObject = newRule;
		}
		
		
		/// <summary>
		/// The new rule is added to the list and named before the editor opens, so the editor title
		/// shows the unique name; the rule stays in the list even if the editor is cancelled.
		/// </summary>
		private void OnNewRule(object sender, EventArgs e)
		{
			var newRule = m_ruleSet.Rules.AddNew();
			newRule.Name = UniqueName(Resources.GAFP_DefRuleName);
			EditRule(newRule);
		}
		
		private void OnSelectedRulesChanged(object sender, SelectionChangedEventArgs e)
		{
			var count = m_ruleSetView.SelectedRowsCount;
			// In view mode Edit stays enabled with any selection, because there it only switches
			// to edit mode; in edit mode it needs exactly one selected row, as does Clone.
			EditButton.Enabled = count == 1 || !m_isEdit;
			CloneButton.Enabled = count == 1;
			DeleteButton.Enabled = count > 0;
		}
		
		private void DeleteButton_Click(object sender, EventArgs e)
		{
			m_ruleSetView.DeleteSelectedRows();
		}
		
		
		private void EditButton_Click(object sender, EventArgs e)
		{
			// In edit mode this opens the editor for the single selected rule; otherwise it
			// switches the form into edit mode and recomputes Edit's enabled state with edit-mode
			// rules.
			if (m_isEdit)
			{
				var selected = m_ruleSetView.GetSelectedRows();
				
				if (selected != null && selected.Length == 1)
				{
					var rule = (AFPGraphRule)m_ruleSetView.GetRow(selected[0]);
					EditRule(rule);
				}
			} else
			{
				m_isEdit = true;
				UpdateMode();
				var count = m_ruleSetView.SelectedRowsCount;
				EditButton.Enabled = count == 1;
			}
		}
		
		private void m_btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}
		
		protected string UniqueName(string name)
		{
			return UniqueName(name, m_ruleSet);
		}
		
		/// <summary>
		/// Appends _1, _2 and so on until no rule has the name. Example: with Rule and Rule_1
		/// present, "Rule" is taken, "Rule_1" is taken, and "Rule_2" is returned. The comparison is
		/// exact and case-sensitive.
		/// </summary>
		public static string UniqueName(string name, AFPGraphRuleSet ruleSet)
		{
			var counter = 1;
			var rules = ruleSet.Rules;
			
			var newName = name;
			while (rules.FirstOrDefault(rule => rule.Name == newName) != null)
			{
				newName = name + "_" + counter.ToString();
				counter ++;
			}
			
			return newName;
		}
		
		private void CloneButton_Click(object sender, EventArgs e)
		{
			var selected = m_ruleSetView.GetSelectedRows();
			if (selected != null && selected.Length == 1)
			{
				var rule = (AFPGraphRule)m_ruleSetView.GetRow(selected[0]);
				// The clone's name is built from the resource pattern and then made unique, and
				// the clone is appended at the end of the list.
				var name = UniqueName(string.Format(Resources.GAFP_ClonedRuleName, rule.Name));
				var newRule = rule.Clone(name);
				m_ruleSet.Rules.Add(newRule);
			}
		}
		
		/// <summary>
		/// With selectedOnly true this returns the checked rows in the order the grid reports them;
		/// with false it returns a new list of every rule in file order.
		/// </summary>
		protected List<AFPGraphRule> GetSelectedRule(bool selectedOnly)
		{
			List<AFPGraphRule> result = new List<AFPGraphRule>();
			if (selectedOnly) {
				int[] selected = m_ruleSetView.GetSelectedRows();
				if (selected != null) {
					foreach (var item in selected) {
						var rule = (AFPGraphRule)m_ruleSetView.GetRow(item);
						result.Add(rule);
					}
				}
			} else {
				result = m_ruleSet.Rules.ToList();
			}
			return result;
		}

		void Run(bool selectedOnly)
		{
			Run(GetSelectedRule(selectedOnly), m_model, m_settings, m_startDate);
		}

		/// <summary>
		/// Returns at once for null or empty input. Automatic validation on the project is switched
		/// off for the whole run, and the finally block puts back the previous value whether the
		/// progress call returns or throws.
		/// </summary>
		public static void Run(ICollection<AFPGraphRule> rules2Run, QuadriModel model, AFPGraphicRuleSettings setting, DateTime startDate)
		{
			if (rules2Run == null || rules2Run.Count == 0)
				return;
			
			bool restoreAut = model.Project.AutomaticValidation;
			try {
				model.Project.AutomaticValidation = false;
					
				ApplicationBase.Instance.ProgressManager.StartProgressInCurrentThread(ProgressFlags.CancelButton | ProgressFlags.VerticalSubLevel, (progressItem) => {
				                                                                      	// Select the data of interest
				                                                                      	ActionDiagramRunner runner = null;
				                                                                      	// Each selection type builds the runner differently;
				                                                                      	// every path that falls through to the rule loop
				                                                                      	// leaves runner non-null.
				                                                                      	switch (setting.SelType) {
				                                                                      		case AFPGraphicRuleSettings.SelectionType.FromDynamicQuery : 
				                                                                      			var runResult = model.RunQueryInMemory(setting.Selection) as QuadriBaseSet;
				                                                                      			runner = new ActionDiagramRunner(model, runResult, startDate, setting.SkipHistoricData);
				                                                                      			break;
				                                                                      		case AFPGraphicRuleSettings.SelectionType.AllDataInTheModel:
				                                                                      			// Skipping historic data needs the explicit complete
				                                                                      			// feature set with the skip flag; the shorter
				                                                                      			// constructor is used when history is included.
				                                                                      			if (setting.SkipHistoricData) {
					                                                                      			runner = new ActionDiagramRunner(model,model.Project.GetCompleteFeatureSet(),  startDate, true);

				                                                                      			} else {
					                                                                      			runner = new ActionDiagramRunner(model, startDate);
				                                                                      			}
				                                                                      			break;
				                                                                      		case AFPGraphicRuleSettings.SelectionType.FromSegmentEditor:
				                                                                      			runner = new ActionDiagramRunner(model, startDate);
				                                                                      			// With nothing picked in the segment editor a
				                                                                      			// message is shown and the progress call ends before
				                                                                      			// any rule runs.
				                                                                      			if (!runner.SetObjectOfInterestFromSE()) {
					                                                                      			VnMessageBox.Show(Resources.SelectObjectOfInterestInSE);
					                                                                      			return false;
				                                                                      			}
				                                                                      			break;
				                                                                      		case AFPGraphicRuleSettings.SelectionType.OnlyChangedData:
				                                                                      			runner = new ActionDiagramRunner(model, startDate);
				                                                                      			runner.SetObjectOfInterestFromChangedObjs(setting.SkipHistoricData);
				                                                                      			break;
				                                                                      		default:
				                                                                      			return false; // should never happen!
				                                                                      	}
				                                                                      	
				                                                                      	// The runner gets the same actions as the editor, so
				                                                                      	// any diagram saved there can be executed here.
				                                                                      	RegisterActions(runner, (dia, id, name, act) => dia.RegisterExternalAction(id, name, act));
				                                                                      	SerializationSettings.Instance.RegisterBinder(BackwardCompatibleSerializerBinder.Instance);
				                                                                      	
				                                                                      	var log = UserLogManager.GetLogger("AFPG_Run");
				                                                                      	bool cancelFlag = false;
				                                                                      	
				                                                                      	int count = rules2Run.Count;
				                                                                      	int i = 1;
				                                                                      	string progMessage = string.Empty;

				                                                                      	foreach (var rule in rules2Run) {
				                                                                      		
				                                                                      		log.InfoFormat(Resources.GAFP_RunningRule, rule.Name);
				                                                                      		progMessage = string.Format(Resources.GAFP_RunningRule, rule.Name);
				                                                                      		progressItem.SetMessage(progMessage);
				                                                                      		try {
				                                                                      			// The argument grows with i and reaches 100 at the
				                                                                      			// last rule; with integer division, three rules give
				                                                                      			// 33, 66 and 100.
				                                                                      			progressItem.StartSubprocess(i * 100 / count);
				                                                                      			runner.Run(rule.ActionDoc, progressItem);
				                                                                      			progressItem.EndSubprocess(ref cancelFlag);
				                                                                      			// Cancellation is checked only after a rule
				                                                                      			// finishes, so a running rule is never cut off by
				                                                                      			// this loop.
				                                                                      			if (cancelFlag)
				                                                                      				break;
				                                                                      			
				                                                                      		}
				                                                                      		catch (Exception e) {
				                                                                      			log.Error(e.Message, e);
				                                                                      		}
				                                                                      		i++;
				                                                                      	}
				                                                                      	
				                                                                      	SerializationSettings.Instance.RegisterBinder(BackwardCompatibleSerializerBinder.Instance);
				                                                                      	return true;
				                                                                      });
				
			} finally {
				model.Project.AutomaticValidation = restoreAut;
			}
		}
		
		private void OnRun(object sender, EventArgs e)
		{
			Run(true);
		}
		
		private void OnRunSequence(object sender, EventArgs e)
		{
			// Runs every rule in the set regardless of the grid selection, then sets the form's
			// result to OK.
			Run(false);
			this.DialogResult = DialogResult.OK;
		}
		
		#region DragDrop Rows
		void m_reorderRows_DragDrop(object sender, DragDropEventArgs e)
		{
			// Only plain moves that insert before or after a row within this same view are
			// handled; anything else is ignored.
			if (e.Action != DragDropActions.Move)
				return;
			if ((e.InsertType != InsertType.Before) && (e.InsertType != InsertType.After))
				return;
			
			var target = e.Target as GridView;
			var source = e.Source as GridView;
			if (target != source)
				return;
			
			// Get the row being dragged over.
			var gridCtrl = target.GridControl;

			// Calculate the position relative to the GridControl.
			var screenPoint = Cursor.Position;
			var controlPoint = gridCtrl.PointToClient(screenPoint);

			// Retrieve info about the row at this position.
			GridHitInfo hitInfo = target.CalcHitInfo(controlPoint);
			
			var rowHandle = hitInfo.RowHandle;
			if (!m_ruleSetView.IsValidRowHandle(rowHandle))
				return;
			
			// Get the associated object.
			int target_dbIndex = target.GetDataSourceRowIndex(rowHandle);
			if (target_dbIndex < 0)
				return;
				
			var sourceHandles = e.GetData<int[]>();
			var sourceIndices = new List<int>(sourceHandles.Length); // Tracks dbIndexes.
			foreach (var sourceHandle in sourceHandles) {
				var dbIndex = source.GetDataSourceRowIndex(sourceHandle);
				sourceIndices.Add(dbIndex);
			}
			// Sorted ascending so the loop below can remove from the highest index down, keeping
			// the lower indexes valid after each RemoveAt.
			sourceIndices.Sort();
			int beforeAfter = target_dbIndex;
			var list = m_ruleSet.Rules;
			if (e.InsertType == InsertType.After)
				beforeAfter ++;
			
			var moved = new AFPGraphRule[sourceHandles.Length];
			// Each removal at or before the insert point shifts that point left by one. Example:
			// list A,B,C,D, dragging A and C after D gives a start point of 4; removing C makes it
			// 3, removing A makes it 2, leaving B,D.
			for (int i = sourceIndices.Count -1; i >= 0; i--)
			{
				var idx = sourceIndices[i];
				moved[i] = list[idx];
				list.RemoveAt(idx);
				
				// if source was above target in the list we need to take this into account
				if (idx <= beforeAfter)
					beforeAfter--;
			}
			
			// Inserting in reverse at one fixed point keeps the dragged rules in their original
			// order; in the example, C then A at index 2 gives B,D,A,C.
			for (int i = moved.Length-1; i >= 0; i--)
			{
				list.Insert(beforeAfter, moved[i]);
			}
			
			// Focus and selection move to the first moved rule's new position.
			int targetRowHandle = target.GetRowHandle(beforeAfter);
			target.FocusedRowHandle = targetRowHandle;
			target.SelectRow(target.FocusedRowHandle);
		}
		#endregion

		/// <summary>
		/// Copies the grid's computed insert type, indicator location and action onto the drag
		/// event and marks the grid arguments handled, so DragDrop later sees Before or After for
		/// row drops.
		/// </summary>
		void m_reorderRows_DragOver(object sender, DragOverEventArgs e)
		{
			DragOverGridEventArgs args = DragOverGridEventArgs.GetDragOverGridEventArgs(e);
			e.InsertType = args.InsertType;
			e.InsertIndicatorLocation = args.InsertIndicatorLocation;
			e.Action = args.Action;
			Cursor.Current = args.Cursor;
			args.Handled = true;
		}
		
		private void OnSettings(object sender, EventArgs e)
		{
			// The editor is non-modal and receives the same settings object, so changes made there
			// are seen by the next Run without further copying.
			var dlg = new AFPGraphicRuleSettingsEditor(m_settings, m_model);
			dlg.Show(this);
		}

		private void m_btnBack_Click(object sender, EventArgs e)
		{
			// Leaving edit mode calls Load on the rule set before switching the buttons back;
			// OnSave calls Save first and then comes here, so both exits end with Load.
			if (m_isEdit) {
				m_isEdit = false;
				EditButton.Enabled = true;
				m_ruleSet.Load();
				UpdateMode();
			}
			else
			{
				Close();
				// BeginInvoke on the main form queues the file selection to run after this handler
				// and the close have finished, reusing the stored options.
				ApplicationBase.Instance.MainForm.BeginInvoke(new Action(() => AFPRuleSetTool.SelectGFile(m_options)));
			}
		}
		
		private void OnSave(object sender, EventArgs e)
		{
			m_ruleSet.Save();
			m_btnBack_Click(sender, e);
		}
		
		#region designer region..
		#region visuals 
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraGrid.GridControl m_ruleSetGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView m_ruleSetView;
		private System.Windows.Forms.Button m_btnClose;
		private GridColumn m_nameCol;
		private GridColumn m_descCol;
		private Button m_RunSequenceButton;
		private Button m_RunButton;
		private Button CloneButton;
		private Button DeleteButton;
		private Button EditButton;
		private Button NewButton;
		/// <summary>
		/// The behavior manager attaches a drag-drop behavior to the grid view in
		/// InitializeComponent, and m_reorderRows raises the DragOver and DragDrop handlers above.
		/// </summary>
		private DevExpress.Utils.Behaviors.BehaviorManager m_behaviorMgr;
		private DevExpress.Utils.DragDrop.DragDropEvents m_reorderRows;
		private Button m_btnSettings;
		private DevExpress.XtraEditors.LabelControl m_title;
		private DevExpress.XtraEditors.SimpleButton m_btnBack;
		private Button m_btnSave;
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AFPGraphRuleView));
			this.m_ruleSetGrid = new DevExpress.XtraGrid.GridControl();
			this.m_ruleSetView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.m_nameCol = new DevExpress.XtraGrid.Columns.GridColumn();
			this.m_descCol = new DevExpress.XtraGrid.Columns.GridColumn();
			this.m_btnClose = new System.Windows.Forms.Button();
			this.m_RunSequenceButton = new System.Windows.Forms.Button();
			this.m_RunButton = new System.Windows.Forms.Button();
			this.CloneButton = new System.Windows.Forms.Button();
			this.DeleteButton = new System.Windows.Forms.Button();
			this.EditButton = new System.Windows.Forms.Button();
			this.NewButton = new System.Windows.Forms.Button();
			this.m_behaviorMgr = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
			this.m_reorderRows = new DevExpress.Utils.DragDrop.DragDropEvents(this.components);
			this.m_btnSettings = new System.Windows.Forms.Button();
			this.m_title = new DevExpress.XtraEditors.LabelControl();
			this.m_btnBack = new DevExpress.XtraEditors.SimpleButton();
			this.m_btnSave = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.m_ruleSetGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ruleSetView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_behaviorMgr)).BeginInit();
			this.SuspendLayout();
			// 
			// m_ruleSetGrid
			// 
			resources.ApplyResources(this.m_ruleSetGrid, "m_ruleSetGrid");
			this.m_ruleSetGrid.MainView = this.m_ruleSetView;
			this.m_ruleSetGrid.Name = "m_ruleSetGrid";
			this.m_ruleSetGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_ruleSetView});
			this.m_behaviorMgr.SetBehaviors(this.m_ruleSetView, new DevExpress.Utils.Behaviors.Behavior[] {
            DevExpress.Utils.DragDrop.DragDropBehavior.Create(typeof(DevExpress.XtraGrid.Extensions.ColumnViewDragDropSource), true, true, true, true, this.m_reorderRows)});
			// 
			// m_ruleSetView
			// 
			this.m_ruleSetView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.m_nameCol,
            this.m_descCol});
			this.m_ruleSetView.GridControl = this.m_ruleSetGrid;
			this.m_ruleSetView.Name = "m_ruleSetView";
			this.m_ruleSetView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
			this.m_ruleSetView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
			this.m_ruleSetView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDownFocused;
			this.m_ruleSetView.OptionsSelection.CheckBoxSelectorField = "Selected";
			this.m_ruleSetView.OptionsSelection.MultiSelect = true;
			this.m_ruleSetView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
			this.m_ruleSetView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			this.m_ruleSetView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.OnSelectedRulesChanged);
			// 
			// m_nameCol
			// 
			resources.ApplyResources(this.m_nameCol, "m_nameCol");
			this.m_nameCol.FieldName = "Name";
			this.m_nameCol.Name = "m_nameCol";
			// 
			// m_descCol
			// 
			resources.ApplyResources(this.m_descCol, "m_descCol");
			this.m_descCol.FieldName = "Desc";
			this.m_descCol.Name = "m_descCol";
			// 
			// m_btnClose
			// 
			resources.ApplyResources(this.m_btnClose, "m_btnClose");
			this.m_btnClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
			this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnClose.FlatAppearance.BorderSize = 0;
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.UseVisualStyleBackColor = false;
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// m_RunSequenceButton
			// 
			resources.ApplyResources(this.m_RunSequenceButton, "m_RunSequenceButton");
			this.m_RunSequenceButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(95)))), ((int)(((byte)(158)))));
			this.m_RunSequenceButton.FlatAppearance.BorderSize = 0;
			this.m_RunSequenceButton.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.m_RunSequenceButton.Name = "m_RunSequenceButton";
			this.m_RunSequenceButton.UseVisualStyleBackColor = false;
			this.m_RunSequenceButton.Click += new System.EventHandler(this.OnRunSequence);
			// 
			// m_RunButton
			// 
			resources.ApplyResources(this.m_RunButton, "m_RunButton");
			this.m_RunButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
			this.m_RunButton.FlatAppearance.BorderSize = 0;
			this.m_RunButton.Name = "m_RunButton";
			this.m_RunButton.UseVisualStyleBackColor = false;
			this.m_RunButton.Click += new System.EventHandler(this.OnRun);
			// 
			// CloneButton
			// 
			resources.ApplyResources(this.CloneButton, "CloneButton");
			this.CloneButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
			this.CloneButton.FlatAppearance.BorderSize = 0;
			this.CloneButton.Name = "CloneButton";
			this.CloneButton.UseCompatibleTextRendering = true;
			this.CloneButton.UseVisualStyleBackColor = false;
			this.CloneButton.Click += new System.EventHandler(this.CloneButton_Click);
			// 
			// DeleteButton
			// 
			resources.ApplyResources(this.DeleteButton, "DeleteButton");
			this.DeleteButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
			this.DeleteButton.FlatAppearance.BorderSize = 0;
			this.DeleteButton.Name = "DeleteButton";
			this.DeleteButton.UseVisualStyleBackColor = false;
			this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
			// 
			// EditButton
			// 
			resources.ApplyResources(this.EditButton, "EditButton");
			this.EditButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
			this.EditButton.FlatAppearance.BorderSize = 0;
			this.EditButton.Name = "EditButton";
			this.EditButton.UseVisualStyleBackColor = false;
			this.EditButton.Click += new System.EventHandler(this.EditButton_Click);
			// 
			// NewButton
			// 
			resources.ApplyResources(this.NewButton, "NewButton");
			this.NewButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
			this.NewButton.FlatAppearance.BorderSize = 0;
			this.NewButton.Name = "NewButton";
			this.NewButton.UseVisualStyleBackColor = false;
			this.NewButton.Click += new System.EventHandler(this.OnNewRule);
			// 
			// m_reorderRows
			// 
			this.m_reorderRows.DragOver += new DevExpress.Utils.DragDrop.DragOverEventHandler(this.m_reorderRows_DragOver);
			this.m_reorderRows.DragDrop += new DevExpress.Utils.DragDrop.DragDropEventHandler(this.m_reorderRows_DragDrop);
			// 
			// m_btnSettings
			// 
			resources.ApplyResources(this.m_btnSettings, "m_btnSettings");
			this.m_btnSettings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
			this.m_btnSettings.FlatAppearance.BorderSize = 0;
			this.m_btnSettings.Name = "m_btnSettings";
			this.m_btnSettings.UseVisualStyleBackColor = false;
			this.m_btnSettings.Click += new System.EventHandler(this.OnSettings);
			// 
			// m_title
			// 
			this.m_title.AllowHtmlString = true;
			resources.ApplyResources(this.m_title, "m_title");
			this.m_title.Name = "m_title";
			// 
			// m_btnBack
			// 
			this.m_btnBack.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("m_btnBack.Appearance.Font")));
			this.m_btnBack.Appearance.Options.UseFont = true;
			resources.ApplyResources(this.m_btnBack, "m_btnBack");
			this.m_btnBack.Name = "m_btnBack";
			this.m_btnBack.Click += new System.EventHandler(this.m_btnBack_Click);
			// 
			// m_btnSave
			// 
			resources.ApplyResources(this.m_btnSave, "m_btnSave");
			this.m_btnSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(95)))), ((int)(((byte)(158)))));
			this.m_btnSave.FlatAppearance.BorderSize = 0;
			this.m_btnSave.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.m_btnSave.Name = "m_btnSave";
			this.m_btnSave.UseVisualStyleBackColor = false;
			this.m_btnSave.Click += new System.EventHandler(this.OnSave);
			// 
			// AFPGraphRuleView
			// 
			this.AcceptButton = this.m_RunSequenceButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnClose;
			this.Controls.Add(this.m_btnBack);
			this.Controls.Add(this.m_title);
			this.Controls.Add(this.CloneButton);
			this.Controls.Add(this.DeleteButton);
			this.Controls.Add(this.EditButton);
			this.Controls.Add(this.NewButton);
			this.Controls.Add(this.m_btnSave);
			this.Controls.Add(this.m_RunSequenceButton);
			this.Controls.Add(this.m_btnSettings);
			this.Controls.Add(this.m_RunButton);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.m_ruleSetGrid);
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AFPGraphRuleView";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.m_ruleSetGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ruleSetView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_behaviorMgr)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
