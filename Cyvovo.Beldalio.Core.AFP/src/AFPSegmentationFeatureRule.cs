/*
 * Creates one new feature per eligible reference link, placed from segments built out of the
 * features already valid on that link at a start date. Two public entry points, one taking a
 * prepared input data set and one taking a model with a net-element query, both do the same work.
 * Each resolves the target net elements, checks that the configured feature type exists and can be
 * created, and filters each link inside a BeginUpdate/EndUpdate bracket on the model. Each passing
 * link goes to a per-link CreateFeatures overload, which segments the link, turns the segments
 * into (double, double, direction) tuples and counts a feature only when connecting it succeeds.
 */
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using Cyvovo.Core.Log;
using Cyvovo.Beldalio.Core.UI.SegmentEditor;
using Cyvovo.Beldalio.Core.AFP.Properties;
using System;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// 分段类自动创建规则类
    /// </summary>
    public class AFPSegmentationFeatureRule : AFPFeatureRule
    {
        /// <summary>
        /// Set by both constructors from the declaring type of the running constructor, so every
        /// instance logs under this class.
        /// </summary>
        private IUserLog m_Logger;
        /// <summary>
        /// 分段的XML标签
        /// </summary>
        public const string TAG = "SegFRule";

        protected override string XmlTag
        {
            get
            {
                return AFPSegmentationFeatureRule.TAG;
            }
        }

        /// <summary>
        /// Passes 0 to the base constructor; AutomaticFeatureProducer.Load discards any loaded rule
        /// whose FeatureTypeId is still 0.
        /// </summary>
        public AFPSegmentationFeatureRule()
            : base(0)
        { m_Logger = Cyvovo.Core.Application.ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType); }

        public AFPSegmentationFeatureRule(int fTypeId)
            : base(fTypeId) 
            { m_Logger = Cyvovo.Core.Application.ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType); }

        ///<Summary>
        ///根据query 创建输入集合
        ///</Summary>
        public override AFPInputDataSet CreateInputDataSet(QuadriModel model, QuadriFeatureQuery query)
        {
            // The input is built from the query only when both query and model are non-null; if
            // either is missing it comes from the segment editor with the DontNeedFeature flag.
            return query != null && model != null
                ? (AFPInputDataSet.CreateFromQuery<AFPSegmentationInputDataSet>(model, query))
                : (AFPSegmentationInputDataSet.CreateFromSegmentEditor(AFPInputDataSet.CreationFlag.DontNeedFeature));
        }

        public override AFPInputDataSet CreateInputDataSet(QuadriFeatureSet fSet)
        {
            // A null set falls back to the segment editor, as in the query overload.
            return fSet == null ? AFPSegmentationInputDataSet.CreateFromSegmentEditor(AFPInputDataSet.CreationFlag.DontNeedFeature) 
                                : AFPInputDataSet.CreateFromQuery<AFPSegmentationInputDataSet>(fSet);
        }

        public override AFPAttributeRuleSet DefAttrSet
        {
            get
            {
                // Lazily puts an empty AFPAttributeRuleSet into m_defAttrSet, so the base getter
                // is reached with the field already set.
                if (m_defAttrSet == null)
                    m_defAttrSet = new AFPAttributeRuleSet();
                return base.DefAttrSet;
            }
            set { base.DefAttrSet = value; }
        }

        public override QuadriFeatureSet CreateFeatures(AFPInputDataSet inputDataSet, DateTime startDate)
        {
            int createFeatureCount = 0;

            // Returns null for null input, and below for input that is not an
            // AFPSegmentationInputDataSet or has no model.
            if (inputDataSet == null) return null;

            AFPSegmentationInputDataSet segmentationInputData = inputDataSet as AFPSegmentationInputDataSet;

            QuadriModel sourceModel = inputDataSet.Model;

            if (sourceModel == null || segmentationInputData == null) return null;


            QuadriNetElementSet netElementSet = inputDataSet.NetElements;

            // An empty selection is logged and returns before BeginUpdate, so no update bracket is
            // opened.
            if (netElementSet == null || netElementSet.Count == 0)
            {
                m_Logger.InfoFormat(Resources.AFP_NoRefLinkSelected);
                return null;
            }

            QuadriFeatureTypeItem feaType;
            if (!netElementSet.Project.FeatureTypes.TryGetValue(m_fTypeId, out feaType)) return null;
            // CanCreateFeature writes m_locType and m_locMemberType as out arguments, so these
            // fields are overwritten on every run that reaches this point.
            if (!AFPFeatureRule.CanCreateFeature(feaType, out m_locType, out m_locMemberType)) return null;

            try
            {
                // Paired with EndUpdate in the finally block, so the bracket closes even when a
                // link throws.
                sourceModel.BeginUpdate();
                QuadriFeatureSet createFeatureSet = sourceModel.Project.GetEmptyFeatureSet();

                for (int i = 0; i < netElementSet.Count; ++i)
                {
                    QuadriRefLink refLink = netElementSet.GetItem(i) as QuadriRefLink;
                    // Links with TopologyLevel above 0 are skipped unless the manager's
                    // AllowFeatures contains this feature type id; elements that are not links
                    // pass this test and are dropped by the next one.
                    if (refLink != null && refLink.TopologyLevel > 0 && !AFPCreateFeatureRuleManager.Instance.AllowFeatures.Contains(feaType.FeatureTypeId))
                        continue;
                    if (refLink == null)
                        continue;
                    if (refLink.IsOutside || refLink.IsReadOnly)
                    {
                        m_Logger.DebugFormat("The link {0} is readonly or outside", refLink.NetElementId);
                        continue;
                    }
                    // Links for which IsAvailableLocation is false at the start date are skipped
                    // and logged.
                    if(!IsAvailableLocation(refLink,startDate))
                    {
                        m_Logger.DebugFormat("There are existing features of {0}", m_fTypeId);
                        continue;
                    }
                    CreateFeatures(createFeatureSet, refLink, startDate, segmentationInputData, ref createFeatureCount);
                }

                // The set may be empty when every link was skipped; the finally block still runs
                // before the caller receives it.
                return createFeatureSet;
            }
            finally
            {
                sourceModel.EndUpdate();
                // The summary message uses the ref counter, so it reflects only features whose
                // connection succeeded, even if an exception ended the loop early.
                if (createFeatureCount == 0)
                    m_Logger.InfoFormat(Resources.AFP_NoFeaturesWereCreated);
                else
                    m_Logger.InfoFormat(Resources.AFPResultMessage, createFeatureCount);
            }
        }

        /// <summary>
        /// Feeds the segmentation only the link's features that IsValidDateFeature accepts at
        /// startDate, then keeps only segments whose link part is valid at that date.
        /// </summary>
        public void CreateFeatures(QuadriFeatureSet featureSet, QuadriRefLink refLink, DateTime startDate, AFPSegmentationInputDataSet inputDataSet, ref int featureCount)
        {
            SegmentationWithLinkAlgorithm segmentation = new SegmentationWithLinkAlgorithm(refLink);
            QuadriFeatureSet features = refLink.GetAllFeatures();
            for (int j = 0; j < features.Count; ++j)
            {
                QuadriFeatureItem fea = features.GetItem(j);
                if (IsValidDateFeature(fea, startDate))
                    segmentation.Add(fea);
            }
            SegmentInfor[] segments = segmentation.GetResult();
            segments = (from s in segments where IsValidDateRefLinkPart(s.RefLinkPart, startDate) select s).ToArray();
            // With no surviving segment, nothing is created and featureCount is left unchanged.
            if (segments.Length == 0) return;
            List<Tuple<double, double, QuadriDirection>> locationals = SegmentsToLocational(segments, startDate);
            // Normalization runs before the emptiness check, so that check sees the normalized
            // list.
            NormalizeLocational(locationals);
            if (locationals.Count > 0)
            {
                // The feature is created with the default attribute set before connecting;
                // featureCount rises only when ConnectFeatureToLocational returns true.
                QuadriFeatureItem newFeature = CreateFeature(featureSet, startDate, this.DefAttrSet, true);
                if (ConnectFeatureToLocational(newFeature, locationals, refLink))
                    ++featureCount;
            }
        }

        /// <summary>
        /// Null model returns null; a null query yields no elements, which is logged and also
        /// returns null.
        /// </summary>
        public QuadriFeatureSet CreateFeatures(QuadriModel model, QuadriNetElementQuery netQuery, DateTime startDate)
        {
            if (model == null) return null;

            int createFeatureCount = 0;

            QuadriNetElementSet netElementSet = netQuery == null ? null : model.Project.GetNetElements(netQuery, true);

            if (netElementSet == null || netElementSet.Count == 0)
            {
                m_Logger.InfoFormat(Resources.AFP_NoRefLinkSelected);
                return null;
            }

            QuadriFeatureTypeItem feaType;
            if (!netElementSet.Project.FeatureTypes.TryGetValue(m_fTypeId, out feaType)) return null;
            if (!AFPFeatureRule.CanCreateFeature(feaType, out m_locType, out m_locMemberType)) return null;

            try
            {
                model.BeginUpdate();
                QuadriFeatureSet createFeatureSet = model.Project.GetEmptyFeatureSet();

                for (int i = 0; i < netElementSet.Count; ++i)
                {
                    QuadriRefLink refLink = netElementSet.GetItem(i) as QuadriRefLink;
                    if (refLink != null && refLink.TopologyLevel > 0 && !AFPCreateFeatureRuleManager.Instance.AllowFeatures.Contains(feaType.FeatureTypeId))
                        continue;
                    if (refLink == null)
                        continue;
                    if(refLink.IsOutside || refLink.IsReadOnly )
                    {
                        m_Logger.DebugFormat("The link {0} is readonly or outside", refLink.NetElementId);
                        continue;
                    }
                    if (!IsAvailableLocation(refLink, startDate))
                    {
                        m_Logger.DebugFormat("There are existing features of {0}", m_fTypeId);
                        continue;
                    }
                    // Uses the per-link overload that takes no segmentation input data.
                    CreateFeatures(createFeatureSet, refLink, startDate, ref createFeatureCount);
                }

                return createFeatureSet;
            }
            finally
            {
                model.EndUpdate();
                if (createFeatureCount == 0)
                    m_Logger.InfoFormat(Resources.AFP_NoFeaturesWereCreated);
                else
                    m_Logger.InfoFormat(Resources.AFPResultMessage, createFeatureCount);
            }
        }

        /// <summary>
        /// Same per-link steps as the overload above, for callers that have only a model and a
        /// query.
        /// </summary>
        public void CreateFeatures(QuadriFeatureSet featureSet, QuadriRefLink refLink, DateTime startDate, ref int featureCount)
        {
            SegmentationWithLinkAlgorithm segmentation = new SegmentationWithLinkAlgorithm(refLink);
            QuadriFeatureSet features = refLink.GetAllFeatures();
            for (int j = 0; j < features.Count; ++j)
            {
                QuadriFeatureItem fea = features.GetItem(j);
                if (IsValidDateFeature(fea, startDate))
                    segmentation.Add(fea);
            }
            SegmentInfor[] segments = segmentation.GetResult();
            segments = (from s in segments where IsValidDateRefLinkPart(s.RefLinkPart, startDate) select s).ToArray();
            if (segments.Length == 0) return;
            List<Tuple<double, double, QuadriDirection>> locationals = SegmentsToLocational(segments, startDate);
            NormalizeLocational(locationals);
            if (locationals.Count > 0)
            {
                QuadriFeatureItem newFeature = CreateFeature(featureSet, startDate, this.DefAttrSet, true);
                if (ConnectFeatureToLocational(newFeature, locationals, refLink))
                    ++featureCount;
            }
        }
    }
}
