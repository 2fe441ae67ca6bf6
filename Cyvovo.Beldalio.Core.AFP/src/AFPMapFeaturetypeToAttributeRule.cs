/*
 * Applies configured attribute values to the current features of the given feature types, and
 * saves and loads those settings as XML. Each MapFeaturetypeToAttributeType pairs one feature type
 * id with a list of attribute rules, and this rule holds a list of those pairs. Run opens one undo
 * record and one update bracket around all edits, and a finally block closes both and logs the
 * totals even when an exception escapes. SaveToXml writes the same
 * FeatureAttributeRules/Rule/MappingValue element shape that LoadFromXml reads back.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

using Cyvovo.Core.Application;
using Cyvovo.Core.Log;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Groups the attribute rules that apply to every feature whose type id equals FeatureTypeID.
    /// </summary>
    public class MapFeaturetypeToAttributeType
    {
        public int FeatureTypeID { get; set; }

        /// <summary>
        /// Starts as an empty list, so LoadFromXml can add rules without creating it first.
        /// </summary>
        public List<AFPCreateFeatureAttributeRule> AttributeMappingValue { get; set; } = new List<AFPCreateFeatureAttributeRule>();
    }

    public class AFPMapFeaturetypeToAttributeRule : AFPRuleBase
    {
        public AFPRuleType RuleType { get { return AFPRuleType.UpdateFeatures; } }

        #region Properties
        public bool IsReadOnly { get; set; }

        public string Name { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public string Guid { get; set; }

        /// <summary>
        /// This is a public field, not a property; Run applies the entries in list order, so two
        /// entries for the same type both run and the later one wins on any attribute they share.
        /// </summary>
        public List<MapFeaturetypeToAttributeType> FeaturetypeAttributeRules = new List<MapFeaturetypeToAttributeType>();
        #endregion //Properties

        public virtual string Tag { get; set; } = "AFPMapFeaturetypeToAttributeRule";

        /// <summary>
        /// Each new instance gets its own freshly generated GUID string.
        /// </summary>
        public AFPMapFeaturetypeToAttributeRule()
        {
            Guid = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Every return gives true; an empty rule list, or a null or empty set, returns before any
        /// undo record is opened.
        /// </summary>
        public bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
        {
            if (this.FeaturetypeAttributeRules.Count < 1)
                return true;

            if (fSet is null || fSet.Count < 1)
                return true;

            IUserLog log = ApplicationBase.GetUserLogger(MethodInfo.GetCurrentMethod().DeclaringType);

            QuadriFeatureSet allFeatureSet = fSet;

            int count = 0;
            int notUpdateCount = 0;
            try
            {
                // The undo record opens before BeginUpdate and closes after EndUpdate, so the two
                // brackets nest.
                model.UndoBeginRecordChanges(this.Name);
                model.BeginUpdate();

                foreach (MapFeaturetypeToAttributeType map in this.FeaturetypeAttributeRules)
                {
                    // Every mapping walks the whole feature set and reaches only the features of
                    // its own feature type.
                    for (int i = 0; i < allFeatureSet.Count; i++)
                    {
                        QuadriFeatureItem item = allFeatureSet.GetItem(i);
                        if (item == null || item.FeatureTypeId != map.FeatureTypeID)
                            continue;

                        //Only process current features
                        if (item.VersionEndDate != null)
                            continue;

                        // Read-only features are warned about and counted once per mapping of
                        // their type.
                        if (item.ReadOnly)
                        {
                            // Features in the Reserved or None state get the ObjectIsReadonly
                            // text, and all other states get ObjectIsNotReserve; either text is
                            // formatted with the object's name.
                            string message = item.FeatureState == QuadriItemServerState.Reserved || item.FeatureState == QuadriItemServerState.None
                                ? Resources.ObjectIsReadonly 
                                : Resources.ObjectIsNotReserve;
                            var logItem = new UserLogItem(int.MaxValue, string.Format(message, ApplicationBase.Instance.ObjectInfoProvider.GetObjectName(item))) { Item = item };
                            log.Warn(logItem);
                            notUpdateCount++;
                            continue;
                        }

                        // Becomes true once at least one attribute is set, so count goes up once
                        // per feature per matching mapping; a feature reached by two mappings of
                        // its type is counted twice.
                        bool updated = false;
                        //Loop through the attribute structure
                        foreach (AFPCreateFeatureAttributeRule rule in map.AttributeMappingValue)
                        {
                            // A rule whose attribute type is not defined on the feature's type is
                            // skipped without any log entry.
                            if (item.FeatureType.AttributeTypes.Find(rule.TypeId) != null)
                            {
                                QuadriBaseAttribute att;

                                //Create new attribute
                                QuadriAttributeSet attSet = item.Attributes;

                                // An existing attribute is reused, and only a missing one is
                                // created; if creation yields null, the rule is skipped.
                                if (!attSet.TryGetAttribute(rule.TypeId, out att))
                                {
                                    att = attSet.CreateNewAttribute(rule.TypeId);
                                }

                                if (att != null)
                                {
                                    //Convert the value with the correct AttributeType
                                    object attVal = rule.ParamValue.GetTypedValue(att.AttributeType.ValueType, (IParameterSource)null);

                                    // The value has already been converted to the attribute type's
                                    // ValueType, with no parameter source supplied.
                                    att.SetValue(attVal);
                                    updated = true;
                                }
                            }
                        }

                        if (updated)
                        {
                            count++;

                            var logItem = new UserLogItem(int.MaxValue, string.Format(Resources.AFPMF_UpdatedFeature, ApplicationBase.Instance.ObjectInfoProvider.GetObjectName(item)))
                            {
                                Item = item
                            };
                            log.Info(logItem);
                        }
                    }
                }
                return true;
            } 
            finally
            {
                // The read-only total is logged only when it is non-zero, while the updated total
                // is always logged, even if it is 0.
                if (notUpdateCount > 0)
                    log.InfoFormat(Resources.AFPMF_UpdateReadonlyFeature, notUpdateCount);

                log.InfoFormat(Resources.AFPMF_UpdatedCountMsg, count);

                model.EndUpdate();
                model.UndoEndRecordChanges();
            }
        }

        /// <summary>
        /// Appends to FeaturetypeAttributeRules without clearing it first, so loading twice into
        /// one instance duplicates every mapping.
        /// </summary>
        public void LoadFromXml(XmlElement thisObjectXml)
        {
            XmlNodeList allRuleNode = thisObjectXml.SelectSingleNode("FeatureAttributeRules").SelectNodes("Rule");
            foreach (XmlNode node in allRuleNode)
            {
                // A missing FeatureType child falls back to the 0 passed here, and the same
                // applies to Type below.
                int featureTypeID = XmlUtils.GetChildNodeInt(node, "FeatureType", 0);
                XmlNodeList allMapping = node.SelectNodes("MappingValue");

                MapFeaturetypeToAttributeType mapping = new MapFeaturetypeToAttributeType();
                mapping.FeatureTypeID = featureTypeID;

                foreach (XmlNode child in allMapping)
                {
                    int attributeType = XmlUtils.GetChildNodeInt(child, "Type", 0);

                    AFPCreateFeatureAttributeRule attRule = new AFPCreateFeatureAttributeRule()
                    { TypeId = attributeType };

                    XmlElement valueElem = child.SelectSingleNode("Value") as XmlElement;
                    ParameteredValue paramValue = attRule.ParamValue;

                    // Without a Value element, the value is an empty string and ParamName is left
                    // untouched.
                    if (valueElem == null)
                    {
                        paramValue.Value = string.Empty;
                    }
                    else
                    {
                        string paramId = valueElem.GetAttribute("paramId");
                        // An empty or missing paramId attribute makes the value a constant;
                        // InnerText is copied only for constants, so a named parameter keeps no
                        // literal text.
                        if (string.IsNullOrEmpty(paramId))
                            paramValue.ParamName = ParameterName.Const.Id;
                        else
                            paramValue.ParamName = paramId;

                        if (paramValue.IsConstance)
                            paramValue.Value = valueElem.InnerText;
                    }

                    mapping.AttributeMappingValue.Add(attRule);
                }
                this.FeaturetypeAttributeRules.Add(mapping);
            }
        }
        /// <summary>
        /// Each call adds a new FeatureAttributeRules element, so saving twice into the same
        /// element leaves two of them.
        /// </summary>
        public void SaveToXml(XmlElement thisObjectXml)
        {
            XmlElement xmlConditionNode;

            xmlConditionNode = XmlUtils.AddElementTo(thisObjectXml, "FeatureAttributeRules", null);

            for (int i = 0; i < this.FeaturetypeAttributeRules.Count; i++)
            {
                MapFeaturetypeToAttributeType currRule = this.FeaturetypeAttributeRules[i];
                XmlElement mapNode = XmlUtils.AddElementTo(xmlConditionNode, "Rule", null);
                XmlUtils.AddElementTo(mapNode, "FeatureType", currRule.FeatureTypeID.ToString());

                for (int j = 0; j < currRule.AttributeMappingValue.Count; j++)
                {
                    AFPCreateFeatureAttributeRule mapItem = currRule.AttributeMappingValue[j];

                    XmlElement typeXML = XmlUtils.AddElementTo(mapNode, "MappingValue", null);
                    XmlUtils.AddElementTo(typeXML, "Type", mapItem.TypeId.ToString());
                    // paramId is written even for constants, so LoadFromXml reads back the same
                    // ParamName.
                    XmlUtils.AddElementTo(typeXML, "Value", mapItem.Value.ToString())
                        .SetAttribute("paramId", mapItem.ParamValue.ParamName);
                }
            }
        }
    }
}
