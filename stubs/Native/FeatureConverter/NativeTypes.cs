// Stand-in for the native types of the feature converter's C++ half (std and boost containers,
// the conversion engine's records, nvdb sets): opaque to the managed code, which only passes
// pointers to them; generated from the compile errors. Types the managed code reads or fills
// have their layout in NativeTables.cs.
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aa { public nint Value;
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct __clr_placement_new_t { public nint Value; }
}
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct AcidProxy { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct AcidProxyAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aky { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct akz { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct app { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct AttributeSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct AttributeTypeSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct auk { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct axz { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aya { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct BaseFA2FATableEntry { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct BaseShape2ShapeTableEntry { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct BaseShapeAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct BaseShapeBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot127 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot132 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot52 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot57 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot62 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot66 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot67 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot83 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot86 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot89 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot05 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot16 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot18 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot24 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot31 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot34 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot36 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct BooleanValue { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct BucketAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct BucketProxy { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Combinator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct CompositeSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct CompositeWrapper { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConvertedSpatialsVariable { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConverterProxyA { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConverterProxyAltA { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConverterProxyAltB { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConverterProxyB { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConverterProxyRootA { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConverterProxyRootB { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConvertFeatureExtentLength { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConvertFeatureExtentLengthInMeter { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConvertFeatureLocationalAttribute { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConvertFeatureStationLength { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConvertFeatureTaskProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConvertSpectialSpatial { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct CurveSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct CurveTypeSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct cw { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct dd { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct DesignCurve { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct DesignParabola { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct DesignPointSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Event { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExpAsFeature { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExpressionAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExpressionArray { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExpressionBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExpressionGuard { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExpressionHeader { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExpressionIteratorBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExpressionIteratorCompare { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExpressionNode { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExpressionPool { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExpressionProxy { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExpressionProxyBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExternalEvent { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExternalEventManager { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FA2FATableIndexByDestinationId { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FakeFeature { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Feature2FeastureTableByFeatureTypeId { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureConverterCache { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureFieldCodeConverter { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureIsChildOfExp { public nint Value;
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ParentInfo { public nint Value; }
}
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureListBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureListIterator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureListIteratorCompare { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureMapBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureMapIterator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureMapIteratorCompare { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureNameConverter { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureParentBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeaturePropertyConverter { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureProxyBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureTypeWithOneAttribute { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureVisitor { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct fy { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct HashBucketIteratorCompare { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct HashBucketPtr { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct HashClearGuard { public nint Value;
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
}
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct HashProxy { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct HashProxyAlt { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct HashProxyRoot { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct i { public nint Value;
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct __clr_placement_new_t { public nint Value; }
}
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct IErrorEventHandler { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct j { public nint Value;
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct __clr_placement_new_t { public nint Value; }
}
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct JScriptExpression { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct k { public nint Value;
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct __clr_placement_new_t { public nint Value; }
}
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ListIteratorCompare { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ListNodeAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ListNodeEntry { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ListProxy { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ListValuePtr { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct m { public nint Value;
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct __clr_placement_new_t { public nint Value; }
}
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct MergeFeatureByCommonAttribute { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct MultiCurveSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct MultiPointSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct MultiSurfaceSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock04 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock05 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock13 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock14 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock1604 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock3204 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock34 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock48 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeStdString { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ObjectProxy { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ObjectProxyAlt { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ObjectProxyAltBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ObjectProxyAltBaseAlt { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ObjectProxyBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ObjectProxyBaseAlt { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ObjectProxyRoot { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ObjectProxyRootBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock40_123 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock48_128 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock48_133 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock8_109 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock8_111 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock8_80 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock8_83 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock8_91 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ParrentChildAssocEntry { public nint Value;
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ParrentChildAssocInfo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ParrentChildAssocInfoSameNetElement { public nint Value; }
}
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct PluginEventDispatcher { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct PointSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ProxyHolderA { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ProxyHolderB { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ProxyHolderC { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ProxyHolderD { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ProxyRootBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct RefLinkPartPropertyConverter { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShapeAttributeBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShapeAttributeExpression { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShapeAttributeIteratorCompare { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShapeAttributeRefIterator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShapeAttributeValue { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShapeAttributeValuePtr { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShapeListProxy { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShapeListProxyBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShapeMapAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShapeMapBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShapeMapNode { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShapeNodeAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShapeValueIterator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct SpatialAssociationConverter { public nint Value;
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct SpatialAssociationEntry { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct SurfaceConversionEntry { public nint Value; }
}
internal enum SpatialType { MultiCurve, Curve, MultiSurface, Surface }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct SpatialWrapper { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct SrcToDesFeatureMappingElement { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StreamAlt { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StreamBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringBufferAlt { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringBufferBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringClearGuard { public nint Value;
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
}
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringEntryAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringIteratorCompare { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringMapAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringMapAlt { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringMapBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringMapEntry { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringMapNodeEntry { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringNodeAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringNodeEntry { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringNodeIterator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringNodeList { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringProxyBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringProxyRoot { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringSetIterator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct SurfaceSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct SurfaceTypeSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TreeIteratorPtr { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TreeIteratorPtrCompare { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TreeIteratorRef { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TreeListBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TreeListIterator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TreeMapAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TreeMapBase { public nint Value;
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Copy_tag { public nint Value; }
}
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TreeMapProxyAlt { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TreeMapProxyBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TreeMapProxyRoot { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TreeNodeEntry { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TreeSetAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TreeSetBase { public nint Value;
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Copy_tag { public nint Value; }
}
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TreeSetNodeEntry { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct type_info { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ValueAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ValueArrayAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ValueArrayAllocatorAlt { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Variable { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VectorAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VectorBase { public nint Value;
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Copy_tag { public nint Value; }
}
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VectorBaseAlt { public nint Value;
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Copy_tag { public nint Value; }
}
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VectorIndexBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VectorIterator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VectorIteratorAlt { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VectorNodeAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VectorNodeBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VectorNodeEntry { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VectorNodeEntryAllocator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VectorNodeIterator { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VectorNodeList { public nint Value; }
[StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VectorValuePtr { public nint Value; }
namespace boost
{
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct algorithm { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ang { public nint Value; }
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct detail { public nint Value;
            [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ack { public nint Value; }
            [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct anj { public nint Value; }
        }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct anl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct detail { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct function { public nint Value;
            [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct function_buffer { public nint Value; }
        }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct iterator_range_detail { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct range_tag { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct iterators { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct anh { public nint Value; }
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct anq { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct mpl { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct adc { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct wl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct wm { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct wn { public nint Value; }
}
namespace Cyvovo.Beldalio.Core.IO.FeatureConverter
{
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aio { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Alignment2SimpleAttributesEntry { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct HorAlignmentElementDataEx { public nint Value; }
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VerAlignmentPIDataEx { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct AlignmentRelatedObject { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct AssociateFeatureTable { public nint Value; }
    internal enum AttributeConversionDestinationType {  }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct CommonIdKilometricObject { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct CommonValueForUnconvertedParent { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConversionInfor { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConversionEntity { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct DesTypeToSrcMapping { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ExpNvdbValue { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Expression { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Feature2RefLink { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct BaseSrcAttributeType { public nint Value; }
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ConnectToRefLinkTableEntry { public nint Value; }
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Feature2RefLinkConverter { public nint Value; }
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Feature2RefLinkDestination { public nint Value; }
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Feature2RefLinkTable { public nint Value; }
        internal enum RefLinkPartTypeEnum {  }
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct SrcNameValue { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureIdConverter { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct FeatureVersionDateConverter { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NetElement2FeatureEntry { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NetElementAttribute { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NetElementConverter { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NetworkPointRouteObject { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NvdbEnumCacher { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NvdbExpAdd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NvdbExpDiv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NvdbExpMul { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NvdbExpSub { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct RefLinkPartAttributePropertyConverter { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct RefLinkPartMeasureDatePropertyConverter { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct RefLinkPartMeasurePropertyConverter { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShapeValue { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct SimpleGeometry { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct SimpleObject { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct SourceValueExp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct SpatialShapeAttributeEntryInfo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ValueConverter { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct AssociationValue { public nint Value; }
    }
}
namespace Cyvovo.Core
{
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct LinkExtent { public nint Value; }
}
namespace nvdb
{
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct BoolValue { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct CharValue { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct DateTimeValue { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct DateValue { public nint Value; }
    internal enum DesignCurveSegmentType { CLOTHOID }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct DoubleValue { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct IntegerValue { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NetElementIdConversionSet { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NetElementSet { public nint Value; }
    internal enum RefLinkPartType { Direction, Postal, ExternalReference, Address }
    internal enum ShapeAttributeType {  }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ShortDateValue { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct StringValue { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TaskTypeSet { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct TimeValue { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Value { public nint Data; }
    internal enum ValueType { Integer, Wstring, String, Char, Bool, Double, Time, Date, ShortDate, DateTime }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct WstringValue { public nint Value; }
}
namespace Quadri.Alignment
{
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct HorAlignmentElementData { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct VerAlignmentPIData { public nint Value; }
}
namespace std
{
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Container_base0 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Generic_error_category { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Loop_vals_t { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Node_base { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Node_flags { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Node_type { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Ref_count_base { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _System_error_category { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _System_error_message { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aad { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aam { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aas { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aat { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct abc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct abe { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct abf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct abh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct abl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct abm { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct abn { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct abo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct abr { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct abt { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct agm { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct agn { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct agq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ahe { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ahf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ahg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ahh { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ahn { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aho { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ahp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ahq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ahr { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ahs { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aht { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ahw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ahx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ahy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ahz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aih { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ain { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aiq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct air { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aiu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aiv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aiz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aja { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ajf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ajg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ajj { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ajk { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ajl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ajm { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ajn { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ajo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ajp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ajr { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ajs { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ajt { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aju { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ajw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ajx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct akc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct akf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct akh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aki { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct akj { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct akk { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct akl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct akp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct akq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct akr { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ale { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct alf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct alk { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct all { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aln { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct alp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct alq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct alt { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct alu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct alv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct alz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ama { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct amb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct amc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct amd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct amh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ami { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct amj { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct amq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ams { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct amt { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct amu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct amw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct amz { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ana { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ano { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct anr { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ans { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ant { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct anv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct anw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aoa { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aob { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aoc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aoe { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aog { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aoi { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aol { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aon { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aot { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aow { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aoy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct apc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct apf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct apg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aph { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct api { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct apl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct apm { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct apu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct apy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct apz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aqa { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aqc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aqg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aqm { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aqo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aqq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aqw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aqy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aqz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ara { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct arb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ard { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct arl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct arp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct arq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ars { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct art { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct arv { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ary { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct arz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct asc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct asd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ase { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct asf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct asg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ask { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct asl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct asp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ast { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct asv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct asy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct asz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct atg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct atk { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct atl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct atm { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct atq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct atu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct atw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct atx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct auc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aud { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct auf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct auh { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aul { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aum { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aun { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aup { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct auq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aur { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aus { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct auy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ava { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct avc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct avd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ave { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct avg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct avh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct avi { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct avj { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct avn { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct avo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct avq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct avr { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct avt { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct avu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct avx { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct avy { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct awb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct awf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct awi { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct awj { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct awk { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct awl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct awo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct awp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aws { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct awu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aww { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct awx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct awz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct axa { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct axb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct axc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct axd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct axe { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct axf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct axo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct axu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct axy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ayb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ayc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aym { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ayn { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ayt { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ayv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ayw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ayx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ayy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ayz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct azb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct aze { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct azg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct azh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct azi { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct azj { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct azk { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct azl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bab { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Grp_t { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bae { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bah { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bai { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct baj { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bak { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bam { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bat { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bau { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bav { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct baw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bax { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct baz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bba { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bbb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bbh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bbi { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bbp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bbr { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bbu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bbv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bbz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bca { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bcb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bcc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bcd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bck { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bcl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bcs { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bcv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bcw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bcy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bdb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bdd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bdl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bdn { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bdo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bdp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bdz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bea { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bec { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bef { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct beo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bep { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bes { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bet { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot01 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot105 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot107 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot109 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot110 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot111 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot112 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot113 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot117 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot119 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot121 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot122 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot123 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot124 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot126 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot128 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot129 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot131 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot133 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot134 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot46 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot47 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot49 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot50 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot51 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot54 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot55 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot56 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot59 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot60 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot61 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot63 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot64 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot65 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot68 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot72 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot73 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot75 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot76 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot77 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot78 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot79 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot80 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot81 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot82 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot84 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot85 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot90 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot91 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot92 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot93 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot94 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block16Slot95 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot02 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot03 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot06 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot22 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot23 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot25 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot26 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot27 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot30 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot38 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot39 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct Block8Slot45 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bnm { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bnn { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bno { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bnp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bns { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bnu { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bob { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct boc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bod { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct boe { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bof { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bog { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct boh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct boi { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct boj { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bok { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bom { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct boo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bop { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct boq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bor { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bos { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bot { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bou { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bov { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bow { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bpd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bpe { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bph { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bpk { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bpn { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bpr { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bps { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bpx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bpy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bqb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bqc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bqk { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bqm { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bqq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bqt { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bqw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bqx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bqy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bqz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct brc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct brd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bre { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct brf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct brg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct brn { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bro { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct brp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct brq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct brs { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct brt { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bru { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct brw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bsa { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bsd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bsg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bsh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bso { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bsr { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bsw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bsy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct btd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bte { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bti { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bto { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct btq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct btt { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct btv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct btw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct btx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct btz { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bua { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct buc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bud { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct buj { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct buk { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bup { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct buv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bux { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bvb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bvc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bvh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bvj { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bvk { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bvo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bvp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bvw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bvy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bwf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bwg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct bwh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct cb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct cp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct cr { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct cu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct cx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct di { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct dq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct error_category { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct fo { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct gb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct gk { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct gl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct gu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct hd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct hh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct hv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct hx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct hy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ib { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ic { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ie { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ix { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct jf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct jg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct js { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct jt { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct lc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct lf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ln { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct lo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct lr { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ly { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct me { public nint Value; }
    internal enum memory_order { memory_order_relaxed, memory_order_consume, memory_order_acquire, memory_order_release, memory_order_acq_rel, memory_order_seq_cst }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct mf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct mm { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct mo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct mr { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ms { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct mt { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct mu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct mv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock01 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock02 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock03 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock06 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock07 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock10 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock11 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock1201 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock15 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock16 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock1618 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock17 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock21 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock22 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock24 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock2401 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock25 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock26 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock27 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock28 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock30 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock31 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock32 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock33 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock36 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock38 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock39 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock40 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock41 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock42 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock43 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock45 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock47 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock49 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeBlock806 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct NativeStdString { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct nm { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct nn { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct nx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct oe { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct of { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct og { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct oh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct oi { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ok { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock32_117 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock32_118 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock40_122 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock40_125 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock48_120 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock48_126 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock48_127 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock48_130 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock48_131 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock48_132 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock8_100 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock8_114 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock8_115 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct OpaqueBlock88_121 { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct oq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct qw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct rc { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Bxty { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct rd { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Bxty { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct rr { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ru { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ry { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct sa { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct sf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct sg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct sh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct si { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct sm { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct sn { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct st { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct su { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct sv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct sw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct sx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct sy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ta { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct tb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct td { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct te { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct tf { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct tg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct tt { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ua { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ub { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct uc { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ug { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct uh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ui { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct uk { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ul { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct um { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct un { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct uw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct va { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct vg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct vh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct vi { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct vk { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct vm { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct vn { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct vo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct wp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct wq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ww { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct xg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct xj { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct xm { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct xp { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct xq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct xx { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct xy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct yb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct yc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct yd { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Copy_tag { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ye { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Copy_tag { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct yf { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Copy_tag { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct yk { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct yl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct yn { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct yq { public nint Value;
        [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct _Clear_guard { public nint Value; }
    }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct yw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct yy { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct za { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zb { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zc { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zd { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct ze { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zg { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zh { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zj { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zl { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zn { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zo { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zq { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zr { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zs { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zt { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zu { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zv { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zw { public nint Value; }
    [StructLayout(LayoutKind.Sequential)] internal unsafe partial struct zy { public nint Value; }
}
