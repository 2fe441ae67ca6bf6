/*
 * Describes one attribute type of one feature type, pairing the two type objects with a display
 * name and a numeric feature type id. Identity is the 64-bit key built by MakeFtIdAtId, with the
 * feature type id in the high half and the attribute type id in the low half. Equals, GetHashCode
 * and GetFtIdAtId all work on that key, so the object can be used in hashed collections. The Value
 * setter copies state in through the virtual Assign, so derived classes can copy their own extra
 * fields.
 */
using System;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPAttributeFeatureObj
    {
        public AFPAttributeFeatureObj()
        {
            Name = null;
            FeaturetypeId = 0;
            AttributeType = null;
            FeatureType = null;
        }

        public AFPAttributeFeatureObj(QuadriFeatureTypeItem featuretype, QuadriAttributeType attType, String name)
        {
            Name = name;
            AttributeType = attType;
            FeaturetypeId = featuretype.FeatureTypeId;
            FeatureType = featuretype;
        }

        /// <summary>
        /// The derived name joins the two type names with a dot, e.g. feature type "Track" and
        /// attribute "Speed" give "Track.Speed".
        /// </summary>
        public AFPAttributeFeatureObj(QuadriFeatureTypeItem featuretype, QuadriAttributeType attType)
            : this(featuretype, attType, String.Format("{0}.{1}", featuretype.Name, attType.Name))
        {
        }

        protected virtual void Assign(AFPAttributeFeatureObj other)
        {
            Name = other.Name;
            AttributeType = other.AttributeType;
            FeaturetypeId = other.FeaturetypeId;
            FeatureType = other.FeatureType;
        }

        /// <summary>
        /// Returns an empty string rather than throwing while no attribute type is set; FtName
        /// below does the same for the feature type.
        /// </summary>
        public String AtName
        { 
            get 
            {
                if (AttributeType == null)
                {
                    return String.Empty;
                }
                return AttributeType.Name;
            }
        }

        public String FtName
        {
            get 
            {
                if (FeatureType == null)
                {
                    return String.Empty;
                }
                return FeatureType.Name; 
            }
        }

        public String Name { get; set; }

        public int FeaturetypeId { get; set; }

        public QuadriFeatureTypeItem FeatureType { get; set; }

        public QuadriAttributeType AttributeType { get; set; }

        public int AttrTypeId
        {
            get
            {
                return AttributeType.Id;
            }
        }

        /// <summary>
        /// Yields 0 when no attribute type is set, so all such objects compare equal to each other.
        /// </summary>
        public Int64 FtIdAtId
        {
            get
            {
                if (AttributeType != null)
                {
                    return MakeFtIdAtId(FeaturetypeId, AttributeType.Id);
                }
                return 0;
            }
        }

        /// <summary>
        /// Masking atId to 32 bits stops a negative value from sign-extending over the feature type
        /// half: ftId 3 and atId 5 give 0x0000000300000005, and atId -1 fills only the low word.
        /// </summary>
        public static Int64 MakeFtIdAtId(int ftId, int atId)
        {
            return ((Int64)ftId << 32) | (((Int64)atId) & 0x00000000FFFFFFFFL);
        }

        /// <summary>
        /// Reading returns this instance, while assigning copies the other object's fields into it
        /// rather than replacing the reference.
        /// </summary>
        public AFPAttributeFeatureObj Value
        {
            get
            {
                return this;
            }
            set
            {
                Assign(value);
            }
        }

        /// <summary>
        /// Reverses MakeFtIdAtId: the int casts restore the signed values, so an atId of -1 packed
        /// earlier comes back as -1.
        /// </summary>
        public static void GetFtIdAtId(Int64 ftIdAtId, out int ftId, out int atId)
        {
            ftId = (int)(ftIdAtId >> 32);
            atId = (int)(ftIdAtId & 0x00000000FFFFFFFFL);
        }

        /// <summary>
        /// Only the packed key is compared, so objects with different names but the same feature
        /// type id and attribute type id are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            AFPAttributeFeatureObj objb = obj as AFPAttributeFeatureObj;
            if (objb == null)
            {
                return false;
            }
            return FtIdAtId == objb.FtIdAtId;
        }

        public override int GetHashCode()
        {
            return FtIdAtId.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
