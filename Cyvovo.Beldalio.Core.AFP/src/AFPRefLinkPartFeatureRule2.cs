/*
 * Creates features of the rule's feature type on ref links, but only over the stretches of each
 * link that no existing feature of that type, valid at the start date, already covers. Two public
 * entry points take either an AFP input data set or a model with a net element query. Each filters
 * the links and hands every accepted link to a matching private overload. The per-link step
 * segments the link by existing features, tests each uncovered segment against the sub-rules, and
 * gathers the passing ranges into at most one new feature per link. The public calls store the
 * attribute types in a field that the per-link steps read, and they wrap all model changes in
 * BeginUpdate/EndUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Core.Log;
using Cyvovo.Core.Model;
using Cyvovo.Core.Math;
using log4net;
using Beldalio.Core.CommonTools.CoordinateSystem;
using Beldalio.Core.UI.SegmentEditor;
using System.Reflection;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPRefLinkPartFeatureRule2 : AFPFeatureRule
    {
        /// <summary>
        /// Returned as the XML tag of this rule.
        /// </summary>
        public const string TAG = "RefLinkPartFRule";
        private IUserLog m_Logger;
        private string m_fTypeName = string.Empty;
        /// <summary>
        /// Attribute types of the target feature type, assigned by the public CreateFeatures before
        /// its loop and read by the per-link overloads to validate attribute rules and fill
        /// mandatory defaults.
        /// </summary>
        private QuadriAttributeTypeSet m_attrTypeSet;
        /// <summary>
        /// Holds the input data set from the latest CreateFeatures call; it is assigned before
        /// validation, so a null or wrong-type input is still stored.
        /// </summary>
        private AFPInputDataSet m_inputDataSet = null;

        public AFPRefLinkPartFeatureRule2()
            : base(0)
        {
            m_Logger = Cyvovo.Core.Application.ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }

        /// <summary>
        /// Passes the feature type id to the base class; the id is later looked up in the project's
        /// feature types and compared with existing features on each link.
        /// </summary>
        public AFPRefLinkPartFeatureRule2(int fTypeId = 0)
            : base(fTypeId)
        {
            m_Logger = Cyvovo.Core.Application.ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }


        protected override string XmlTag
        {
            get { return TAG; }
        }

        /// <summary>
        /// Create InputDataSet without checking anything
        /// </summary>
        /// <param name="model"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        public override AFPInputDataSet CreateInputDataSet(QuadriModel model, QuadriFeatureQuery query)
        {
            // When either argument is missing, a data set is built from the segment editor
            // instead, flagged as not needing a feature.
            if (model == null || query == null)
                return AFPRefLinkPartInputDataSet.CreateFromSegmentEditor(AFPInputDataSet.CreationFlag.DontNeedFeature);

            return AFPInputDataSet.CreateFromQuery<AFPRefLinkPartInputDataSet>(model, query);
        }

        public override AFPInputDataSet CreateInputDataSet(QuadriFeatureSet fSet)
        {
            if (fSet == null)
                return AFPRefLinkPartInputDataSet.CreateFromSegmentEditor(AFPInputDataSet.CreationFlag.DontNeedFeature);

            return AFPRefLinkPartInputDataSet.CreateFromQuery<AFPRefLinkPartInputDataSet>(fSet);
        }

        /// <summary>
        /// Creates features in a featureset.
        /// </summary>
        /// <param name="inputDataSet">The input data set holding the model and the refLinks on which to create features.</param>
        /// <param name="startDate">The date from which features should be valid.</param>
        /// <returns>Resulting featureset.</returns>
        public override QuadriFeatureSet CreateFeatures(AFPInputDataSet inputDataSet, DateTime startDate)
        {
            int totalCreated = 0;
            m_inputDataSet = inputDataSet;
            AFPRefLinkPartInputDataSet rlpInputDataSet = inputDataSet as AFPRefLinkPartInputDataSet;

            // validate inputs
            QuadriModel model = inputDataSet == null ? null : inputDataSet.Model;
            // The input must be the ref-link-part subtype, because the per-link step writes
            // CurrentRefLink and CurrentRefLinkPart on it so that sub-rule conditions can read
            // them.
            if (model == null || rlpInputDataSet == null)
                return null;

            if (inputDataSet == null)
                return null;

            QuadriNetElementSet set = inputDataSet.NetElements;
            if (set == null || set.Count == 0)
                return null;

            QuadriFeatureTypeItem fType;
            // An unknown feature type id returns null before the try block, so neither result
            // message is logged.
            if (set.Project.FeatureTypes.TryGetValue(m_fTypeId, out fType) == false)
                return null;

            // Also fills the m_locType and m_locMemberType fields through the out arguments.
            if (!CanCreateFeature(fType, out m_locType, out m_locMemberType))
                return null;

            try
            {
                m_fTypeName = fType.Name;
                m_attrTypeSet = fType.AttributeTypes;

                // Paired with EndUpdate in the finally block, so the update is closed on return
                // and on exceptions.
                model.BeginUpdate();
                QuadriFeatureSet fSet = model.Project.GetEmptyFeatureSet();
                for (int i = 0; i < set.Count; i++)
                {
                    QuadriRefLink halfRefLink = set.GetItem(i) as QuadriRefLink;
                    // A link passes when its topology level is zero or less, or when this feature
                    // type is listed in AllowFeatures; for example, a level 10 link is skipped
                    // unless the type is listed. A non-ref-link item also passes this test, which
                    // is why the null check below is needed.
                    if (halfRefLink == null || halfRefLink.TopologyLevel <= 0 || AFPCreateFeatureRuleManager.Instance.AllowFeatures.Contains(fType.FeatureTypeId)) // in case of supports over higher level refLinks. For instance create supports on level 10 functionalRefLink.
                    {
                        if (halfRefLink != null)
                        {
                            // Features are created only on links that are inside, writable and
                            // available at the start date.
                            if (halfRefLink.IsOutside == false && halfRefLink.IsReadOnly == false && IsAvailableLocation(halfRefLink, startDate))
                                totalCreated += CreateFeatures(fSet, halfRefLink, startDate, rlpInputDataSet);
                        }
                    }
                }
                return fSet;
            }

            finally
            {
                model.EndUpdate();
                // The count is the sum over all links and is logged after EndUpdate; if an
                // exception escapes with nothing created, the no-features message is still logged.
                if (totalCreated > 0)
                    m_Logger.InfoFormat(Properties.Resources.AFPResultMessage, totalCreated);
                else
                {
                    m_Logger.InfoFormat(Properties.Resources.AFP_NoFeaturesWereCreated);
                }
            }
        }

        /// <summary>
        /// Returns 0 or 1, because the loop below creates at most one feature per ref link and
        /// counts only that creation.
        /// </summary>
        private int CreateFeatures(QuadriFeatureSet fSet, QuadriRefLink refLink, DateTime startDate, AFPRefLinkPartInputDataSet rlpInputDataSet)
        {
            SegmentationWithLinkAlgorithm segAlg = new SegmentationWithLinkAlgorithm(refLink);
            int totalCreated = 0;
            QuadriFeatureSet fset = refLink.GetAllFeatures();
            QuadriFeatureItem oneDFeature = null;
            for (int i = 0; i < fset.Count; i++)
            {
                QuadriFeatureItem item = fset.GetItem(i); // one dimensional feature.
                // Only features of this rule's type that are valid at the start date are fed to
                // the segmentation, so features of other types never keep a stretch from being
                // covered.
                if (IsValidDateFeature(item, startDate) && item.FeatureTypeId == m_fTypeId)
                {
                    segAlg.Add(item);
                }
            }

            SegmentInfor[] segments = segAlg.GetResult();
            // Drops segments whose ref link part is not valid at the start date.
            segments = segments.Where(s => IsValidDateRefLinkPart(s.RefLinkPart, startDate)).ToArray();
            // Set before the empty check, so the data set points at this link even when nothing is
            // created on it.
            rlpInputDataSet.CurrentRefLink = refLink;

            if (segments == null || segments.Length == 0)
                return totalCreated;

            List<Tuple<double, double, QuadriDirection>> positions = new List<Tuple<double, double, QuadriDirection>>();
            rlpInputDataSet.CurrentRefLink = refLink;
            foreach (SegmentInfor segment in segments)
            {
                // Only segments that carry no existing feature are candidates for the new feature.
                if (segment.m_features.Count == 0)
                {
                    QuadriRefLinkPart currentRlp = segment.RefLinkPart;
                    // Set before the sub-rule loop so each condition test sees this segment's
                    // part.
                    rlpInputDataSet.CurrentRefLinkPart = currentRlp;
                    foreach (AFPSubRule subRule in m_subRules)
                    {
                        List<QuadriAttributeType> invalidTypes;
                        // Every passing sub-rule adds the segment's range, so two passing
                        // sub-rules add the same range twice. The feature's attributes come from
                        // the first sub-rule that passes on the link. Example: segments 0–0.3
                        // (empty), 0.3–0.6 (covered) and 0.6–1.0 (empty), each passing one
                        // sub-rule, give one feature with ranges (0, 0.3) and (0.6, 1.0), both
                        // directions.
                        if ((subRule.Condition.Test(rlpInputDataSet) && ValidAttributeValue(subRule.AttrRules, m_attrTypeSet, out invalidTypes)))
                        {
                            positions.Add(new Tuple<double, double, QuadriDirection>(segment.RelFrom, segment.RelTo, QuadriDirection.Both));
                            if (oneDFeature == null)
                            {
                                oneDFeature = CreateFeature(fSet, startDate, subRule.AttrRules, true);
                                SetDefaultValueToMandatoryAttribute(oneDFeature, m_attrTypeSet);
                                totalCreated++;
                            }

                        }
                    }
                }
            }
            // A non-empty list implies the feature exists, and all gathered ranges are attached to
            // it in one call.
            if (positions.Count > 0 && oneDFeature != null)
            {
                ConnectFeatureToLocational(oneDFeature, positions, refLink);
            }

            return totalCreated;

        }

        /// <summary>
        /// Creates features in a featureset.
        /// </summary>
        /// <param name="model">The model in which features should be created.</param>
        /// <param name="netQuery">The query that determines on what refLinks to create supports</param>
        /// <param name="startDate">The date from which features should be valid.</param>
        /// <returns>Resulting featureset.</returns>
        public QuadriFeatureSet CreateFeatures(QuadriModel model, QuadriNetElementQuery netQuery, DateTime startDate)
        {
            // validate inputs
            if (model == null)
                return null;

            int totalCreated = 0;
            // The net elements come from the project through the query. An empty result logs that
            // no ref link was selected and returns before the try block, so the no-features
            // message is not logged.
            QuadriNetElementSet set = netQuery == null ? null : model.Project.GetNetElements(netQuery, true); //set can be null in case of bad usage
            if (set == null || set.Count == 0)
            {
                m_Logger.InfoFormat(Properties.Resources.AFP_NoRefLinkSelected);
                return null;
            }

            QuadriFeatureTypeItem fType;
            if (set.Project.FeatureTypes.TryGetValue(m_fTypeId, out fType) == false)
                return null;

            if (!CanCreateFeature(fType, out m_locType, out m_locMemberType))
                return null;

            try
            {
                m_fTypeName = fType.Name;
                // Must be set before the loop, because the per-link overload validates sub-rule
                // attributes against it.
                m_attrTypeSet = fType.AttributeTypes;

                model.BeginUpdate();

                QuadriFeatureSet fSet = model.Project.GetEmptyFeatureSet();
                for (int i = 0; i < set.Count; i++)
                {
                    QuadriRefLink halfRefLink = set.GetItem(i) as QuadriRefLink;
                    // Same filter as the data-set entry point: links above level zero pass only
                    // when the feature type is in AllowFeatures.
                    if (halfRefLink == null || halfRefLink.TopologyLevel <= 0 || AFPCreateFeatureRuleManager.Instance.AllowFeatures.Contains(fType.FeatureTypeId)) // in case of supports over higher level refLinks. For instance create supports on level 10 functionalRefLink.
                    {
                        if (halfRefLink != null)
                        {
                            if (halfRefLink.IsOutside == false && halfRefLink.IsReadOnly == false && IsAvailableLocation(halfRefLink, startDate))
                                totalCreated += CreateFeatures(fSet, halfRefLink, startDate, set);
                        }
                    }
                }

                return fSet;
            }
            finally
            {
                model.EndUpdate();
                if (totalCreated > 0)
                    m_Logger.InfoFormat(Properties.Resources.AFPResultMessage, totalCreated);
                else
                {
                    m_Logger.InfoFormat(Properties.Resources.AFP_NoFeaturesWereCreated);
                }
            }
        }

        /// <summary>
        /// Matches the data-set overload, except that sub-rule conditions receive the ref link part
        /// itself and no data set is updated. The net element set argument is not read here.
        /// </summary>
        private int CreateFeatures(QuadriFeatureSet fSet, QuadriRefLink refLink, DateTime startDate, QuadriNetElementSet netSet)
        {
            SegmentationWithLinkAlgorithm segAlg = new SegmentationWithLinkAlgorithm(refLink);
            int totalCreated = 0;
            QuadriFeatureSet fset = refLink.GetAllFeatures();
            QuadriFeatureItem oneDFeature = null;
            for (int i = 0; i < fset.Count; i++)
            {
                QuadriFeatureItem item = fset.GetItem(i); // one dimensional feature.
                if (IsValidDateFeature(item, startDate) && item.FeatureTypeId == m_fTypeId)
                {
                    segAlg.Add(item);
                }
            }

            SegmentInfor[] segments = segAlg.GetResult();
            // Keeps only segments whose ref link part is valid at the start date.
            segments = segments.Where(s => IsValidDateRefLinkPart(s.RefLinkPart, startDate)).ToArray();

            if (segments == null || segments.Length == 0)
                return totalCreated;

            List<Tuple<double, double, QuadriDirection>> positions = new List<Tuple<double, double, QuadriDirection>>();
            foreach (SegmentInfor segment in segments)
            {
                if (segment.m_features.Count == 0)
                {
                    QuadriRefLinkPart currentRlp = segment.RefLinkPart;
                    foreach (AFPSubRule subRule in m_subRules)
                    {
                        List<QuadriAttributeType> invalidTypes;
                        // The condition is tested on the segment's ref link part rather than on an
                        // input data set.
                        if ((subRule.Condition.Test(currentRlp) && ValidAttributeValue(subRule.AttrRules, m_attrTypeSet, out invalidTypes)))
                        {
                            positions.Add(new Tuple<double, double, QuadriDirection>(segment.RelFrom, segment.RelTo, QuadriDirection.Both));
                            if (oneDFeature == null)
                            {
                                // Attribute values come from the first sub-rule that passes; later
                                // passing sub-rules only add positions.
                                oneDFeature = CreateFeature(fSet, startDate, subRule.AttrRules, true);
                                SetDefaultValueToMandatoryAttribute(oneDFeature, m_attrTypeSet);
                                totalCreated++;
                            }

                        }
                    }
                }
            }
            // Attaches every collected range to the single new feature on this link.
            if (positions.Count > 0 && oneDFeature != null)
            {
                ConnectFeatureToLocational(oneDFeature, positions, refLink);
            }

            return totalCreated;
        }
    }
}
