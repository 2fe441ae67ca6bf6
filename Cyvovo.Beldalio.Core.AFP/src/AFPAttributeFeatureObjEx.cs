/*
 * Adds an IgnoreFeatureType flag to the attribute/feature type pair and copies it along with the
 * base fields when one object is assigned from another. If the source is a plain base object, the
 * flag keeps its current value.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPAttributeFeatureObjEx : AFPAttributeFeatureObj
    {
        public bool IgnoreFeatureType { get; set; }

        public AFPAttributeFeatureObjEx():
            base()
        {

        }

        public AFPAttributeFeatureObjEx(QuadriFeatureTypeItem featuretype, QuadriAttributeType attType, bool ignoreFeatureType) :
            base(featuretype, attType)
        {
            this.IgnoreFeatureType = ignoreFeatureType;
        }

        protected override void Assign(AFPAttributeFeatureObj other)
        {
            AFPAttributeFeatureObjEx o = other as AFPAttributeFeatureObjEx;
            if (o != null)
            {
                IgnoreFeatureType = o.IgnoreFeatureType;
            }
            base.Assign(other);
        }
    }
}
