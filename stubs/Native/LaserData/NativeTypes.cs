// Stand-in for the native types of the laser-data importer's C++ half (003): the C++ standard
// library's strings, lists, vectors, iterators and allocators (NativeStandard), the matrix and
// interpolation helpers of the gridding (k, fb), the importer and its implementation, grid
// parameters and file reader (Cyvovo.Beldalio.Core.IO), the native log and progress interfaces
// (Cyvovo.Core) and the geometry records (Quadri.Math). Module1 passes most of them by pointer
// only, so they are opaque: their one field is the pointer-sized value at the start that Module1
// reads as *(long*). Those the importer stand-in fills have their fields:
//   a string (ck, cl, bq) holds a pointer to a zero-terminated buffer (UTF-8 for ck and cl,
//   UTF-16 for bq); a vector (NativeBlock24*) its first, last and end element pointers; a list
//   (NativeBlock16H) its sentinel node and size, each node its next and previous node and the
//   value, an int at byte 28 (where Module1's GetSizeField reads it).
using System;
using System.Runtime.InteropServices;

namespace NativeStandard
{
    [StructLayout(LayoutKind.Sequential)] public struct NativeBlock8A { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct NativeBlock8C { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct NativeBlock64 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct _Container_base0 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct _Equal_allocators { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct _Exact_args_t { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct _Iterator_base0 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct _One_then_variadic_args_t { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct _Zero_then_variadic_args_t { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct af { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ag { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ak { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct av { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct aw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ax { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ay { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct az { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct bo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct bq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct bu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct bv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct bw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct bx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ca { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct cc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct cd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct cf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ch { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ci { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct cj { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ck { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct cm { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct cn { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct cu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct cv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct cw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct cx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct dm { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct dw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct dx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ea { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ec { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ee { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ef { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ez { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct fa { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct fc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct fe { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ff { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct fg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct fo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct fp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct gb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct gc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct gd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ge { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct gf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct gg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct gh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct gi { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct gw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct gx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct gz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ha { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct hb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct hc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct hd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct hf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct hg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ios_base { public int Flags; public int Reserved; }
    [StructLayout(LayoutKind.Sequential)] public struct piecewise_construct_t { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct NativeBlock24A { public nint First; public nint Last; public nint End; }
    [StructLayout(LayoutKind.Sequential)] public struct NativeBlock24B { public nint First; public nint Last; public nint End; }
    [StructLayout(LayoutKind.Sequential)] public struct NativeBlock24D { public nint First; public nint Last; public nint End; }
    [StructLayout(LayoutKind.Sequential)] public struct NativeBlock24E { public nint First; public nint Last; public nint End; }
    [StructLayout(LayoutKind.Sequential)] public struct NativeBlock24F { public nint First; public nint Last; public nint End; }
    [StructLayout(LayoutKind.Sequential)] public struct NativeBlock24G { public nint First; public nint Last; public nint End; }

    /// <summary>
    /// A column definition: the column's index (from 0) and what it holds (1 X, 2 Y, 3 Z).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] public struct NativeBlock8Int { public int First; public int Second; }

    [StructLayout(LayoutKind.Sequential)] public struct NativeBlock16H { public nint Head; public nint Size; }

    [StructLayout(LayoutKind.Sequential)] public struct cl
    {
        public nint Value;

        [StructLayout(LayoutKind.Sequential)] public struct _Bxty { public nint Value; }
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)] public struct ListNode { public nint Next; public nint Previous; }
}

namespace k
{
    /// <summary>
    /// A view of a matrix (fb) addressed (i, j); the transposed one addresses it (j, i).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] public struct BufferWrapper { public nint Buffer; }

    [StructLayout(LayoutKind.Sequential)] public struct TransposedBufferWrapper { public nint Buffer; }

    /// <summary>
    /// A cell of a grid and the height given to it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] public struct Interpolated { public ulong Row; public ulong Column; public double Value; public double Weight; public double Distance; }
}

namespace f
{
    public struct __clr_placement_new_t { }
}

namespace g
{
    public struct __clr_placement_new_t { }
}

namespace msclr.interop.details
{
    [StructLayout(LayoutKind.Sequential)] public struct gy { public nint Value; }
}

namespace Quadri.Math
{
    [StructLayout(LayoutKind.Sequential)] public struct Point3D { public double X; public double Y; public double Z; }

    [StructLayout(LayoutKind.Sequential, Size = 128)] public struct LineString2D { public nint Value; }

    [StructLayout(LayoutKind.Sequential, Size = 168)] public struct LineString3D { public nint Value; }
}

namespace Cyvovo.Core
{
    [StructLayout(LayoutKind.Sequential)] public struct INativeLog { public nint Value; }

    [StructLayout(LayoutKind.Sequential)] public struct INativeProgressItem { public nint Value; }

    /// <summary>
    /// The log that writes nothing, put in place of a missing log.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] public struct NativeLogNullObject { public nint Value; }

    /// <summary>
    /// The progress item that reports nothing: a GCHandle to a host progress item, or zero.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] public struct NativeProgressItemNullObject { public nint Value; }

    public struct LogType
    {
        public enum Type
        {
            Debug,
            Info,
            Warning,
            Error,
            Fatal
        }
    }
}

namespace Cyvovo.Core.UnitTransformation
{
    /// <summary>
    /// The order of the horizontal coordinates in a file: east then north, or north then east.
    /// </summary>
    public enum CoordinateType
    {
        EastNorth,
        NorthEast
    }
}

namespace Cyvovo.Beldalio.Core.IO
{
    /// <summary>
    /// 8 bytes: the pointer to its implementation.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] public unsafe struct LaserDataImporter { public LaserDataImporterImpl* Impl; }

    /// <summary>
    /// 48 bytes: the log (first, as Module1's GetLog reads it), the progress item, the order of
    /// the coordinates, the kind of import the file was opened for, the column separator of
    /// delimited text, and a GCHandle to the points read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    public unsafe struct LaserDataImporterImpl
    {
        public Cyvovo.Core.INativeLog* Log;
        public Cyvovo.Core.INativeProgressItem* Progress;
        public Cyvovo.Core.UnitTransformation.CoordinateType CoordinateType;
        public int TypeOfLaserImport;
        public int ColumnSeparator;
        public nint Points;
    }

    /// <summary>
    /// A grid: the centre of its first cell (lower left), the cell size (0: not chosen yet) and
    /// the number of columns and rows.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GridParameters
    {
        public double X;
        public double Y;
        public double CellSize;
        public int Columns;
        public int Rows;
    }

    /// <summary>
    /// Fills runs of empty cells no longer than its first field (InitInterpolater sets 10).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] public struct Interpolater { public long MaxGap; }

    [StructLayout(LayoutKind.Sequential)] public struct FileReader { public nint Value; }

    [StructLayout(LayoutKind.Sequential)] public struct aj { public nint Value; }
}

/// <summary>
/// GCHandle holders (a feature type set, a feature set, a progress item, a logger).
/// </summary>
[StructLayout(LayoutKind.Sequential)] public struct gt { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct gu { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct gr { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct gq { public nint Value; }

/// <summary>
/// A matrix of doubles, row by row.
/// </summary>
[StructLayout(LayoutKind.Sequential)] public unsafe struct fb { public double* Data; public ulong Rows; public ulong Columns; }
