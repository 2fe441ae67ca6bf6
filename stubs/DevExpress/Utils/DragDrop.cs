// Stand-in for the DevExpress behaviours (DevExpress.Utils.Behaviors, DevExpress.Utils.DragDrop)
// over WinForms drag and drop: a behaviour manager attaches behaviours to grid views; the
// drag-and-drop behaviour lets rows of a grid be dragged (their row handles as the data) and
// raises DragOver and DragDrop of its DragDropEvents with where, before or after a row, they go.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.DragDrop;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.Utils.Behaviors
{
    public abstract class Behavior
    {
        /// <summary>Starts working on view's grid, once the view has one.</summary>
        internal abstract void Hook(GridView view);
    }

    public class BehaviorManager : Component, ISupportInitialize
    {
        public BehaviorManager(IContainer container)
        {
            container?.Add(this);
        }

        public void SetBehaviors(object owner, Behavior[] behaviors)
        {
            // Owners other than a grid view are ignored here, unlike DevExpress, whose behaviour
            // manager also attaches behaviours to other controls such as list boxes and tree
            // lists.
            if (!(owner is GridView view))
            {
                return;
            }
            foreach (Behavior behavior in behaviors)
            {
                view.Behaviors.Add(behavior);
                if (view.GridControl != null)
                {
                    behavior.Hook(view);
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.Utils.DragDrop
{
    public enum DragDropActions
    {
        None,
        Move,
        Copy
    }

    public enum InsertType
    {
        None,
        Before,
        After,
        AsChild
    }

    public delegate void DragDropEventHandler(object sender, DragDropEventArgs e);

    public delegate void DragOverEventHandler(object sender, DragOverEventArgs e);

    /// <summary>A drop: the dragged data (row handles of Source), what to do and where, relative to the row under the cursor.</summary>
    public class DragDropEventArgs : EventArgs
    {
        internal DragDropEventArgs(object source, object target, object data, Point location)
        {
            Source = source;
            Target = target;
            Data = data;
            Location = location;
        }

        public object Source { get; }

        public object Target { get; }

        public object Data { get; }

        /// <summary>The cursor position in the target grid's coordinates.</summary>
        internal Point Location { get; }

        public DragDropActions Action { get; set; }

        public InsertType InsertType { get; set; }

        public T GetData<T>()
        {
            return Data is T data ? data : default(T);
        }
    }

    public class DragOverEventArgs : DragDropEventArgs
    {
        internal DragOverEventArgs(object source, object target, object data, Point location)
            : base(source, target, data, location)
        {
        }

        public Point InsertIndicatorLocation { get; set; }

        /// <summary>Set by a handler that decided the drop itself.</summary>
        public bool Handled { get; set; }
    }

    public class DragDropEvents : Component
    {
        public DragDropEvents(IContainer container)
        {
            container?.Add(this);
        }

        public event DragOverEventHandler DragOver;

        public event DragDropEventHandler DragDrop;

        internal void RaiseDragOver(DragOverEventArgs e)
        {
            DragOver?.Invoke(this, e);
        }

        internal void RaiseDragDrop(DragDropEventArgs e)
        {
            DragDrop?.Invoke(this, e);
        }
    }

    /// <summary>Drags the selected rows (or the row under the mouse) of a grid view and drops them on rows.</summary>
    public class DragDropBehavior : Behaviors.Behavior
    {
        private const string RowHandlesFormat = "DevExpress.RowHandles";
        private static GridView s_DragSource;

        private readonly bool m_AllowDrop;
        private readonly bool m_AllowDrag;
        private readonly DragDropEvents m_Events;
        private Point m_DownAt;
        private int m_DownRow = -1;
        private DragOverEventArgs m_LastOver;

        private DragDropBehavior(bool allowDrop, bool allowDrag, DragDropEvents events)
        {
            m_AllowDrop = allowDrop;
            m_AllowDrag = allowDrag;
            m_Events = events;
        }

        /// <summary>A behaviour dragging rows (sourceType names the row source); previews and indicators are not drawn.</summary>
        public static DragDropBehavior Create(Type sourceType, bool previewVisible, bool insertIndicatorVisible, bool allowDrop, bool allowDrag, DragDropEvents events)
        {
            return new DragDropBehavior(allowDrop, allowDrag, events);
        }

        internal override void Hook(GridView view)
        {
            GridControl grid = view.GridControl;
            grid.AllowDrop = m_AllowDrop;
            grid.MouseDown += (s, e) =>
            {
                m_DownRow = e.Button == MouseButtons.Left ? grid.HitTest(e.X, e.Y).RowIndex : -1;
                m_DownAt = e.Location;
            };
            grid.MouseMove += (s, e) => StartDrag(view, e);
            grid.DragOver += (s, e) => OnDragOver(view, e);
            grid.DragDrop += (s, e) => OnDragDrop(view, e);
        }

        private void StartDrag(GridView view, MouseEventArgs e)
        {
            GridControl grid = view.GridControl;
            if (!m_AllowDrag || e.Button != MouseButtons.Left || !view.IsValidRowHandle(m_DownRow) || grid.IsCurrentCellInEditMode)
            {
                return;
            }
            Size drag = SystemInformation.DragSize;
            if (Math.Abs(e.X - m_DownAt.X) < drag.Width && Math.Abs(e.Y - m_DownAt.Y) < drag.Height)
            {
                return;
            }
            int[] handles = view.IsRowSelected(m_DownRow) ? view.GetSelectedRows() : new[] { m_DownRow };
            m_DownRow = -1;
            s_DragSource = view;
            try
            {
                grid.DoDragDrop(new DataObject(RowHandlesFormat, handles), DragDropEffects.Move | DragDropEffects.Copy);
            }
            finally
            {
                s_DragSource = null;
            }
        }

        private DragOverEventArgs MakeArgs(GridView view, DragEventArgs e)
        {
            object data = e.Data.GetDataPresent(RowHandlesFormat) ? e.Data.GetData(RowHandlesFormat) : null;
            Point location = view.GridControl.PointToClient(new Point(e.X, e.Y));
            DragOverEventArgs args = new DragOverEventArgs(s_DragSource, view, data, location);
            DragOverGridEventArgs grid = DragOverGridEventArgs.GetDragOverGridEventArgs(args);
            args.Action = data == null ? DragDropActions.None : grid.Action;
            args.InsertType = grid.InsertType;
            args.InsertIndicatorLocation = grid.InsertIndicatorLocation;
            return args;
        }

        private void OnDragOver(GridView view, DragEventArgs e)
        {
            m_LastOver = MakeArgs(view, e);
            m_Events?.RaiseDragOver(m_LastOver);
            e.Effect = m_LastOver.Action == DragDropActions.Move ? DragDropEffects.Move
                : m_LastOver.Action == DragDropActions.Copy ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void OnDragDrop(GridView view, DragEventArgs e)
        {
            DragOverEventArgs over = m_LastOver ?? MakeArgs(view, e);
            DragDropEventArgs args = new DragDropEventArgs(over.Source, over.Target, over.Data, over.Location)
            {
                Action = over.Action,
                InsertType = over.InsertType
            };
            m_LastOver = null;
            // Only the event is raised here, so the behaviour itself never moves the dragged rows.
            // DevExpress moves them by default unless a handler marks the drop as handled.
            m_Events?.RaiseDragDrop(args);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Where a grid view would put rows dragged over it: before or after the row under the cursor.</summary>
    public class DragOverGridEventArgs : DragOverEventArgs
    {
        private readonly DragOverEventArgs m_Source;

        private DragOverGridEventArgs(DragOverEventArgs source)
            : base(source.Source, source.Target, source.Data, source.Location)
        {
            m_Source = source;
        }

        public Cursor Cursor { get; set; }

        public new bool Handled
        {
            get { return m_Source.Handled; }
            set { m_Source.Handled = value; }
        }

        public static DragOverGridEventArgs GetDragOverGridEventArgs(DragOverEventArgs e)
        {
            DragOverGridEventArgs args = new DragOverGridEventArgs(e) { Action = DragDropActions.None, InsertType = InsertType.None, Cursor = Cursors.No };
            if (e.Target is GridView view && view.GridControl != null)
            {
                GridControl grid = view.GridControl;
                int row = grid.HitTest(e.Location.X, e.Location.Y).RowIndex;
                if (view.IsValidRowHandle(row))
                {
                    Rectangle bounds = grid.GetRowDisplayRectangle(row, false);
                    bool before = e.Location.Y < bounds.Top + bounds.Height / 2;
                    args.InsertType = before ? InsertType.Before : InsertType.After;
                    args.InsertIndicatorLocation = new Point(bounds.Left, before ? bounds.Top : bounds.Bottom);
                    args.Action = DragDropActions.Move;
                    args.Cursor = Cursors.Default;
                }
            }
            return args;
        }
    }
}
