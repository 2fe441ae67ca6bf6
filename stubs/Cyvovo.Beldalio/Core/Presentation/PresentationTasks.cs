// Stand-in for the model engine's presentation tasks (Cyvovo.Beldalio.Core.IO): the binder as the
// presentation openers keep it (its open presentations and its Saving event), task identifiers,
// and the task serializers of each presentation (plan, VR, heat map, cross- and long-section,
// viewpoint, breakdown structure). A serializer keeps its settings as task properties (see
// TaskSerializerBase); queries and baselines are kept as XML text.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core.IO
{
    /// <summary>
    /// A binder of open models as the presentation openers see it: the presentation tasks open
    /// in windows, and the event raised before the binder is saved.
    /// </summary>
    public abstract class Binder
    {
        public OpenedPresentationTaskList Presentations { get; } = new OpenedPresentationTaskList();

        public event EventHandler Saving;

        protected void OnSaving()
        {
            Saving?.Invoke(this, EventArgs.Empty);
        }

        public static Toolkits.QuadriBinder Current
        {
            get { return global::Cyvovo.Beldalio.Beldalio.CurrentBinder; }
        }
    }

    /// <summary>The presentation tasks open in windows (by identifier).</summary>
    public class OpenedPresentationTaskList
    {
        private readonly List<TaskIdentifier> m_Open = new List<TaskIdentifier>();

        public IList<TaskIdentifier> Identifiers
        {
            get { return m_Open.AsReadOnly(); }
        }

        public void Add(TaskIdentifier identifier)
        {
            if (identifier != null && !m_Open.Contains(identifier))
                m_Open.Add(identifier);
        }

        public void Remove(TaskIdentifier identifier)
        {
            m_Open.Remove(identifier);
        }

        /// <summary>The task of the identifier in the open models; null when it is not there.</summary>
        public QuadriTaskDefinition FindTask(TaskIdentifier identifier)
        {
            if (identifier == null)
                return null;
            var model = Cyvovo.Core.Application.ApplicationBase.DataManager.FindModel(identifier.ModelId) as QuadriModel;
            return model?.TaskTree.TaskIndex.FindTaskDefinition(identifier.TaskGuid);
        }
    }
}

namespace Cyvovo.Beldalio.Core
{
    /// <summary>Names a task of a model: the model's id and the task's guid.</summary>
    public sealed class TaskIdentifier : IEquatable<TaskIdentifier>
    {
        public TaskIdentifier(int modelId, Guid taskGuid)
        {
            ModelId = modelId;
            TaskGuid = taskGuid;
        }

        public int ModelId { get; private set; }

        public Guid TaskGuid { get; private set; }

        public bool Equals(TaskIdentifier other)
        {
            return !ReferenceEquals(other, null) && other.ModelId == ModelId && other.TaskGuid == TaskGuid;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TaskIdentifier);
        }

        public override int GetHashCode()
        {
            return ModelId.GetHashCode() ^ TaskGuid.GetHashCode();
        }

        public static bool operator ==(TaskIdentifier a, TaskIdentifier b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(TaskIdentifier a, TaskIdentifier b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return ModelId + "/" + TaskGuid;
        }
    }

    public partial class QuadriTaskDefinition
    {
        public TaskIdentifier GetIdentifier()
        {
            return new TaskIdentifier(Model.ModelId, Guid);
        }

        /// <summary>The task is in the model (not deleted).</summary>
        public bool IsAlive
        {
            get { return !IsDeleted; }
        }

        /// <summary>Raised when the task is deleted from its model.</summary>
        public event EventHandler Deleted;

        public void OnDeleted()
        {
            Deleted?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class QuadriTaskIndex
    {
        public QuadriTaskDefinition FindTaskDefinition(int taskTypeId)
        {
            return All.OfType<QuadriTaskDefinition>().FirstOrDefault(d => d.TaskTypeID == taskTypeId);
        }

        public QuadriTaskType FindTaskType(int taskTypeId)
        {
            return All.FirstOrDefault(d => d.TaskTypeID == taskTypeId);
        }
    }

    /// <summary>A task can be chosen in the host (the target of a tool that edits it).</summary>
    public abstract partial class QuadriTaskType : Cyvovo.Core.Model.IObjectBase
    {
        /// <summary>The index of the tasks of the task's model.</summary>
        public QuadriTaskIndex TaskIndex
        {
            get { return Model.TaskTree.TaskIndex; }
        }
    }
}

namespace Cyvovo.Beldalio.Core.IO
{
    /// <summary>
    /// The settings every presentation task keeps: the source selection, the drawing rule (a
    /// rule file's relative name, or the whole rule as XML), the EDS task, the sight and the
    /// prerendered cache.
    /// </summary>
    public abstract class PresentationTaskSerializerBase : TaskSerializerBase
    {
        private readonly string m_Tag;
        private readonly string m_Name;
        private readonly List<string> m_PropertyTags = new List<string>();
        private bool m_PreDrawingRuleAsAttachment;

        protected PresentationTaskSerializerBase(string tag, string name, DrawingRuleType drawingRuleType)
        {
            m_Tag = tag;
            m_Name = name;
            DrawingRuleType = drawingRuleType;
            AddProperties("SourceSelection", "DrawingRule", "DrawingRuleRelativeName", "SaveWholeDrawingRule", "EDSTask", "Sight", "PrerenderedCachePath");
        }

        protected void AddProperties(params string[] tags)
        {
            m_PropertyTags.AddRange(tags);
        }

        protected override TaskTypeDefinition InitializeDefinition()
        {
            return new TaskTypeDefinition(m_Tag, m_Name, m_Name, "Presentation", new Bitmap(16, 16),
                m_PropertyTags.Select(t => new TaskPropertyDefinition(t, t, t, TaskPropertyType.StringProperty)));
        }

        public string Tag
        {
            get { return Definition.Tag; }
        }

        public DrawingRuleType DrawingRuleType { get; private set; }

        /// <summary>Loads the settings of the task (its definition's properties).</summary>
        public void InitializeNormal(QuadriTaskDefinition taskDefinition)
        {
            Initialize(taskDefinition);
        }

        /// <summary>Older models keep the drawing rule in the task, not as an attachment.</summary>
        public void UsePreDrawingRuleAsAttachmentVersion()
        {
            m_PreDrawingRuleAsAttachment = true;
        }

        public bool PreDrawingRuleAsAttachment
        {
            get { return m_PreDrawingRuleAsAttachment; }
        }

        protected string GetText(string tag)
        {
            return GetPropertyValue(Definition.FindProperty(tag)) as string;
        }

        protected void SetText(string tag, string value)
        {
            SetPropertyValue(Definition.FindProperty(tag), value);
        }

        protected double GetDouble(string tag, double defaultValue)
        {
            double value;
            string text = GetText(tag);
            return text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        protected void SetDouble(string tag, double value)
        {
            SetText(tag, value.ToString("R", CultureInfo.InvariantCulture));
        }

        protected int GetInt(string tag, int defaultValue)
        {
            int value;
            string text = GetText(tag);
            return text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        protected void SetInt(string tag, int value)
        {
            SetText(tag, value.ToString(CultureInfo.InvariantCulture));
        }

        protected bool GetBool(string tag, bool defaultValue)
        {
            string text = GetText(tag);
            return text == null ? defaultValue : text == "true";
        }

        protected void SetBool(string tag, bool value)
        {
            SetText(tag, value ? "true" : "false");
        }

        protected QuadriSelection GetSelection(string tag)
        {
            return QuadriSelection.CreateFromXml(GetText(tag)) ?? new QuadriSelection(TaskDefinition?.Model?.ModelId ?? 0);
        }

        protected void SetSelection(string tag, QuadriSelection value)
        {
            SetText(tag, value?.SerializeToXml());
        }

        public QuadriSelection SourceSelection
        {
            get { return GetSelection("SourceSelection"); }
            set { SetSelection("SourceSelection", value); }
        }

        /// <summary>The whole drawing rule as XML (kept when SaveWholeDrawingRule is set).</summary>
        public string DrawingRule
        {
            get { return GetText("DrawingRule") ?? ""; }
            set { SetText("DrawingRule", value); }
        }

        public string DrawingRuleRelativeName
        {
            get { return GetText("DrawingRuleRelativeName"); }
            set { SetText("DrawingRuleRelativeName", value); }
        }

        public bool SaveWholeDrawingRule
        {
            get { return GetBool("SaveWholeDrawingRule", false); }
            set { SetBool("SaveWholeDrawingRule", value); }
        }

        /// <summary>The id of the EDS task whose result is shown too; 0 for none.</summary>
        public int EDSTask
        {
            get { return GetInt("EDSTask", 0); }
            set { SetInt("EDSTask", value); }
        }

        public string SightXmlData
        {
            get { return GetText("Sight"); }
            set { SetText("Sight", value); }
        }

        public string PrerenderedCachePath
        {
            get { return GetText("PrerenderedCachePath"); }
            set { SetText("PrerenderedCachePath", value); }
        }
    }

    public class PlanPresentationTaskSerializer : PresentationTaskSerializerBase
    {
        public PlanPresentationTaskSerializer()
            : base("PLAN_PRESENTATION", "Plan presentation", DrawingRuleType.Plan)
        {
            AddProperties("MaxZoomInDistance");
        }

        /// <summary>The nearest the plan window zooms in (metres); the window default when not set.</summary>
        public double MaxZoomInDistance
        {
            get { return GetDouble("MaxZoomInDistance", Cyvovo.Beldalio.Core.UI.OSG.OSGPlanWindowSettings.Default.MaxZoomInDistance); }
            set { SetDouble("MaxZoomInDistance", value); }
        }
    }

    public class VRPresentationTaskSerializer : PresentationTaskSerializerBase
    {
        public enum ImageResolutionConcepts
        {
            CurrentView,
            FixedResolution,
        }

        public VRPresentationTaskSerializer()
            : this("3D_PRESENTATION", "3D presentation")
        {
        }

        protected VRPresentationTaskSerializer(string tag, string name)
            : base(tag, name, DrawingRuleType.VR)
        {
            AddProperties("TransparencyArea", "TransparentObjects", "Transparency", "HasLevelOfDetail", "SkyAndHorizon", "WebImageResolution", "WebImageResolutionConcept");
        }

        public QuadriSelection TransparencyArea
        {
            get { return GetSelection("TransparencyArea"); }
            set { SetSelection("TransparencyArea", value); }
        }

        public QuadriSelection TransparentObjects
        {
            get { return GetSelection("TransparentObjects"); }
            set { SetSelection("TransparentObjects", value); }
        }

        public double Transparency
        {
            get { return GetDouble("Transparency", 0); }
            set { SetDouble("Transparency", value); }
        }

        public bool HasLevelOfDetail
        {
            get { return GetBool("HasLevelOfDetail", false); }
            set { SetBool("HasLevelOfDetail", value); }
        }

        public bool SkyAndHorizon
        {
            get { return GetBool("SkyAndHorizon", true); }
            set { SetBool("SkyAndHorizon", value); }
        }

        public double WebImageResolution
        {
            get { return GetDouble("WebImageResolution", 0); }
            set { SetDouble("WebImageResolution", value); }
        }

        public ImageResolutionConcepts WebImageResolutionConcept
        {
            get { return (ImageResolutionConcepts)GetInt("WebImageResolutionConcept", 0); }
            set { SetInt("WebImageResolutionConcept", (int)value); }
        }
    }

    public class HeatMapPresentationTaskSerializer : VRPresentationTaskSerializer
    {
        public HeatMapPresentationTaskSerializer()
            : base("HEATMAP_PRESENTATION", "Heat map presentation")
        {
        }
    }

    public class ViewpointPresentationTaskSerializer : PresentationTaskSerializerBase
    {
        public ViewpointPresentationTaskSerializer()
            : base("VIEWPOINT_PRESENTATION", "Viewpoint", DrawingRuleType.VR)
        {
            AddProperties("ViewTaskID");
        }

        /// <summary>The presentation task whose window the viewpoint looks through.</summary>
        public int ViewTaskID
        {
            get { return GetInt("ViewTaskID", 0); }
            set { SetInt("ViewTaskID", value); }
        }
    }

    /// <summary>
    /// The baseline (a feature, by query, or a sketched line), start and end (metres or
    /// chainage), and the depths of a section presentation.
    /// </summary>
    public abstract class SectionTaskSerializerBase : PresentationTaskSerializerBase
    {
        protected SectionTaskSerializerBase(string tag, string name, DrawingRuleType drawingRuleType)
            : base(tag, name, drawingRuleType)
        {
            AddProperties("BaselineQuery", "SketchedBaseline", "IsSketched", "StartEndInMeter", "Start", "End", "Forward", "Backward", "Crs");
        }

        /// <summary>The feature the baseline follows, as a query; null when none.</summary>
        public QuadriGeoBaseQuery BaselineForSelectedFeature
        {
            get
            {
                string xml = GetText("BaselineQuery");
                return string.IsNullOrEmpty(xml) ? null : QuadriFeatureQuery.CreateFromXml(xml);
            }
            set { SetText("BaselineQuery", (value as QuadriFeatureQuery)?.SaveAsXml()); }
        }

        /// <summary>The sketched baseline ("x,y x,y ..."); null when none.</summary>
        public LineString2D BaselineForSketchedFeature
        {
            get
            {
                string text = GetText("SketchedBaseline");
                if (string.IsNullOrEmpty(text))
                    return null;
                var line = new LineString2D();
                foreach (string point in text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] xy = point.Split(',');
                    line.Add(new Point2D(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture)));
                }
                return line;
            }
            set { SetText("SketchedBaseline", value == null ? null : string.Join(" ", value.Select(p => p.X.ToString("R", CultureInfo.InvariantCulture) + "," + p.Y.ToString("R", CultureInfo.InvariantCulture)))); }
        }

        public bool SketchedBaseLine
        {
            get { return GetBool("IsSketched", false); }
            set { SetBool("IsSketched", value); }
        }

        public bool StartEndInMeter
        {
            get { return GetBool("StartEndInMeter", true); }
            set { SetBool("StartEndInMeter", value); }
        }

        /// <summary>Start and end not set: -1 m, as the section tools mark "from the start" and "to the end".</summary>
        public const double NotSet = -1;

        public double Start
        {
            get { return GetDouble("Start", NotSet); }
            set { SetDouble("Start", value); }
        }

        public double End
        {
            get { return GetDouble("End", NotSet); }
            set { SetDouble("End", value); }
        }

        public double Forward
        {
            get { return GetDouble("Forward", 0); }
            set { SetDouble("Forward", value); }
        }

        public double Backward
        {
            get { return GetDouble("Backward", 0); }
            set { SetDouble("Backward", value); }
        }

        /// <summary>Keeps the coordinate system the baseline is in.</summary>
        public void InitCrs(object crs)
        {
            SetText("Crs", crs?.ToString());
        }
    }

    public class CrossSectionTaskSerializer : SectionTaskSerializerBase
    {
        public CrossSectionTaskSerializer()
            : base("CROSS_SECTION_PRESENTATION", "Cross-section presentation", DrawingRuleType.CrossSection)
        {
            AddProperties("Distance", "Left", "Right");
        }

        /// <summary>The interval between the sections (metres).</summary>
        public double Distance
        {
            get { return GetDouble("Distance", 0); }
            set { SetDouble("Distance", value); }
        }

        public double Left
        {
            get { return GetDouble("Left", 0); }
            set { SetDouble("Left", value); }
        }

        public double Right
        {
            get { return GetDouble("Right", 0); }
            set { SetDouble("Right", value); }
        }
    }

    public class LongSectionTaskSerializer : SectionTaskSerializerBase
    {
        public LongSectionTaskSerializer()
            : base("LONG_SECTION_PRESENTATION", "Long-section presentation", DrawingRuleType.LongSection)
        {
        }
    }

    public class BreakdownStructureTaskSerializer : PresentationTaskSerializerBase
    {
        /// <summary>A breakdown by task is one by a field code set task (the tasks offered for it).</summary>
        public enum BreakdownTypes
        {
            NotSet,
            Task,
            FieldCodeSet = Task,
            NotFieldCodeSet,
        }

        public BreakdownStructureTaskSerializer()
            : base("BREAKDOWN_STRUCTURE", "Breakdown structure", DrawingRuleType.VR)
        {
            AddProperties("BreakdownType", "SelectedTaskID");
        }

        public BreakdownTypes BreakdownType
        {
            get { return (BreakdownTypes)GetInt("BreakdownType", (int)BreakdownTypes.Task); }
            set { SetInt("BreakdownType", (int)value); }
        }

        /// <summary>The task whose structure is shown.</summary>
        public int SelectedTaskID
        {
            get { return GetInt("SelectedTaskID", 0); }
            set { SetInt("SelectedTaskID", value); }
        }
    }
}
