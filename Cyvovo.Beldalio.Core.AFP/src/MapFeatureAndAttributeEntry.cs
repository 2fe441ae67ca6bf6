/*
 * Carries one feature type, attribute type and value as untyped objects, set together by the
 * constructor and changeable afterwards through public setters.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public class MapFeatureAndAttributeEntry
    {
        public object FeatureType { get; set; }

        public object AttributeType { get; set; }

        public object Value { get; set; }

        public MapFeatureAndAttributeEntry(object featureType, object attributeType, object value)
        {
            this.FeatureType = featureType;
            this.AttributeType = attributeType;
            this.Value = value;
        }
    }
}
