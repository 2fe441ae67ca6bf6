/*
 * A validation rule that reports an error for network elements picked by a location query stored
 * as XML text in a LocationQuery child element. The feature-set Run parses that text and passes
 * the query to the query-based Run. When the query carries location shapes, each reference-link
 * section among them is reported against its ref link, with the section's metre range appended and
 * the best-matching ref link part as target where one is found. Only when the query has no shapes
 * is every element it returns reported instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Cyvovo.Core;
using Cyvovo.Core.Application;
using Cyvovo.Core.Log;
using Cyvovo.Beldalio.Core.Configuration;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPNetworkValidation : AFPValidationRule, IAFPNetworkRuleBase
    {
        public override string Tag { get; set; } = "AFPNetworkValidationRule";

        /// <summary>
        /// Left empty, the feature-set Run returns false without running anything.
        /// </summary>
        public string LocationQuery { get; set; } = "";

        public AFPNetworkValidation()
        {
        }

        public override void LoadFromXml(XmlElement thisObjectXml)
        {
            // Base data is read first, so this class only adds the query text.
            base.LoadFromXml(thisObjectXml);
            LocationQuery = XmlUtils.GetChildNodeText(thisObjectXml, "LocationQuery");
        }

        public override void SaveToXml(XmlElement thisObjectXml)
        {
            base.SaveToXml(thisObjectXml);
            XmlUtils.AddElementTo(thisObjectXml, "LocationQuery", LocationQuery);
        }

        public virtual bool Run(QuadriModel model, DateTime startDate, QuadriNetElementQuery netQuery)
        {
            if (netQuery == null)
            {
                return false;
            }

            // If the query has any shapes, the section path has already reported and returns true,
            // so the element-wide reporting below is skipped, even when none of the shapes were
            // reference-link sections.
            if (RunByRefLinkSection(model, startDate, netQuery)) return true;

            var userLog = ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

            var netSet = model.Project.GetNetElements(netQuery, true);
            for (int i = 0; i < netSet.Count; i++)
            {
                var netElement = netSet.GetItem(i) as QuadriNetElementItem;
                var errorMessage = ErrorMessage;
                // The #OBJECT_NAME# and #NETID# placeholders in ErrorMessage are filled per
                // element, so each element gets its own message.
                errorMessage = errorMessage.Replace("#OBJECT_NAME#", ApplicationBase.Instance.ObjectInfoProvider.GetObjectName(netElement));
                errorMessage = errorMessage.Replace("#NETID#", netElement.NetElementId.ToString());
                DumpError(userLog, errorMessage, netElement);
            }

            return true;
        }

        /// <summary>
        /// Section positions are fractions of the link length and are scaled to metres. For
        /// example, length 200 with positions 0.25 and 0.5 gives ": 50.000m - 100.000m" in a
        /// culture using "." as the decimal separator. Very short ranges get more decimals so that
        /// start and end stay distinct.
        /// </summary>
        protected string FormatExtent(QuadriRefLink netELement, QuadriLocationRefLinkSection extent)
        {
            double length = netELement.Length;
            double start = extent.StartPosition * length;
            double end = extent.EndPosition * length;
            var len = end - start;

            var formatStr = "N3";

            // Below 0.000001 nine decimals, below 0.001 six, otherwise three; the 0.5 branch keeps
            // the default.
            if (len < 0.000001)
                formatStr = "N9";
            else if (len < 0.001)
                formatStr = "N6";
            else if (len < 0.5)
                formatStr = "N3";

            System.Text.StringBuilder extentStr = new System.Text.StringBuilder(": ");
            extentStr.Append($"{(start).ToString(formatStr)}m - ");
            extentStr.Append($"{(end).ToString(formatStr)}m");

            return extentStr.ToString();
        }

        protected bool RunByRefLinkSection(QuadriModel model, DateTime startDate, QuadriNetElementQuery netQuery)
        {
            QuadriLocationShapeCollection sections = netQuery.LocationShapes;
            if (sections == null || sections.Count == 0)
                return false;

            var userLog = ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

            QuadriNetElementSet completenetset = null;
            foreach (QuadriLocationShapeBase extent in sections)
            {
                if (!(extent is QuadriLocationRefLinkSection)) continue;

                var refLinkExtent = extent as QuadriLocationRefLinkSection;

                // The complete element set is fetched once, and only when at least one
                // reference-link section exists.
                if (completenetset == null)
                    completenetset = model.Project.GetCompleteNetElementSet();

                var netElement = completenetset.GetItemFromID(refLinkExtent.NetElementId) as QuadriRefLink;
                // Sections whose id is missing from the set, or does not resolve to a ref link,
                // are skipped.
                if (netElement == null) continue;

                {
                    var errorMessage = ErrorMessage;
                    errorMessage = errorMessage.Replace("#OBJECT_NAME#", ApplicationBase.Instance.ObjectInfoProvider.GetObjectName(netElement));
                    errorMessage = errorMessage.Replace("#NETID#", netElement.NetElementId.ToString());
                    errorMessage += FormatExtent(netElement, refLinkExtent);

                    var bestMatchingRefLinkPart = FindBestMatchRlp(netElement, refLinkExtent);

                    if (bestMatchingRefLinkPart != null)
                        DumpError(userLog, errorMessage, bestMatchingRefLinkPart);
                    else
                        DumpError(userLog, errorMessage, netElement);
                }
            }

            return true;
        }

        /// <summary>
        /// Picks the ref link part an error on a section should point to, or null to point at the
        /// whole link.
        /// </summary>
        private QuadriRefLinkPart FindBestMatchRlp(QuadriRefLink netElement, QuadriLocationRefLinkSection extent)
        {
            var refLength = netElement.Length;
            var start = extent.StartPosition * refLength;
            var end = extent.EndPosition * refLength;
            var range = end - start;
            // A section spanning the full link length gets null, so the error attaches to the link
            // itself.
            if (range == refLength) return null;

            var matchData = new List<KeyValuePair<QuadriRefLinkPart, double>>();


            var refLinkParts = netElement.GetRefLinkParts();

            for (int j = 0; j < refLinkParts.Count; ++j)
            {
                var refLinkPart = refLinkParts.GetItem(j);
                // A missing port makes the position null; every comparison with null is false, so
                // such a part gets no overlap and is never picked.
                var partStart = refLinkPart.StartPort?.Location * refLength;
                var partEnd = refLinkPart.EndPort?.Location * refLength;
                // The first part that wholly contains the section wins at once.
                if (partStart <= start && end <= partEnd)
                {
                    return refLinkPart;
                }

                double overlap = 0;

                if (start <= partStart && end <= partEnd)
                {
                    if (partStart <= end)
                    {
                        overlap = System.Math.Abs((double)(end - partStart));
                    }
                }
                else if (partStart <= start && partEnd <= end)
                {
                    if (start <= partEnd)
                    {
                        overlap = System.Math.Abs((double)(partEnd - start));
                    }
                }

                // A part lying wholly inside the section is also returned at once, ahead of any
                // partial match.
                if (start <= partStart && partStart <= end)
                {
                    if (partEnd <= end)
                    {
                        return refLinkPart;
                    }
                }

                var percentageMatched = (overlap / range) * 100;

                if (percentageMatched > 0)
                    matchData.Add(new KeyValuePair<QuadriRefLinkPart, double>(refLinkPart, percentageMatched));

            }


            // OrderByDescending is stable, so among equal percentages the earliest part wins.
            var matchDataOrdered = matchData.OrderByDescending(t => t.Value).ToList();

            if (matchDataOrdered.Count > 0)
                return matchDataOrdered[0].Key;

            return null;
        }


        public override bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
        {
            if (string.IsNullOrEmpty(LocationQuery))
                return false;

            // The stored text is parsed again on every call.
            var netQuery = QuadriNetElementQuery.CreateFromXml(LocationQuery);

            return Run(model, startDate, netQuery);
        }
    }
}
