// Stand-in for the native LAS reader of the laser-data importer (C++): the public header block of
// a LAS file (the 1.2 layout: signature "LASF", offset to the point data at byte 96, point data
// format at 104, record length at 105, number of points at 107, scale factors at 131 and offsets
// at 155) and its point data records of formats 0 to 3 (X, Y, Z as scaled integers, the class in
// the low five bits of byte 15).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Point3D = Cyvovo.Core.Math.Point3D;

internal partial class Module1
{
    internal static bool IsLasFile(string fileName)
    {
        using (var stream = File.OpenRead(fileName))
        {
            var signature = new byte[4];
            return stream.Read(signature, 0, 4) == 4 && signature.SequenceEqual(new[] { (byte)'L', (byte)'A', (byte)'S', (byte)'F' });
        }
    }

    /// <summary>
    /// The points of the classes given (all when classes is null).
    /// </summary>
    internal static List<Point3D> ReadLasPoints(string fileName, ICollection<int> classes)
    {
        var points = new List<Point3D>();
        ReadLas(fileName, (x, y, z, pointClass) =>
        {
            if (classes == null || classes.Contains(pointClass))
                points.Add(new Point3D(x, y, z));
        });
        return points;
    }

    /// <summary>
    /// The classes of the points of a LAS file, in the order found (those found before a fault);
    /// none for another file or one that cannot be opened.
    /// </summary>
    internal static List<int> LasClassesOf(string fileName)
    {
        var classes = new List<int>();
        try
        {
            if (File.Exists(fileName) && IsLasFile(fileName))
            {
                ReadLas(fileName, (x, y, z, pointClass) =>
                {
                    if (!classes.Contains(pointClass))
                        classes.Add(pointClass);
                });
            }
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
        }
        return classes;
    }

    private static void ReadLas(string fileName, Action<double, double, double, int> point)
    {
        using (var reader = new BinaryReader(File.OpenRead(fileName)))
        {
            reader.BaseStream.Position = 96;
            uint offset = reader.ReadUInt32();
            reader.BaseStream.Position = 104;
            byte format = reader.ReadByte();
            ushort length = reader.ReadUInt16();
            uint count = reader.ReadUInt32();
            reader.BaseStream.Position = 131;
            double scaleX = reader.ReadDouble(), scaleY = reader.ReadDouble(), scaleZ = reader.ReadDouble();
            double offsetX = reader.ReadDouble(), offsetY = reader.ReadDouble(), offsetZ = reader.ReadDouble();
            if (format > 3 || length < 20)
                throw new InvalidDataException("LAS point data format " + format + " is not read (compressed when above 127)");
            reader.BaseStream.Position = offset;
            for (uint i = 0; i < count; i++)
            {
                byte[] record = reader.ReadBytes(length);
                if (record.Length < length)
                    throw new InvalidDataException("The LAS file ends after " + i + " of " + count + " points");
                point(BitConverter.ToInt32(record, 0) * scaleX + offsetX, BitConverter.ToInt32(record, 4) * scaleY + offsetY,
                    BitConverter.ToInt32(record, 8) * scaleZ + offsetZ, record[15] & 0x1f);
            }
        }
    }
}
