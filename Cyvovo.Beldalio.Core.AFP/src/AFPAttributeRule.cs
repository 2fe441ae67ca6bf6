/*
 * Describes one rule that assigns a value to an attribute type identified by number, and persists
 * it as an ARule XML element. IsValid and CanCreateAttribute check the rule before Apply writes
 * the held value into an attribute. Load rebuilds the id and value, choosing the value class from
 * the child element's name.
 */
using System;
using System.Globalization;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
	public class AFPAttributeRule
	{
		public const string XmlTag = "ARule";

		/// <summary>
		/// Zero means no attribute type; Load falls back to it whenever the id is missing or
		/// unparsable.
		/// </summary>
		int m_aTypeId = 0;
		public int AttributeTypeId
		{
			get
			{
				return m_aTypeId;
			}
			set
			{
				m_aTypeId = value;
			}
		}

		AFPAttributeValue m_value = new AFPAttributeValue();
		public AFPAttributeValue AttributeValue
		{
			get
			{
				return m_value;
			}
			set
			{
				m_value = value;
			}
		}

		public Type GetValueType(QuadriAttributeTypeSet attrTypes)
		{
			return null;
		}

		public void Apply(QuadriBaseAttribute attr)
		{
			m_value.SetValue(attr);
		}

		/// <summary>
		/// Enum attributes qualify whatever their value type; otherwise only the listed integer,
		/// floating, decimal and string value types do, and any other value type returns false.
		/// </summary>
		public static bool IsSupportedAttrType(QuadriAttributeType aType)
		{
			if (aType.IsEnumAttribute) return true;

			switch (aType.ValueType)
			{
				case QuadriAttributeValueType.Int16:
				case QuadriAttributeValueType.Int32:
				case QuadriAttributeValueType.Int64:
				case QuadriAttributeValueType.Single:
				case QuadriAttributeValueType.Double:
				case QuadriAttributeValueType.Decimal:
				case QuadriAttributeValueType.String:
					return true;
			}

			return false;
		}

		/// <summary>
		/// A rule is valid only if its attribute type exists and a real value can be produced. The
		/// existing attribute's value, when present, is passed as the source.
		/// </summary>
		public virtual bool IsValid(QuadriAttributeTypeSet atSet, QuadriAttributeSet attrSet)
		{
			QuadriAttributeType aType = atSet.Find(m_aTypeId);
			if (aType == null)
			{
				return false;
			}

			QuadriBaseAttribute attr = null;
			// Stays null when no attribute set is given or the set lacks this type, so
			// SetRealValue then receives no source value.
			object src = null;

			if (attrSet != null && attrSet.TryGetAttribute(m_aTypeId, out attr))
			{
				src = attr.GetValue();
			}

			return m_value.SetRealValue(aType, src) != null;
		}

		public virtual bool CanCreateAttribute()
		{
			return m_value.BaseValue != null;
		}

		public void Save(XmlElement container, CultureInfo info)
		{
			XmlElement rule = container.OwnerDocument.CreateElement(XmlTag);
			container.AppendChild(rule);

			rule.SetAttribute("attrTypeId", m_aTypeId.ToString(info));
			m_value.Save(rule, info);
		}

		public void Load(XmlElement arule, CultureInfo info)
		{
			m_aTypeId = 0;
			string value = arule.GetAttribute("attrTypeId");
			if (string.IsNullOrWhiteSpace(value))
			{
				return;
			}

			if (!int.TryParse(value, NumberStyles.Any, info, out m_aTypeId))
			{
				m_aTypeId = 0;
				return;
			}

			// Only the first Value or IncValue child is read, because each case returns; an
			// IncValue child first replaces m_value with an increment value.
			foreach (XmlNode node in arule.ChildNodes)
			{
				switch (node.LocalName)
				{
					case "Value":
						m_value.Load((XmlElement)node, info);
						return;

					case "IncValue":
						m_value = new AFPIncrementAttributeValue();
						m_value.Load((XmlElement)node, info);
						return;
				}
			}
		}
	}
}
