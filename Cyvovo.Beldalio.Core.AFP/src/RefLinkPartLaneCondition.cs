/*
 * Condition that passes when a ref link part has a lane string exactly equal to Lane. Lane is read
 * from and written to the "lane" attribute of a RefLinkPartLaneCondition element. Both Test
 * overloads take the lanes the same way: a Detailed part uses its first line-extent locational
 * attribute and a Main part uses its own Lanes. They return false for missing input, null lanes or
 * any exception, and log the exception through log4net.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Cyvovo.Core;
using Cyvovo.Beldalio.Core.CommonTools;
using System.Globalization;
using Cyvovo.Beldalio.Core.Modeler.TopologyNetwork;
using Cyvovo.Core.UI;

namespace Cyvovo.Beldalio.Core.AFP
{
  public class RefLinkPartLaneCondition : AFPCondition
  {
    public const string TAG = "RefLinkPartLaneCondition";
    public string Lane = string.Empty;

    public override void Load(XmlElement conditionEl, CultureInfo info)
    {
      // XmlElement.GetAttribute returns an empty string when the attribute is missing, so Lane
      // then becomes empty.
      Lane = conditionEl.GetAttribute("lane");
    }

    public override void Save(XmlElement container, CultureInfo info)
    {
      // Each call appends a new child element, so saving twice into the same container writes two
      // conditions.
      XmlElement conditionEl = container.OwnerDocument.CreateElement(TAG);
      container.AppendChild(conditionEl);
      conditionEl.SetAttribute("lane", Lane);
    }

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

    public override bool Test(AFPInputDataSet dataSet)
    {
      AFPRefLinkPartInputDataSet refLinkPartSet = dataSet as AFPRefLinkPartInputDataSet;
      if (refLinkPartSet == null || refLinkPartSet.CurrentRefLinkPart == null)
      {
        return false;
      }
      try
      {
        var lanes = GetLanesOnMainOrDetailed(refLinkPartSet.CurrentRefLinkPart);
        if (lanes == null)
        {
          return false;
        }
        foreach (var lane in lanes)
        {
          // Exact, case-sensitive string equality with no number parsing, so "1" does not match
          // "01".
          if (lane == this.Lane)
          {
            return true;
          }
        }
        return false;
      }
      catch (Exception ex)
      {
        System.Reflection.MethodBase methodBase = System.Reflection.MethodBase.GetCurrentMethod();
        log4net.LogManager.GetLogger(methodBase.DeclaringType).Error(ex.Message, ex);
        return false;
      }
    }

    public override bool Test(QuadriRefLinkPart rlp)
    {
      if (rlp == null)
      {
        return false;
      }
      try
      {
        var lanes = GetLanesOnMainOrDetailed(rlp);
        if (lanes == null)
        {
          return false;
        }
        foreach (var lane in lanes)
        {
          if (lane == this.Lane)
          {
            return true;
          }
        }
        return false;
      }
      catch (Exception ex)
      {
        System.Reflection.MethodBase methodBase = System.Reflection.MethodBase.GetCurrentMethod();
        log4net.LogManager.GetLogger(methodBase.DeclaringType).Error(ex.Message, ex);
        return false;
      }
    }
  }
}
