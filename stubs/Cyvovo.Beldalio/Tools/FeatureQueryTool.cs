// Stand-in for the model engine tools (Cyvovo.Beldalio.Core.Tools): the feature-query sub-tool that
// holds a selection of features of the current model, and its ribbon control, which shows the
// selection, takes the host's current selection (features, or the results of tasks) as the query
// and clears it.
using System;
using System.Linq;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;

namespace Cyvovo.Beldalio.Core.Tools
{
    public partial class FeatureQueryToolOptions : ToolOptions
    {
        private QuadriModel m_CurrentModel;
        private QuadriSelection m_SelectionQuery;

        public QuadriModel CurrentModel
        {
            get { return m_CurrentModel; }
            set
            {
                if (m_CurrentModel == value)
                    return;
                m_CurrentModel = value;
                NotifyChange();
            }
        }

        /// <summary>
        /// The selected features; null when nothing is selected.
        /// </summary>
        public QuadriSelection SelectionQuery
        {
            get { return m_SelectionQuery; }
            set
            {
                if (m_SelectionQuery == value)
                    return;
                m_SelectionQuery = value;
                NotifyChange();
            }
        }

        public override void Reset()
        {
            SelectionQuery = null;
        }
    }

    public partial class FeatureQueryTool : Tool
    {
        public FeatureQueryTool(string toolId)
            : base(true, new FeatureQueryToolOptions())
        {
            m_ToolId = toolId;
        }

        private readonly string m_ToolId;

        public override string ToolID
        {
            get { return m_ToolId; }
        }

        public new FeatureQueryToolOptions Options
        {
            get { return (FeatureQueryToolOptions)base.Options; }
        }

        public override bool CanActivate(ToolActivationArgs args)
        {
            return Options.CurrentModel != null && base.CanActivate(args);
        }
    }

    public class FeatureQueryRibbonToolOptionsControl : RibbonToolOptionsControl
    {
        private readonly UiRibbonLabel m_Label;
        private readonly UiRibbonButton m_SelectionButton;
        private readonly UiRibbonButton m_ClearButton;

        public FeatureQueryRibbonToolOptionsControl()
        {
            var chunk = new UiRibbonChunk("Query");
            m_Label = new UiRibbonLabel("");
            m_SelectionButton = new UiRibbonButton("Selection");
            m_SelectionButton.Clicked += (s, e) =>
            {
                if (QueryOptions != null && QueryOptions.CurrentModel != null)
                    QueryOptions.SelectionQuery = FromCurrentSelection(QueryOptions.CurrentModel);
            };
            m_ClearButton = new UiRibbonButton("Clear");
            m_ClearButton.Clicked += (s, e) =>
            {
                if (QueryOptions != null)
                    QueryOptions.SelectionQuery = null;
            };
            chunk.RibbonChunkItems.Add(m_Label);
            chunk.RibbonChunkItems.Add(m_SelectionButton);
            chunk.RibbonChunkItems.Add(m_ClearButton);
            RibbonChunkItem = chunk;
        }

        public override Type ToolOptionsType
        {
            get { return typeof(FeatureQueryToolOptions); }
        }

        /// <summary>
        /// The host's selection as a query of the model: its features by id, else the results of
        /// its tasks (as chosen task definitions); null when neither is selected.
        /// </summary>
        private static QuadriSelection FromCurrentSelection(QuadriModel model)
        {
            var items = SelectManager.Instance.CurrentSelection.AllObjectItems.ToList();
            var selection = new QuadriSelection(model.ModelId);
            var features = items.OfType<QuadriFeatureItem>().Select(f => f.FeatureId).ToList();
            if (features.Count > 0)
            {
                selection.FeatureQuery.SelectAll = false;
                selection.FeatureQuery.SetFeatureInstances(features);
                return selection;
            }
            // all features of their results: the query of chosen tasks
            selection.FeatureQuery.SelectAll = true;
            selection.ChoosenTaskDefinitionIds.AddRange(items.OfType<QuadriTaskDefinition>().Select(t => t.TaskTypeID));
            return selection.ChoosenTaskDefinitionIds.Count == 0 ? null : selection;
        }

        private FeatureQueryToolOptions QueryOptions
        {
            get { return Options as FeatureQueryToolOptions; }
        }

        protected override void Options_Changed(object sender, EventArgs e)
        {
            base.Options_Changed(sender, e);
            var selection = QueryOptions?.SelectionQuery;
            m_Label.Text = selection == null ? "No query" : QueryOptions.FeatureCount + " features";
            m_ClearButton.Enabled = selection != null;
        }
    }
}
