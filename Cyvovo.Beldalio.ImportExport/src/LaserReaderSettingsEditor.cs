/*
 * Builds the laser import settings dialog on top of ReaderSettingsEditor: it adds four pages
 * (coordinate/column layout, basic options, grid and TIN) and keeps them tied to one shared
 * ReadOptions instance, which the page controls receive as sub-options and edit. The constructor
 * must create all four controls before wiring the basic control's surface-type events, because
 * those handlers enable or disable the grid and TIN controls and switch pages by offset from the
 * first page added here. SavetoTask copies the coordinate selection back into the options and
 * closes the dialog with OK. TogglePaneButtons enables or disables side-panel buttons for the
 * chosen surface type.
 */
namespace Cyvovo.Beldalio.ImportExport
{
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Cyvovo.Beldalio.Tools;
    using Cyvovo.Beldalio.ImportExport.Properties;

    using Cyvovo.Core.UI.CoordinateSelection;
    using Cyvovo.Core.UI;

    /// <summary>
    /// The UI class for LaserReader.
    /// This is the pop-up window that will be displayed when the user wants to import laser data. This window
    /// shows all import options for a data import in different tabs.
    /// </summary>
    public class LaserReaderSettingsEditor : ReaderSettingsEditor
    {
        /// <summary>
        /// The same ReadOptions object passed to the base constructor; edits made through the page
        /// controls land in its sub-options, so the caller sees them after the dialog closes.
        /// </summary>
        private ReadOptions m_ReadLaserMethodOptions;

        private CoordinateControl m_CoordinateControl;
        private BasicControl m_BasicControl;
        private TINControl m_TINControl;
        private GRIDControl m_GRIDControl;        

        /// <summary>
        /// Value of the base class's buttonNo before this editor adds its own pages, i.e. the index
        /// of the coordinate page; the basic, grid and TIN pages follow at +1, +2 and +3.
        /// </summary>
        private int m_GeneralSettingPages;
        private System.ComponentModel.IContainer components;
        private Button m_previousButton;
        private Button m_NextButton;
        /// <summary>
        /// Creates an instance of the pop-up window
        /// </summary>
        /// <param name="readLaserMethodOptions">The read options that exists prior to the pop-up window.
        /// These are updated and behave as standard values.</param>
        /// <param name="valueLists">Shape Property Lists for dynamic mapping</param>
        public LaserReaderSettingsEditor(ReadOptions readLaserMethodOptions, ShapeAttributeValueLists valueLists)
            : base(readLaserMethodOptions, valueLists)
        {
            InitializeComponent();
            // Must be read before any buttonNo++ below, or the page offsets used by the handlers
            // and SwitchToPage calls would be shifted.
            m_GeneralSettingPages = this.buttonNo;
            m_ReadLaserMethodOptions = readLaserMethodOptions;
            // Replaces any earlier list, so FileNames holds exactly the full paths of the current
            // Files, in their order.
            m_ReadLaserMethodOptions.BasicOption.FileNames = new List<string>();
            foreach (FileInfo aFile in readLaserMethodOptions.Files)
            {
                m_ReadLaserMethodOptions.BasicOption.FileNames.Add(aFile.FullName);
            }
            m_CoordinateControl = new CoordinateControl();
            m_CoordinateControl.Location = new System.Drawing.Point(0, 0);
            m_CoordinateControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TaskSettingButtons.Add(new TaskSettingButton(Resources.ColumnProperties));
            // Indexing by buttonNo relies on it matching the index of the button just added; the
            // buttonNo++ in the next line then moves it on to the next block's button.
            this.TaskSettingButtons[this.buttonNo].MouseClick += new MouseEventHandler(this.SettingsButton_MouseClick);
            this.TaskSettingButtons[this.buttonNo].ButtonText.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TaskSettingPages.Add(this.CreatePage(this.TaskSettingButtons[this.buttonNo++], Resources.BasicHeading, m_CoordinateControl));

            // LAS input needs no column layout, so the coordinate page is disabled and no preview
            // text is read from the file.
            if (readLaserMethodOptions.BasicOption.IsLas) //in case of a Las readoption, disable the coordinate settings.
            {
                m_CoordinateControl.Enabled = false;
            }
            else
            {
                m_CoordinateControl.Enabled = true;
                // Loads the first six lines of the input file into the control's preview text so
                // the user can check separators and columns.
                Read6LinesFromText(readLaserMethodOptions.FileInfo.FullName, m_CoordinateControl.InputText);
                m_CoordinateControl.EnableSeperatorsUISelection(true);
            }
            // With no stored selection the grid starts with tab column separators and comma
            // decimals; otherwise the previous column separator, decimal separator and column
            // definitions are restored.
            if (m_ReadLaserMethodOptions.CoordinateOption.UserSelection == null)
                m_CoordinateControl.PopulateTheGridWithInitalizationValues(ColumnSeperators.TABS, DesimalSeperators.COMMA);                
            else
            {
                 m_CoordinateControl.PopulateTheGridWithStoredValues(m_ReadLaserMethodOptions.CoordinateOption.UserSelection.ColumnSeperator,
                                                                     m_ReadLaserMethodOptions.CoordinateOption.UserSelection.DesimalSeperator,
                                                                     m_ReadLaserMethodOptions.CoordinateOption.UserSelection.ColumnsDefinition);
            }

            m_BasicControl = new BasicControl(m_ReadLaserMethodOptions.BasicOption);
            m_BasicControl.Location = new System.Drawing.Point(0, 0);
            m_BasicControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TaskSettingButtons.Add(new TaskSettingButton(Resources.BasicButton));
            this.TaskSettingButtons[this.buttonNo].MouseClick += new MouseEventHandler(this.SettingsButton_MouseClick);
            this.TaskSettingButtons[this.buttonNo].ButtonText.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TaskSettingPages.Add(this.CreatePage(this.TaskSettingButtons[this.buttonNo++], Resources.BasicHeading, m_BasicControl));
            // InitializeSettings runs before SetLasInitalization, so the LAS setting is applied
            // after the control has loaded its values from BasicOption.
            m_BasicControl.InitializeSettings();
            m_BasicControl.SetLasInitalization(readLaserMethodOptions.BasicOption.IsLas);

            m_GRIDControl = new GRIDControl(m_ReadLaserMethodOptions.GRIDOption);
            m_GRIDControl.Location = new System.Drawing.Point(0, 0);
            m_GRIDControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // Grid settings are editable only when the grid surface type is selected in
            // BasicOption.
            m_GRIDControl.Enabled = m_ReadLaserMethodOptions.BasicOption.IsGridSurface;
            this.TaskSettingButtons.Add(new TaskSettingButton(Resources.GRIDButton));
            this.TaskSettingButtons[this.buttonNo].MouseClick += new MouseEventHandler(this.SettingsButton_MouseClick);
            this.TaskSettingButtons[this.buttonNo].ButtonText.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TaskSettingPages.Add(this.CreatePage(this.TaskSettingButtons[this.buttonNo++], Resources.BasicHeading, m_GRIDControl));
            m_GRIDControl.InitializeSettings();


            m_TINControl = new TINControl(m_ReadLaserMethodOptions.TinOption);
            m_TINControl.Location = new System.Drawing.Point(0, 0);
            m_TINControl.Dock = System.Windows.Forms.DockStyle.Fill;
            m_TINControl.Enabled = m_ReadLaserMethodOptions.BasicOption.IsTinSurface;
            this.TaskSettingButtons.Add(new TaskSettingButton(Resources.TINButton));
            this.TaskSettingButtons[this.buttonNo].MouseClick += new MouseEventHandler(this.SettingsButton_MouseClick);
            this.TaskSettingButtons[this.buttonNo].ButtonText.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TaskSettingPages.Add(this.CreatePage(this.TaskSettingButtons[this.buttonNo++], Resources.BasicHeading, m_TINControl));
            m_TINControl.InitializeSettings();

            // Subscribed only after the grid and TIN controls exist, since all three handlers
            // touch both controls.
            m_BasicControl.SelectedTINChanged += new EventHandler(OnSelectTINChanged);
            m_BasicControl.SelectedGridChanged += new EventHandler(OnSelectGridChanged);
            m_BasicControl.SelectedPointSurfaceChanged += new EventHandler(OnSelectPointSurfaceChanged);
            m_GRIDControl.Enabled = true;

            // The checks below favour grid, then TIN, then point surface; if none is set the
            // side-panel buttons are left as the base class set them.
            m_BasicControl.SetTypeFromOption();
            if (m_BasicControl.Options.IsGridSurface)
            {
                this.TogglePaneButtons(3);
            }
            else if (m_BasicControl.Options.IsTinSurface)
            {
                this.TogglePaneButtons(2);
            }
            else if (m_BasicControl.Options.IsPointSurface)
            {
                this.TogglePaneButtons(1);
            }
            // When the coordinate page is disabled (LAS input) the dialog opens on the basic page
            // (offset +1); otherwise it opens on the coordinate page.
            if (m_CoordinateControl.Enabled == false)
                this.SwitchToPage(m_GeneralSettingPages + 1);
            else
                this.SwitchToPage(m_GeneralSettingPages);
            m_BasicControl.SetTheCheckedPartOfListBoxLasInputToOptions();
        }

        /// <summary>
        /// Grid chosen: only the grid control is enabled and the dialog jumps to the grid page at
        /// offset +2.
        /// </summary>
        private void OnSelectGridChanged(object sender, EventArgs e)
        {
            m_TINControl.Enabled = false;
            m_GRIDControl.Enabled = true;
            TogglePaneButtons(3);
            this.SwitchToPage(m_GeneralSettingPages + 2);
        }

        /// <summary>
        /// Point surface chosen: both grid and TIN controls are disabled and the dialog stays on
        /// the basic page at offset +1.
        /// </summary>
        private void OnSelectPointSurfaceChanged(object sender, EventArgs e)
        {
            m_TINControl.Enabled = false;
            m_GRIDControl.Enabled = false;
            TogglePaneButtons(1);
            this.SwitchToPage(m_GeneralSettingPages + 1);
        }

        /// <summary>
        /// TIN chosen: only the TIN control is enabled and the dialog jumps to the TIN page at
        /// offset +3.
        /// </summary>
        private void OnSelectTINChanged(object sender, EventArgs e)
        {
            m_TINControl.Enabled = true;
            m_GRIDControl.Enabled = false;
            TogglePaneButtons(2);
            this.SwitchToPage(m_GeneralSettingPages + 3);
        }

        /// <summary>
        /// Method is called when user clicks Save to Task.
        /// </summary>
        public override void SavetoTask()
        {
            // If any step throws, the exception is only logged at debug level and DialogResult is
            // not set, so the dialog is not closed with OK.
            try
            {
                // The coordinate selection lives in the control, not the options, so it is copied
                // back before the sub-options are merged into the task settings.
                m_ReadLaserMethodOptions.CoordinateOption.UserSelection = m_CoordinateControl.UserSelection;
                m_ReadLaserMethodOptions.UpdateSettingsFromSubOptions();
                // Setting DialogResult on a modally shown form closes it and reports OK to the
                // caller.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
                logger.Debug(ex);
            }
        }

        /// <summary>
        /// Get the underlying BasicSettings UI
        /// </summary>
        public BasicControl BasicSettings
        {
            get { return m_BasicControl; }
        }
        /// <summary>
        /// Get the underlying TinSettings UI
        /// </summary>
        public TINControl TINSettings
        {
            get { return m_TINControl; }
        }
        /// <summary>
        /// Get the underlying GridSettings UI
        /// </summary>
        public GRIDControl GridSettings
        {
            get { return m_GRIDControl; }
        }

        private void OnSelectAllChanged(object sender, EventArgs e)
        {
            // TogglePaneButtons acts only on 1, 2 or 3; any other value passed here leaves every
            // button unchanged.
            this.TogglePaneButtons(m_GeneralSettingPages + 2);
        }

        private void OnSelectAlignmentsChanged(object sender, EventArgs e)
        {
            this.TogglePaneButtons(m_GeneralSettingPages + 3);
            m_previousButton.Enabled = false;
            m_NextButton.Enabled = true;
        }

        public void UpdataClient()
        {

        }

        /// <summary>
        /// Always appends exactly six entries to inputText; for a file with fewer lines the rest
        /// are empty strings, e.g. a three-line file gives its three lines followed by three empty
        /// strings.
        /// </summary>
        private void Read6LinesFromText(String fileName,List<string> inputText)
        {
            
			StreamReader sr = File.OpenText(fileName);
            string s = "";
            for (int i = 0; i<6; i++)
            {
                s = sr.ReadLine();
                if (s == null)
                {
                    inputText.Add("");
                }
                else inputText.Add(s);
            }
			sr.Close();
  		}

        /// <summary>
        /// groupType 1 is point surface, 2 TIN and 3 grid; buttons 0 to 5 are enabled in all three,
        /// while 6 and 7 are toggled. These fixed indices match the grid (+2) and TIN (+3) page
        /// buttons only when m_GeneralSettingPages is 4.
        /// </summary>
        private void TogglePaneButtons(int groupType)
        {
            if (groupType == 1)
            {
                // just the basic read options
                ButtonPanel.EnableButton(0, true);
                ButtonPanel.EnableButton(1, true);
                ButtonPanel.EnableButton(2, true);
                ButtonPanel.EnableButton(3, true);
                ButtonPanel.EnableButton(4, true);
                ButtonPanel.EnableButton(5, true);
                // Point surface needs neither surface page, so both buttons 6 and 7 are disabled.
                ButtonPanel.EnableButton(6, false);
                ButtonPanel.EnableButton(7, false);
                m_previousButton.Enabled = true;

            }
            else if (groupType == 2)
            {
                // Tin basic options

                ButtonPanel.EnableButton(0, true);
                ButtonPanel.EnableButton(1, true);
                ButtonPanel.EnableButton(2, true);
                ButtonPanel.EnableButton(3, true);
                ButtonPanel.EnableButton(4, true);
                ButtonPanel.EnableButton(5, true);
                ButtonPanel.EnableButton(6, false);
                // TIN: button 7 is enabled and button 6 disabled.
                ButtonPanel.EnableButton(7, true);

            }
            else if (groupType == 3)
            {
                // Grid basic options

                ButtonPanel.EnableButton(0, true);
                ButtonPanel.EnableButton(1, true);
                ButtonPanel.EnableButton(2, true);
                ButtonPanel.EnableButton(3, true);
                ButtonPanel.EnableButton(4, true);
                ButtonPanel.EnableButton(5, true);
                ButtonPanel.EnableButton(6, true);
                // Grid: button 6 is enabled and button 7 disabled.
                ButtonPanel.EnableButton(7, false);

            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing is true; base.Dispose runs in
            // both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LaserReaderSettingsEditor));
            this.m_previousButton = new System.Windows.Forms.Button();
            this.m_NextButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_previousButton
            // 
            resources.ApplyResources(this.m_previousButton, "m_previousButton");
            this.m_previousButton.Name = "m_previousButton";
            this.m_previousButton.Visible = false;
            this.m_previousButton.UseVisualStyleBackColor = true;
            this.m_previousButton.Padding = new System.Windows.Forms.Padding(3);
            // 
            // m_NextButton
            // 
            resources.ApplyResources(this.m_NextButton, "m_NextButton");
            this.m_NextButton.Name = "m_NextButton";
            this.m_NextButton.Visible = false;
            this.m_NextButton.UseVisualStyleBackColor = true;
            this.m_NextButton.Padding = new System.Windows.Forms.Padding(3);

            // 
            // LaserReaderSettingsEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_NextButton);
            this.Controls.Add(this.m_previousButton);
            this.Name = "LaserReaderSettingsEditor";
            this.Controls.SetChildIndex(this.m_previousButton, 0);
            this.Controls.SetChildIndex(this.m_buttonCancel, 0);
            this.Controls.SetChildIndex(this.m_buttonSavetoTask, 0);
            this.Controls.SetChildIndex(this.splitContainer1, 0);
            this.Controls.SetChildIndex(this.m_NextButton, 0);            
            this.splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
