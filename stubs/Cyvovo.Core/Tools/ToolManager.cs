// Stand-in for the host's tool manager (Cyvovo.Core): the registered tools and ribbon option
// controls; activating a tool enters it and hands its options to the option controls made for
// them (and its sub-tools' options to the controls registered for the sub-tools; an active
// sub-tool's to the controls made for its kind of options), confirming or cancelling a
// comprehensive tool exits it.
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Core.UI;

namespace Cyvovo.Core.Tools
{
    public partial class ToolManager
    {
        private readonly List<ToolBase> m_Tools = new List<ToolBase>();
        private readonly List<RibbonToolOptionsControl> m_OptionsControls = new List<RibbonToolOptionsControl>();
        private ToolBase m_MainTool;

        public event EventHandler ToolsChanged;

        public event EventHandler ActiveToolChanged;

        public IList<ToolBase> Tools
        {
            get { return m_Tools.AsReadOnly(); }
        }

        public IList<RibbonToolOptionsControl> OptionsControls
        {
            get { return m_OptionsControls.AsReadOnly(); }
        }

        public ComprehensiveTool ActiveComprehensiveTool
        {
            get { return m_MainTool as ComprehensiveTool; }
        }

        /// <summary>
        /// The active tool that is not a sub-tool; null when no tool is active.
        /// </summary>
        public ToolBase ActiveMainTool
        {
            get { return m_MainTool; }
        }

        /// <summary>
        /// The active sub-tool of the active comprehensive tool, or null.
        /// </summary>
        public ToolBase ActiveSubTool { get; private set; }

        public void Register(ToolBase tool)
        {
            m_Tools.Add(tool);
            ToolsChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Register(RibbonToolOptionsControl control)
        {
            m_OptionsControls.Add(control);
            ToolsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The option controls made for options of this kind.
        /// </summary>
        public IList<RibbonToolOptionsControl> FindOptionsControls(ToolOptions options)
        {
            if (options == null)
                return new List<RibbonToolOptionsControl>();
            return m_OptionsControls.Where(c => c.ToolOptionsType != null && c.ToolOptionsType.IsInstanceOfType(options)).ToList();
        }

        /// <summary>
        /// The option controls a tool shows: those made for its kind of options and, for a
        /// comprehensive tool, those registered for its sub-tools (they show the sub-tool's options).
        /// </summary>
        public IList<RibbonToolOptionsControl> FindOptionsControls(ToolBase tool)
        {
            var comprehensive = tool as ComprehensiveTool;
            return FindOptionsControls(tool.Options).Union(m_OptionsControls.Where(c => comprehensive != null && comprehensive.SubTools.Contains(c.Tool))).ToList();
        }

        /// <summary>
        /// The option controls made for the active sub-tool's kind of options that no tool's action
        /// holds for its own.
        /// </summary>
        public IList<RibbonToolOptionsControl> FindSubToolOptionsControls()
        {
            return ActiveSubTool == null ? new List<RibbonToolOptionsControl>() : FindOptionsControls(ActiveSubTool.Options).Where(c => c.Tool == null).ToList();
        }

        /// <summary>
        /// A sub-tool is activated within the active comprehensive tool it belongs to; any other
        /// tool (a sub-tool registered here on its own too, outside its tool) first ends the active
        /// one. Returns false
        /// when the tool may not or did not start.
        /// </summary>
        public bool Activate(ToolBase tool, ToolActivationArgs args)
        {
            if (tool.IsSubTool && (!m_Tools.Contains(tool) || (ActiveComprehensiveTool != null && ActiveComprehensiveTool.SubTools.Contains(tool))))
            {
                ComprehensiveTool parent = ActiveComprehensiveTool;
                if (parent == null || !parent.SubTools.Contains(tool) || !tool.CanActivate(args))
                    return false;
                if (ActiveSubTool != null)
                    ActiveSubTool.DoExit();
                ActiveSubTool = tool;
                foreach (RibbonToolOptionsControl control in FindSubToolOptionsControls())
                    control.Options = tool.Options;
                tool.DoEnter();
                ActiveToolChanged?.Invoke(this, EventArgs.Empty);
                return true;
            }

            if (!tool.CanActivate(args))
                return false;
            Deactivate();

            var comprehensive = tool as ComprehensiveTool;
            if (comprehensive != null && !comprehensive.DoBeforeEnter(args))
                return false;

            m_MainTool = tool;
            foreach (RibbonToolOptionsControl control in FindOptionsControls(tool))
                control.Options = comprehensive != null && comprehensive.SubTools.Contains(control.Tool) ? control.Tool.Options : tool.Options;
            tool.DoEnter();
            ActiveToolChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Confirms the active comprehensive tool; it is exited when its confirmation succeeded.
        /// </summary>
        public bool Confirm()
        {
            ComprehensiveTool tool = ActiveComprehensiveTool;
            if (tool == null || !tool.DoConfirm())
                return false;
            Deactivate();
            return true;
        }

        /// <summary>
        /// Exits the active sub-tool and tool and takes their options from the option controls.
        /// </summary>
        public void Deactivate()
        {
            ToolBase tool = m_MainTool;
            if (tool == null)
                return;
            if (ActiveSubTool != null)
            {
                ActiveSubTool.DoExit();
                ActiveSubTool = null;
            }
            m_MainTool = null;
            tool.DoExit();
            foreach (RibbonToolOptionsControl control in FindOptionsControls(tool))
            {
                control.Options = null;
                control.ToolDeactivated();
            }
            ActiveToolChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
