// Stand-in for the model engine's tools and services that the presentation tools (004) build on
// (Cyvovo.Beldalio.Core): the EDS-task selection sub-tool, the feature-query sub-tool's count, the
// text annotation state machine with its temporary task, the annotation task type, the text and
// dimension interaction controllers (what the user places becomes an annotation feature in the
// temporary task), the selection condition on a feature type's spatial
// attribute type, the registry's task-type and task-result look-ups, the table presentation tool
// and report window, and the horizontal alignment's line segment.
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Core.Interaction;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.IO;

namespace Cyvovo.Beldalio.Core
{
    public partial class QuadriFeatureItem : IObjectItem
    {
    }

    /// <summary>Features whose type has the spatial attribute type (for example a centre line).</summary>
    public class QuadriFeatureHasSpatialTypeCondition : BaseCondition
    {
        public QuadriFeatureHasSpatialTypeCondition(int spatialAttributeTypeId)
        {
            SpatialAttributeTypeId = spatialAttributeTypeId;
        }

        public int SpatialAttributeTypeId { get; private set; }

        public override bool IsTrue(IObjectBase item)
        {
            var feature = item as QuadriFeatureItem;
            return feature != null && feature.FeatureType != null && feature.FeatureType.SpatialAttributeTypes.Any(s => s.Id == SpatialAttributeTypeId);
        }
    }

    /// <summary>Gives the result of tasks of a type (the features a task made).</summary>
    public interface ITaskResultProvider
    {
        bool HasResult(QuadriTaskDefinition task);

        IQuery GetTaskResult(QuadriTaskDefinition task);
    }

    /// <summary>The result of a task is its last execution's result query.</summary>
    public class LastExecutionResultProvider : ITaskResultProvider
    {
        public bool HasResult(QuadriTaskDefinition task)
        {
            return task?.LastExecution?.ResultQuery != null;
        }

        public IQuery GetTaskResult(QuadriTaskDefinition task)
        {
            return task?.LastExecution?.ResultQuery;
        }
    }

    public static class TaskPerformerRegistryPresentation
    {
        private static readonly List<TaskTypeDefinition> s_Definitions = new List<TaskTypeDefinition>();
        private static readonly Dictionary<string, ITaskResultProvider> s_ResultProviders = new Dictionary<string, ITaskResultProvider>();

        /// <summary>Registers a task type that no performer opens (its tasks are made by tools).</summary>
        public static void Register(this ITaskPerformerRegistry registry, TaskTypeDefinition definition)
        {
            lock (s_Definitions)
            {
                if (!s_Definitions.Any(d => d.Tag == definition.Tag))
                    s_Definitions.Add(definition);
            }
            QuadriTaskTree.RegisterTaskTypeTag(definition.Tag);
        }

        public static TaskTypeDefinition FindRegisteredTaskType(this ITaskPerformerRegistry registry, string tag)
        {
            lock (s_Definitions)
                return s_Definitions.FirstOrDefault(d => d.Tag == tag);
        }

        public static void RegisterTaskResultProvider(this ITaskPerformerRegistry registry, string taskTypeTag, ITaskResultProvider provider)
        {
            lock (s_ResultProviders)
                s_ResultProviders[taskTypeTag] = provider;
        }

        /// <summary>The result provider of the task type; null when none is registered.</summary>
        public static ITaskResultProvider FindTaskResultProvider(this ITaskPerformerRegistry registry, string taskTypeTag)
        {
            ITaskResultProvider provider;
            lock (s_ResultProviders)
                return taskTypeTag != null && s_ResultProviders.TryGetValue(taskTypeTag, out provider) ? provider : null;
        }
    }

    /// <summary>
    /// Work that tools do inside a temporary sub-task of a presentation task: applied as a child
    /// of the task when the tool is confirmed, rolled back when it is cancelled.
    /// </summary>
    public class TemporaryTaskHelper
    {
        private readonly QuadriModel m_Model;
        private readonly List<QuadriFeatureItem> m_Created = new List<QuadriFeatureItem>();

        public TemporaryTaskHelper(QuadriModel model)
        {
            m_Model = model;
        }

        public IList<QuadriFeatureItem> Created
        {
            get { return m_Created; }
        }

        public void Add(QuadriFeatureItem feature)
        {
            m_Created.Add(feature);
            m_Model.FeatureList.Add(feature);
            m_Model.MarkModified();
        }

        /// <summary>
        /// A new annotation: a feature of the model's feature type "Annotation" (added, with its
        /// attribute type "Text", when the model has none) with the text, if any, and the points
        /// (a text's position, a dimension's two ends).
        /// </summary>
        public QuadriFeatureItem AddAnnotation(string text, IEnumerable<Cyvovo.Core.Math.Point3D> points)
        {
            QuadriFeatureTypeItem type = QuadriSurfaces.SurfaceFeatureTypes(m_Model, "Annotation").GetItem(0);
            QuadriAttributeType textType = type.AttributeTypes.FirstOrDefault(a => a.Name == "Text");
            if (textType == null)
            {
                textType = new QuadriAttributeType { Id = m_Model.AttributeTypeList.Keys.DefaultIfEmpty(0).Max() + 1, Name = "Text", ValueType = QuadriAttributeValueType.String };
                type.AttributeTypes.Add(textType);
                m_Model.AttributeTypeList[textType.Id] = textType;
            }
            QuadriFeatureItem feature = m_Model.Project.GetEmptyFeatureSet().CreateNewFeature(type.FeatureTypeId);
            if (text != null)
                feature.Attributes.CreateNewAttribute(textType.Id).SetValue(text);
            feature.Points.AddRange(points);
            m_Created.Add(feature);
            return feature;
        }

        /// <summary>Takes the created features out of the model again.</summary>
        public void Rollback()
        {
            foreach (QuadriFeatureItem feature in m_Created)
                m_Model.FeatureList.Remove(feature);
            m_Created.Clear();
        }

        /// <summary>Keeps the created features as the result of a new sub-task of the parent.</summary>
        public QuadriTaskDefinition Apply(string name, ITaskFolder parent)
        {
            var composite = parent as QuadriCompositeTaskDefinition;
            if (composite == null || m_Created.Count == 0)
                return null;
            var task = composite.AddSubTask(name, "ANNOTATION");
            var execution = new QuadriTaskExecution(task, name + " 1");
            var query = new QuadriFeatureQuery(m_Model.ModelId) { SelectAll = false };
            query.SetFeatureInstances(m_Created.Select(f => f.FeatureId));
            execution.ResultQuery = query;
            task.Executions.Add(execution);
            m_Created.Clear();
            m_Model.MarkModified();
            return task;
        }
    }

    public partial class QuadriCompositeTaskDefinition
    {
        /// <summary>A new task definition in this task.</summary>
        public QuadriTaskDefinition AddSubTask(string name, string taskTypeTag)
        {
            var task = new QuadriTaskDefinition(Model, name) { TaskTypeTag = taskTypeTag, IsNew = true, TaskTypeID = Model.NewLocalTaskTypeId() };
            Children.Add(task);
            return task;
        }
    }

    /// <summary>The annotation task type (sub-tasks of presentations holding text and dimensions).</summary>
    public class AnnotationTaskSerializer : TaskSerializerBase
    {
        protected override TaskTypeDefinition InitializeDefinition()
        {
            return new TaskTypeDefinition("ANNOTATION", "Annotation", "Text and dimensions of a presentation", "Presentation", null, null);
        }
    }
}

namespace Cyvovo.Beldalio.Core.UI.OSGEditing
{
    /// <summary>
    /// The state of text annotation in a presentation window: the task and window it works in,
    /// the display data and drawing rule, and the temporary task that holds what is added.
    /// </summary>
    public sealed class TextAnnotationBaseFSM
    {
        public static TextAnnotationBaseFSM FSM { get; } = new TextAnnotationBaseFSM();

        private TemporaryTaskHelper m_Helper;

        public QuadriTaskDefinition Task { get; private set; }

        public GraphicalWindow Window { get; private set; }

        public List<SourceDisplayDataPairRef> DisplayFeatures { get; private set; }

        public bool SaveWholeDrawingRules { get; private set; }

        public string DrawingRuleName { get; private set; }

        public void PrepareForTextAnnotationFSM(QuadriTaskDefinition task, GraphicalWindow window, System.Collections.IEnumerable displayFeatures, bool saveWholeDrawingRules, string drawingRuleName)
        {
            Task = task;
            Window = window;
            DisplayFeatures = displayFeatures == null ? new List<SourceDisplayDataPairRef>() : displayFeatures.Cast<object>().Select(o => new SourceDisplayDataPairRef(o)).ToList();
            SaveWholeDrawingRules = saveWholeDrawingRules;
            DrawingRuleName = drawingRuleName;
            var model = task?.Model ?? Cyvovo.Core.Application.ApplicationBase.DataManager.ActiveModel as QuadriModel;
            m_Helper = model == null ? null : new TemporaryTaskHelper(model);
        }

        public TemporaryTaskHelper GetTemporaryTaskHelper()
        {
            return m_Helper;
        }

        public List<int> GetCreatedAnnotationFeatureIds()
        {
            return m_Helper == null ? new List<int>() : m_Helper.Created.Select(f => f.FeatureId).ToList();
        }

        public void CancelTextAnnotationChanges()
        {
            m_Helper?.Rollback();
        }
    }

    /// <summary>A display-data pair the annotation state keeps.</summary>
    public sealed class SourceDisplayDataPairRef
    {
        public SourceDisplayDataPairRef(object pair)
        {
            Pair = pair;
        }

        public object Pair { get; private set; }
    }
}

namespace Cyvovo.Beldalio.Core.UI.Interaction
{
    /// <summary>The text and position of a text annotation.</summary>
    public class TextAnnotationResult : InteractionResult
    {
        public string Text { get; set; }

        public Cyvovo.Core.Math.Point3D Position { get; set; }
    }

    /// <summary>
    /// Places a text (the user gives it and its position): an annotation feature in the text
    /// annotation state's temporary task.
    /// </summary>
    public class TextToolInteractionController : InteractionController
    {
        private TextAnnotationResult m_Result = new TextAnnotationResult();

        public TextToolInteractionController(InteractionResultDelegate interactionResultDelegate)
            : base(interactionResultDelegate)
        {
        }

        public override void Activated()
        {
            ShowInput(1, 1, true);
        }

        protected override void Take(IList<Cyvovo.Core.Math.Point3D> points, string text)
        {
            m_Result = new TextAnnotationResult { Text = text, Position = points[0] };
            OSGEditing.TextAnnotationBaseFSM.FSM.GetTemporaryTaskHelper()?.AddAnnotation(text, points);
        }

        public override InteractionResult CreateInteractionResult()
        {
            return m_Result;
        }
    }

    public class TextPunchingInteractionController : TextToolInteractionController
    {
        public TextPunchingInteractionController(InteractionResultDelegate interactionResultDelegate)
            : base(interactionResultDelegate)
        {
        }
    }

    /// <summary>The two points of a dimension.</summary>
    public class DimensionResult : InteractionResult
    {
        public Cyvovo.Core.Math.Point3D Start { get; set; }

        public Cyvovo.Core.Math.Point3D End { get; set; }

        public bool Aligned { get; set; }
    }

    /// <summary>
    /// Places a dimension (the user gives its two points): an annotation feature in the text
    /// annotation state's temporary task.
    /// </summary>
    public class AlignedDimensionInteractionController : InteractionController
    {
        private DimensionResult m_Result;

        public AlignedDimensionInteractionController(InteractionResultDelegate interactionResultDelegate)
            : base(interactionResultDelegate)
        {
        }

        protected virtual bool Aligned
        {
            get { return true; }
        }

        public override void Activated()
        {
            ShowInput(2, 2, false);
        }

        protected override void Take(IList<Cyvovo.Core.Math.Point3D> points, string text)
        {
            m_Result = new DimensionResult { Start = points[0], End = points[1], Aligned = Aligned };
            OSGEditing.TextAnnotationBaseFSM.FSM.GetTemporaryTaskHelper()?.AddAnnotation(null, points);
        }

        public override InteractionResult CreateInteractionResult()
        {
            return m_Result ?? new DimensionResult { Aligned = Aligned };
        }
    }

    public class LinearDimensionInteractionController : AlignedDimensionInteractionController
    {
        public LinearDimensionInteractionController(InteractionResultDelegate interactionResultDelegate)
            : base(interactionResultDelegate)
        {
        }

        protected override bool Aligned
        {
            get { return false; }
        }
    }
}

namespace Cyvovo.Beldalio.Core.Tools
{
    public partial class FeatureQueryTool
    {
        /// <summary>A query sub-tool; shown in the ribbon when showInRibbon.</summary>
        public FeatureQueryTool(string toolId, bool showInRibbon)
            : this(toolId)
        {
            ShowInRibbon = showInRibbon;
        }

        public bool ShowInRibbon { get; private set; }
    }

    public partial class FeatureQueryToolOptions
    {
        /// <summary>The number of features of the current model the query selects.</summary>
        public int FeatureCount
        {
            get
            {
                if (CurrentModel == null || SelectionQuery == null || SelectionQuery.IsEmpty())
                    return 0;
                return CurrentModel.RunQueryInMemory(SelectionQuery).Count;
            }
        }
    }

    public class EDSTaskToolOptions : ToolOptions
    {
        private QuadriModel m_CurrentModel;
        private int m_SelectedEDSTask;

        public QuadriModel CurrentModel
        {
            get { return m_CurrentModel; }
            set { m_CurrentModel = value; NotifyChange(); }
        }

        /// <summary>The task type id of the chosen EDS task; 0 for none.</summary>
        public int SelectedEDSTask
        {
            get { return m_SelectedEDSTask; }
            set { m_SelectedEDSTask = value; NotifyChange(); }
        }

        public override void Reset()
        {
            m_CurrentModel = null;
            m_SelectedEDSTask = 0;
        }
    }

    /// <summary>Chooses a task whose result a presentation shows too.</summary>
    public class EDSTaskSelectionTool : Tool
    {
        public EDSTaskSelectionTool()
            : base(true, new EDSTaskToolOptions())
        {
        }

        public override string ToolID
        {
            get { return "EDSTaskSelectionTool"; }
        }

        public new EDSTaskToolOptions Options
        {
            get { return (EDSTaskToolOptions)base.Options; }
        }
    }
}

namespace Cyvovo.Beldalio.Core.ReportTools
{
    public class TablePresentationToolOptions : ToolOptions
    {
        public string ReportingRuleFile { get; set; }
    }

    /// <summary>The table presentation tool (a report window's task); a plain stand-in that keeps its options.</summary>
    public class TablePresentationTool : TaskPerformerComprehensiveTool
    {
        public TablePresentationTool()
            : base(new TablePresentationToolOptions())
        {
        }

        public override TaskPerformerVerb Verb
        {
            get { return TaskPerformerVerb.Create; }
        }

        protected override TaskSerializerBase CreateTaskSerializer()
        {
            return new AnnotationTaskSerializer();
        }

        protected override void InitializeOptions(TaskSerializerBase taskSerializer)
        {
        }
    }
}

namespace Cyvovo.Beldalio.Core.UI.ReportWindows
{
    /// <summary>A window of a report (a table made by a reporting rule).</summary>
    public class ReportWindow : Cyvovo.Beldalio.Core.UI.OSG.DataWindow
    {
        public ReportWindow()
            : base(Cyvovo.Core.UI.Forms.WindowType.Plan)
        {
        }

        public string ReportingRuleFile { get; set; }
    }
}

namespace Beldalio.Core.HorizontalAlignment
{
    /// <summary>A straight segment of a horizontal alignment.</summary>
    public class LineSegment
    {
        public LineSegment(Cyvovo.Core.Math.Point2D start, Cyvovo.Core.Math.Point2D end)
        {
            Start = start;
            End = end;
        }

        public Cyvovo.Core.Math.Point2D Start { get; private set; }

        public Cyvovo.Core.Math.Point2D End { get; private set; }

        public double Length
        {
            get { return System.Math.Sqrt((End.X - Start.X) * (End.X - Start.X) + (End.Y - Start.Y) * (End.Y - Start.Y)); }
        }
    }
}

namespace Cyvovo.Beldalio.Core
{
    public abstract partial class TaskPerformerComprehensiveTool
    {
        protected TaskPerformerComprehensiveTool()
            : this(null)
        {
        }

        /// <summary>A tool whose new tasks are composite (they take sub-tasks, such as annotations).</summary>
        protected TaskPerformerComprehensiveTool(ToolOptions options, bool useCompositeTaskDefinitions)
            : this(options)
        {
            UseCompositeTaskDefinitions = useCompositeTaskDefinitions;
        }

        public bool UseCompositeTaskDefinitions { get; private set; }

        /// <summary>
        /// The task the tool was started on when it is a task of the tool's own type (the tool
        /// edits it); null when the tool makes a new task.
        /// </summary>
        internal QuadriTaskDefinition TaskToEdit()
        {
            var task = CurrentActivationArgs?.Target as QuadriTaskDefinition;
            return task != null && task.TaskTypeTag == NewTaskSerializer().Definition.Tag ? task : null;
        }

        /// <summary>The task the tool edits; null while it makes a new one.</summary>
        public QuadriTaskDefinition TaskBeingPerformed
        {
            get { return Helper.CurrentTaskDefinition; }
        }
    }

    public partial class TaskPerformerToolHelper
    {
        /// <summary>The active model; null when none is a model of the engine.</summary>
        public QuadriModel GetCurrentModel()
        {
            return Cyvovo.Core.Application.ApplicationBase.DataManager.ActiveModel as QuadriModel;
        }

        /// <summary>The tool edits an existing task.</summary>
        public bool InEditMode
        {
            get { return CurrentTaskDefinition != null; }
        }
    }
}

namespace Cyvovo.Beldalio.Core
{
    public partial class QuadriCompositeTaskDefinition
    {
        /// <summary>
        /// True when the task was stored by an older engine (the model's version is older than
        /// this engine's), so its sub-tasks may not be changed until the model is upgraded.
        /// </summary>
        public bool AnyPredecessorRequiresUpgrade()
        {
            return Model.ModelVersion < QuadriModel.CurrentModelVersion;
        }
    }

    public partial class QuadriModelInformation
    {
        /// <summary>The version of the engine's model format the model was stored in.</summary>
        public Version ModelVersion
        {
            get { return new Version(m_Model.ModelVersion, 0); }
        }
    }

    public partial class QuadriTaskExecution
    {
        /// <summary>When the execution was made or last changed.</summary>
        public DateTime Time { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// The horizontal alignment of a line feature: its stations (from the feature's points) and
    /// station equations (none in this model format).
    /// </summary>
    public class QuadriAlignment
    {
        private QuadriAlignment(QuadriFeatureItem feature)
        {
            Line = Cyvovo.Beldalio.Core.UI.BaseLineObjectItem.LineOf(feature);
        }

        public static QuadriAlignment Create(QuadriFeatureItem feature)
        {
            return feature == null || feature.Points.Count < 2 ? null : new QuadriAlignment(feature);
        }

        public Cyvovo.Core.Math.LineString2D Line { get; private set; }

        public List<KeyValuePair<double, double>> StationEquations { get; } = new List<KeyValuePair<double, double>>();

        public double StartStation
        {
            get { return 0; }
        }

        public double EndStation
        {
            get { return Line.Length; }
        }

        /// <summary>The station of the text; -1 when it is not a station.</summary>
        public double ComputeStationFromStationEquation(string text)
        {
            double station;
            return double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out station) ? station : -1;
        }

        public string ComputeAndFormatStationEquationFromStation(double station, string format, bool start)
        {
            return station.ToString("0.000", System.Globalization.CultureInfo.CurrentCulture);
        }
    }

    /// <summary>A rule of a drawing rule: how objects of a feature type are drawn.</summary>
    public interface IRuleNode
    {
        string Name { get; }

        bool Applies(IObjectBase item);
    }

    /// <summary>
    /// A drawing rule read from XML: &lt;DrawingRule&gt;&lt;Rule name="Roads" featureType="1"/&gt;...
    /// (a rule without featureType applies to every feature).
    /// </summary>
    public class RuleTree
    {
        private readonly List<IRuleNode> m_Rules = new List<IRuleNode>();

        public IList<IRuleNode> Rules
        {
            get { return m_Rules; }
        }

        public void ReadFromXMLString(string xml, object context)
        {
            m_Rules.Clear();
            if (string.IsNullOrWhiteSpace(xml))
                return;
            foreach (var rule in System.Xml.Linq.XElement.Parse(xml).Descendants("Rule"))
                m_Rules.Add(new FeatureTypeRule((string)rule.Attribute("name"), (int?)rule.Attribute("featureType")));
        }

        public void ReadFromXML(string fileName)
        {
            ReadFromXMLString(System.IO.File.ReadAllText(fileName), null);
        }

        /// <summary>Adds the rules that apply to the object.</summary>
        public void Evaluate(IObjectBase item, List<IRuleNode> result)
        {
            result.AddRange(m_Rules.Where(r => r.Applies(item)));
        }

        private sealed class FeatureTypeRule : IRuleNode
        {
            private readonly int? m_FeatureTypeId;

            public FeatureTypeRule(string name, int? featureTypeId)
            {
                Name = name;
                m_FeatureTypeId = featureTypeId;
            }

            public string Name { get; private set; }

            public bool Applies(IObjectBase item)
            {
                var feature = item as QuadriFeatureItem;
                return feature != null && (m_FeatureTypeId == null || feature.FeatureTypeId == m_FeatureTypeId);
            }
        }
    }
}

namespace Cyvovo.Beldalio.Core.IO
{
    /// <summary>The field code set task type as the breakdown lists name it.</summary>
    public class FieldCodeSetTaskSerializer : FieldCodeTaskSerializer
    {
        public string Tag
        {
            get { return Definition.Tag; }
        }
    }
}
