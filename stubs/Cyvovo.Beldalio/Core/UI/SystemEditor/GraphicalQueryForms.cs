// Stand-in for the model engine's graphical query (Cyvovo.Beldalio.Core.UI.SystemEditor.
// GraphicalQuery): the dialog that edits a query (feature or net element query) in place, and the
// action form that edits an action diagram: its filters, the registered external actions after
// each filter, their settings, and (when asked) the rule's name and description.
using System;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes;

namespace Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery
{
    /// <summary>Edits the query it is given (the same object) in a property grid; OK or Cancel.</summary>
    public class GraphicalQueryForm : Form
    {
        public GraphicalQueryForm(object query, QuadriModel model)
        {
            Text = "Query";
            Width = 400;
            Height = 400;
            var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = query };
            Controls.Add(grid);
            Controls.Add(GraphicalActionForm.OkCancelPanel(this));
        }
    }

    /// <summary>
    /// Edits an action diagram: "what" or "where" filters are added, each followed by registered
    /// actions; the chosen action's settings show beside the list. With a rule-info check, OK is
    /// taken only when the check returns no message.
    /// </summary>
    public class GraphicalActionForm : Form
    {
        private readonly ActionDiagram m_Diagram = new ActionDiagram();
        private readonly QuadriModel m_Model;
        private readonly Func<ActionInforControl, string> m_SetRuleInfo;
        private readonly ActionInforControl m_Info;
        private readonly ListBox m_Steps = new ListBox { Dock = DockStyle.Left, Width = 250, FormattingEnabled = true };
        private readonly ComboBox m_Actions = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        private readonly Panel m_Settings = new Panel { Dock = DockStyle.Fill };

        public GraphicalActionForm(QuadriModel model, bool editable)
        {
            m_Model = model;
            Width = 700;
            Height = 500;
            Controls.Add(m_Settings);
            Controls.Add(m_Steps);
            var tools = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32, Enabled = editable };
            var addWhat = new Button { Text = "What filter", AutoSize = true };
            addWhat.Click += (s, e) => AddFilter(new QuadriFeatureQuery(model == null ? 0 : model.ModelId));
            var addWhere = new Button { Text = "Where filter", AutoSize = true };
            addWhere.Click += (s, e) => AddFilter(new QuadriNetElementQuery());
            var addAction = new Button { Text = "Add action", AutoSize = true };
            addAction.Click += (s, e) => AddAction();
            tools.Controls.AddRange(new Control[] { addWhat, addWhere, m_Actions, addAction });
            Controls.Add(tools);
            Controls.Add(OkCancelPanel(this));
            m_Steps.SelectedIndexChanged += (s, e) => ShowSelected();
            m_Steps.DoubleClick += (s, e) => EditSelectedQuery();
            FormClosing += OnClosing;
        }

        public GraphicalActionForm(QuadriModel model, Func<ActionInforControl, string> setRuleInfo, string defName)
            : this(model, true)
        {
            m_SetRuleInfo = setRuleInfo;
            m_Info = new ActionInforControl { Dock = DockStyle.Top, Height = 60, RuleName = defName };
            Controls.Add(m_Info);
            m_Info.BringToFront();
        }

        /// <summary>What the runner hands every action (the start date).</summary>
        public object ActionParams { get; set; }

        public void RegisterExternalAction(string id, string name, ExternalActionShape.Action action)
        {
            m_Diagram.RegisterExternalAction(id, name, action);
            m_Actions.Items.Add(id);
        }

        public void LoadFromXml(string xml)
        {
            m_Diagram.LoadFromXml(xml);
            RefreshSteps();
        }

        public string SaveAsXml()
        {
            return m_Diagram.SaveAsXml();
        }

        internal static Control OkCancelPanel(Form form)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            // A modeless form is not closed by a button's DialogResult, so the buttons close it.
            ok.Click += (s, e) => { form.DialogResult = DialogResult.OK; form.Close(); };
            cancel.Click += (s, e) => { form.DialogResult = DialogResult.Cancel; form.Close(); };
            panel.Controls.Add(cancel);
            panel.Controls.Add(ok);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return panel;
        }

        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK || m_SetRuleInfo == null)
                return;
            string message = m_SetRuleInfo(m_Info);
            if (message != null)
            {
                MessageBox.Show(this, message);
                DialogResult = DialogResult.None;
                e.Cancel = true;
            }
        }

        private void AddFilter(object query)
        {
            m_Diagram.AddFilter(query);
            RefreshSteps();
        }

        private void AddAction()
        {
            if (m_Diagram.Steps.Count == 0 || m_Actions.SelectedItem == null)
                return;
            var step = m_Diagram.Steps[m_Diagram.Steps.Count - 1];
            var shape = m_Diagram.CreateExternalAction((string)m_Actions.SelectedItem);
            if (shape == null || !shape.ExternalActionObj.IsSupportQuery(step.Item1))
            {
                MessageBox.Show(this, "The action does not follow this filter.");
                return;
            }
            step.Item2.Add(shape);
            RefreshSteps();
        }

        private void RefreshSteps()
        {
            m_Steps.Items.Clear();
            foreach (var step in m_Diagram.Steps)
            {
                m_Steps.Items.Add(step.Item1);
                foreach (var shape in step.Item2)
                    m_Steps.Items.Add(shape);
            }
            m_Steps.DisplayMember = "Name";
            m_Steps.Format += (s, e) =>
            {
                var shape = e.ListItem as ExternalActionShape;
                e.Value = shape != null ? "    " + shape.ExternalActionObj.Name : ((FilterTypeShape)e.ListItem).Name;
            };
        }

        private void ShowSelected()
        {
            var shape = m_Steps.SelectedItem as ExternalActionShape;
            m_Settings.Controls.Clear();
            if (shape != null && shape.ExternalActionObj != null)
                shape.ExternalActionObj.ShowSettings(m_Settings, m_Model);
        }

        private void EditSelectedQuery()
        {
            var filter = m_Steps.SelectedItem as FilterTypeShape;
            if (filter == null)
                return;
            var query = (DiagramQuery)filter.Query;
            using (var dlg = new GraphicalQueryForm((object)query.FeatureQuery ?? query.NetElementQuery, m_Model))
                dlg.ShowDialog(this);
        }
    }
}
