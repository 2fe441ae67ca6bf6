// Stand-in for the conversion engine's tables (the C++ half of the feature converter): the
// structures ConverterCreator and the loaders fill from a conversion file, on the process heap
// (Module1.@new). As in the engine, an entry begins with its base entry, so a pointer to a
// DefaultFeatureConversion or F2FTableEntry may be read as a FeatureConvertEntry or
// ConversionTableEntry; a table begins with its ConversionTable. The five whose names the host's
// conversion file also uses (Feature2FeatureTable, F2FTableEntry, FA2FATableEntry,
// DefaultFeatureConversion, LocationOnNetElement) sit in the global namespace, so that
// ConverterCreator (which imports the host's names at file level) binds to these while
// ConversionRuleGenerator (which imports them inside its namespace) binds to the host's.
using System;
using System.Runtime.InteropServices;
using Cyvovo.Beldalio.Core.IO.FeatureConverter;

namespace Cyvovo.Beldalio.Core.IO.FeatureConverter
{
    /// <summary>
    /// A growable array of pointers on the process heap.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct NativePointerList
    {
        public void** Items;
        public int Count;
        public int Capacity;

        public void Add(void* item)
        {
            if (Count == Capacity)
            {
                int capacity = Math.Max(4, Capacity * 2);
                Items = Items == null
                    ? (void**)Marshal.AllocHGlobal(capacity * sizeof(void*))
                    : (void**)Marshal.ReAllocHGlobal((IntPtr)Items, (IntPtr)(capacity * sizeof(void*)));
                Capacity = capacity;
            }
            Items[Count++] = item;
        }

        public void* this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));
                return Items[index];
            }
        }
    }

    /// <summary>
    /// The base of every conversion table: its entries in the order inserted.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe partial struct ConversionTable
    {
        public nint Value;
        public NativePointerList Entries;
    }

    /// <summary>
    /// The base of every table entry: the table it was made for and the feature type it applies
    /// to (-1 for every type).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe partial struct ConversionTableEntry
    {
        public ConversionTable* Table;
        public int ForFeatureTypeID;
    }

    /// <summary>
    /// A feature conversion entry: with the expressions that give the default net element.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe partial struct FeatureConvertEntry
    {
        public ConversionTableEntry Base;
        public NativePointerList DefNetElementExps;

        public void AddDefNetElementExp(EqAttributeTypeIdWithValueExp* exp)
        {
            DefNetElementExps.Add(exp);
        }
    }

    /// <summary>
    /// An expression that reads the attribute with the type id (of the feature, or of its location
    /// on a net element when IsLocation is set).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe partial struct EqAttributeTypeIdWithValueExp
    {
        public nint Value;
        public int AttributeTypeId;
        public bool IsLocation;

        public static EqAttributeTypeIdWithValueExp* Create(int attributeTypeId, bool isLocation)
        {
            var exp = (EqAttributeTypeIdWithValueExp*)global::Module1.@new((ulong)sizeof(EqAttributeTypeIdWithValueExp));
            exp->AttributeTypeId = attributeTypeId;
            exp->IsLocation = isLocation;
            return exp;
        }
    }

    /// <summary>
    /// A key attribute and the value it must hold (the common key of associated features).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe partial struct AssocInfoCommonKeyValue
    {
        public nint Value;
        public KeyValueInfo Info;

        /// <summary>
        /// 128 bytes, as the engine's vectors of them step (Module1.GetKeyValueInfoAt).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public unsafe struct KeyValueInfo
        {
            public int AttributeTypeId;
            public int Length;
            public fixed char Text[60];

            public string GetText()
            {
                fixed (char* text = Text)
                    return new string(text, 0, Length);
            }
        }

        public static AssocInfoCommonKeyValue* Create(int attributeTypeId, string value)
        {
            var info = (AssocInfoCommonKeyValue*)global::Module1.@new((ulong)sizeof(AssocInfoCommonKeyValue));
            info->Info.AttributeTypeId = attributeTypeId;
            value = value ?? "";
            if (value.Length > 60)
                throw new ArgumentException("A key value holds at most 60 characters.", nameof(value));
            info->Info.Length = value.Length;
            for (int i = 0; i < value.Length; i++)
                info->Info.Text[i] = value[i];
            return info;
        }
    }

    /// <summary>
    /// A spatial attribute entry: one destination type, or one per composite member.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe partial struct BaseSA2SATableEntry
    {
        public ConversionTableEntry Base;
        public int SourceSpatialAttributeTypeId;
        public int DestinationSpatialAttributeTypeId;
        public int MemberCount;
        public fixed int MemberTypes[8];
        public fixed int MemberDestinations[8];

        public void AddMemberType(nvdb.CompositeType type, int destinationSpatialAttributeTypeId)
        {
            if (MemberCount == 8)
                throw new InvalidOperationException("A composite has at most 8 members.");
            MemberTypes[MemberCount] = (int)type;
            MemberDestinations[MemberCount] = destinationSpatialAttributeTypeId;
            MemberCount++;
        }

        public static BaseSA2SATableEntry* Create(ConversionTable* table)
        {
            var entry = (BaseSA2SATableEntry*)global::Module1.@new((ulong)sizeof(BaseSA2SATableEntry));
            entry->Base.Table = table;
            return entry;
        }
    }
}

/// <summary>
/// The feature-to-feature table: its entries by insertion.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe partial struct Feature2FeatureTable
{
    public ConversionTable Base;

    public static Feature2FeatureTable* Create()
    {
        return (Feature2FeatureTable*)Module1.@new((ulong)sizeof(Feature2FeatureTable));
    }

    public void Insert(FeatureConvertEntry* entry)
    {
        fixed (Feature2FeatureTable* self = &this)
            entry->Base.Table = (ConversionTable*)self;
        Base.Entries.Add(entry);
    }

    public int Count
    {
        get { return Base.Entries.Count; }
    }

    public FeatureConvertEntry* GetEntry(int index)
    {
        return (FeatureConvertEntry*)Base.Entries[index];
    }
}

/// <summary>
/// The entry that converts features no other entry takes: into FeatureTypeId, keeping their
/// attributes or not.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe partial struct DefaultFeatureConversion
{
    public FeatureConvertEntry Base;
    public int FeatureTypeId;
    public bool KeepAttributes;

    public static DefaultFeatureConversion* Create(ConversionTable* table)
    {
        var entry = (DefaultFeatureConversion*)Module1.@new((ulong)sizeof(DefaultFeatureConversion));
        entry->Base.Base.Table = table;
        return entry;
    }
}

/// <summary>
/// A feature-to-feature entry: with the locations on net elements its features get, by the
/// feature type they apply to.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe partial struct F2FTableEntry
{
    public FeatureConvertEntry Base;
    public int SourceFeatureTypeId;
    public NativePointerList Locations;

    public static F2FTableEntry* Create(ConversionTable* table, int sourceFeatureTypeId)
    {
        var entry = (F2FTableEntry*)Module1.@new((ulong)sizeof(F2FTableEntry));
        entry->Base.Base.Table = table;
        entry->SourceFeatureTypeId = sourceFeatureTypeId;
        return entry;
    }

    public void AddLocationOnNetElement(int forFeatureTypeId, LocationOnNetElement* location)
    {
        location->ForFeatureTypeID = forFeatureTypeId;
        Locations.Add(location);
    }
}

/// <summary>
/// Where a feature lies on a net element: start and end, each as a relative and an absolute
/// measure expression (either may be null).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe partial struct LocationOnNetElement
{
    public int ForFeatureTypeID;
    public EqAttributeTypeIdWithValueExp* RelStart;
    public EqAttributeTypeIdWithValueExp* AbsStart;
    public EqAttributeTypeIdWithValueExp* RelEnd;
    public EqAttributeTypeIdWithValueExp* AbsEnd;

    public static LocationOnNetElement* Create()
    {
        return (LocationOnNetElement*)Module1.@new((ulong)sizeof(LocationOnNetElement));
    }

    public void AddStart(EqAttributeTypeIdWithValueExp* relative, EqAttributeTypeIdWithValueExp* absolute)
    {
        RelStart = relative;
        AbsStart = absolute;
    }

    public void AddEnd(EqAttributeTypeIdWithValueExp* relative, EqAttributeTypeIdWithValueExp* absolute)
    {
        RelEnd = relative;
        AbsEnd = absolute;
    }
}

/// <summary>
/// An attribute-to-attribute entry: with the key values that must hold.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe partial struct FA2FATableEntry
{
    public ConversionTableEntry Base;
    public int SourceAttributeTypeId;
    public int DestinationAttributeTypeId;
    public NativePointerList KeyValues;

    public void AddEqAttributeTypeIdWithValuePair(AssocInfoCommonKeyValue* keyValue)
    {
        KeyValues.Add(keyValue);
    }
}

namespace msclr.interop.details
{
    [StructLayout(LayoutKind.Sequential)] public struct vd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] public struct ve { public nint Value; }
}

namespace std
{
    [StructLayout(LayoutKind.Sequential)] public struct ios_base { public nint Value; }
}

namespace boost
{
    [StructLayout(LayoutKind.Sequential)] public struct ank { public nint Value; }
}

namespace Quadri.Math.Numbers
{
    public enum CompareOperator { EqualTo, LessThan, GreaterThan }
}

namespace Quadri.Alignment
{
    [StructLayout(LayoutKind.Sequential)] public struct VerticalElementData { public nint Value; }
}

namespace nvdb
{
    /// <summary>
    /// The members of a composite spatial attribute.
    /// </summary>
    public enum CompositeType { LENGTH, WIDTH, HEIGHT, X, Y, Z, RADIUS, DIAMETER }
}
