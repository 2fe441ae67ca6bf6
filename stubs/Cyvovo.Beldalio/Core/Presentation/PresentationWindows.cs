// Stand-in for the model engine's presentation windows and section baselines
// (Cyvovo.Beldalio.Core.UI, .UI.OSG, .UI.SplitWindow): the 2D plan, 3D, cross- and long-section
// and split tree windows (plain graphical windows that list what they show; a plan or 3D window
// finds the drawing rule of its name), the window creator,
// the window settings, and the baseline of a section presentation - a temporary object of the
// model that follows a feature's points or a sketched line, with its start/end offsets, stations
// and section interval, widths and depths.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Cyvovo.Core.Application;
using Cyvovo.Core.Math;
using Cyvovo.Core.Model;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.Collections;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Beldalio.Core.UI.OSG;

namespace Cyvovo.Beldalio.Core
{
    /// <summary>A temporary object drawn in the windows (not an object of the model file).</summary>
    public abstract class TemporaryBaseObjectItem : QuadriTemporaryObject, IObjectBase
    {
        private int m_UpdateCount;

        protected TemporaryBaseObjectItem(QuadriModel model)
            : base(model)
        {
            Enabled = true;
        }

        /// <summary>The task (type id) the object belongs to; 0 while it belongs to none.</summary>
        public int Identifier { get; set; }

        public void BeginUpdate()
        {
            m_UpdateCount++;
        }

        public void EndUpdate()
        {
            if (m_UpdateCount > 0 && --m_UpdateCount == 0)
                Changed?.Invoke(this, EventArgs.Empty);
        }

        protected void NotifyChanged()
        {
            if (m_UpdateCount == 0)
                Changed?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler Changed;
    }
}

namespace Cyvovo.Beldalio.Core.UI
{
    /// <summary>
    /// The baseline of a section presentation: a feature's line (its points) or a sketched line,
    /// from FromOffset to ToOffset metres along it. Stations (chainage) count from the line's
    /// start station.
    /// </summary>
    public class BaseLineObjectItem : TemporaryBaseObjectItem
    {
        private IObjectBase m_RefToGeometry;
        private LineString2D m_SketchedBaseLine;

        public BaseLineObjectItem(QuadriModel model)
            : base(model)
        {
        }

        public IObjectBase RefToGeometry
        {
            get { return m_RefToGeometry; }
            set { m_RefToGeometry = value; NotifyChanged(); }
        }

        public bool IsSketchedBaseLine { get; set; }

        public LineString2D SketchedBaseLine
        {
            get { return m_SketchedBaseLine; }
            set { m_SketchedBaseLine = value; NotifyChanged(); }
        }

        public double FromOffset { get; set; }

        public double ToOffset { get; set; }

        /// <summary>The station at the start of the line.</summary>
        public double StartStation { get; set; }

        public double EndStation
        {
            get { return StartStation + LengthOfBaseLine(); }
        }

        /// <summary>Only a feature's line has stations.</summary>
        public bool ChainagePossible
        {
            get { return !IsSketchedBaseLine && m_RefToGeometry is QuadriFeatureItem; }
        }

        /// <summary>The line followed: the sketched line, or the feature's points.</summary>
        public LineString2D Line
        {
            get
            {
                if (IsSketchedBaseLine)
                    return m_SketchedBaseLine ?? new LineString2D();
                return LineOf(m_RefToGeometry as QuadriFeatureItem);
            }
        }

        public static LineString2D LineOf(QuadriFeatureItem feature)
        {
            var line = new LineString2D();
            if (feature != null)
                line.AddRange(feature.Points.Select(p => new Point2D(p.X, p.Y)));
            return line;
        }

        public static double LengthOfBaseLine(QuadriFeatureItem feature)
        {
            return LineOf(feature).Length;
        }

        public double LengthOfBaseLine()
        {
            return Line.Length;
        }

        public double StartChainage()
        {
            return StartStation;
        }

        public double ChainageToMeter(double chainage)
        {
            return chainage - StartStation;
        }

        public double MeterToChainage(double meter)
        {
            return meter + StartStation;
        }

        /// <summary>The stations of the line's start and end as text.</summary>
        public string StationEquations
        {
            get { return StartStation.ToString("0.000") + " - " + EndStation.ToString("0.000"); }
        }

        public double ComputeStationFromStationEquation(string equation)
        {
            double station;
            return double.TryParse(equation, out station) ? station : double.NaN;
        }

        public string ComputeAndFormatStationEquationFromStation(double station)
        {
            return station.ToString("0.000");
        }

        public override string ToString()
        {
            return GetType().Name + " " + Identifier + ": " + FromOffset.ToString("0.###") + " - " + ToOffset.ToString("0.###") + " m";
        }
    }

    /// <summary>The baseline of a cross-section presentation: sections at an interval, each of a width left and right.</summary>
    public class CrossSectionBaseLine : BaseLineObjectItem
    {
        public CrossSectionBaseLine(QuadriModel model)
            : base(model)
        {
        }

        public double SectionsInterval { get; set; }

        public double SectionsWidthLeft { get; set; }

        public double SectionsWidthRight { get; set; }

        public double SectionsDepthForward { get; set; }

        public double SectionsDepthBackward { get; set; }

        /// <summary>The offsets along the line where a section is cut.</summary>
        public IList<double> SectionOffsets
        {
            get
            {
                var offsets = new List<double>();
                if (SectionsInterval <= 0)
                    return offsets;
                for (double offset = FromOffset; offset <= ToOffset + 1e-9; offset += SectionsInterval)
                    offsets.Add(offset);
                return offsets;
            }
        }

        public override string ToString()
        {
            return base.ToString() + ", interval " + SectionsInterval + " m, width " + SectionsWidthLeft + "/" + SectionsWidthRight + " m, depth " + SectionsDepthBackward + "/" + SectionsDepthForward + " m";
        }
    }

    /// <summary>The baseline of a long-section presentation: a band of a depth to the left and right.</summary>
    public class LongSectionBaseLine : BaseLineObjectItem
    {
        public LongSectionBaseLine(QuadriModel model)
            : base(model)
        {
        }

        public double SectionsDepthLeft { get; set; }

        public double SectionsDepthRight { get; set; }

        public double SectionsDepthForward
        {
            get { return SectionsDepthRight; }
            set { SectionsDepthRight = value; }
        }

        public double SectionsDepthBackward
        {
            get { return SectionsDepthLeft; }
            set { SectionsDepthLeft = value; }
        }

        public override string ToString()
        {
            return base.ToString() + ", depth " + SectionsDepthLeft + "/" + SectionsDepthRight + " m";
        }
    }

    /// <summary>Settings of the cross-section windows (distances in meters).</summary>
    public sealed class CrossSectionSettings
    {
        public static CrossSectionSettings Default { get; } = new CrossSectionSettings();

        public string DefaultDrawingRule { get; set; } = "CrossSection";

        public double DefaultLeftOffset { get; set; } = 10;

        public double DefaultRightOffset { get; set; } = 10;

        public double DistanceBetweenSections { get; set; } = 20;

        public double DefaultSectionDepthLeft { get; set; } = 10;

        public double DefaultSectionDepthRight { get; set; } = 10;
    }

    /// <summary>Settings of the long-section windows (distances in meters).</summary>
    public sealed class LongSectionSettings
    {
        public static LongSectionSettings Default { get; } = new LongSectionSettings();

        public string DefaultDrawingRule { get; set; } = "LongSection";

        public double DefaultLeftOffset { get; set; } = 5;

        public double DefaultRightOffset { get; set; } = 5;

        public double DefaultSectionDepthLeft { get; set; } = 5;

        public double DefaultSectionDepthRight { get; set; } = 5;
    }
}

namespace Cyvovo.Beldalio.Core.UI.OSG
{
    /// <summary>The section a section window shows: its baseline and the offsets left and right.</summary>
    public class ISectionModel
    {
        public ISectionModel(BaseLineObjectItem baseLineItem, double leftOffset, double rightOffset)
        {
            BaseLineItem = baseLineItem;
            LeftOffset = leftOffset;
            RightOffset = rightOffset;
        }

        public BaseLineObjectItem BaseLineItem { get; private set; }

        public double LeftOffset { get; private set; }

        public double RightOffset { get; private set; }

        public static ISectionModel FromBaseLineObjectItem(BaseLineObjectItem item, double leftOffset, double rightOffset)
        {
            return new ISectionModel(item, leftOffset, rightOffset);
        }

        public override string ToString()
        {
            return "Section: " + BaseLineItem;
        }
    }

    /// <summary>A window that draws a section.</summary>
    public interface ISectionRenderTarget
    {
        ISectionModel SectionModel { get; set; }
    }

    /// <summary>A window showing model data (the host's graphical windows).</summary>
    public class DataWindow : GraphicalWindow
    {
        public DataWindow(WindowType windowType)
            : base(windowType, new List<object>())
        {
        }

        /// <summary>The display data the window shows.</summary>
        public IList<SourceDisplayDataPair> Data
        {
            get { return DisplayData; }
        }
    }

    public class Window2D : DataWindow
    {
        public Window2D()
            : base(WindowType.Plan)
        {
        }

        /// <summary>The nearest the window zooms in (metres).</summary>
        public double MaxZoomInDistance { get; set; } = OSGPlanWindowSettings.Default.MaxZoomInDistance;

        protected override object FindDrawingRule(string name)
        {
            return BeldalioConfiguration.FindDrawingRule(DrawingRuleType.Plan, name);
        }
    }

    public class Window3D : DataWindow
    {
        public Window3D()
            : base(WindowType.Scene)
        {
        }

        protected override object FindDrawingRule(string name)
        {
            return BeldalioConfiguration.FindDrawingRule(DrawingRuleType.VR, name);
        }

        public bool SkyAndHorizonEnabled
        {
            get { return m_SkyAndHorizon; }
            set
            {
                m_SkyAndHorizon = value;
                ShowNote("Sky and horizon", value ? "on" : "off");
            }
        }

        private bool m_SkyAndHorizon = true;
    }

    public abstract class SectionWindowBase : DataWindow, ISectionRenderTarget
    {
        private ISectionModel m_SectionModel;

        protected SectionWindowBase(WindowType windowType)
            : base(windowType)
        {
        }

        /// <summary>Setting the section (even the same one) draws it again.</summary>
        public ISectionModel SectionModel
        {
            get { return m_SectionModel; }
            set
            {
                m_SectionModel = value;
                SectionRedrawCount++;
                ShowNote("Section", value?.ToString());
                SectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int SectionRedrawCount { get; private set; }

        public event EventHandler SectionChanged;
    }

    public class OSGCrossSectionWindow : SectionWindowBase
    {
        public OSGCrossSectionWindow()
            : base(WindowType.Section)
        {
        }
    }

    public class OSGLongSectionWindow : SectionWindowBase
    {
        public OSGLongSectionWindow()
            : base(WindowType.Section)
        {
        }
    }

    public sealed class OSGPlanWindowSettings
    {
        public static OSGPlanWindowSettings Default { get; } = new OSGPlanWindowSettings();

        public string DefaultDrawingRule { get; set; } = "Plan";

        /// <summary>The nearest a plan window zooms in (metres).</summary>
        public double MaxZoomInDistance { get; set; } = 1;

        /// <summary>The distances offered for the nearest zoom (metres).</summary>
        public double[] MaxZoomInDistances { get; set; } = { 0.1, 0.5, 1, 5, 10, 50 };
    }

    public sealed class OsgWindow3DSettings
    {
        public static OsgWindow3DSettings Default { get; } = new OsgWindow3DSettings();

        public string DefaultDrawingRule { get; set; } = "3D";
    }
}

namespace Cyvovo.Beldalio.Core
{
    /// <summary>
    /// Makes and opens the presentation windows of a window definition with the display data,
    /// the title and the drawing rule (a rule file's name or the rule as XML).
    /// </summary>
    public sealed class BeldalioCreator
    {
        public static BeldalioCreator Instance { get; } = new BeldalioCreator();

        /// <summary>Registers the window definitions of the presentation windows with the host.</summary>
        public static void RegisterWindowDefinitions(WindowManager windowManager)
        {
            windowManager.RegisterWindowDefinition(new UiWindowDefinition(typeof(Window2D), () => new Window2D()));
            windowManager.RegisterWindowDefinition(new UiWindowDefinition(typeof(Window3D), () => new Window3D()));
            windowManager.RegisterWindowDefinition(new UiWindowDefinition(typeof(OSGCrossSectionWindow), () => new OSGCrossSectionWindow()));
            windowManager.RegisterWindowDefinition(new UiWindowDefinition(typeof(OSGLongSectionWindow), () => new OSGLongSectionWindow()));
            windowManager.RegisterWindowDefinition(new UiWindowDefinition(typeof(UI.SplitWindow.TreeListSplitWindow), () => new UI.SplitWindow.TreeListSplitWindow()));
        }

        public UiWindowBase CreateNewWindow(UiWindowDefinition definition, List<SourceDisplayDataPair> queries, string title, string drawingRuleName)
        {
            var window = (GraphicalWindow)definition.Create();
            window.RefreshView(queries, drawingRuleName);
            window.Text = title;
            return window;
        }

        public UiWindowBase CreateNewWindowWithDrawingRuleXML(UiWindowDefinition definition, List<SourceDisplayDataPair> queries, string title, string drawingRuleXml)
        {
            var window = (GraphicalWindow)definition.Create();
            window.RefreshViewWithXml(queries, drawingRuleXml);
            window.Text = title;
            return window;
        }

        public void OpenCreatedWindow(UiWindowBase window)
        {
            ApplicationBase.Instance.UI.WindowManager.Add(window);
        }
    }
}

namespace Cyvovo.Beldalio.Core.UI.SplitWindow
{
    /// <summary>A window of a tree (the breakdown of a task) beside the model data.</summary>
    public class TreeListSplitWindow : DataWindow
    {
        public TreeListSplitWindow()
            : base(WindowType.Plan)
        {
        }

        public object BreakdownType { get; set; }

        public int SelectedTaskId { get; set; }
    }

    /// <summary>Makes the split tree window of a breakdown-structure presentation.</summary>
    public class SplitWindowCreator
    {
        private readonly TreeListSplitWindow m_Window = new TreeListSplitWindow();

        public SplitWindowCreator(List<SourceDisplayDataPair> queries, string title, Image icon, TaskIdentifier tag, object breakdownType, int selectedTaskId)
        {
            m_Window.RefreshView(queries, null);
            m_Window.Text = title;
            m_Window.Image = icon;
            m_Window.Tag = tag;
            m_Window.BreakdownType = breakdownType;
            m_Window.SelectedTaskId = selectedTaskId;
        }

        public TreeListSplitWindow GetWindow()
        {
            return m_Window;
        }
    }
}
