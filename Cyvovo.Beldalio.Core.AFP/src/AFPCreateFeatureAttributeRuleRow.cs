/*
 * Grid-row form of an attribute rule: it shows the underlying value's ParamName as ParamId and
 * carries an attribute type and a DevExpress editor for display.
 */
using DevExpress.XtraEditors.Repository;
using Cyvovo.Core.Log;
using Cyvovo.Beldalio;
using Cyvovo.Beldalio.Core.CoreObjectContext;

namespace Cyvovo.Beldalio.Core.AFP
{
	internal class AFPCreateFeatureAttributeRuleRow : AFPCreateFeatureAttributeRule
	{
		public string ParamId
		{
			get
			{
				return base.m_value.ParamName;
			}
			set
			{
				base.m_value.ParamName = value;
			}
		}

		public QuadriAttributeType At;

		public RepositoryItem Editor;

		public AFPCreateFeatureAttributeRuleRow()
		{
		}

		/// <summary>
		/// Copies the settings of an existing rule into this row through Assign.
		/// </summary>
		public AFPCreateFeatureAttributeRuleRow(AFPCreateFeatureAttributeRule rule)
		{
			this.Assign(rule);
		}
	}
}
