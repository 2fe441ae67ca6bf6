using System;
using System.Collections.Generic;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core.AFP
{
    public partial class CreateFeatureFromHeightDifference
    {
        /// <summary>
        /// Samples the 3D line of the feature at index <paramref name="index"/> along the ref link:
        /// for each vertex its position on the link, the line's height and the link's height. The
        /// samples go under the feature's index, with the feature, its line and the set that new
        /// features are made in. A feature without a line of two points is skipped.
        /// </summary>
        private void GetListPointsOfCurve(int index, QuadriFeatureSet fs, QuadriRefLink refLink,
            ref Dictionary<int, List<Tuple<double, double, double, double>>> dicObjects,
            ref Dictionary<int, Tuple<QuadriFeatureItem, QuadriBaseSpatialAttribute, QuadriFeatureSet>> listFeatures)
        {
            QuadriFeatureItem feature = fs.GetItemFromIndex(index);
            QuadriBaseSpatialAttribute line = null;
            for (int i = 0; i < feature.SpatialAttributes.Count && line == null; i++)
            {
                if (feature.SpatialAttributes.GetAttributeAt(i).Points.Count > 1)
                {
                    line = feature.SpatialAttributes.GetAttributeAt(i);
                }
            }
            // Samples are placed by their distance in plan, so the scale is the link's length in
            // plan (its Length also counts the rise).
            LineString3D linkLine = refLink.GetPresentation(0, 1);
            double planLength = 0;
            for (int i = 1; i < linkLine.Count; i++)
            {
                planLength += CalcDistance2D(linkLine[i - 1], linkLine[i]);
            }
            if (line == null || planLength <= 0)
            {
                return;
            }

            List<Tuple<double, double, double, double>> samples;
            if (!dicObjects.TryGetValue(index, out samples))
            {
                samples = new List<Tuple<double, double, double, double>>();
                dicObjects[index] = samples;
                listFeatures[index] = Tuple.Create(feature, line, fs.Project.GetEmptyFeatureSet());
            }
            double distance = 0;
            double start = refLink.ComputeRelativePosition(new Point2D(line.Points[0].X, line.Points[0].Y)) ?? 0;
            CalcDataForLineString3D(start, new LineString3D(line.Points), 1 / planLength, ref distance, refLink, ref samples);
        }
    }
}
