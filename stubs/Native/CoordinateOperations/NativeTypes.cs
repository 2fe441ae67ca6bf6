// Stand-in for the native types of the coordinate-operations library (C++)
// and of the nvdb TGL wrapper that the C++/CLI half of Cyvovo.Core.CoordinateOperations wraps.
// The structs hold plain fields in memory from Module1.@new / Marshal.AllocHGlobal; where the
// library keeps an engine object, the field is a GCHandle IntPtr to the ProjNET object.
using System;

namespace QuadriBIM.CoordinateReferenceSystem.Operations.native
{
    public enum CO_Error_Codes
    {
        none,
        Adapter_failed_to_load,
        Adapter_failed_to_initialize,
        CoordinateOperation_is_not_supported,
    }

    /// <summary>
    /// Base of every reference system: the reference count.
    /// </summary>
    public struct Nf_SpatialReferenceSystem
    {
        public int RefCount;
    }

    public struct Ng_CoordinateReferenceSystem
    {
        public Nf_SpatialReferenceSystem Base;
        public int EpsgProjectedCrs;
    }

    public unsafe struct Nf_CrsPackage
    {
        public sbyte* TypeOfBlob;
        public void* Blob;
        public ulong BlobSize;
    }

    /// <summary>
    /// Starts with its bases, so a pointer to it is a pointer to each base.
    /// </summary>
    public unsafe struct Ng_WorldReferenceSystem
    {
        public Ng_CoordinateReferenceSystem Base;
        public int EpsgVerticalCrs;
        public int EpsgCompoundCrs;
        public sbyte* CoordinateConversionSchemeName;
        public Nf_CrsPackage* CrsPackages;
        public int CrsPackageCount;
    }

    /// <summary>
    /// A coordinate operation: a GCHandle to the ProjNET math transform of the horizontal part;
    /// heights pass through unchanged.
    /// </summary>
    public struct CoordinateOperation
    {
        public int RefCount;
        public IntPtr Transform;
    }

    public struct LegacyCoordinateOperation
    {
        public int Type;
    }

    public struct CoordinateOperationsAdapter
    {
        public int ReadsTglPackages;
    }

    public unsafe struct CoordinateOperationsManager
    {
        internal static CoordinateOperationsManager* s_Instance;

        public CoordinateOperationsAdapter* Adapters;
        public int AdapterCount;

        /// <summary>
        /// True once an adapter that reads TGL packages is loaded.
        /// </summary>
        public static bool IsTglAvailable()
        {
            var manager = s_Instance;
            if (manager == null)
                return false;

            for (int i = 0; i < manager->AdapterCount; i++)
            {
                if (manager->Adapters[i].ReadsTglPackages != 0)
                    return true;
            }

            return false;
        }
    }
}

namespace nvdb.TglWrapper
{
    public enum Unit
    {
        Unspecified,
        Meter,
        InternationalFoot,
        USSurveyFoot,
        Yard,
        Chain,
        NamibianMeter,
    }

    /// <summary>
    /// The type tag of a package blob, e.g. "WKT" (20 bytes: up to 19 characters and the end mark).
    /// </summary>
    public unsafe struct BlobType
    {
        public fixed sbyte Name[20];
    }

    /// <summary>
    /// One part of a coordinate system read from a package; Name is null when the part is absent.
    /// </summary>
    public unsafe struct CrsPart
    {
        public sbyte* Name;
        public int EpsgId;
        public Unit Unit;
    }

    public struct CoordinateSystemData
    {
        public CrsPart Projection;
        public CrsPart Vertical;
        public CrsPart Compound;

        /// <summary>
        /// GCHandle to the ProjNET horizontal coordinate system.
        /// </summary>
        public System.IntPtr Horizontal;
    }

    /// <summary>
    /// 8 bytes: the pointer to its data.
    /// </summary>
    public unsafe struct CoordinateSystem
    {
        public CoordinateSystemData* Data;
    }
}
