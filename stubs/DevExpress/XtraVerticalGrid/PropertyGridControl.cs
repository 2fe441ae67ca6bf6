// Stand-in for the DevExpress vertical property grid (DevExpress.XtraVerticalGrid) over the
// WinForms PropertyGrid: the selected object's browsable properties become rows under category
// rows, in the order the CustomPropertyDescriptors handlers leave them, with captions that can be
// changed; values are shown and edited (type editors included) by the inner PropertyGrid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    public enum PropertySort
    {
        Alphabetical,
        NoSort
    }

    /// <summary>
    /// Colours of the grid's parts. The inner grid paints Empty (the area around the rows),
    /// RecordValue (the rows) and RowHeaderPanel (lines and category rows); it has no separate
    /// colour for BandBorder, Category and ModifiedRow.
    /// </summary>
    public class PGAppearances
    {
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject RecordValue { get; } = new AppearanceObject();
        public AppearanceObject RowHeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject BandBorder { get; } = new AppearanceObject();
        public AppearanceObject Category { get; } = new AppearanceObject();
        public AppearanceObject ModifiedRow { get; } = new AppearanceObject();
    }

    public class PGOptionsBehavior
    {
        public PropertySort PropertySort { get; set; } = PropertySort.Alphabetical;

        /// <summary>The inner grid never lets rows be dragged.</summary>
        public bool DragRowHeaders { get; set; } = true;
    }

    public class PGOptionsView
    {
        internal event EventHandler Changed;
        private bool m_ShowHorzLines = true;
        private bool m_ShowVertLines = true;
        private bool m_ShowRootCategories = true;

        public bool ShowHorzLines
        {
            get { return m_ShowHorzLines; }
            set { m_ShowHorzLines = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public bool ShowVertLines
        {
            get { return m_ShowVertLines; }
            set { m_ShowVertLines = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>False lists the rows of every category flat, without the category rows.</summary>
        public bool ShowRootCategories
        {
            get { return m_ShowRootCategories; }
            set { m_ShowRootCategories = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>The inner grid always keeps its left margin.</summary>
        public bool ShowRootLevelIndent { get; set; } = true;
    }

    public class PGOptionsMenu
    {
        /// <summary>The inner grid has no context menu of its own.</summary>
        public bool EnableContextMenu { get; set; } = true;
    }

    public class PropertyGridControl : Control
    {
        private readonly PropertyGrid m_Grid = new PropertyGrid();
        private readonly VGridRows m_Rows = new VGridRows();
        private object m_SelectedObject;
        private BorderStyles m_BorderStyle = BorderStyles.Default;
        private bool m_Building;

        public PropertyGridControl()
        {
            m_Grid.Dock = DockStyle.Fill;
            m_Grid.ToolbarVisible = false;
            m_Grid.HelpVisible = false;
            m_Grid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            Controls.Add(m_Grid);
            Padding = new Padding(1);

            foreach (AppearanceObject appearance in new[] { Appearance.Empty, Appearance.RecordValue, Appearance.RowHeaderPanel })
            {
                appearance.Changed += (s, e) => ApplyLook();
            }
            OptionsView.Changed += (s, e) => { ApplyLook(); ShowRows(); };
        }

        public event EventHandler DataSourceChanged;

        public event CustomPropertyDescriptorsEventHandler CustomPropertyDescriptors;

        public PGAppearances Appearance { get; } = new PGAppearances();

        public PGOptionsBehavior OptionsBehavior { get; } = new PGOptionsBehavior();

        public PGOptionsView OptionsView { get; } = new PGOptionsView();

        public PGOptionsMenu OptionsMenu { get; } = new PGOptionsMenu();

        /// <summary>The category rows, each holding the rows of its properties.</summary>
        public VGridRows Rows
        {
            get { return m_Rows; }
        }

        /// <summary>
        /// Every style other than NoBorder gives the same one-pixel ControlDark line in this stub
        /// (see OnPaint), unlike DevExpress, where the chosen style changes how the border looks.
        /// </summary>
        public BorderStyles BorderStyle
        {
            get { return m_BorderStyle; }
            set
            {
                m_BorderStyle = value;
                Padding = new Padding(value == BorderStyles.NoBorder ? 0 : 1);
                Invalidate();
            }
        }

        public object SelectedObject
        {
            get { return m_SelectedObject; }
            set
            {
                m_SelectedObject = value;
                BuildRows();
            }
        }

        private void BuildRows()
        {
            m_Rows.Clear();
            if (m_SelectedObject != null)
            {
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(m_SelectedObject, new Attribute[] { BrowsableAttribute.Yes });
                CustomPropertyDescriptorsEventArgs e = new CustomPropertyDescriptorsEventArgs(properties);
                CustomPropertyDescriptors?.Invoke(this, e);
                properties = e.Properties;
                if (OptionsBehavior.PropertySort != PropertySort.NoSort)
                {
                    properties = properties.Sort();
                }

                Dictionary<string, CategoryRow> categories = new Dictionary<string, CategoryRow>();
                foreach (PropertyDescriptor property in properties)
                {
                    string category = property.Category;
                    if (!categories.TryGetValue(category, out CategoryRow categoryRow))
                    {
                        categoryRow = new CategoryRow(this, category);
                        categories.Add(category, categoryRow);
                        m_Rows.Add(categoryRow);
                    }
                    categoryRow.ChildRows.Add(new EditorRow(this, property));
                }
            }

            // Handlers may relabel rows here; the inner grid is filled once they are done.
            m_Building = true;
            try
            {
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
            }
            finally
            {
                m_Building = false;
            }
            ShowRows();
        }

        /// <summary>Hands the rows to the inner grid again, after a change of rows or captions.</summary>
        internal void ShowRows()
        {
            if (m_Building)
            {
                return;
            }
            m_Grid.PropertySort = OptionsView.ShowRootCategories ? System.Windows.Forms.PropertySort.Categorized : System.Windows.Forms.PropertySort.NoSort;
            m_Grid.SelectedObject = m_SelectedObject == null ? null : new RowsObject(this);
        }

        private void ApplyLook()
        {
            m_Grid.BackColor = Or(Appearance.Empty.BackColor, SystemColors.Control);
            m_Grid.ViewBackColor = Or(Appearance.RecordValue.BackColor, SystemColors.Window);
            // Without lines, lines and category rows take the rows' colour.
            m_Grid.LineColor = OptionsView.ShowHorzLines || OptionsView.ShowVertLines
                ? Or(Appearance.RowHeaderPanel.BackColor, SystemColors.InactiveBorder)
                : m_Grid.ViewBackColor;
        }

        private static Color Or(Color color, Color fallback)
        {
            return color.IsEmpty ? fallback : color;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_BorderStyle != BorderStyles.NoBorder)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
        }

        /// <summary>What the inner grid shows: one property per editor row, named by the row's caption.</summary>
        private class RowsObject : ICustomTypeDescriptor
        {
            private readonly PropertyGridControl m_Owner;

            public RowsObject(PropertyGridControl owner)
            {
                m_Owner = owner;
            }

            public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                List<PropertyDescriptor> rows = new List<PropertyDescriptor>();
                foreach (BaseRow categoryRow in m_Owner.Rows)
                {
                    foreach (BaseRow row in categoryRow.ChildRows)
                    {
                        if (row is EditorRow editorRow)
                        {
                            rows.Add(new RowDescriptor(editorRow, categoryRow.Properties.Caption));
                        }
                    }
                }
                return new PropertyDescriptorCollection(rows.ToArray());
            }

            public PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(null);
            }

            public object GetPropertyOwner(PropertyDescriptor pd)
            {
                return m_Owner.m_SelectedObject;
            }

            public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(m_Owner.m_SelectedObject); }
            public string GetClassName() { return TypeDescriptor.GetClassName(m_Owner.m_SelectedObject); }
            public string GetComponentName() { return TypeDescriptor.GetComponentName(m_Owner.m_SelectedObject); }
            public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(m_Owner.m_SelectedObject); }
            public EventDescriptor GetDefaultEvent() { return null; }
            public PropertyDescriptor GetDefaultProperty() { return null; }
            public object GetEditor(Type editorBaseType) { return null; }
            public EventDescriptorCollection GetEvents(Attribute[] attributes) { return EventDescriptorCollection.Empty; }
            public EventDescriptorCollection GetEvents() { return EventDescriptorCollection.Empty; }
        }

        /// <summary>A row's property under the row's caption; values go to the selected object.</summary>
        private class RowDescriptor : PropertyDescriptor
        {
            private readonly PropertyDescriptor m_Property;
            private readonly string m_Caption;
            private readonly string m_Category;

            public RowDescriptor(EditorRow row, string category)
                : base(row.Property)
            {
                m_Property = row.Property;
                m_Caption = row.Properties.Caption;
                m_Category = category;
            }

            public override string DisplayName { get { return m_Caption; } }
            public override string Category { get { return m_Category; } }
            public override Type ComponentType { get { return m_Property.ComponentType; } }
            public override bool IsReadOnly { get { return m_Property.IsReadOnly; } }
            public override Type PropertyType { get { return m_Property.PropertyType; } }
            public override TypeConverter Converter { get { return m_Property.Converter; } }

            public override object GetEditor(Type editorBaseType) { return m_Property.GetEditor(editorBaseType); }
            public override bool CanResetValue(object component) { return m_Property.CanResetValue(Target(component)); }
            public override object GetValue(object component) { return m_Property.GetValue(Target(component)); }
            public override void ResetValue(object component) { m_Property.ResetValue(Target(component)); }
            public override void SetValue(object component, object value) { m_Property.SetValue(Target(component), value); }
            public override bool ShouldSerializeValue(object component) { return m_Property.ShouldSerializeValue(Target(component)); }

            private static object Target(object component)
            {
                return component is RowsObject rows ? rows.GetPropertyOwner(null) : component;
            }
        }
    }
}

namespace DevExpress.XtraVerticalGrid.Rows
{
    public class VGridRows : IEnumerable<BaseRow>
    {
        private readonly List<BaseRow> m_Rows = new List<BaseRow>();

        public int Count
        {
            get { return m_Rows.Count; }
        }

        public BaseRow this[int index]
        {
            get { return m_Rows[index]; }
        }

        /// <summary>
        /// Add and Clear are internal here, so only the grid fills its rows from the selected
        /// object; in DevExpress, VGridRows.Add and Clear are public and code can add or remove
        /// rows of its own.
        /// </summary>
        internal void Add(BaseRow row)
        {
            m_Rows.Add(row);
        }

        internal void Clear()
        {
            m_Rows.Clear();
        }

        public IEnumerator<BaseRow> GetEnumerator()
        {
            return m_Rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class RowProperties
    {
        private readonly PropertyGridControl m_Grid;
        private string m_Caption;

        internal RowProperties(PropertyGridControl grid, string caption, string fieldName)
        {
            m_Grid = grid;
            m_Caption = caption;
            FieldName = fieldName;
        }

        /// <summary>The text shown for the row; a new caption shows at once.</summary>
        public string Caption
        {
            get { return m_Caption; }
            set
            {
                m_Caption = value;
                m_Grid.ShowRows();
            }
        }

        /// <summary>The name of the property the row shows (empty for a category row).</summary>
        public string FieldName { get; }
    }

    public abstract class BaseRow
    {
        internal BaseRow(RowProperties properties)
        {
            Properties = properties;
        }

        public RowProperties Properties { get; }

        public VGridRows ChildRows { get; } = new VGridRows();
    }

    public class CategoryRow : BaseRow
    {
        internal CategoryRow(PropertyGridControl grid, string caption)
            : base(new RowProperties(grid, caption, string.Empty))
        {
        }
    }

    public class EditorRow : BaseRow
    {
        /// <summary>
        /// The row constructors are internal in this stub, so rows come only from BuildRows;
        /// DevExpress gives EditorRow and CategoryRow public constructors.
        /// </summary>
        internal EditorRow(PropertyGridControl grid, PropertyDescriptor property)
            : base(new RowProperties(grid, property.DisplayName, property.Name))
        {
            Property = property;
        }

        internal PropertyDescriptor Property { get; }
    }
}

namespace DevExpress.XtraVerticalGrid.Events
{
    public delegate void CustomPropertyDescriptorsEventHandler(object sender, CustomPropertyDescriptorsEventArgs e);

    public class CustomPropertyDescriptorsEventArgs : EventArgs
    {
        public CustomPropertyDescriptorsEventArgs(PropertyDescriptorCollection properties)
        {
            Properties = properties;
        }

        /// <summary>The properties to show as rows, in order; handlers may replace the collection.</summary>
        public PropertyDescriptorCollection Properties { get; set; }
    }
}
