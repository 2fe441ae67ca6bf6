/*
 * Static helpers for the coordinate-operations layer that translate between native,
 * geodetic-parameter, wrapper and core types. They map error codes and units, gzip blobs in
 * memory, compare CRS package lists byte by byte, and build escaped, length-limited previews of
 * binary blobs. Two lookups resolve an ICrsData: one queries the geodetic parameter manager by
 * library and ids, and the other reads the CRS packages through native TGL wrapper calls. The
 * native lookup hands its allocations to the returned TglCrsDataInfo, or frees them itself when a
 * package cannot be read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;
using Cyvovo.Core.CoordinateOperations;

namespace Cyvovo.Core.CoordinateOperations;

internal static class CrsHelpers
{
    /// <summary>
    /// Only the four listed native codes have core counterparts; any other native value is reported
    /// as Unknown rather than throwing.
    /// </summary>
    internal static CoordinateOperationsErrorCodes ToCoordinateOperationsError(QuadriBIM.CoordinateReferenceSystem.Operations.native.CO_Error_Codes error)
    {
        switch (error)
        {
        case QuadriBIM.CoordinateReferenceSystem.Operations.native.CO_Error_Codes.Adapter_failed_to_load:
            return CoordinateOperationsErrorCodes.Adapter_failed_to_load;
        case QuadriBIM.CoordinateReferenceSystem.Operations.native.CO_Error_Codes.Adapter_failed_to_initialize:
            return CoordinateOperationsErrorCodes.Adapter_failed_to_initialize;
        case QuadriBIM.CoordinateReferenceSystem.Operations.native.CO_Error_Codes.CoordinateOperation_is_not_supported:
            return CoordinateOperationsErrorCodes.CoordinateOperation_is_not_supported;
        case QuadriBIM.CoordinateReferenceSystem.Operations.native.CO_Error_Codes.none:
            return CoordinateOperationsErrorCodes.None;
        default:
            return CoordinateOperationsErrorCodes.Unknown;
        }
    }

    /// <summary>
    /// Returns the gzip-compressed bytes of the whole blob; the result is a complete gzip stream
    /// that DecompressGzip can read back.
    /// </summary>
    internal static byte[] CompressGzip(byte[] blob)
    {
        using (MemoryStream output = new MemoryStream())
        {
            using (GZipStream dec = new GZipStream(output, CompressionLevel.Optimal))
            {
                dec.Write(blob, 0, blob.Length);
                // Closing the GZipStream writes the remaining compressed data and the gzip trailer
                // into output, so ToArray must come after it; MemoryStream.ToArray still works
                // once the stream has been closed.
                dec.Close();

                byte[] retArray = output.ToArray();
                return retArray;
            }
        }
    }

    /// <summary>
    /// Grows a buffer by doubling until a read comes back short, then trims it to the bytes
    /// actually produced.
    /// </summary>
    internal static byte[] DecompressGzip(byte[] blob)
    {
        using (MemoryStream input = new MemoryStream(blob))
        {
            using (GZipStream dec = new GZipStream(input, CompressionMode.Decompress))
            {
                // The first guess is four times the compressed size, e.g. 100 compressed bytes
                // give a 400-byte buffer.
                byte[] temp_buffer = new byte[blob.Length * 4];
                byte[] temp_buffer_double_size;
                int bytesRead = 0;
                int offset = 0;
                int k = dec.Read(temp_buffer, 0, temp_buffer.Length);
                // A completely filled buffer means more output may follow. The k > 0 test matters
                // for an empty blob: its zero-length buffer would otherwise match the length test
                // with k of 0 and keep doubling a size of zero.
                if (k == temp_buffer.Length && k > 0)
                {
                    do
                    {
                        // Each pass keeps the bytes already read and reads only into the new upper
                        // half. Example: after 400 bytes fill the first buffer, it becomes 800
                        // bytes, offset is 400, and up to 400 more are requested.
                        temp_buffer_double_size = new byte[temp_buffer.Length * 2];
                        temp_buffer.CopyTo(temp_buffer_double_size, 0);
                        offset = temp_buffer.Length;
                        temp_buffer = temp_buffer_double_size;
                        k = dec.Read(temp_buffer_double_size, offset, temp_buffer_double_size.Length - offset);
                    } while (k == temp_buffer_double_size.Length - offset);
                }

                bytesRead = k;

                // The final length is the bytes from the last read plus everything before offset,
                // e.g. 150 + 400 = 550 in the example above; with no growth, offset stays 0 and
                // the length is just k.
                byte[] hm_data_big_buffer = new byte[bytesRead + offset];
                Array.Copy(temp_buffer, hm_data_big_buffer, hm_data_big_buffer.Length);

                return hm_data_big_buffer;
            }
        }
    }

    /// <summary>
    /// Copies the four longitude and latitude bounds into a new core AreaOfUse; the source is not
    /// modified.
    /// </summary>
    internal static Cyvovo.Core.CoordinateOperations.AreaOfUse ConvertAreaOfUse(ref Quadri.GeodeticParameters.AreaOfUse areaOfUse)
    {
        return new Cyvovo.Core.CoordinateOperations.AreaOfUse()
        {
            MinLongitude = areaOfUse.MinLongitude,
            MinLatitude = areaOfUse.MinLatitude,
            MaxLongitude = areaOfUse.MaxLongitude,
            MaxLatitude = areaOfUse.MaxLatitude
        };
    }

    /// <summary>
    /// Returns the same instance when the CRS already is a WorldReferenceSystem, otherwise a new
    /// one built from it.
    /// </summary>
    internal static WorldReferenceSystem AsWorldReferenceSystem(ICrsData crs)
    {
        WorldReferenceSystem worldReferenceSystem = crs as WorldReferenceSystem;
        if (worldReferenceSystem != null)
        {
            return worldReferenceSystem;
        }

        return new WorldReferenceSystem(crs);
    }

    /// <summary>
    /// Both arrays must be non-null; the length check first lets a size mismatch fail without
    /// scanning.
    /// </summary>
    internal static bool AreEqual(byte[] A, byte[] B)
    {
        if (A.Length != B.Length)
        {
            return false;
        }

        for (int i = 0; i < A.Length; i++)
        {
            if (A[i] != B[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Two null lists count as equal and exactly one null as unequal. Otherwise packages are
    /// compared pairwise in list order by blob type and blob bytes, so the same packages in a
    /// different order are not equal.
    /// </summary>
    internal static bool AreEqual(List<CrsPackage> A, List<CrsPackage> B)
    {
        if (A == null || B == null)
        {
            return (A == null) == (B == null);
        }

        if (A.Count != B.Count)
        {
            return false;
        }

        for (int i = 0; i < A.Count; i++)
        {
            if (A[i].TypeOfBlob != B[i].TypeOfBlob)
            {
                return false;
            }

            if (!AreEqual(A[i].Blob, B[i].Blob))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns null only when the projected, vertical and compound lookups all find nothing.
    /// </summary>
    internal static GeodeticParametersCrsDataInfo FindGeodeticParameters(ICrsData crs)
    {
        var gpm = Quadri.GeodeticParameters.GeodeticParameterManager.Instance;

        // projectedCrs usually is present, except for when the crs is geodetic only.

        var projectedCrs = gpm.FindProjectedGeodeticParameter(crs.Library, crs.ProjectedCrsId, true);
        var verticalCrs = gpm.FindVerticalGeodeticParameter(crs.Library, crs.VerticalCrsId, true);

        // With no projected match, ProjectedCrsId is retried as a geodetic CRS id. A hit returns
        // at once with that geodetic entry and the vertical entry, and the compound lookup is
        // skipped.
        if ((object)projectedCrs == null)
        {
            var result = gpm.FindGeodeticGeodeticParameter(crs.ProjectedCrsId);
            if ((object)result != null)
            {
                return new GeodeticParametersCrsDataInfo(result, verticalCrs);
            }
        }

        var compondCrs = gpm.FindCompoundGeodeticParameter(crs.CompoundCrsId);

        if ((object)projectedCrs == null && (object)verticalCrs == null && (object)compondCrs == null)
        {
            return null;
        }

        return new GeodeticParametersCrsDataInfo(projectedCrs, verticalCrs, compondCrs);
    }

    /// <summary>
    /// Reads the packages in order through the TGL wrapper. The first readable one gives the
    /// result, which owns the native objects. Returns null when no package is readable.
    /// </summary>
    internal static unsafe TglCrsDataInfo FindTglCrsDataInfo(ICrsData crs)
    {
        if (crs.CrsPackages == null)
        {
            return null;
        }

        foreach (var package in crs.CrsPackages)
        {
            var blobType = (nvdb.TglWrapper.BlobType*)QuadriBIM.CoordinateReferenceSystem.Operations.native.Module1.@new(20);
            // A null TypeOfBlob becomes an empty name, and the appended NUL terminates the UTF-8
            // bytes as a C string for the native constructor.
            fixed (byte* typeName = Encoding.UTF8.GetBytes((package.TypeOfBlob ?? string.Empty) + "\0"))
            {
                QuadriBIM.CoordinateReferenceSystem.Operations.native.Module1.ConstructBlobType(blobType, (sbyte*)typeName);
            }

            var native = (nvdb.TglWrapper.CoordinateSystem*)QuadriBIM.CoordinateReferenceSystem.Operations.native.Module1.@new(8);
            QuadriBIM.CoordinateReferenceSystem.Operations.native.Module1.ConstructCoordinateSystem(native);

            bool read;
            // A null Blob pins as a null pointer and is passed with a length of 0.
            fixed (byte* blob = package.Blob)
            {
                read = QuadriBIM.CoordinateReferenceSystem.Operations.native.Module1.ReadCoordinateSystem(native, blobType, blob, (ulong)(package.Blob?.Length ?? 0));
            }

            if (read)
            {
                // On success the new TglCrsDataInfo takes over both native allocations, and later
                // packages are not tried.
                return new TglCrsDataInfo(native, blobType);
            }

            // A package that cannot be read frees its native objects before the next one is tried,
            // using the same sizes it was allocated with.
            QuadriBIM.CoordinateReferenceSystem.Operations.native.Module1.DestructCoordinateSystem(native);
            QuadriBIM.CoordinateReferenceSystem.Operations.native.Module1.delete(native, 8);
            QuadriBIM.CoordinateReferenceSystem.Operations.native.Module1.delete(blobType, 20);
        }

        return null;
    }

    /// <summary>
    /// Returns the escaped text and the number of source bytes it covers. Printable ASCII is copied
    /// as is, NUL, tab, LF and CR become two-character escapes, and every other byte becomes a
    /// four-character \xHH escape. An escape is only added when it fits, so the text never exceeds
    /// maxLength.
    /// </summary>
    internal static Tuple<string, int> GetEscapedBytes(byte[] blob, int maxLength)
    {
        if (blob == null || blob.Length == 0)
        {
            return new Tuple<string, int>(string.Empty, 0);
        }

        StringBuilder blobStringBuilder = new StringBuilder();

        for (int i = 0; i < blob.Length; i++)
        {
            // Because no append may pass maxLength, reaching it exactly means the text is full; i
            // is then the count of bytes consumed.
            if (blobStringBuilder.Length == maxLength)
            {
                return new Tuple<string, int>(blobStringBuilder.ToString(), i);
            }

            byte b = blob[i];

            if (b >= 32 && b <= 126)
            {
                blobStringBuilder.Append((char)b);
                continue;
            }

            string addStr;
            switch (b)
            {
            case 0:
                addStr = "\\0";
                break;

            case 9:
                addStr = "\\t";
                break;

            case 10:
                addStr = "\\n";
                break;

            case 13:
                addStr = "\\r";
                break;

            default:
                addStr = string.Format("\\x{0:X2}", b);
                break;
            }

            // Example with maxLength 4 and bytes 0x41, 0x00, 0x7F: "A" takes 1 character and "\0"
            // makes 3. "\x7F" would make 7, so the result is the text A\0 with 2 bytes consumed.
            if (addStr.Length + blobStringBuilder.Length <= maxLength)
            {
                blobStringBuilder.Append(addStr);
            }
            else
            {
                return new Tuple<string, int>(blobStringBuilder.ToString(), i);
            }
        }

        return new Tuple<string, int>(blobStringBuilder.ToString(), blob.Length);
    }

    /// <summary>
    /// Returns the escaped blob unchanged when all of it fits in maxLength, otherwise a shortened
    /// prefix followed by a count of the bytes left out.
    /// </summary>
    internal static string FormatBlobPreview(byte[] blob, int maxLength)
    {
        if (blob == null || blob.Length == 0)
        {
            return "<empty>";
        }

        var blobStr = GetEscapedBytes(blob, maxLength);
        int BytesRead = blob.Length;

        if (blobStr.Item2 == BytesRead)
        {
            return blobStr.Item1;
        }

        int adjustedMargin;
        if (BytesRead > maxLength)
        {
            // Leaves room for the suffix: 14 characters for " + " and " more bytes", plus the
            // digit estimate ceil(log10(length)). Example: 500 bytes with maxLength 80 gives 80 -
            // 3 - 14 = 63.
            adjustedMargin = maxLength - (int)Math.Ceiling(Math.Log10(BytesRead)) - 14;
        }
        else
        {
            // This branch is reached when the blob has no more bytes than maxLength but its
            // escapes still overflow it.
            adjustedMargin = Math.Min(maxLength, BytesRead);
        }

        var adjustedStr = GetEscapedBytes(blob, adjustedMargin);

        // The remaining count is taken from the bytes the second pass consumed, not from the first
        // pass.
        return string.Format(
            "{0} + {1} more bytes",
            adjustedStr.Item1, blob.Length - adjustedStr.Item2
        );
    }

    /// <summary>
    /// The geodetic-parameter unit maps to only three core units; everything else becomes
    /// Unspecified.
    /// </summary>
    internal static Cyvovo.Core.CoordinateOperations.Unit ToCoreUnit(Quadri.GeodeticParameters.Unit unit)
    {
        switch (unit)
        {
        case Quadri.GeodeticParameters.Unit.Meter:
            return Cyvovo.Core.CoordinateOperations.Unit.Meter;
        case Quadri.GeodeticParameters.Unit.USSurveyFoot:
            return Cyvovo.Core.CoordinateOperations.Unit.USSurveyFoot;
        case Quadri.GeodeticParameters.Unit.InternationalFoot:
            return Cyvovo.Core.CoordinateOperations.Unit.InternationalFoot;
        default:
            return Cyvovo.Core.CoordinateOperations.Unit.Unspecified;
        }
    }

    /// <summary>
    /// Covers six wrapper units; any other value becomes Unspecified.
    /// </summary>
    internal static Cyvovo.Core.CoordinateOperations.Unit ToCoreUnitFromWrapper(nvdb.TglWrapper.Unit unit)
    {
        switch (unit)
        {
        case nvdb.TglWrapper.Unit.Meter:
            return Cyvovo.Core.CoordinateOperations.Unit.Meter;
        case nvdb.TglWrapper.Unit.InternationalFoot:
            return Cyvovo.Core.CoordinateOperations.Unit.InternationalFoot;
        case nvdb.TglWrapper.Unit.USSurveyFoot:
            return Cyvovo.Core.CoordinateOperations.Unit.USSurveyFoot;
        case nvdb.TglWrapper.Unit.Yard:
            return Cyvovo.Core.CoordinateOperations.Unit.Yard;
        case nvdb.TglWrapper.Unit.Chain:
            return Cyvovo.Core.CoordinateOperations.Unit.Chain;
        case nvdb.TglWrapper.Unit.NamibianMeter:
            return Cyvovo.Core.CoordinateOperations.Unit.NamibianMeter;
        default:
            return Cyvovo.Core.CoordinateOperations.Unit.Unspecified;
        }
    }

    /// <summary>
    /// Mirrors ToCoreUnitFromWrapper for the same six units, so those survive a round trip; any
    /// other core unit, including Unspecified, maps to the wrapper's Unspecified.
    /// </summary>
    internal static nvdb.TglWrapper.Unit ToWrapperUnit(Cyvovo.Core.CoordinateOperations.Unit unit)
    {
        switch (unit)
        {
        case Cyvovo.Core.CoordinateOperations.Unit.Meter:
            return nvdb.TglWrapper.Unit.Meter;
        case Cyvovo.Core.CoordinateOperations.Unit.InternationalFoot:
            return nvdb.TglWrapper.Unit.InternationalFoot;
        case Cyvovo.Core.CoordinateOperations.Unit.USSurveyFoot:
            return nvdb.TglWrapper.Unit.USSurveyFoot;
        case Cyvovo.Core.CoordinateOperations.Unit.Yard:
            return nvdb.TglWrapper.Unit.Yard;
        case Cyvovo.Core.CoordinateOperations.Unit.Chain:
            return nvdb.TglWrapper.Unit.Chain;
        case Cyvovo.Core.CoordinateOperations.Unit.NamibianMeter:
            return nvdb.TglWrapper.Unit.NamibianMeter;
        default:
            return nvdb.TglWrapper.Unit.Unspecified;
        }
    }

    /// <summary>
    /// Always returns an array of size bytes. A null pointer yields that many zero bytes, and
    /// otherwise exactly size bytes are copied from native memory.
    /// </summary>
    internal static unsafe byte[] CopyToByteArray(void* data, ulong size)
    {
        // The ulong size is narrowed to int, which is the length type for both the array and
        // Marshal.Copy.
        int length = (int)size;
        byte[] ret = new byte[length];
        if (data == null)
        {
            return ret;
        }

        IntPtr source = new IntPtr(data);
        Marshal.Copy(source, ret, 0, length);
        return ret;
    }
}
