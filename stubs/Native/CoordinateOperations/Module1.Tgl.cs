// Stand-in for the nvdb TGL wrapper functions (C++) that the C++/CLI half calls to read a CRS
// package: construct/read/destruct a TglWrapper::CoordinateSystem and its parts. A package of blob
// type "WKT" holds UTF-8 WKT text: a PROJCS or GEOGCS (read by ProjNET), or a COMPD_CS of one of
// those and a VERT_CS (name, UNIT and AUTHORITY read here). Other blob types are not readable.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using ProjNet.CoordinateSystems;
using nv = global::nvdb;

namespace QuadriBIM.CoordinateReferenceSystem.Operations.native
{
    internal static unsafe partial class Module1
    {
        public static void ConstructBlobType(nv.TglWrapper.BlobType* blobType, sbyte* name)
        {
            int i = 0;
            for (; i < 19 && name[i] != 0; i++)
                blobType->Name[i] = name[i];
            blobType->Name[i] = 0;
        }

        public static void ConstructCoordinateSystem(nv.TglWrapper.CoordinateSystem* system)
        {
            system->Data = (nv.TglWrapper.CoordinateSystemData*)@new((ulong)sizeof(nv.TglWrapper.CoordinateSystemData));
        }

        public static void DestructCoordinateSystem(nv.TglWrapper.CoordinateSystem* system)
        {
            ClearCoordinateSystem(system->Data);
            delete(system->Data, (ulong)sizeof(nv.TglWrapper.CoordinateSystemData));
            system->Data = null;
        }

        /// <summary>
        /// Reads the blob into the coordinate system; false when the blob type or text is not
        /// readable, leaving the system empty.
        /// </summary>
        public static bool ReadCoordinateSystem(nv.TglWrapper.CoordinateSystem* system, nv.TglWrapper.BlobType* blobType, void* blob, ulong blobSize)
        {
            var data = system->Data;
            ClearCoordinateSystem(data);

            if (fromNativeString2(blobType->Name) != "WKT" || blob == null)
                return false;

            string wkt = Encoding.UTF8.GetString((byte*)blob, (int)blobSize).Trim();
            try
            {
                string horizontalWkt = wkt;
                List<string> args = SplitWkt(wkt, out string keyword);
                if (keyword == "COMPD_CS")
                {
                    if (args.Count < 3)
                        return false;

                    List<string> vertical = SplitWkt(args[2], out string verticalKeyword);
                    if (verticalKeyword != "VERT_CS")
                        return false;

                    horizontalWkt = args[1];
                    data->Compound = NewPart(Unquote(args[0]), EpsgOf(args), nv.TglWrapper.Unit.Unspecified);
                    data->Vertical = NewPart(Unquote(vertical[0]), EpsgOf(vertical), UnitOf(vertical));
                }

                var horizontal = new CoordinateSystemFactory().CreateFromWkt(horizontalWkt);
                int epsg = horizontal.Authority == "EPSG" && horizontal.AuthorityCode > 0 ? (int)horizontal.AuthorityCode : 0;
                var projected = horizontal as ProjectedCoordinateSystem;
                if (projected == null && !(horizontal is GeographicCoordinateSystem))
                {
                    ClearCoordinateSystem(data);
                    return false;
                }

                data->Projection = NewPart(horizontal.Name, epsg, projected != null ? UnitOf(projected.LinearUnit.MetersPerUnit) : nv.TglWrapper.Unit.Unspecified);
                data->Horizontal = GCHandle.ToIntPtr(GCHandle.Alloc(horizontal));
                return true;
            }
            catch (Exception)
            {
                // ProjNET rejects the text.
                ClearCoordinateSystem(data);
                return false;
            }
        }

        public static nv.TglWrapper.CrsPart* GetProjection(nv.TglWrapper.CoordinateSystem* system)
        {
            return system != null && system->Data->Projection.Name != null ? &system->Data->Projection : null;
        }

        public static nv.TglWrapper.CrsPart* GetVertical(nv.TglWrapper.CoordinateSystem* system)
        {
            return system != null && system->Data->Vertical.Name != null ? &system->Data->Vertical : null;
        }

        public static nv.TglWrapper.CrsPart* GetCompound(nv.TglWrapper.CoordinateSystem* system)
        {
            return system != null && system->Data->Compound.Name != null ? &system->Data->Compound : null;
        }

        /// <summary>
        /// The ProjNET horizontal system of a read coordinate system (null when none was read).
        /// </summary>
        internal static ProjNet.CoordinateSystems.CoordinateSystem GetHorizontal(nv.TglWrapper.CoordinateSystem* system)
        {
            IntPtr handle = system->Data->Horizontal;
            return handle == IntPtr.Zero ? null : (ProjNet.CoordinateSystems.CoordinateSystem)GCHandle.FromIntPtr(handle).Target;
        }

        private static void ClearCoordinateSystem(nv.TglWrapper.CoordinateSystemData* data)
        {
            delete(data->Projection.Name, 0);
            delete(data->Vertical.Name, 0);
            delete(data->Compound.Name, 0);
            if (data->Horizontal != IntPtr.Zero)
                GCHandle.FromIntPtr(data->Horizontal).Free();
            *data = default;
        }

        private static nv.TglWrapper.CrsPart NewPart(string name, int epsgId, nv.TglWrapper.Unit unit)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(name);
            var text = (sbyte*)@new((ulong)bytes.Length + 1);
            Marshal.Copy(bytes, 0, (IntPtr)text, bytes.Length);
            return new nv.TglWrapper.CrsPart { Name = text, EpsgId = epsgId, Unit = unit };
        }

        private static nv.TglWrapper.Unit UnitOf(double metersPerUnit)
        {
            if (metersPerUnit == 1.0)
                return nv.TglWrapper.Unit.Meter;
            if (Math.Abs(metersPerUnit - 0.3048) < 1e-12)
                return nv.TglWrapper.Unit.InternationalFoot;
            if (Math.Abs(metersPerUnit - 1200.0 / 3937.0) < 1e-12)
                return nv.TglWrapper.Unit.USSurveyFoot;
            if (Math.Abs(metersPerUnit - 0.9144) < 1e-12)
                return nv.TglWrapper.Unit.Yard;
            if (Math.Abs(metersPerUnit - 20.1168) < 1e-12)
                return nv.TglWrapper.Unit.Chain;
            return nv.TglWrapper.Unit.Unspecified;
        }

        /// <summary>
        /// The unit of a VERT_CS from its UNIT["name",metersPerUnit] element.
        /// </summary>
        private static nv.TglWrapper.Unit UnitOf(List<string> args)
        {
            foreach (string arg in args)
            {
                List<string> unit = SplitWkt(arg, out string keyword);
                if (keyword == "UNIT" && unit.Count > 1)
                    return UnitOf(double.Parse(unit[1], CultureInfo.InvariantCulture));
            }

            return nv.TglWrapper.Unit.Unspecified;
        }

        /// <summary>
        /// The code of an AUTHORITY["EPSG","code"] element among the arguments (0 when none).
        /// </summary>
        private static int EpsgOf(List<string> args)
        {
            foreach (string arg in args)
            {
                List<string> authority = SplitWkt(arg, out string keyword);
                if (keyword == "AUTHORITY" && authority.Count > 1 && Unquote(authority[0]) == "EPSG")
                    return int.Parse(Unquote(authority[1]), CultureInfo.InvariantCulture);
            }

            return 0;
        }

        /// <summary>
        /// Splits a WKT element KEYWORD[a, b[...], c] into its keyword and top-level arguments. A
        /// plain value (no bracket) gives no arguments and itself as keyword.
        /// </summary>
        private static List<string> SplitWkt(string wkt, out string keyword)
        {
            var args = new List<string>();
            int open = wkt.IndexOfAny(new[] { '[', '(' });
            if (open < 0)
            {
                keyword = wkt.Trim();
                return args;
            }

            keyword = wkt.Substring(0, open).Trim().ToUpperInvariant();
            int depth = 0;
            int start = open + 1;
            bool quoted = false;
            for (int i = open + 1; i < wkt.Length; i++)
            {
                char c = wkt[i];
                if (c == '"')
                    quoted = !quoted;
                else if (quoted)
                    continue;
                else if (c == '[' || c == '(')
                    depth++;
                else if ((c == ']' || c == ')') && depth-- == 0)
                {
                    args.Add(wkt.Substring(start, i - start).Trim());
                    break;
                }
                else if (c == ',' && depth == 0)
                {
                    args.Add(wkt.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }

            return args;
        }

        private static string Unquote(string text)
        {
            return text.Trim().Trim('"');
        }
    }
}
