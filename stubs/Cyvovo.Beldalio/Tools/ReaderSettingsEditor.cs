// Stand-in for the model engine's reader settings dialog (Cyvovo.Beldalio.Tools): page buttons
// down the left (TaskSettingButtons, in ButtonPanel), the chosen page on the right, "Save to task"
// and "Cancel" below. Its own four pages edit the options every reader has: the files, the
// heights (elevation delta, depths, undefined elevations), the phase and the dates; a reader's
// dialog adds its pages after them (buttonNo is the index of the next page).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Core.UI;

namespace Cyvovo.Beldalio.Tools
{
    /// <summary>
    /// The value lists of shape attributes that values read may be mapped to.
    /// </summary>
    public class ShapeAttributeValueLists
    {
    }

    public class ReaderSettingsEditor : Form
    {
        protected SplitContainer splitContainer1;
        protected Button m_buttonSavetoTask;
        protected Button m_buttonCancel;

        /// <summary>
        /// The index the next page's button gets.
        /// </summary>
        protected int buttonNo;

        public ReaderSettingsEditor(ReadOptionsBase options, ShapeAttributeValueLists valueLists)
        {
            Options = options;
            Text = "Import settings";
            ClientSize = new Size(760, 470);
            StartPosition = FormStartPosition.CenterParent;
            splitContainer1 = new SplitContainer { Location = new Point(0, 0), Size = new Size(760, 425), SplitterDistance = 170, Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
            ButtonPanel = new TaskSettingButtonPanel { Dock = DockStyle.Fill };
            splitContainer1.Panel1.Controls.Add(ButtonPanel);
            m_buttonSavetoTask = new Button { Text = "Save to task", Name = "m_buttonSavetoTask", Size = new Size(110, 28), Location = new Point(520, 434), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            m_buttonCancel = new Button { Text = "Cancel", Name = "m_buttonCancel", Size = new Size(110, 28), Location = new Point(640, 434), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            m_buttonSavetoTask.Click += (s, e) => SavetoTask();
            m_buttonCancel.Click += (s, e) => DialogResult = DialogResult.Cancel;
            Controls.Add(splitContainer1);
            Controls.Add(m_buttonSavetoTask);
            Controls.Add(m_buttonCancel);
            AcceptButton = m_buttonSavetoTask;
            CancelButton = m_buttonCancel;

            AddPage("Files", "The files to read", FilesPage());
            AddPage("Heights", "Heights", HeightsPage());
            AddPage("Phase", "Phase", TextPage(options.Phase, text => options.Phase = text));
            AddPage("Dates", "Dates", DatesPage());
            SwitchToPage(0);
        }

        public ReadOptionsBase Options { get; private set; }

        public TaskSettingButtonPanel ButtonPanel { get; private set; }

        public List<TaskSettingButton> TaskSettingButtons
        {
            get { return ButtonPanel.Buttons; }
        }

        public List<Control> TaskSettingPages { get; } = new List<Control>();

        /// <summary>
        /// The index of the page shown.
        /// </summary>
        public int CurrentPage { get; private set; } = -1;

        /// <summary>
        /// A page with its heading above the control; the button goes to the panel.
        /// </summary>
        public Control CreatePage(TaskSettingButton button, string heading, Control control)
        {
            if (!ButtonPanel.Controls.Contains(button))
                ButtonPanel.Controls.Add(button);
            var page = new Panel { Dock = DockStyle.Fill };
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            page.Controls.Add(new Label { Text = heading, Dock = DockStyle.Top, Height = 28, Font = new Font(Font, FontStyle.Bold), TextAlign = ContentAlignment.MiddleLeft });
            return page;
        }

        public void SwitchToPage(int index)
        {
            if (index < 0 || index >= TaskSettingPages.Count)
                return;
            splitContainer1.Panel2.Controls.Clear();
            splitContainer1.Panel2.Controls.Add(TaskSettingPages[index]);
            CurrentPage = index;
            for (int i = 0; i < TaskSettingButtons.Count; i++)
                TaskSettingButtons[i].Selected = i == index;
        }

        protected void SettingsButton_MouseClick(object sender, MouseEventArgs e)
        {
            SwitchToPage(TaskSettingButtons.IndexOf(sender as TaskSettingButton));
        }

        /// <summary>
        /// "Save to task": the options are taken and the dialog closes with OK.
        /// </summary>
        public virtual void SavetoTask()
        {
            Options.UpdateSettingsFromSubOptions();
            DialogResult = DialogResult.OK;
        }

        private void AddPage(string text, string heading, Control control)
        {
            var button = new TaskSettingButton(text);
            ButtonPanel.AddButton(button);
            button.MouseClick += SettingsButton_MouseClick;
            TaskSettingPages.Add(CreatePage(TaskSettingButtons[buttonNo++], heading, control));
        }

        private Control FilesPage()
        {
            var list = new ListBox { Name = "m_Files" };
            list.Items.AddRange(Options.Files.Select(f => (object)f.FullName).ToArray());
            return list;
        }

        /// <summary>
        /// Numbers in this machine's culture; undefined elevations separated by spaces.
        /// </summary>
        private Control HeightsPage()
        {
            var page = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false };
            var delta = new NumericTextBox { Name = "m_ElevationDelta", Text = Options.ElevationDelta.ToString(CultureInfo.CurrentCulture) };
            delta.TextChanged += (s, e) => Options.ElevationDelta = double.TryParse(delta.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double d) ? d : 0;
            var depths = new CheckBox { Name = "m_DepthsOnly", Text = "The heights are depths", AutoSize = true, Checked = Options.HasDepthsOnly };
            depths.CheckedChanged += (s, e) => Options.HasDepthsOnly = depths.Checked;
            var undefined = new TextBox { Name = "m_UndefinedElevation", Width = 250, Text = string.Join(" ", Options.UndefinedElevation.Select(v => v.ToString(CultureInfo.CurrentCulture))) };
            undefined.TextChanged += (s, e) =>
            {
                Options.UndefinedElevation.Clear();
                foreach (string value in undefined.Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out double v))
                        Options.UndefinedElevation.Add(v);
                }
            };
            page.Controls.AddRange(new Control[] { new Label { Text = "Elevation delta:", AutoSize = true }, delta, depths, new Label { Text = "Undefined elevations:", AutoSize = true }, undefined });
            return page;
        }

        private static Control TextPage(string text, Action<string> take)
        {
            var page = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown };
            var box = new TextBox { Name = "m_Phase", Width = 250, Text = text ?? "" };
            box.TextChanged += (s, e) => take(box.Text);
            page.Controls.Add(box);
            return page;
        }

        private Control DatesPage()
        {
            var page = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false };
            var start = new DateTimePicker { Name = "m_StartDate", Format = DateTimePickerFormat.Short, Value = Options.StartDate };
            start.ValueChanged += (s, e) => Options.StartDate = start.Value.Date;
            var endSet = new CheckBox { Name = "m_EndDateSet", Text = "End date:", AutoSize = true, Checked = Options.IsEndDateSet };
            var end = new DateTimePicker { Name = "m_EndDate", Format = DateTimePickerFormat.Short, Value = Options.EndDate, Enabled = Options.IsEndDateSet };
            endSet.CheckedChanged += (s, e) => end.Enabled = Options.IsEndDateSet = endSet.Checked;
            end.ValueChanged += (s, e) => Options.EndDate = end.Value.Date;
            page.Controls.AddRange(new Control[] { new Label { Text = "Start date:", AutoSize = true }, start, endSet, end });
            return page;
        }
    }
}
