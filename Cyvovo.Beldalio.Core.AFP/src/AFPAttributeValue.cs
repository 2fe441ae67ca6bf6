/*
 * Holds one attribute value in two forms: the raw text read from XML and a typed base value. Load
 * stores only the text. SetRealValue later turns that text into a typed value, using the attribute
 * type and the producer's culture, unless a value from a base feature is supplied. SetValue writes
 * the typed value to an attribute. Save writes it back as text, falling back to the raw text when
 * no typed value exists.
 */
using System;
using System.Globalization;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPAttributeValue
    {
        public const String XmlTag = "Value";
        protected Object m_baseValue; //Original value
        protected String m_savedValue; //Original value constructed from input xml

        public virtual Object BaseValue
        {
            get { return m_baseValue; }
            set { m_baseValue = value; }
        }

        public virtual void SetValue(QuadriBaseAttribute attr)
        {
            attr.SetValue(m_baseValue);
        }

        public AFPAttributeValue()
        { }

        /// <summary>
        /// Both fields receive the same string. Because the base value is then non-null,
        /// SetRealValue keeps this string and does not parse it to the attribute's type.
        /// </summary>
        public AFPAttributeValue(String value)
        {
            m_savedValue = value;
            BaseValue = value;
        }

        /// <summary>
        /// The typed value takes priority and is formatted with the given culture. Empty raw text
        /// counts as no value, and Save then writes no element.
        /// </summary>
        protected String ValueToString(CultureInfo info)
        {
            if (m_baseValue != null)
            {
                return Convert.ToString(m_baseValue, info);
            }
            else if (!String.IsNullOrEmpty(m_savedValue))
            {
                return m_savedValue;
            }
            else
            {
                return null;
            }
        }
        public virtual void Save(XmlElement container, CultureInfo info)
        {
            String strValue = ValueToString(info);
            if (strValue != null)
            {
                XmlElement attringEl = container.OwnerDocument.CreateElement(XmlTag);
                container.AppendChild(attringEl);
                attringEl.InnerText = strValue;
            }
        }
        public virtual void Load(XmlElement v, CultureInfo info)
        {
            // m_baseValue is left as it was, so a typed value set earlier still wins over the
            // newly loaded text in both Save and SetRealValue.
            m_savedValue = v.InnerText;
        }

        //Set the value from valFromBaseFeature if not null, otherwise try to parse m_savedValue and return the new value.
        public Object SetRealValue(QuadriAttributeType attrType, Object valFromBaseFeature)
        {
            // A value from the base feature replaces any earlier value, including one already
            // parsed from the text.
            if (valFromBaseFeature != null)
                m_baseValue = valFromBaseFeature;

            // Parsing runs only while no typed value exists, so after the first successful parse
            // later calls return the same object unchanged.
            if (m_baseValue == null && !String.IsNullOrEmpty(m_savedValue))
            {
                CultureInfo info = AutomaticFeatureProducer.Instance.Culture;
                if (attrType.IsEnumAttribute)
                {
                    foreach (QuadriEnumValue val in attrType.LegalValues)
                    {
                        // String.Compare here is case-sensitive, so an enum value whose text
                        // differs only in case does not match, and no match leaves the typed value
                        // null.
                        if (String.Compare(Convert.ToString(val, info), m_savedValue) == 0)
                        {
                            m_baseValue = val;
                            break;
                        }
                    }
                }
                else
                {
                    // Value types not listed below leave the typed value null. The Convert calls
                    // throw FormatException on text such as "abc" for int_type.
                    switch (attrType.ValueType)
                    {
                        case QuadriAttributeValueType.double_type:
                            m_baseValue = Convert.ToDouble(m_savedValue, info);
                            break;
                        case QuadriAttributeValueType.int_type:
                            m_baseValue = Convert.ToInt32(m_savedValue, info);
                            break;
                        case QuadriAttributeValueType.localtext_type:
                        case QuadriAttributeValueType.utf8_type:
                            m_baseValue = Convert.ToString(m_savedValue, info);
                            break;
                        case QuadriAttributeValueType.system_date_type:
                        case QuadriAttributeValueType.user_date1_type:
                        case QuadriAttributeValueType.user_date2_type:
                            m_baseValue = Convert.ToDateTime(m_savedValue, info);
                            break;
                    }
                }
            }

            return m_baseValue;
        }
    }
}
