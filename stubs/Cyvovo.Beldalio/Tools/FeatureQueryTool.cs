// Stand-in for the model engine tools (Cyvovo.Beldalio.Core.Tools): the feature-query sub-tool that
// holds a selection of features of the current model, and its ribbon control, which shows the
// selection and clears it.
using System;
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
        private readonly UiRibbonButton m_ClearButton;

        public FeatureQueryRibbonToolOptionsControl()
        {
            var chunk = new UiRibbonChunk("Query");
            m_Label = new UiRibbonLabel("");
            m_ClearButton = new UiRibbonButton("Clear");
            m_ClearButton.Clicked += (s, e) =>
            {
                if (QueryOptions != null)
                    QueryOptions.SelectionQuery = null;
            };
            chunk.RibbonChunkItems.Add(m_Label);
            chunk.RibbonChunkItems.Add(m_ClearButton);
            RibbonChunkItem = chunk;
        }

        public override Type ToolOptionsType
        {
            get { return typeof(FeatureQueryToolOptions); }
        }

        private FeatureQueryToolOptions QueryOptions
        {
            get { return Options as FeatureQueryToolOptions; }
        }

        protected override void Options_Changed(object sender, EventArgs e)
        {
            base.Options_Changed(sender, e);
            var selection = QueryOptions?.SelectionQuery;
            m_Label.Text = selection == null ? "No query" : selection.Items.Count + " selected";
            m_ClearButton.Enabled = selection != null;
        }
    }
}
