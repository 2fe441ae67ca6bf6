// Stand-in for the host's main window (Cyvovo.Core): a ribbon (a tab strip of buttons: one tab per
// class of registered actions, a tab of the registered tools and, while a tool is active, a tab
// with its option controls, sub-tools and confirm/cancel) above the list of the open models, the
// active one marked (double-click makes one active), and the user log below.
// The File tab's Import imports files of the registered formats (see IO/ImportManager), its Save
// saves the active model to its file. A part's panel (the model explorer) is shown at the left.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Application;
using Cyvovo.Core.Log;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Tools;

namespace Cyvovo.Core.UI
{
    public class MainWindow : Form
    {
        private const string ToolsTabText = "Tools";

        private readonly TabControl m_Ribbon = new TabControl();
        private readonly ListBox m_Models = new ListBox();
        private readonly ListBox m_UserLog = new ListBox();
        private readonly ToolTip m_ToolTips = new ToolTip();
        private readonly List<Button> m_ActionButtons = new List<Button>();
        private TabPage m_ActiveToolTab;
        private ApplicationBase m_Application;

        public MainWindow()
        {
            Text = "Beldalio";
            Width = 1024;
            Height = 700;
            m_Ribbon.Dock = DockStyle.Top;
            m_Ribbon.Height = 130;
            m_Models.Dock = DockStyle.Fill;
            m_UserLog.Dock = DockStyle.Bottom;
            m_UserLog.Height = 140;
            m_UserLog.HorizontalScrollbar = true;
            Controls.Add(m_Models);
            Controls.Add(m_UserLog);
            Controls.Add(m_Ribbon);
            m_Ribbon.SelectedIndexChanged += (s, e) => RefreshButtonStates();
            m_Models.DoubleClick += (s, e) => ActivateChosenModel();
            ApplicationBase.DataManager.ActiveModelChanged += (s, e) => ModelsChanged();
            ApplicationBase.DataManager.ModelsChanged += (s, e) => ModelsChanged();
            SelectManager.Instance.SelectionChanged += (s, e) => RefreshButtonStates();
            UserLogAppender.Instance.EntryAdded += (s, e) => OnUiThread(ShowUserLog);
            UserLogAppender.Instance.Cleared += (s, e) => OnUiThread(ShowUserLog);
        }

        /// <summary>
        /// Shows the application's actions and tools in the ribbon, now and as they are registered.
        /// </summary>
        internal void Attach(ApplicationBase application)
        {
            m_Application = application;
            AddButton(RibbonPanel("File"), "Import...", "Import files into the active model", () => IO.ImportManager.Instance.ShowImportDialog(this));
            AddButton(RibbonPanel("File"), "Save", "Save the active model to its file", SaveActiveModel);
            application.ActionManager.ActionsChanged += (s, e) => ShowActions();
            application.ToolManager.ToolsChanged += (s, e) => ShowTools();
            application.ToolManager.ActiveToolChanged += (s, e) => ShowActiveTool();
            application.UI.WindowManager.ActiveWindowChanged += (s, e) => RefreshButtonStates();
            ShowActions();
            ShowTools();
        }

        /// <summary>
        /// Shows the panel at the left, between the ribbon and the user log.
        /// </summary>
        public void ShowPanel(Control panel)
        {
            panel.Dock = DockStyle.Left;
            panel.Width = 280;
            Controls.Add(panel);
            panel.BringToFront();
            m_Models.BringToFront();
        }

        private void SaveActiveModel()
        {
            IModel model = ApplicationBase.DataManager.ActiveModel;
            if (model == null)
                return;
            model.Save();
            ApplicationBase.GetUserLogger(typeof(MainWindow)).Info(model + " saved.");
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ShowUserLog();
        }

        private void ModelsChanged()
        {
            ShowModels();
            RefreshButtonStates();
        }

        private void ShowModels()
        {
            IModel active = ApplicationBase.DataManager.ActiveModel;
            m_Models.Items.Clear();
            foreach (IModel model in ApplicationBase.DataManager.Models)
                m_Models.Items.Add((model == active ? "* " : "  ") + model);
            Text = active == null ? "Beldalio" : "Beldalio - " + active;
        }

        private void ActivateChosenModel()
        {
            int index = m_Models.SelectedIndex;
            if (index >= 0 && index < ApplicationBase.DataManager.Models.Count)
                ApplicationBase.DataManager.ActiveModel = ApplicationBase.DataManager.Models[index];
        }

        private void ShowUserLog()
        {
            m_UserLog.BeginUpdate();
            m_UserLog.Items.Clear();
            foreach (log4net.Core.LoggingEvent entry in UserLogAppender.Instance.Entries)
                m_UserLog.Items.Add(entry.Level.DisplayName + ": " + entry.RenderedMessage);
            m_UserLog.EndUpdate();
            if (m_UserLog.Items.Count > 0)
                m_UserLog.TopIndex = m_UserLog.Items.Count - 1;
        }

        private void OnUiThread(MethodInvoker show)
        {
            if (IsDisposed)
                return;
            if (!InvokeRequired)
                show();
            else if (IsHandleCreated)
                BeginInvoke(show);
        }

        private FlowLayoutPanel RibbonPanel(string title)
        {
            TabPage page = m_Ribbon.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Text == title && p != m_ActiveToolTab);
            if (page == null)
            {
                page = new TabPage(title);
                page.Controls.Add(new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, WrapContents = false });
                m_Ribbon.TabPages.Add(page);
            }
            return (FlowLayoutPanel)page.Controls[0];
        }

        private Button AddButton(FlowLayoutPanel panel, string text, string tooltip, System.Action click)
        {
            var button = new Button { Text = text, AutoSize = true };
            m_ToolTips.SetToolTip(button, tooltip);
            button.Click += (s, e) => Run(text, click);
            panel.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// An error goes to the user log.
        /// </summary>
        private void Run(string what, System.Action work)
        {
            try
            {
                work();
            }
            catch (Exception e)
            {
                ApplicationBase.GetUserLogger(typeof(MainWindow)).Error(what + ": " + e.Message, e);
            }
            RefreshButtonStates();
        }

        private void ShowActions()
        {
            foreach (Button button in m_ActionButtons)
                button.Dispose();
            m_ActionButtons.Clear();
            foreach (ActionBase action in m_Application.ActionManager.Actions)
            {
                ActionBase shown = action;
                Button button = AddButton(RibbonPanel(action.Category), action.Text, action.Description,
                    () => shown.Execute(m_Application.ActionManager.CurrentTarget));
                button.Tag = action;
                m_ActionButtons.Add(button);
            }
            RefreshButtonStates();
        }

        private void ShowTools()
        {
            FlowLayoutPanel panel = RibbonPanel(ToolsTabText);
            foreach (Control control in panel.Controls.Cast<Control>().ToList())
                control.Dispose();
            foreach (ToolBase tool in m_Application.ToolManager.Tools)
            {
                ToolBase shown = tool;
                Button button = AddButton(panel, ToolText(tool), tool.ToolID,
                    () => m_Application.ToolManager.Activate(shown, new ToolActivationArgs(m_Application.ActionManager.CurrentTarget)));
                button.Tag = tool;
            }
            RefreshButtonStates();
        }

        /// <summary>
        /// While a tool is active its tab shows the option controls for its options, its
        /// sub-tools, and Confirm / Cancel (Exit for a plain tool).
        /// </summary>
        private void ShowActiveTool()
        {
            if (m_ActiveToolTab != null)
            {
                // The option controls are kept for the next activation.
                m_ActiveToolTab.Controls[0].Controls.Clear();
                m_Ribbon.TabPages.Remove(m_ActiveToolTab);
                m_ActiveToolTab.Dispose();
                m_ActiveToolTab = null;
            }

            ToolManager tools = m_Application.ToolManager;
            ToolBase tool = tools.ActiveMainTool;
            if (tool == null)
                return;

            m_ActiveToolTab = new TabPage(ToolText(tool));
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, WrapContents = false };
            m_ActiveToolTab.Controls.Add(panel);
            foreach (RibbonToolOptionsControl control in tools.FindOptionsControls(tool).Union(tools.FindSubToolOptionsControls()))
                panel.Controls.Add(control);

            var comprehensive = tool as ComprehensiveTool;
            if (comprehensive != null)
            {
                foreach (ToolBase subTool in comprehensive.SubTools)
                {
                    ToolBase shown = subTool;
                    AddButton(panel, subTool.ToolID, subTool.ToolID,
                        () => tools.Activate(shown, new ToolActivationArgs(m_Application.ActionManager.CurrentTarget)));
                }
                AddButton(panel, "Confirm", "Confirm " + ToolText(tool), () => tools.Confirm());
                AddButton(panel, "Cancel", "Cancel " + ToolText(tool), tools.Deactivate);
            }
            else
            {
                AddButton(panel, "Exit", "Exit " + ToolText(tool), tools.Deactivate);
            }

            m_Ribbon.TabPages.Add(m_ActiveToolTab);
            m_Ribbon.SelectedTab = m_ActiveToolTab;
        }

        private static string ToolText(ToolBase tool)
        {
            var comprehensive = tool as ComprehensiveTool;
            return comprehensive != null ? comprehensive.ModusText : tool.ToolID;
        }

        /// <summary>
        /// Enables the action and tool buttons of the shown tab for the current target; a failing
        /// check disables its button.
        /// </summary>
        private void RefreshButtonStates()
        {
            if (m_Application == null || m_Ribbon.IsDisposed || m_Ribbon.SelectedTab == null || m_Ribbon.SelectedTab == m_ActiveToolTab)
                return;
            object target = m_Application.ActionManager.CurrentTarget;
            foreach (Button button in m_Ribbon.SelectedTab.Controls[0].Controls.OfType<Button>())
            {
                try
                {
                    var action = button.Tag as ActionBase;
                    var tool = button.Tag as ToolBase;
                    if (action != null)
                        button.Enabled = action.CanExecute(target);
                    else if (tool != null)
                        button.Enabled = m_Application.ToolManager.ActiveMainTool == null && tool.CanActivate(new ToolActivationArgs(target));
                }
                catch (Exception)
                {
                    button.Enabled = false;
                }
            }
        }
    }
}
