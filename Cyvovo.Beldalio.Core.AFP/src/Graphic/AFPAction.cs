/*
 * Wraps a rule object held in m_afpRule as a graph action and exposes its name, description, guid,
 * type and read-only flag to the editor. Both constructors call InitAction first, and every member
 * then reads or writes m_afpRule, so the rule must exist before LoadRule or any property runs.
 * Binary serialisation stores no fields directly. GetObjectData turns the rule into one XML string
 * under the RuleData key via SaveRule, and the deserialisation constructor reads that string back
 * through LoadRule.
 */
using System;
using System.Text;
using System.Xml;
using log4net;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Security.Permissions;
using Cyvovo.Beldalio.Core.IO;
using System.ComponentModel.DataAnnotations;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;

namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
    [Serializable()]
    public abstract class AFPAction : UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape.Action, ISerializable
    {
        /// <summary>
        /// The field initialiser leaves this null, so every member that dereferences it depends on
        /// InitAction having assigned it.
        /// </summary>
        [NonSerialized]
        protected AFPRuleBase m_afpRule = null;
        
        /// <summary>
        /// Called from the base constructors, so it runs before any constructor body of the derived
        /// class.
        /// </summary>
        protected abstract void InitAction();

        #region XML serialisation
        public AFPAction()
        {
            InitAction();
        }

        //Deserialisation constructor.
        public AFPAction(SerializationInfo info, StreamingContext context)
        {
            InitAction();
            
            // The string is the rule XML that SaveRule produced when the object was serialised.
            string cipherText = info.GetString("RuleData");
            LoadRule(cipherText);
        }
        #endregion

        #region public partie
        [Display(Name = "AFPA_RuleType", Order = 1, ResourceType = typeof(Properties.Resources))]
        public AFPRuleType RuleType
        {
            get
            {
                return m_afpRule.RuleType;
            }
        }

        [Display(Name = "AFPA_Readonly", Order = 2, ResourceType = typeof(Properties.Resources))]
        public bool IsReadOnly
        {
            get
            {
                return m_afpRule.IsReadOnly;
            }
            // Only this assembly can change the flag; SaveRule does not write it, and LoadRule
            // always resets it to false.
            internal set
            {
                m_afpRule.IsReadOnly = value;
            }
        }

        [Display(Name = "AFPA_Name", Order = 3, ResourceType = typeof(Properties.Resources))]
        public override string Name
        {
            get
            {
                return m_afpRule.Name;
            }
            set
            {
                m_afpRule.Name = value;

                // Of the setters in this class, only Name raises a property-changed notification.
                m_propChangedNotifier.NotifyPropertiesChanged();
            }
        }

        [Display(Name = "AFPA_Desc", Order = 4, ResourceType = typeof(Properties.Resources))]
        public string Description
        {
            get
            {
                return m_afpRule.Description;
            }
            set
            {
                m_afpRule.Description = value;
            }
        }

        [Browsable(false)]
        public string Guid
        {
            get
            {
                return m_afpRule.Guid;
            }
            set
            {
                m_afpRule.Guid = value;
            }
        }


        public override bool CanRun()
        {
            return true;
        }

        /// <summary>
        /// Defaults to the runtime class name of the rule, so a rule of a class named SomeRule is
        /// saved under a SomeRule root element; LoadRule does not check this tag.
        /// </summary>
        public virtual string XmlTag
        {
            get
            {
                return m_afpRule.GetType().Name;
            }
        }

        /// <summary>
        /// Writes Name, Description and Guid as child elements first, then passes the same element
        /// to the rule's SaveToXml so it can add its own children; LoadRule expects these same
        /// child names.
        /// </summary>
        protected virtual string SaveRule() 
        {
            XmlDocument doc = new XmlDocument();
            XmlElement el = doc.CreateElement(XmlTag);
            XmlUtils.AddElementTo(el, "Name", m_afpRule.Name);
            XmlUtils.AddElementTo(el, "Description", m_afpRule.Description);
            XmlUtils.AddElementTo(el, "Guid", m_afpRule.Guid);

            //let global rule do it's work in it's overrided method
            m_afpRule.SaveToXml(el);
            
            return el.OuterXml;
        }
       
        /// <summary>
        /// Reverses SaveRule: the shared fields are set on the rule before its LoadFromXml reads
        /// its own properties from the same root element.
        /// </summary>
        protected virtual void LoadRule(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement ruleElement = doc.DocumentElement;

            string name = XmlUtils.GetChildNodeText(ruleElement, "Name");
            string desc = XmlUtils.GetChildNodeText(ruleElement, "Description");

            // GUID retrocompatibility
            string guid = XmlUtils.GetChildNodeText(ruleElement, "Guid");
            // When the Guid text comes back null or empty, as with older XML, a fresh GUID is
            // made, so repeated loads of such data give different values.
            if (string.IsNullOrEmpty(guid))
                guid = System.Guid.NewGuid().ToString();

            m_afpRule.Name = name;
            m_afpRule.Description = desc;
            m_afpRule.Guid = guid;
            m_afpRule.IsReadOnly = false;

            //let the global rule load it's own properties
            m_afpRule.LoadFromXml(ruleElement); 
        }

        public override string ToString()
        {
            return m_afpRule.Name;
        }

        [Browsable(false)]
        public override string Tooltip
        {
            get
            {
                return m_afpRule.Description;
            }
        }

        /// <summary>
        /// Stores the whole rule as the XML text returned by SaveRule; the deserialisation
        /// constructor reads the same RuleData key.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("RuleData", SaveRule(), typeof(string));
        }

        #endregion
    }
}
