/*
 * Extension methods that compare ICrsData values, resolve them to descriptive info, and format
 * them as short text. GetInfo dispatches on the Library name to a TGL lookup or a geodetic
 * parameter lookup. GetStringRepresentation uses that lookup only when no numeric ids are set.
 */
using System;
using System.Collections.Generic;

namespace Cyvovo.Core.CoordinateOperations
{
    public static class ICrsDataExtensions
    {
        public static bool IsEqual(this ICrsData self, ICrsData other)
        {
            // Two nulls are equal; a single null is not.
            if (self == null || other == null)
                return ReferenceEquals(self, other);

            // Undefined data matches only other undefined data, and their remaining fields are
            // ignored.
            if (self.IsUndefined || other.IsUndefined)
                return self.IsUndefined == other.IsUndefined;

            if (self.ProjectedCrsId != other.ProjectedCrsId
                || self.VerticalCrsId != other.VerticalCrsId
                || self.CompoundCrsId != other.CompoundCrsId)
                return false;

            // Library names are compared only when both are non-empty, so a missing name matches
            // any other.
            if (!string.IsNullOrEmpty(self.Library) && !string.IsNullOrEmpty(other.Library) && self.Library != other.Library)
                return false;

            return CrsHelpers.AreEqual(self.CrsPackages, other.CrsPackages);
        }

        public static ICrsDataInfo GetInfo(this ICrsData self)
        {
            if (self == null || self.IsUndefined)
                return null;

            // The match on "TGL" is exact and case-sensitive; every other library name, including
            // null, goes to the geodetic parameter lookup.
            if (self.Library == "TGL")
                return CrsHelpers.FindTglCrsDataInfo(self);

            return CrsHelpers.FindGeodeticParameters(self);
        }

        public static string GetStringRepresentation(this ICrsData self)
        {
            // self must not be null.
            if (self.IsUndefined)
                return "<Undefined>";

            string separator = " ";
            var parts = new List<string>();

            // With ids 10 and 20 set for projected and vertical, the result is "Projected:10
            // Vertical:20".
            if (self.ProjectedCrsId != 0)
                parts.Add(string.Format("Projected:{0}", self.ProjectedCrsId));

            if (self.VerticalCrsId != 0)
                parts.Add(string.Format("Vertical:{0}", self.VerticalCrsId));

            if (self.CompoundCrsId != 0)
                parts.Add(string.Format("Compound:{0}", self.CompoundCrsId));

            // CrsPackages is only read when no ids are set. Info is then resolved from the
            // packages and disposed afterwards if it is IDisposable.
            if (parts.Count == 0 && self.CrsPackages.Count != 0)
            {
                var info = GetInfo(self);
                if (info == null)
                {
                    // When nothing resolves, the first package's type and a short blob preview
                    // describe the data instead.
                    var package = self.CrsPackages[0];
                    var preview = CrsHelpers.FormatBlobPreview(package.Blob, 32);
                    return string.Format("{0}: {1} \"{2}\"", self.Library, package.TypeOfBlob, preview);
                }

                var projection = info.Projection;
                if (projection != null)
                {
                    if (projection.EpsgId != 0)
                    {
                        parts.Add(string.Format("Projected:{0}", projection.EpsgId));
                    }
                    else
                    {
                        parts.Add(string.Format("Projected:{0}", projection.Name));
                        // Names may contain spaces, so parts switch to a comma separator once a
                        // name is used.
                        separator = ", ";
                    }
                }

                var vertical = info.Vertical;
                if (vertical != null)
                {
                    if (vertical.EpsgId != 0)
                    {
                        parts.Add(string.Format("Vertical:{0}", vertical.EpsgId));
                    }
                    else
                    {
                        parts.Add(string.Format("Vertical:{0}", vertical.Name));
                        separator = ", ";
                    }
                }

                var compound = info.Compound;
                if (compound != null && compound.EpsgId != 0)
                    parts.Add(string.Format("Compound:{0}", compound.EpsgId));

                (info as IDisposable)?.Dispose();
            }

            return string.Join(separator, parts);
        }
    }
}
