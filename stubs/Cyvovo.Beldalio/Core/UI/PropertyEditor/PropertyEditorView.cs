// Stand-in for the model engine's property editor (Cyvovo.Beldalio.Core.UI.PropertyEditor): the
// host view that shows the attribute values of the selected features, a row per attribute type of
// each one's feature type, and lets the user change them: each change is an undo step of the
// feature's model, which tells the data manager the feature was updated.
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Core.Application;
using Cyvovo.Core.Selection;

namespace Cyvovo.Beldalio.Core.UI.PropertyEditor
{
    public class PropertyEditorView : Cyvovo.Core.UI.UiViewBase
    {
        private readonly DataGridView m_Grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            EditMode = DataGridViewEditMode.EditOnEnter,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private bool m_Busy;

        public PropertyEditorView()
        {
            m_Grid.Columns.Add("Feature", "Feature");
            m_Grid.Columns.Add("Attribute", "Attribute");
            m_Grid.Columns.Add("Value", "Value");
            m_Grid.Columns[0].ReadOnly = true;
            m_Grid.Columns[1].ReadOnly = true;
            m_Grid.CellValueChanged += (s, e) =>
            {
                if (!m_Busy && e.RowIndex >= 0)
                    Change(m_Grid.Rows[e.RowIndex]);
            };
            Controls.Add(m_Grid);
            SelectManager.Instance.SelectionChanged += (s, e) => OnUiThread(ShowSelection);
            ApplicationBase.DataManager.ObjectsUpdated += (s, e) => OnUiThread(ShowSelection);
        }

        public override string Caption
        {
            get { return "Property editor"; }
        }

        private void ShowSelection()
        {
            if (m_Busy)
                return;
            m_Busy = true;
            m_Grid.Rows.Clear();
            foreach (QuadriFeatureItem feature in SelectManager.Instance.CurrentSelection.AllObjectItems.OfType<QuadriFeatureItem>())
            {
                foreach (QuadriAttributeType type in feature.FeatureType == null ? new QuadriAttributeTypeSet() : feature.FeatureType.AttributeTypes)
                {
                    QuadriBaseAttribute attribute = feature.Attributes.GetAttribute(type.Id);
                    int row = m_Grid.Rows.Add(feature.ToString(), type.Name, attribute == null ? "" : Convert.ToString(attribute.GetValue(), CultureInfo.InvariantCulture));
                    m_Grid.Rows[row].Tag = Tuple.Create(feature, type);
                }
            }
            m_Busy = false;
        }

        /// <summary>Sets the attribute to the row's value as one undo step; a value the type does not take goes to the user log.</summary>
        private void Change(DataGridViewRow row)
        {
            var edited = (Tuple<QuadriFeatureItem, QuadriAttributeType>)row.Tag;
            QuadriModel model = edited.Item1.OwningModel;
            m_Busy = true;
            model.UndoBeginRecordChanges(edited.Item2.Name);
            try
            {
                edited.Item1.Attributes.EnsureAttribute(edited.Item2.Id).SetValue(row.Cells[2].Value);
            }
            catch (QuadriModelException e)
            {
                ApplicationBase.GetUserLogger(typeof(PropertyEditorView)).Error(edited.Item1 + ": " + e.Message);
                BeginInvoke((MethodInvoker)ShowSelection);
            }
            finally
            {
                model.UndoEndRecordChanges();
                m_Busy = false;
            }
        }
    }
}
