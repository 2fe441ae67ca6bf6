/*
 * Manages the baseline of a section presentation: the user picks a feature, draws a line or edits
 * a sketched line, and the result becomes a baseline object in the model's temporary objects plus
 * start, end, forward and backward settings. InitializeOptions loads saved settings and, in edit
 * mode, finds or creates the baseline object and syncs it. After that, the Changed handlers
 * registered in SetupSubTools push each sub-tool's result into Options and the baseline object,
 * and Options_Changed reapplies the options to that object. Enter subscribes to object removal and
 * Exit unsubscribes, undoing unconfirmed work. SaveAdditionalSettings writes the settings back to
 * the serializer.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Core.Application;
using Cyvovo.Core.CoordinateOperations;
using Cyvovo.Core.Exceptions;
using Cyvovo.Core.Math;
using Cyvovo.Core.Message;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers;
using Cyvovo.Beldalio.Core.UI;
using Cyvovo.Beldalio.Core.UI.OSG;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public abstract class SectionPresentationToolBase : PresentationToolBase
    {
        /// <summary>
        /// Casts the base options, so the options passed to the base constructor must be a
        /// SectionToolOptionsBase or every access throws.
        /// </summary>
        public SectionToolOptionsBase Options
        {
            get
            {
                return (SectionToolOptionsBase)base.Options;
            }
        }

        /// <summary>
        /// These three sub-tools are added in SetupSubTools, and their Options.Changed events are
        /// the only place a selected, edited or drawn baseline enters Options.
        /// </summary>
        protected SelectBaseLineTool m_selectBaseLineTool = new SelectBaseLineTool("SelectBaseLineTool");
        protected EditBaseLineTool m_editBaseLineTool = new EditBaseLineTool("EditBaseLineTool");
        protected DrawBaseLineTool m_drawBaseLineTool = new DrawBaseLineTool("DrawBaseLineTool");
        /// <summary>
        /// Holds the last drawn line as 3D points. A two-point line is turned into a two-point
        /// LineString3D so the later steps handle a single type.
        /// </summary>
        private LineString3D m_DrawnItem;
        /// <summary>
        /// Reset in Enter. UndoChanges removes the baseline object only while this is true.
        /// </summary>
        protected bool m_newBaseLineCreated = false;
        /// <summary>
        /// True for the whole of Exit, so Options_Changed ignores the option resets made there and
        /// does not write them into the baseline object.
        /// </summary>
        protected bool m_exiting = false;

        protected SectionPresentationToolBase(
            SectionPresentationOpenerBase presentationOpener)
            : base(presentationOpener)
        {
        }

        protected SectionPresentationToolBase(PresentationOpenerBase presentationOpener, ToolOptions options)
            : base(presentationOpener, options)
        {
        }

        protected override void InitializeOptions(TaskSerializerBase taskSerializer)
        {
            base.InitializeOptions(taskSerializer);

            var taskSerializerBase = (SectionTaskSerializerBase)taskSerializer;

            // The finally guarantees EndUpdate runs even if a query or model lookup below throws.
            Options.BeginUpdate();
            try
            {
                ////Initialize options
                Options.BaselineQuery = taskSerializerBase.BaselineForSelectedFeature;
                Options.StartEnd = taskSerializerBase.StartEndInMeter;
                Options.StartInMeters = taskSerializerBase.Start;
                Options.EndInMeters = taskSerializerBase.End;
                Options.ForwardInMeter = taskSerializerBase.Forward;
                Options.BackwardInMeter = taskSerializerBase.Backward;
                Options.SketchedBaseline = taskSerializerBase.SketchedBaseLine;

                // A baseline object is looked up or created only when an existing task is being
                // edited. For a new presentation one is created later, on the first select or
                // draw.
                if (this.Helper.InEditMode)
                {
                    // Reuses the temporary baseline stamped with this task's TaskTypeID in
                    // SaveAdditionalSettings, so reopening a task does not add a second baseline.
                    Options.BaseLineObjectItem = this.FindBaselineObjectInModel(this.Helper.CurrentTaskDefinition);
                    if (null == Options.BaseLineObjectItem)
                        Options.BaseLineObjectItem = this.CreateBaselineObjectInModel();

                    QuadriModel model = this.Helper.EnsureCurrentModel();
                    var catalogue = model.Project.FeatureCatalogue;

                    if (false == taskSerializerBase.SketchedBaseLine)
                    {
                        // The saved query is run again. Only a result of exactly one item marks
                        // the baseline as being edited; zero or several items leave
                        // BaselineAsFeature and EditingBaseline unchanged.
                        IObjectSet set = model.RunQuery(taskSerializerBase.BaselineForSelectedFeature);
                        if (set.Count == 1)
                        {
                            var item = set.GetItem(0) as QuadriFeatureItem;
                            if (null != item)
                                Options.BaselineAsFeature = item;

                            Options.EditingBaseline = true;
                        }

                        // A baseline taken from a feature follows that feature's geometry, so the
                        // edit tool is disabled for it.
                        m_editBaseLineTool.Options.CanEditBaseline = false;
                    }
                    else
                    {
                        m_editBaseLineTool.Options.CanEditBaseline = true;
                        Options.BaseLine = taskSerializerBase.BaselineForSketchedFeature;
                        Options.SketchedBaseline = true;
                    }

                    // The edit tool must point at the same object the presentation updates, so
                    // edits reach the saved baseline.
                    m_editBaseLineTool.Options.LineToEdit = Options.BaseLineObjectItem;

                    UpdateBaselineObject(Options.BaseLineObjectItem);
                    UpdateChainageMeterCombo(Options.BaseLineObjectItem);

                    //FOR REDRAW 3D (Baseline)
                    var modelItem = new SelectedItemBase(Options.BaseLineObjectItem);
                    // Overwriting the selection with the baseline object triggers the 3D redraw of
                    // the baseline.
                    SelectManager.Instance.ItemChosen(modelItem, ItemCombinationMethod.OverwriteSelection);
                }
            }
            finally
            {
                Options.EndUpdate();
            }
        }

        protected BaseLineObjectItem FindBaselineObjectInModel(QuadriTaskDefinition task)
        {
            var query = new TemporaryModelQuery();
            // Every item returned by the temporary-model query is scanned; items that are not
            // BaseLineObjectItem are skipped because the type test fails, including null casts.
            var set = task.Model.TemporaryObjects.RunTemporaryModelQuery(query);

            BaseLineObjectItem baselineFound = null;
            for (int i = 0; i < set.Count; i++)
            {
                var temp_item = set.GetItem(i) as TemporaryBaseObjectItem;
                if (temp_item is BaseLineObjectItem)
                {
                    baselineFound = temp_item as BaseLineObjectItem;
                    if (baselineFound.Identifier == task.TaskTypeID)
                        break;

                    // Clearing after a mismatch keeps the loop from returning a baseline of
                    // another task when no identifier matches.
                    baselineFound = null;
                }
            }
            return baselineFound;
        }

        protected abstract BaseLineObjectItem CreateBaselineObjectInModel();

        protected virtual void UpdateBaselineObject(BaseLineObjectItem baseline)
        {
            // A feature baseline references the feature's geometry, while a sketched one stores
            // the 2D line itself. The IsSketchedBaseLine flag tells the object which one to use.
            if (false == Options.SketchedBaseline)
            {
                baseline.RefToGeometry = Options.BaselineAsFeature;
                baseline.IsSketchedBaseLine = false;
            }
            else
            {
                baseline.SketchedBaseLine = Options.BaseLine;
                baseline.IsSketchedBaseLine = true;
            }

            // DefaultValue marks an unset value. Unset start: in meter mode FromOffset is 0; in
            // chainage mode it is the baseline's own start chainage converted to meters. A set
            // start of 150 in chainage mode becomes ChainageToMeter(150).
            if (Options.StartInMeters == SectionToolOptionsBase.DefaultValue())
                baseline.FromOffset = Options.StartEnd ? 0 : baseline.ChainageToMeter(baseline.StartChainage());
            else
                baseline.FromOffset = Options.StartEnd ? Options.StartInMeters : baseline.ChainageToMeter(Options.StartInMeters);

            // An unset end spans the full baseline length. A set end is used directly in meter
            // mode or converted from chainage otherwise.
            if (Options.EndInMeters == SectionToolOptionsBase.DefaultValue())
                baseline.ToOffset = baseline.LengthOfBaseLine();
            else
                baseline.ToOffset = Options.StartEnd ? Options.EndInMeters : baseline.ChainageToMeter(Options.EndInMeters);
        }

        protected override void Enter()
        {
            base.Enter();
            // Without a current task definition this is a new presentation, so options left over
            // from a previous run are cleared. An edited task keeps the options its serializer
            // will load.
            if(this.Helper.CurrentTaskDefinition == null)
            {
                Options.Reset();
            }
            // Must stay paired with the unsubscribe in Exit, or every Enter would add another
            // handler.
            ApplicationBase.DataManager.ObjectsRemoved += DataManager_ObjectsRemoved;
            m_exiting = false;
            m_newBaseLineCreated = false;
        }

        private void DataManager_ObjectsRemoved(object sender, ObjectModelEventArgs e)
        {
            foreach (IObjectBase item in e.ObjectCollection)
            {
                // If the chosen baseline feature is deleted, the query and feature are cleared,
                // which makes CanConfirm fail outside edit mode. Handling stops at the first
                // match.
                if (Options.BaselineAsFeature != null && Options.BaselineAsFeature.Equals(item))
                {
                    Options.BaselineQuery = null;
                    Options.BaselineAsFeature = null;
                    return;
                }
            }
        }

        protected override void Exit()
        {
            // Set before base.Exit so option changes raised during exit are ignored by
            // Options_Changed.
            m_exiting = true;
            base.Exit();

            Options.EditingBaseline = false;
            Options.DrawingBaseline = false;
            Options.SelectingBaseline = false;
            m_editBaseLineTool.Options.CanEditBaseline = false;

            ApplicationBase.DataManager.ObjectsRemoved -= DataManager_ObjectsRemoved;

            // Handle OK and Cancel actions
            if (false == m_confirmIsDone)
            {
                UndoChanges();
            }
            else
            {
                m_confirmIsDone = false;
            }

            // Cleared only after UndoChanges, which still needs the object to remove it.
            Options.BaseLineObjectItem = null;
            m_exiting = false;
        }

        protected override bool CanConfirm()
        {
            if (false == base.CanConfirm())
            {
                return false;
            }

            ////Confirm is always possible in EditMode, otherwise only if a query has been chosen or drawn.
            if (null != Options.BaselineQuery || this.Helper.InEditMode)
            {
                return true;
            }
            return false;
        }

        protected override void SetupSubTools(IList<ToolBase> subTools)
        {
            base.SetupSubTools(subTools);

            // Sub-tools are appended after the base tools. Each handler below is attached once per
            // SetupSubTools call.
            subTools.Add(m_selectBaseLineTool);
            subTools.Add(m_editBaseLineTool);
            subTools.Add(m_drawBaseLineTool);

            // Hooking events
            m_selectBaseLineTool.Options.Changed += new EventHandler(SelectBaseLineTool_Options_Changed);
            m_editBaseLineTool.Options.Changed += new EventHandler(EditBaseLineTool_Options_Changed);
            m_drawBaseLineTool.Options.Changed += new EventHandler(DrawBaseLineTool_Options_Changed);
        }

        protected virtual void SelectBaseLineTool_Options_Changed(object sender, EventArgs e)
        {
            Options.CanUpdateWindow = true;

            // A selection that is not a QuadriFeatureItem gives a null query, so confirming stays
            // blocked outside edit mode while BaselineAsFeature still holds the item.
            Options.BaselineQuery = GetQueryFromSelectedObject(m_selectBaseLineTool.Options.SelectedLine);
            Options.BaselineAsFeature = m_selectBaseLineTool.Options.SelectedLine;
            Options.SketchedBaseline = false;

            if (null != Options.BaseLineObjectItem)
            {
                UpdateBaselineObject(Options.BaseLineObjectItem);
            }
            else
            {
                // The baseline object is created lazily on the first selection, then filled in the
                // same way as an existing one.
                Options.BaseLineObjectItem = CreateBaselineObjectInModel();
                UpdateBaselineObject(Options.BaseLineObjectItem);
            }

            UpdateChainageMeterCombo(Options.BaseLineObjectItem);
            // Unit mode is settled by UpdateChainageMeterCombo before start and end are
            // recomputed, because the range depends on StartEnd.
            UpdateStartAndEnd(Options.BaseLineObjectItem);
            m_editBaseLineTool.Options.CanEditBaseline = false;
        }

        private void UpdateChainageMeterCombo(BaseLineObjectItem baseLineObjectItem)
        {
            // When chainage is not possible, new presentations are forced into meter mode
            // (StartEnd true). In edit mode the saved unit mode is kept.
            Options.ChainagePossible = baseLineObjectItem.ChainagePossible;
            if (false == this.Helper.InEditMode)
                Options.StartEnd = !Options.ChainagePossible;
        }

        private void UpdateStartAndEnd(BaseLineObjectItem item)
        {
            if (null != item)
            {
                double length;
                double endInChainage;
                var startInChainage = 0.0;

                // For a feature baseline the range follows the unit mode. For a 500 m line in
                // chainage mode, the end is MeterToChainage(500) and the start is StartChainage();
                // in meter mode the range is 0 to 500.
                if (false == item.IsSketchedBaseLine)
                {
                    length = BaseLineObjectItem.LengthOfBaseLine(item.RefToGeometry as QuadriFeatureItem);
                    endInChainage = Options.StartEnd ? length : item.MeterToChainage(length);
                    startInChainage = Options.StartEnd ? 0.0 : item.StartChainage();
                }
                else
                {
                    // A sketched baseline is always measured in meters from 0 to its length.
                    length = item.SketchedBaseLine.GetLength();

                    endInChainage = length;
                    startInChainage = 0.0;
                }

                // An unset end, or any sketched baseline, takes the full end. A kept end is only
                // clamped: an end of 700 on a 500 m line becomes 500.
                if ((Options.EndInMeters == SectionToolOptionsBase.DefaultValue()) || item.IsSketchedBaseLine)
                    Options.EndInMeters = endInChainage;
                else
                {
                    if (Options.EndInMeters > endInChainage)
                        Options.EndInMeters = endInChainage;
                }

                if ((Options.StartInMeters == SectionToolOptionsBase.DefaultValue()) || item.IsSketchedBaseLine)
                    Options.StartInMeters = startInChainage;

                // If a kept start lies beyond the new end, it falls back to the baseline's start
                // in the current unit mode.
                if (Options.StartInMeters > Options.EndInMeters)
                    Options.StartInMeters = startInChainage;
            }
        }

        private void UpdateStartAndEnd(LineString3D drawnItem)
        {
            // The range is measured along the drawn 3D line in meters. With a length of 120, an
            // end of 200 becomes 120 and a start of 150 is reset to 0.
            var length = drawnItem.GetLength();
            if (Options.EndInMeters == SectionToolOptionsBase.DefaultValue())
                Options.EndInMeters = length;
            else
            {
                if (Options.EndInMeters > length)
                    Options.EndInMeters = length;
            }

            if (Options.StartInMeters == SectionToolOptionsBase.DefaultValue())
                Options.StartInMeters = 0.0;
            else
            {
                if (Options.StartInMeters > length)
                    Options.StartInMeters = 0.0;
            }
        }

        protected virtual void EditBaseLineTool_Options_Changed(object sender, EventArgs e)
        {
            // Proceeds only for an editable baseline object that holds sketched geometry. Feature
            // baselines have CanEditBaseline false and stop at the third check.
            if (null == m_editBaseLineTool.Options.LineToEdit)
                return;

            if (null == m_editBaseLineTool.Options.LineToEdit.SketchedBaseLine)
                return; 

            if (false == m_editBaseLineTool.Options.CanEditBaseline)
                return; 

            Options.CanUpdateWindow = true;
            Options.BeginUpdate();
            // BaseLine is set before the query update, because UpdateQueryFromEditedObject builds
            // its location shape from Options.BaseLine.
            Options.BaseLine = m_editBaseLineTool.Options.LineToEdit.SketchedBaseLine;
            Options.BaselineQuery = UpdateQueryFromEditedObject();
            Options.SketchedBaseline = true;
            Options.EndUpdate();

            // LineToEdit is the baseline object, so the BaseLineObjectItem overload runs. The line
            // is sketched, so start and end are reset to 0 and its length.
            UpdateStartAndEnd(m_editBaseLineTool.Options.LineToEdit);
        }

        protected virtual void DrawBaseLineTool_Options_Changed(object sender, EventArgs e)
        {
            if (null != m_drawBaseLineTool.Options.CreatedPolyLine || null != m_drawBaseLineTool.Options.CreatedLine)
            {
                Options.CanUpdateWindow = true;
                // A polyline takes priority when both a polyline and a line are present.
                if (null != m_drawBaseLineTool.Options.CreatedPolyLine)
                {
                    m_DrawnItem = m_drawBaseLineTool.Options.CreatedPolyLine.Polyline;
                }
                else if (null != m_drawBaseLineTool.Options.CreatedLine)
                {
                    Line3D lineDrawn = m_drawBaseLineTool.Options.CreatedLine.Line;
                    m_DrawnItem = new LineString3D();
                    m_DrawnItem.Add(lineDrawn.Start);
                    m_DrawnItem.Add(lineDrawn.End);
                }
                LineString2D lineZcoors = new LineString2D();
                if (null != m_DrawnItem)
                {
                    // Z is dropped for the stored 2D baseline, while start and end below are
                    // measured on the 3D line.
                    foreach (Point3D point in m_DrawnItem)
                    {
                        Point2D point2d = new Point2D(point.X, point.Y);
                        lineZcoors.Add(point2d);
                    }
                }
                Options.BeginUpdate();
                Options.BaseLine = lineZcoors;
                Options.BaselineQuery = GetQueryFromDrawnObject();
                Options.SketchedBaseline = true;
                Options.EndUpdate();
                UpdateStartAndEnd(m_DrawnItem);

                if (null != Options.BaseLineObjectItem)
                {
                    UpdateBaselineObject(Options.BaseLineObjectItem);
                }
                else
                {
                    Options.BaseLineObjectItem = CreateBaselineObjectInModel();
                    UpdateBaselineObject(Options.BaseLineObjectItem);
                }

                UpdateChainageMeterCombo(Options.BaseLineObjectItem);
            }

            // Runs after every draw event, even one with no created shape. Editing is then enabled
            // on the current baseline object, which may still be null.
            m_editBaseLineTool.Options.CanEditBaseline = true;
            m_editBaseLineTool.Options.LineToEdit = Options.BaseLineObjectItem;
        }

        /// <summary>
        /// When the options are changed, update the textboxes in the new correct way.
        /// </summary>
        /// <param name="sender"> The tool-object</param>
        /// <param name="e"> The event</param>
        protected override void Options_Changed(object sender, EventArgs e)
        {
            // During Exit all option changes are ignored, including the resets Exit makes.
            if (false == m_exiting)
            {
                base.Options_Changed(sender, e);

                // Runs on every option change once a baseline object exists.
                if (null != Options.BaseLineObjectItem)
                    UpdateBaselineObject(Options.BaseLineObjectItem);

                // start and end in meters have been recalculated, so zero values need to calculated all over again.
                if (Options.EndInMeters == SectionToolOptionsBase.DefaultValue())
                {
                    // With a null baseline object this call does nothing, so the unset end stays
                    // unset.
                    UpdateStartAndEnd(Options.BaseLineObjectItem);
                }
            }
        }


        protected override void SaveAdditionalSettings(PresentationTaskSerializerBase serializer,
                                                       QuadriTaskExecution task)
        {
            base.SaveAdditionalSettings(serializer, task);

            var taskSerializerBase = (SectionTaskSerializerBase)serializer;

            // The CRS is taken from the current model's project when saving.
            taskSerializerBase.InitCrs(this.Helper.GetCurrentModel().Project.CRS);
            if (null != Options.BaseLineObjectItem)
                Options.BaseLineObjectItem.Identifier = task.Definition.TaskTypeID;

            // Only one source is written: the sketched geometry or the selection query. The other
            // serializer property keeps its earlier value.
            if (Options.SketchedBaseline)
            {
                taskSerializerBase.BaselineForSketchedFeature = Options.BaseLine;
            }
            else
                taskSerializerBase.BaselineForSelectedFeature = Options.BaselineQuery;

            taskSerializerBase.StartEndInMeter = Options.StartEnd;
            taskSerializerBase.Start = Options.StartInMeters;
            taskSerializerBase.End = Options.EndInMeters;
            taskSerializerBase.Forward = Options.ForwardInMeter;
            taskSerializerBase.Backward = Options.BackwardInMeter;
            taskSerializerBase.SketchedBaseLine = Options.SketchedBaseline;
        }
        protected QuadriGeoBaseQuery GetQueryFromSelectedObject(IObjectItem item)
        {
            var feature = item as QuadriFeatureItem;
            if (null != feature)
            {
                // Builds an instance query for this single feature, bound to the current model.
                var query = QuadriFeatureQuery.CreateInstanceQuery(new[] { feature });
                query.ModelId = Helper.GetCurrentModel().ModelId;
                return query;
            }
            return null;
        }

        protected QuadriGeoBaseQuery GetQueryFromDrawnObject()
        {
            // Builds a location-based query. SelectAllLocations is false and a single included
            // free shape covers the drawn line projected to XY. If nothing was drawn, the shape
            // has an empty line.
            var query = new QuadriFeatureQuery(Helper.GetCurrentModel().ModelId);
            query.SelectAllLocations = false;
            query.LocationShapes.Clear();
            var line = new LineString2D();
            if (null != m_drawBaseLineTool.Options.CreatedPolyLine)
            {
                foreach (var point in m_drawBaseLineTool.Options.CreatedPolyLine.Polyline)
                {
                    var ptoUse = new Point2D(point.X, point.Y);
                    line.Add(ptoUse);
                }
            }
            else if (null != m_drawBaseLineTool.Options.CreatedLine)
            {
                var lineCreated = m_drawBaseLineTool.Options.CreatedLine.Line;
                var ptoUse2 = new Point2D(lineCreated.Start.X, lineCreated.Start.Y);
                line.Add(ptoUse2);
                ptoUse2 = new Point2D(lineCreated.End.X, lineCreated.End.Y);
                line.Add(ptoUse2);
            }
            QuadriLocationFreeShape shape =
                new QuadriLocationFreeShape(line, Helper.GetCurrentModel().Project.CRS) {Exclude = false};
            query.LocationShapes.Add(shape);
            return query;
        }

        protected QuadriGeoBaseQuery UpdateQueryFromEditedObject()
        {
            if (null != Options.BaselineQuery)
            {
                // The existing query is changed in place: its location shapes are replaced by one
                // shape for the edited baseline. A null query is returned unchanged.
                Options.BaselineQuery.LocationShapes.Clear();
                var shape = new QuadriLocationFreeShape(Options.BaseLine, Helper.GetCurrentModel().Project.CRS)
                    {Exclude = false};
                Options.BaselineQuery.LocationShapes.Add(shape);
            }
            return Options.BaselineQuery;
        }

        private void UndoChanges()
        {
            if (m_newBaseLineCreated)
            {
                // Removes the baseline object from the model's temporary objects.
                Helper.GetCurrentModel().TemporaryObjects.RemoveTemporaryObject(Options.BaseLineObjectItem);
            }
        }
    }
}
