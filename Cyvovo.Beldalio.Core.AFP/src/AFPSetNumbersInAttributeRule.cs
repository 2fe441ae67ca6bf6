/*
 * Assigns running numbers to one attribute of the features in a feature set, once for each
 * configured attribute rule. Run wraps the whole pass in one model update and one undo record,
 * then picks a path from NumberMethod: the set's own order, or the order returned by
 * QuadriHelper.OrderingFeatureByNetwork, optionally split into two interleaved sequences by side
 * position. Every path skips read-only and version-ended features and writes through
 * ApplyRunningCode, which logs and counts each write. The written and read-only counts are shared
 * through ref parameters and logged once at the end. LoadFromXml and SaveToXml persist the same
 * settings under matching attribute and element names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Cyvovo.Core.Application;
using Cyvovo.Core.Log;
using Cyvovo.Core.Model;
using Cyvovo.Beldalio.Core.Math;
using Cyvovo.Beldalio.Core.AFP.Properties;
using System.Globalization;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPSetNumbersInAttributeRule : AFPSetValueOnAttributesRule
    {
        public override string Tag { get; set; } = "AFPSetNumbersInAttributeRule";

        /// <summary>
        /// Affects both where input-order numbering starts (see NumberingByOrderOfInput) and,
        /// through IsKeepExistingNumber, whether an attribute already present is left untouched.
        /// </summary>
        public NumberingOption NumberOption { get; set; } = NumberingOption.KeepExistingNumbers;

        /// <summary>
        /// The even/odd path truncates this to an integer and derives both side sequences from it.
        /// </summary>
        public double StartValue { get; set; } = 1;

        /// <summary>
        /// Used by the two single-sequence paths only; the even/odd path always advances each side
        /// by 2.
        /// </summary>
        public double Step { get; set; } = 1;

        public NumberingMethod NumberMethod { get; set; }

        public bool UseEvenOdd { get; set; }

        /// <summary>
        /// Each rule is numbered in its own pass. An empty list makes Run return without touching
        /// the model.
        /// </summary>
        public List<AttributeRule> Attributes = new List<AttributeRule>();

        private IUserLog m_Logger;

        public AFPSetNumbersInAttributeRule()
        {
            m_Logger = ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod() .DeclaringType);
        }

        /// <summary>
        /// Read only when EnablePrefix is true. Besides the prefix text, GetPrefix reports whether
        /// numbering should restart at the current feature.
        /// </summary>
        public PrefixForNumbering Prefix
        {
            set { m_prefix = value; }
            get { return m_prefix; }
        }
        
        protected PrefixForNumbering m_prefix;

        public bool EnablePrefix { get; set; }

        public override bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
        {
            // Nothing to do still counts as success, so true is returned.
            if (Attributes.Count == 0
                || fSet == null) return true; // fSet will not be null when user Run by action
            QuadriFeatureSet inputFeatures = fSet; 
            if (inputFeatures.Count == 0) return true;

            int featureCount = 0;
            int readOnlyCount = 0;
            try
            {
                // Each Begin call is paired with its End call in the finally block, so the undo
                // record and update are closed even when numbering throws. The count messages are
                // then still logged, showing only the writes made so far.
                model.BeginUpdate();
                model.UndoBeginRecordChanges(Name);
                switch (NumberMethod)
                {
                    case NumberingMethod.OrderOfInputData:
                        foreach (var req in Attributes)
                        {
                            // A rule that ignores feature type passes 0, which
                            // NumberingByOrderOfInput treats as matching every type.
                            NumberingByOrderOfInput(inputFeatures,
                                                    req.IgnoreFeatureType ? 0 : req.FeatureTypeId,
                                                    req.AttributeTypeId,
                                                    ref featureCount,
                                                    ref readOnlyCount);
                        }
                        break;
                    // Any method other than OrderOfInputData follows the network order.
                    default:
                        if (UseEvenOdd)
                        {
                            NumberingByOrderOfRefLinkByEventOdd(inputFeatures, ref featureCount, ref readOnlyCount);
                        }
                        else
                        {
                            NumberingByOrderOfRefLink(inputFeatures, ref featureCount, ref readOnlyCount);
                        }
                        break;
                }
            }
            finally
            {
                model.UndoEndRecordChanges();
                model.EndUpdate();
                // The read-only message is logged only when such features were met. With several
                // rules, each read-only feature is counted once per rule.
                if (readOnlyCount > 0)
                    m_Logger.InfoFormat(Properties.Resources.AFPMF_UpdateReadonlyFeature, readOnlyCount);
                m_Logger.InfoFormat(Resources.AFPMF_UpdatedCountMsg, featureCount);
            }
            return true;
        }

        /// <summary>
        /// Walks the features in the order from OrderingFeatureByNetwork, using its keys as feature
        /// ids to look up items in the input set. The number restarts at StartValue for every rule,
        /// and NumberOption does not move the start. For example, StartValue 1 and Step 2 give 1,
        /// 3, 5 to the matching features.
        /// </summary>
        protected void NumberingByOrderOfRefLink(QuadriFeatureSet inputFeatures, ref int featureCount, ref int readonlyFeatureCount)
        {
            var features = QuadriHelper.OrderingFeatureByNetwork(inputFeatures);

            for (int t = 0, n = Attributes.Count; t < n; t++)
            {
                var req = Attributes[t];
                double number = StartValue;

                foreach (var kv in features)
                {
                    var fId = kv.Key;
                    var feature = inputFeatures.GetItemFromID(fId) as QuadriFeatureItem;
                    if (feature.ReadOnly)
                    {
                        readonlyFeatureCount++;
                        continue;
                    }

                    if (feature.VersionEndDate.HasValue) continue;

                    if (!req.IgnoreFeatureType && feature.FeatureTypeId != req.FeatureTypeId)
                        continue;

                    // Check pre-fix
                    string prefix = null;
                    if (EnablePrefix && m_prefix != null)
                    {
                        bool isReset;
                        // The prefix goes into the stored value. A reset gives this feature
                        // StartValue, and the count continues from there.
                        prefix = m_prefix.GetPrefix(feature, out isReset);
                        if (isReset) number = StartValue;
                    }

                    ApplyRunningCode(feature, number, req.AttributeTypeId, ref featureCount, prefix);
                    // Advances even when ApplyRunningCode kept an existing value, so kept features
                    // leave gaps in the sequence, unlike the input-order path.
                    number += Step;
                }
            }
        }

        /// <summary>
        /// Keeps two sequences that start as consecutive integers and each advance by 2. Right and
        /// unknown-side features take one sequence and all other sides take the other, so the two
        /// sides interleave, as in odd and even house numbers. Prefixes are consulted only for
        /// their reset flag and are never written.
        /// </summary>
        protected void NumberingByOrderOfRefLinkByEventOdd(QuadriFeatureSet inputFeatures, ref int featureCount, ref int readonlyFeatureCount)
        {
            var lineFeatures = Cyvovo.Beldalio.Core.Math.QuadriHelper.OrderingFeatureByNetwork(inputFeatures);

            for (int n = Attributes.Count, t = 0; t < n; t++)
            {
                var attr = Attributes[t];
                // The cast applies before the division. For example, StartValue 1 gives (int)2 / 2
                // = 1 on the left and 2 on the right, then 3, 5… and 4, 6…; StartValue 5 gives 3
                // and 4.
                int numberLeft = (int)(StartValue + 1) / 2;
                int numberRight = numberLeft + 1;

                foreach (var kv in lineFeatures)
                {
                    var fId = kv.Key;
                    var feature = inputFeatures.GetItemFromID(fId) as QuadriFeatureItem;
                    if (feature.ReadOnly)
                    {
                        readonlyFeatureCount++;
                        continue;
                    }

                    if (feature.VersionEndDate.HasValue) continue;

                    // Ignore FType
                    if (!attr.IgnoreFeatureType && feature.FeatureTypeId != attr.FeatureTypeId)
                        continue;

                    // The ordering value carries the side position that chooses the sequence.
                    var extent = kv.Value;
                    // Features on the Right or Unkown side take the numberRight sequence; the
                    // other side positions take numberLeft.
                    if (extent.SidePos == QuadriSidePosition.Right ||
                        extent.SidePos == QuadriSidePosition.Unkown)
                    {
                        if (EnablePrefix && m_prefix != null)
                        {
                            bool isReset;
                            m_prefix.GetPrefix(feature, out isReset);
                            // A reset restores only this side's sequence; the left sequence
                            // carries on.
                            if (isReset)
                                numberRight = (int)(StartValue + 1) / 2 + 1;
                        }

                        ApplyRunningCode(feature, numberRight, attr.AttributeTypeId, ref featureCount, prefix: null);
                        numberRight += 2;
                    }
                    else
                    {
                        if (EnablePrefix && m_prefix != null)
                        {
                            bool isReset;
                            m_prefix.GetPrefix(feature, out isReset);
                            // Likewise, this restores only the left sequence.
                            if (isReset)
                                numberLeft = (int)(StartValue + 1) / 2;
                        }

                        ApplyRunningCode(feature, numberLeft, attr.AttributeTypeId, ref featureCount, prefix: null);
                        numberLeft += 2;
                    }
                }
            }
        }

        /// <summary>
        /// Numbers features in the set's index order. fTypeId 0 matches any feature type. With
        /// KeepExistingNumbers, numbering continues after the highest number already in the set: a
        /// highest value of 7 and Step 1 start at 8. If no positive number is found, it starts at
        /// StartValue. KeepExistingNumbersButStartFromInput starts at StartValue but, like
        /// KeepExistingNumbers, still leaves existing attributes alone.
        /// </summary>
        protected void NumberingByOrderOfInput(QuadriFeatureSet inputFeatures, int fTypeId, int attrId, 
                                               ref int featureCount, ref int readonlyFeatureCount)
        {
            int n = inputFeatures.Count;
            double number = StartValue;
            if (NumberOption == NumberingOption.KeepExistingNumbers)
            {
                double s = FindHighestNumber(inputFeatures, attrId);
                if (s != 0)
                    number = s + Step;
            }

            for (int t = 0; t < n; t++)
            {
                var feature = inputFeatures.GetItemFromIndex(t);
                if (feature.ReadOnly)
                {
                    readonlyFeatureCount++;
                    continue;
                }

                if (feature.VersionEndDate.HasValue) continue;
                if (fTypeId != 0 && fTypeId != feature.FeatureTypeId) continue;

                // Check pre-fix
                string prefix = null;
                if (EnablePrefix && m_prefix != null)
                {
                    bool isReset;
                    prefix = m_prefix.GetPrefix(feature, out isReset);
                    // A reset returns to StartValue, not to the highest existing number plus Step.
                    if (isReset) number = StartValue;
                }

                if (ApplyRunningCode(feature, number, attrId, ref featureCount, prefix))
                {
                    // Because the number advances only on a write, kept or skipped features leave
                    // no gaps.
                    number += Step; // Only update number for next feature when it has been run
                }
            }
        }

        /// <summary>
        /// True for both keep options. ApplyRunningCode then skips any feature that already has the
        /// attribute, whatever its value.
        /// </summary>
        public bool IsKeepExistingNumber => NumberOption == NumberingOption.KeepExistingNumbers
                                            || NumberOption == NumberingOption.KeepExistingNumbersButStartFromInput;

        /// <summary>
        /// Returns false and writes nothing when the feature has no attribute collection, or when
        /// the attribute exists and a keep option is set. Otherwise it creates the attribute if
        /// needed, sets the number with the optional prefix, logs one entry naming the feature, and
        /// increments featureCount. The return value tells callers whether a number was used.
        /// </summary>
        private bool ApplyRunningCode(QuadriFeatureItem feature, double runningNumber, 
                                      int attId, ref int featureCount, string prefix)
        {
            var fAttrs = feature.Attributes;
            if (fAttrs == null) return false;

            QuadriBaseAttribute attr = null;
            if (fAttrs.TryGetAttribute(attId, out attr))
            {
                // Keep existing numbers
                if (IsKeepExistingNumber)
                    return false;
            }
            else
            {
                attr = fAttrs.CreateNewAttribute(attId);
            }

            FeatureUtils.SetValue(attr, runningNumber, prefix);
            // The message shows the feature id and the bare running number, without the prefix.
            var log = new UserLogItem(int.MaxValue, string.Format(Resources.AFP_UpdateFeatureRunningNumberMsg,
                                                                feature.FeatureId,
                                                                runningNumber))
            {
                Item = feature
            };
            m_Logger.Info(log);

            featureCount++;
            return true;
        }

        /// <summary>
        /// Scans every feature in the set, including read-only, version-ended and non-matching
        /// feature types. Values that do not parse as a double in the current culture are ignored.
        /// Because max starts at 0, negative numbers never count, and 0 means no usable number was
        /// found.
        /// </summary>
        private double FindHighestNumber(QuadriFeatureSet featureSet, int attId)
        {
            double max = 0;
            for (int i = 0, n = featureSet.Count; i < n; i++)
            {
                var fAttrs = featureSet.GetItemFromIndex(i).Attributes;
                if (fAttrs == null) continue;
                QuadriBaseAttribute attr = null;
                if (fAttrs.TryGetAttribute(attId, out attr))
                {
                    double nValue = 0;
                    if (double.TryParse(attr.GetValue()?.ToString(), out nValue))
                    {
                        if (nValue > max)
                            max = nValue;
                    }
                }
            }

            return max;
        }

        /// <summary>
        /// Absent startValue or step attributes fall back to 1; present ones are parsed in the
        /// invariant culture to match SaveToXml. Rules read here are added to whatever the
        /// Attributes list already holds.
        /// </summary>
        public override void LoadFromXml(XmlElement ruleNode)
        {
            base.LoadFromXml(ruleNode);

            // A missing attribute reads as an empty string, so UseEvenOdd becomes false.
            UseEvenOdd = string.Equals(ruleNode.GetAttribute("useEvenOdd"), "true", StringComparison.InvariantCultureIgnoreCase);
            
            if (ruleNode.HasAttribute("startValue"))
            {
                StartValue = double.Parse(ruleNode.GetAttribute("startValue"), NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            else
            {
                StartValue = 1;
            }

            if (ruleNode.HasAttribute("step"))
            {
                Step = double.Parse(ruleNode.GetAttribute("step"), NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            else
            {
                Step = 1;
            }

            if (ruleNode.HasAttribute("usePrefix"))
            {
                EnablePrefix = string.Compare(ruleNode.GetAttribute("usePrefix"), "true", true) == 0;
            }
            else
            {
                EnablePrefix = false;
            }

            PrefixForNumbering.Load(ref m_prefix, ruleNode, typeof(PrefixFromAncestor));
            int iNumberMethod = XmlUtils.GetChildNodeInt(ruleNode, "NumberMethod", 0);
            int iNumberOption = XmlUtils.GetChildNodeInt(ruleNode, "NumberOption", 0);
            // The stored integers are cast straight to the enums, with 0 passed as the default
            // when the element is absent.
            NumberMethod = (NumberingMethod)iNumberMethod;
            NumberOption = (NumberingOption)iNumberOption;

            var n = ruleNode.SelectSingleNode("Attributes");
            foreach (XmlNode node in n.SelectNodes("Rule"))
            {
                int param1 = XmlUtils.GetChildNodeInt(node, "FeatureTypeId", 0);
                int param2 = XmlUtils.GetChildNodeInt(node, "ResultAttributeTypeId", 0);
                // Read under the same attribute name that SaveToXml writes, so the two names must
                // change together.
                bool ignoreFTypeId = string.Equals(((XmlElement)node).GetAttribute("ingnoreFTypeId"), "true",
                                                     StringComparison.OrdinalIgnoreCase);
                Attributes.Add(new AttributeRule(param1, param2, ignoreFTypeId));
            }
        }

        /// <summary>
        /// Pairs a feature-type filter with the attribute type that receives the number.
        /// IgnoreFeatureType lets every feature type match.
        /// </summary>
        public class AttributeRule
        {
            public int FeatureTypeId;
            public int AttributeTypeId;
            public bool IgnoreFeatureType;

            public AttributeRule(int featureTypeId , int attributeTypeId, bool ignoreFeatureType = false)
            {
                FeatureTypeId = featureTypeId;
                AttributeTypeId = attributeTypeId;
                IgnoreFeatureType = ignoreFeatureType;
            }
        }

        /// <summary>
        /// Mirrors LoadFromXml. Numbers are written in the invariant culture and the enums as
        /// integers, so a saved rule loads back with the same values.
        /// </summary>
        public override void SaveToXml(XmlElement ruleNode)
        {
            base.SaveToXml(ruleNode);
            ruleNode.SetAttribute("useEvenOdd", UseEvenOdd ? "true" : "false");
            ruleNode.SetAttribute("startValue", StartValue.ToString(CultureInfo.InvariantCulture));
            ruleNode.SetAttribute("step", Step.ToString(CultureInfo.InvariantCulture));
            ruleNode.SetAttribute("usePrefix", EnablePrefix ? "true" : "false");

            PrefixForNumbering.Save(m_prefix, ruleNode);
            XmlUtils.AddElementTo(ruleNode, "NumberMethod", ((int)NumberMethod).ToString());
            XmlUtils.AddElementTo(ruleNode, "NumberOption", ((int)NumberOption).ToString());

            var n = XmlUtils.AddElementTo(ruleNode, "Attributes", null);
            for (int i = 0; i < Attributes.Count; i++)
            {
                var req = Attributes[i];
                var r = XmlUtils.AddElementTo(n, "Rule", null);
                XmlUtils.AddElementTo(r, "FeatureTypeId", req.FeatureTypeId.ToString());
                XmlUtils.AddElementTo(r, "ResultAttributeTypeId", req.AttributeTypeId.ToString());
                r.SetAttribute("ingnoreFTypeId", req.IgnoreFeatureType ? "true" : "false");
            }
        }
    }
}
