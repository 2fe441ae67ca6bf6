// Stand-in for the host's comprehensive tool (Cyvovo.Core): a tool with sub-tools that stays
// active until it is confirmed or cancelled.
using System.Collections.Generic;

namespace Cyvovo.Core.Tools
{
    public abstract partial class ComprehensiveTool : ToolBase
    {
        private List<ToolBase> m_SubTools;

        protected ComprehensiveTool(bool isSubTool, ToolOptions options)
            : base(isSubTool, options)
        {
        }

        /// <summary>
        /// The mode text shown while the tool is active.
        /// </summary>
        public virtual string ModusText
        {
            get { return ToolID; }
        }

        /// <summary>
        /// Set up by SetupSubTools on first use.
        /// </summary>
        public IList<ToolBase> SubTools
        {
            get
            {
                EnsureSubTools();
                return m_SubTools.AsReadOnly();
            }
        }

        protected virtual void SetupSubTools(IList<ToolBase> subTools)
        {
        }

        protected virtual void OnBeforeEnter(ToolActivationArgs args, ref bool cancel)
        {
        }

        /// <summary>
        /// Does the tool's work; the tool stays active unless doConfirm is left true.
        /// </summary>
        protected virtual void Confirm(ref bool doConfirm)
        {
        }

        protected virtual bool CanConfirm()
        {
            return true;
        }

        /// <summary>
        /// The sub-tools are set up before OnBeforeEnter runs.
        /// </summary>
        internal bool DoBeforeEnter(ToolActivationArgs args)
        {
            EnsureSubTools();
            CurrentActivationArgs = args;
            bool cancel = false;
            OnBeforeEnter(args, ref cancel);
            return !cancel;
        }

        private void EnsureSubTools()
        {
            if (m_SubTools != null)
                return;
            m_SubTools = new List<ToolBase>();
            SetupSubTools(m_SubTools);
        }

        internal bool DoConfirm()
        {
            if (!CanConfirm())
                return false;
            bool doConfirm = true;
            Confirm(ref doConfirm);
            return doConfirm;
        }
    }
}
