/*
 * Static helpers that read a child element's text as a string, int or double with a fallback,
 * append text child elements, and read or write int attributes in invariant culture.
 */
using System;
using System.Globalization;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
    internal class XmlUtils
    {

        public static string GetChildNodeText(XmlNode node, string name)
        {
            XmlNode child = node.SelectSingleNode(name);
            if (child != null)
                return child.InnerText;
            return string.Empty;
        }

        /// <summary>
        /// Convert.ToInt32 uses the current culture and throws on non-numeric text; only a missing
        /// or empty element returns def.
        /// </summary>
        public static int GetChildNodeInt(XmlNode node, string name, int def = 0)
        {
            XmlNode child = node.SelectSingleNode(name);
            if (child != null && !string.IsNullOrEmpty(child.InnerText))
                return Convert.ToInt32(child.InnerText);
            return def;
        }

        public static double GetChildNodeDouble(XmlNode node, string name, double def = 0.0)
        {
            XmlNode child = node.SelectSingleNode(name);
            if (child != null && !string.IsNullOrEmpty(child.InnerText))
                return Convert.ToDouble(child.InnerText);
            return def;
        }

        /// <summary>
        /// The element is created by the parent's OwnerDocument, and null content leaves it empty.
        /// </summary>
        public static XmlElement AddElementTo(XmlElement parent, string name, string content = null)
        {
            var el = parent.OwnerDocument.CreateElement(name);
            if (content != null)
                el.InnerText = content;
            parent.AppendChild(el);
            return el;
        }

        /// <summary>
        /// Any attribute text that cannot be parsed, including a missing attribute, yields 0.
        /// </summary>
        public static int GetId(XmlElement xmlEl, string attrName)
        {
            int id;
            int.TryParse(xmlEl.GetAttribute(attrName), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out id);
            return id;
        }

        public static void SetId(XmlElement xmlEl, string attrName, int id)
        {
            // Invariant formatting matches GetId, so a written id reads back unchanged.
            xmlEl.SetAttribute(attrName, id.ToString(CultureInfo.InvariantCulture.NumberFormat));
        }
    }
}
