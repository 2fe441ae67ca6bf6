using DevExpress.XtraEditors.Repository;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// One grid row: the three settable properties are the grid's bound fields, while Ft, At and
    /// Editor are resolved from the ids for lookup, validation and editor choice.
    /// </summary>
    class AFPMapFeatureAttributeRuleRow
    {
        public int FeatureTypeId { get; set; }
        public int AttributeTypeId { get; set; }
        /// <summary>
        /// Forwards to the wrapped ParameteredValue so the column bound to "Value" reads and writes
        /// it.
        /// </summary>
        public object Value
        {
            get
            {
                return m_value.Value;
            }
            set
            {
                m_value.Value = value;
            }
        }

        public string Filter { get; set; }      // Used to filter attribute types

        public QuadriAttributeType At = null;
        public QuadriFeatureTypeItem Ft = null;

        public RepositoryItem Editor = null;

        protected ParameteredValue m_value = new ParameteredValue() {Value = "" };      // This must be a ParameteredValue as RepositoryItem implement a search function that search for this type
    }
}
