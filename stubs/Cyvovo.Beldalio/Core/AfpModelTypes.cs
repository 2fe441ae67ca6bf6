// Stand-in for the model engine (Cyvovo.Beldalio.Core): the value, extent, direction and
// affiliation kinds of the model, and the engine's date value, as the AFP rules (001) use them.
// Several spellings of one kind are aliases of one value; kinds that the rules tell apart
// (in one switch) have their own values.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Cyvovo.Beldalio.Core
{
    public enum QuadriAttributeValueType
    {
        Null = 0,
        Integer = 1, Int = Integer, INTEGER = Integer, Int32 = Integer, AttrInt = Integer, int_type = Integer,
        Double = 2, DOUBLE = Double, FLOAT = Double, AttrFloat = Double, Real = Double, double_type = Double, Number = Double,
        String = 3, AttrText = String, localtext_type = String,
        Date = 4, DATE = Date, AttrDate = Date, system_date_type = Date,
        Enum = 5, AttrEnum = Enum, ObjectEnum = Enum,
        Time = 6, AttrTime = Time, TimeOfDay = Time,
        DateTime = 7, AttrDateTime = DateTime, Timestamp = DateTime,
        Bool = 8,
        Decimal = 9,
        Single = 10,
        Int16 = 11,
        Int64 = 12,
        Label = 13,
        FormattedString = 14,
        ShortText = 15, AttrShortText = ShortText,
        Text = 16, utf8_type = Text,
        user_date1_type = 17,
        user_date2_type = 18,
        ValueList = 20, IdList = ValueList,
        Link = 21, SegmentLink = Link, IdReference = Link,
        Geometry = 22,
        Polygon = 23,
        Polyline = 24,
        Point = 25,
        Image = 26,
        StyleSheet = 27,
        CustomId = 28,
        Function = 29,
    }

    /// <summary>
    /// The valueType names of the model file: any spelling of a kind is read, and each kind is
    /// written under one fixed name (Int, Double, Date, String, Enum ...).
    /// </summary>
    internal static class QuadriAttributeValueTypeNames
    {
        private static readonly Dictionary<QuadriAttributeValueType, string> s_FileNames = new Dictionary<QuadriAttributeValueType, string>
        {
            { QuadriAttributeValueType.Null, "Null" },
            { QuadriAttributeValueType.Integer, "Int" },
            { QuadriAttributeValueType.Double, "Double" },
            { QuadriAttributeValueType.String, "String" },
            { QuadriAttributeValueType.Date, "Date" },
            { QuadriAttributeValueType.Enum, "Enum" },
            { QuadriAttributeValueType.Time, "Time" },
            { QuadriAttributeValueType.DateTime, "DateTime" },
            { QuadriAttributeValueType.Bool, "Bool" },
            { QuadriAttributeValueType.Decimal, "Decimal" },
            { QuadriAttributeValueType.Single, "Single" },
            { QuadriAttributeValueType.Int16, "Int16" },
            { QuadriAttributeValueType.Int64, "Int64" },
            { QuadriAttributeValueType.Label, "Label" },
            { QuadriAttributeValueType.FormattedString, "FormattedString" },
            { QuadriAttributeValueType.ShortText, "ShortText" },
            { QuadriAttributeValueType.Text, "Text" },
            { QuadriAttributeValueType.user_date1_type, "user_date1_type" },
            { QuadriAttributeValueType.user_date2_type, "user_date2_type" },
            { QuadriAttributeValueType.ValueList, "ValueList" },
            { QuadriAttributeValueType.Link, "Link" },
            { QuadriAttributeValueType.Geometry, "Geometry" },
            { QuadriAttributeValueType.Polygon, "Polygon" },
            { QuadriAttributeValueType.Polyline, "Polyline" },
            { QuadriAttributeValueType.Point, "Point" },
            { QuadriAttributeValueType.Image, "Image" },
            { QuadriAttributeValueType.StyleSheet, "StyleSheet" },
            { QuadriAttributeValueType.CustomId, "CustomId" },
            { QuadriAttributeValueType.Function, "Function" },
        };

        internal static string ToFileName(QuadriAttributeValueType valueType)
        {
            string name;
            return s_FileNames.TryGetValue(valueType, out name) ? name : ((int)valueType).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The kind a valueType name stands for; String when the name is missing or unknown.</summary>
        internal static QuadriAttributeValueType FromFileName(string name)
        {
            QuadriAttributeValueType valueType;
            if (string.IsNullOrEmpty(name) || !Enum.TryParse(name, false, out valueType) || !Enum.IsDefined(typeof(QuadriAttributeValueType), valueType))
                return QuadriAttributeValueType.String;
            return valueType;
        }
    }

    public enum QuadriExtentType
    {
        Unspecific = 0,
        Line = 1, LINE = Line, Segment = Line,
        Point = 2, POINT = Point,
        List = 3, LIST = List, AttributeCollection = List,
        Turn = 4, TURN = Turn,
        LineNode = 5,
    }

    public enum QuadriDirection
    {
        Both = 0,
        Positive = 1, WithStandard = Positive, FORWARDS = Positive,
        Against = 2,
    }

    public enum QuadriAffiliationType
    {
        Default = 0,
        NetworkOfPlanning = 1,
        VirtualNetwork = 2,
    }

    public enum QuadriNetElementItemType
    {
        Unknown = 0,
        RefLink = 1,
        Node = 2,
    }

    public enum QuadriRefLinkPartType
    {
        Main = 0,
        Detailed = 1,
        External = 2,
    }

    /// <summary>
    /// A date of the model (a calendar day, no time); the default is no date.
    /// </summary>
    public partial class QuadriDateTime
    {
        public QuadriDateTime()
        {
        }

        public QuadriDateTime(DateTime date)
        {
            Value = date.Date;
        }

        public DateTime? Value { get; set; }

        public bool IsSet
        {
            get { return Value.HasValue; }
        }

        /// <summary>The date (DateTime.MinValue when none is set).</summary>
        public DateTime DateTime
        {
            get { return Value ?? DateTime.MinValue; }
            set { Value = value.Date; }
        }

        public override string ToString()
        {
            return Value.HasValue ? Value.Value.ToString("yyyy-MM-dd") : "";
        }
    }
}
