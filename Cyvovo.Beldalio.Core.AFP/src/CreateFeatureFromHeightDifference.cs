/*
 * Creates new features along the ref links of selected input features wherever the gap between two
 * height profiles crosses a threshold. CreateFeatures checks the input set and the result and
 * input feature types. Then, for each input feature and each of its connected ref links, it
 * collects height samples into two dictionaries that share integer keys.
 * CreateFeatureByDifferenceHeight scans those samples in order for runs beyond
 * InputData.DifferenceHight and hands closed runs to CreateFeatureFromSegments, which builds one
 * located feature carrying the run's extreme difference. The model stays in update mode for the
 * whole pass, and the features gathered in the dictionary entries form the returned set.
 */
using log4net;
using Beldalio.Core.Configuration;
using System;
using SYS = System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cyvovo.Core.Application;
using Cyvovo.Core.Collections;
using Cyvovo.Core.Log;
using Cyvovo.Core.Math;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Beldalio.Core.Modeler.TopologyNetwork;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Rule to create feature from min/max height with difference
    /// </summary>
    public partial class CreateFeatureFromHeightDifference : AFPFeatureRule
    {
        /// <summary>
        /// Both constructors fill this, so every method here can log without a null check.
        /// </summary>
        private IUserLog m_Logger;
        /// <summary>
        /// Returned by XmlTag as the element name for this rule.
        /// </summary>
        public const string TAG = "CreateFeatureFromHeightDifference";
        /// <summary>
        /// Replaced by the input feature type's attribute types on each CreateFeatures call, once
        /// validation has passed.
        /// </summary>
        private QuadriAttributeTypeSet m_attrTypeSet;


        /// <summary>
        /// Input parameters for rule
        /// </summary>
        public AFPCreateFeatFromDifferenceHeightRule InputData { get; set; }

        /// <summary>
        /// Name of the input feature type, set together with m_attrTypeSet in CreateFeatures; empty
        /// until then.
        /// </summary>
        private string m_fTypeName = string.Empty;

        /// <summary>
        /// Default contructor
        /// </summary>
        public CreateFeatureFromHeightDifference(): base(0)
        {
            // A call with no arguments binds to this constructor rather than the
            // optional-parameter one below, since C# prefers the overload that needs no defaults;
            // both end with the same logger.
            m_Logger = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }

        /// <summary>
        /// Default contructor
        /// </summary>
        /// <param name="fTypeId">feature type id</param>
        public CreateFeatureFromHeightDifference(int fTypeId = 0) : base(fTypeId)
        {
            m_Logger = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }

        protected override string XmlTag
        {
            get
            {
                return TAG;
            }
        }

        public override AFPAttributeRuleSet DefAttrSet { 
            get 
            {
                // Creates the inherited backing set on first read, so the base getter never works
                // from a null set; the setter passes straight through.
                if (m_defAttrSet == null)
                {
                    m_defAttrSet = new AFPAttributeRuleSet();
                }
                return base.DefAttrSet; 
            } 
            set => base.DefAttrSet = value; 
        }

        /// <summary>
        /// Create input from query or segment edit
        /// </summary>
        /// <param name="model"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        public override AFPInputDataSet CreateInputDataSet(QuadriModel model, QuadriFeatureQuery query)
        {
            // Query-based input needs both model and query; if either is null, the input comes
            // from the segment editor instead.
            if (model != null && null != query)
                return AFPInputDataSet.CreateFromQuery<AFPInputDataSet>(model, query);
            else
                return AFPInputDataSet.CreateFromSegmentEditor<AFPInputDataSet>(AFPInputDataSet.CreationFlag.FeatureFromSegmentEditor);

        }

        /// <summary>
        /// Create input from query or segment edit
        /// </summary>
        /// <param name="fSet"></param>
        /// <returns></returns>
        public override AFPInputDataSet CreateInputDataSet(QuadriFeatureSet fSet)
        {
            // A null set falls back to segmentation input from the segment editor; otherwise the
            // given features become query input, also built as a segmentation data set.
            if (null == fSet)
                return AFPSegmentationInputDataSet.CreateFromSegmentEditor(AFPInputDataSet.CreationFlag.FeatureFromSegmentEditor);
            else
                return AFPInputDataSet.CreateFromQuery<AFPSegmentationInputDataSet>(fSet);
        }

        /// <summary>
        ///  Create features
        /// </summary>
        /// <param name="inputDataSet"></param>
        /// <param name="startDate"></param>
        /// <returns></returns>
        public override QuadriFeatureSet CreateFeatures(AFPInputDataSet inputDataSet, DateTime startDate)
        {
            QuadriFeatureSet fSet = inputDataSet.Features;
            // An empty or missing feature selection stops the rule before the model is touched, so
            // no update bracket is opened.
            if (null == fSet || fSet.Count == 0)
            {
                m_Logger.ErrorFormat(Resources.PleaseSelectFeature);
                return null;
            }
            QuadriModel model = inputDataSet.Model;
            QuadriFeatureTypeItem featureTypeItem;
            // When the model's project lacks the result type, this returns null without logging;
            // the later lookup against the net elements' project is the one that reports a missing
            // type.
            if (null != model && false == ((QuadriProjectBase)model.Project).FeatureTypes.TryGetValue(InputData.ResultFeatureTypeId, out featureTypeItem))
            {
                return null;
            }
            

            if (null == model)
            {
                m_Logger.Error(Resources.AFPUI_InvalidInput);
                return null;

            }

            if (null == inputDataSet)
            {
                m_Logger.Error(Resources.AFPUI_InvalidInput);
                return null;
            }

            // Ref links must be part of the input even though sampling below uses each feature's
            // own connected net elements; this set is only checked for content and supplies the
            // project.
            QuadriNetElementSet netElemSet = inputDataSet.NetElements;
            if (null == netElemSet || netElemSet.Count == 0)
            {
                m_Logger.InfoFormat(Resources.AFP_NoRefLinkSelected);
                return null;
            }

            ReadOnlyDictionary<int, QuadriFeatureTypeItem> featureTypes = netElemSet.Project.FeatureTypes;
            QuadriFeatureTypeItem featType;
            if (false == featureTypes.TryGetValue(InputData.ResultFeatureTypeId, out featType))
            {
                m_Logger.ErrorFormat(Resources.AFP_CanNotGetFeatureType, InputData.ResultFeatureTypeId.ToString());
                return null; //stop here
            }

            // The out values land in the inherited m_locType and m_locMemberType fields and stay
            // set after this call.
            if (false == CanCreateFeature(featType, out m_locType, out m_locMemberType))
            {
                m_Logger.ErrorFormat(Resources.AFP_CanNotCreateFeatureType, featType.Name);
                return null;
            }

            QuadriFeatureTypeItem featInputType;
            if (false == featureTypes.TryGetValue(InputData.InputFeatureTypeId, out featInputType))
            {
                m_Logger.ErrorFormat(Resources.AFP_CanNotGetFeatureType, InputData.InputFeatureTypeId.ToString());
                return null; //stop here
            }

            if(featInputType.SpatialAttributeTypes.Count < 0)
            {
                m_Logger.ErrorFormat(Resources.AFP_FeatureDontHaveSpatialType, featInputType.Name);
                return null;
            }

            m_fTypeName = featInputType.Name;
            m_attrTypeSet = featInputType.AttributeTypes;


            try
            {
                // Every return after this point runs EndUpdate through the finally block,
                // including when sampling or creation throws.
                model.BeginUpdate();
                QuadriFeatureSet retSet = model.Project.GetEmptyFeatureSet();
                int noOfFeat = 0;

                // Per key, a list of samples (position, line height, presentation height,
                // distance), matching the tuples CalcDataForLineString3D appends. Under the same
                // key, dicFeatureNewList holds the source feature, its spatial attribute and the
                // set that receives the new features.
                Dictionary<int, List<Tuple<double, double, double, double>>> dicObjects = new Dictionary<int, List<Tuple<double, double, double, double>>>();
                Dictionary<int, Tuple<QuadriFeatureItem, QuadriBaseSpatialAttribute, QuadriFeatureSet>> dicFeatureNewList = new Dictionary<int, Tuple<QuadriFeatureItem, QuadriBaseSpatialAttribute, QuadriFeatureSet>>();

                for (int i=0;i<fSet.Count;i++)
                {
                    QuadriNetElementSet reflinkSet = fSet.GetItemFromIndex(i).GetConnectedNetElements();
                    for (int j=0;j<reflinkSet.Count;j++)
                    {
                        QuadriRefLink refLink = reflinkSet.GetItem(j) as QuadriRefLink;

                        // On ref links above topology level 0, only input types in the manager's
                        // allowed list are sampled; any other type logs an error for each such
                        // link, and that link is skipped.
                        if (null != refLink && refLink.TopologyLevel > 0)
                        {
                            if (AFPCreateFeatureRuleManager.Instance.AllowFeatures.Contains(featInputType.FeatureTypeId) == false)
                            {
                                ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType).ErrorFormat(Resources.AFP_CouldNotConnectFeatureToDetailRefLink, featInputType.Name, featInputType.FeatureTypeId);
                                continue;
                            }
                        }
                        // The as-cast yields null for net elements that are not ref links, and
                        // those are skipped; for a ref link, samples for feature i along it are
                        // added into both dictionaries.
                        if(null != refLink)
                        GetListPointsOfCurve(
                                                    i,
                                                    fSet,
                                                    refLink,
                                                    ref dicObjects, ref dicFeatureNewList
                                                    );
                    }

                }

                // With no samples at all, scanning is skipped and the result set comes back empty
                // with the no-features message.
                if(dicObjects.Count > 0)
                {
                    CreateFeatureByDifferenceHeight(dicObjects, dicFeatureNewList);

                }

                // The features made for each input feature are collected into the returned set.
                foreach (var feat in dicFeatureNewList.Values)
                {
                    for (int k = 0; k < feat.Item3.Count; k++)
                    {
                        retSet.AddItem(feat.Item3.GetItem(k));
                        noOfFeat++;
                    }
                }

                // CreateFeatureByDifferenceHeight also logs its own count, so a run that reached
                // the scan reports a count twice.
                if (noOfFeat > 0)
                {
                    m_Logger.InfoFormat(Resources.AFPResultMessage, noOfFeat);
                }
                else
                {
                    m_Logger.InfoFormat(Resources.AFP_NoFeaturesWereCreated);
                }


                return retSet;
            }
            finally
            {

                model.EndUpdate();
            }
        }

        /// <summary>
        /// Walks the polyline segment by segment, with dStart holding the length already passed,
        /// and returns the Y of the point dPosCalc along the path. Distance is measured along the
        /// segments, not along X. Example: vertices (0,10),(4,13), dStart 0, dPosCalc 2.5: the
        /// segment is 5 long with direction (0.8,0.6), giving point (2,11.5) and height 11.5.
        /// Comparisons are strict, so a position exactly on a vertex matches no segment.
        /// </summary>
        private bool CalcHeightFromLineString2D(ref double dHeight, LineString2D lines, bool bSpecical, double dAtPos, double dPosCalc, ref double dStart, double dStartLength, double dEndLength)
        {
            // With fewer than two vertices the loop does not run, and the result is false with
            // dStart unchanged.
            for (int i = 0; i < lines.Count - 1; i++)
            {
                Line2D l = new Line2D(lines[i], lines[i + 1]);

                if (dPosCalc > dStart && dPosCalc < dStart + l.Length)
                {
                    Vec2D vDir = l.GetDirection().Normalize();
                    Point2D pos = lines[i] + vDir * (dPosCalc - dStart);

                    dHeight = pos.Y;

                    return true;
                }
                else
                {
                    // for first point, we extend line.
                    if (bSpecical)
                    {
                        // With bSpecical, the first segment that misses the position ends the
                        // search by extrapolation. Before the start measure, the polyline's first
                        // segment is extended backwards by the negative offset dAtPos -
                        // dStartLength; example: start 100, dAtPos 97 moves 3 back. Otherwise the
                        // polyline's last segment is extended past its last vertex by dAtPos -
                        // dEndLength.
                        if (dStartLength > dAtPos)
                        {
                            l = new Line2D(lines[0], lines[1]);
                            Vec2D vDir = l.GetDirection().Normalize();
                            Point2D pos = lines[0] + vDir * (dAtPos - dStartLength);

                            dHeight = pos.Y;

                        }
                        else
                        {
                            l = new Line2D(lines[lines.Count - 2], lines[lines.Count - 1]);
                            Vec2D vDir = l.GetDirection().Normalize();
                            Point2D pos = lines[lines.Count - 1] + vDir * (dAtPos - dEndLength);

                            dHeight = pos.Y;
                        }
                        return true;
                    }
                    else
                    {
                        // On a miss dStart advances by this segment's length, so after a false
                        // return the caller sees the polyline's total length in dStart.
                        dStart = dStart + l.Length;
                    }

                }

            }


            return false;
        }

        /// <summary>
        /// Finds the height at station dAtPos over the vertical segments: each segment's curves are
        /// searched with the offset from that segment's start measure, and the first hit, or an
        /// extrapolation, returns true. dHeight stays 0 on a false return.
        /// </summary>
        private bool CalcHeightFromVerticalAlignment(double dAtPos, QuadriDesignCurveSegmentSet vertSegments, ref double dHeight)
        {
            dHeight = 0;

            for (int i = 0; i < vertSegments.Count; i++)
            {
                QuadriCurveSet curceSet = vertSegments.GetCurveSetAt(i);

                double dStartLength = vertSegments.GetStartMeasureAt(i);
                double dEndLength = vertSegments.GetEndMeasureAt(i);
                bool bSpecical = false;

                // A position before the start of the first segment or after the end of the last
                // segment switches to extrapolation, so that end segment answers for such positions.
                if ((i == 0 && dStartLength > dAtPos) || (i == vertSegments.Count - 1 && dEndLength < dAtPos))
                    bSpecical = true;
                
                // Offset inside this segment; example: dAtPos 150 with start measure 120 gives 30.
                // dStart restarts at 0, so curve lengths are summed per segment.
                double dPosCalc = dAtPos - dStartLength;
                double dStart = 0;
                for (int j = 0; j < curceSet.Count; j++)
                {
                    QuadriCurve curSeg = curceSet.GetCurveAt(j);
                    QuadriCurveSegmentType segType = curSeg.CurveType;
                    switch (segType)
                    {
                        case QuadriCurveSegmentType.LINE:
                            {
                                LineString2D lines = curSeg.GetLineString2D();
                                if (CalcHeightFromLineString2D(ref dHeight, lines, bSpecical, dAtPos, dPosCalc, ref dStart, dStartLength, dEndLength))
                                {
                                    return true;
                                }
                            }
                            break;
                        case QuadriCurveSegmentType.ARC:
                            {
                                QuadriArcSet arcSet = curSeg.GetArcSet();

                                if (arcSet.Count > 0)
                                {
                                    Arc2D arc = arcSet.GetArcAt(0);
                                    LineString2D lines = arcSet.GetLineString2DForArcAt(0);
                                    // The arc is searched through its approximating polyline, but
                                    // dStart then advances by the true arc length, so later curves
                                    // are placed by exact length rather than by the summed chords.
                                    double dStoreStart = dStart;
                                    if (CalcHeightFromLineString2D(ref dHeight, lines, bSpecical, dAtPos, dPosCalc, ref dStart, dStartLength, dEndLength))
                                    {
                                        return true;
                                    }

                                    dStart = dStoreStart + arc.Length;
                                }
                            }
                            break;
                        case QuadriCurveSegmentType.PARAM_CUBIC:
                            {
                                LineString2D lines = curSeg.GetLineString2D();
                                // Same as the arc: the approximation is searched, then dStart is
                                // reset to the stored value plus the curve's own length.
                                double stored = dStart;
                                if (CalcHeightFromLineString2D(ref dHeight, lines, bSpecical, dAtPos, dPosCalc, ref dStart, dStartLength, dEndLength))
                                {
                                    return true;
                                }
                                dStart = stored + curSeg.Length;
                            }
                            break;
                        // Other curve types neither match nor advance dStart.
                        default:
                            break;
                    }

                }

            }

            return false;
        }

        /// <summary>
        /// Horizontal distance only, with Z ignored; CalcDataForLineString3D advances its running
        /// distance with it.
        /// </summary>
        public double CalcDistance2D(Point3D pt1, Point3D pt2)
        {

            return SYS.Math.Sqrt(SYS.Math.Pow(pt2.X - pt1.X, 2) + SYS.Math.Pow(pt2.Y - pt1.Y, 2));
        }

        public double CalcDistance3D(Point3D pt1, Point3D pt2)
        {

            return SYS.Math.Sqrt(SYS.Math.Pow(pt2.X - pt1.X, 2) + SYS.Math.Pow(pt2.Y - pt1.Y, 2) + SYS.Math.Pow(pt2.Z - pt1.Z, 2));
        }
        /// <summary>
        /// Turns each vertex pair of a 3D line into samples that compare the line's Z with the ref
        /// link's presentation height over the same span. dDisPos is the running 2D distance
        /// carried between calls, dScale turns it into a normalized link position, and
        /// dStartLocalAtt is added to each stored position. Returns false only for a null line.
        /// </summary>
        public bool CalcDataForLineString3D(double dStartLocalAtt, LineString3D lines, double dScale, 
            ref double dDisPos,
            QuadriRefLink refLink, ref List<Tuple<double, double, double, double>> listData)
        {
            if(null == lines)
                return false;

            double dHeightValue = 0;
            Point3D pt1 = new Point3D();
            Point3D pt2 = new Point3D();
            for (int i = 0; i < lines.Count; i++)
            {
                if (i == 0)
                {
                    pt1 = lines.ElementAt(i);
                }
                else
                {
                    double dAttPos = dDisPos;
                    pt2 = lines.ElementAt(i);
                    // Example: dDisPos 0, dScale 0.01, pair (0,0,5)-(30,40,7): the 2D step is 50,
                    // so dStartAtt is raised to 0.00001 and dEndAtt2 is 0.5. As the final pair,
                    // this adds (0.00001, 5, first presentation Z, 0) and (0.5, 7, last
                    // presentation Z, 50), each position plus the offset.
                    double dStartAtt = dDisPos * dScale;

                    dDisPos += CalcDistance2D(pt1, pt2);

                    double dEndAtt = dDisPos;
                    double dEndAtt2 = dDisPos * dScale;

                    // Clamped to 1 only when it exceeds 1 by more than 0.00001, so values just
                    // above 1 pass unchanged.
                    if (dEndAtt2 > (1 + 0.00001))
                        dEndAtt2 = 1;

                    // Keeps the start at least 0.00001, so GetPresentation never gets a start of
                    // exactly 0.
                    if (dStartAtt < 0.00001)
                        dStartAtt = 0.00001;

                    LineString3D lines3DPresentation = refLink.GetPresentation(dStartAtt, dEndAtt2);
                    if (lines3DPresentation.Count > 0)
                    {
                        // The line height of the sample is the Z of the pair's start vertex.
                        dHeightValue = pt1.Z;

                        // If either end of the presentation is below -999990, this pair adds no
                        // sample.
                        if (lines3DPresentation[0].Z < -999990 || lines3DPresentation[lines3DPresentation.Count - 1].Z < -999990)
                        {
                            pt1 = pt2;
                            continue;
                        }

                        // Only the final pair also records its end point, so n vertices give at
                        // most n samples: one per pair start plus the last end.
                        if (i == lines.Count - 1)
                        {
                            Tuple<double, double, double, double> data = Tuple.Create(dStartAtt + dStartLocalAtt, dHeightValue, lines3DPresentation[0].Z, dAttPos);
                            listData.Add(data);

                            dHeightValue = pt2.Z;
                            Tuple<double, double, double, double> data2 = Tuple.Create(dEndAtt2 + dStartLocalAtt, dHeightValue, lines3DPresentation[lines3DPresentation.Count - 1].Z, dEndAtt);
                            listData.Add(data2);

                        }
                        else
                        {
                            Tuple<double, double, double, double> data = Tuple.Create(dStartAtt + dStartLocalAtt, dHeightValue, lines3DPresentation[0].Z, dAttPos);
                            listData.Add(data);

                        }
                    }
                    pt1 = pt2;

                }
            }
            return true;
        }

        /// <summary>
        /// Runs the index-based overload once for each feature of fs against one ref link, so both
        /// dictionaries accumulate entries across the whole set.
        /// </summary>
        private void GetListPointsOfCurve(
            QuadriFeatureSet fs,
                                            QuadriRefLink refLink, ref Dictionary<int, List<Tuple<double, double, double, double>>> dicObjects, ref Dictionary<int, Tuple<QuadriFeatureItem, QuadriBaseSpatialAttribute, QuadriFeatureSet>> listFeatures)
        {
            for (int i = 0; i < fs.Count; i++)
            {
                fs.GetItem(i);
                GetListPointsOfCurve(i, fs, refLink, ref dicObjects, ref listFeatures);
            }
            

        }

        /// <summary>
        /// Resolves the ref link behind a locational attribute. Lists defer to their first entry
        /// only, points and other extent types give null, and a line gives its ref link unless that
        /// link is incomplete.
        /// </summary>
        private QuadriRefLink GetReflink(QuadriBaseLocationalAttribute loc)
        {
            if (loc != null)
            {
                QuadriExtentType locExtentType = loc.LocationalAttributeType.ExtentType;
                switch (locExtentType)
                {
                    case QuadriExtentType.LIST:
                        QuadriLocationalAttributeList locList = ((QuadriListExtentAttribute)loc).List;
                        return GetReflink(locList.GetLocationalAttributeAt(0));
                    case QuadriExtentType.POINT:
                        return null;
                    case QuadriExtentType.LINE:
                        QuadriRefLink val = ((QuadriLineExtentAttribute)loc).RefLink;
                        if (((QuadriNetElementItem)val).IsIncomplete)
                        {
                            return null;
                        }
                        return val;
                }

            }
            return null;
        }

        /// <summary>
        /// Builds at most one range, always FORWARDS from startPos to endPos. Each sub-location
        /// that resolves to a ref link replaces both reflink and the range, so the last such link
        /// wins. With none, the list is empty and reflink keeps its incoming value.
        /// </summary>
        private List<Tuple<double, double, QuadriDirection>> CreateLocationalSet(QuadriLocationalAttributeSet locSet, double startPos, double endPos, ref QuadriRefLink reflink)
        {
            List<Tuple<double, double, QuadriDirection>> ret = new List<Tuple<double, double, QuadriDirection>>();
            for (int i = 0; i < locSet.Count; i++)
            {
                QuadriBaseLocationalAttribute subLoc = locSet.GetLocationalAttributeAt(i);
                QuadriRefLink link = GetReflink(subLoc);
                if (null != link)
                {
                    reflink = link;
                    ret.Clear();
                    ret.Add(new Tuple<double, double, QuadriDirection>(startPos, endPos, QuadriDirection.FORWARDS));
                }
            }
            return ret;

        }

        /// <summary>
        /// For each feature, scans its samples in order with diff = presentation height minus line
        /// height. With a positive threshold, a run is consecutive samples above it; with zero or a
        /// negative threshold, consecutive samples below it. A run needs at least two samples and
        /// is closed by the first sample outside it or by the last sample.
        /// </summary>
        private void CreateFeatureByDifferenceHeight(Dictionary<int, List<Tuple<double, double, double, double>>> dicObjects, Dictionary<int, Tuple<QuadriFeatureItem, QuadriBaseSpatialAttribute, QuadriFeatureSet>> listFeats)
        {
            int feacount = 0;
            try
            {
                double dDifferenceHeight = InputData.DifferenceHight;

                foreach (var item in listFeats)
                {
                    Tuple<QuadriFeatureItem, QuadriBaseSpatialAttribute, QuadriFeatureSet> feat = listFeats[item.Key];
                    // Throws if a feature key has no sample list; the catch below logs that and
                    // stops all later features.
                    List<Tuple<double, double, double, double>> data = dicObjects[item.Key];
                    int i = 0;
                    int localStart = -1;
                    int localEnd = -1;
                    double localAttStart = 0;
                    double localAttEnd = 0;
                    double startHeightSave = 0;
                    bool bstopClac = false;
                    // Largest diff in the current run (smallest in the negative branch), starting
                    // from 0; it becomes the new feature's attribute value.
                    double dMaxSurface = 0;
                    // Previous sample's position and diff; the -99999 seeds only enter the
                    // divisions for the first sample, whose result the i > 0 guards never use.
                    double startAttSave = -99999;
                    double startDistance = -99999;
                    foreach (var dat in data)
                    {
                        if (dDifferenceHeight > 0)
                        {
                            double dScaleHeight = (dat.Item3 - dat.Item2) - startDistance;
                            double dScaleHeight2 = (dat.Item3 - dat.Item2) - dDifferenceHeight;
                            // Distance back from this sample to where the diff, interpolated
                            // linearly from the previous sample, equals the threshold. Example:
                            // previous at 0.2 with diff 1, this one at 0.3 with diff 3, threshold
                            // 2: 0.1*1/2 = 0.05, so a run starts at 0.25.
                            double dStartEvalueatPos = (dat.Item1 - startAttSave) * dScaleHeight2 / dScaleHeight;
                            if (dat.Item3 - dat.Item2 > dDifferenceHeight)
                            {
                                if (dat.Item3 - dat.Item2 > dMaxSurface)
                                {
                                    dMaxSurface = dat.Item3 - dat.Item2;
                                }

                                if (localStart == -1)
                                {
                                    localAttStart = dat.Item1;
                                    // startHeightSave takes the distance value of the first sample
                                    // in the run, not of the interpolated start.
                                    startHeightSave = dat.Item4;
                                    localStart = i;
                                    bstopClac = false;

                                    // The first sample of the list starts a run at its own
                                    // position; later ones move the start back to the threshold
                                    // crossing.
                                    if (i > 0)
                                        localAttStart = dat.Item1 - dStartEvalueatPos;
                                }
                                else
                                {
                                    localAttEnd = dat.Item1;
                                    double dEndHeightSave = dat.Item4;
                                    localEnd = i;
                                }

                            }
                            else
                            {
                                // A run that never got a second sample is dropped here, so
                                // single-sample runs never make a feature.
                                if (localEnd == -1)
                                {
                                    localAttStart = 0;
                                    localStart = -1;
                                    dMaxSurface = 0;

                                }
                                // Crossing on the way out; example: previous at 0.5 with diff 3,
                                // this one at 0.6 with diff 1, threshold 2 gives 0.1*(-1)/(-2) =
                                // 0.05, so the run ends at 0.55.
                                if (i > 0)
                                    localAttEnd = dat.Item1-dStartEvalueatPos;

                                bstopClac = true;
                            }
                        }
                        else
                        {
                            // Mirror of the branch above with the comparisons reversed: a run
                            // holds samples whose diff is below the threshold, and dMaxSurface
                            // keeps the most negative diff seen, starting from 0.
                            double dScaleHeight = (dat.Item3 - dat.Item2) - startDistance;
                            double dScaleHeight2 = (dat.Item3 - dat.Item2) - dDifferenceHeight;
                            double dStartEvalueatPos = (dat.Item1 - startAttSave) * dScaleHeight2 / dScaleHeight;

                            if (dat.Item3 - dat.Item2 < dDifferenceHeight)
                            {
                                if (dat.Item3 - dat.Item2 < dMaxSurface)
                                {
                                    dMaxSurface = dat.Item3 - dat.Item2;
                                }

                                if (localStart == -1)
                                {
                                    localAttStart = dat.Item1;
                                    startHeightSave = dat.Item4;
                                    localStart = i;
                                    bstopClac = false;
                                    if (i > 0)
                                        localAttStart = dat.Item1 - dStartEvalueatPos;
                                }
                                else
                                {
                                    localAttEnd = dat.Item1;
                                    double dEndHeightSave = dat.Item4;
                                    localEnd = i;
                                }
                            }
                            else
                            {
                                if (localEnd == -1)
                                {
                                    localAttStart = 0;
                                    localStart = -1;
                                    dMaxSurface = 0;
                                }
                                if (i > 0)
                                    localAttEnd = dat.Item1 - dStartEvalueatPos;
                                bstopClac = true;

                            }
                        }

                        // The last sample forces closing, so a run still open ends at that
                        // sample's position.
                        if (data.Count - 1 == i)
                            bstopClac = true;

                        startAttSave = dat.Item1;
                        startDistance = dat.Item3 - dat.Item2;

                        // A feature is requested only once a run has a start, a later end sample
                        // and a closing event; afterwards all run state is reset for the next run
                        // in the same list.
                        if (localStart >= 0)
                        {
                            if (localEnd > 0)
                            {
                                if (bstopClac)
                                {
                                    QuadriBaseSpatialAttribute spAttr = feat.Item2 as QuadriBaseSpatialAttribute;
                                    if (null != spAttr)
                                    {
                                        // New features go into this entry's own set, which
                                        // CreateFeatures later copies into its result.
                                        CreateFeatureFromSegments(feat.Item3, spAttr, feat.Item1.LocationalAttributes,
                                            (double)localAttStart, (double)localAttEnd, startHeightSave, dMaxSurface,
                                            ref feacount);
                                    }

                                    localStart = -1;
                                    localEnd = -1;

                                    localAttStart = 0;
                                    localAttEnd = 0;
                                    dMaxSurface = 0;
                                }
                            }
                        }


                        i++;
                    }

                }

            }
            catch (Exception ex)
            {
                // Any exception ends processing of the remaining features and is logged; the count
                // logged below covers only features created before it.
                m_Logger.Error(ex.Message);
            }
            finally
            {

                if (feacount == 0)
                {
                    m_Logger.InfoFormat(Resources.AFP_NoFeaturesWereCreated);

                }
                else
                {
                    m_Logger.InfoFormat(Resources.AFPResultMessage, feacount);
                }

            }
        }

        /// <summary>
        /// Creates one feature in featureSet whose result attribute holds dDifferentHeightValue,
        /// then locates it on the ref link found in locSet over startPos to endPos. featureCount
        /// rises only when connecting succeeds; otherwise the new feature is deleted again, so none
        /// is left without a location.
        /// </summary>
        public void CreateFeatureFromSegments(QuadriFeatureSet featureSet,
                        QuadriBaseSpatialAttribute spAttr,
                        QuadriLocationalAttributeSet locSet,
                        double startPos, double endPos, // normalized [0,1]
                        double dStartAtPos,
                        double dDifferentHeightValue,
                        ref int featureCount)
        {
            if (null == spAttr)
                return;

            QuadriRefLink refLink = null;
            

            // The inherited type id is set to the result type on every call, ahead of
            // CreateFeature.
            m_fTypeId = InputData.ResultFeatureTypeId;

            AFPAttributeRuleSet attSet = new AFPAttributeRuleSet();
            // dDifferentHeightValue.ToString() uses the current culture, so the decimal separator
            // in the stored text follows the machine's settings.
            AFPAttributeRule attRule = new AFPAttributeRule()
            {
                AttributeTypeId = InputData.ResultAttributeTypeId,
                AttributeValue = new AFPAttributeValue(dDifferentHeightValue.ToString())
            };
           
            attSet.AddAttributeRule(attRule);
            QuadriFeatureItem f = CreateFeature(featureSet, DateTime.Now, attSet, true);

            // refLink starts null; with no resolvable location the list is empty and refLink stays
            // null when passed on.
            List<Tuple<double, double, QuadriDirection>> subLocSet = CreateLocationalSet(locSet, startPos, endPos, ref refLink);
            NormalizeLocational(subLocSet);
            if (ConnectFeatureToLocational(f, subLocSet, refLink))
            {
                featureCount++;
            }
            else
            {
                featureSet.DeleteFeatureById(f.FeatureId);
                return;
            }

            

        }
    }
}
