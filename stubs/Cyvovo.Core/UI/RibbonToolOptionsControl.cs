// Stand-in for the host's ribbon control of a tool's options (Cyvovo.Core): a row of ribbon items
// bound to the options of the active tool; the tool manager hands it the options of the kind
// ToolOptionsType names.
using System;
using System.Windows.Forms;
using Cyvovo.Core.Tools;

namespace Cyvovo.Core.UI
{
    public abstract partial class RibbonToolOptionsControl : FlowLayoutPanel
    {
        private ToolOptions m_Options;
        private UiRibbonItem m_RibbonChunkItem;

        protected RibbonToolOptionsControl()
        {
            AutoSize = true;
            WrapContents = false;
        }

        public virtual Type ToolOptionsType
        {
            get { return ToolAction == null || ToolAction.Tool.Options == null ? null : ToolAction.Tool.Options.GetType(); }
        }

        /// <summary>
        /// Null while no tool with such options is active. Setting it calls Options_Changed, and so
        /// does every change of the options; taking them away (null) only disables the control.
        /// </summary>
        public ToolOptions Options
        {
            get { return m_Options; }
            set
            {
                if (m_Options != null)
                {
                    m_Options.Changed -= Options_Changed;
                    if (value == null)
                        OnOptionsRemoved(m_Options);
                }
                m_Options = value;
                if (m_Options != null)
                {
                    m_Options.Changed += Options_Changed;
                    OnOptionsSet(m_Options);
                    Options_Changed(this, EventArgs.Empty);
                }
                else
                    Enabled = false;
            }
        }

        /// <summary>
        /// The item (often a chunk of items) the control shows in the ribbon.
        /// </summary>
        public UiRibbonItem RibbonChunkItem
        {
            get { return m_RibbonChunkItem; }
            set
            {
                if (m_RibbonChunkItem != null)
                    Controls.Remove(m_RibbonChunkItem.Control);
                m_RibbonChunkItem = value;
                if (value != null)
                    Controls.Add(value.Control);
            }
        }

        protected virtual void Options_Changed(object sender, EventArgs e)
        {
            Enabled = m_Options != null;
        }
    }
}
