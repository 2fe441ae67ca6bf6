// Stand-in for the host members the presentation tools (004) call (Cyvovo.Core): window
// definitions and the window manager's look-ups, the zoom/sight interface of windows, the
// presentation members of graphical windows, interaction controllers and their results (line,
// polyline), the ribbon's unit combo box, the feature toggles of the environment and the data
// manager's batch-update event.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Cyvovo.Core.Interaction;
using Cyvovo.Core.Math;
using Cyvovo.Core.Model;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI.Collections;
using Cyvovo.Core.UI.Forms;

namespace Cyvovo.Core.UI
{
    /// <summary>
    /// A kind of document window the host can make: the window's type (its full name) and how
    /// the window is made.
    /// </summary>
    public class UiWindowDefinition
    {
        public UiWindowDefinition(Type windowType, Func<UiWindowBase> create)
        {
            WindowType = windowType;
            Create = create;
        }

        public Type WindowType { get; private set; }

        public Func<UiWindowBase> Create { get; private set; }

        public string Name
        {
            get { return WindowType.Name; }
        }
    }

    public partial class WindowManager
    {
        private readonly List<UiWindowDefinition> m_Definitions = new List<UiWindowDefinition>();

        public void RegisterWindowDefinition(UiWindowDefinition definition)
        {
            m_Definitions.RemoveAll(d => d.WindowType == definition.WindowType);
            m_Definitions.Add(definition);
        }

        /// <summary>The definition of the window type with this full name; null when none.</summary>
        public UiWindowDefinition FindWindowDefinitionByType(string windowType)
        {
            return m_Definitions.FirstOrDefault(d => d.WindowType.ToString() == windowType);
        }

        /// <summary>The open windows of the type with this full name (or derived from it).</summary>
        public List<UiWindowBase> FindAllWindowsByType(string windowType)
        {
            return Windows.Where(w => IsOfType(w.GetType(), windowType)).ToList();
        }

        public UiWindowBase FindActiveWindow()
        {
            return ActiveWindow;
        }

        private static bool IsOfType(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                if (type.ToString() == name)
                    return true;
            }
            return false;
        }
    }

    [Flags]
    public enum ZoomCapabilities
    {
        None = 0,
        ZoomAll = 1,
        ZoomExtents = 2,
        WriteSightToXml = 4,
        ReadSightFromXml = 8,
    }

    /// <summary>
    /// A window that can zoom and keep its sight (the part of the model it looks at) as XML.
    /// </summary>
    public interface IZoom
    {
        ZoomCapabilities GetCapabilities();

        void ZoomAll();

        void ZoomExtents();

        void WriteSightToXML(XmlWriter writer);

        void ReadSightFromXML(XmlElement sightNode);
    }

    public partial class GraphicalWindow : IZoom
    {
        private string m_DrawingRuleXml;
        private string m_Sight;

        /// <summary>The window draws by the rule given as XML (not a rule file's name).</summary>
        public bool DrawingRuleFromXmlString { get; private set; }

        /// <summary>The drawing rule as XML; setting it reports the change.</summary>
        public string DrawingRuleXml
        {
            get { return m_DrawingRuleXml; }
            set
            {
                m_DrawingRuleXml = value;
                DrawingRuleXmlChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string DrawingRuleName
        {
            get { return m_DrawingRuleName; }
        }

        public event EventHandler DrawingRuleXmlChanged;

        public event EventHandler TemporarySourceDisplayDataPairAdded;

        public event EventHandler TemporarySourceDisplayDataPairRemoved;

        public string PrerenderedCachePath { get; set; }

        public bool IsOpen
        {
            get { return Visible && !IsDisposed; }
        }

        /// <summary>Shows the window; activate makes it the active one.</summary>
        public void Open(bool activate)
        {
            WindowManager manager = Cyvovo.Core.Application.ApplicationBase.Instance.UI.WindowManager;
            if (!ApplicationBaseWindows.Contains(this))
                manager.Add(this);
            else
                Show();
            if (activate)
            {
                Activate();
                manager.SetActiveWindow(this);
            }
        }

        private static IList<UiWindowBase> ApplicationBaseWindows
        {
            get { return Cyvovo.Core.Application.ApplicationBase.Instance.UI.WindowManager.Windows; }
        }

        public IList<SourceDisplayDataPair> DisplayData
        {
            get { return m_Items.OfType<SourceDisplayDataPair>().ToList(); }
        }

        public void RefreshViewWithXml(List<SourceDisplayDataPair> displayData, string drawingRuleXml)
        {
            m_DrawingRuleXml = drawingRuleXml;
            DrawingRuleFromXmlString = true;
            RefreshView(displayData, "(rule in task)");
        }

        /// <summary>Shows a display-data pair besides the ones it was given (not kept in a task).</summary>
        public void AddTemporarySourceDisplayDataPair(SourceDisplayDataPair pair)
        {
            m_Items.Add(pair);
            ShowContent();
            TemporarySourceDisplayDataPairAdded?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveTemporarySourceDisplayDataPair(SourceDisplayDataPair pair)
        {
            m_Items.Remove(pair);
            ShowContent();
            TemporarySourceDisplayDataPairRemoved?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>True when a query the window shows is of the model.</summary>
        public bool IsModelIncluded(IModel model)
        {
            foreach (SourceDisplayDataPair pair in DisplayData)
            {
                IQuery query = pair.Source == null ? null : pair.Source.Query;
                var modelQuery = query as IModelQuery;
                if (modelQuery != null && modelQuery.ModelId == model.ModelId)
                    return true;
            }
            return Target == model;
        }

        /// <summary>The sight as the window writes it; set by the user's zoom or a saved sight.</summary>
        public string Sight
        {
            get { return m_Sight; }
            set
            {
                m_Sight = value;
                ShowNote("Sight", value);
            }
        }

        private readonly Dictionary<string, string> m_Notes = new Dictionary<string, string>();
        private Label m_NotesLabel;

        /// <summary>Shows a line below the list (the sight, the section, ...); null removes it.</summary>
        protected void ShowNote(string name, string text)
        {
            if (text == null)
                m_Notes.Remove(name);
            else
                m_Notes[name] = text;
            if (m_NotesLabel == null)
            {
                m_NotesLabel = new Label { Dock = DockStyle.Bottom, AutoSize = true };
                Controls.Add(m_NotesLabel);
            }
            m_NotesLabel.Text = string.Join(System.Environment.NewLine, m_Notes.Select(n => n.Key + ": " + n.Value));
        }

        public virtual ZoomCapabilities GetCapabilities()
        {
            return ZoomCapabilities.ZoomAll | ZoomCapabilities.ZoomExtents | ZoomCapabilities.WriteSightToXml | ZoomCapabilities.ReadSightFromXml;
        }

        public void ZoomAll()
        {
            Sight = "all";
        }

        public void ZoomExtents()
        {
            Sight = "extents";
        }

        public void WriteSightToXML(XmlWriter writer)
        {
            writer.WriteStartElement("Sight");
            writer.WriteAttributeString("view", m_Sight ?? "extents");
            writer.WriteEndElement();
        }

        public void ReadSightFromXML(XmlElement sightNode)
        {
            Sight = sightNode.GetAttribute("view");
        }
    }
}

namespace Cyvovo.Core.UI.Forms
{
    /// <summary>A form of the host: a window with an image (its icon in the window list).</summary>
    public class UiFormBase : Form
    {
        public Image Image { get; set; }
    }
}

namespace Cyvovo.Core.Model
{
    /// <summary>A query of one model.</summary>
    public interface IModelQuery
    {
        int ModelId { get; }
    }

    /// <summary>The models a batch of updates changed.</summary>
    public class ModelListEventArgs : EventArgs
    {
        public ModelListEventArgs(IList<IModel> models)
        {
            ObjectModelList = models;
        }

        public IList<IModel> ObjectModelList { get; private set; }
    }

    public partial class DataManager
    {
        public event EventHandler<ModelListEventArgs> BatchUpdatesPerformed;

        public event EventHandler CurrentModelSetChanged;

        /// <summary>Reports that a batch of updates changed the models.</summary>
        public void OnBatchUpdatesPerformed(params IModel[] models)
        {
            BatchUpdatesPerformed?.Invoke(this, new ModelListEventArgs(models));
        }

        public void OnCurrentModelSetChanged()
        {
            CurrentModelSetChanged?.Invoke(this, EventArgs.Empty);
        }

        public IModel FindModel(int modelId)
        {
            return Models.FirstOrDefault(m => m.ModelId == modelId);
        }
    }
}

namespace Cyvovo.Core.Interaction
{
    /// <summary>What an interaction gave (a point, a line, ...).</summary>
    public class InteractionResult
    {
    }

    public delegate void InteractionResultDelegate(InteractionResult result);

    /// <summary>
    /// Takes the user's input in the views and hands what it made to its delegate.
    /// </summary>
    public abstract partial class InteractionController : InteractionControllerBase
    {
        private readonly InteractionResultDelegate m_ResultDelegate;

        protected InteractionController(InteractionResultDelegate interactionResultDelegate)
        {
            m_ResultDelegate = interactionResultDelegate;
        }

        public abstract InteractionResult CreateInteractionResult();

        /// <summary>The interaction is finished: the result goes to the delegate.</summary>
        public void Finish(InteractionResult result)
        {
            m_ResultDelegate?.Invoke(result ?? CreateInteractionResult());
        }

        public virtual void Activated()
        {
        }

        /// <summary>Closes the input window (see ShowInput).</summary>
        public virtual void Deactivated()
        {
            CloseInput();
        }
    }

    public partial class InteractionManager
    {
        public void Activate(InteractionController controller)
        {
            (ActiveController as InteractionController)?.Deactivated();
            ActiveController = controller;
            controller?.Activated();
        }

        public void Deactivate(InteractionController controller)
        {
            if (ActiveController != controller)
                return;
            controller.Deactivated();
            ActiveController = null;
        }
    }
}

namespace Cyvovo.Core.Interaction.Geometry
{
    public class LineResult : InteractionResult
    {
        public LineResult(Point3D start, Point3D end)
        {
            Line = new Line3D(start, end);
        }

        public Line3D Line { get; private set; }
    }

    public class PolylineResult : InteractionResult
    {
        public PolylineResult(LineString3D polyline)
        {
            Polyline = polyline;
        }

        public LineString3D Polyline { get; private set; }
    }

    /// <summary>Draws a line of two points.</summary>
    public class CreateLineController : InteractionController
    {
        public CreateLineController(InteractionResultDelegate interactionResultDelegate)
            : base(interactionResultDelegate)
        {
        }

        public Point3D Start { get; set; }

        public Point3D End { get; set; }

        public override void Activated()
        {
            ShowInput(2, 2, false);
        }

        protected override void Take(IList<Point3D> points, string text)
        {
            Start = points[0];
            End = points[1];
        }

        public override InteractionResult CreateInteractionResult()
        {
            return new LineResult(Start, End);
        }
    }

    /// <summary>Draws a polyline point by point.</summary>
    public class CreatePolylineController : InteractionController
    {
        public CreatePolylineController(InteractionResultDelegate interactionResultDelegate)
            : base(interactionResultDelegate)
        {
        }

        public LineString3D Points { get; } = new LineString3D();

        public override void Activated()
        {
            ShowInput(2, int.MaxValue, false);
        }

        protected override void Take(IList<Point3D> points, string text)
        {
            Points.Clear();
            Points.AddRange(points);
        }

        public override InteractionResult CreateInteractionResult()
        {
            return new PolylineResult(new LineString3D(Points));
        }
    }

    /// <summary>Edits the points of a line in the plane.</summary>
    public class EditLineController : InteractionController
    {
        public EditLineController(InteractionResultDelegate interactionResultDelegate)
            : base(interactionResultDelegate)
        {
        }

        public LineString2D LineString2D { get; set; }

        public override InteractionResult CreateInteractionResult()
        {
            var line = new LineString3D();
            if (LineString2D != null)
            {
                foreach (Point2D p in LineString2D)
                    line.Add(new Point3D(p.X, p.Y, 0));
            }
            return new PolylineResult(line);
        }
    }
}

namespace Cyvovo.Core.Tools
{
    public abstract partial class ToolBase
    {
        /// <summary>Makes the controller take the input in the views while the tool is active.</summary>
        protected void ActivateInteractionController(InteractionController controller)
        {
            ActiveInteractionController = controller;
            Cyvovo.Core.Application.ApplicationBase.Instance.InteractionManager.Activate(controller);
        }

        protected void DeactivateInteractionController()
        {
            if (ActiveInteractionController != null)
                Cyvovo.Core.Application.ApplicationBase.Instance.InteractionManager.Deactivate(ActiveInteractionController);
            ActiveInteractionController = null;
        }

        public InteractionController ActiveInteractionController { get; private set; }
    }
}

namespace Cyvovo.Core.Application
{
    /// <summary>Switches of features that are not yet on for everyone.</summary>
    public class FeatureToggles
    {
        /// <summary>Text annotation, punching and dimension tools (QUADRI_ENABLE_DRAWINGLESS_TOOLS=1).</summary>
        public bool EnableDrawinglessTools { get; set; } = System.Environment.GetEnvironmentVariable("QUADRI_ENABLE_DRAWINGLESS_TOOLS") == "1";
    }

    public partial class EnvironmentBase
    {
        public FeatureToggles FeatureToggles { get; } = new FeatureToggles();
    }
}

namespace Cyvovo.Core.UI
{
    public abstract partial class RibbonToolOptionsControl
    {
        /// <summary>The tool whose options the control showed was ended.</summary>
        public virtual void OnToolDeactivated()
        {
        }

        /// <summary>The control no longer shows these options.</summary>
        protected virtual void OnOptionsRemoved(ToolOptions options)
        {
        }

        internal void ToolDeactivated()
        {
            OnToolDeactivated();
        }
    }
}

namespace Cyvovo.Core.Tools
{
    public abstract partial class ToolBase
    {
        /// <summary>The tool's options changed.</summary>
        protected virtual void Options_Changed(object sender, EventArgs e)
        {
        }
    }
}

namespace Cyvovo.Core.Model
{
    /// <summary>An object of a model that can be shown and chosen (a feature, ...).</summary>
    public interface IObjectItem : IObjectBase
    {
    }
}

namespace Cyvovo.Core.Selection
{
    /// <summary>A condition an object must meet to be chosen.</summary>
    public abstract class BaseCondition
    {
        public abstract bool IsTrue(Cyvovo.Core.Model.IObjectBase item);
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(SelectionSet selectionSet)
        {
            SelectionSet = selectionSet;
        }

        public SelectionSet SelectionSet { get; private set; }
    }

    public partial class SelectManager
    {
        private int m_UpdateCount;

        private SelectManager()
        {
            SelectionChanged += (s, e) => CurrentSelectionChanged?.Invoke(this, new SelectionChangedEventArgs(CurrentSelection));
        }

        /// <summary>The selection changed; with the selection.</summary>
        public event EventHandler<SelectionChangedEventArgs> CurrentSelectionChanged;

        /// <summary>Only objects that meet the condition are chosen; null for any.</summary>
        public BaseCondition SelectCondition { get; set; }

        public void BeginUpdate()
        {
            m_UpdateCount++;
        }

        public void EndUpdate()
        {
            if (m_UpdateCount > 0)
                m_UpdateCount--;
        }

        public void ItemChosen(SelectedItemBase item, ItemCombinationMethod method)
        {
            MultipleItemsChosen(new[] { item }, method);
        }
    }
}

namespace Cyvovo.Core.UI.ObjectEditSystem
{
    public class EditedObjectChangedEventArgs : EventArgs
    {
        public EditedObjectChangedEventArgs(object editedObject)
        {
            EditedObject = editedObject;
        }

        public object EditedObject { get; private set; }
    }

    /// <summary>Edits objects in the views: the object being edited and its changes.</summary>
    public class EditManager
    {
        public static EditManager Instance { get; } = new EditManager();

        public object EditedObject { get; private set; }

        public event EventHandler<EditedObjectChangedEventArgs> EditedObjectChanged;

        public void StartEdit(object editedObject)
        {
            EditedObject = editedObject;
        }

        /// <summary>The edited object changed.</summary>
        public void OnEditedObjectChanged()
        {
            EditedObjectChanged?.Invoke(this, new EditedObjectChangedEventArgs(EditedObject));
        }

        public bool IsEditing()
        {
            return EditedObject != null;
        }

        public void StopContinuousEdit(bool apply)
        {
            EditedObject = null;
        }
    }
}

namespace Cyvovo.Core.Tools
{
    public abstract partial class ComprehensiveTool
    {
        /// <summary>The sub-tools of the tool.</summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<ToolBase> Tools
        {
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<ToolBase>(SubTools); }
        }
    }

    public partial class ToolManager
    {
        /// <summary>The active sub-tool, else the active main tool.</summary>
        public ToolBase ActiveTool
        {
            get { return ActiveSubTool ?? ActiveMainTool; }
        }

        public bool Activate(ToolBase tool)
        {
            return Activate(tool, new ToolActivationArgs(null));
        }
    }
}

namespace Cyvovo.Core.Tools
{
    /// <summary>How a tool is started: to make a new task or to edit the target task.</summary>
    public enum ToolMode
    {
        Create,
        Edit,
    }

    public partial class ToolActivationArgs
    {
        public ToolActivationArgs(object target, ToolMode toolMode)
            : this(target)
        {
            ToolMode = toolMode;
        }

        public ToolMode ToolMode { get; private set; }
    }

    public abstract partial class ComprehensiveTool
    {
        /// <summary>The arguments the tool was last started with.</summary>
        public ToolActivationArgs CurrentActivationArgs { get; private set; }
    }
}

namespace Cyvovo.Core.UnitTransformationWrapper
{
    /// <summary>The unit distances are shown in.</summary>
    public class DisplayUnit
    {
        public DisplayUnit(DistanceType distanceType)
        {
            this.distanceType = distanceType;
        }

        public readonly DistanceType distanceType;
    }

    public class UnitDisplayConfiguration
    {
        public DisplayUnit GetCurrentDisplayUnit()
        {
            return new DisplayUnit(Units.ApplicationUnitSystem == Cyvovo.Core.UnitConfiguration.UnitSystem.METRE ? DistanceType.Meter : DistanceType.ApplicationUnit);
        }
    }

    public partial class Units
    {
        public UnitDisplayConfiguration Configuration { get; } = new UnitDisplayConfiguration();
    }
}

namespace Cyvovo.Core.UI.Collections
{
    public partial class SourceDisplayDataPair
    {
        /// <summary>What the window displays of the source (its query and objects).</summary>
        public QueryObjectSetPair Display
        {
            get { return Source; }
        }
    }
}

namespace Cyvovo.Core.Math
{
    /// <summary>A straight line in space.</summary>
    public class Line3D
    {
        public Line3D(Point3D start, Point3D end)
        {
            Start = start;
            End = end;
        }

        public Point3D Start { get; private set; }

        public Point3D End { get; private set; }
    }

    public static class LineStringLengths
    {
        public static double GetLength(this LineString2D line)
        {
            return line.Length;
        }

        /// <summary>The length in the plane (as the sections measure along a baseline).</summary>
        public static double GetLength(this LineString3D line)
        {
            double length = 0;
            for (int i = 1; i < line.Count; i++)
                length += System.Math.Sqrt((line[i].X - line[i - 1].X) * (line[i].X - line[i - 1].X) + (line[i].Y - line[i - 1].Y) * (line[i].Y - line[i - 1].Y));
            return length;
        }
    }
}

namespace Cyvovo.Core.Actions
{
    public abstract partial class ActionBase
    {
        /// <summary>Runs the action without a target.</summary>
        public void Execute()
        {
            Execute(null);
        }
    }
}
