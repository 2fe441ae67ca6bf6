/*
 * Lets the user choose one surface kind (grid, TIN or point cloud) and a set of numeric LAS
 * categories, and writes both choices into the shared BasicOptions object that the Options
 * property exposes. The constructor fills a checked list with 32 labelled categories and checks
 * them all. If the options ask for a custom filter, it then rebuilds the list with only the
 * categories the importer reports for the option's files and re-checks the saved ids. The radio
 * handlers copy the surface choice into the options and raise the matching event. The category
 * choice is parsed back from the row labels when the list loses focus or when the save method is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.IO;

namespace Cyvovo.Beldalio.ImportExport
{
    public partial class BasicControl : UserControl
    {
        /// <summary>
        /// Shared with the caller, not copied, and every handler writes into it. The constructor
        /// dereferences it through UpdateLasCategories, so it must not be null.
        /// </summary>
        BasicOptions m_options;

        /// <summary>
        /// Maps each category id 0..31 to a CheckBox whose Text holds the translated label. These
        /// boxes are not added to any control collection here; their labels are reused each time
        /// the list is rebuilt.
        /// </summary>
        Dictionary<int, CheckBox> m_possibleCategories = new Dictionary<int, CheckBox>();
        /// <summary>
        /// Maps a category id to its row in the filtered list, because once only the files'
        /// categories are shown an id no longer equals its row. For example, finding ids 3 and 7
        /// gives {3: 0, 7: 1}.
        /// </summary>
        Dictionary<int, int> m_LasInputIDAndIndex = new Dictionary<int, int>();

        /// <summary>
        /// Each event is raised from its radio handler only when that button becomes checked, after
        /// the options flags have been updated.
        /// </summary>
        public event EventHandler SelectedTINChanged;
        public event EventHandler SelectedGridChanged;
        public event EventHandler SelectedPointSurfaceChanged;

        public BasicControl (BasicOptions options)
        {
            // The full 32-row list is built and fully checked first. UpdateLasCategories replaces
            // it only when the options request a custom filter, so without that flag every
            // category starts checked.
            InitializeComponent();

            // Fill the number of the laser - has to be done here so they will be translated
            PopulateTheLasInput();
            SetAllTheLasInputToBeChecked();

            m_options = options;
            UpdateLasCategories();
        }

        /// <summary>Updates the las categories that we have read from the options.</summary>
        void UpdateLasCategories ( )
        {
            // Set the value
            m_UseLasCategoriesFilter_CheckBox.Checked = m_options.IsCustomLasFormat;
            // Setting Checked from code does not raise the Click handler, so only the list's
            // visibility is set here, not that of the three select buttons.
            if (m_UseLasCategoriesFilter_CheckBox.Checked == true)
            {
                // Show controls
                m_checkedListBoxLasInput.Visible = m_UseLasCategoriesFilter_CheckBox.Checked;
                // The rebuilt rows start unchecked, and only saved ids that the files contain are
                // re-checked. For example, files with categories 2 and 6 and saved ids {2, 9}
                // leave row 0 checked, row 1 unchecked and 9 not shown.
                PopulateTheLasInputWithOnlyValidData();
                foreach (var id in m_options.SelectedLasFormat)
                {
                    // We only check the categories if the file contains them
                    if (m_LasInputIDAndIndex.ContainsKey(id))
                    {
                        m_checkedListBoxLasInput.SetItemChecked(m_LasInputIDAndIndex[id], true);
                    }
                }
            }
        }

        /// <summary>
        /// Checks every row currently in the list. It runs right after the 32 rows are added, so
        /// all categories end up checked.
        /// </summary>
        void SetAllTheLasInputToBeChecked()
        {
            for (int i = 0; i < m_checkedListBoxLasInput.Items.Count; i++)
            {
                m_checkedListBoxLasInput.SetItemChecked(i, true);
            }
        }

        /// <summary>If it is a type of Laser we want to allow the "Selected Laser values" to be visible.
        /// isLaser is true if the type is Laser</summary>
        public void SetLasInitalization(bool isLas)
        {
            // Changes only whether the list is enabled; its visibility stays under the filter
            // checkbox.
            m_checkedListBoxLasInput.Enabled = isLas;
        }

        /// <summary>
        /// Must run once per instance, because Dictionary.Add throws on a second call when keys
        /// 0..31 already exist.
        /// </summary>
        void PopulateTheLasInput()
        {
            for (int i = 0; i < 32; ++i)
            {
                m_possibleCategories.Add(i, new CheckBox());
            }
            // Each label starts with "(id)" plus padding, so one- and two-digit ids line up.
            // SetTheCheckedPartOfListBoxLasInputToOptions parses that prefix back into the id, so
            // it must stay the first parenthesised text.
            m_possibleCategories[0].Text = "(0)  " + Properties.Resources.PossibleLasCategories0;
            m_possibleCategories[1].Text = "(1)  " + Properties.Resources.PossibleLasCategories1;
            m_possibleCategories[2].Text = "(2)  " + Properties.Resources.PossibleLasCategories2;
            m_possibleCategories[3].Text = "(3)  " + Properties.Resources.PossibleLasCategories3;
            m_possibleCategories[4].Text = "(4)  " + Properties.Resources.PossibleLasCategories4;
            m_possibleCategories[5].Text = "(5)  " + Properties.Resources.PossibleLasCategories5;
            m_possibleCategories[6].Text = "(6)  " + Properties.Resources.PossibleLasCategories6;
            m_possibleCategories[7].Text = "(7)  " + Properties.Resources.PossibleLasCategories7;
            m_possibleCategories[8].Text = "(8)  " + Properties.Resources.PossibleLasCategories8;
            m_possibleCategories[9].Text = "(9)  " + Properties.Resources.PossibleLasCategories9;
            m_possibleCategories[10].Text = "(10) " + Properties.Resources.PossibleLasCategories10;
            m_possibleCategories[11].Text = "(11) " + Properties.Resources.PossibleLasCategories11;
            m_possibleCategories[12].Text = "(12) " + Properties.Resources.PossibleLasCategories12;
            m_possibleCategories[13].Text = "(13) " + Properties.Resources.PossibleLasCategories13;
            m_possibleCategories[14].Text = "(14) " + Properties.Resources.PossibleLasCategories14;
            m_possibleCategories[15].Text = "(15) " + Properties.Resources.PossibleLasCategories15;
            m_possibleCategories[16].Text = "(16) " + Properties.Resources.PossibleLasCategories16;
            m_possibleCategories[17].Text = "(17) " + Properties.Resources.PossibleLasCategories17;
            m_possibleCategories[18].Text = "(18) " + Properties.Resources.PossibleLasCategories18;
            m_possibleCategories[19].Text = "(19) " + Properties.Resources.PossibleLasCategories19;
            m_possibleCategories[20].Text = "(20) " + Properties.Resources.PossibleLasCategories20;
            m_possibleCategories[21].Text = "(21) " + Properties.Resources.PossibleLasCategories21;
            m_possibleCategories[22].Text = "(22) " + Properties.Resources.PossibleLasCategories22;
            m_possibleCategories[23].Text = "(23) " + Properties.Resources.PossibleLasCategories23;
            m_possibleCategories[24].Text = "(24) " + Properties.Resources.PossibleLasCategories24;
            m_possibleCategories[25].Text = "(25) " + Properties.Resources.PossibleLasCategories25;
            m_possibleCategories[26].Text = "(26) " + Properties.Resources.PossibleLasCategories26;
            m_possibleCategories[27].Text = "(27) " + Properties.Resources.PossibleLasCategories27;
            m_possibleCategories[28].Text = "(28) " + Properties.Resources.PossibleLasCategories28;
            m_possibleCategories[29].Text = "(29) " + Properties.Resources.PossibleLasCategories29;
            m_possibleCategories[30].Text = "(30) " + Properties.Resources.PossibleLasCategories30;
            m_possibleCategories[31].Text = "(31) " + Properties.Resources.PossibleLasCategories31;
            // Rows are added in key order, so at this point the row index equals the category id.
            for (int i = 0; i < m_possibleCategories.Count; ++i)
            {
                m_checkedListBoxLasInput.Items.Add(m_possibleCategories[i].Text);
            }
        }

        public void InitializeSettings()
        {
            // Setting Checked raises CheckedChanged only if the state actually changes. If grid is
            // already checked, no handler runs and the options are left as they are.
            m_CreateGridSurfacesButton.Checked = true;
        }

        public void SetTypeFromOption ( )
        {
            // When several flags are set, grid wins over TIN, and TIN over point cloud. Each
            // assignment that checks a button runs its CheckedChanged handler, which rewrites all
            // three flags and raises that button's event.
            if (m_options.IsGridSurface == true)
            {
                m_CreateGridSurfacesButton.Checked = true;
                m_CreateTINSurfacesButton.Checked = false;
                m_CreatePointCloudSurfacesButton.Checked = false;
            }
            else if (m_options.IsTinSurface == true)
            {
                m_CreateGridSurfacesButton.Checked = false;
                m_CreateTINSurfacesButton.Checked = true;
                m_CreatePointCloudSurfacesButton.Checked = false;
            }
            else if (m_options.IsPointSurface == true)
            {
                m_CreateGridSurfacesButton.Checked = false;
                m_CreateTINSurfacesButton.Checked = false;
                m_CreatePointCloudSurfacesButton.Checked = true;
            }
            else
            {
                // With no flag set, grid is chosen and its flag is written here, because if grid
                // was already checked no handler runs to write it.
                m_CreateGridSurfacesButton.Checked = true;
                m_options.IsGridSurface = true;
            }
        }

        public void UpdateToOptions()
        {
            // No need for function atm, checkboxes update directly
        }

        public BasicOptions Options
        {
            get { return m_options; }
        }

        /// <summary>
        /// Changes Enabled, not Visible, of the three surface radio buttons.
        /// </summary>
        void ShowCheckBoxes ( bool enabled )
        {
            m_CreateGridSurfacesButton.Enabled = enabled;
            m_CreateTINSurfacesButton.Enabled = enabled;
            m_CreatePointCloudSurfacesButton.Enabled = enabled;
        }

        private void m_CreateGridSurfacesButton_CheckedChanged(object sender, EventArgs e)
        {
            // Only the button that became checked does any work. The unchecking assignments
            // re-enter the other handlers, which return at once because their buttons are now
            // unchecked.
            if (m_CreateGridSurfacesButton.Checked == true)
            {
                m_CreateTINSurfacesButton.Checked = false;
                m_CreatePointCloudSurfacesButton.Checked = false;
                SetButtonSelection();
                SelectedGridChanged(sender, e);
            }
        }

        private void m_CreateTINSurfacesButton_CheckedChanged(object sender, EventArgs e)
        {
            if (m_CreateTINSurfacesButton.Checked == true)
            {
                m_CreateGridSurfacesButton.Checked = false;
                m_CreatePointCloudSurfacesButton.Checked = false;
                SetButtonSelection();
                SelectedTINChanged(sender, e);
            }
        }

        private void m_CreatePointCloudSurfacesButton_CheckedChanged(object sender, EventArgs e)
        {
            if (m_CreatePointCloudSurfacesButton.Checked == true)
            {
                m_CreateGridSurfacesButton.Checked = false;
                m_CreateTINSurfacesButton.Checked = false;
                SetButtonSelection();
                SelectedPointSurfaceChanged(sender, e);
            }
        }

        void SetButtonSelection ( )
        {
            // Runs after the other two buttons have been unchecked, so exactly one of the three
            // flags ends up true.
            m_options.IsGridSurface = m_CreateGridSurfacesButton.Checked;
            m_options.IsPointSurface = m_CreatePointCloudSurfacesButton.Checked;
            m_options.IsTinSurface = m_CreateTINSurfacesButton.Checked;
        }

        public void SetTheCheckedPartOfListBoxLasInputToOptions ( )
        {
            // Replaces SelectedLasFormat with the checked rows' ids; when the options are null,
            // nothing is saved.
            if (m_options != null)
            {
                List<int> selectedLasFormat = new List<int>();
                foreach (object itemChecked in m_checkedListBoxLasInput.CheckedItems)
                {
                    string stringChecked = m_checkedListBoxLasInput.GetItemText(itemChecked);
                    // Takes the digits between the first "(" and the next ")". For "(12) label",
                    // first is 1 and last is 3, so Substring(1, 2) gives "12". A row whose prefix
                    // does not parse is skipped.
                    int first = stringChecked.IndexOf("(") + 1;
                    int last = stringChecked.IndexOf(")", first);

                    int id = -1;
                    if (int.TryParse(stringChecked.Substring(first, last - first), out id))
                    {
                        selectedLasFormat.Add(id);
                    }
                }
                m_options.SelectedLasFormat = selectedLasFormat;
            }
        }

        private void m_checkedListBoxLasInput_Leave(object sender, EventArgs e)
        {
            // The options needs to be set if user suddenly goes away
            SetTheCheckedPartOfListBoxLasInputToOptions();
        }

        private void m_UseLasCategoriesFilter_CheckBox_Click(object sender, EventArgs e)
        {
            // The three select buttons and the list follow the checkbox, and the flag is stored in
            // the options at once.
            m_SelectAllButton.Visible = m_UseLasCategoriesFilter_CheckBox.Checked;
            m_UnselectAllButton.Visible = m_UseLasCategoriesFilter_CheckBox.Checked;
            m_InverseAllButton.Visible = m_UseLasCategoriesFilter_CheckBox.Checked;
            m_checkedListBoxLasInput.Visible = m_UseLasCategoriesFilter_CheckBox.Checked;
            m_options.IsCustomLasFormat = m_UseLasCategoriesFilter_CheckBox.Checked;
            if (m_UseLasCategoriesFilter_CheckBox.Checked == true)
            {
                // Turning the filter on rebuilds the list with unchecked rows. SelectedLasFormat
                // is not rewritten until the list loses focus or the save method is called.
                PopulateTheLasInputWithOnlyValidData();
            }
        }

        void PopulateTheLasInputWithOnlyValidData()
        {
            // Clear the list of the LasInput and populate it with only what is valid based in the current las input file
            m_checkedListBoxLasInput.Items.Clear();
            m_LasInputIDAndIndex.Clear();

            // One list is passed to the importer for every file. Any id 0..31 it holds afterwards
            // produces exactly one row, however often it appears; with no files the list ends
            // empty.
            List<int> possibleCategories = new List<int>();

            LaserDataImporterWrapper laserImporter = new LaserDataImporterWrapper();

            for (int j = 0; j < Options.FileNames.Count; j++)
            {
                string FileName = Options.FileNames[j];

                // Get the ID of the possible categories
                laserImporter.GetPossibleLasCategories(FileName, possibleCategories);
            }

            // In order to continue to save the categories based on the current las file, but showing only what can be found based on the file, there is a ID shown and another index for setting the checkmark
            int i = 0;
            // Matching categories get consecutive row indices as they are met, which builds the
            // id-to-row map that UpdateLasCategories uses.
            foreach (KeyValuePair<int, CheckBox> possibleCategory in m_possibleCategories)
            {
                if (possibleCategories.Contains(possibleCategory.Key))
                {
                    m_checkedListBoxLasInput.Items.Add(possibleCategory.Value.Text);
                    m_LasInputIDAndIndex.Add(possibleCategory.Key, i);
                    ++i;
                }
            }
        }

        /// <summary>
        /// The select, unselect and inverse buttons act only on the rows now shown, which after
        /// filtering may be fewer than 32.
        /// </summary>
        private void m_SelectAllButton_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_checkedListBoxLasInput.Items.Count; i++)
            {
                m_checkedListBoxLasInput.SetItemChecked(i, true);
            }
        }

        private void m_UnselectAllButton_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_checkedListBoxLasInput.Items.Count; i++)
            {
                m_checkedListBoxLasInput.SetItemChecked(i, false);
            }
        }

        private void m_InverseAllButton_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_checkedListBoxLasInput.Items.Count; i++)
            {
                // Toggles each row on its own, so checked rows become unchecked and unchecked rows
                // become checked.
                m_checkedListBoxLasInput.SetItemChecked(i, !m_checkedListBoxLasInput.GetItemChecked(i));
            }
        }

    }
}
