// Stand-in for the host's settings dialogs (Cyvovo.Core): the button of one settings page (its text
// in a label) and the panel of those buttons down the side of the dialog, which enables and
// disables them by index.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cyvovo.Core.UI
{
    public class TaskSettingButton : Panel
    {
        public TaskSettingButton(string text)
        {
            Height = 28;
            Width = 150;
            Cursor = Cursors.Hand;
            ButtonText = new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
            ButtonText.MouseClick += (s, e) => OnMouseClick(e);
            Controls.Add(ButtonText);
        }

        public Label ButtonText { get; private set; }

        /// <summary>
        /// Shown as the chosen page's button.
        /// </summary>
        public bool Selected
        {
            get { return BackColor == SystemColors.Highlight; }
            set
            {
                BackColor = value ? SystemColors.Highlight : SystemColors.Control;
                ButtonText.ForeColor = value ? SystemColors.HighlightText : SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Clicking it as the user does.
        /// </summary>
        public void PerformClick()
        {
            if (Enabled)
                OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }
    }

    public class TaskSettingButtonPanel : FlowLayoutPanel
    {
        public TaskSettingButtonPanel()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoScroll = true;
        }

        public List<TaskSettingButton> Buttons { get; } = new List<TaskSettingButton>();

        public void AddButton(TaskSettingButton button)
        {
            Buttons.Add(button);
            Controls.Add(button);
        }

        public void EnableButton(int index, bool enable)
        {
            if (index >= 0 && index < Buttons.Count)
                Buttons[index].Enabled = enable;
        }
    }
}
