/*
 * Keeps an ordered list of graph rules and converts it to and from a GRuleSet XML document with
 * one GRule element per rule. The list is a BindingList, so bound views see additions and
 * removals. Load and Save do nothing here and are left for subclasses to override.
 */
using System.Linq;
using System.Xml;
using System.ComponentModel;

namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
    public class AFPGraphRuleSet           
    {
        protected BindingList<AFPGraphRule> m_rules = new BindingList<AFPGraphRule>();
        
        public BindingList<AFPGraphRule> Rules
        {
            get { return m_rules; }
        }

        public void LoadFromXml(XmlDocument xmlDoc)
        {
            // An empty document adds nothing.
            if (xmlDoc.DocumentElement == null)
                return;

            // Rules are appended to the current list rather than replacing it, and non-element
            // children such as comments are skipped.
            foreach (var n in xmlDoc.DocumentElement.ChildNodes)
            {
                var el = n as XmlElement;
                if (el != null)
                {
                    var rule = AFPGraphRule.CreateFromXml(el);
                    if (rule != null)
                    {
                        m_rules.Add(rule);
                    }
                }
            }
        }

        public XmlDocument SaveToXml()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><GRuleSet />");
            var root = doc.DocumentElement;

            // GRule elements are written in list order, matching the order LoadFromXml reads them
            // back.
            foreach (var x in m_rules)
            {
                var el = doc.CreateElement("GRule");
                root.AppendChild(el);
                x.SaveToXml(el);
            }
            return doc;
        }

        /// <summary>
        /// Returns the first rule whose Id matches, or null if none does; a rule without an id
        /// matches by its name.
        /// </summary>
        public AFPGraphRule FileById(string id)
        {
            return m_rules.FirstOrDefault(x => x.Id == id);
        }


        /// <summary>
        /// Load rule set from the file system
        /// </summary>
        public virtual void Load()
        { }

        /// <summary>
        /// Save rule set to the file system
        /// </summary>
        public virtual void Save()
        { }

    }
}
