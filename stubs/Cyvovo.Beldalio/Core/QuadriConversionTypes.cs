// Stand-in for the model engine (Cyvovo.Beldalio.Core): the parts of a feature type that a
// conversion between two models matches - the attribute type set, enumerated attributes (the type
// with its legal values, and a feature's chosen value), and spatial attribute types. In the model file (see QuadriModelReader.cs):
//   <AttributeType id="11" name="Surface" valueType="Enum">
//     <EnumValue id="1" value="Asphalt" short="A" default="true"/>   (short and default optional)
//   </AttributeType>
//   <SpatialAttributeType id="20" name="Centre line"/>        inside a FeatureType
using System;
using System.Collections.Generic;
using System.Globalization;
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

        /// <summary>The short code of the value (the file's "short"); null when it has none.</summary>
        public string ShortValue { get; set; }

        /// <summary>The value a new attribute of the type takes (the file's default="true").</summary>
        public bool IsDefault { get; set; }

        public bool ShortValueUsable
        {
            get { return !string.IsNullOrEmpty(ShortValue); }
        }

        public object GetValue()
        {
            return Value;
        }

        public object GetShortValue()
        {
            return ShortValue;
        }

        public override string ToString()
        {
            return Value ?? "";
        }
    }

    /// <summary>
    /// An enumerated attribute. As a type (among a feature type's attribute types) it holds the
    /// legal values; as a feature's value it holds the id of the chosen legal value (as its text)
    /// and takes the legal values from its type.
    /// </summary>
    public class QuadriEnumAttribute : QuadriBaseAttribute
    {
        /// <summary>The legal values, when this is the type.</summary>
        public List<QuadriEnumValue> Values { get; } = new List<QuadriEnumValue>();

        public new ReadOnlyCollection<QuadriEnumValue> LegalValues
        {
            get
            {
                var type = AttributeType as QuadriEnumAttribute;
                return type != null && type != this ? type.LegalValues : Values.AsReadOnly();
            }
        }

        /// <summary>The id of the chosen legal value; 0 when none is chosen.</summary>
        public int ValueId
        {
            get { return int.TryParse(Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id) ? id : 0; }
            set { Text = value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>The chosen legal value; null when none (or an unknown id) is chosen.</summary>
        public QuadriEnumValue Value
        {
            get
            {
                int id = ValueId;
                return LegalValues.FirstOrDefault(v => v.Id == id);
            }
        }

        public new object GetValue()
        {
            return Value;
        }

        /// <summary>
        /// Chooses a legal value: a QuadriEnumValue, its id, or its text (or id as text); null
        /// clears the choice. Anything else throws QuadriModelException.
        /// </summary>
        public new void SetValue(object value)
        {
            if (value == null)
            {
                Text = null;
                return;
            }
            var enumValue = value as QuadriEnumValue;
            if (enumValue == null)
            {
                string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                enumValue = LegalValues.FirstOrDefault(v => v.Value == text)
                    ?? LegalValues.FirstOrDefault(v => v.Id.ToString(CultureInfo.InvariantCulture) == text);
            }
            if (enumValue == null)
                throw new QuadriModelException("'" + value + "' is not a legal value of " + (AttributeType != null ? AttributeType.Name : Name) + ".");
            ValueId = enumValue.Id;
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
            QuadriAttributeValueType valueType = QuadriAttributeValueTypeNames.FromFileName((string)a.Attribute("valueType"));
            QuadriAttributeType type = valueType == QuadriAttributeValueType.Enum ? new QuadriEnumAttribute() : new QuadriAttributeType();
            type.Id = (int)a.Attribute("id");
            type.Name = (string)a.Attribute("name");
            type.ValueType = valueType;
            type.MinValue = (double?)a.Attribute("min");
            type.MaxValue = (double?)a.Attribute("max");
            if (type is QuadriEnumAttribute enumType)
                enumType.Values.AddRange(a.Elements("EnumValue").Select(v => new QuadriEnumValue { Id = (int)v.Attribute("id"), Value = (string)v.Attribute("value"), ShortValue = (string)v.Attribute("short"), IsDefault = (bool?)v.Attribute("default") ?? false }));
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
            if (type.AssociatedFeatureType != null)
                extras.Add(new XAttribute("associated", type.AssociatedFeatureType.FeatureTypeId));
            if (type is QuadriEnumAttribute enumType)
                extras.AddRange(enumType.Values.Select(v => new XElement("EnumValue", new XAttribute("id", v.Id), new XAttribute("value", v.Value ?? ""),
                    v.ShortValue != null ? new XAttribute("short", v.ShortValue) : null, v.IsDefault ? new XAttribute("default", true) : null)));
            return extras;
        }
    }
}
