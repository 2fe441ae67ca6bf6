/*
 * Turns a stored create-feature rule into a concrete feature-producing rule and runs it against a
 * model. The Tag string chooses which rule class Run builds. Each Run call copies the stored
 * settings onto a fresh instance of that class: FeatureTypeId, Description, AttributeRules, lane
 * values, target types and attribute conditions. The two Run overloads differ in their input: one
 * lets the built rule derive an AFPInputDataSet from a feature set, and the other passes the model
 * and a net element query straight to the rule. Each CreateFeatures call sits inside an undo
 * recording bracket. LoadFromXml and SaveToXml store the collection settings in XML elements with
 * matching names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DevExpress.Utils;
using Cyvovo.Core;
using Beldalio.Core.CommonTools;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Beldalio.Core.AFP;
using Beldalio.Core.lib.Modeler.TopologyNetwork;
using Beldalio.Core.lib.Modeler.TopologyNetwork.Graph;
using Beldalio.Core.Math.QuadriProcessing;
using Beldalio.Core.Technical;
using Beldalio.Core.UI.FeatureQueryControl;
using Beldalio.Core.UI.SegmentEditor;
using Beldalio.Core.UI.SystemEditor;
using QuadriModel = Cyvovo.Beldalio.Core.QuadriModel;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Implements AFPRuleBase and IAFPNetworkRuleBase; Tag picks the behaviour, and the other
    /// members are settings handed on to the rule built for that tag.
    /// </summary>
    public class AFPCreateFeatureRule : AFPRuleBase, IAFPNetworkRuleBase
    {
        /// <summary>
        /// Always CreateFeatures, whatever Tag holds.
        /// </summary>
        public AFPRuleType RuleType =>  AFPRuleType.CreateFeatures;

        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        /// <summary>
        /// Copied onto every rule that Run builds, as the feature type those rules work with.
        /// </summary>
        public int FeatureTypeId { get; set; }
        public bool IsReadOnly { get; set; }
        /// <summary>
        /// Single target type that OnSelectFeature uses only when TargetFeatureTypes is empty.
        /// </summary>
        public int TargetFeatureTypeId { get; set; }
        /// <summary>
        /// When true, the FunksjonellVegklasseAutoCreateRule branch of either Run passes
        /// SpecialAttributeValueCondition to the built rule; when false, that rule keeps whatever
        /// condition it starts with.
        /// </summary>
        public bool IsClone { get; set; }


        /// <summary>
        /// Attribute values for created features; Run converts each entry into an AFPAttributeRule,
        /// with an increment value when IsInc is set and a fixed value otherwise.
        /// </summary>
        public List<AFPCreateFeatureAttributeRule> AttributeRules = new List<AFPCreateFeatureAttributeRule>();
        public AFPCreateFeatureOptions Options { get; set; } = AFPCreateFeatureOptions.OnMissingFeature;

        /// <summary>
        /// Read only by the AFPRefLinkPartFeatureRule tag, which builds one subrule per entry; an
        /// empty list gives that rule no subrules at all.
        /// </summary>
        public List<double> LaneValues { get; set; } = new List<double>();


        public System.Globalization.CultureInfo Culture => System.Globalization.CultureInfo.InvariantCulture;

        public int Order { get; set; }

        /// <summary>
        /// Compared exactly and case-sensitively against the tag strings in Run; a tag that matches
        /// none of them makes Run create nothing and still return true.
        /// </summary>
        public virtual string Tag { get; set; } = "";

        /// <summary>
        /// When non-empty, OnSelectFeature queries these feature types instead of
        /// TargetFeatureTypeId.
        /// </summary>
        public List<int> TargetFeatureTypes { get; set; } = new List<int>();

        /// <summary>
        /// Keyed by attribute type id; the pair holds the required attribute value as Key and a
        /// feature reference id as Value. OnSelectFeature compares only the Key, while SaveToXml
        /// stores both parts.
        /// </summary>
        public Dictionary<int, KeyValuePair<int, int>> AttributeConditions { get; set; } = new Dictionary<int, KeyValuePair<int, int>>();

        /// <summary>
        /// Passed to the FunksjonellVegklasse rule when IsClone is set;
        /// InitSpecialAttributeCondition and LoadFromXml both append to it.
        /// </summary>
        public List<AFPSpecialAttributeValueCondition> SpecialAttributeValueCondition { get; set; } = new List<AFPSpecialAttributeValueCondition>();

        public string Guid { get; set; } = "";
        public AFPCreateFeatureRule()
        {
            // Each new instance gets a fresh identifier; LoadFromXml does not read one, so a
            // loaded rule keeps the value assigned here.
            Guid = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Builds the rule class named by Tag, lets it derive its input from fSet and creates
        /// features from startDate. The model argument is used only by OnSelectFeature for the
        /// condition-based tag. Returns true on every path that does not throw.
        /// </summary>
        public virtual bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
        {
            // The two subrule-based tags go to the else branch, because their attribute rules are
            // attached to each subrule rather than gathered into one default set.
            if ((Tag != "AFPFeatureBaseConditionFeatureRule")&&(Tag!="AFPRefLinkPartFeatureRule")) 
            {
                // Default attribute set built for every tag in this branch; only the
                // AFPSegmentationFeatureRule tag passes it on, as DefAttrSet.
                AFPAttributeRuleSet set = new AFPAttributeRuleSet();
                foreach (AFPCreateFeatureAttributeRule rule in AttributeRules)
                {
                    AFPAttributeRule regel = new AFPAttributeRule();
                    regel.AttributeTypeId = rule.TypeId;
                    if (rule.IsInc)
                    {
                        regel.AttributeValue = new AFPIncrementAttributeValue(rule.Value, rule.Step);
                    }
                    else
                    {
                        regel.AttributeValue = new AFPAttributeValue(rule.Value);
                    }
                    set.AddAttributeRule(regel);
                }

                if (Tag == "AFPSegmentationFeatureRule")
                {
                    var rule = new AFPSegmentationFeatureRule();
                    rule.FeatureTypeId = FeatureTypeId;
                    rule.Description = Description;
                    rule.DefAttrSet = set;
                    // When CreateInputDataSet returns null, the branch skips both CreateFeatures
                    // and the undo bracket.
                    AFPInputDataSet inputSet = rule.CreateInputDataSet(fSet);
                    if (inputSet != null)
                    {
                        var model1 = inputSet.Model;
                        // The bracket uses the model taken from the input set, not the model
                        // argument. The finally block ends the recording even if CreateFeatures
                        // throws, so a begun recording is never left open.
                        try
                        {
                            model1.UndoBeginRecordChanges("Automatic Feature Producer");
                            rule.CreateFeatures(inputSet, startDate);
                        }
                        finally
                        {
                            model1.UndoEndRecordChanges();
                        }
                    }
                }

                // Both tags build VegreferanseAutoCreateRule2.
                if ((Tag == "VegreferanseAutoCreateRule") || (Tag == "VegreferanseAutoCreateRule_NoNumber"))
                {
                    var rule = new VegreferanseAutoCreateRule2();
                    rule.FeatureTypeId = FeatureTypeId;
                    rule.Description = Description;
                    // The only difference between the two tags: the _NoNumber tag turns
                    // ApplyWhenNoNumber on.
                    rule.ApplyWhenNoNumber = Tag == "VegreferanseAutoCreateRule_NoNumber";
                    AFPInputDataSet inputSet = rule.CreateInputDataSet(fSet);
                    if (inputSet != null)
                    {
                        var model1 = inputSet.Model;
                        try
                        {
                            model1.UndoBeginRecordChanges("Automatic Feature Producer");

                            rule.CreateFeatures(inputSet, startDate);
                        }
                        finally
                        {
                            model1.UndoEndRecordChanges();
                        }
                    }

                }
                
                // Builds FunksjonellVegklasseAutoCreateRule from FeatureTypeId and Description,
                // plus the special conditions when IsClone is set.
                if (Tag == "FunksjonellVegklasseAutoCreateRule")
                {
                    var rule = new FunksjonellVegklasseAutoCreateRule();
                    rule.FeatureTypeId = this.FeatureTypeId;
                    rule.Description = this.Description;
                    if (IsClone)
                    {
                        rule.AttributeValueCondition = this.SpecialAttributeValueCondition;
                    }
                    AFPInputDataSet inputSet = rule.CreateInputDataSet(fSet);
                    if (inputSet != null)
                    {
                        var model1 = inputSet.Model;
                        try
                        {
                            model1.UndoBeginRecordChanges("Automatic Feature Producer");
                            rule.CreateFeatures(inputSet, startDate);
                        }
                        finally
                        {
                            model1.UndoEndRecordChanges();
                        }
                    }
                }
                if (Tag == "InnkjøringForbudtAutoMakeRule")
                {
                    // The feature type id goes in through the constructor here rather than through
                    // a property.
                    var rule = new InnkjøringForbudtAutoMakeRule2(FeatureTypeId);
                    rule.Description = Description;
                    AFPInputDataSet inputSet = rule.CreateInputDataSet(fSet);
                    if (inputSet != null)
                    {
                        var model1 = inputSet.Model;
                        try
                        {
                            model1.UndoBeginRecordChanges("Automatic Feature Producer");

                            rule.CreateFeatures(inputSet, startDate);
                        }
                        finally
                        {
                            model1.UndoEndRecordChanges();
                        }
                    }
                }
                if (Tag == "TillattKjøreretningAutoMakeRule")
                {
                    // This tag builds the same InnkjøringForbudtAutoMakeRule2 with the same
                    // settings as the InnkjøringForbudtAutoMakeRule branch above.
                    var rule = new InnkjøringForbudtAutoMakeRule2(FeatureTypeId);
                    rule.Description = Description;
                    AFPInputDataSet inputSet = rule.CreateInputDataSet(fSet);
                    if (inputSet != null)
                    {
                        var model1 = inputSet.Model;
                        try
                        {
                            model1.UndoBeginRecordChanges("Automatic Feature Producer");
                            rule.CreateFeatures(inputSet, startDate);
                        }
                        finally
                        {
                            model1.UndoEndRecordChanges();
                        }
                    }
                }
                // Builds GateAutoCreateRule with the feature type id passed to its constructor.
                if (Tag == "GateAutoCreateRule")
                {
                    var rule = new GateAutoCreateRule( FeatureTypeId);
                    rule.Description = Description;
                    AFPInputDataSet inputSet = rule.CreateInputDataSet(fSet);
                    if (inputSet != null)
                    {
                        var model1 = inputSet.Model;
                        try
                        {
                            model1.UndoBeginRecordChanges("Automatic Feature Producer");

                            rule.CreateFeatures(inputSet, startDate);
                        }
                        finally
                        {
                            model1.UndoEndRecordChanges();
                        }
                    }
                }


                // Builds CreateFeatureFromHeightDifference with the feature type id passed to its
                // constructor.
                if (Tag == "AFPCreateFeatFromDifferenceHeightRule")
                {
                    var rule = new CreateFeatureFromHeightDifference(FeatureTypeId);
                    rule.Description = Description;
                    AFPInputDataSet inputSet = rule.CreateInputDataSet(fSet);
                    if (inputSet != null)
                    {
                        var model1 = inputSet.Model;
                        try
                        {
                            model1.UndoBeginRecordChanges("Automatic Feature Producer");
                            rule.CreateFeatures(inputSet, startDate);
                        }
                        finally
                        {
                            model1.UndoEndRecordChanges();
                        }
                    }
                }
                // This tag is served by VegreferanseAutoCreateRule3, set up with FeatureTypeId and
                // Description only.
                if (Tag == "UpdateVegreferanseWhenChangedVegsystemOrStrekning")
                {
                    var rule = new VegreferanseAutoCreateRule3();
                    rule.FeatureTypeId = FeatureTypeId;
                    rule.Description = Description;
                    AFPInputDataSet inputSet = rule.CreateInputDataSet(fSet);
                    if (inputSet != null)
                    {
                        var model1 = inputSet.Model;
                        try
                        {
                            model1.UndoBeginRecordChanges("Automatic Feature Producer");

                            rule.CreateFeatures(inputSet, startDate);
                        }
                        finally
                        {
                            model1.UndoEndRecordChanges();
                        }
                    }
                }
            }
            else
            {
                if (Tag == "AFPFeatureBaseConditionFeatureRule")
                {
                    // Condition-based rule: features are created with respect to existing features
                    // chosen by OnSelectFeature.
                    var rule = new AFPFeatureBaseConditionFeatureRule();
                    rule.Description = Description;
                    rule.FeatureTypeId = FeatureTypeId;
                    AFPSubRule subR = new AFPSubRule();
                    // A fresh rule may already hold subrules; reusing the first one makes
                    // OnSelectFeature, which reads SubRules[0], and the attribute rules below act
                    // on the same subrule. Otherwise the new subrule is added before
                    // OnSelectFeature runs.
                    if(rule.SubRules.Count > 0)
                    {
                        subR = rule.SubRules[0];
                    }
                    else
                    {
                        rule.SubRules.Add(subR);
                    }

                    // Must run after the subrule is in place. It returns without selecting
                    // anything when model is null or the first subrule's condition is not an
                    // ExistFeatureCondition.
                    OnSelectFeature(rule, model);

                    foreach (AFPCreateFeatureAttributeRule r in AttributeRules)
                    {
                        AFPAttributeRule regel = new AFPAttributeRule();
                        regel.AttributeTypeId = r.TypeId;
                        if (r.IsInc)
                        {
                            regel.AttributeValue = new AFPIncrementAttributeValue(r.Value, r.Step);
                        }
                        else
                        {
                            regel.AttributeValue = new AFPAttributeValue(r.Value);
                        }
                        // The attribute rules go onto the subrule here, not into a default set as
                        // in the other branch.
                        subR.AttrRules.AddAttributeRule(regel);
                    }
                    
                    AFPInputDataSet inputSet = rule.CreateInputDataSet(fSet);
                    if (inputSet != null)
                    {
                        var model1 = inputSet.Model;
                        try
                        {
                            model1.UndoBeginRecordChanges("Automatic Feature Producer");
                            rule.CreateFeatures(inputSet, startDate);
                        }
                        finally
                        {
                            model1.UndoEndRecordChanges();
                        }
                    }
                }
                // Builds AFPRefLinkPartFeatureRule2 with one lane-conditioned subrule per entry in
                // LaneValues.
                if (Tag == "AFPRefLinkPartFeatureRule")
                {
                    var rule = new AFPRefLinkPartFeatureRule2();
                    rule.Description = Description;
                    rule.FeatureTypeId = FeatureTypeId;
                    // For example, LaneValues [1, 2] gives two subrules with Lane "1" and "2", and
                    // each gets its own newly built copy of every attribute rule.
                    foreach(double vl in LaneValues)
                    {
                        AFPSubRule subR = new AFPSubRule();
                        // The new subrule's condition is kept when it already is a
                        // RefLinkPartLaneCondition; otherwise a new one replaces it.
                        RefLinkPartLaneCondition condition = subR.Condition as RefLinkPartLaneCondition;

                        if (condition == null)
                        {
                            condition = new RefLinkPartLaneCondition();
                        }

                        // Uses the current culture, so in some cultures a fractional value such as
                        // 1.5 is written with a comma.
                        condition.Lane = vl.ToString();
                        subR.Condition = condition;

                        foreach (AFPCreateFeatureAttributeRule r in AttributeRules)
                        {
                            AFPAttributeRule regel = new AFPAttributeRule();
                            regel.AttributeTypeId = r.TypeId;
                            if (r.IsInc)
                            {
                                regel.AttributeValue = new AFPIncrementAttributeValue(r.Value, r.Step);
                            }
                            else
                            {
                                regel.AttributeValue = new AFPAttributeValue(r.Value);
                            }
                            subR.AttrRules.AddAttributeRule(regel);
                        }
                        rule.SubRules.Add(subR);
                    }

                    AFPInputDataSet inputSet = rule.CreateInputDataSet(fSet);
                    if (inputSet != null)
                    {
                        var model1 = inputSet.Model;
                        try
                        {
                            model1.UndoBeginRecordChanges("Automatic Feature Producer");
                            rule.CreateFeatures(inputSet, startDate);
                        }
                        finally
                        {
                            model1.UndoEndRecordChanges();
                        }
                    }
                }
                    
            }
            return true;
        }

        /// <summary>
        /// Sets which existing features the condition rule builds on: the model's features of the
        /// target feature types (TargetFeatureTypes, or TargetFeatureTypeId when that list is
        /// empty) that hold, for every attribute condition, its value (an integer or the id of an
        /// enumerated value). They go into the selection of the rule's exist-feature condition.
        /// </summary>
        protected virtual void OnSelectFeature(AFPFeatureBaseConditionFeatureRule rule, QuadriModel model)
        {
            // Only the first subrule is examined, and only when its condition is an
            // ExistFeatureCondition.
            ExistFeatureCondition exist = rule.SubRules.Count > 0 ? rule.SubRules[0].Condition as ExistFeatureCondition : null;
            if (exist == null || model == null)
            {
                return;
            }
            // Falls back to a one-element list holding TargetFeatureTypeId, which is 0 when it was
            // never set or loaded.
            List<int> types = TargetFeatureTypes.Count > 0 ? TargetFeatureTypes : new List<int> { TargetFeatureTypeId };
            QuadriFeatureSet features = model.Project.GetFeatures(new QuadriFeatureQuery(0, types), true);
            for (int i = 0; i < features.Count; i++)
            {
                QuadriFeatureItem feature = features.GetItem(i);
                // A feature passes only if every attribute condition holds; the enumerated value
                // id is tried first, and the integer value only when the id is null. For example,
                // the condition {5: (3, 0)} keeps features whose attribute 5 has enum id 3, or,
                // without an enum id, integer value 3. With AttributeConditions empty, All is
                // true, so every queried feature is selected.
                if (AttributeConditions.All(c => (FeatureUtils.GetEnumValueId(feature, c.Key) ?? FeatureUtils.GetIntValue(feature, c.Key)) == c.Value.Key))
                {
                    // Appends to the existing selection without clearing it.
                    exist.Selection.Items.Add(feature);
                }
            }
        }

        /// <summary>
        /// Appends 26 fixed entries to SpecialAttributeValueCondition without clearing it, so
        /// calling it twice, or after LoadFromXml, leaves repeated entries. The arguments follow
        /// the order LoadFromXml uses: value, TypeVeg, Vegkategori, then the optional VegnummerMin
        /// and VegnummerMax, with null where no bound is given.
        /// </summary>
        public void InitSpecialAttributeCondition()
        {
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(0, 19287, 19024));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(0, 19287, 19025));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(1, 19288, 19025, null, 100));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(1, 19289, 19025, null, 100));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(1, 19290, 19025, null, 100));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(2, 19288, 19025, 99, 1000));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(2, 19289, 19025, 99, 1000));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(2, 19290, 19025, 99, 1000));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(3, 19288, 19026, null, 99));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(3, 19289, 19026, null, 99));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(3, 19290, 19026, null, 99));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(4, 19288, 19026, 99, 1000));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(4, 19289, 19026, 99, 1000));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(4, 19290, 19026, 99, 1000));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(5, 19288, 19026, 1000, null));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(5, 19289, 19026, 1000, null));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(5, 19290, 19026, 1000, null));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(6, 19288, 19027));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(6, 19289, 19027));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(6, 19290, 19027));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(7, 19288, 19028));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(7, 19289, 19028));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(7, 19290, 19028));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(8, 19288, 19029));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(8, 19289, 19029));
            SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(8, 19290, 19029));
        }

        /// <summary>
        /// Reads the elements SaveToXml writes. AttributeRules, AttributeConditions and
        /// SpecialAttributeValueCondition are appended to, while TargetFeatureTypes and LaneValues
        /// are replaced. Tag, Name, Description, FeatureTypeId and the other properties are not
        /// read here.
        /// </summary>
        public virtual void LoadFromXml(XmlElement thisObjectXml)
        {


            XmlNode attRulesNode = thisObjectXml.SelectSingleNode("AttributeRules");
            if (attRulesNode != null)
            {
                // Each Rule element becomes one AFPCreateFeatureAttributeRule; a missing Type or
                // Step child gives 0.
                foreach (XmlNode attRuleNode in attRulesNode.SelectNodes("Rule"))
                {
                    int type = XmlUtils.GetChildNodeInt(attRuleNode, "Type", 0);
                    string value = XmlUtils.GetChildNodeText(attRuleNode, "Value");
                    string incStr = XmlUtils.GetChildNodeText(attRuleNode, "Inc");
                    int step = XmlUtils.GetChildNodeInt(attRuleNode, "Step", 0);

                    // IsInc is set only when the Inc text equals "true" in any letter case;
                    // SaveToXml writes "true" or "false".
                    var car = new AFPCreateFeatureAttributeRule()
                    {
                        TypeId = type,
                        Value = value,
                        IsInc = incStr.ToLower() == "true",
                        Step = step
                    };
                    AttributeRules.Add(car);
                }
            }

            // A missing TargetFeatureType element gives 0.
            TargetFeatureTypeId = XmlUtils.GetChildNodeInt(thisObjectXml, "TargetFeatureType", 0);

            string targetFeatureTypes = XmlUtils.GetChildNodeText(thisObjectXml, "TargetFeatureTypes");
            // Cleared before reading, so loading again replaces the list rather than extending it.
            TargetFeatureTypes.Clear();
            if (!string.IsNullOrEmpty(targetFeatureTypes))
            {
                // Split on ";", so "12;15" gives [12, 15]; an empty part, such as one left by a
                // trailing ";", makes Convert.ToInt32 throw FormatException.
                var res = targetFeatureTypes.Split(";".ToCharArray()).Select(x => Convert.ToInt32(x));
                if (res.Count() > 0)
                {
                    TargetFeatureTypes.AddRange(res.ToArray());
                }
            }

            string lanestr = XmlUtils.GetChildNodeText(thisObjectXml, "Lanes");
            // Cleared before reading, for the same reason as TargetFeatureTypes.
            LaneValues.Clear();
            if (!string.IsNullOrEmpty(lanestr))
            {
                // Parsed with the current culture, which matches the ToString used in SaveToXml.
                var res = lanestr.Split(";".ToCharArray()).Select(x => Convert.ToDouble(x));
                if (res.Count() > 0)
                {
                    LaneValues.AddRange(res.ToArray());
                }
            }


            XmlNode attCondNode = thisObjectXml.SelectSingleNode("AttributeConditions");
            if (attCondNode != null)
            {
                // A missing Attribute, FeatureReference or AttributeValue child gives 0.
                foreach (XmlNode attRuleNode in attCondNode.SelectNodes("Condition"))
                {
                    int attId = XmlUtils.GetChildNodeInt(attRuleNode, "Attribute", 0);
                    int refId = XmlUtils.GetChildNodeInt(attRuleNode, "FeatureReference", 0);
                    int value = XmlUtils.GetChildNodeInt(attRuleNode, "AttributeValue", 0);

                    // Stored as (value, refId), so Key is the attribute value that OnSelectFeature
                    // compares. A repeated Attribute id throws, because Dictionary.Add rejects an
                    // existing key.
                    AttributeConditions.Add(attId, new KeyValuePair<int, int>(value, refId));
                }
            }

            //Lading av Rv25 spesialkondisjon
            XmlNode specialAttCondNode = thisObjectXml.SelectSingleNode("SpecialAttributeConditions");
            if (specialAttCondNode != null)
            {
                // Each AttCondition element becomes one AFPSpecialAttributeValueCondition;
                // "Vegkaterori" is the element name as SaveToXml writes it.
                foreach (XmlNode attRuleNode in specialAttCondNode.SelectNodes("AttCondition"))
                {
                    int attValue = XmlUtils.GetChildNodeInt(attRuleNode, "Value", 0);
                    int typeVeg = XmlUtils.GetChildNodeInt(attRuleNode, "TypeVeg", 0);
                    int vegkatg = XmlUtils.GetChildNodeInt(attRuleNode, "Vegkaterori", 0);
                    string strvegNrMin = XmlUtils.GetChildNodeText(attRuleNode, "VegnummerMin");
                    string strvegNrMax = XmlUtils.GetChildNodeText(attRuleNode, "VegnummerMax");
                    int? vegNrMin = null;
                    int? vegNrMax = null;
                    // An empty or missing VegnummerMin leaves the bound null. Text that does not
                    // parse gives 0, because Int32.TryParse sets its out value to 0 on failure and
                    // so overwrites the -9999 start value.
                    if (!string.IsNullOrEmpty(strvegNrMin))
                    {
                        int res = -9999;
                        Int32.TryParse(strvegNrMin, out res);
                        vegNrMin = res;
                    }
                    // Same handling as VegnummerMin: empty means null, and unparseable text gives
                    // 0.
                    if (!string.IsNullOrEmpty(strvegNrMax))
                    {
                        int res = -9999;
                        Int32.TryParse(strvegNrMax, out res);
                        vegNrMax = res;
                    }
                    
                    SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(attValue, typeVeg, vegkatg, vegNrMin, vegNrMax));
                }
            }
        }

        /// <summary>
        /// Adds child elements to ruleNode under the names LoadFromXml reads. Only
        /// TargetFeatureTypeId and the collections are written; Tag, Name, Description and
        /// FeatureTypeId are not written here.
        /// </summary>
        public virtual void SaveToXml(XmlElement ruleNode)
        {
            // The container is written even when AttributeRules is empty, and LoadFromXml then
            // finds no Rule children.
            XmlElement attribrN = XmlUtils.AddElementTo(ruleNode, "AttributeRules");
            for (int i = 0; i < AttributeRules.Count; ++i)
            {
                AFPCreateFeatureAttributeRule r = AttributeRules[i];
                XmlElement n = XmlUtils.AddElementTo(attribrN, "Rule");
                XmlUtils.AddElementTo(n, "Type", r.TypeId.ToString());
                XmlUtils.AddElementTo(n, "Value", r.Value.ToString());
                // Written in lower case; LoadFromXml compares it case-insensitively.
                XmlUtils.AddElementTo(n, "Inc", r.IsInc ? "true" : "false");
                XmlUtils.AddElementTo(n, "Step", r.Step.ToString());
            }

            XmlUtils.AddElementTo(ruleNode, "TargetFeatureType", TargetFeatureTypeId.ToString());

            // Joined with ";", so [12, 15] gives "12;15"; an empty list gives an empty element,
            // which LoadFromXml reads as no types.
            string targetFeatureTypes = string.Join(";", TargetFeatureTypes.Select(x => x.ToString()));
            XmlUtils.AddElementTo(ruleNode, "TargetFeatureTypes", targetFeatureTypes);

            // Uses the current culture's number format, the same one LoadFromXml parses with.
            string lanes = string.Join(";", LaneValues.Select(x => x.ToString()));
            XmlUtils.AddElementTo(ruleNode, "Lanes", lanes);


            XmlElement attCondN = XmlUtils.AddElementTo(ruleNode, "AttributeConditions");
            foreach (var cond in AttributeConditions)
            {
                XmlElement n = XmlUtils.AddElementTo(attCondN, "Condition");
                XmlUtils.AddElementTo(n, "Attribute", cond.Key.ToString());
                var v = cond.Value;
                // The pair's Value is the feature reference and its Key the attribute value,
                // matching the (value, refId) order that LoadFromXml builds.
                XmlUtils.AddElementTo(n, "FeatureReference", v.Value.ToString());
                XmlUtils.AddElementTo(n, "AttributeValue", v.Key.ToString());
            }

            //Lagring av Rv25 spesialkondisjon
            XmlElement specialattCondN = XmlUtils.AddElementTo(ruleNode, "SpecialAttributeConditions");
            foreach (var cond in SpecialAttributeValueCondition)
            {
                XmlElement n = XmlUtils.AddElementTo(specialattCondN, "AttCondition");
                XmlUtils.AddElementTo(n, "Value", cond.AttributeValue.ToString());
                XmlUtils.AddElementTo(n, "TypeVeg", cond.TypeVegValue.ToString());
                XmlUtils.AddElementTo(n, "Vegkaterori", cond.VegkategoriValue.ToString());
                // A null bound is written as an empty element, which LoadFromXml reads back as
                // null.
                if(cond.VegnummerMin !=null)
                    XmlUtils.AddElementTo(n, "VegnummerMin", cond.VegnummerMin.ToString());
                else
                    XmlUtils.AddElementTo(n, "VegnummerMin", string.Empty);

                if (cond.VegnummerMax != null)
                    XmlUtils.AddElementTo(n, "VegnummerMax", cond.VegnummerMax.ToString());
                else
                    XmlUtils.AddElementTo(n, "VegnummerMax", string.Empty);
            }
        }

        /// <summary>
        /// Same tag dispatch as the other Run, but each built rule gets the model and query
        /// directly, and the undo bracket wraps the model argument. Only the FunksjonellVegklasse,
        /// Gate, InnkjøringForbudt, TillattKjøreretning, segmentation and the two subrule-based
        /// tags are handled. Any other tag, including the Vegreferanse ones and
        /// AFPCreateFeatFromDifferenceHeightRule, creates nothing and returns true.
        /// </summary>
        public bool Run(QuadriModel model, DateTime startDate, QuadriNetElementQuery query)
        {
            if ((Tag != "AFPFeatureBaseConditionFeatureRule") && (Tag != "AFPRefLinkPartFeatureRule"))
            {
                // As in the other overload, only the segmentation branch uses this set, as
                // DefAttrSet.
                AFPAttributeRuleSet set = new AFPAttributeRuleSet();
                foreach (AFPCreateFeatureAttributeRule rule in AttributeRules)
                {
                    AFPAttributeRule regel = new AFPAttributeRule();
                    regel.AttributeTypeId = rule.TypeId;
                    if (rule.IsInc)
                    {
                        regel.AttributeValue = new AFPIncrementAttributeValue(rule.Value, rule.Step);
                    }
                    else
                    {
                        regel.AttributeValue = new AFPAttributeValue(rule.Value);
                    }
                    set.AddAttributeRule(regel);
                }

                if (Tag == "FunksjonellVegklasseAutoCreateRule")
                {
                    var rule = new FunksjonellVegklasseAutoCreateRule();
                    rule.FeatureTypeId = this.FeatureTypeId;
                    rule.Description = this.Description;
                    if (IsClone)
                    {
                        rule.AttributeValueCondition = this.SpecialAttributeValueCondition;
                    }
                    // There is no input-set step here, so a matching tag always runs the bracket
                    // and CreateFeatures. The finally block ends the recording even when
                    // CreateFeatures throws.
                    try
                    {
                        model.UndoBeginRecordChanges("Automatic Feature Producer");
                        rule.CreateFeatures(model, query, startDate);
                    }
                    finally
                    {
                        model.UndoEndRecordChanges();
                    }
                }
                if (Tag == "GateAutoCreateRule")
                {
                    // The feature type id is given both to the constructor and to the property
                    // below.
                    var rule = new GateAutoCreateRule(FeatureTypeId);
                    rule.Description = Description;
                    rule.FeatureTypeId = FeatureTypeId;
                    try
                    {
                        model.UndoBeginRecordChanges("Automatic Feature Producer");
                        rule.CreateFeatures(model, query, startDate);
                    }
                    finally
                    {
                        model.UndoEndRecordChanges();
                    }
                }
                if (Tag == "InnkjøringForbudtAutoMakeRule")
                {
                    var rule = new InnkjøringForbudtAutoMakeRule2(FeatureTypeId);
                    rule.Description = Description;
                    try
                    {
                        model.UndoBeginRecordChanges("Automatic Feature Producer");
                        rule.CreateFeatures(model, query, startDate);
                    }
                    finally
                    {
                        model.UndoEndRecordChanges();
                    }
                }
                if (Tag == "TillattKjøreretningAutoMakeRule")
                {
                    // Builds the same InnkjøringForbudtAutoMakeRule2 with the same settings as the
                    // InnkjøringForbudtAutoMakeRule branch above.
                    var rule = new InnkjøringForbudtAutoMakeRule2(FeatureTypeId);
                    rule.Description = Description;
                    try
                    {
                        model.UndoBeginRecordChanges("Automatic Feature Producer");
                        rule.CreateFeatures(model, query, startDate);
                    }
                    finally
                    {
                        model.UndoEndRecordChanges();
                    }
                }
                if (Tag == "AFPSegmentationFeatureRule")
                {
                    var rule = new AFPSegmentationFeatureRule();
                    rule.FeatureTypeId = FeatureTypeId;
                    rule.Description = Description;
                    rule.DefAttrSet = set;
                    try
                    {
                        model.UndoBeginRecordChanges("Automatic Feature Producer");
                        rule.CreateFeatures(model, query, startDate);
                    }
                    finally
                    {
                        model.UndoEndRecordChanges();
                    }
                }
            }
            else
            {
                if (Tag == "AFPFeatureBaseConditionFeatureRule")
                {
                    var rule = new AFPFeatureBaseConditionFeatureRule();
                    rule.Description = Description;
                    rule.FeatureTypeId = FeatureTypeId;
                    AFPSubRule subR = new AFPSubRule();
                    // Reuses an existing first subrule for the same reason as in the other
                    // overload, so OnSelectFeature and the attribute rules share it.
                    if (rule.SubRules.Count > 0)
                    {
                        subR = rule.SubRules[0];
                    }
                    else
                    {
                        rule.SubRules.Add(subR);
                    }

                    // The existing features come from the whole project through OnSelectFeature,
                    // whatever query selects.
                    OnSelectFeature(rule, model);

                    foreach (AFPCreateFeatureAttributeRule r in AttributeRules)
                    {
                        AFPAttributeRule regel = new AFPAttributeRule();
                        regel.AttributeTypeId = r.TypeId;
                        if (r.IsInc)
                        {
                            regel.AttributeValue = new AFPIncrementAttributeValue(r.Value, r.Step);
                        }
                        else
                        {
                            regel.AttributeValue = new AFPAttributeValue(r.Value);
                        }
                        subR.AttrRules.AddAttributeRule(regel);
                    }

                    try
                    {
                        model.UndoBeginRecordChanges("Automatic Feature Producer");
                        rule.CreateFeatures(model, query, startDate);
                    }
                    finally
                    {
                        model.UndoEndRecordChanges();
                    }
                }
                if (Tag == "AFPRefLinkPartFeatureRule")
                {
                    var rule = new AFPRefLinkPartFeatureRule2();
                    rule.Description = Description;
                    rule.FeatureTypeId = FeatureTypeId;
                    // One subrule per lane value, each with its own lane condition and its own
                    // copies of the attribute rules; an empty LaneValues list adds none.
                    foreach (double vl in LaneValues)
                    {
                        AFPSubRule subR = new AFPSubRule();
                        RefLinkPartLaneCondition condition = subR.Condition as RefLinkPartLaneCondition;

                        if (condition == null)
                        {
                            condition = new RefLinkPartLaneCondition();
                        }

                        condition.Lane = vl.ToString();
                        subR.Condition = condition;

                        foreach (AFPCreateFeatureAttributeRule r in AttributeRules)
                        {
                            AFPAttributeRule regel = new AFPAttributeRule();
                            regel.AttributeTypeId = r.TypeId;
                            if (r.IsInc)
                            {
                                regel.AttributeValue = new AFPIncrementAttributeValue(r.Value, r.Step);
                            }
                            else
                            {
                                regel.AttributeValue = new AFPAttributeValue(r.Value);
                            }
                            subR.AttrRules.AddAttributeRule(regel);
                        }
                        rule.SubRules.Add(subR);
                    }

                    try
                    {
                        model.UndoBeginRecordChanges("Automatic Feature Producer");
                        rule.CreateFeatures(model, query, startDate);
                    }
                    finally
                    {
                        model.UndoEndRecordChanges();
                    }
                }

            }
            return true;
        }
    }
}
