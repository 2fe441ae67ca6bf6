/*
 * Applies the user's height options to every feature read: the feature's own points and, when
 * present, its point cloud, grid or TIN surface. A height within 1e-6 of any value in
 * undefinedElevation is removed. Every other height z becomes -z + elevationDelta when
 * hasDepthsOnly is set, otherwise z + elevationDelta. Progress is reported once per feature as a
 * whole-number percentage.
 */
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Core.UI.Progress;
using Point3D = Cyvovo.Core.Math.Point3D;

namespace Cyvovo.Beldalio.Core.Math
{
	/// <summary>
	/// Changes the heights of features read as the user asked: heights equal to an undefined
	/// elevation are taken out (points dropped, grid cells left empty, TIN triangles at them left
	/// out), depths become heights (the sign turned) and the elevation delta is added.
	/// </summary>
	public static class ZAxisModficationWrapper
	{
		public static bool ChangeCoordinatesAccordingToUserSpecifications(QuadriFeatureSet features, double elevationDelta, bool hasDepthsOnly, IProgressItem progressItem, List<double> undefinedElevation)
		{
			// A null set returns false; otherwise the method returns true, even when no height was
			// changed.
			if (features == null)
				return false;
			for (int i = 0; i < features.Count; i++)
			{
				QuadriFeatureItem feature = features.GetItem(i);
				Change(feature.Points, elevationDelta, hasDepthsOnly, undefinedElevation);
				if (feature.Surface is QuadriPointCloud cloud)
					Change(cloud.Points, elevationDelta, hasDepthsOnly, undefinedElevation);
				else if (feature.Surface is QuadriGrid grid)
				{
					for (int h = 0; h < grid.Heights.Length; h++)
					{
						// Cells that already hold NoHeight are skipped, so the delta is never
						// added to an empty cell.
						if (grid.Heights[h] != QuadriGrid.NoHeight)
							grid.Heights[h] = IsUndefined(grid.Heights[h], undefinedElevation) ? QuadriGrid.NoHeight : Changed(grid.Heights[h], elevationDelta, hasDepthsOnly);
					}
				}
				else if (feature.Surface is QuadriTin tin)
					Change(tin, elevationDelta, hasDepthsOnly, undefinedElevation);
				// Integer arithmetic: with 3 features the reports are 33, 66 and 100.
				progressItem?.Report("Heights changed", 100 * (i + 1) / features.Count);
			}
			return true;
		}

		private static void Change(List<Point3D> points, double elevationDelta, bool hasDepthsOnly, List<double> undefinedElevation)
		{
			// Undefined points are removed before shifting, so the test compares the heights as
			// read, not the shifted ones.
			points.RemoveAll(p => IsUndefined(p.Z, undefinedElevation));
			foreach (Point3D point in points)
				point.Z = Changed(point.Z, elevationDelta, hasDepthsOnly);
		}

		private static void Change(QuadriTin tin, double elevationDelta, bool hasDepthsOnly, List<double> undefinedElevation)
		{
			var index = new int[tin.Vertices.Count];
			var kept = new List<Point3D>();
			for (int v = 0; v < tin.Vertices.Count; v++)
			{
				// index maps each old vertex position to its new one, or to -1 when removed. For
				// example, with vertices A (undefined), B and C, index becomes [-1, 0, 1], and
				// kept holds B and C.
				index[v] = IsUndefined(tin.Vertices[v].Z, undefinedElevation) ? -1 : kept.Count;
				if (index[v] >= 0)
					kept.Add(tin.Vertices[v]);
			}
			var triangles = new List<int>();
			// Triangles are read as flat triples of vertex indices; a trailing group of fewer than
			// three is dropped.
			for (int t = 0; t + 2 < tin.Triangles.Count; t += 3)
			{
				int[] corners = tin.Triangles.GetRange(t, 3).Select(c => index[c]).ToArray();
				// A triangle touching any removed vertex is left out; the rest are written with
				// the renumbered indices.
				if (corners.All(c => c >= 0))
					triangles.AddRange(corners);
			}
			tin.Vertices.Clear();
			tin.Vertices.AddRange(kept);
			tin.Triangles.Clear();
			tin.Triangles.AddRange(triangles);
			// No vertex is removed here any more, since all were filtered above; this call only
			// applies the sign and the delta.
			Change(tin.Vertices, elevationDelta, hasDepthsOnly, undefinedElevation);
		}

		private static bool IsUndefined(double height, List<double> undefinedElevation)
		{
			// A null or empty list means no height counts as undefined.
			return undefinedElevation != null && undefinedElevation.Any(u => System.Math.Abs(height - u) < 1e-6);
		}

		private static double Changed(double height, double elevationDelta, bool hasDepthsOnly)
		{
			// For example, a depth of 5 with delta 100 and hasDepthsOnly set gives -5 + 100 = 95;
			// without hasDepthsOnly it gives 105.
			return (hasDepthsOnly ? -height : height) + elevationDelta;
		}
	}
}
