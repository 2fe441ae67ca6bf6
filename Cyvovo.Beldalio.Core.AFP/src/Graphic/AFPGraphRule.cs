/*
 * Holds one graph rule: a name, a description, a selected flag and its action document as a
 * string, plus an id. Identity is by Id, which falls back to the name when no id is set. As a
 * result, equality and hashing follow the name for rules read from XML without an id.
 * CreateFromXml and SaveToXml map the fields to attributes of one element, with the action
 * document as its text.
 */
using System;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
    public class AFPGraphRule             
    {
        protected string m_actionDoc;
        protected string m_name;
        protected string m_desc;
        protected bool m_selected;

        //joint id issue: to maintain compatibility with xml deserialisation based implementation
        protected string m_id = null;

        public AFPGraphRule()
            :this(true)
        {
        }

        /// <summary>
        /// The parameterless constructor passes true, so new rules get a GUID; CreateFromXml passes
        /// false and takes the id from the XML instead.
        /// </summary>
        public AFPGraphRule(bool generateId)
        {
            if(generateId)
                m_id = System.Guid.NewGuid().ToString();
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            AFPGraphRule rule = obj as AFPGraphRule;
            if (rule == null)
                return false;
            // Example: two rules loaded without ids and both named A each have Id A and compare
            // equal.
            return rule.Id == Id;
        }

        /// <summary>
        /// True for null, empty or whitespace-only names.
        /// </summary>
        public bool IsUnname
        {
            get { return String.IsNullOrWhiteSpace(m_name); }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Id for easy reference (mapping with test rus for full offline)
        /// </summary>
        public string Id
        {
            get 
            {
                if (!string.IsNullOrEmpty(m_id))
                    return m_id;
                else //retro compatible behavior with function: static AFPGraphRule CreateFromXml(XmlElement el)
                    return m_name;
            }
            set { m_id = value; }
        }

        public string Desc
        {
            get { return m_desc; }
            set { m_desc = value; }
        }

      
        public string ActionDoc
        {
            get { return m_actionDoc; }
            set { m_actionDoc = value; }
        }

        public bool Selected
        {
            get
            {
                return m_selected;
            }
            set
            {
                m_selected = value;
            }
        }


        public static AFPGraphRule CreateFromXml(XmlElement el)
        {
            AFPGraphRule g = new AFPGraphRule(false)
            {
                m_name = el.GetAttribute("name"),
                m_desc = el.GetAttribute("desc"),
                //to keep old import xml rule that have no Id yet
                m_id = el.HasAttribute("id") ? el.GetAttribute("id") : null,
                m_selected = String.Compare(el.GetAttribute("selected"), "true", StringComparison.OrdinalIgnoreCase) == 0,
                m_actionDoc = el.InnerText
            };
            return g;
        }

        public void SaveToXml(XmlElement el)
        {
            el.SetAttribute("name", m_name);
            el.SetAttribute("desc", m_desc);
            el.SetAttribute("selected", m_selected ? "true" : "false");
            //to keep old import xml rule that have no Id yet
            if (!string.IsNullOrEmpty(m_id))
                el.SetAttribute("id", m_id);
            // Setting InnerText stores the action XML as escaped text rather than adding it as
            // child nodes.
            el.InnerText = m_actionDoc;
        }

        /// <summary>
        /// The copy gets a new GUID through the default constructor and starts unselected, so its
        /// Id differs from the source's.
        /// </summary>
        public AFPGraphRule Clone(string newName)
        {
            AFPGraphRule g = new AFPGraphRule()
            {
                m_name = newName,
                m_actionDoc = m_actionDoc,
                m_desc = m_desc
            };
            return g;
        }

        public override string ToString()
        {
            return m_name;
        }
    }
}
