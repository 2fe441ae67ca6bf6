/*
 * Lets the user pick a feature, view its rows of position, feature height and reference height
 * with their difference, set a difference limit, and create new features over stretches of rows
 * that pass that limit. Both dictionaries use the same integer keys, which the combo box items
 * carry. Loading fills the combo box and selects the first entry. Selecting a feature fills the
 * list view, typing a limit recolours its rows, and Create walks the rows and hands each closed
 * stretch to the creation rule.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
		public class DefineHeightForCreateFeatureForm : Form
		{
		/// <summary>
		/// Rows per feature key, each a (position, feature height, reference height) triple, shown
		/// as the first three list columns. OnSelChangeFeature skips a null list.
		/// </summary>
		private Dictionary<int,List<Tuple<double,double,double>>> m_dicObjects;
		/// <summary>
		/// Feature data per key: Item1 supplies the name, ID and locational attributes, Item2 the
		/// spatial attribute, and Item3 the set passed to the creation rule.
		/// </summary>
		private Dictionary<int, Tuple<QuadriFeatureItem, QuadriBaseSpatialAttribute, QuadriFeatureSet>> m_listFeatures;
		private CreateFeatureFromHeightDifference m_CreateRule;
		/// <summary>
		/// Starts at zero with the form and changes only through the ref argument of
		/// CreateFeatureFromSegments.
		/// </summary>
		private int m_nFeatureCount;
		private IContainer components;
		private TableLayoutPanel tableLayoutPanel1;
		private ListView listView;
		private ColumnHeader colLocaltion;
		private ColumnHeader colHeight;
		private Panel panel1;
		private Button btCreate;
		private Button btCancel;
		private Panel panel2;
		private Label lbDefineDetalHeight;
		private TextBox textHeight;
		private ComboBox cbFeature;
		private Label lbFeature;
		private ColumnHeader colFeatHeight;
		private ColumnHeader colRefHeight;
		/// <summary>
		/// The arguments are only stored here; controls are filled once Load fires.
		/// </summary>
		public DefineHeightForCreateFeatureForm(Dictionary<int,List<Tuple<double,double,double>>> data, Dictionary<int, Tuple<QuadriFeatureItem, QuadriBaseSpatialAttribute, QuadriFeatureSet>> listFeats,CreateFeatureFromHeightDifference createRule)
		{
			InitializeComponent();
			m_dicObjects = data;
			m_CreateRule = createRule;
			m_listFeatures = listFeats;

		}
		
		
		private void LoadForm(object sender, System.EventArgs e)
		{
			// These captions replace the ones ApplyResources set in InitializeComponent. Of the
			// columns, only colHeight and colLocaltion are retitled here.
			this.Text = Properties.Resources.AFP_DefineHighForCreateFeature;
			btCreate.Text = Properties.Resources.ButtonCreate;
			btCancel.Text = Properties.Resources.ButtonClose;
			lbDefineDetalHeight.Text = Properties.Resources.LabelDefineDetalHeight;
			colHeight.Text = Properties.Resources.ColHeightDifference;
			colLocaltion.Text = Properties.Resources.ColLocalPosition;
			lbFeature.Text = Properties.Resources.AFP_SelectFeature;
			
			if (m_dicObjects != null && m_dicObjects.Count > 0)
			{
				foreach (var data in m_dicObjects)
				{
					// Every key in m_dicObjects must exist in m_listFeatures, or the indexer
					// throws.
					Tuple<QuadriFeatureItem, QuadriBaseSpatialAttribute, QuadriFeatureSet> quadriData = m_listFeatures[data.Key];
					// For a feature with ID 7 the combo text reads Name(ID :7). The item stores
					// the dictionary key, not the feature ID, for later lookups.
					String strFeatID = quadriData.Item1.Name + "(ID :" + quadriData.Item1.FeatureId.ToString() + ")";
					MyComboItem item = new MyComboItem(data.Key, strFeatID);
					cbFeature.Items.Add(item);
				}
				if (cbFeature.Items.Count > 0)
				{
					// Setting the index raises OnSelChangeFeature, which fills the list for the
					// first feature.
					cbFeature.SelectedIndex = 0;
				}
			}
		}
		
		private void OnSelChangeFeature(object sender, System.EventArgs e)
		{
			// Clearing first means a null selection or a null row list leaves the list empty, not
			// showing the previous feature.
			listView.Items.Clear();
			MyComboItem selData = cbFeature.SelectedItem as MyComboItem;
			if (selData == null)
			{
				return;
			}
			List<Tuple<double,double,double>> data = m_dicObjects[(int)selData.ID];
			if(data != null)
			{
				foreach (Tuple<double,double,double> item in data)
				{
					// Each row has four columns in designer order: position, feature height,
					// reference height and difference. The 0.#### format drops trailing zeros, so
					// 1.50000 shows as 1.5.
					ListViewItem lvItem = new ListViewItem(item.Item1.ToString("0.####"));
					lvItem.SubItems.Add(item.Item2.ToString("0.####"));
					lvItem.SubItems.Add(item.Item3.ToString("0.####"));
					// The difference is reference height minus feature height, shown with up to
					// four decimals.
					lvItem.SubItems.Add((item.Item3 - item.Item2).ToString("0.####"));
					listView.Items.Add(lvItem);
				}
			}
		}
		
		private void OnCancel(object sender, System.EventArgs e)
		{
			// Closes the dialog and reports Cancel to the caller.
			Close();
			DialogResult = DialogResult.Cancel;
		}
		
		/// <summary>
		/// btCreate has DialogResult OK, so the click sets the form result to OK before this
		/// handler runs. A modal dialog therefore closes afterwards, including after the early
		/// returns, unless the catch resets the result.
		/// </summary>
		private void CreateFeature(object sender, System.EventArgs e)
		{
			if (m_CreateRule == null)
			{
				return;
			}

			try
			{
				// Non-numeric or empty text throws here, so nothing is created.
				// The error is shown and the dialog stays open.
				double refdifferenceHight = System.Convert.ToDouble(textHeight.Text.ToString());
				MyComboItem selData = cbFeature.SelectedItem as MyComboItem;
				if (selData == null)
				{
					return;
				}
				Tuple<QuadriFeatureItem, QuadriBaseSpatialAttribute, QuadriFeatureSet> quadriData = m_listFeatures[(int)selData.ID];
				List<Tuple< double, double, double>> data = m_dicObjects[(int)selData.ID];
				// index counts rows. nStartRule and nEndRule hold the row indexes of the current
				// run's first and latest flagged rows, with -1 meaning unset. dPointPart and
				// dLocalEnd hold the positions of those rows.
				int index = 0;
				int nStartRule = -1;
				int nEndRule = -1;
				double dPointPart = 0;
				double dLocalEnd = 0;
				bool bCreateFeature = false;
				// A stretch is only created from at least two consecutive rows past the limit.
				// With limit 0.5 and differences 0.2, 0.7, 0.8, 0.9, 0.1, the stretch runs from
				// the position of row 1 to row 3 and is created when row 4 is reached. A lone 0.7
				// between 0.2s creates nothing.
				foreach (Tuple<double, double, double> item in data)
				{
					double currentHeightDifference = item.Item3 - item.Item2;
					// A positive limit flags differences above it. Zero or a negative limit flags
					// differences below it.
					if (refdifferenceHight > 0)
					{
						if (item.Item3 - item.Item2 > refdifferenceHight)
						{
							if (nStartRule == -1)
							{
								dPointPart = item.Item1;
								nStartRule = index;
								// An earlier row within the limit may have left the flag true.
								// Without this reset, that flag would close the new run as soon as
								// its second row arrives.
								bCreateFeature = false;
							}
							else
							{
								dLocalEnd = item.Item1; 
								nEndRule = index;
							}
						}
						else
						{
							// A run with only a start is dropped. Once an end exists, the first
							// row within the limit closes the run.
							if (nEndRule == -1)
							{
								dPointPart = 0;
								nStartRule = -1;
							}
							bCreateFeature = true;
						} 
					}
					else
					{
						if (item.Item3 - item.Item2 < refdifferenceHight)
						{
							if (nStartRule == -1)
							{
								dPointPart = item.Item1;
								nStartRule = index;
								bCreateFeature = false;
							}
							else
							{
								dLocalEnd = item.Item1;
								nEndRule = index;
							}
						}
						else
						{
							if (nEndRule == -1)
							{
								dPointPart = 0;
								nStartRule = -1;
							}
							bCreateFeature = true;
						} 

					}
					// The last row forces creation, so a run still open at the end is kept. A run
					// that starts on the last row has no end and is not created.
					if (data.Count - 1 == index)
					{
						bCreateFeature = true;
					}
					// nEndRule > 0 works as an end test because an end is only recorded after a
					// start on an earlier row, so its index is at least 1.
					if (nStartRule >= 0 && nEndRule > 0) // 규칙 값의 위치가 확인됨
					{
						if (bCreateFeature)
						{
							QuadriBaseSpatialAttribute attribute = quadriData.Item2;
							if (attribute != null)
							{
								// The difference passed is that of the row that closes the run.
								// m_nFeatureCount carries across clicks.
								m_CreateRule.CreateFeatureFromSegments(quadriData.Item3, attribute, quadriData.Item1.LocationalAttributes, dPointPart, dLocalEnd, 0, currentHeightDifference, ref m_nFeatureCount);
							}
							// Clearing the run after creation lets a later stretch in the same
							// rows produce another feature.
							nStartRule = -1;
							nEndRule = -1;
							dPointPart = 0;
							dLocalEnd = 0;
						}
					}
					index++;
				}
			}
			catch(Exception ex)
			{
				string strMsg = ex.Message;
				// None overrides the OK result that btCreate's click set.
				DialogResult = DialogResult.None;
				MessageBox.Show(this, strMsg);
			}
		}
		
		/// <summary>
		/// Runs on every keystroke. Partial text such as "-" or an empty box fails to parse, the
		/// exception is caught, and the rows keep their previous colours.
		/// </summary>
		private void ChangeDiffereceHightValue(object sender, System.EventArgs e)
		{
			try
			{
				// Colours change only when the text changes. Rows reloaded on a feature change
				// start uncoloured.
				double refdifferenceHight = System.Convert.ToDouble(textHeight.Text.ToString());
				
				MyComboItem selData = cbFeature.SelectedItem as MyComboItem;
				if(selData == null)
				{
					return;
				}
				List<Tuple<double,double,double>> data = m_dicObjects[(int)selData.ID];
				int index = 0;
				foreach (Tuple<double,double,double> item in data)
				{
					// Rows are matched to data by position, so listView must hold the rows
					// OnSelChangeFeature built for the same feature.
					ListViewItem lbItem = listView.Items[index];
					// Uses the same test as CreateFeature. With limit -0.3, a row with difference
					// -0.5 turns red and one with -0.1 turns black.
					if (refdifferenceHight > 0)
					{
						if (item.Item3 - item.Item2 > refdifferenceHight)
						{
							// Sub-item colours only show once UseItemStyleForSubItems is false.
							// Nothing sets it back to true, so rows later turned black keep
							// per-column colours.
							lbItem.UseItemStyleForSubItems = false;
							lbItem.SubItems[0].ForeColor = Color.Red;
							lbItem.SubItems[1].ForeColor = Color.Red;
							lbItem.SubItems[2].ForeColor = Color.Red;
							lbItem.SubItems[3].ForeColor = Color.Red;
						}
						else
						{
							lbItem.SubItems[0].ForeColor = Color.Black;
							lbItem.SubItems[1].ForeColor = Color.Black;
							lbItem.SubItems[2].ForeColor = Color.Black;
							lbItem.SubItems[3].ForeColor = Color.Black;
						}
					}
					else
					{
						if (item.Item3 - item.Item2 < refdifferenceHight)
						{
							
							lbItem.UseItemStyleForSubItems = false;
							lbItem.SubItems[0].ForeColor = Color.Red;
							lbItem.SubItems[1].ForeColor = Color.Red;
							lbItem.SubItems[2].ForeColor = Color.Red;
							lbItem.SubItems[3].ForeColor = Color.Red;
						}
						else
						{
							lbItem.SubItems[0].ForeColor = Color.Black;
							lbItem.SubItems[1].ForeColor = Color.Black;
							lbItem.SubItems[2].ForeColor = Color.Black;
							lbItem.SubItems[3].ForeColor = Color.Black;
						}
					} 
					index++;
				}
			}
			catch(Exception ex)
			{
				
				string strMsg = ex.Message;
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefineHeightForCreateFeatureForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.listView = new System.Windows.Forms.ListView();
            this.colLocaltion = new System.Windows.Forms.ColumnHeader();
            this.colFeatHeight = new System.Windows.Forms.ColumnHeader();
            this.colRefHeight = new System.Windows.Forms.ColumnHeader();
            this.colHeight = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btCancel = new System.Windows.Forms.Button();
            this.btCreate = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cbFeature = new System.Windows.Forms.ComboBox();
            this.lbFeature = new System.Windows.Forms.Label();
            this.textHeight = new System.Windows.Forms.TextBox();
            this.lbDefineDetalHeight = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.listView, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLocaltion,
            this.colFeatHeight,
            this.colRefHeight,
            this.colHeight});
            resources.ApplyResources(this.listView, "listView");
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.HideSelection = false;
            this.listView.Name = "listView";
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // colLocaltion
            // 
            resources.ApplyResources(this.colLocaltion, "colLocaltion");
            // 
            // colFeatHeight
            // 
            resources.ApplyResources(this.colFeatHeight, "colFeatHeight");
            // 
            // colRefHeight
            // 
            resources.ApplyResources(this.colRefHeight, "colRefHeight");
            // 
            // colHeight
            // 
            resources.ApplyResources(this.colHeight, "colHeight");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btCancel);
            this.panel1.Controls.Add(this.btCreate);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // btCreate
            // 
            this.btCreate.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btCreate, "btCreate");
            this.btCreate.Name = "btCreate";
            this.btCreate.UseVisualStyleBackColor = true;
            this.btCreate.Click += new System.EventHandler(this.CreateFeature);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.cbFeature);
            this.panel2.Controls.Add(this.lbFeature);
            this.panel2.Controls.Add(this.textHeight);
            this.panel2.Controls.Add(this.lbDefineDetalHeight);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // cbFeature
            // 
            this.cbFeature.FormattingEnabled = true;
            resources.ApplyResources(this.cbFeature, "cbFeature");
            this.cbFeature.Name = "cbFeature";
            this.cbFeature.SelectedIndexChanged += new System.EventHandler(this.OnSelChangeFeature);
            // 
            // lbFeature
            // 
            resources.ApplyResources(this.lbFeature, "lbFeature");
            this.lbFeature.Name = "lbFeature";
            // 
            // textHeight
            // 
            resources.ApplyResources(this.textHeight, "textHeight");
            this.textHeight.Name = "textHeight";
            this.textHeight.TextChanged += new System.EventHandler(this.ChangeDiffereceHightValue);
            // 
            // lbDefineDetalHeight
            // 
            resources.ApplyResources(this.lbDefineDetalHeight, "lbDefineDetalHeight");
            this.lbDefineDetalHeight.Name = "lbDefineDetalHeight";
            // 
            // DefineHeightForCreateFeatureForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DefineHeightForCreateFeatureForm";
            this.Load += new System.EventHandler(this.LoadForm);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
