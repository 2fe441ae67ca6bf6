// Stand-in for the model engine (Cyvovo.Beldalio.Core): the parts of a feature type that a
// conversion between two models matches - the attribute type set, enumerated attribute types with
// their legal values, and spatial attribute types. In the model file (see QuadriModelReader.cs):
//   <AttributeType id="11" name="Surface" valueType="Enum">
//     <EnumValue id="1" value="Asphalt"/>
//   </AttributeType>
//   <SpatialAttributeType id="20" name="Centre line"/>        inside a FeatureType
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Cyvovo.Beldalio.Core
{
    public partial class QuadriAttributeTypeSet : List<QuadriAttributeType>
    {
        /// <summary>
        /// The attribute type with the id, or null.
        /// </summary>
        public QuadriAttributeType Find(int id)
        {
            return Find(t => t.Id == id);
        }
    }

    public class QuadriEnumValue
    {
        public int Id { get; set; }

        public string Value { get; set; }

        public object GetValue()
        {
            return Value;
        }
    }

    public class QuadriEnumAttribute : QuadriAttributeType
    {
        public List<QuadriEnumValue> Values { get; } = new List<QuadriEnumValue>();

        public ReadOnlyCollection<QuadriEnumValue> LegalValues
        {
            get { return Values.AsReadOnly(); }
        }
    }

    public class QuadriSpatialAttributeType
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }

    public class QuadriSpatialAttributeTypeSet : List<QuadriSpatialAttributeType>
    {
    }

    internal static class QuadriConversionTypesReader
    {
        /// <summary>
        /// An attribute type element: an enumerated type when its valueType is Enum.
        /// </summary>
        internal static QuadriAttributeType ReadAttributeType(XElement a)
        {
            string valueType = (string)a.Attribute("valueType") ?? "String";
            QuadriAttributeType type = valueType == "Enum" ? new QuadriEnumAttribute() : new QuadriAttributeType();
            type.Id = (int)a.Attribute("id");
            type.Name = (string)a.Attribute("name");
            type.ValueType = valueType;
            type.MinValue = (double?)a.Attribute("min");
            type.MaxValue = (double?)a.Attribute("max");
            if (type is QuadriEnumAttribute enumType)
                enumType.Values.AddRange(a.Elements("EnumValue").Select(v => new QuadriEnumValue { Id = (int)v.Attribute("id"), Value = (string)v.Attribute("value") }));
            return type;
        }

        internal static void ReadSpatialAttributeTypes(QuadriFeatureType featureType, XElement e)
        {
            featureType.SpatialAttributeTypes.AddRange(e.Elements("SpatialAttributeType").Select(s => new QuadriSpatialAttributeType { Id = (int)s.Attribute("id"), Name = (string)s.Attribute("name") }));
        }

        internal static IEnumerable<XObject> WriteExtras(QuadriAttributeType type)
        {
            var extras = new List<XObject>();
            if (type.MinValue.HasValue)
                extras.Add(new XAttribute("min", type.MinValue.Value));
            if (type.MaxValue.HasValue)
                extras.Add(new XAttribute("max", type.MaxValue.Value));
            if (type is QuadriEnumAttribute enumType)
                extras.AddRange(enumType.Values.Select(v => new XElement("EnumValue", new XAttribute("id", v.Id), new XAttribute("value", v.Value ?? ""))));
            return extras;
        }
    }
}
