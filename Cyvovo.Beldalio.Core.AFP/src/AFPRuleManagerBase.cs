/*
 * Keeps an in-memory list of one kind of rule plus a map from rule guid to run order. It loads
 * them from a predefined XML file and a user XML file, writes them back into a possibly shared XML
 * document, and runs them in order. Loading finds the first element named XmlNodeName and passes
 * it to the overridable LoadFromXml. Saving finds or creates that element, empties it and lets the
 * overridable SaveToXml fill it, so other sections of an existing file are kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml;
using log4net;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// base class of rule set manager, override will handle specific method
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AFPRuleManagerBase<T> where T : AFPRuleBase
    {
        public String PredefinedFile = "";
        public String UserDefinedFile = "";
        /// <summary>
        /// Element name used both to search a loaded file and to create the section when saving, so
        /// it must be set before either.
        /// </summary>
        public String XmlNodeName = "";

        protected List<T> m_Rules = new List<T>();

        /// <summary>
        /// Guid to run position. RunBatchMode runs only rules that have an entry here, lowest value
        /// first.
        /// </summary>
        protected Dictionary<String, int> m_Orders = new Dictionary<string, int>();

        public AFPRuleManagerBase()
            : base()
        {
        }

        public List<T> Rules
        {
            get
            {
                return this.m_Rules;
            }
        }

        public Dictionary<String, int> Orders
        {
            get
            {
                return this.m_Orders;
            }
        }

        /// <summary>
        /// Create new object
        /// </summary>
        /// <returns></returns>
        public virtual T CreateObject(string tag)
        {
            // should be override

            return default(T);
        }

        /// <summary>
        /// Reads Orders/Order children of rootNode. An entry is kept only with a non-empty guid
        /// attribute and positive integer text, so "0", "-1" or "x" are dropped, and a repeated
        /// guid keeps the last value. The map is cleared even when no Orders node exists, and the
        /// result is always true.
        /// </summary>
        protected virtual bool LoadOrders(XmlElement rootNode)
        {
            m_Orders.Clear();
            XmlNode rootOrders = rootNode.SelectSingleNode("Orders");
            if (rootOrders != null)
            {
                XmlNodeList nodeList = rootOrders.SelectNodes("Order");
                foreach (XmlNode node in nodeList)
                {
                    XmlAttribute attGuid = node.Attributes["guid"];
                    int order = 0;
                    int.TryParse(node.InnerText, out order);
                    if ((attGuid != null) && (!string.IsNullOrEmpty(attGuid.Value)) && (order > 0))
                    {
                        m_Orders[attGuid.Value.ToString()] = order;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Appends a new Orders element on every call without removing an old one, so the caller
        /// must pass an emptied node. Entries follow dictionary key order, not order value.
        /// </summary>
        protected virtual void SaveOrders(XmlElement rootNode)
        {
            XmlElement rootOrders = rootNode.OwnerDocument.CreateElement("Orders");
            rootNode.AppendChild(rootOrders);
            foreach (String guid in m_Orders.Keys)
            {
                XmlElement childOrder = XmlUtils.AddElementTo(rootOrders, "Order", m_Orders[guid].ToString());
                childOrder.SetAttribute("guid", guid);
            }
        }
        protected virtual bool LoadFromXml(XmlElement xml, bool isPredefined)
        {
            // should be override
            return true;
        }

        /// <summary>
        /// Returns false for a missing file or for any exception, which is logged; otherwise it
        /// returns LoadFromXml's result.
        /// </summary>
        protected virtual bool LoadFromFile(string path, bool isPredefined)
        {
            if (!File.Exists(path))
            {
                return false;
            }

            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(path);
                // The ".//" search looks through all descendants, so the section is found at the
                // root or under RuleSet. If it is absent, LoadFromXml receives null.
                XmlNode rule = xDoc.SelectSingleNode(".//" + XmlNodeName);
                return LoadFromXml(rule as XmlElement, isPredefined);
            }
            catch (System.Exception exc)
            {
                LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType).Error(exc.Message, exc);
            }

            return false;
        }

        /// <summary>
        /// loads both predefined rule set & user rule set.
        /// </summary>
        /// <returns></returns>
        public bool LoadFromFiles()
        {
            // The predefined file is read before the user file, so user rules are appended after
            // predefined ones. Return values of LoadFromFile are ignored and the method always
            // reports true.
            m_Rules.Clear();

            if (!String.IsNullOrEmpty(this.PredefinedFile) && File.Exists(this.PredefinedFile))
            	LoadFromFile(this.PredefinedFile, true);

            if (!String.IsNullOrEmpty(this.UserDefinedFile) && File.Exists(this.UserDefinedFile))
            	LoadFromFile(this.UserDefinedFile, false);

            return true;
        }

        protected virtual void SaveToXml(XmlElement rootNode)
        {
            // should be override
        }

        public virtual void SaveToFile(string path)
        {
	        // A case-insensitive extension check decides whether the section lives under a RuleSet
	        // root element.
	        bool isRuleSetFile = path.ToLower().EndsWith(AFPRuleSet.FileExt);

            XmlDocument xDoc = new XmlDocument();
            XmlNode rule = null;
            XmlNode rootNode = null;

            if (File.Exists(path))
            {
                try
                {
                    xDoc.Load(path);
                }
                catch (Exception exc)
                {
                    // An unreadable existing file is replaced by a fresh document (with a RuleSet
                    // root for rule set files), and its old content is lost when saved below.
                    xDoc.RemoveAll();
                    if (isRuleSetFile)
                    {
                        XmlElement xRoot = xDoc.CreateElement("RuleSet");
                        xDoc.AppendChild(xRoot);
                    }

                    LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType).Error(exc.Message, exc);
                }
            }
            else
            {
                // A new file starts with a UTF-8 declaration. The RuleSet root, if needed, is
                // added below.
                xDoc.AppendChild(xDoc.CreateXmlDeclaration("1.0", "UTF-8", null));
            }
            // create new node

            if (isRuleSetFile)
            {
                // The query is relative to the document, so it only matches a RuleSet root
                // element.
                XmlNode ruleSetNode = xDoc.SelectSingleNode("RuleSet");
                if (ruleSetNode == null)
                {
                    ruleSetNode = xDoc.CreateElement("RuleSet");
                    xDoc.AppendChild(ruleSetNode);
                }
                rootNode = ruleSetNode;
            }
            else
            {
                // For other files the section is looked up among the document's children and, in a
                // new file, becomes the root element.
                rootNode = xDoc;
            }
            rule = rootNode.SelectSingleNode(XmlNodeName);
            if (rule == null)
            {
                rule = xDoc.CreateElement(XmlNodeName);
                rootNode.AppendChild(rule);
            }
            else
            {
                // RemoveAll drops children and attributes so SaveToXml writes the section from
                // scratch.
                rule.RemoveAll();
            }
            this.SaveToXml(rule as XmlElement);

            xDoc.Save(path);
        }

        public virtual void Save()
        {
            // Does nothing when no user file is configured. Otherwise it creates the missing
            // directory before writing.
            if(String.IsNullOrEmpty(UserDefinedFile))
            {
                return;
            }

            string sDir = System.IO.Path.GetDirectoryName(UserDefinedFile);

            if (!System.IO.Directory.Exists(sDir))
            {
                System.IO.Directory.CreateDirectory(sDir);
            }

            SaveToFile(UserDefinedFile);
        }

        /// <summary>
        /// Deletes a rule within the rule set.
        /// </summary>
        /// <param name="rule">The rule to delete.</param>
        public virtual void Delete(T rule)
        {
            // A rule not in the list leaves the order map untouched. A removed rule also loses its
            // run position.
            if (m_Rules.IndexOf(rule) >= 0)
            {
                m_Rules.Remove(rule);
                if (m_Orders.ContainsKey(rule.Guid))
                {
                    m_Orders.Remove(rule.Guid);
                }
            }
        }

        public T Find(string guid)
        {
            // Returns the first rule with that guid, or null when there is none.
            return m_Rules.FirstOrDefault(x => x.Guid == guid);
        }

        public virtual bool RunBatchMode(QuadriModel model
            , DateTime startDate
            , QuadriFeatureQuery query)
        {
            // Example: orders {a:2, b:1} run b then a. A guid with no matching rule is skipped,
            // and the method always returns true.
            IOrderedEnumerable<KeyValuePair<string, int>> ordersDict = m_Orders.OrderBy(x => x.Value);
            // Features are fetched once and shared by every rule. A project that is not a
            // QuadriProjectBase makes this cast throw.
            QuadriFeatureSet modelFeatures = ((QuadriProjectBase)model.Project).GetFeatures(query, true);
            foreach (KeyValuePair<string, int> ordersPair in ordersDict)
            {
                String ruleID = ordersPair.Key;
                T rule = Find(ruleID);
                if (rule != null)
                {
                    rule.Run(model, startDate, modelFeatures);
                }
            }

            return true;
        }
    }
}
