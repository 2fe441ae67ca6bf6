using System.Collections.Generic;

namespace Cyvovo.Core.CoordinateOperations
{
    /// <summary>
    /// A coordinate reference system given by EPSG codes of a library and/or by CRS packages.
    /// A code of 0 means the part is not given.
    /// </summary>
    public interface ICrsData
    {
        int ProjectedCrsId { get; }

        int VerticalCrsId { get; }

        int CompoundCrsId { get; }

        string Library { get; }

        List<CrsPackage> CrsPackages { get; }

        /// <summary>
        /// True when no code and no package is given.
        /// </summary>
        bool IsUndefined { get; }

        /// <summary>
        /// The same system given by EPSG codes alone, or null when no EPSG code is known for it.
        /// </summary>
        ICrsData GetEpsgCrs();
    }
}
