/*
 * A dialog edits an AFPCreateFeatFromDifferenceHeightRule in place. The constructor copies the
 * rule's name, description, type ids and stored query into fields. The Load handler fills the
 * input and output feature type lookups and then the attribute lookup for the chosen output type.
 * Each change of output type reloads the attribute lookup. The filter button keeps an accepted
 * query's XML in m_Query, and the OK handler writes every edited value back into the same rule
 * object before closing with OK.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Core.Application;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPCreateFeatForDifferenceHeightRuleForm : System.Windows.Forms.Form
    {
		/// <summary>
		/// Supplies the project's feature types for all three lookups and the model id for new
		/// filter queries.
		/// </summary>
		private QuadriModel m_Model;
		/// <summary>
		/// Holds the rule's stored query, then the XML of each query accepted in the filter dialog;
		/// it reaches the rule only through the OK handler.
		/// </summary>
		private string m_Query = null;
		private AFPCreateFeatFromDifferenceHeightRule m_Rule;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox m_txtRuleDesc;
		private System.Windows.Forms.Label lbRulerDescription;
		private System.Windows.Forms.TextBox m_txtRuleName;
		private System.Windows.Forms.Label lbRulerName;
		private System.Windows.Forms.Label lbAttribute;
		private System.Windows.Forms.Label lbFeatureType;
		private System.Windows.Forms.Label lbInputFeatureType;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button m_FilterButton;
		private System.Windows.Forms.TextBox textDifferenceHeight;
		private System.Windows.Forms.Label lbInputDifferenceHeight;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private LookUpEdit m_cbxInputFeatureType;
		private LookUpEdit m_cbxOutputFeatureType;
		private LookUpEdit m_cbxAttributeType;
		/// <summary>
		/// The three ids start at -1 and are overwritten by the constructor. m_resultFeatureTypeID
		/// keeps the rule's original output type, which the OK handler compares against.
		/// </summary>
		int m_inputFeatureTypeID = -1;
		int m_resultFeatureTypeID = -1;
		int m_resultAttributeTypeID = -1;

		/// <summary>
		/// The rule must not be null, since its members are read here. With showFilter false the
		/// filter button is hidden and disabled.
		/// </summary>
		public AFPCreateFeatForDifferenceHeightRuleForm(QuadriModel model, AFPCreateFeatFromDifferenceHeightRule rule, bool showFilter = true)
		{
			InitializeComponent();

			m_FilterButton.Visible = showFilter;
            m_FilterButton.Enabled = showFilter;

            m_Rule = rule;

			m_Model = model;


			m_txtRuleName.Text = m_Rule.Name;
			m_txtRuleDesc.Text = m_Rule.Description;
			m_inputFeatureTypeID = m_Rule.InputFeatureTypeId;
			m_resultFeatureTypeID = m_Rule.ResultFeatureTypeId;
			m_resultAttributeTypeID = m_Rule.ResultAttributeTypeId;
			m_Query = m_Rule.QueryString;

			// Read-only rules can be viewed, but they cannot be saved.
			btOK.Enabled = !m_Rule.IsReadOnly;

		}

		#region EventsMethodes
		/// <summary>
		/// Texts are set from Resources here, replacing those applied by InitializeComponent.
		/// </summary>
		private void AFPCreateFeatForDifferenceHeightRuleForm_Load(object sender, EventArgs e)
		{

			btOK.Text = Resources.OK;
			btCancel.Text = Resources.Cancel;
			m_FilterButton.Text = Resources.ButtonFilter;

			lbRulerName.Text = Resources.AFPUI_RuleName;
			lbRulerDescription.Text = Resources.AFPUI_RuleDescription;

			lbInputFeatureType.Text = Resources.LabelInputFeatureType;
			lbInputDifferenceHeight.Text = Resources.LabelInputDifferenceHeight;
			lbFeatureType.Text = Resources.AFPUI_FeatureType;
			lbAttribute.Text = Resources.FeatureCheckingOption_AttributeTypeToSearch;

			this.Text = Resources.AFPUI_CreateFeatureByDifferenceHeight;

			// Set look up value
			InitFTLookup();

			// InitFTLookup must run first: LoadAtLookup reads the output lookup's value, which
			// only holds the rule's result type after InitFTLookup has set it.
			LoadAtLookup();

			if (m_Rule != null)
			{
				// Shows up to four decimals in the current culture, e.g. 1.23456 shows as "1.2346"
				// and 2.0 as "2". The OK handler accepts either separator.
				textDifferenceHeight.Text = m_Rule.DifferenceHight.ToString("0.####");
			}
		}

		/// <summary>
		/// Fills both feature type lookups and selects the rule's input and output types. An id
		/// that is not in the list, such as -1 or an abstract type, matches no item.
		/// </summary>
		private void InitFTLookup()
		{
			var items = new List<QuadriFeatureTypeItem>();
			// Abstract types are left out, and the list is sorted by name. Both lookups share this
			// list.
			foreach (var ft in m_Model.Project.FeatureTypes.Values.OrderBy(t => t.Name))
			{
				if (!ft.IsAbstract)
				{
					items.Add(ft);
				}
			}

			// first view
			m_cbxInputFeatureType.Properties.DisplayMember = "Name";
			m_cbxInputFeatureType.Properties.ValueMember = "FeatureTypeId";
			m_cbxInputFeatureType.Properties.DataSource = items;
			m_cbxInputFeatureType.Properties.ShowHeader = false;
			// AllowSort is off, so the list keeps the name order built above.
			m_cbxInputFeatureType.Properties.Columns.Add(new LookUpColumnInfo("Name") { AllowSort = DevExpress.Utils.DefaultBoolean.False, SortOrder = DevExpress.Data.ColumnSortOrder.Ascending });
			m_cbxInputFeatureType.EditValue = m_inputFeatureTypeID;
			// secon view
			m_cbxOutputFeatureType.Properties.DisplayMember = "Name";
			m_cbxOutputFeatureType.Properties.ValueMember = "FeatureTypeId";
			m_cbxOutputFeatureType.Properties.DataSource = items;
			m_cbxOutputFeatureType.Properties.ShowHeader = false;
			m_cbxOutputFeatureType.Properties.Columns.Add(new LookUpColumnInfo("Name") { AllowSort = DevExpress.Utils.DefaultBoolean.False, SortOrder = DevExpress.Data.ColumnSortOrder.Ascending });
			// The attribute lookup depends on this value being an int, which LoadAtLookup casts
			// straight away.
			m_cbxOutputFeatureType.EditValue = m_resultFeatureTypeID;
		}

		/// <summary>
		/// Rebuilds the attribute lookup from the type currently chosen in the output lookup. It is
		/// called once at Load and again from OnOutputFTChanged.
		/// </summary>
		private void LoadAtLookup()
		{

			int featureTypeId = (int)m_cbxOutputFeatureType.EditValue;

			if (m_Model.Project.FeatureTypes.TryGetValue(featureTypeId, out QuadriFeatureTypeItem ft))
			{

				QuadriAttributeTypeSet writableAttributeTypes = ft.AttributeTypes;

				// Every attribute type of the output type is copied, with none filtered out.
				List<QuadriAttributeType> items = new List<QuadriAttributeType>(writableAttributeTypes.Count);

				for (int i = 0; i < writableAttributeTypes.Count; i++)
				{
					var at = writableAttributeTypes[i];
					items.Add(at);
				}

				m_cbxAttributeType.Properties.DisplayMember = "Name";
				m_cbxAttributeType.Properties.ValueMember = "Id";
				m_cbxAttributeType.Properties.DataSource = items;
				m_cbxAttributeType.Properties.ShowHeader = false;

				// The rule's attribute is applied while nothing is selected or the selection does not
				// belong to the output type; it is cleared when it does not belong either. Later
				// changes of output type keep a selection that belongs to the new type.
				if (m_cbxAttributeType.EditValue == null || !items.Any(a => a.Id == (int)m_cbxAttributeType.EditValue))
				{
					// For example, with rule attribute 7, an output type with attributes 3 and 7
					// selects 7, while one with only 3 selects nothing.
					m_cbxAttributeType.EditValue = items.Any(a => a.Id == m_resultAttributeTypeID) ? (object)m_resultAttributeTypeID : null;
				}

				// LoadAtLookup runs on every change of output type, so the column is added only
				// once.
				if (m_cbxAttributeType.Properties.Columns.Count == 0)
				{
					m_cbxAttributeType.Properties.Columns.Add(new LookUpColumnInfo("Name") { AllowSort = DevExpress.Utils.DefaultBoolean.False, SortOrder = DevExpress.Data.ColumnSortOrder.Ascending });
				}

			}
			else
			{
				// An output type not found in the project leaves the attribute lookup with no
				// items.
				m_cbxAttributeType.Properties.DataSource = null;
			}
		}

		/// <summary>
		/// Turning the button off while the modal dialog is open blocks a second click. The finally
		/// block turns it back on even if building the query or the dialog throws.
		/// </summary>
		private void m_FilterButton_Click(object sender, EventArgs e)
		{
			try
			{
				m_FilterButton.Enabled = false;
				List<int> featureTypeIds = new List<int>();

				// The filter is built for the input type selected now.
				featureTypeIds.Add((int)m_cbxInputFeatureType.EditValue);

				QuadriFeatureQuery query = null;

				if (string.IsNullOrEmpty(m_Query))
				{
					// A new query covers the model and only the one selected input type.
					query = new QuadriFeatureQuery(m_Model.ModelId, featureTypeIds);
				}
				else
				{
					query = QuadriFeatureQuery.CreateFromXml(m_Query);
					// Stored XML that yields no query falls back to a new query for the model.
					if (query == null)
					{
						query = new QuadriFeatureQuery(m_Model.ModelId, featureTypeIds);
					}
				}


				// After OK, the same query object passed to the dialog is serialised, so accepted
				// edits are read from it.
				GraphicalQueryForm queryDlg = new GraphicalQueryForm(query, null);
				if (queryDlg.ShowDialog(ApplicationBase.Instance.MainForm) == DialogResult.OK)
				{
					m_Query = query.SaveAsXml();
				}
				else
				{
					// Cancelling the filter dialog keeps the current query, so the earlier accepted
					// or stored query stays in place.
				}
			}
			finally
			{
				m_FilterButton.Enabled = true;
			}

		}

		/// <summary>
		/// The checks run in order: name first, then the write-back, then the height. Only a
		/// successful parse sets the result that closes the dialog.
		/// </summary>
		private void m_OKButton_Click(object sender, EventArgs e)
		{
			try
			{

				// A name of only spaces is not empty and passes this check.
				if (string.IsNullOrEmpty(m_txtRuleName.Text))
				{
					VnMessageBox.Show(Resources.RulerNameEmpty, Resources.ErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				m_Rule.Name = m_txtRuleName.Text;
				m_Rule.Description = m_txtRuleDesc.Text;
				// A null query leaves the rule's stored query unchanged.
				if (m_Query != null)
				{
					m_Rule.QueryString = m_Query;
				}
				// Rule fields above and below are already written when the height fails to parse,
				// though the dialog stays open.
				m_Rule.InputFeatureTypeId = (int)m_cbxInputFeatureType.EditValue;
				m_Rule.ResultFeatureTypeId = (int)m_cbxOutputFeatureType.EditValue;
				// When nothing is selected and the output type is unchanged, the rule keeps its
				// earlier attribute id.
				if (m_cbxAttributeType.EditValue != null)
				{
					m_Rule.ResultAttributeTypeId = (int)m_cbxAttributeType.EditValue;
				}
				else if (m_Rule.ResultFeatureTypeId != m_resultFeatureTypeID)
				{
					// The output type changed and none of its attributes is chosen.
					m_Rule.ResultAttributeTypeId = 0;
				}

				// A comma is turned into a dot so both separators parse under the invariant
				// culture, e.g. "0,25" and "0.25" both give 0.25.
				string newText = textDifferenceHeight.Text.Replace(',', '.');
				// Empty text or "1,234.5", which becomes "1.234.5", throws a FormatException and
				// goes to the catch block.
				m_Rule.DifferenceHight = double.Parse(newText, NumberStyles.Any, CultureInfo.InvariantCulture);


				// Setting DialogResult on a modal form closes it, and ShowDialog returns OK.
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				// Any exception in the try block, including a failed lookup cast, shows the number
				// format message. The focus then moves to the height box.
				var str = ex.Message;
				VnMessageBox.Show(Resources.WrongDoubleFormat, Resources.ErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
				textDifferenceHeight.Focus();

			}
		}

		private void m_CancelButton_Click(object sender, EventArgs e)
		{
			// btCancel also carries DialogResult.Cancel and is the form's CancelButton, so Esc
			// closes the form the same way.
			DialogResult = DialogResult.Cancel;
		}


		/// <summary>
		/// Wired only to the output lookup's EditValueChanged. Changes of input type do not touch
		/// the attribute lookup.
		/// </summary>
		private void OnOutputFTChanged(object sender, EventArgs e)
		{
			LoadAtLookup();
		}
		#endregion
		
		/// <summary>
		/// The components container is released only on an explicit dispose; the base class handles
		/// the rest.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the controls and applies layout from the form's resources. It wires the button
		/// clicks, the output lookup change and Load, and makes btOK the AcceptButton so Enter runs
		/// the OK handler.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AFPCreateFeatForDifferenceHeightRuleForm));
			this.m_txtRuleDesc = new System.Windows.Forms.TextBox();
			this.lbRulerDescription = new System.Windows.Forms.Label();
			this.m_txtRuleName = new System.Windows.Forms.TextBox();
			this.lbRulerName = new System.Windows.Forms.Label();
			this.lbAttribute = new System.Windows.Forms.Label();
			this.lbFeatureType = new System.Windows.Forms.Label();
			this.lbInputFeatureType = new System.Windows.Forms.Label();
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.m_FilterButton = new System.Windows.Forms.Button();
			this.textDifferenceHeight = new System.Windows.Forms.TextBox();
			this.lbInputDifferenceHeight = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_cbxAttributeType = new DevExpress.XtraEditors.LookUpEdit();
			this.m_cbxOutputFeatureType = new DevExpress.XtraEditors.LookUpEdit();
			this.m_cbxInputFeatureType = new DevExpress.XtraEditors.LookUpEdit();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_cbxAttributeType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_cbxOutputFeatureType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_cbxInputFeatureType.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// m_txtRuleDesc
			// 
			resources.ApplyResources(this.m_txtRuleDesc, "m_txtRuleDesc");
			this.m_txtRuleDesc.Name = "m_txtRuleDesc";
			// 
			// lbRulerDescription
			// 
			resources.ApplyResources(this.lbRulerDescription, "lbRulerDescription");
			this.lbRulerDescription.Name = "lbRulerDescription";
			// 
			// m_txtRuleName
			// 
			resources.ApplyResources(this.m_txtRuleName, "m_txtRuleName");
			this.m_txtRuleName.Name = "m_txtRuleName";
			// 
			// lbRulerName
			// 
			resources.ApplyResources(this.lbRulerName, "lbRulerName");
			this.lbRulerName.Name = "lbRulerName";
			// 
			// lbAttribute
			// 
			resources.ApplyResources(this.lbAttribute, "lbAttribute");
			this.lbAttribute.Name = "lbAttribute";
			// 
			// lbFeatureType
			// 
			resources.ApplyResources(this.lbFeatureType, "lbFeatureType");
			this.lbFeatureType.Name = "lbFeatureType";
			// 
			// lbInputFeatureType
			// 
			resources.ApplyResources(this.lbInputFeatureType, "lbInputFeatureType");
			this.lbInputFeatureType.Name = "lbInputFeatureType";
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.m_CancelButton_Click);
			// 
			// btOK
			// 
			this.btOK.BackColor = System.Drawing.SystemColors.HotTrack;
			resources.ApplyResources(this.btOK, "btOK");
			this.btOK.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.btOK.Name = "btOK";
			this.btOK.UseVisualStyleBackColor = false;
			this.btOK.Click += new System.EventHandler(this.m_OKButton_Click);
			// 
			// m_FilterButton
			// 
			resources.ApplyResources(this.m_FilterButton, "m_FilterButton");
			this.m_FilterButton.Name = "m_FilterButton";
			this.m_FilterButton.UseVisualStyleBackColor = true;
			this.m_FilterButton.Click += new System.EventHandler(this.m_FilterButton_Click);
			// 
			// textDifferenceHeight
			// 
			resources.ApplyResources(this.textDifferenceHeight, "textDifferenceHeight");
			this.textDifferenceHeight.Name = "textDifferenceHeight";
			// 
			// lbInputDifferenceHeight
			// 
			resources.ApplyResources(this.lbInputDifferenceHeight, "lbInputDifferenceHeight");
			this.lbInputDifferenceHeight.Name = "lbInputDifferenceHeight";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.m_cbxAttributeType);
			this.panel1.Controls.Add(this.m_cbxOutputFeatureType);
			this.panel1.Controls.Add(this.m_cbxInputFeatureType);
			this.panel1.Controls.Add(this.lbAttribute);
			this.panel1.Controls.Add(this.label7);
			this.panel1.Controls.Add(this.lbFeatureType);
			this.panel1.Controls.Add(this.label6);
			this.panel1.Controls.Add(this.textDifferenceHeight);
			this.panel1.Controls.Add(this.lbRulerName);
			this.panel1.Controls.Add(this.lbInputDifferenceHeight);
			this.panel1.Controls.Add(this.m_txtRuleName);
			this.panel1.Controls.Add(this.lbRulerDescription);
			this.panel1.Controls.Add(this.m_txtRuleDesc);
			this.panel1.Controls.Add(this.lbInputFeatureType);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// m_cbxAttributeType
			// 
			resources.ApplyResources(this.m_cbxAttributeType, "m_cbxAttributeType");
			this.m_cbxAttributeType.Name = "m_cbxAttributeType";
			this.m_cbxAttributeType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_cbxAttributeType.Properties.Buttons"))))});
			// 
			// m_cbxOutputFeatureType
			// 
			resources.ApplyResources(this.m_cbxOutputFeatureType, "m_cbxOutputFeatureType");
			this.m_cbxOutputFeatureType.Name = "m_cbxOutputFeatureType";
			this.m_cbxOutputFeatureType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_cbxOutputFeatureType.Properties.Buttons"))))});
			this.m_cbxOutputFeatureType.EditValueChanged += new System.EventHandler(this.OnOutputFTChanged);
			// 
			// m_cbxInputFeatureType
			// 
			resources.ApplyResources(this.m_cbxInputFeatureType, "m_cbxInputFeatureType");
			this.m_cbxInputFeatureType.Name = "m_cbxInputFeatureType";
			this.m_cbxInputFeatureType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_cbxInputFeatureType.Properties.Buttons"))))});
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// AFPCreateFeatForDifferenceHeightRuleForm
			// 
			this.AcceptButton = this.btOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(243)))), ((int)(((byte)(247)))));
			this.CancelButton = this.btCancel;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.m_FilterButton);
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AFPCreateFeatForDifferenceHeightRuleForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.AFPCreateFeatForDifferenceHeightRuleForm_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_cbxAttributeType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_cbxOutputFeatureType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_cbxInputFeatureType.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
