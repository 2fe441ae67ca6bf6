/*
 * Builds a numbering prefix from attribute values of an ancestor feature, concatenating a
 * delimiter and a value for each configured entry. GetPrefix caches the prefix per ancestor and
 * signals a numbering restart whenever the ancestor changes. XML persistence writes one Attr child
 * per entry, and loading also accepts an element without a type attribute that holds a single
 * attribute id.
 */
using Beldalio.Core.LinearReferenceSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Tuple = System.Tuple<int, int, string>;

namespace Cyvovo.Beldalio.Core.AFP
{
	public class PrefixFromMultipleAncestorAttribute : PrefixFromAncestorBase
	{
		public IReadOnlyList<Tuple> Attributes
		{
			get
			{
				return m_attributes;
			}
		}

		public void ClearAttributes()
		{
			m_attributes.Clear();
		}

		public void AddAttribute(int fTypeId, int aTypeId, string separator)
		{
			m_attributes.Add(new Tuple(fTypeId, aTypeId, separator));
		}

		/// <summary>
		/// For features whose ancestors are 7, 7 and 9, the first call builds the prefix and
		/// restarts, the second reuses it without restart, the third rebuilds and restarts.
		/// </summary>
		public override string GetPrefix(QuadriFeatureItem feature, out bool shouldRestartNumber)
		{
			if (m_attributes.Count == 0)
			{
				shouldRestartNumber = false;
				return string.Empty;
			}

			string prefix = string.Empty;
			QuadriFeatureItem feat = GetAncestor(feature);
			if (feat != null)
			{
				shouldRestartNumber = m_prevFeatureId != feat.FeatureId;
				if (shouldRestartNumber)
				{
					m_prevFeatureId = feat.FeatureId;

					StringBuilder sb = new StringBuilder();
					QuadriAttributeSet attrs = feat.Attributes;
					foreach (Tuple attribute in m_attributes)
					{
						// The delimiter is appended even when the attribute is missing or null;
						// entries '-' with value A and '/' with value 12 give '-A/12'.
						sb.Append(attribute.Item3);
						if (attrs.TryGetAttribute(attribute.Item2, out QuadriBaseAttribute attr))
						{
							object sv = attr.GetValue();
							if (sv != null)
							{
								sb.Append(sv);
							}
						}
					}
					m_prevPrefix = sb.ToString();
				}
				prefix = m_prevPrefix;
			}
			else
			{
				// No ancestor gives an empty prefix, restarting only when the previous feature had
				// an ancestor.
				shouldRestartNumber = m_prevFeatureId != 0;
				m_prevFeatureId = 0;
			}

			return prefix;
		}

		/// <summary>
		/// Each entry holds a feature type id, an attribute type id and a delimiter; GetPrefix
		/// reads only the last two.
		/// </summary>
		protected List<Tuple> m_attributes = new List<Tuple>();

		public override void LoadFromXml(XmlElement xmlNode)
		{
			if (LoadPrefixFromAncestor(xmlNode))
			{
				return;
			}

			base.LoadFromXml(xmlNode);

			m_attributes.Clear();
			foreach (XmlNode node in xmlNode.ChildNodes)
			{
				if (node.LocalName == "Attr")
				{
					XmlElement el = (XmlElement)node;

					if (!int.TryParse(el.GetAttribute("fTypeId"), out int fTypeId))
					{
						fTypeId = 0;
					}

					if (!int.TryParse(el.GetAttribute("aTypeId"), out int aTypeId))
					{
						aTypeId = 0;
					}

					m_attributes.Add(new Tuple(fTypeId, aTypeId, el.GetAttribute("delimiter")));
				}
			}
		}

		protected bool LoadPrefixFromAncestor(XmlElement xmlNode)
		{
			if (string.IsNullOrEmpty(xmlNode.GetAttribute("type")))
			{
				base.LoadFromXml(xmlNode);

				m_attributes.Clear();

				if (int.TryParse(xmlNode.GetAttribute("aTypeId"), out int aTypeId) == false)
				{
					aTypeId = 0;
				}
				// The single entry takes the feature type read by the base loader, which is then
				// reset to zero.
				m_attributes.Add(new Tuple(FeatureTypeId, aTypeId, xmlNode.GetAttribute("delimiter")));
				FeatureTypeId = 0;

				return true;
			}

			return false;
		}

		public override void SaveToXml(XmlElement xmlNode)
		{
			base.SaveToXml(xmlNode);

			XmlDocument doc = xmlNode.OwnerDocument;
			foreach (Tuple t in m_attributes)
			{
				XmlElement attr = doc.CreateElement("Attr");
				xmlNode.AppendChild(attr);
				attr.SetAttribute("fTypeId", t.Item1.ToString());
				attr.SetAttribute("aTypeId", t.Item2.ToString());
				attr.SetAttribute("delimiter", t.Item3);
			}
		}
	}
}
