using System;
using System.Collections.ObjectModel;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Application;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.Tools;
using Cyvovo.Beldalio.Core.UI.OSG;
using Cyvovo.Beldalio.Core.UI.ReportWindows;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    /// <summary>
    /// Presentatyion tool is a file format in Beldalio. It contains queries and presentation rules.
    /// </summary>
    static class SaveWindow
    {
        /// <summary>
        /// Saves the Window as Presentation. The active window must be a Vr/Plan/Report window.
        /// A PresentationTool will be started and the active window will be populated as it's input.
        /// </summary>
        [ActionMethod(AllowedToRunMethodName = "CanSaveWindowAsPresentation")]
        public static void AsPresentation()
        {
            // The active window may be of any kind; the cast yields null for non-data windows, and
            // the checks below run only after CanSaveWindowAsPresentation has accepted it.
            var window = ApplicationBase.Instance.UI.WindowManager.FindActiveWindow() as DataWindow;

            // Only one of the three window kinds maps to a tool type; any other window leaves this
            // null and nothing is started.
            Type toolType = null;
            if (IsWindow3D(window))
                toolType = typeof(VRPresentationTool);
            else if (IsWindow2D(window))
                toolType = typeof(PlanPresentationTool);
            else if (IsReportWindow(window))
                toolType = typeof(ReportTools.TablePresentationTool);

            if (null == toolType)
                return;

            var action = ApplicationBase.Instance.ActionManager.Find(toolType.FullName);
            if (null == action)
                return;

            // Executing the action activates the presentation tool, so ActiveTool below is read
            // only after this call.
            action.Execute();

            // Both variables read the same active tool with the same cast; which one is passed
            // depends only on the window kind.
            var vrTool = ApplicationBase.Instance.ToolManager.ActiveTool as TaskPerformerComprehensiveTool;
            var tablePresentationTool = ApplicationBase.Instance.ToolManager.ActiveTool as TaskPerformerComprehensiveTool;
            // The window kind is tested again because toolType alone does not say which populate
            // method matches.
            if (IsWindow3D(window))
                PopulateVr(vrTool, window as Window3D);
            else if (IsWindow2D(window))
                PopulatePlan(vrTool, window as Window2D);
            else if (IsReportWindow(window))
                PopulateReport(tablePresentationTool, window as ReportWindow);
        }

        /// <summary>
        /// Identifies if the window parameter is a 3D window.
        /// </summary>
        private static bool IsWindow3D(DataWindow dataWindow)
        {
            // Exact type match, so a subclass of Window3D is not taken as a 3D window.
            return dataWindow.GetType() == typeof(Window3D);
        }

        /// <summary>
        /// Identifies if the window parameter is a 2D (Plan) window.
        /// </summary>
        private static bool IsWindow2D(DataWindow dataWindow)
        {
            // Exact type match, so a subclass of Window2D is not taken as a plan window.
            return dataWindow.GetType() == typeof(Window2D);
        }

        /// <summary>
        /// Identifies if the window parameter is a Report window.
        /// </summary>
        private static bool IsReportWindow(DataWindow dataWindow)
        {
            // Unlike the 2D and 3D checks, this accepts any subclass of ReportWindow.
            return dataWindow is ReportWindow;
        }

        /// <summary>
        /// Adds the required tools and required options to create the VR presentation, then
        /// copies the current VR window's query and other property to the presentation.
        /// </summary>
        /// <param name="vrTool">The presentation base tool.</param>
        /// <param name="window3D">The current vr window.</param>
        private static void PopulateVr(TaskPerformerComprehensiveTool vrTool, Window3D window3D)
        {
            PopulateCommon(vrTool, window3D);

            // The results are not used; these lookups add nothing to the tool and only walk its
            // sub-tools.
            FindToolWithName("TransparencyAreaQueryTool", vrTool.Tools);
            FindToolWithName("TransparencyObjectsQueryTool", vrTool.Tools);
        }

        /// <summary>
        /// Adds the required tools and required options to create the PLAN presentation,
        /// then copies the current PLAN window's query and other property to the presentation.
        /// </summary>
        /// <param name="planTool">The presentation base tool.</param>
        /// <param name="window2D">The current plan window.</param>
        private static void PopulatePlan(TaskPerformerComprehensiveTool planTool, Window2D window2D)
        {
            PopulateCommon(planTool, window2D);
        }

        private static void PopulateReport(TaskPerformerComprehensiveTool tablePresentationTool, ReportWindow reportWindow)
        {
            PopulateCommon(tablePresentationTool, reportWindow);
        }

        /// <summary>
        /// Validates the window queries, which is important since the presentation will run the queries in viewer mode.
        /// This Function will therefore deny features as queries.
        /// </summary>
        /// <param name="w">A DataWindow must be supplied as parameter.</param>
        /// <returns>True if the dataWindow is possible to produce a presentation for</returns>
        private static bool ValidateWindowQueries(DataWindow w)
        {
            // A null window, including a non-data active window, is never saveable.
            if (null == w)
                return false;

            // Stays false unless at least one display holds a task selection, so a window with no
            // selections is rejected.
            var returnValue = false;
            foreach (var pair in w.Data)
            {
                // Pairs without a display are skipped and neither allow nor deny saving.
                if (null != pair.Display)
                {
                    // No features can be added
                    if (pair.Display.Query is QuadriFeatureQuery)
                        return false;

                    var sel = pair.Display.Query as QuadriSelection;
                    if (null != sel)
                    {
                        // A selection with no chosen task definitions would produce an empty
                        // presentation query.
                        if (0 == sel.ChoosenTaskDefinitionIds.Count)
                            return false;

                        // Must be instance+location-wise
                        var q = sel.FeatureQuery;
                        // Both flags must be set; any instance or location filter rejects the
                        // whole window.
                        if (false == q.SelectAll || false == q.SelectAllLocations)
                            return false;

                        returnValue = true;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Populates the query and presentation rule to the presentation tool, from within the source window.
        /// </summary>
        /// <param name="activeTool">The presentation tool that was invoked by the action.</param>
        /// <param name="dataWindow">A presentation is a special method for writing out a 2D or VR
        /// window onto disk. The dataWindow is the source window from which the presentation
        /// is to be based.</param>
        private static void PopulateCommon(TaskPerformerComprehensiveTool activeTool, DataWindow dataWindow)
        {
            // Check if Presentation has "FeatureQueryTool" as Sub Tool
            if (null == activeTool)
                return;
            {
                // Without a FeatureQueryTool sub-tool there is nowhere to put the query, so
                // nothing is copied, not even the drawing or report rule.
                var featQueryTool = FindToolWithName("FeatureQueryTool", activeTool.Tools) as FeatureQueryTool;
                if (null == featQueryTool)
                    return;

                // globalQuery contains the union of all queries
                var globalQuery =
                    new QuadriSelection(Beldalio.CurrentBinder.ActiveModel.ModelId);

                // Batching the edits between BeginUpdate and EndUpdate keeps listeners from seeing
                // the query half-built; finally ensures EndUpdate runs even if a copy throws.
                globalQuery.BeginUpdate();
                try
                {
                    globalQuery.FeatureQuery.SelectAll = true;
                    globalQuery.FeatureQuery.SelectAllLocations = true;
                    foreach (var pair in dataWindow.Data)
                    {
                        // Pairs without a display and non-selection queries are
                        // skipped. Duplicate task ids across windows are appended as they are.
                        if (null == pair.Display)
                            continue;

                        var tasksQ = pair.Display.Query as QuadriSelection;
                        if (null == tasksQ)
                            continue;

                        globalQuery.ChoosenTaskDefinitionIds.AddRange(tasksQ.ChoosenTaskDefinitionIds);
                    }
                }
                finally
                {
                    globalQuery.EndUpdate();
                }

                // Copy global query to presentation
                featQueryTool.Options.SelectionQuery.Assign(globalQuery);

                // Update the presentation rule according to the presentation window,
                // only those windows supporting drawing rule can be 'saved' as presentation

                var graphicalWindow = dataWindow as GraphicalWindow;
                // Graphical windows carry a drawing rule, report windows a reporting rule file;
                // any other window gets only the query.
                if (null != graphicalWindow)
                {
                    var drawingRuleSelTool =
                        FindToolWithName("DrawingRuleSelectionTool", activeTool.Tools) as DrawingRuleSelectionTool;

                    // Copy Plan presentation rule to Plan presentation tool
                    if ((null != drawingRuleSelTool) && (null != drawingRuleSelTool.Options))
                    {
                        // The rule object itself is assigned, not a copy made here.
                        drawingRuleSelTool.Options.DrawingRuleItem = graphicalWindow.CurrentDrawingRule;
                    }
                }
                else
                {
                    var reportWindow = dataWindow as ReportWindow;
                    if (null != reportWindow)
                    {
                        ((activeTool.Options) as ReportTools.TablePresentationToolOptions).ReportingRuleFile =
                            reportWindow.ReportingRuleFile;
                    }
                }
            }
        }

        /// <summary>
        /// Matches ToolID by exact, case-sensitive comparison and returns the first match, or null
        /// if none.
        /// </summary>
        private static ToolBase FindToolWithName(string toolName, ReadOnlyCollection<ToolBase> tools)
        {
            foreach (var tool in tools)
            {
                if (tool.ToolID == toolName)
                    return tool;
            }

            return null;
        }

        /// <summary>
        /// Function is reporting true to the UI if the active window holds queries that can be saved as a presentation.
        /// </summary>
        /// <returns>True if the window queries are valid, false if not</returns>
        public static bool CanSaveWindowAsPresentation()
        {
            // Used as the action's AllowedToRun check, so the menu entry is enabled only when the
            // active window passes validation.
            return (ValidateWindowQueries(ApplicationBase.Instance.UI.WindowManager.FindActiveWindow() as DataWindow));
        }
    }
}
