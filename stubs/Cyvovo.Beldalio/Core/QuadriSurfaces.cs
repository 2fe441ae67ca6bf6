// Stand-in for the model engine's surfaces (Cyvovo.Beldalio.Core): the surface a feature may have
// (a point cloud, a grid of heights or a TIN), how it is kept in the model file (see
// QuadriModelReader), and what an importer needs to put surface features into a model: an empty
// feature set of the model, the feature type of a kind of surface, and the insertion of the
// features read. Also the engine's native block of a feature type set (nvdb.FeatureTypeSet).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core
{
    public abstract class QuadriSurfaceGeometry
    {
        internal abstract XElement ToXml();

        internal static string Number(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        internal static string Points(IEnumerable<Point3D> points)
        {
            return string.Join(" ", points.Select(p => Number(p.X) + "," + Number(p.Y) + "," + Number(p.Z)));
        }

        internal static List<Point3D> ParsePoints(string text)
        {
            return Split(text).Select(t => t.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray())
                .Select(v => new Point3D(v[0], v[1], v[2])).ToList();
        }

        internal static string[] Split(string text)
        {
            return (text ?? "").Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }

    public class QuadriPointCloud : QuadriSurfaceGeometry
    {
        public List<Point3D> Points { get; } = new List<Point3D>();

        internal override XElement ToXml()
        {
            return new XElement("PointCloud", Points(Points));
        }
    }

    /// <summary>
    /// Heights in square cells, row by row from the cell whose centre is (X, Y); rows go north.
    /// A cell without a height holds NoHeight.
    /// </summary>
    public class QuadriGrid : QuadriSurfaceGeometry
    {
        public const double NoHeight = -999999;

        public QuadriGrid(double x, double y, double cellSize, int columns, int rows)
        {
            X = x;
            Y = y;
            CellSize = cellSize;
            Columns = columns;
            Rows = rows;
            Heights = Enumerable.Repeat(NoHeight, columns * rows).ToArray();
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double CellSize { get; private set; }

        public int Columns { get; private set; }

        public int Rows { get; private set; }

        public double[] Heights { get; private set; }

        public double this[int column, int row]
        {
            get { return Heights[row * Columns + column]; }
            set { Heights[row * Columns + column] = value; }
        }

        internal override XElement ToXml()
        {
            return new XElement("Grid", new XAttribute("x", Number(X)), new XAttribute("y", Number(Y)), new XAttribute("cell", Number(CellSize)),
                new XAttribute("columns", Columns), new XAttribute("rows", Rows), string.Join(" ", Heights.Select(h => h == NoHeight ? "*" : Number(h))));
        }
    }

    /// <summary>
    /// Triangles of vertices; Triangles holds three vertex indexes per triangle.
    /// </summary>
    public class QuadriTin : QuadriSurfaceGeometry
    {
        public List<Point3D> Vertices { get; } = new List<Point3D>();

        public List<int> Triangles { get; } = new List<int>();

        internal override XElement ToXml()
        {
            var triangles = new List<string>();
            for (int i = 0; i + 2 < Triangles.Count; i += 3)
                triangles.Add(Triangles[i] + "," + Triangles[i + 1] + "," + Triangles[i + 2]);
            return new XElement("Tin", new XElement("Vertices", Points(Vertices)), new XElement("Triangles", string.Join(" ", triangles)));
        }
    }

    public static class QuadriSurfaces
    {
        /// <summary>
        /// An empty feature set of the model, for an importer to fill.
        /// </summary>
        public static unsafe QuadriFeatureSet NewFeatureSet(QuadriModel model)
        {
            return new QuadriFeatureSet(model, model.Project, QuadriBaseSet.NewPool(), (nvdb.FeatureSet*)nvdb.GenericSet.New(new List<QuadriFeatureItem>()));
        }

        /// <summary>
        /// A set with the model's feature type of this name, added to the model when it has none.
        /// </summary>
        public static QuadriFeatureTypeSet SurfaceFeatureTypes(QuadriModel model, string name)
        {
            QuadriFeatureTypeItem type = model.FeatureTypeList.Find(t => t.Name == name);
            if (type == null)
            {
                type = new QuadriFeatureTypeItem { FeatureTypeId = model.FeatureTypeList.Select(t => t.FeatureTypeId).DefaultIfEmpty(0).Max() + 1, Name = name };
                model.FeatureTypeList.Add(type);
                model.MarkModified();
            }
            return new QuadriFeatureTypeSet(new[] { type });
        }

        /// <summary>
        /// Puts the features of the set into its model as new features with new ids.
        /// </summary>
        public static void Insert(QuadriFeatureSet features)
        {
            QuadriModel model = features.Model;
            int next = model.FeatureList.Concat(model.DeletedFeatureList).Select(f => f.FeatureId).DefaultIfEmpty(0).Max() + 1;
            for (int i = 0; i < features.Count; i++)
            {
                QuadriFeatureItem feature = features.GetItem(i);
                feature.FeatureId = next++;
                feature.FeatureState = QuadriItemServerState.Inserted;
                feature.OwningModel = model;
                model.FeatureList.Add(feature);
            }
            if (features.Count > 0)
                model.MarkModified();
        }

        /// <summary>
        /// Writes the feature's phase, dates and surface to its element of the model file.
        /// </summary>
        internal static void Write(QuadriFeatureItem feature, XElement e)
        {
            if (feature.Phase != null)
                e.Add(new XAttribute("phase", feature.Phase));
            if (feature.StartDate != null)
                e.Add(new XAttribute("startDate", feature.StartDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
            if (feature.EndDate != null)
                e.Add(new XAttribute("endDate", feature.EndDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
            if (feature.Surface != null)
                e.Add(feature.Surface.ToXml());
        }

        internal static void Read(QuadriFeatureItem feature, XElement e)
        {
            feature.Phase = (string)e.Attribute("phase");
            feature.StartDate = Date((string)e.Attribute("startDate"));
            feature.EndDate = Date((string)e.Attribute("endDate"));
            XElement surface = e.Elements().FirstOrDefault(s => s.Name == "PointCloud" || s.Name == "Grid" || s.Name == "Tin");
            if (surface == null)
                return;
            if (surface.Name == "PointCloud")
            {
                var cloud = new QuadriPointCloud();
                cloud.Points.AddRange(QuadriSurfaceGeometry.ParsePoints(surface.Value));
                feature.Surface = cloud;
            }
            else if (surface.Name == "Grid")
            {
                var grid = new QuadriGrid((double)surface.Attribute("x"), (double)surface.Attribute("y"), (double)surface.Attribute("cell"), (int)surface.Attribute("columns"), (int)surface.Attribute("rows"));
                string[] heights = QuadriSurfaceGeometry.Split(surface.Value);
                for (int i = 0; i < heights.Length && i < grid.Heights.Length; i++)
                    grid.Heights[i] = heights[i] == "*" ? QuadriGrid.NoHeight : double.Parse(heights[i], CultureInfo.InvariantCulture);
                feature.Surface = grid;
            }
            else
            {
                var tin = new QuadriTin();
                tin.Vertices.AddRange(QuadriSurfaceGeometry.ParsePoints((string)surface.Element("Vertices")));
                foreach (string triangle in QuadriSurfaceGeometry.Split((string)surface.Element("Triangles")))
                    tin.Triangles.AddRange(triangle.Split(',').Select(i => int.Parse(i, CultureInfo.InvariantCulture)));
                feature.Surface = tin;
            }
        }

        internal static DateTime? Date(string text)
        {
            return text == null ? (DateTime?)null : DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}

namespace nvdb
{
    /// <summary>
    /// The native block of a feature type set: a weak GCHandle to the managed set.
    /// </summary>
    public struct FeatureTypeSet
    {
        public IntPtr Owner;

        public static unsafe FeatureTypeSet* New(Cyvovo.Beldalio.Core.QuadriFeatureTypeSet owner)
        {
            FeatureTypeSet* set = (FeatureTypeSet*)Marshal.AllocHGlobal(sizeof(FeatureTypeSet));
            set->Owner = GCHandle.ToIntPtr(GCHandle.Alloc(owner, GCHandleType.Weak));
            return set;
        }

        public static unsafe Cyvovo.Beldalio.Core.QuadriFeatureTypeSet OwnerOf(FeatureTypeSet* set)
        {
            return (Cyvovo.Beldalio.Core.QuadriFeatureTypeSet)GCHandle.FromIntPtr(set->Owner).Target;
        }

        public static unsafe void Delete(FeatureTypeSet* set)
        {
            GCHandle.FromIntPtr(set->Owner).Free();
            Marshal.FreeHGlobal((IntPtr)set);
        }
    }
}
