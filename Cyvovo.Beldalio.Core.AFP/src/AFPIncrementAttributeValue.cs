/*
 * Attribute value that advances by a fixed step each time it is written, so successive features
 * get successive numbers. The starting number is parsed from the constructor text or from XML.
 * SetValue clamps the current number to the attribute type's range, writes it, and then adds the
 * step. Save writes an IncValue element that carries the step as an attribute.
 */
using System;
using System.Globalization;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPIncrementAttributeValue : AFPAttributeValue
    {
        public new const String XmlTag = "IncValue";

        protected Int32 m_step = 1;
        public Int32 Step
        {
            get { return m_step; }
            set { m_step = value; }
        }

        public AFPIncrementAttributeValue()
        { }

        public AFPIncrementAttributeValue(String value, Int32 step)
        {
            m_savedValue = value;
            m_step = step;

            Int32 val;
            // This parse uses the current culture. Text that does not parse leaves the base value
            // null but keeps the raw text.
            if (Int32.TryParse(value, out val))
            {
                m_baseValue = val;
            }
        }

        public override void SetValue(QuadriBaseAttribute attr)
        {
            // For example, with start 0 and step 5 on an unbounded type, the first call writes 0,
            // the next writes 5, then 10.
            Int32 curVal = (Int32)m_baseValue;

            QuadriAttributeType at = attr.AttributeType;
            Int32? maxVal = at.GetIntMaxValue();
            // Clamps to the type's range. With max 10, current 12 and step 1, 10 is written and 11
            // is kept, so every later feature also gets 10.
            if (maxVal != null && curVal > maxVal)
            {
                curVal = maxVal.Value;
            }
            else
            {
                Int32? minVal = at.GetIntMinValue();
                // The minimum is checked only when the maximum did not already apply.
                if (minVal != null && curVal < minVal)
                {
                    curVal = minVal.Value;
                }
            }

            attr.SetValue(curVal);
            m_baseValue = curVal + m_step;
        }

        public override void Save(XmlElement container, CultureInfo info)
        {
            XmlElement attringEl = container.OwnerDocument.CreateElement(XmlTag);
            container.AppendChild(attringEl);
            // The step attribute is always written, even when there is no value text.
            attringEl.SetAttribute("step", m_step.ToString(info));

            String val = ValueToString(info);
            if (val != null)
            {
                attringEl.InnerText = val;
            }
        }
        public override void Load(XmlElement v, CultureInfo info)
        {
            m_savedValue = v.InnerText;
            Int32 val;
            // A failed parse keeps whatever base value was there before.
            if (Int32.TryParse(v.InnerText, NumberStyles.Integer, info, out val))
            {
                m_baseValue = val;
            }
            String step = v.GetAttribute("step");
            // A missing or blank step attribute falls back to 1.
            if(String.IsNullOrWhiteSpace(step))
            {
                m_step = 1;
                return;
            }
            m_step = Convert.ToInt32(step, info);
        }
    }
}
