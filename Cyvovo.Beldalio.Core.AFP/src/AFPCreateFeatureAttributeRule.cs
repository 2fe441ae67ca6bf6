/*
 * Data holder for an attribute rule used when creating features: an attribute type id, a value
 * kept in a ParameteredValue, an increment flag and a step.
 */
using System;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPCreateFeatureAttributeRule
    {
        public Int32 TypeId { get; set; }

        public String Value
        {
            get
            {
                // The text comes from the wrapped ParameteredValue, which starts as an empty
                // string.
                return Convert.ToString(m_value.Value);
            }
            set
            {
                m_value.Value = value;
            }
        }

        public Boolean IsInc { get; set; }
        public Int32 Step { get; set; }

        protected ParameteredValue m_value = new ParameteredValue { Value = "" };
        public ParameteredValue ParamValue { get { return m_value; } }

        public void Assign(AFPCreateFeatureAttributeRule o)
        {
            TypeId = o.TypeId;
            // Assign copies the parameter name and value into this object's own ParameteredValue,
            // so the two rules do not share that instance.
            m_value.ParamName = o.ParamValue.ParamName;
            Value = o.Value;
            IsInc = o.IsInc;
            Step = o.Step;
        }
    }
}
