/*
 * Sets attribute values on a batch of features, as one undoable model update. Run first picks the
 * feature set: a stored query string wins over the passed set. For each current, writable feature
 * of the target type, it applies each attribute rule. Plain attributes get a typed value from the
 * rule's parameter; name/value list attributes get the generic property pairs through
 * UpdateGenericProperties. AppendToExisting makes string values get appended to instead of
 * replaced. LoadFromXml and SaveToXml keep the rule list, the two flags and the generic property
 * pairs in a matching element layout, so a saved rule reloads with the same settings.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Cyvovo.Core.Model;
using Cyvovo.Core.Log;
using Cyvovo.Core.Application;
using System.Reflection;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;
using System.ComponentModel;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Its Run method sets attribute values on features from either a query result or a given
    /// feature set, and its XML methods load and save the rules.
    /// </summary>
    public class AFPSetValueOnAttributesRule : AFPRuleBase
    {
        public AFPRuleType RuleType
        {
            get { return AFPRuleType.UpdateFeatures; }
        }

        public String Name { get; set; } = "";

        public String Description { get; set; } = "";

        public bool IsReadOnly { get; set; }

        public String QueryString { get; set; } = "";

        /// <summary>
        /// The constructor replaces this empty default with a new GUID string for each instance;
        /// LoadFromXml does not read or overwrite it.
        /// </summary>
        public String Guid { get; set; } = "";

        public virtual String Tag { get; set; } = "AFPSetValueOnAttributesRule";

        /// <summary>
        /// Only features of this type are updated unless UpdateToAllFeatureType is set, in which
        /// case this id is not consulted.
        /// </summary>
        public int TargetFeatureTypeId { get; set; }

        /// <summary>
        /// When true, string attributes that already exist are appended to rather than overwritten;
        /// a newly created attribute is always set, never appended.
        /// </summary>
        public bool AppendToExisting { get; set; }

        public bool UpdateToAllFeatureType { get; set; }

        /// <summary>
        /// Each entry gives an attribute type id and the parameter that supplies its value.
        /// </summary>
        public List<AFPCreateFeatureAttributeRule> AttributeRules = new List<AFPCreateFeatureAttributeRule>();

        /// <summary>
        /// Each tuple holds a generic property name, the value type to convert to, and the value as
        /// text; they are written only into name/value list attributes.
        /// </summary>
        public List<Tuple<String, QuadriAttributeValueType, String>> NameValueAttributes = new List<Tuple<string, QuadriAttributeValueType, string>>();

        public AFPSetValueOnAttributesRule():
            base()
        {
            Guid = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Returns false only when there is neither a query string nor a feature set; an empty set
        /// returns true without opening an undo step. All changes are made between
        /// UndoBeginRecordChanges and UndoEndRecordChanges, so the whole batch undoes as one step
        /// named after the rule.
        /// </summary>
        public virtual bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
        {
            IUserLog log = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);

          //get feature set if give query string
            QuadriFeatureQuery q = null;
            if (string.IsNullOrEmpty(this.QueryString))
            {
                    if (fSet == null)
                    {
                        return false;
                    }                 
            }
            else
            {
                // When a query string is present, the passed fSet is discarded and replaced by the
                // query result.
                q = QuadriFeatureQuery.CreateFromXml(this.QueryString);
                if (q == null)
                {
                    // A query string that does not parse falls back to every feature in the
                    // project, not to an empty set.
                    fSet = model.Project.GetCompleteFeatureSet();
                }
                else
                {
                    fSet = model.Project.GetFeatures(q, true);
                }
            }                        
                                    
            QuadriFeatureSet drawingSet = null;
          
            QuadriFeatureSet set = fSet;

            if (set.Count == 0)
            {
                return true;
            }

            int count = 0;
            int readonlyfeature = 0;


            try
            {
                // The finally block ends the update and the undo recording in reverse order, even
                // if applying a rule throws partway through.
                model.UndoBeginRecordChanges(this.Name);
                model.BeginUpdate();

                for (int i = 0; i < set.Count; i++)
                {
                    QuadriFeatureItem fi = set.GetItem(i);

                    if (fi != null)
                    {
                        if (drawingSet == null || drawingSet.ContainsItem(fi))
                        {
                            if (UpdateToAllFeatureType || fi.FeatureTypeId == this.TargetFeatureTypeId)
                            {
                                // Features whose version has an end date are skipped silently;
                                // only current versions are changed or counted.
                                if (!fi.VersionEndDate.HasValue)
                                {
                                    if (fi.ReadOnly == true)
                                    {
                                        // Reserved or newly created features get the read-only
                                        // message; features in any other state get the
                                        // not-reserved message. Either way, the feature is only
                                        // logged and counted.
                                        String msg = fi.FeatureState == QuadriItemServerState.Reserved || fi.FeatureState == QuadriItemServerState.Created
                                            ? Properties.Resources.ObjectIsReadonly : Properties.Resources.ObjectIsNotReserve;

                                        IUserLogItem item = new UserLogItem(Int32.MaxValue, String.Format(msg, ApplicationBase.Instance.ObjectInfoProvider.GetObjectName(fi))) { Item = fi };
                                        log.Warn(item);
                                        readonlyfeature++;
                                    }
                                    else
                                    {
                                        // Set by any rule that writes to the feature, so a feature
                                        // changed by several rules is still counted and logged
                                        // once.
                                        bool featureHasChanged = false;
                                        foreach (AFPCreateFeatureAttributeRule rule in this.AttributeRules)
                                        {
                                            // A rule applies only if the feature's type defines
                                            // that attribute type; otherwise it is skipped for
                                            // this feature.
                                            if (fi.FeatureType.AttributeTypes.Find(rule.TypeId) != null)
                                            {
                                                if (Utils.IsAttributeNameValueList(rule.TypeId))
                                                {
                                                    // With no generic property pairs configured, a
                                                    // name/value list attribute is left untouched and
                                                    // does not mark the feature as changed.
                                                    if (NameValueAttributes != null && NameValueAttributes.Count > 0)
                                                    {
                                                        this.UpdateGenericProperties(fi, rule.TypeId);
                                                        featureHasChanged = true;
                                                    }
                                                    continue;
                                                }
                                                else
                                                {
                                                    QuadriAttributeSet attributeSet = fi.Attributes;
                                                    //
                                                    // if not exist add it
                                                    //
                                                    QuadriBaseAttribute newAt;
                                                    Boolean append=this.AppendToExisting;
                                                    if (!attributeSet.TryGetAttribute(rule.TypeId, out newAt))
                                                    {
                                                        // Appending is turned off for a just-created
                                                        // attribute, so it gets the value itself rather than
                                                        // a concatenation onto an empty one.
                                                        newAt = attributeSet.CreateNewAttribute(rule.TypeId);
                                                        append = false;
                                                    }
                                                    //
                                                    // if attribute exist
                                                    //
                                                    if (newAt != null)
                                                    {
                                                        // The parameter value is converted to the
                                                        // attribute's own value type, using ParamSrc to
                                                        // resolve parameters that are not constants.
                                                        object convertedValue = rule.ParamValue.GetTypedValue(newAt.AttributeType.ValueType, ParamSrc);
                                                        if (append && newAt is QuadriStringAttribute)
                                                            newAt.SetValue(((QuadriStringAttribute)newAt).Value + convertedValue.ToString());
                                                        else                                                    
                                                            newAt.SetValue(convertedValue);
                                                        featureHasChanged = true;
                                                        continue;
                                                    }
                                                }
                                            }
                                        }
                                        if (featureHasChanged)
                                        {
                                            count++;
                                            log.Info(new UserLogItem(int.MaxValue, string.Format(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPMF_UpdatedFeature, ApplicationBase.Instance.ObjectInfoProvider.GetObjectName(fi))) { Item = fi });
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
            finally
            {
                // The counts are logged even if the loop ended early, so they report only the
                // features handled before that point.
                if (readonlyfeature > 0)
                {
                    log.InfoFormat(Properties.Resources.AFPMF_UpdateReadonlyFeature, readonlyfeature);
                }
                log.InfoFormat(Properties.Resources.AFPMF_UpdatedCountMsg, count);
                model.EndUpdate();
                model.UndoEndRecordChanges();
            }
            return true;
        }

        /// <summary>
        /// Treats the attribute as a list of struct entries, each holding a name sub-attribute and
        /// a value sub-attribute. For each configured pair, it updates every entry whose name text
        /// equals the pair's name. It adds a new entry only when none matched. For example, a pair
        /// "Color" with value "Red", on a list with no "Color" entry, adds one new entry holding
        /// Color=Red.
        /// </summary>
        private void UpdateGenericProperties(QuadriFeatureItem feature, Int32 attId)
        {
            QuadriAttributeSet attributeSet = feature.Attributes;
            if (Utils.IsAttributeNameValueList(attId))
            {
                object value;
                QuadriBaseAttribute newAt;
                if (!attributeSet.TryGetAttribute(attId, out newAt))
                {
                    newAt = attributeSet.CreateNewAttribute(attId);
                }

                if (newAt != null)
                {
                    QuadriAttributeList list = newAt.GetValue() as QuadriAttributeList;
                    bool attributeExist = false;
                    foreach (var item in this.NameValueAttributes)//generic properties
                    {
                        // A pair whose text does not convert to its value type is skipped
                        // entirely: no existing entry is changed and no new one is added.
                        if (FeatureUtils.TryConvert(item.Item2, item.Item3, out value))//valueType and value
                        {
                            attributeExist = false;
                            // The scan does not stop at the first match, so duplicate names in the
                            // list all receive the value.
                            for (int i = 0; i < list.Count; i++)
                            {
                                QuadriStructAttribute struAtt = (QuadriStructAttribute)list.GetAttributeAt(i);
                                if (struAtt != null && struAtt.SubAttributes.EnsureAttribute(Utils.GetAttributeName(attId)).GetValue()?.ToString() == item.Item1) //property name
                                {
                                    QuadriBaseAttribute atValue = struAtt.SubAttributes.EnsureAttribute(Utils.GetAttributeValue(attId));
                                    attributeExist = true;
                                    // When appending, a non-string value entry is skipped; every
                                    // matching string entry is appended to, and the remaining pairs
                                    // are still processed.
                                    if (AppendToExisting)
                                    {
                                        QuadriStringAttribute str = atValue as QuadriStringAttribute;
                                        if (str == null)
                                        {
                                            continue;
                                        }
                                        str.Value = str.Value + value.ToString();
                                        continue; //nothing to do
                                    }

                                    atValue.SetValue(value);
                                }
                            }

                            // This also runs when matches existed but none were changed because of
                            // append mode, so a matched name never gets a second entry.
                            if (!attributeExist)
                            {

                                QuadriStructAttribute gp = (QuadriStructAttribute)list.CreateNewAttribute();
                                gp.SubAttributes.EnsureAttribute(Utils.GetAttributeName(attId)).SetValue(item.Item1);
                                gp.SubAttributes.EnsureAttribute(Utils.GetAttributeValue(attId)).SetValue(value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches depth-first through a locational attribute for the first line extent on the
        /// given net element id. Collections are searched member by member in list order; points
        /// and any other extent types yield null.
        /// </summary>
        protected QuadriLineExtentAttribute GetLineExtent(QuadriBaseLocationalAttribute loc, Int32 reflinkId)
        {
            if (loc == null)
            {
                return null;
            }

            switch (loc.LocationalAttributeType.ExtentType)
            {
                case QuadriExtentType.AttributeCollection:
                    {
                        QuadriLocationalAttributeList llist = ((QuadriListExtentAttribute)loc).List;
                        for (int i = 0; i < llist.Count; i++)
                        {
                            // The first non-null result from a member ends the search, so later
                            // members are not examined.
                            QuadriLineExtentAttribute el = GetLineExtent(llist.GetLocationalAttributeAt(i), reflinkId);
                            if (el != null)
                            {
                                return el;
                            }
                        }
                        break;
                    }
                case QuadriExtentType.Point:
                    {
                        return null;
                    }
                case QuadriExtentType.Line:
                    {
                        QuadriLineExtentAttribute lineLoc = (QuadriLineExtentAttribute)loc;
                        if (lineLoc.RefLink.NetElementId == reflinkId)
                        {
                            return lineLoc;
                        }
                        break;
                    }
            }

            return null;
        }
      
        /// <summary>
        /// Reads the layout that SaveToXml writes. The AttributeRules child element must exist,
        /// because its Rule nodes are selected without a null check. Loaded rules and pairs are
        /// added to whatever the lists already hold.
        /// </summary>
        public virtual void LoadFromXml(XmlElement thisObjectXml)
        {
          XmlNodeList attList = thisObjectXml.SelectSingleNode("AttributeRules").SelectNodes("Rule");
          if (thisObjectXml.HasAttribute("appendToExisting"))
          {
            var value = thisObjectXml.GetAttribute("appendToExisting");
            // Only the text "true", in any letter case, sets the flag; any other text, or a
            // missing attribute, leaves it false.
            this.AppendToExisting = string.Equals(value, "true", StringComparison.InvariantCultureIgnoreCase);
          }
          else
            this.AppendToExisting = false;

          if (thisObjectXml.HasAttribute("updateToAllFeatureType"))
          {
              var value = thisObjectXml.GetAttribute("updateToAllFeatureType");
              this.UpdateToAllFeatureType = string.Equals(value, "true", StringComparison.InvariantCultureIgnoreCase);
          }
          else
              this.UpdateToAllFeatureType = false;

          foreach (XmlNode att in attList)
          {
            int id = XmlUtils.GetChildNodeInt(att, "Type");
            AFPCreateFeatureAttributeRule rule = new AFPCreateFeatureAttributeRule();
            rule.TypeId = id;


            XmlElement valueElm = att.SelectSingleNode("Value") as XmlElement;
            var param = rule.ParamValue;
            // A rule with no Value element gets an empty value and keeps the parameter's default
            // name.
            if (valueElm == null)
              param.Value = "";
            else
            {
              var paramName = valueElm.GetAttribute("paramId");
              // An empty or missing paramId marks the value as a constant.
              if (string.IsNullOrEmpty(paramName))
                param.ParamName = ParameterName.Const.Id;                  
              else
                param.ParamName = paramName;

              // The element text is stored only for constant parameters; for a named parameter,
              // the value is resolved later through ParamSrc.
              if (param.IsConstance)
              {
                param.Value = valueElm.InnerText;
              }
            }

            this.AttributeRules.Add(rule);
          }

          // The generic property list is optional, matching SaveToXml, which writes it only when
          // pairs exist.
          XmlNode gpListNode = thisObjectXml.SelectSingleNode("GenericPropertyList");
          if (gpListNode != null)
          { 
              XmlNodeList xmlNodeList = gpListNode.SelectNodes("GenericProperty");
              foreach (XmlNode node in xmlNodeList)
              {
                  string name = XmlUtils.GetChildNodeText(node, "Name");
                  // The value type is stored as the enum's integer value; non-numeric text makes
                  // Int32.Parse throw and stops the load.
                  QuadriAttributeValueType valueType = (QuadriAttributeValueType)Int32.Parse(XmlUtils.GetChildNodeText(node, "ValueType"));
                  string valueString = XmlUtils.GetChildNodeText(node, "Value");

                  NameValueAttributes.Add(new Tuple<string, QuadriAttributeValueType, string>(name, valueType, valueString));
              }
          }
        }

        /// <summary>
        /// Writes the flags as "true"/"false", then one Rule element per attribute rule, with its
        /// type id and its value, whose parameter name is stored in paramId. LoadFromXml reads this
        /// same layout back.
        /// </summary>
        public virtual void SaveToXml(XmlElement thisObjectXml)
        {
          thisObjectXml.SetAttribute("appendToExisting", this.AppendToExisting ? "true" : "false");
          thisObjectXml.SetAttribute("updateToAllFeatureType", this.UpdateToAllFeatureType ? "true" : "false");

          XmlElement updateEl = XmlUtils.AddElementTo(thisObjectXml, "AttributeRules");
          for (int i = 0; i < AttributeRules.Count; i++)
          {
            AFPCreateFeatureAttributeRule r = AttributeRules[i];
            
            XmlElement ruleEl = XmlUtils.AddElementTo(updateEl, "Rule");
            XmlUtils.AddElementTo(ruleEl, "Type", r.TypeId.ToString());

            XmlElement valueEl = XmlUtils.AddElementTo(ruleEl, "Value", r.Value.ToString());
            valueEl.SetAttribute("paramId", r.ParamValue.ParamName);
          }

          // Skipped when there are no pairs, so no empty GenericPropertyList element is written.
          if (NameValueAttributes != null && NameValueAttributes.Count > 0)
          {
              XmlElement gpListNode = XmlUtils.AddElementTo(thisObjectXml, "GenericPropertyList");
              foreach (var item in NameValueAttributes)
              {
                  XmlElement gpNode = XmlUtils.AddElementTo(gpListNode, "GenericProperty");

                  XmlUtils.AddElementTo(gpNode, "Name", item.Item1.ToString());
                  XmlUtils.AddElementTo(gpNode, "ValueType", ((int)item.Item2).ToString());
                  XmlUtils.AddElementTo(gpNode, "Value", item.Item3.ToString());
              }
          }
        }

        public QuadriBaseQuery FeatureQuery { get; set; }

        /// <summary>
        /// Passed to each rule's parameter when Run converts values, so it must be set before
        /// running rules that use non-constant parameters.
        /// </summary>
        [Browsable(true)]
        public IParameterSource ParamSrc { get; set; }
    }
}
