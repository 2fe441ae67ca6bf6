// Stand-in for the native laser-data importer (LaserDataImporterImpl, C++) whose steps Module1's
// glue forwards to: open a file (OpenLaserFile) - LAS point records (LAS 1.2 header, point data record
// formats 0 to 3, the classes of the format list only, all without a list) or delimited text
// (one point a line, the columns of the column definitions, split at the importer's column
// separator and read with the decimal separator given, lines that do not read are skipped) - in
// the order of the coordinate type; then make of the points read, as features of the first
// feature type of the type set in the feature set given (the engine's surfaces, see
// QuadriSurfaces.cs), a point cloud (CreatePointCloud), a TIN (CreateTin: points nearer than the horizontal
// tolerance to one kept dropped, Delaunay triangles, those with an edge longer than the maximum
// edge length left out) or a grid (ComputeGridParameters: the grid parameters of the points, the cell size the one
// that gives about one point a cell unless given; CreateGrid: each cell the mean height of its points,
// runs of empty cells up to the interpolater's length filled between the cells at their ends, row
// by row and column by column, a cell filled both ways the mean of the two; ResampleGrids: the grids of the
// set made again at a new cell size). Log and progress go to the host logger and progress item
// the importer holds handles of (a log or progress item without one is the null object).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Core.UnitTransformation;
using NativeStandard;
using Point3D = Cyvovo.Core.Math.Point3D;

internal partial class Module1
{
    #region The importer object

    /// <summary>
    /// A new importer with its implementation (the null log, no progress item, tabs between
    /// columns).
    /// </summary>
    internal static unsafe LaserDataImporter* NewLaserDataImporter()
    {
        var importer = (LaserDataImporter*)Allocate((ulong)sizeof(LaserDataImporter));
        importer->Impl = (LaserDataImporterImpl*)Allocate((ulong)sizeof(LaserDataImporterImpl));
        SetLog(importer->Impl, null);
        importer->Impl->ColumnSeparator = '\t';
        return importer;
    }

    internal static unsafe void SetColumnSeparator(LaserDataImporter* importer, char separator)
    {
        importer->Impl->ColumnSeparator = separator;
    }

    /// <summary>
    /// The destructor of the implementation: the points read are let go.
    /// </summary>
    internal static unsafe void DestroyImporterImpl(LaserDataImporterImpl* importer)
    {
        TakePoints(importer, null);
    }

    internal static unsafe Cyvovo.Core.INativeProgressItem* GetImporterProgressItem(LaserDataImporterImpl* importer)
    {
        return importer->Progress;
    }

    internal static unsafe void SetImporterProgressItem(LaserDataImporterImpl* importer, Cyvovo.Core.INativeProgressItem* progressItem)
    {
        importer->Progress = progressItem;
    }

    internal static unsafe void SetImporterCoordinateType(LaserDataImporterImpl* importer, CoordinateType type)
    {
        importer->CoordinateType = type;
    }

    internal static unsafe nvdb.FeatureTypeSet* ToFeatureTypeSetPointer(IntPtr featureTypes)
    {
        return (nvdb.FeatureTypeSet*)featureTypes;
    }

    #endregion

    #region Opening a file

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OpenLaserFile(LaserDataImporterImpl* importer, bq* fileName, int typeOfLaserImport, NativeBlock16H* lasFormatHolder, NativeBlock24F* columnDef, ck* desimalSeperator)
    {
        string file = WideString(fileName);
        importer->TypeOfLaserImport = typeOfLaserImport;
        TakePoints(importer, null);
        Report(importer, "Reading " + Path.GetFileName(file), 0);
        List<Point3D> points;
        try
        {
            points = IsLasFile(file) ? ReadLasPoints(file, LasClasses(lasFormatHolder)) : ReadDelimitedPoints(importer, file, columnDef, desimalSeperator);
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is InvalidDataException)
        {
            Logger(importer)?.Error("Cannot read " + file + ": " + e.Message);
            return false;
        }

        if (importer->CoordinateType == CoordinateType.NorthEast)
        {
            foreach (Point3D point in points)
            {
                double x = point.X;
                point.X = point.Y;
                point.Y = x;
            }
        }
        Logger(importer)?.Info(points.Count + " points read from " + file);
        TakePoints(importer, points);
        Report(importer, "Read " + Path.GetFileName(file), 50);
        return points.Count > 0;
    }

    private static unsafe List<int> LasClasses(NativeBlock16H* list)
    {
        if (list == null)
            return null;
        var classes = new List<int>();
        if (list->Head == 0)
            return classes;
        gw it, end;
        InitializeIterator((gx*)list, &it);
        *(nint*)&end = list->Head;
        for (; NotEqual(&it, &end); IncrementIterator(&it))
            classes.Add(*GetSizeField(&it));
        return classes;
    }

    private static unsafe List<Point3D> ReadDelimitedPoints(LaserDataImporterImpl* importer, string file, NativeBlock24F* columnDef, ck* desimalSeperator)
    {
        int x = -1, y = -1, z = -1;
        for (var d = (NativeBlock8Int*)columnDef->First; d < (NativeBlock8Int*)columnDef->Last; d++)
        {
            if (d->Second == 1) x = d->First;
            if (d->Second == 2) y = d->First;
            if (d->Second == 3) z = d->First;
        }
        var points = new List<Point3D>();
        if (x < 0 || y < 0)
        {
            Logger(importer)?.Error("No X and Y columns are chosen for " + file);
            return points;
        }

        string decimalSeparator = desimalSeperator->Value == 0 ? "" : Marshal.PtrToStringAnsi(desimalSeperator->Value);
        var format = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
        format.NumberDecimalSeparator = decimalSeparator.Length > 0 ? decimalSeparator : ".";
        var separator = (char)importer->ColumnSeparator;
        int skipped = 0;
        foreach (string line in File.ReadLines(file))
        {
            if (line.Trim().Length == 0)
                continue;
            string[] fields = line.Split(new[] { separator }, char.IsWhiteSpace(separator) ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);
            double px = 0, py = 0, pz = 0;
            if (Field(fields, x, format, ref px) && Field(fields, y, format, ref py) && (z < 0 || Field(fields, z, format, ref pz)))
                points.Add(new Point3D(px, py, pz));
            else
                ++skipped;
        }
        if (skipped > 0)
            Logger(importer)?.Warn(skipped + " lines of " + file + " are not points");
        return points;
    }

    private static bool Field(string[] fields, int column, NumberFormatInfo format, ref double value)
    {
        return column < fields.Length && double.TryParse(fields[column].Trim(), NumberStyles.Float, format, out value);
    }

    #endregion

    #region Point cloud, TIN and grid

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreatePointCloud(LaserDataImporterImpl* importer, nvdb.FeatureSet* features, nvdb.FeatureTypeSet* featureTypes)
    {
        List<Point3D> points = PointsOf(importer);
        if (points.Count == 0)
            return false;
        var cloud = new QuadriPointCloud();
        cloud.Points.AddRange(points.Select(p => new Point3D(p.X, p.Y, p.Z)));
        AddFeature(features, featureTypes, cloud);
        Report(importer, "Point cloud made", 100);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateTin(LaserDataImporterImpl* importer, nvdb.FeatureSet* features, nvdb.FeatureTypeSet* featureTypes, double HorizontalToleranse, double VerticalToleranse, double MaxEdgeLength, double PointRemovalPercentage)
    {
        List<Point3D> points = Thinned(PointsOf(importer), HorizontalToleranse, VerticalToleranse, PointRemovalPercentage);
        if (points.Count < 3)
            return false;
        var tin = new QuadriTin();
        tin.Vertices.AddRange(points);
        List<int> triangles = Triangulate(points);
        for (int i = 0; i < triangles.Count; i += 3)
        {
            if (MaxEdgeLength > 0 && (Length2D(points[triangles[i]], points[triangles[i + 1]]) > MaxEdgeLength
                || Length2D(points[triangles[i + 1]], points[triangles[i + 2]]) > MaxEdgeLength
                || Length2D(points[triangles[i + 2]], points[triangles[i]]) > MaxEdgeLength))
                continue;
            tin.Triangles.AddRange(triangles.GetRange(i, 3));
        }
        AddFeature(features, featureTypes, tin);
        Logger(importer)?.Info("TIN of " + points.Count + " points and " + tin.Triangles.Count / 3 + " triangles");
        Report(importer, "TIN made", 100);
        return true;
    }

    /// <summary>
    /// The grid parameters of the points read; a cell size already given is kept.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ComputeGridParameters(LaserDataImporterImpl* importer, GridParameters* gp)
    {
        List<Point3D> points = PointsOf(importer);
        if (points.Count == 0)
            return false;
        double minX = points.Min(p => p.X), maxX = points.Max(p => p.X), minY = points.Min(p => p.Y), maxY = points.Max(p => p.Y);
        if (gp->CellSize <= 0)
            gp->CellSize = OptimalCellSize(maxX - minX, maxY - minY, points.Count);
        gp->X = minX;
        gp->Y = minY;
        gp->Columns = (int)Math.Floor((maxX - minX) / gp->CellSize + 0.5) + 1;
        gp->Rows = (int)Math.Floor((maxY - minY) / gp->CellSize + 0.5) + 1;
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateGrid(LaserDataImporterImpl* importer, nvdb.FeatureSet* features, nvdb.FeatureTypeSet* featureTypes, GridParameters* gp, [MarshalAs(UnmanagedType.U1)] bool isInterpolated)
    {
        if ((gp->Columns <= 0 || gp->CellSize <= 0) && !ComputeGridParameters(importer, gp))
            return false;
        QuadriGrid grid = MakeGrid(PointsOf(importer), gp, isInterpolated);
        if (grid == null)
            return false;
        AddFeature(features, featureTypes, grid);
        Logger(importer)?.Info("Grid of " + grid.Columns + " x " + grid.Rows + " cells of " + grid.CellSize.ToString(CultureInfo.InvariantCulture));
        Report(importer, "Grid made", 100);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateGrid(LaserDataImporterImpl* importer, nvdb.FeatureSet* features, nvdb.FeatureTypeSet* featureTypes, bq* fileName, GridParameters* gp, [MarshalAs(UnmanagedType.U1)] bool isInterpolated, NativeBlock16H* lasFormatHolder, NativeBlock24F* columnDef, ck* desimalSeperator)
    {
        return OpenLaserFile(importer, fileName, 2, lasFormatHolder, columnDef, desimalSeperator) && CreateGrid(importer, features, featureTypes, gp, isInterpolated);
    }

    /// <summary>
    /// Makes each grid of the set again from the points read, with the new cell size.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ResampleGrids(LaserDataImporterImpl* importer, nvdb.FeatureSet* features, double newSquareSize, [MarshalAs(UnmanagedType.U1)] bool isInterpolated)
    {
        List<Point3D> points = PointsOf(importer);
        if (points.Count == 0 || newSquareSize <= 0)
            return false;
        bool resampled = false;
        foreach (QuadriFeatureItem feature in nvdb.GenericSet.ItemsOf<QuadriFeatureItem>((nvdb.GenericSet*)features))
        {
            if (!(feature.Surface is QuadriGrid))
                continue;
            var gp = new GridParameters { CellSize = newSquareSize };
            ComputeGridParameters(importer, &gp);
            feature.Surface = MakeGrid(points, &gp, isInterpolated);
            resampled = true;
        }
        return resampled;
    }

    /// <summary>
    /// The format arguments describe the file already read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ResampleGrids(LaserDataImporterImpl* importer, nvdb.FeatureSet* features, double newSquareSize, [MarshalAs(UnmanagedType.U1)] bool isInterpolated, NativeBlock16H* lasFormatHolder, NativeBlock24F* columnDef, ck* desimalSeperator)
    {
        return ResampleGrids(importer, features, newSquareSize, isInterpolated);
    }

    /// <summary>
    /// The cell size that gives as many cells as points: columns * rows = n, with columns =
    /// width / size + 1 and rows = height / size + 1.
    /// </summary>
    private static double OptimalCellSize(double width, double height, int count)
    {
        if (count < 2 || width + height <= 0)
            return 1;
        if (width * height <= 0)
            return (width + height) / (count - 1);
        double b = width + height, a = width * height;
        return 2 * a / (-b + Math.Sqrt(b * b + 4 * a * (count - 1)));
    }

    private static unsafe QuadriGrid MakeGrid(List<Point3D> points, GridParameters* gp, bool isInterpolated)
    {
        if (gp->Columns <= 0 || gp->Rows <= 0)
            return null;
        var grid = new QuadriGrid(gp->X, gp->Y, gp->CellSize, gp->Columns, gp->Rows);
        var counts = new int[grid.Heights.Length];
        var sums = new double[grid.Heights.Length];
        foreach (Point3D p in points)
        {
            int column = (int)Math.Floor((p.X - gp->X) / gp->CellSize + 0.5), row = (int)Math.Floor((p.Y - gp->Y) / gp->CellSize + 0.5);
            if (column < 0 || row < 0 || column >= grid.Columns || row >= grid.Rows)
                continue;
            counts[row * grid.Columns + column]++;
            sums[row * grid.Columns + column] += p.Z;
        }
        for (int i = 0; i < counts.Length; i++)
        {
            if (counts[i] > 0)
                grid.Heights[i] = sums[i] / counts[i];
        }
        if (isInterpolated)
            Interpolate(grid);
        return grid;
    }

    /// <summary>
    /// Fills runs of empty cells between two cells with heights, along the rows and the columns
    /// of the grid's matrix (rows of the matrix are the grid's rows).
    /// </summary>
    private static unsafe void Interpolate(QuadriGrid grid)
    {
        var matrix = new fb { Data = (double*)Allocate((ulong)grid.Heights.Length * 8), Rows = (ulong)grid.Rows, Columns = (ulong)grid.Columns };
        Marshal.Copy(grid.Heights, 0, (IntPtr)matrix.Data, grid.Heights.Length);
        k.BufferWrapper rows;
        k.TransposedBufferWrapper columns;
        InitBufferWrapper(&rows, &matrix);
        InitTransposedWrapper(&columns, &matrix);
        Interpolater interpolater;
        InitInterpolater(&interpolater);
        NativeBlock24D cells = default(NativeBlock24D);
        for (ulong i = 0; i < matrix.Rows; i++)
        {
            for (ulong j = FindNextMissingColumn(&rows, i, 0); IsValidIndex(j); j = FindNextMissingColumn(&rows, i, j))
            {
                ulong before = FindPreviousValidColumn(&rows, i, j), after = FindNextValidColumn(&rows, i, j);
                if (!IsValidIndex(after))
                    break;
                if (IsValidIndex(before) && (long)(after - before - 1) <= interpolater.MaxGap)
                    FillRun(&cells, i, before, after, BufferValueAt(&rows, i, before), BufferValueAt(&rows, i, after), false);
                j = after;
            }
        }
        for (ulong j = 0; j < matrix.Columns; j++)
        {
            for (ulong i = FindNextMissingRow(&columns, j, 0); IsValidIndex(i); i = FindNextMissingRow(&columns, j, i))
            {
                ulong before = FindPreviousValidRow(&columns, j, i), after = FindNextValidRow(&columns, j, i);
                if (!IsValidIndex(after))
                    break;
                if (IsValidIndex(before) && (long)(after - before - 1) <= interpolater.MaxGap)
                    FillRun(&cells, j, before, after, TransposedValueAt(&columns, j, before), TransposedValueAt(&columns, j, after), true);
                i = after;
            }
        }

        var sums = new Dictionary<int, KeyValuePair<double, double>>();
        for (var cell = (k.Interpolated*)cells.First; cell < (k.Interpolated*)cells.Last; cell++)
        {
            int index = (int)(cell->Row * matrix.Columns + cell->Column);
            sums.TryGetValue(index, out KeyValuePair<double, double> sum);
            sums[index] = new KeyValuePair<double, double>(sum.Key + cell->Value * cell->Weight, sum.Value + cell->Weight);
        }
        foreach (KeyValuePair<int, KeyValuePair<double, double>> sum in sums)
            grid.Heights[sum.Key] = sum.Value.Key / sum.Value.Value;
        ReleaseInterpolatedVector(&cells);
        FreeMemory(matrix.Data);
    }

    /// <summary>
    /// The cells strictly between from and to on line (a row, or a column when down is true),
    /// their heights linear between the heights at the ends.
    /// </summary>
    private static unsafe void FillRun(NativeBlock24D* cells, ulong line, ulong from, ulong to, double fromHeight, double toHeight, bool down)
    {
        for (ulong m = from + 1; m < to; m++)
        {
            double t = (double)(m - from) / (to - from);
            var cell = new k.Interpolated { Row = down ? m : line, Column = down ? line : m, Value = fromHeight + t * (toHeight - fromHeight), Weight = 1, Distance = Math.Min(m - from, to - m) };
            PushInterpolated(cells, &cell);
        }
    }

    /// <summary>
    /// Drops points nearer than the horizontal tolerance to a point kept (and, with a vertical
    /// tolerance, no further from its height); with a removal percentage, at most that share of
    /// the points. Points at the same place are always dropped.
    /// </summary>
    private static List<Point3D> Thinned(List<Point3D> points, double horizontal, double vertical, double percentage)
    {
        double tolerance = Math.Max(horizontal, 1e-9);
        int removable = percentage > 0 ? (int)(points.Count * percentage / 100) : points.Count;
        var kept = new List<Point3D>();
        var cells = new Dictionary<long, List<Point3D>>();
        foreach (Point3D p in points)
        {
            long cx = (long)Math.Floor(p.X / tolerance), cy = (long)Math.Floor(p.Y / tolerance);
            bool near = false, same = false;
            for (long dx = -1; dx <= 1; dx++)
            {
                for (long dy = -1; dy <= 1; dy++)
                {
                    if (!cells.TryGetValue((cx + dx) * 73856093 ^ (cy + dy) * 19349663, out List<Point3D> others))
                        continue;
                    near |= others.Any(o => Length2D(o, p) < tolerance && (vertical <= 0 || Math.Abs(o.Z - p.Z) <= vertical));
                    same |= others.Any(o => o.X == p.X && o.Y == p.Y);
                }
            }
            if (near && (removable > 0 || same))
            {
                --removable;
                continue;
            }
            kept.Add(p);
            long key = cx * 73856093 ^ cy * 19349663;
            if (!cells.TryGetValue(key, out List<Point3D> list))
                cells[key] = list = new List<Point3D>();
            list.Add(p);
        }
        return kept;
    }

    private static double Length2D(Point3D a, Point3D b)
    {
        return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
    }

    /// <summary>
    /// Delaunay triangles (Bowyer-Watson) of points at distinct places, counter-clockwise, three
    /// point indexes each.
    /// </summary>
    private static List<int> Triangulate(List<Point3D> points)
    {
        int n = points.Count;
        var x = new double[n + 3];
        var y = new double[n + 3];
        for (int i = 0; i < n; i++)
        {
            x[i] = points[i].X;
            y[i] = points[i].Y;
        }
        double minX = x.Take(n).Min(), maxX = x.Take(n).Max(), minY = y.Take(n).Min(), maxY = y.Take(n).Max();
        double size = Math.Max(maxX - minX, maxY - minY) * 20 + 1, midX = (minX + maxX) / 2, midY = (minY + maxY) / 2;
        x[n] = midX - size; y[n] = midY - size;
        x[n + 1] = midX; y[n + 1] = midY + size;
        x[n + 2] = midX + size; y[n + 2] = midY - size;

        var triangles = new List<double[]> { Circumcircle(n, n + 1, n + 2, x, y) };
        for (int p = 0; p < n; p++)
        {
            var edges = new Dictionary<long, int[]>();
            var bad = triangles.Where(t => (x[p] - t[3]) * (x[p] - t[3]) + (y[p] - t[4]) * (y[p] - t[4]) < t[5] * (1 - 1e-12)).ToList();
            foreach (double[] t in bad)
            {
                for (int e = 0; e < 3; e++)
                {
                    int a = (int)t[e], b = (int)t[(e + 1) % 3];
                    long key = (long)Math.Min(a, b) * (n + 3) + Math.Max(a, b);
                    if (edges.ContainsKey(key))
                        edges[key] = null;
                    else
                        edges[key] = new[] { a, b };
                }
            }
            triangles.RemoveAll(bad.Contains);
            foreach (int[] edge in edges.Values.Where(e => e != null))
                triangles.Add(Circumcircle(edge[0], edge[1], p, x, y));
        }
        var result = new List<int>();
        foreach (double[] t in triangles.Where(t => t[0] < n && t[1] < n && t[2] < n && t[5] > 0))
            result.AddRange(new[] { (int)t[0], (int)t[1], (int)t[2] });
        return result;
    }

    /// <summary>
    /// A triangle, counter-clockwise: its vertex indexes, its circumcentre and squared radius.
    /// </summary>
    private static double[] Circumcircle(int a, int b, int c, double[] x, double[] y)
    {
        double d = 2 * (x[a] * (y[b] - y[c]) + x[b] * (y[c] - y[a]) + x[c] * (y[a] - y[b]));
        if (d < 0)
        {
            int swap = b;
            b = c;
            c = swap;
            d = -d;
        }
        if (d == 0)
            return new double[] { a, b, c, 0, 0, -1 };
        double sa = x[a] * x[a] + y[a] * y[a], sb = x[b] * x[b] + y[b] * y[b], sc = x[c] * x[c] + y[c] * y[c];
        double ux = (sa * (y[b] - y[c]) + sb * (y[c] - y[a]) + sc * (y[a] - y[b])) / d;
        double uy = (sa * (x[c] - x[b]) + sb * (x[a] - x[c]) + sc * (x[b] - x[a])) / d;
        return new double[] { a, b, c, ux, uy, (x[a] - ux) * (x[a] - ux) + (y[a] - uy) * (y[a] - uy) };
    }

    #endregion

    #region Points, features, log and progress

    private static unsafe List<Point3D> PointsOf(LaserDataImporterImpl* importer)
    {
        return importer->Points == 0 ? new List<Point3D>() : (List<Point3D>)GCHandle.FromIntPtr(importer->Points).Target;
    }

    private static unsafe void TakePoints(LaserDataImporterImpl* importer, List<Point3D> points)
    {
        if (importer->Points != 0)
            GCHandle.FromIntPtr(importer->Points).Free();
        importer->Points = points == null ? 0 : GCHandle.ToIntPtr(GCHandle.Alloc(points));
    }

    private static unsafe void AddFeature(nvdb.FeatureSet* features, nvdb.FeatureTypeSet* featureTypes, QuadriSurfaceGeometry surface)
    {
        QuadriFeatureTypeSet types = nvdb.FeatureTypeSet.OwnerOf(featureTypes);
        QuadriFeatureTypeItem type = types.Count > 0 ? types.GetItem(0) : null;
        nvdb.GenericSet.ItemsOf<QuadriFeatureItem>((nvdb.GenericSet*)features).Add(new QuadriFeatureItem
        {
            FeatureTypeId = type == null ? 0 : type.FeatureTypeId,
            FeatureType = type,
            Surface = surface,
        });
    }

    private static unsafe log4net.ILog Logger(LaserDataImporterImpl* importer)
    {
        Cyvovo.Core.INativeLog* log = GetLog(importer);
        return log == null || log->Value == 0 ? null : GetLogger((gq*)log);
    }

    private static unsafe void Report(LaserDataImporterImpl* importer, string text, int percent)
    {
        if (importer->Progress != null && importer->Progress->Value != 0)
            GetProgressItem((gr*)importer->Progress).Report(text, percent);
    }

    #endregion
}
