/*
 * Creates features of the rule's configured feature type on the parts of reference links that no
 * existing feature of that type covers. CreateInputDataSet builds the data set from a model and
 * query or from a feature set, and otherwise from the segment editor. The public CreateFeatures
 * filters the net elements down to eligible reference links inside a model update. For each link,
 * the private overload splits it by existing date-valid features and tries the sub-rules, then the
 * default attribute set, on every uncovered part. The public method stores the type name,
 * attribute types and location types in fields, which the private overload then reads.
 */
using System;
using System.Linq;
using Cyvovo.Core.Log;
using Cyvovo.Core.Model;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Beldalio.Core.UI.SegmentEditor;
using Cyvovo.Beldalio.Quadri.Interfaces.AttributeValueTypes;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPRefLinkPartFeatureRule : AFPFeatureRule
    {
        /// <summary>
        /// Returned by XmlTag as the XML element name for this rule.
        /// </summary>
        public const string TAG = "RefLinkPartFRule";

        /// <summary>
        /// Used only in log messages about invalid attribute values; it stays empty until
        /// CreateFeatures reaches the try block.
        /// </summary>
        private string m_fTypeName = string.Empty;
        private IUserLog m_Logger;
        /// <summary>
        /// Attribute types of the target feature type, used both to validate rule values and to
        /// fill mandatory attributes on new features.
        /// </summary>
        private QuadriAttributeTypeSet m_attrTypeSet;
        private AFPInputDataSet m_inputDataSet;
        /// <summary>
        /// Passes 0 as the feature type id; a call with no arguments binds here rather than to the
        /// optional-parameter overload.
        /// </summary>
        public AFPRefLinkPartFeatureRule() :base(0)
        {
            m_Logger = Cyvovo.Core.Application.ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        }

        /// <summary>
        /// Both constructors get the user logger for this class's type.
        /// </summary>
        public AFPRefLinkPartFeatureRule(int fTypeId = 0)
            : base(fTypeId)
        {
            m_Logger = Cyvovo.Core.Application.ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        }

        protected override string XmlTag { get { return TAG; } }

        /// <summary>
        /// If either the model or the query is null, the data set comes from the segment editor and
        /// is flagged as not needing a feature.
        /// </summary>
        public override AFPInputDataSet CreateInputDataSet(QuadriModel model, QuadriFeatureQuery query)
        {
            if (model != null && query != null)
            {
                return AFPRefLinkPartInputDataSet.CreateFromQuery<AFPRefLinkPartInputDataSet>(model, query);
            }
            else
            {
                return AFPRefLinkPartInputDataSet.CreateFromSegmentEditor(AFPInputDataSet.CreationFlag.DontNeedFeature);
            }
        }

        /// <summary>
        /// A null feature set falls back to the segment editor in the same way as the model/query
        /// overload.
        /// </summary>
        public override AFPInputDataSet CreateInputDataSet(QuadriFeatureSet fSet)
        {
            if (fSet == null)
            {
                return AFPRefLinkPartInputDataSet.CreateFromSegmentEditor(AFPInputDataSet.CreationFlag.DontNeedFeature);
            }

            return AFPRefLinkPartInputDataSet.CreateFromQuery<AFPRefLinkPartInputDataSet>(fSet);
        }

        /// <summary>
        /// Each early null return happens before BeginUpdate, so no result message is logged for
        /// it. Causes are a missing model, an input that is not a ref-link-part set, no net
        /// elements, a type id unknown to the project, or CanCreateFeature failing.
        /// </summary>
        public override QuadriFeatureSet CreateFeatures(AFPInputDataSet inputDataSet, DateTime startDate)
        {
            int count = 0;
            m_inputDataSet = inputDataSet;
            AFPRefLinkPartInputDataSet rlpInputDataSet = inputDataSet as AFPRefLinkPartInputDataSet;

            QuadriModel model = inputDataSet != null ? inputDataSet.Model : null;
            if (model == null || rlpInputDataSet == null)
            {
                return null;
            }

            if (inputDataSet == null)
                return null;

            QuadriNetElementSet netElements = inputDataSet.NetElements;
            if (netElements == null || netElements.Count == 0)
                return null;

            QuadriFeatureTypeItem fType;
            if (!netElements.Project.FeatureTypes.TryGetValue(m_fTypeId, out fType))
            {
                return null;
            }
            // On success this fills m_locType and m_locMemberType, which every later
            // ConnectToRefLink call uses.
            if (!CanCreateFeature(fType, out m_locType, out m_locMemberType))
            {
                return null;
            }

            // The finally block runs EndUpdate and logs the outcome even if feature creation
            // throws partway.
            try
            {
                m_fTypeName = fType.Name;
                m_attrTypeSet = fType.AttributeTypes;
                model.BeginUpdate();
                QuadriFeatureSet newFeatures = model.Project.GetEmptyFeatureSet();
                for (int i = 0; i < netElements.Count; i++)
                {
                    QuadriNetElementItem netElement = netElements.GetItem(i);
                    // Skips anything that is not a reference link. Links with TopologyLevel above
                    // 0 are kept only when this feature type id is in the manager's AllowFeatures.
                    if (!(netElement is QuadriRefLink refLink) || (refLink.TopologyLevel > 0 && !AFPCreateFeatureRuleManager.Instance.AllowFeatures.Contains(fType.FeatureTypeId)))
                        continue;
                    // Features are attempted only for links that are inside, writable and
                    // available at the start date.
                    if (!refLink.IsOutside && !refLink.IsReadOnly && this.IsAvailableLocation(refLink, startDate)) {
                        count += CreateFeatures(newFeatures, refLink, startDate, rlpInputDataSet);
                    }
                }
                return newFeatures;
            }
            finally
            {
                model.EndUpdate();

                // count is the sum of the per-link results, so it counts only features that were
                // actually connected to a link.
                if (count > 0)
                {
                    m_Logger.InfoFormat(Resources.AFPResultMessage, count);
                }
                else
                {
                    m_Logger.InfoFormat(Resources.AFP_NoFeaturesWereCreated);
                }
            }
        }

        /// <summary>
        /// Returns how many features were connected on this one link.
        /// </summary>
        private int CreateFeatures(QuadriFeatureSet fSet, QuadriRefLink refLink, DateTime startDate, AFPRefLinkPartInputDataSet rlpInputDataSet)
        {
            SegmentationWithLinkAlgorithm Algorithm = new SegmentationWithLinkAlgorithm(refLink);
            QuadriFeatureSet AllFeature = refLink.GetAllFeatures();
            // Only features of this rule's type that are valid at startDate are fed to the
            // algorithm, so link parts covered by them come back with a non-empty feature list.
            for (int i = 0; i < AllFeature.Count; i++)
            {
                QuadriFeatureItem item = AllFeature.GetItem(i);
                if (IsValidDateFeature(item, startDate) && item.FeatureTypeId == m_fTypeId)
                {
                    Algorithm.Add(item);
                }
            }
            int countFeature = 0;
            SegmentInfor[] Result = Algorithm.GetResult();
            Result = Result.Where(s => IsValidDateRefLinkPart(s.RefLinkPart, startDate)).ToArray();
            // Set before the empty check so that the data set still refers to this link when the
            // method returns 0.
            rlpInputDataSet.CurrentRefLink = refLink;

            if (Result == null || Result.Length == 0)
            {
                return countFeature;
            }
            rlpInputDataSet.CurrentRefLink = refLink;

            foreach (var segment in Result)
            {
                // A part that already carries a feature of this type is left alone.
                if (segment.m_features.Count != 0)
                {
                    continue;
                }

                QuadriRefLinkPart refLinkPart = segment.RefLinkPart;
                if (!IsValidDateRefLinkPart(refLinkPart, startDate))
                {
                    continue;
                }

                // Sub-rule conditions read the current part from the data set, so it must be set
                // before they are tested.
                rlpInputDataSet.CurrentRefLinkPart = refLinkPart;

                bool hasFeature = false;
                // Sub-rules are not exclusive. Each one whose condition holds and whose values
                // validate adds its own feature, so one part can receive several.
                foreach (AFPSubRule afpSubRule in m_subRules)
                {
                    if (afpSubRule.Condition.Test(rlpInputDataSet))
                    {
                        if (ValidAttributeValue(afpSubRule.AttrRules, m_attrTypeSet, out var invalidAttributeTypes))
                        {
                            QuadriFeatureItem newFeature = CreateFeature(fSet, startDate, afpSubRule.AttrRules);
                            SetDefaultValueToMandatoryAttribute(newFeature, m_attrTypeSet);

                            // The feature spans from the part's start port to its end port. It
                            // counts only if ConnectToRefLink returns non-null.
                            if (ConnectToRefLink(newFeature, rlpInputDataSet.CurrentRefLink, refLinkPart.StartPort.Location, refLinkPart.EndPort.Location, m_locType, m_locMemberType) != null)
                            {
                                hasFeature = true;
                                countFeature++;
                            }
                        }
                        else
                        {
                            // A sub-rule with invalid values creates no feature and logs one
                            // message for each offending attribute.
                            foreach (QuadriAttributeType notValidAttr in invalidAttributeTypes)
                            {
                                m_Logger.InfoFormat(Resources.AFP_AttributeValueIsNotValid, m_fTypeName, notValidAttr.Name);
                            }
                        }
                    }
                }
                // The default attribute set is used only when no sub-rule produced a connected
                // feature and the set has at least one attribute rule.
                if (!hasFeature && DefAttrSet != null && DefAttrSet.AttributeRules.Count > 0)
                {
                    if (ValidAttributeValue(DefAttrSet, m_attrTypeSet, out var invalidAttributeTypes))
                    {
                        QuadriFeatureItem newFeature = CreateFeature(fSet, startDate, DefAttrSet);
                        SetDefaultValueToMandatoryAttribute(newFeature, m_attrTypeSet);
                        if (ConnectToRefLink(newFeature, rlpInputDataSet.CurrentRefLink, refLinkPart.StartPort.Location, refLinkPart.EndPort.Location, m_locType, m_locMemberType) != null)
                        {
                            countFeature++;
                        }
                    }
                    else
                    {
                        foreach (QuadriAttributeType notValidAttr in invalidAttributeTypes)
                        {
                            m_Logger.InfoFormat(Resources.AFP_AttributeValueIsNotValid, m_fTypeName, notValidAttr.Name);
                        }
                    }
                }
            }
            return countFeature;
        }
    }
}
