/*
 * For every usable reference link in the input, creates vegreferanse features from the vegsystem
 * and strekning features found on that link at the start date. It also closes the version of any
 * existing vegreferanse features on the same segments. The override CreateFeatures checks the
 * input, feature type and access, then runs the per-link pass inside BeginUpdate/EndUpdate and
 * logs the created and updated totals. Those totals accumulate through ref counters shared with
 * the per-link methods. The sorting and segment-search helpers feed the per-link pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.UI.SegmentEditor;

namespace Cyvovo.Beldalio.Core.AFP
{
    class VegreferanseAutoCreateRule3 : VegreferanseAutoCreateRule2
    {
        override public QuadriFeatureSet CreateFeatures(AFPInputDataSet inputDataSet, DateTime startDate)
        {
            int featureCount = 0, updateCount = 0;

            // Any data set that is not a segmentation data set makes the cast yield null, and the
            // method then returns null.
            var agreggatedDataSet = inputDataSet as AFPSegmentationInputDataSet;

            QuadriModel model = inputDataSet.Model;

            if (model == null || agreggatedDataSet == null)
            {
                return null;
            }

            if (inputDataSet == null)
            {
                return null;
            }

            // An empty or missing link set is logged and produces no feature set.
            QuadriNetElementSet refLinkSet = inputDataSet.NetElements;
            if (refLinkSet == null || refLinkSet.Count == 0)
            {
                m_Logger.InfoFormat(Properties.Resources.AFP_NoRefLinkSelected);
                return null;
            }

            QuadriFeatureTypeItem targetFeatureType;
            // The target type is the inherited m_fTypeId; if the project does not know it, the
            // method returns null without logging.
            if (!refLinkSet.Project.FeatureTypes.TryGetValue(m_fTypeId, out targetFeatureType))
            {
                return null;
            }

            // Check access
            if (!AFPFeatureRule.CanCreateFeature(targetFeatureType, out m_locType, out m_locMemberType))
            {
                // The access check also fills the instance fields m_locType and m_locMemberType,
                // which stay set for the rest of this run.
                return null;
            }

            try
            {
                if (model != null)
                {
                    model.BeginUpdate();
                }

                // Features created for every link go into this one set, which is returned even
                // when it stays empty.
                QuadriFeatureSet featureSet = model.Project.GetEmptyFeatureSet();
                for (int n = 0; n < refLinkSet.Count; n++)
                {
                    QuadriRefLink refLink = refLinkSet.GetItem(n) as QuadriRefLink;

                    // A link with TopologyLevel above 0 is processed only when the target type is
                    // in AllowFeatures. For example, a link at level 2 whose target type is not
                    // listed is skipped. The inner test then also drops null, outside and
                    // read-only links.
                    if (refLink == null || refLink.TopologyLevel <= 0 || AFPCreateFeatureRuleManager.Instance.AllowFeatures.Contains(targetFeatureType.FeatureTypeId))
                        if ((refLink != null) && !refLink.IsOutside && !refLink.IsReadOnly)
                        {
                            CreateFeatures(featureSet, refLink, startDate, agreggatedDataSet, ref featureCount, ref updateCount);
                        }
                }

                return featureSet;
            }
            finally
            {
                // EndUpdate runs on every exit, also when a link throws.
                if (model != null)
                {
                    model.EndUpdate();
                }
                // The summary is logged in the finally block, so it reports whatever counts had
                // accumulated even if a link threw.
                if (featureCount == 0 && updateCount == 0)
                {
                    m_Logger.InfoFormat(Properties.Resources.AFP_CreateAndUpdateNoResult);
                }
                else
                {
                    m_Logger.InfoFormat(Properties.Resources.AFP_CreateAndUpdateResult, featureCount, updateCount);
                }
            }
        }

        /// <summary>
        /// An alternative per-link pass that makes at most one new vegreferanse per link. That
        /// feature is shared by every segment whose vegsystem or strekning is new, or is changed
        /// with no feature of the target type on it. Changed segments that already carry features
        /// of type m_fTypeId get their attributes reapplied in place instead.
        /// </summary>
        protected void _CreateFeatures(QuadriFeatureSet featureSet, QuadriRefLink refLink, DateTime startDate, AFPSegmentationInputDataSet inputDataSet, ref int featureCount, ref int updateCount)
        {
            var segmAlgo = new SegmentationWithLinkAlgorithm(refLink);

            QuadriFeatureSet featureSet1 = refLink.GetAllFeatures();
            for (int i = 0; i < featureSet1.Count; i++)
            {
                QuadriFeatureItem tempFea = featureSet1.GetItem(i);
                if (IsValidDateFeature(tempFea, startDate))
                {
                    segmAlgo.Add(tempFea);
                }
            }

            SegmentInfor[] result = segmAlgo.GetResult();
            // Segments whose link part is not valid at the start date are dropped before any are
            // examined.
            result = result.Where(s => IsValidDateRefLinkPart(s.RefLinkPart, startDate)).ToArray();
            inputDataSet.CurrentRefLink = refLink;
            // The municipality is looked up once per link and reused for every ApplyAttributes
            // call below.
            int municipalityFromKommune = FeatureUtils.GetMunicipalityFromKommune(refLink, m_PolygonCache);

            var target_loclist = new List<Tuple<double, double, QuadriDirection>>();

            if (result == null || result.Length == 0)
            {
                return;
            }

            // Created lazily the first time a segment needs a new vegreferanse, then reused for
            // all later segments of this link.
            QuadriFeatureItem vegFeature = null;
            foreach (SegmentInfor infor in result)
            {
                if (infor.m_features.Count == 0 || !IsValidDateRefLinkPart(infor.RefLinkPart, startDate))
                {
                    continue;
                }

                //		check if the vegsystem part has been processed or not
                {
                    var vegsystemList = new List<QuadriFeatureItem>();
                    // TryGetValue sets the list to null when the segment has no vegsystem, and
                    // that segment is then skipped.
                    infor.m_features.TryGetValue(m_FTVegsystem, out vegsystemList);

                    if (vegsystemList == null)
                    {
                        continue;
                    }

                    foreach (var singleVegsystem in vegsystemList)
                    {
                        // A vegsystem without a vegkategori attribute contributes nothing.
                        if (singleVegsystem.Attributes.ContainsAttribute(m_VS_Vegkategori) == false)
                        {
                            continue;
                        }

                        var singleStrekning = GetFeature(infor, m_FTStrekning, startDate);
                        // skip if both vegsystem and strekning are not updated
                        bool new_feature = (FeatureUtils.LocallyNew(singleVegsystem.Flags)) ||
                            (singleStrekning != null && FeatureUtils.LocallyNew(singleStrekning.Flags));
                        bool changed_feature = (FeatureUtils.IsChanged(singleVegsystem)) ||
                            (singleStrekning != null && FeatureUtils.IsChanged(singleStrekning));
                        if (!new_feature && !changed_feature)
                        {
                            continue;
                        }
                        // A new feature takes precedence: when a segment is both new and changed,
                        // it only extends the new vegreferanse and never updates existing ones.
                        if (new_feature)
                        {
                            if (vegFeature == null)
                            { // new vegreferanse
                                vegFeature = featureSet.CreateNewFeature(m_FTVegreferanse);
                                vegFeature.VersionStartDate = startDate;
                                ++(featureCount);
                            }
                            target_loclist.Add(new Tuple<double, double, QuadriDirection>(infor.RelFrom, infor.RelTo, QuadriDirection.Both));
                        }
                        else if (changed_feature)
                        {
                            List<QuadriFeatureItem> vegRef = new List<QuadriFeatureItem>();
                            if ((infor.m_features.TryGetValue(m_fTypeId, out vegRef) && (vegRef != null)) && (vegRef.Count > 0))
                            {
                                foreach (QuadriFeatureItem existFeature in vegRef)
                                {
                                    ApplyAttributes(existFeature, refLink, infor.RefLinkPart, singleVegsystem, singleStrekning, municipalityFromKommune);
                                    // Counts one update per existing feature per segment and
                                    // vegsystem, so one feature seen on two segments counts twice.
                                    ++(updateCount);
                                }
                            }
                            else
                            {
                                if (vegFeature == null)
                                {
                                    vegFeature = featureSet.CreateNewFeature(m_FTVegreferanse);
                                    vegFeature.VersionStartDate = startDate;
                                    ++(featureCount);
                                }
                                target_loclist.Add(new Tuple<double, double, QuadriDirection>(infor.RelFrom, infor.RelTo, QuadriDirection.Both));
                            }
                        }
                        // add new linkLoc and apply attribute
                        if (vegFeature != null)
                        {
                            // Runs once per processed segment and vegsystem on the same shared
                            // feature, in segment order.
                            ApplyAttributes(vegFeature, refLink, infor.RefLinkPart, singleVegsystem, singleStrekning, municipalityFromKommune);
                        }
                    }
                }
            }

            // create feature
            if (target_loclist.Count > 0 && vegFeature != null)
            {
                ConnectFeatureToLocational(vegFeature, target_loclist, refLink);
            }
        }

        /// <summary>
        /// Group Vegsystem feature list by category, phase and road number
        /// </summary>
        /// <param name="vegList"></param>
        protected List<List<QuadriFeatureItem>> SortVegsystem(List<QuadriFeatureItem> vegList)
        {
            if ((vegList == null) || (vegList.Count == 0))
            {
                return null;
            }

            var grps = from item in vegList group item by new
            {
                category = FeatureUtils.GetStringValue(item, m_VS_Vegkategori),
                status = FeatureUtils.GetStringValue(item, m_VS_Fase),
                rulerno = FeatureUtils.GetIntValue(item, m_VS_Vegnummer)
            }
            into grp
            select grp.ToList();

            return grps.ToList();
        }

        /// <summary>
        /// Group Strekning feature list by strekning and delstrekning
        /// </summary>
        /// <param name="strekList"></param>
        protected List<List<QuadriFeatureItem>> SortStrekning(List<QuadriFeatureItem> strekList)
        {
            if ((strekList == null) || (strekList.Count == 0))
            {
                return null;
            }

            var grps = from item in strekList group item by new
            {
                number = FeatureUtils.GetIntValue(item, m_ST_Strekning),
                part = FeatureUtils.GetIntValue(item, m_ST_Delstrekning)
            }
            into grp
            select grp.ToList();

            return grps.ToList();
        }

        /// <summary>
        /// get all results that contains the input feature
        /// </summary>
        /// <param name="segments"></param>
        /// <param name="feature"></param>
        protected SegmentInfor[] SearchSegment(SegmentInfor[] segments, QuadriFeatureItem feature)
        {
            var outResult = new List<SegmentInfor>();
            foreach (var segInfor in segments)
            {
                foreach (KeyValuePair<int, List<QuadriFeatureItem>> pair in segInfor.m_features)
                {
                    if (pair.Key == feature.FeatureTypeId)
                    {
                        foreach (var item in pair.Value)
                        {
                            if (item.FeatureId == feature.FeatureId)
                            {
                                outResult.Add(segInfor);
                            }
                        }
                    }
                }
            }
            return outResult.ToArray();
        }

        /// <summary>
        /// determinate segment location from a link (segment)
        /// </summary>
        protected double? GetRelStart(QuadriFeatureItem feature, QuadriRefLink refLink, DateTime startDate)
        {
            if (!IsValidDateFeature(feature, startDate))
            {
                return null;
            }

            var segmAlgo = new SegmentationWithLinkAlgorithm(refLink);
            segmAlgo.Add(feature);
            SegmentInfor[] result = segmAlgo.GetResult();
            result = result.Where(s => IsValidDateRefLinkPart(s.RefLinkPart, startDate)).ToArray();

            return result.Length != 0 ? result[0].RelFrom : (double?)null;
        }

        /// <summary>
        /// get relative length of a the list of feature on a refLink
        /// </summary>
        /// <param name="features"></param>
        /// <param name="refLink"></param>
        /// <param name="startDate"></param>
        /// <param name="relLength"></param>
        /// <returns> false means that feature is out of refLink</returns>
        protected bool GetLength(List<QuadriFeatureItem> features, QuadriRefLink refLink, DateTime startDate, ref double relLength)
        {
            var segmAlgo = new SegmentationWithLinkAlgorithm(refLink);

            foreach (var feature in features)
            {
                if (IsValidDateFeature(feature, startDate))
                {
                    segmAlgo.Add(feature);
                }
            }

            SegmentInfor[] result = segmAlgo.GetResult();
            if (result.Length != 0)
            {
                relLength = result.Last().RelTo - result.First().RelFrom;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Makes one new vegreferanse per strekning group and per vegsystem group, placed on that
        /// group's segments that no earlier group has claimed. It closes any existing vegreferanse
        /// on those segments at startDate.
        /// </summary>
        protected void CreateFeatures(QuadriFeatureSet featureSet, QuadriRefLink refLink, DateTime startDate, AFPSegmentationInputDataSet inputDataSet, ref int featureCount, ref int updateCount)
        {
            int municipalityFromKommune = FeatureUtils.GetMunicipalityFromKommune(refLink, m_PolygonCache);

            // firstly, gOt all vegsystem and strekning feature that is "updated" in refLink
            // order them from smallest segment to highest segment
            // create "vegreferanse" equal to one with lowest segment
            QuadriFeatureSet featureSet1 = refLink.GetAllFeatures();
            var vegSystemList = new List<QuadriFeatureItem>();
            var strekningList = new List<QuadriFeatureItem>();
            var vegrefList = new List<QuadriFeatureItem>();
            var segmAlgo = new SegmentationWithLinkAlgorithm(refLink);
            // Tolerance for treating two relative ranges as the same when checking which ranges
            // are already claimed.
            double tol = 1.0E-5;
            bool featureIsNew = false, featureIsChanged = false, vegrefExist = false;

            // Every date-valid feature is added to the segmentation, not only the three handled
            // types, so segments split at every feature boundary on the link. The new and changed
            // flags come only from vegsystem and strekning features.
            for (int i = 0; i < featureSet1.Count; i++)
            {
                QuadriFeatureItem tempFea = featureSet1.GetItem(i);
                if (!IsValidDateFeature(tempFea, startDate))
                {
                    continue;
                }

                int tempFeaType = tempFea.FeatureTypeId;
                if (tempFeaType == m_FTVegsystem)
                {
                    vegSystemList.Add(tempFea);
                    if (FeatureUtils.LocallyNew(tempFea.Flags))
                    {
                        featureIsNew = true;
                    }

                    if (FeatureUtils.IsChanged(tempFea))
                    {
                        featureIsChanged = true;
                    }
                }
                else if (tempFeaType == m_FTStrekning)
                {
                    strekningList.Add(tempFea);
                    if (FeatureUtils.LocallyNew(tempFea.Flags))
                    {
                        featureIsNew = true;
                    }

                    if (FeatureUtils.IsChanged(tempFea))
                    {
                        featureIsChanged = true;
                    }
                }
                else if (tempFeaType == m_FTVegreferanse)
                {
                    vegrefList.Add(tempFea);
                    vegrefExist = true;
                }

                segmAlgo.Add(tempFea);
            }
            // Nothing happens unless some vegsystem or strekning is new or changed and the link
            // already has a vegreferanse. For example, a new vegsystem on a link without a
            // vegreferanse creates nothing.
            if ((!featureIsNew && !featureIsChanged) || !vegrefExist)
            {
                return;
            }

            // sort sublists to get order of each road
            List<List<QuadriFeatureItem>> sortedVegSystem = SortVegsystem(vegSystemList);
            List<List<QuadriFeatureItem>> sortedStrekning = SortStrekning(strekningList);
            if (sortedVegSystem == null && sortedStrekning == null)
            {
                return;
            }

            // Unlike _CreateFeatures, these segments are not filtered by link-part date.
            SegmentInfor[] result = segmAlgo.GetResult();

            // Shared by both loops below; because the strekning groups run first, they claim
            // ranges before any vegsystem group can.
            var target_loclist = new List<Tuple<double, double, QuadriDirection>>();

            // segment from lowest to highest
            if (sortedStrekning != null)
            {
                foreach (var strekList in sortedStrekning)
                {
                    if (strekList.Count == 0)
                    {
                        continue;
                    }
                    // Only items with a sekvens value can anchor a group; a group with none is
                    // skipped.
                    var sortedStrekList = from item in strekList where FeatureUtils.GetIntValue(item, m_ST_Sekvens).HasValue select item;

                    // there are segments, use the one with lowest segment to determine start point of refLink
                    if (sortedStrekList.Count() == 0)
                    {
                        continue;
                    }
                    // The lowest sekvens wins. For example, items with sekvens 3 and 1 pick the
                    // one with 1, and its segments locate the new vegreferanse.
                    var strekFeature = sortedStrekList.OrderBy(item => FeatureUtils.GetIntValue(item, m_ST_Sekvens)).First();
                    if (strekFeature != null)
                    {
                        SegmentInfor[] segmentInfors = SearchSegment(result, strekFeature);
                        if (segmentInfors.Length != 0)
                        {
                            // get distinct locational reference

                            List<Tuple<double, double, QuadriDirection>> target_loclist1 = new List<Tuple<double, double, QuadriDirection>>();

                            foreach (var ss in segmentInfors)
                            {
                                var newLoc = new Tuple<double, double, QuadriDirection>(ss.RelFrom, ss.RelTo, QuadriDirection.Both);
                                // A range counts as claimed when both ends are within tol of a
                                // claimed range. For example, 0.2 against 0.2000004 differs by
                                // 4e-7, so it is skipped.
                                if (target_loclist.Exists(loc => System.Math.Abs(loc.Item1 - newLoc.Item1) <= tol && System.Math.Abs(loc.Item2 - newLoc.Item2) <= tol))
                                {
                                    continue;
                                }
                                target_loclist.Add(newLoc);
                                target_loclist1.Add(newLoc);
                            }

                            // If every range of this group is already claimed, no vegreferanse is
                            // created for it.
                            if (target_loclist1.Count == 0)
                            {
                                continue;
                            }

                            var vegFeature = featureSet.CreateNewFeature(m_FTVegreferanse);
                            vegFeature.VersionStartDate = startDate;
                            ++(featureCount);
                            m_Logger.DebugFormat("Created vegreferanse {0} ({1})", vegFeature.FeatureTypeName, vegFeature.FeatureId);

                            // Only this group's list is normalized; target_loclist keeps the raw
                            // values used for later duplicate checks.
                            AFPFeatureRule.NormalizeLocational(target_loclist1);
                            ConnectFeatureToLocational(vegFeature, target_loclist1, refLink);

                            // Walks all of the feature's segments, including those skipped as
                            // already claimed, so attributes and vegref closing also cover them.
                            foreach (var ss in segmentInfors)
                            {
                                QuadriFeatureItem strekItem = GetFeature(ss, m_FTStrekning, startDate);
                                QuadriFeatureItem vegsystemItem = GetFeature(ss, m_FTVegsystem, startDate);
                                // Attributes are applied only where the segment carries both a
                                // strekning and a vegsystem.
                                if (strekItem != null && vegsystemItem != null)
                                {
                                    ApplyAttributes(vegFeature, refLink, ss.RefLinkPart, vegsystemItem, strekItem, municipalityFromKommune);
                                }
                                // update vegref
                                QuadriFeatureItem vegref = GetFeature(ss, m_FTVegreferanse, startDate);
                                if (vegref != null && !vegref.ReadOnly)
                                {
                                    // The existing vegreferanse ends at startDate; a start later
                                    // than startDate is pulled back so that its start never falls
                                    // after its end.
                                    vegref.VersionEndDate = startDate;
                                    if (vegref.VersionStartDate > startDate)
                                    {
                                        vegref.VersionStartDate = startDate;
                                    }


                                    // Counted per segment, so one vegreferanse found on several
                                    // segments is counted several times.
                                    ++(updateCount);
                                    m_Logger.DebugFormat("Updated vegreferanse {0} ({1})", vegref.FeatureTypeName, vegref.FeatureId);
                                }
                            }
                        }
                    }
                }
            }

            // add vegreferanse for vegsystem
            if (sortedVegSystem != null)
            {
                foreach (var vegList in sortedVegSystem)
                {
                    if (vegList.Count == 0)
                    {
                        continue;
                    }
                    // Vegsystem groups are anchored on their first item; no sekvens ordering is
                    // applied as it is for strekning.
                    QuadriFeatureItem vegFeature = vegList[0];

                    if (vegFeature != null)
                    {
                        SegmentInfor[] segmentInfors = SearchSegment(result, vegFeature);
                        if (segmentInfors.Length != 0)
                        {
                            // get distinct locational reference
                            List<Tuple<double, double, QuadriDirection>> target_loclist1 = new List<Tuple<double, double, QuadriDirection>>();

                            foreach (var ss in segmentInfors)
                            {
                                var newLoc = new Tuple<double, double, QuadriDirection>(ss.RelFrom, ss.RelTo, QuadriDirection.Both);
                                if (target_loclist.Exists(loc => System.Math.Abs(loc.Item1 - newLoc.Item1) <= tol && System.Math.Abs(loc.Item2 - newLoc.Item2) <= tol))
                                {
                                    continue;
                                }
                                target_loclist.Add(newLoc);
                                target_loclist1.Add(newLoc);
                            }

                            if (target_loclist1.Count == 0)
                            {
                                continue;
                            }

                            var vegFeature1 = featureSet.CreateNewFeature(m_FTVegreferanse);
                            vegFeature1.VersionStartDate = startDate;
                            ++(featureCount);
                            m_Logger.DebugFormat("Created vegreferanse {0} ({1})", vegFeature1.FeatureTypeName, vegFeature1.FeatureId);

                            AFPFeatureRule.NormalizeLocational(target_loclist1);
                            ConnectFeatureToLocational(vegFeature1, target_loclist1, refLink);

                            foreach (var ss in segmentInfors)
                            {
                                QuadriFeatureItem strekItem = GetFeature(ss, m_FTStrekning, startDate);
                                // Unlike the strekning loop, attributes are applied even when the
                                // segment has no strekning, in which case strekItem is null.
                                ApplyAttributes(vegFeature1, refLink, ss.RefLinkPart, vegFeature, strekItem, municipalityFromKommune);

                                // update vegref
                                QuadriFeatureItem vegref = GetFeature(ss, m_FTVegreferanse, startDate);
                                if (vegref != null && !vegref.ReadOnly)
                                {
                                    vegref.VersionEndDate = startDate;
                                    if (vegref.VersionStartDate > startDate)
                                    {
                                        vegref.VersionStartDate = startDate;
                                    }

                                    ++updateCount;
                                    m_Logger.DebugFormat("Updated vegreferanse {0} ({1})", vegref.FeatureTypeName, vegref.FeatureId);
                                }
                            }
                        }
                    }
                }
            }// sortedVegSystem

        }
    }
}
