/*
 * Describes one coordinate system by name, EPSG code, unit, group, detailed name and area of use,
 * and gives it display, ordering and equality rules. Equality and hashing are keyed on the EPSG
 * code whenever both codes are nonzero and fall back to the other fields otherwise. Ordering uses
 * the name first, so two systems can sort apart yet still be Equal.
 */
using System;

namespace Cyvovo.Core.CoordinateOperations
{
    public class CoordinateSystemInfo : IComparable<CoordinateSystemInfo>, IEquatable<CoordinateSystemInfo>
    {
        public string Name { get; set; }

        public int EpsgId { get; set; }

        public Unit Unit { get; set; }

        public string GroupName { get; set; }

        public string DetailedName { get; set; }

        public AreaOfUse AreaOfUse { get; set; }

        /// <summary>
        /// Picks the most specific text available: DetailedName, else "code: group/name". For
        /// example EpsgId 1234, GroupName "G" and Name "N" give "1234: G/N". A zero code drops the
        /// prefix, and when nothing is set the result is "".
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrWhiteSpace(DetailedName))
                return DetailedName;

            string name;
            if (GroupName != null && Name != null)
                name = GroupName + "/" + Name;
            else
                name = Name ?? GroupName;

            if (EpsgId != 0 && name != null)
                return EpsgId.ToString() + ": " + name;

            if (name != null)
                return name;

            if (EpsgId != 0)
                return EpsgId.ToString();

            return "";
        }

        /// <summary>
        /// other must not be null. Names decide only when both are set and differ; then the codes
        /// decide, then the Unit enum values.
        /// </summary>
        public virtual int CompareTo(CoordinateSystemInfo other)
        {
            if (Name != null && other.Name != null)
            {
                int result = Name.CompareTo(other.Name);
                if (result != 0)
                    return result;
            }

            if (EpsgId != other.EpsgId)
                return EpsgId - other.EpsgId;

            return (int)Unit - (int)other.Unit;
        }

        public override bool Equals(object obj)
        {
            var other = obj as CoordinateSystemInfo;
            if (other == null)
                return false;

            return Equals(other);
        }

        public virtual bool Equals(CoordinateSystemInfo other)
        {
            // Two nonzero codes decide alone, so names, units and detailed names are ignored. A
            // zero code on one side falls through, and the code comparison below then makes the
            // result false.
            if (EpsgId != 0 && other.EpsgId != 0)
                return EpsgId == other.EpsgId;

            return Name == other.Name
                && EpsgId == other.EpsgId
                && Unit == other.Unit
                && DetailedName == other.DetailedName;
        }

        /// <summary>
        /// Two objects with equal nonzero codes but different names are Equal, and they hash
        /// alike here.
        /// </summary>
        public override int GetHashCode()
        {
            if (EpsgId != 0)
                return EpsgId;

            if (Name == null)
                return EpsgId;

            return Name.GetHashCode() ^ EpsgId;
        }
    }
}
