/*
 * Generates features of the configured feature type on reference links, placing one feature on
 * each stretch that has no such feature yet and whose lanes are all odd or all even. Both public
 * CreateFeatures entry points check the feature type and the default attributes, then loop over
 * the ref links between model BeginUpdate and EndUpdate. Each usable link gets a start date from
 * ValidStartDate and goes to the private CreateFeatures, which turns the lane parity of each empty
 * Main or Detailed part into a direction. StretchLocational then widens each new feature over
 * adjacent empty parts and onto neighbouring links. The entry points fill m_locType,
 * m_locMemberType and m_attrTypeSet, and the private helpers need these fields to be set first.
 */
using System;
using Cyvovo.Core;
using Cyvovo.Core.Log;
using Cyvovo.Core.Application;
using Cyvovo.Core.UI;
using DevExpress.XtraEditors;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Beldalio.Core.Modeler.TopologyNetwork.Media;
using Cyvovo.Beldalio.Core.Modeler.TopologyNetwork;
using Cyvovo.Beldalio.Core.UI.SegmentEditor;

namespace Cyvovo.Beldalio.Core.AFP
{
  public class InnkjøringForbudtAutoMakeRule2 : AFPRefLinkPartFeatureRule
  {
    IUserLog m_Logger;
    public const string TAG = "InnkjøringForbudtAutoMakeRule";
    /// <summary>
    /// Compared with m_fTypeId in the private CreateFeatures. When they are equal, odd lanes map to
    /// Against and even lanes to WithStandard; for any other type id the mapping is reversed.
    /// </summary>
    const int FT_INNKJØRING_FORBUDT = 606;
    
    protected override string XmlTag
    {
      get { return TAG; }
    }

    public InnkjøringForbudtAutoMakeRule2() : base()
    {
      m_Logger = Cyvovo.Core.Application.ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }

    /// <summary>
    /// Calling the constructor with no arguments binds to the parameterless overload above, because
    /// C# prefers a candidate that leaves no optional parameter unfilled.
    /// </summary>
    public InnkjøringForbudtAutoMakeRule2(int fTypeId = 0)
      : base(fTypeId)
    {
      m_Logger = Cyvovo.Core.Application.ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }

    /// <summary>
    /// Attribute types of the resolved feature type. The public CreateFeatures sets this before
    /// creating any feature, and SetDefaultValueToMandatoryAttribute reads it for each new feature.
    /// </summary>
    QuadriAttributeTypeSet m_attrTypeSet;

    #region Configuration
    public override AFPAttributeRuleSet DefAttrSet
    {
      get
      {
        // Creates an empty rule set in the base field if none exists yet, so the base getter has
        // an instance to return.
        if (m_defAttrSet == null)
        {
          m_defAttrSet = new AFPAttributeRuleSet();
        }

        return base.DefAttrSet;
      }
      set
      {
        base.DefAttrSet = value;
      }
    }
    #endregion Configuration
     
    #region Processing
    /// <summary>
    /// Entry point for AFP input. It needs a segmentation input dataset with a model and returns
    /// null as soon as any precondition fails; otherwise it returns a feature set, which is empty
    /// when nothing was created.
    /// </summary>
    public override QuadriFeatureSet CreateFeatures(AFPInputDataSet inputDataSet, DateTime startDate)
    {
      AFPSegmentationInputDataSet sdata = inputDataSet as AFPSegmentationInputDataSet;
      QuadriModel model = inputDataSet?.Model;
      if (model == null || sdata == null)
      {
        return null;
      }

      if (inputDataSet == null)
      {
        return null;
      }

      QuadriNetElementSet netElementSet = inputDataSet.NetElements;
      if (netElementSet == null || netElementSet.Count == 0)
      {
        m_Logger.InfoFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NoRefLinkSelected);
        return null;
      }

      QuadriFeatureTypeItem fType;
      if (!netElementSet.Project.FeatureTypes.TryGetValue(m_fTypeId, out fType))
      {
        return null;
      }

      // Fills m_locType and m_locMemberType, which ConnectToRefLink uses later in
      // StretchLocational; a type that cannot carry features ends the run here.
      if (!AFPFeatureRule.CanCreateFeature(fType, out m_locType, out m_locMemberType))
      {
        return null;
      }

      m_attrTypeSet = fType.AttributeTypes;
      List<QuadriAttributeType> invalidFeatureTypeAttributes;
      // The default attribute values must be valid for the type's attribute types; the list of
      // invalid attributes is not used.
      if (!ValidAttributeValue(DefAttrSet, m_attrTypeSet, out invalidFeatureTypeAttributes))
      {
        return null;
      }

      try
      {
        // EndUpdate sits in the finally block, so the update bracket is closed on every exit from
        // the try, including exceptions thrown while creating features.
        model.BeginUpdate();
        QuadriFeatureSet result = model.Project.GetEmptyFeatureSet();
        int featureCount = 0;
        for (int i = 0; i < netElementSet.Count; i++)
        {
          QuadriRefLink refLink = netElementSet.GetItem(i) as QuadriRefLink;
          if (refLink != null)
          {
            // The start date can move later for each link, so the availability check and feature
            // creation both use the adjusted date.
            DateTime validStartDate = ValidStartDate(refLink, startDate);
            if (!refLink.IsOutside && !refLink.IsReadOnly && IsAvailableLocation(refLink, validStartDate))
            {
              CreateFeatures(result, refLink, validStartDate, ref featureCount);
            }
          }
        }

        if (featureCount > 0)
        {
          m_Logger.InfoFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPResultMessage, featureCount);
        }
        else
        {
          m_Logger.InfoFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NoFeaturesWereCreated);
        }

        return result;
      }
      finally
      {
        model.EndUpdate();
      }
    }


    /// <summary>
    /// Segments the link by every feature valid at startDate, of any type. It returns the StartDate
    /// of the first segment, in result order, whose ref link part starts after startDate. If no
    /// part starts later, or the link is null, outside or read-only, startDate comes back
    /// unchanged. Note that this is the first such part found, not the earliest one.
    /// </summary>
    private DateTime ValidStartDate(QuadriRefLink reflink, DateTime startDate)
    {
      if (reflink == null)
      {
        return startDate;
      }

      if (reflink.IsOutside || reflink.IsReadOnly)
      {
        return startDate;
      }

      QuadriFeatureSet fset = reflink.GetAllFeatures();
      SegmentationWithLinkAlgorithm segmentAlgorithm = new SegmentationWithLinkAlgorithm(reflink);
      for (int i = 0; i < fset.Count; i++)
      {
        QuadriFeatureItem feature = fset.GetItem(i);
        if (IsValidDateFeature(feature, startDate))
        {
          segmentAlgorithm.Add(feature);
        }
      }

      SegmentInfor[] segmentInfors = segmentAlgorithm.GetResult();
      foreach (SegmentInfor segmentInfor in segmentInfors)
      {
        QuadriRefLinkPart refLinkPart = segmentInfor.RefLinkPart;
        if (refLinkPart != null && refLinkPart.StartDate != null && startDate < refLinkPart.StartDate)
        {
          return (DateTime)refLinkPart.StartDate;
        }
      }

      return startDate;
    }

    /// <summary>
    /// Detailed parts take their lanes from their first locational attribute, but only when that
    /// attribute is a line extent. Main parts use their own Lanes. Any other part type, or a
    /// Detailed part without such an attribute, gives null.
    /// </summary>
    private List<string> GetLanesOnMainOrDetailed(QuadriRefLinkPart refLinkPart)
    {
      List<string> lanes = null;
      switch (refLinkPart.RefLinkPartType)
      {
        case QuadriRefLinkPartType.Detailed:
          {
            QuadriLocationalAttributeSet locations = refLinkPart.LocationalAttributes;
            if (locations.Count > 0)
            {
              QuadriLineExtentAttribute location0 = locations.GetLocationalAttributeAt(0) as QuadriLineExtentAttribute;
              if (location0 != null)
              {
                lanes = location0.Lanes;
              }
            }
          }
          break;
        case QuadriRefLinkPartType.Main:
          lanes = refLinkPart.Lanes;
          break;
      }
      return lanes;
    }

    /// <summary>
    /// Parses only the leading digits. For example, "12" gives 12 and "2R" gives 2, while "R1"
    /// leaves an empty prefix, so TryParse fails and the result is null. A digit run too long for
    /// an int also gives null.
    /// </summary>
    private int? GetLaneNumber(string lane)
    {
      if (string.IsNullOrEmpty(lane))
      {
        return null;
      }
      string result = new string(lane.TakeWhile(char.IsDigit).ToArray());
      int res = -1;
      return int.TryParse(result, out res) ? res : (int?)null;
    }

    /// <summary>
    /// Returns true only for a non-empty list in which every lane has a leading number of the
    /// requested parity. For example, {"1","3"} passes the odd check and fails the even check.
    /// {"1","2"}, or any list holding a lane without a number, fails both checks.
    /// </summary>
    private bool CheckLaneNumber(List<string> lanes, bool odd)
    {
      if (lanes == null || lanes.Count == 0)
      {
        return false;
      }

      foreach (string lane in lanes)
      {
        int? laneNumber = GetLaneNumber(lane);
        if (laneNumber == null)
        {
          return false;
        }
        if (odd && laneNumber % 2 == 0)
        {
          return false;
        }
        if (!odd && laneNumber % 2 != 0)
        {
          return false;
        }
      }
      return true;
    }

    private SegmentationWithLinkAlgorithm BuildSegments(QuadriRefLink refLink, DateTime startDate)
    {
      SegmentationWithLinkAlgorithm segmentAlgorithm = new SegmentationWithLinkAlgorithm(refLink);
      QuadriFeatureSet fset = refLink.GetAllFeatures();
      for (int i = 0; i < fset.Count; i++)
      {
        QuadriFeatureItem feature = fset.GetItem(i);
        // Only features of this rule's own type that are valid at startDate go into the
        // segmentation. A segment with an empty m_features list is therefore a stretch without
        // such a feature.
        if (IsValidDateFeature(feature, startDate) && feature.FeatureTypeId == m_fTypeId)
        {
          segmentAlgorithm.Add(feature);
        }
      }
      return segmentAlgorithm;
    }

    /// <summary>
    /// Follows the port to the port it connects to and, if that port belongs to a net node,
    /// collects the ref links at that node. It then removes the link that owns the starting port. A
    /// missing port, a missing connection or a connection that is not a node gives an empty list.
    /// </summary>
    private List<QuadriRefLink> GetConnectedRefLinks(QuadriPort port)
    {
      List<QuadriRefLink> refLinks = new List<QuadriRefLink>();
      if (port == null) 
      {
        return refLinks;
      }

      if (port.ConnectedPort == null)
      {
        return refLinks;
      }

      QuadriNetNode node = port.ConnectedPort.NetElement as QuadriNetNode;
      if (node == null)
      {
        return refLinks;
      }

      refLinks = global::Cyvovo.Beldalio.Core.Modeler.TopologyNetwork.Helper.GetConnectedRefLinks(node);

      QuadriRefLink curRefLink = port.NetElement as QuadriRefLink;
      if (curRefLink != null)
      {
        refLinks.Remove(curRefLink);
      }

      return refLinks;
    } 
    
    /// <summary>
    /// Returns the location of the first port with the given number, or null if the link has no
    /// such port.
    /// </summary>
    private static double? GetPortLocation(QuadriRefLink refLink, int portNumber)
    {
      QuadriPortSet qps = refLink.Ports;
      for (int i=0; i<qps.Count; i++)
      {
        QuadriPort port = qps.GetItem(i);
        if (port.PortNumber == portNumber)
        {
          return port.Location;
        }
      }
      return null;
    }

    /// <summary>
    /// Widens the range locFrom to locTo over contiguous, date-valid Main or Detailed segments with
    /// no feature of this type, and rewrites the feature's locations on this link. It then adds
    /// whole neighbouring links at ports that match the widened ends.
    /// </summary>
    private void StretchLocational(QuadriFeatureItem feature, QuadriRefLink refLink, DateTime startDate, double locFrom, double locTo, QuadriDirection dir)
    {
      SegmentInfor[] segmentInfors = BuildSegments(refLink, startDate).GetResult();
      if (segmentInfors.Count() == 0)
      {
        return;
      }

      double realFrom = locFrom;
      double realTo = locTo;

      //find extended from
      for (int i = 0; i < segmentInfors.Length; i++)
      {
        SegmentInfor segment = segmentInfors[i];
        // The forward scan starts at the segments that end after locFrom and stops at the first
        // segment that holds a feature. For example, with locFrom 0.2, locTo 0.5 and empty valid
        // segments 0.5–0.7 and 0.7–1, realTo grows to 0.7 and then to 1. If the 0.7–1 segment held
        // a feature, the scan would stop there and realTo would stay 0.7.
        if (segment.RelTo <= locFrom)
        {
          continue;
        }
        if (segment.m_features.Count > 0)
        {
          break;
        }
        // A skipped segment does not stop the loop, but it leaves a gap: later segments no longer
        // start at realTo, so none of them extend the range.
        if (segment.RefLinkPart == null || (segment.RefLinkPart.RefLinkPartType != QuadriRefLinkPartType.Main
          && segment.RefLinkPart.RefLinkPartType != QuadriRefLinkPartType.Detailed) || !IsValidDateRefLinkPart(segment.RefLinkPart, startDate))
        {
          continue;
        }
        if (Utils.IsDoubleEqual(segment.RelFrom, realTo))
        {
          realTo = segment.RelTo;
        }
        else
        { //on new segemnt
          continue;
        }
      }

      //find extend for to
      for (int i = segmentInfors.Length - 1; i >= 0; i--)
      {
        // Mirror of the forward scan. It walks backwards over segments that start before locTo and
        // lowers realFrom while a segment ends exactly at it, stopping at the first segment that
        // holds a feature.
        SegmentInfor segment = segmentInfors[i];
        if (segment.RelFrom >= locTo)
        {
          continue;
        }
        if (segment.m_features.Count > 0)
        {
          break;
        }
        if (segment.RefLinkPart == null || (segment.RefLinkPart.RefLinkPartType != QuadriRefLinkPartType.Main
          && segment.RefLinkPart.RefLinkPartType != QuadriRefLinkPartType.Detailed) || !IsValidDateRefLinkPart(segment.RefLinkPart, startDate))
        {
          continue;
        }
        if (Utils.IsDoubleEqual(segment.RelTo, realFrom))
        {
          realFrom = segment.RelFrom;
        }
        else
        {//on new segemnt
          continue;
        }
      }

      // The old locations are removed first, so on this link the feature covers only the widened
      // range realFrom to realTo.
      feature.RemoveAllLocationalAttributes();
      ConnectToRefLink(feature, refLink, realFrom, realTo, m_locType, m_locMemberType, dir);

      //connected to extend attribute
      QuadriPortSet ports = refLink.Ports;
      for (int i = 0; i < ports.Count; i++)
      {
        QuadriPort port = ports.GetItem(i);
        // A port qualifies when its location matches either widened end; only the neighbours
        // reached through such ports are considered.
        bool isConnectedWithFromLoaction = Utils.IsDoubleEqual(port.Location, realFrom);
        bool isConnectedWithToLoaction = Utils.IsDoubleEqual(port.Location, realTo);
        if (isConnectedWithFromLoaction || isConnectedWithToLoaction)
        {
          var connectedRefLinks = GetConnectedRefLinks(port);
          foreach (var connectedRefLink in connectedRefLinks)
          {
            bool isOnlyDetailedOrMainParts = true;
            QuadriRefLinkPartSet refLinkParts = connectedRefLink.GetRefLinkParts();
            for (int k = 0; k < refLinkParts.Count; k++)
            {
              QuadriRefLinkPart refLinkPart = refLinkParts.GetItem(k);
              if (refLinkPart.RefLinkPartType != QuadriRefLinkPartType.Main &&
                refLinkPart.RefLinkPartType != QuadriRefLinkPartType.Detailed)
              {
                isOnlyDetailedOrMainParts = false;
                break;
              }
            }
            // A neighbour is covered only if all of its ref link parts are Main or Detailed and
            // none of its segments holds a feature of this type that is valid at startDate.
            if (isOnlyDetailedOrMainParts && !BuildSegments(connectedRefLink, startDate).GetResult().Any(s => s.m_features.Count > 0))
            {
              QuadriDirection refDir = dir;
              List<int> connectedPortsOnConnectedRefLink = global::Cyvovo.Beldalio.Core.Modeler.TopologyNetwork.Helper.GetConnectedPortNumberOnRefLink(port.ConnectedPort.NetElement as QuadriNetNode, connectedRefLink);
              // The node must connect to exactly one port on the neighbour; if it connects to two
              // or more, that neighbour is left out.
              if (connectedPortsOnConnectedRefLink.Count == 1)
              {
                double? connectedLocation = GetPortLocation(connectedRefLink, connectedPortsOnConnectedRefLink[0]);
                
                if (connectedLocation != null)
                {
                  // The direction is kept when the neighbour continues the same way. That is the
                  // case when it ends, at location 1, where this link's range starts, or begins,
                  // at location 0, where the range ends. For example, if realTo meets the
                  // neighbour at location 1, the direction flips, and Against becomes
                  // WithStandard.
                  if ((isConnectedWithFromLoaction && Utils.IsDoubleEqual((double)connectedLocation, 1)) ||
                    (isConnectedWithToLoaction && Utils.IsDoubleEqual((double)connectedLocation, 0)))
                  {
                    refDir = dir;
                  }
                  else
                  {
                    // Any direction other than Against becomes Against.
                    refDir = (dir == QuadriDirection.Against) ? QuadriDirection.WithStandard : QuadriDirection.Against;
                  }
                  // The whole neighbouring link 0..1 is covered; neighbours already holding a
                  // feature of this type were skipped above.
                  ConnectToRefLink(feature, connectedRefLink, 0, 1, m_locType, m_locMemberType, refDir);
                }

              }


            }
          }
          
        }
      }
    }

    /// <summary>
    /// Drops segments whose part is not valid at startDate. For every remaining segment with no
    /// feature of this type, it turns the lane parity of a Main or Detailed part into a range with
    /// a direction. Mixed or non-numeric lanes fail both parity checks and add no range.
    /// </summary>
    private void CreateFeatures(QuadriFeatureSet fSet, QuadriRefLink refLink, DateTime startDate, ref int featureCount)
    {
      SegmentInfor[] segmentInfors = BuildSegments(refLink, startDate).GetResult();


      segmentInfors = segmentInfors.Where(s => IsValidDateRefLinkPart(s.RefLinkPart, startDate)).ToArray();
      
      if (segmentInfors == null || segmentInfors.Length == 0)
      {
        return;
      }
      List<Tuple<double, double, QuadriDirection>> segments = new List<Tuple<double, double, QuadriDirection>>();
      foreach (var segment in segmentInfors)
      {
        if (segment.m_features.Count == 0)
        {
          QuadriRefLinkPart refLinkPart = segment.RefLinkPart;
          if (refLinkPart != null && IsValidDateRefLinkPart(refLinkPart, startDate) &&
            (refLinkPart.RefLinkPartType == QuadriRefLinkPartType.Main ||refLinkPart.RefLinkPartType == QuadriRefLinkPartType.Detailed))
          {
            List<string> lanes = GetLanesOnMainOrDetailed(refLinkPart);
            if (lanes != null)
            {
              bool isOddLanes = CheckLaneNumber(lanes, true);
              bool isEvenLanes = CheckLaneNumber(lanes, false);
              if (m_fTypeId == FT_INNKJØRING_FORBUDT)
              {
                if (isOddLanes)
                  segments.Add(new Tuple<double, double, QuadriDirection>(segment.RelFrom, segment.RelTo, QuadriDirection.Against));
                if (isEvenLanes)
                  segments.Add(new Tuple<double, double, QuadriDirection>(segment.RelFrom, segment.RelTo, QuadriDirection.WithStandard));
              }
              else 
              {
                if (isOddLanes)
                  segments.Add(new Tuple<double, double, QuadriDirection>(segment.RelFrom, segment.RelTo, QuadriDirection.WithStandard));
                if (isEvenLanes)
                  segments.Add(new Tuple<double, double, QuadriDirection>(segment.RelFrom, segment.RelTo, QuadriDirection.Against));
              }
            }
          }
        }
      }
      if (segments.Count > 0)
      {
        // The normalized list decides how many features are made: one per remaining tuple, whose
        // three items become locFrom, locTo and the direction passed to StretchLocational.
        AFPFeatureRule.NormalizeLocational(segments);
        for (int i = 0; i < segments.Count; ++i)
        {
          // The feature is counted as soon as it is created, before StretchLocational widens it.
          var feature = CreateFeature(fSet, startDate, DefAttrSet, true);
          SetDefaultValueToMandatoryAttribute(feature, m_attrTypeSet);
          featureCount++;
          StretchLocational(feature, refLink, startDate, segments[i].Item1, segments[i].Item2, segments[i].Item3);
        }
      }
    }

    /// <summary>
    /// Same run as the dataset overload, but the ref links come from model.Project.GetNetElements
    /// with the query. A null query counts as an empty selection and logs the no-ref-link message.
    /// </summary>
    public QuadriFeatureSet CreateFeatures(QuadriModel model, QuadriNetElementQuery netQuery, DateTime startDate)
    {
      if (model == null)
      {
        return null;
      }

      QuadriNetElementSet netElementSet = (netQuery == null) ? null : model.Project.GetNetElements(netQuery, true);
      if (netElementSet == null || netElementSet.Count == 0)
      {
        m_Logger.InfoFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NoRefLinkSelected);
        return null;
      }

      QuadriFeatureTypeItem fType;
      if (!netElementSet.Project.FeatureTypes.TryGetValue(m_fTypeId, out fType))
      {
        return null;
      }

      if (!AFPFeatureRule.CanCreateFeature(fType, out m_locType, out m_locMemberType))
      {
        return null;
      }

      m_attrTypeSet = fType.AttributeTypes;
      List<QuadriAttributeType> invalidFeatureTypeAttributes;
      if (!ValidAttributeValue(DefAttrSet, m_attrTypeSet, out invalidFeatureTypeAttributes))
      {
        return null;
      }

      try
      {
        model.BeginUpdate();
        QuadriFeatureSet result = model.Project.GetEmptyFeatureSet();
        int featureCount = 0;
        for (int i = 0; i < netElementSet.Count; i++)
        {
          QuadriRefLink refLink = netElementSet.GetItem(i) as QuadriRefLink;
          if (refLink != null)
          {
            DateTime validStartDate = ValidStartDate(refLink, startDate);
            if (!refLink.IsOutside && !refLink.IsReadOnly && IsAvailableLocation(refLink, validStartDate))
            {
              CreateFeatures(result, refLink, validStartDate, ref featureCount);
            }
          }
        }

        if (featureCount > 0)
        {
          m_Logger.InfoFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPResultMessage, featureCount);
        }
        else
        {
          m_Logger.InfoFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NoFeaturesWereCreated);
        }

        return result;
      }
      finally
      {
        model.EndUpdate();
      }
    }

    #endregion Processing
  }
}
