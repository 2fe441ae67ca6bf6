using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cyvovo.Core;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Application;
using Cyvovo.Core.IO;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Tools;
using Cyvovo.Core.Tools.Reporting;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Core.Configuration;
using Cyvovo.Core.Tools.Utilities;
using Cyvovo.Core.UnitTransformationWrapper;
using Cyvovo.Beldalio.Core.Configuration;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers;
using Cyvovo.Beldalio.Core.Tools;
using Cyvovo.Beldalio.Core.Tools.Utilities;
using Cyvovo.Beldalio;
using Cyvovo.Beldalio.Core.UI.OSG;
using Cyvovo.Core.Presentation.Shared;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public abstract class PresentationToolBase : TaskPerformerComprehensiveTool
    {
        protected FeatureQueryTool m_SourceQueryTool;
        protected DrawingRuleSelectionTool m_DrawingRuleSelection;
        protected EDSTaskSelectionTool m_EDSTaskSelectionTool;
        protected TextAnnotationTool m_TextAnnotationTool;
        protected TextPunchingTool m_TextPunchingTool;
        protected DimensionTool m_dimensionTool;

        protected bool m_confirmIsDone;

        private static readonly System.Version PreDrawingRuleAsAttachmentModelVersion = new Version(6, 0);

        private readonly PresentationOpenerBase m_PresentationOpener;

        public abstract DrawingRuleType DrawingRuleType { get; }

        protected PresentationToolBase(PresentationOpenerBase presentationOpener)
        {
            if (presentationOpener == null)
                throw new ArgumentNullException("presentationOpener");

            m_PresentationOpener = presentationOpener;
            Beldalio.TaskPerformerRegistry.Register(m_PresentationOpener);
        }

        protected PresentationToolBase(PresentationOpenerBase presentationOpener, Cyvovo.Core.Tools.ToolOptions options, bool useCompositeTaskDefinitions)
            : base(options, useCompositeTaskDefinitions)
        {
            if (presentationOpener == null)
                throw new ArgumentNullException("presentationOpener");

            m_PresentationOpener = presentationOpener;
            Beldalio.TaskPerformerRegistry.Register(m_PresentationOpener);
        }
        protected PresentationToolBase(PresentationOpenerBase presentationOpener, Cyvovo.Core.Tools.ToolOptions options)
            : base(options)
        {
            if (presentationOpener == null)
                throw new ArgumentNullException("presentationOpener");

            m_PresentationOpener = presentationOpener;
            Beldalio.TaskPerformerRegistry.Register(m_PresentationOpener);
        }
        public override TaskPerformerVerb Verb
        {
            get { return TaskPerformerVerb.Present; }
        }

        protected override void SetupSubTools(IList<ToolBase> subTools)
        {
            m_SourceQueryTool = new FeatureQueryTool("FeatureQueryTool", false);
            m_DrawingRuleSelection = new DrawingRuleSelectionTool(DrawingRuleType);
            m_EDSTaskSelectionTool = new EDSTaskSelectionTool();

            subTools.Add(m_SourceQueryTool);
            subTools.Add(m_DrawingRuleSelection);
            subTools.Add(m_EDSTaskSelectionTool);

            // Add new tools to toggle on and off
            if (ApplicationBase.Instance.Environment.FeatureToggles.EnableDrawinglessTools)
            {
                m_TextAnnotationTool = new TextAnnotationTool();
                m_TextPunchingTool = new TextPunchingTool();
                m_dimensionTool = new DimensionTool();
                subTools.Add(m_TextAnnotationTool);
                subTools.Add(m_TextPunchingTool);
                subTools.Add(m_dimensionTool);
            }
        }

        protected override void Enter()
        {
            m_confirmIsDone = false;

            base.Enter();

            QuadriModel model = Helper.EnsureCurrentModel();

            m_SourceQueryTool.Options.CurrentModel = model;
            m_DrawingRuleSelection.Options.CurrentModel = model;
            m_EDSTaskSelectionTool.Options.CurrentModel = model;

            bool NEW_FEATURES_ENABLED = ApplicationBase.Instance.Environment.FeatureToggles.EnableDrawinglessTools;

            bool annotationsAreAddable = false;

            if (Helper.CurrentTaskDefinition != null)
            {
                QuadriCompositeTaskDefinition qtd = Helper.CurrentTaskDefinition as QuadriCompositeTaskDefinition;
                if (qtd != null && !qtd.ReadOnly && !qtd.AnyPredecessorRequiresUpgrade())
                {
                    annotationsAreAddable = true;
                }

                if (annotationsAreAddable && qtd != null)
                {
                    PresentationTaskSerializerBase serializer = (PresentationTaskSerializerBase)Helper.TaskSerializer;

                    List<SourceDisplayDataPair> sourceDDPairs = new List<SourceDisplayDataPair>();
                    PresentationOpenerBase.ApplyData(serializer, qtd, sourceDDPairs);

                    GraphicalWindow gw = m_PresentationOpener.FindWindowOfPresentationTask(Helper.CurrentTaskDefinition);

                    if (NEW_FEATURES_ENABLED)
                    {
                        TextAnnotationToolBase.PrepareForTextAnnotationFSM(
                            qtd, 
                            gw, 
                            sourceDDPairs, 
                            serializer.SaveWholeDrawingRule, 
                            serializer.SaveWholeDrawingRule ? serializer.DrawingRule : serializer.DrawingRuleRelativeName);
                    }
                }
            }

            if (NEW_FEATURES_ENABLED)
            {
                m_TextAnnotationTool.Options.CurrentModel = model;
                m_TextPunchingTool.Options.CurrentModel = model;
                m_dimensionTool.Options.CurrentModel = model;
                m_TextAnnotationTool.Options.isTextAnnotationAddable = annotationsAreAddable;
                m_TextPunchingTool.Options.isTextAnnotationAddable = annotationsAreAddable;
                m_dimensionTool.Options.isTextAnnotationAddable = annotationsAreAddable;
            }
        }

        protected override void Exit()
        {
            if (ApplicationBase.Instance.Environment.FeatureToggles.EnableDrawinglessTools)
            {
                if (!m_confirmIsDone) // Edits have been made that did not get confirmed
                {
                    QuadriCompositeTaskDefinition qtd = Helper.CurrentTaskDefinition as QuadriCompositeTaskDefinition;
                    bool canEdit = false;
                    if (qtd != null && !qtd.ReadOnly && !qtd.AnyPredecessorRequiresUpgrade())
                    {
                        canEdit = true;
                    }

                    // Cancel all changes we've made to the transactions and the Osg windows
                    if (canEdit)
                    {
                        QuadriModel model = Helper.EnsureCurrentModel();
                        model.BeginUpdate();
                        try
                        {
                            TextAnnotationToolBase.CancelTextAnnotationChanges();

                            TemporaryTaskHelper h = TextAnnotationToolBase.GetTemporaryTaskHelper();
                            if (h != null)
                            {
                                h.Rollback();
                            }

                        }
                        finally
                        {
                            model.EndUpdate();
                        }
                    }
                }               
            }
            base.Exit();
        }

        protected override void InitializeOptions(TaskSerializerBase taskSerializer)
        {
            PresentationTaskSerializerBase serializer = (PresentationTaskSerializerBase)taskSerializer;
            SelectObjectsUtils.ApplyQueryToFeatureQueryToolOptions(serializer.SourceSelection, m_SourceQueryTool.Options, Helper.EnsureCurrentModel(), Helper.CurrentTaskDefinition);

            DrawingRuleItem item = BeldalioConfiguration.FindDrawingRule(serializer.DrawingRuleType,
                                                                          serializer.DrawingRuleRelativeName,
                                                                          ProjectRuleTaskHelper.GetProjectRuleFolders(
                                                                              Helper.GetCurrentModel()));

            DrawingRuleToolOptions drawingRuleOptions = m_DrawingRuleSelection.Options;
            drawingRuleOptions.BeginUpdate();
            try
            {
                drawingRuleOptions.CurrentModel = Helper.EnsureCurrentModel();
                drawingRuleOptions.DrawingRuleItem = item;
                drawingRuleOptions.SaveDrawingRuleAtTask = serializer.SaveWholeDrawingRule;
                drawingRuleOptions.DrawingRuleXML = serializer.DrawingRule;
            }
            finally
            {
                drawingRuleOptions.EndUpdate();
            }

            EDSTaskToolOptions edsTaskSelectionOptions = m_EDSTaskSelectionTool.Options;
            edsTaskSelectionOptions.BeginUpdate();
            try
            {
                edsTaskSelectionOptions.CurrentModel = Helper.EnsureCurrentModel();
                edsTaskSelectionOptions.SelectedEDSTask = serializer.EDSTask;
            }
            finally
            {
                edsTaskSelectionOptions.EndUpdate();
            }

            if (ApplicationBase.Instance.Environment.FeatureToggles.EnableDrawinglessTools)
            {
                IObjectSet os = serializer.SourceSelection.FeatureQuery.GetFeatureInstances();

                TextAnnotationToolOptions textAnnotationOptions = m_TextAnnotationTool.Options;
                textAnnotationOptions.BeginUpdate();
                try
                {
                    textAnnotationOptions.CurrentModel = Helper.EnsureCurrentModel();
                }
                finally
                {
                    textAnnotationOptions.EndUpdate();
                }
            } 
        }

        protected override bool CanConfirm()
        {
            if (!base.CanConfirm())
                return false;

            var queryToolOptions = m_SourceQueryTool.Options;
            if (queryToolOptions.FeatureCount > 0)
                return true;

            if (!queryToolOptions.SelectionQuery.IsEmpty())
                return true;

            if (m_EDSTaskSelectionTool.Options.SelectedEDSTask != 0)
                return true;

            return false;
        }

        protected string UserDrawingRuleFolder
        {
            get {  return BeldalioConfiguration.GetUserDrawingRuleFolder(); }
        }

        protected override void Confirm()
        {
            // Finish the temporary task etc
            if (Helper.CurrentTaskDefinition != null)
            {

                QuadriCompositeTaskDefinition qtd = Helper.CurrentTaskDefinition as QuadriCompositeTaskDefinition;
                if (qtd != null && !qtd.ReadOnly && !qtd.AnyPredecessorRequiresUpgrade())
                {
                    Helper.EnsureCurrentModel();
                    ITaskFolder parent = Helper.CurrentTaskDefinition as ITaskFolder;

                    TemporaryTaskHelper h = TextAnnotationToolBase.GetTemporaryTaskHelper();
                    if (h != null)
                    {
                        h.Apply("AnnotationSubTask", parent);
                    }
                }               
            }
            

            PresentationTaskSerializerBase serializer = (PresentationTaskSerializerBase)Helper.TaskSerializer;
            bool openToolAfterTaskCreation = Cyvovo.Beldalio.Properties.Settings.Default.AutoOpenPresentations;
            QuadriTaskExecution targetExecTask;
            targetExecTask = Helper.EnsureTaskExecution(true);

            if (Helper.EnsureCurrentModel().Information.ModelVersion <= PreDrawingRuleAsAttachmentModelVersion)
                serializer.UsePreDrawingRuleAsAttachmentVersion();

            serializer.SourceSelection = m_SourceQueryTool.Options.SelectionQuery;
            serializer.DrawingRule = m_DrawingRuleSelection.Options.DrawingRuleXML;
            serializer.SaveWholeDrawingRule = m_DrawingRuleSelection.Options.SaveDrawingRuleAtTask;
            serializer.DrawingRuleRelativeName = m_DrawingRuleSelection.Options.DrawingRuleItem?.RelativeName;
            serializer.EDSTask = m_EDSTaskSelectionTool.Options.SelectedEDSTask;

            SaveAdditionalSettings(serializer, targetExecTask);

            if (openToolAfterTaskCreation)
            {
                m_PresentationOpener.PerformTask(Helper.CurrentTaskDefinition);
                UpdateSightXmlData(serializer, targetExecTask);
            }

            m_confirmIsDone = true;
        }

        //Separation of concern: Derived classes to take care of saving extra settings apart from OSGSettings object
        protected virtual void SaveAdditionalSettings(PresentationTaskSerializerBase serializer, QuadriTaskExecution task)
        {
        }

        private static bool UpdateSightXmlData(PresentationTaskSerializerBase serializer, QuadriTaskExecution task)
        {
            if (task == null)
                return false;

            UiWindowBase vw = ApplicationBase.Instance.UI.WindowManager.FindActiveWindow() as UiWindowBase;

            if (vw == null)
                return false;

            if (task.Definition.TaskTypeTag != serializer.Tag || task.Definition.ReadOnly)
                return false;

            string sightXmlDataString = PresentationOpenerBase.GetSightXml(vw).ToString();

            if (string.IsNullOrEmpty(sightXmlDataString))
                return false;

            if (string.IsNullOrEmpty(serializer.SightXmlData) || !serializer.SightXmlData.Equals(sightXmlDataString)) //check if Sight attribute is already stored
                serializer.SightXmlData = sightXmlDataString;

            return true;
        }

        public static QuadriTaskDefinition GetEDSTask(GraphicalWindow gw, QuadriTaskDefinition pt)
        {
            if (pt != null)
            {
                PresentationTaskSerializerBase presentationTask = null;

                switch (gw.GetType().Name)
                {
                    case ("Window3D"):
                        presentationTask = new VRPresentationTaskSerializer();
                        break;
                    case ("Window2D"):
                        presentationTask = new PlanPresentationTaskSerializer();
                        break;
                }

                if (presentationTask != null)
                {

                    presentationTask.Initialize(pt);

                    //if "EDSTaskId" exists
                    int EDSTaskId = presentationTask.EDSTask;

                    if (EDSTaskId != 0)
                    {
                        return pt.TaskIndex.FindTaskDefinition(EDSTaskId);
                    }
                }
            }

            return null;
        }

        public static QuadriTaskDefinition FindPrensentationTask(GraphicalWindow gw)
        {
            TaskIdentifier ti = gw.Tag as TaskIdentifier;
            if (null == ti)
                return null;

            return Binder.Current.Presentations.FindTask(ti);
        }
    }

    public static class PresentationToolHelper
    {
        private static Units m_Units = new Units();

        public static double GetDisplayDistanceValue(this double value)
        {
            return m_Units.Distance.Convert(DistanceType.Centimeter, value, DistanceType.Meter);
        }

        public static double GetQuadriDistanceValue(this double value)
        {
            return m_Units.Distance.Convert(DistanceType.Meter, value, DistanceType.Centimeter);
        }
    }
}
