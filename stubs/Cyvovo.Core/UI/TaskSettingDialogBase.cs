// Stand-in for the host's settings dialogs (Cyvovo.Core): a dialog with the page buttons down its
// left side, the chosen page beside them, and "Save" / "Cancel" below. Save calls SavetoTask.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyvovo.Core.UI
{
    public class TaskSettingDialogBase : Form
    {
        protected Button m_buttonSavetoTask;
        protected Button m_buttonCancel;
        private readonly TaskSettingButtonPanel m_ButtonPanel;
        private readonly Panel m_PagePanel;

        public TaskSettingDialogBase()
        {
            Size = new Size(760, 540);
            StartPosition = FormStartPosition.CenterParent;
            m_PagePanel = new Panel { Dock = DockStyle.Fill };
            m_ButtonPanel = new TaskSettingButtonPanel { Dock = DockStyle.Left, Width = 160 };
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            m_buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            m_buttonSavetoTask = new Button { Text = "Save" };
            m_buttonSavetoTask.Click += (s, e) => SavetoTask();
            bottom.Controls.Add(m_buttonCancel);
            bottom.Controls.Add(m_buttonSavetoTask);
            CancelButton = m_buttonCancel;
            Controls.Add(m_PagePanel);
            Controls.Add(m_ButtonPanel);
            Controls.Add(bottom);
            TaskSettingButtons = new ButtonList(this);
            TaskSettingPages = new PageList(this);
        }

        /// <summary>
        /// The page buttons, in order; an added button is shown in the side panel.
        /// </summary>
        public Collection<TaskSettingButton> TaskSettingButtons { get; private set; }

        /// <summary>
        /// The pages, in the order SwitchToPage counts them.
        /// </summary>
        public Collection<TaskSettingPage> TaskSettingPages { get; private set; }

        public int CurrentPageIndex { get; private set; } = -1;

        protected TaskSettingPage CreatePage(TaskSettingButton button, string caption, Control content)
        {
            return new TaskSettingPage(button, caption, content);
        }

        public void SwitchToPage(int index)
        {
            if (index < 0 || index >= TaskSettingPages.Count)
                throw new ArgumentOutOfRangeException("index");
            for (int i = 0; i < TaskSettingPages.Count; i++)
            {
                TaskSettingPage page = TaskSettingPages[i];
                bool chosen = i == index;
                page.Visible = chosen;
                if (page.Button != null)
                    page.Button.Selected = chosen;
            }
            TaskSettingPages[index].BringToFront();
            CurrentPageIndex = index;
        }

        /// <summary>
        /// Stores the dialog's settings; the base accepts and closes the dialog.
        /// </summary>
        public virtual void SavetoTask()
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private class ButtonList : Collection<TaskSettingButton>
        {
            private readonly TaskSettingDialogBase m_Owner;

            public ButtonList(TaskSettingDialogBase owner)
            {
                m_Owner = owner;
            }

            protected override void InsertItem(int index, TaskSettingButton item)
            {
                base.InsertItem(index, item);
                // A click on the button's label is a click on the button.
                item.MouseClick += (s, e) => m_Owner.InvokeOnClick(item, EventArgs.Empty);
                m_Owner.m_ButtonPanel.AddButton(item);
            }
        }

        private class PageList : Collection<TaskSettingPage>
        {
            private readonly TaskSettingDialogBase m_Owner;

            public PageList(TaskSettingDialogBase owner)
            {
                m_Owner = owner;
            }

            protected override void InsertItem(int index, TaskSettingPage item)
            {
                base.InsertItem(index, item);
                item.Visible = false;
                m_Owner.m_PagePanel.Controls.Add(item);
            }
        }
    }

    /// <summary>
    /// One page of a settings dialog: its caption above its content.
    /// </summary>
    public class TaskSettingPage : Panel
    {
        public TaskSettingPage(TaskSettingButton button, string caption, Control content)
        {
            Button = button;
            Dock = DockStyle.Fill;
            Content = content;
            if (content != null)
            {
                content.Dock = DockStyle.Fill;
                Controls.Add(content);
            }
            Controls.Add(new Label { Text = caption, Dock = DockStyle.Top, Height = 24, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) });
        }

        public TaskSettingButton Button { get; private set; }

        public Control Content { get; private set; }
    }
}
