/*
 * Restricts picking to one kind of feature while the tool is active and records the picked feature
 * in the tool options. Enter subscribes to selection changes and installs a selection condition on
 * the shared select manager. Exit unsubscribes and sets the condition to null, so the two calls
 * must stay paired to avoid a leftover handler or filter.
 */
using System;
using Cyvovo.Core.Tools;
using Cyvovo.Core.Interaction.Geometry;
using Cyvovo.Core.Interaction;
using Cyvovo.Core.Actions;
using System.Windows.Forms;
using Cyvovo.Core.Application;
using Cyvovo.Core.UI.DirectX;
using Cyvovo.Core.UI;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Rendering;
using Cyvovo.Core.Model;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class SelectBaseLineTool : Tool
    {
        #region constructors / destructors
        private string m_ToolId;
        public SelectBaseLineTool(string toolId)
            : base(true, new SelectBaseLineToolOptions())
        {
            m_ToolId = toolId;
        }

        public override string ToolID
        {
            get
            {
                if (!string.IsNullOrEmpty(m_ToolId))
                {
                    return m_ToolId;
                }

                return base.ToolID;
            }
        }

        public SelectBaseLineToolOptions Options
        {
            get { return base.Options as SelectBaseLineToolOptions; }

        }


        protected override void Options_Changed(object sender, EventArgs e)
        {
            base.Options_Changed(sender, e);
        }
        protected override void  Enter()
        {
            base.Enter();

            // Subscribing on each Enter and unsubscribing on each Exit keeps exactly one handler
            // registered per activation.
            SelectManager.Instance.CurrentSelectionChanged += SelectMgr_CurrentSelectionChanged;

            AddSelectionConditionForBaseLine();
        }

        protected override void Exit()
        {
            base.Exit();

            SelectManager.Instance.CurrentSelectionChanged -= SelectMgr_CurrentSelectionChanged;

            RemoveSelectionConditionForBaseLine();
        }

        /// <summary>
        /// BeginUpdate and EndUpdate bracket the change so the manager receives it as one update;
        /// the new condition replaces whatever condition was set before.
        /// </summary>
        private void AddSelectionConditionForBaseLine()
        {
            SelectManager.Instance.BeginUpdate();
            BaseCondition qfbl = new QuadriFeatureHasSpatialTypeCondition(3084);

            SelectManager.Instance.SelectCondition = qfbl;

            SelectManager.Instance.EndUpdate();
        }

        /// <summary>
        /// Setting the condition to null removes any filter, including one installed by other code,
        /// not only the one from this tool.
        /// </summary>
        private void RemoveSelectionConditionForBaseLine()
        {
            SelectManager.Instance.BeginUpdate();

            SelectManager.Instance.SelectCondition = null;

            SelectManager.Instance.EndUpdate();
        }

        /// <summary>
        /// Only a single picked object counts. With two or more objects, a null first object, or a
        /// first object that is not a QuadriFeatureItem, the stored SelectedLine stays as it was.
        /// </summary>
        private void SelectMgr_CurrentSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.SelectionSet.Count > 1)
                return;
            IObjectBase obj = e.SelectionSet.FirstObjectItem;

            if (obj == null)
                return;


            if (obj is QuadriFeatureItem)
            {
                Options.SelectedLine = obj as QuadriFeatureItem;
            }
        }
        #endregion
    }
}
