/*
 * Provides small unsafe helpers over raw container memory. Each iterator is eight bytes holding a
 * node pointer, so value accessors add a fixed byte offset to that pointer and the equality checks
 * compare the two pointers. Find and End helpers wrap either a looked-up node or the head node
 * pointer kept in a container's first eight bytes, and PushBack helpers insert at that same head
 * position. Allocation helpers check a count against an overflow bound, multiply by an element
 * size, and choose AllocateLarge, @new or null by the byte total. Assign helpers clear and then
 * copy unless both sides are the same object, and paired initializers set square-root-of-two
 * fields and then their reciprocals.
 */
using System;
using std;
using Cyvovo.Beldalio.Core.IO.FeatureConverter;

internal partial class Module1
{
	/// <summary>
	/// Reads the node pointer held in the iterator's first eight bytes and returns the address 32
	/// bytes past it, where this node type keeps its value. No null check is made, so the iterator
	/// must point at a real node.
	/// </summary>
	internal unsafe static NativeBlock2401* TreeIteratorValue(TreeIteratorPtr* a)
	{
		return (NativeBlock2401*)(*(byte**)a + 32);
	}

	/// <summary>
	/// Uses the same 32-byte value offset as SetIteratorValue, but is reached through the other
	/// iterator type used by the set Find and End overloads.
	/// </summary>
	internal unsafe static NativeBlock1604* SetConstIteratorValue(OpaqueBlock8_91* a)
	{
		return (NativeBlock1604*)(*(byte**)a + 32);
	}

	/// <summary>
	/// Two iterators are unequal exactly when the eight-byte node pointers they hold differ. The
	/// owning container is not compared, so iterators from two different sets still compare unequal
	/// even when both are at their end.
	/// </summary>
	internal unsafe static bool SetIteratorNotEquals(TreeIteratorRef* a, TreeIteratorRef* _Right)
	{
		return *(long*)a != *(long*)_Right;
	}

	internal unsafe static bool SetIteratorEquals(TreeIteratorRef* a, TreeIteratorRef* _Right)
	{
		return *(long*)a == *(long*)_Right;
	}

	internal unsafe static NativeBlock1604* SetIteratorValue(TreeIteratorRef* a)
	{
		return (NativeBlock1604*)(*(byte**)a + 32);
	}

	/// <summary>
	/// Looks up the node for *_Keyval, wraps it in b and returns b so the call can be chained. The
	/// result is filled into caller-owned storage, and nothing is allocated.
	/// </summary>
	internal unsafe static TreeIteratorPtr* TreeMapFind(TreeMapBase* a, TreeIteratorPtr* b, int* _Keyval)
	{
		TreeNodeEntry* m = TreeMapFindNode(a, _Keyval);
		MakeTreeMapIterator(b, m, (Block16Slot76*)a);
		return b;
	}

	/// <summary>
	/// Builds the end position from the head node pointer stored in the map's first eight bytes.
	/// Find results can be compared against this iterator with the pointer equality helpers.
	/// </summary>
	internal unsafe static TreeIteratorPtr* TreeMapEnd(TreeMapBase* a, TreeIteratorPtr* b)
	{
		MakeTreeMapIterator(b, *(TreeNodeEntry**)a, (Block16Slot76*)a);
		return b;
	}

	/// <summary>
	/// This is the overload for the other iterator type. C# picks between the two overloads by the
	/// pointer type passed as b.
	/// </summary>
	internal unsafe static OpaqueBlock8_100* TreeMapEnd(TreeMapBase* a, OpaqueBlock8_100* b)
	{
		MakeTreeMapConstIterator(b, *(TreeNodeEntry**)a, (Block16Slot76*)a);
		return b;
	}

	/// <summary>
	/// Set counterpart of TreeMapFind. The node search is shared with the other overload below, and
	/// the two differ only in the iterator wrapper they fill.
	/// </summary>
	internal unsafe static TreeIteratorRef* TreeSetFind(TreeSetBase* a, TreeIteratorRef* b, int* _Keyval)
	{
		TreeSetNodeEntry* m = TreeSetFindNode(a, _Keyval);
		MakeTreeSetIterator(b, m, (Block16Slot65*)a);
		return b;
	}

	internal unsafe static OpaqueBlock8_91* TreeSetFind(TreeSetBase* a, OpaqueBlock8_91* b, int* _Keyval)
	{
		TreeSetNodeEntry* m = TreeSetFindNode(a, _Keyval);
		MakeTreeSetConstIterator(b, m, (Block16Slot65*)a);
		return b;
	}

	/// <summary>
	/// The end of a set is the head node pointer held at offset 0 of the set, just as for the map.
	/// </summary>
	internal unsafe static TreeIteratorRef* TreeSetEnd(TreeSetBase* a, TreeIteratorRef* b)
	{
		MakeTreeSetIterator(b, *(TreeSetNodeEntry**)a, (Block16Slot65*)a);
		return b;
	}

	internal unsafe static OpaqueBlock8_91* TreeSetEnd(TreeSetBase* a, OpaqueBlock8_91* b)
	{
		MakeTreeSetConstIterator(b, *(TreeSetNodeEntry**)a, (Block16Slot65*)a);
		return b;
	}

	internal unsafe static bool TreeListIteratorNotEquals(TreeIteratorPtrCompare* a, TreeIteratorPtrCompare* _Right)
	{
		return *(long*)a != *(long*)_Right;
	}

	/// <summary>
	/// Inserts before the head node read from the list's first eight bytes. TreeListEnd binds to
	/// that same node, so each pushed entry lands at the end position, after all earlier entries.
	/// </summary>
	internal unsafe static void TreeListPushBack(TreeListBase* a, ConversionTableEntry** _Val)
	{
		TreeListInsert(a, *(BucketAllocator**)a, _Val);
	}

	/// <summary>
	/// Unlike the Init helpers below, BindIterator is handed the list itself as well as its head
	/// node.
	/// </summary>
	internal unsafe static TreeListIterator* TreeListEnd(TreeListBase* a, TreeListIterator* b)
	{
		BindIterator((std.bec*)b, (std.beo*)*(BucketAllocator**)a, (std.bep*)a);
		return b;
	}

	/// <summary>
	/// Only the node pointer is written; _Plist is accepted but not stored. This keeps the iterator
	/// exactly eight bytes, which the pointer comparisons in this class rely on.
	/// </summary>
	internal unsafe static Block8Slot24* InitTreeMapIterator(Block8Slot24* a, TreeNodeEntry* _Pnode, Block16Slot76* _Plist)
	{
		*(TreeNodeEntry**)a = _Pnode;
		return a;
	}

	internal unsafe static Block8Slot16* InitTreeSetIterator(Block8Slot16* a, TreeSetNodeEntry* _Pnode, Block16Slot65* _Plist)
	{
		*(TreeSetNodeEntry**)a = _Pnode;
		return a;
	}

	/// <summary>
	/// Nothing is allocated here: the map's own address is returned under the allocator type, so
	/// the allocator view and the map share one address.
	/// </summary>
	internal unsafe static TreeMapAllocator* TreeMapGetAllocator(TreeMapBase* a)
	{
		return (TreeMapAllocator*)a;
	}

	/// <summary>
	/// This guard is needed because TreeMapClear runs before TreeMapCopy. If a and _Right were the
	/// same map, clearing would empty the source before it is read, and both sides would end up
	/// empty.
	/// </summary>
	internal unsafe static TreeMapBase* TreeMapAssign(TreeMapBase* a, TreeMapBase* _Right)
	{
		if ((nint)a != (nint)_Right)
		{
			TreeMapClear(a);
			TreeMapCopy(a, _Right, (TreeMapBase._Copy_tag)default);
		}

		return a;
	}

	internal unsafe static TreeSetAllocator* TreeSetGetAllocator(TreeSetBase* a)
	{
		return (TreeSetAllocator*)a;
	}

	/// <summary>
	/// Works the same way as TreeMapAssign: it clears then copies, and the same-object check keeps
	/// self-assignment from emptying the set.
	/// </summary>
	internal unsafe static TreeSetBase* TreeSetAssign(TreeSetBase* a, TreeSetBase* _Right)
	{
		if ((nint)a != (nint)_Right)
		{
			TreeSetClear(a);
			TreeSetCopy(a, _Right, (TreeSetBase._Copy_tag)default);
		}

		return a;
	}

	/// <summary>
	/// List nodes keep their value 16 bytes past the node pointer, not the 32 used by the tree
	/// nodes above.
	/// </summary>
	internal unsafe static ConversionTableEntry** TreeListIteratorValue(TreeIteratorPtrCompare* a)
	{
		return (ConversionTableEntry**)(*(byte**)a + 16);
	}

	internal unsafe static void ReleaseProxyRoot(ProxyRootBase* a)
	{
		ReleaseTreeMapProxy((TreeMapProxyBase*)a);
	}

	internal unsafe static void ReleaseTreeMapProxyAlt(TreeMapProxyAlt* a)
	{
		ReleaseTreeMapProxyRoot((TreeMapProxyRoot*)a);
	}

	/// <summary>
	/// 329406144173384850 is the largest count whose product with the 56-byte node size still fits
	/// in a ulong. Larger counts reach ThrowLengthError instead of letting the multiplication below
	/// wrap to a small size.
	/// </summary>
	internal unsafe static TreeNodeEntry* AllocateTreeMapNodes(TreeMapAllocator* _, ulong _Count)
	{
		if (_Count > 329406144173384850u)
		{
			ThrowLengthError();
		}

		// The byte total picks the path. Zero returns null without any call, totals under 4096 go
		// to @new, and 4096 or more go to AllocateLarge. For example, 10 nodes are 560 bytes
		// through @new, while 80 nodes are 4480 bytes through AllocateLarge.
		ulong num = _Count * 56u;
		return (TreeNodeEntry*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	/// <summary>
	/// Same scheme with 48-byte nodes. The bound 384307168202282325 is the largest count for which
	/// _Count times 48 fits in a ulong.
	/// </summary>
	internal unsafe static TreeSetNodeEntry* AllocateTreeSetNodes(TreeSetAllocator* _, ulong _Count)
	{
		if (_Count > 384307168202282325u)
		{
			ThrowLengthError();
		}

		ulong count = _Count * 48u;
		return (TreeSetNodeEntry*)((count >= 4096) ? ((void*)AllocateLarge(count)) : ((count != 0) ? ((void*)@new(count)) : null));
	}

	internal unsafe static void TreeListDestroy(TreeListBase* a)
	{
		TreeListTidy(a);
	}

	/// <summary>
	/// FreeTreeListNodes is handed the head pointer read from offset 0, so the nodes are released
	/// first. The 24-byte head block itself is deleted last, since freeing it earlier would leave
	/// FreeTreeListNodes working from a released block.
	/// </summary>
	internal unsafe static void TreeListTidy(TreeListBase* a)
	{
		FreeTreeListNodes((BucketProxy*)a, *(BucketAllocator**)a);
		delete(*(void**)a, 24ul);
	}

	/// <summary>
	/// Elements are 24 bytes, the same size TreeListTidy passes when deleting the head block. A
	/// count of 171 gives 4104 bytes, which takes the AllocateLarge path.
	/// </summary>
	internal unsafe static BucketAllocator* AllocateTreeListNodes(BucketProxy* _, ulong _Count)
	{
		if (_Count > 768614336404564650u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 24u;
		return (BucketAllocator*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal static void InitSqrt2Copy1()
	{
		// This must run before InitInvSqrt2Copy1. If the field still held its default 0.0, the
		// reciprocal would come out as positive infinity rather than about 0.7071.
		Sqrt2Copy1 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Copy1()
	{
		// Computes about 0.70710678 from the stored square root, so its value depends on the call
		// order above.
		InvSqrt2Copy1 = 1.0 / Sqrt2Copy1;
	}

	/// <summary>
	/// The stream's own address is passed as both the node list view and the allocator view handed
	/// to FreeVectorNodeChain.
	/// </summary>
	internal unsafe static void DestroyStreamBase(StreamBase* a)
	{
		FreeVectorNodeChain((Block16Slot89*)a, (VectorNodeBase*)a);
	}

	internal unsafe static void DestroyStreamAlt(StreamAlt* a)
	{
		FreeListNodeChain((Block16Slot57*)a, (VectorNodeAllocator*)a);
	}

	internal unsafe static ConversionTableEntry* FindEntryByDestination(FA2FATableIndexByDestinationId* self, ConversionEntity* conversionEntiy)
	{
		return null;
	}

	internal unsafe static void DestroyListProxy(ListProxy* a)
	{
		FreeProxyNodeChain((Block16Slot66*)a, (ListNodeAllocator*)a);
	}

	/// <summary>
	/// List nodes reached through this iterator type keep their value 32 bytes past the node
	/// pointer.
	/// </summary>
	internal unsafe static ListValuePtr* ListIteratorValue(OpaqueBlock8_83* a)
	{
		return (ListValuePtr*)(*(byte**)a + 32);
	}

	internal unsafe static bool ListIteratorNotEquals(ListIteratorCompare* a, ListIteratorCompare* _Right)
	{
		return *(long*)a != *(long*)_Right;
	}

	internal unsafe static void ReleaseProxyHolderA(ProxyHolderA* a)
	{
		FreeProxyHolderA(a);
	}

	internal unsafe static void ReleaseProxyHolderB(ProxyHolderB* a)
	{
		FreeProxyHolderB(a);
	}

	internal unsafe static void DestroyNativeBlock48(NativeBlock48* a)
	{
		TidyNativeBlock48(a);
	}

	/// <summary>
	/// Stores only the node pointer; A_1 is accepted and not kept, so the iterator stays eight
	/// bytes.
	/// </summary>
	internal unsafe static OpaqueBlock8_83* InitListIterator(OpaqueBlock8_83* a, OpaqueBlock48_128* A_0, Block16Slot57* A_1)
	{
		*(OpaqueBlock48_128**)a = A_0;
		return a;
	}

	internal unsafe static void DestroyProxyHolderC(ProxyHolderC* _)
	{
	}

	/// <summary>
	/// The first eight bytes are read as a handle. Zero means nothing is held and kca is skipped,
	/// while any nonzero value is passed to kca as is.
	/// </summary>
	internal unsafe static void DestroyProxyHolderD(ProxyHolderD* a)
	{
		ulong num = (ulong)(*(long*)a);
		if (num != 0)
		{
			kca(num);
		}
	}

	internal unsafe static VectorNodeAllocator* VectorGetAllocator(VectorBase* a)
	{
		return (VectorNodeAllocator*)a;
	}

	/// <summary>
	/// Uses the same clear-then-copy order as the other Assign helpers. The address check keeps a
	/// self-assignment from clearing the source before it is copied.
	/// </summary>
	internal unsafe static VectorBase* VectorAssign(VectorBase* a, VectorBase* _Right)
	{
		if ((nint)a != (nint)_Right)
		{
			VectorClear(a);
			VectorCopy(a, _Right, (VectorBase._Copy_tag)default);
		}

		return a;
	}

	internal unsafe static VectorNodeBase* VectorAltGetAllocator(VectorBaseAlt* a)
	{
		return (VectorNodeBase*)a;
	}

	internal unsafe static VectorBaseAlt* VectorAltAssign(VectorBaseAlt* a, VectorBaseAlt* _Right)
	{
		if ((nint)a != (nint)_Right)
		{
			VectorAltClear(a);
			VectorAltCopy(a, _Right, (VectorBaseAlt._Copy_tag)default);
		}

		return a;
	}

	internal unsafe static AcidProxyAllocator* NativeBlock48GetAllocator(NativeBlock48* a)
	{
		return (AcidProxyAllocator*)a;
	}

	internal unsafe static void DestroyRange(NativeBlock48* a, ulong* _First, ulong* _Last)
	{
	}

	/// <summary>
	/// Uses eight-byte words; 2305843009213693951 is the largest count for which _Count times 8
	/// fits in a ulong. For example, 512 words are 4096 bytes and go to AllocateLarge, because the
	/// comparison is inclusive.
	/// </summary>
	internal unsafe static ulong* AllocateWords(AcidProxyAllocator* a, ulong _Count)
	{
		if (_Count > 2305843009213693951u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 8u;
		return (ulong*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	/// <summary>
	/// A stored value of zero means the guard holds nothing, so FreeHashBuckets is not called. Any
	/// nonzero value is passed through unchanged.
	/// </summary>
	internal unsafe static void DisposeHashClearGuard(HashClearGuard._Clear_guard* a)
	{
		ulong size = (ulong)(*(long*)a);
		if (size != 0)
		{
			FreeHashBuckets(size);
		}
	}

	internal unsafe static VectorIterator* InitVectorIterator(VectorIterator* a, VectorNodeEntry* _Pnode, VectorNodeList* _Plist)
	{
		*(VectorNodeEntry**)a = _Pnode;
		return a;
	}

	/// <summary>
	/// Values sit 16 bytes past the node pointer for this node type.
	/// </summary>
	internal unsafe static VectorValuePtr* VectorIndexValue(VectorIndexBase* a)
	{
		return (VectorValuePtr*)(*(byte**)a + 16);
	}

	internal unsafe static bool VectorIteratorNotEquals(VectorIterator* a, VectorIterator* _Right)
	{
		return *(long*)a != *(long*)_Right;
	}

	internal unsafe static VectorIndexBase* AllocateVectorIndex(VectorAllocator* _, ulong _Count)
	{
		if (_Count > 2305843009213693951u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 8u;
		return (VectorIndexBase*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal unsafe static VectorIndexBase* InitVectorIndex(VectorIndexBase* a, VectorNodeEntry* A_0, VectorNodeList* A_1)
	{
		*(VectorNodeEntry**)a = A_0;
		return a;
	}

	internal unsafe static void DestroyBlock16Slot132(Block16Slot132* _)
	{
	}

	internal unsafe static void DestroyAcidProxy(AcidProxy* a)
	{
	}

	internal unsafe static void ReleaseHashProxy(HashProxy* a)
	{
		ReleaseHashProxyRoot((HashProxyRoot*)a);
	}

	internal unsafe static ListNodeEntry* AllocateListNodes(ListNodeAllocator* _, ulong _Count)
	{
		if (_Count > 384307168202282325u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 48u;
		return (ListNodeEntry*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal unsafe static void ReleaseHashProxyAlt(HashProxyAlt* a)
	{
		ReleaseHashProxyRoot((HashProxyRoot*)a);
	}

	/// <summary>
	/// Entries are 64 bytes, so exactly 64 entries make 4096 bytes, which already takes the
	/// AllocateLarge path.
	/// </summary>
	internal unsafe static VectorNodeEntry* AllocateVectorNodeEntries(VectorNodeEntryAllocator* _, ulong _Count)
	{
		if (_Count > 288230376151711743u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 64u;
		return (VectorNodeEntry*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal unsafe static OpaqueBlock48_128* AllocateVectorNodes(VectorNodeAllocator* _, ulong _Count)
	{
		if (_Count > 384307168202282325u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 48u;
		return (OpaqueBlock48_128*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	/// <summary>
	/// Elements are 72 bytes; 256204778801521550 is the largest count whose byte total fits in a
	/// ulong.
	/// </summary>
	internal unsafe static VectorNodeIterator* AllocateVectorNodeIterators(VectorNodeBase* _, ulong _Count)
	{
		if (_Count > 256204778801521550u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 72u;
		return (VectorNodeIterator*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal unsafe static VectorIteratorAlt* InitVectorIteratorAlt(VectorIteratorAlt* a, VectorNodeEntry* A_0, VectorNodeList* A_1)
	{
		*(VectorNodeEntry**)a = A_0;
		return a;
	}

	internal static void InitSqrt2Copy2()
	{
		Sqrt2Copy2 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Copy2()
	{
		InvSqrt2Copy2 = 1.0 / Sqrt2Copy2;
	}

	internal static void InitSqrt2Copy3()
	{
		Sqrt2Copy3 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Copy3()
	{
		InvSqrt2Copy3 = 1.0 / Sqrt2Copy3;
	}

	internal unsafe static void DestroyStringBuffer(StringBufferBase* a)
	{
		TidyStringBuffer(a);
	}

	internal unsafe static void DestroyStringBufferAlt(StringBufferAlt* a)
	{
		TidyStringBufferAlt(a);
	}

	internal unsafe static VectorValuePtr* VectorIteratorAltValue(VectorIteratorAlt* a)
	{
		return (VectorValuePtr*)(*(byte**)a + 16);
	}

	internal unsafe static bool StringIteratorNotEquals(StringIteratorCompare* a, StringIteratorCompare* _Right)
	{
		return *(long*)a != *(long*)_Right;
	}

	internal unsafe static HashBucketPtr* HashBucketIteratorValue(OpaqueBlock8_111* a)
	{
		return (HashBucketPtr*)(*(byte**)a + 32);
	}

	internal unsafe static bool HashBucketIteratorNotEquals(HashBucketIteratorCompare* a, HashBucketIteratorCompare* _Right)
	{
		return *(long*)a != *(long*)_Right;
	}

	/// <summary>
	/// The end iterator is built with InitListIterator from the pointer at offset 0. Because it
	/// uses the OpaqueBlock8_83 type, ListIteratorValue reads its value 32 bytes past that node.
	/// </summary>
	internal unsafe static OpaqueBlock8_83* VectorEnd(VectorBase* a, OpaqueBlock8_83* b)
	{
		InitListIterator(b, *(OpaqueBlock48_128**)a, (Block16Slot57*)a);
		return b;
	}

	/// <summary>
	/// Built through MakeHashBucketIterator, so the result has the OpaqueBlock8_111 type that
	/// HashBucketIteratorValue reads at offset 32.
	/// </summary>
	internal unsafe static OpaqueBlock8_111* VectorAltEnd(VectorBaseAlt* a, OpaqueBlock8_111* b)
	{
		MakeHashBucketIterator(b, *(VectorNodeIterator**)a, (Block16Slot89*)a);
		return b;
	}

	internal unsafe static Block8Slot36* InitVectorNodeIterator(Block8Slot36* a, VectorNodeIterator* _Pnode, Block16Slot89* _Plist)
	{
		*(VectorNodeIterator**)a = _Pnode;
		return a;
	}

	/// <summary>
	/// The pointer typed as StringNodeAllocator is what gets stored as the node, and _Plist is not
	/// kept.
	/// </summary>
	internal unsafe static StringNodeIterator* InitStringNodeIterator(StringNodeIterator* a, StringNodeAllocator* _Pnode, StringNodeList* _Plist)
	{
		*(StringNodeAllocator**)a = _Pnode;
		return a;
	}

	internal unsafe static StringNodeEntry* AllocateStringEntries(StringAllocator* _, ulong _Count)
	{
		if (_Count > 2305843009213693951u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 8u;
		return (StringNodeEntry*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal unsafe static StringNodeAllocator* AllocateStringNodes(StringEntryAllocator* _, ulong _Count)
	{
		if (_Count > 384307168202282325u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 48u;
		return (StringNodeAllocator*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal unsafe static void DestroyBlock16Slot127(Block16Slot127* _)
	{
	}

	/// <summary>
	/// Same rule as DisposeHashClearGuard: zero means nothing to release, and otherwise the stored
	/// value goes to FreeStringBuckets.
	/// </summary>
	internal unsafe static void DisposeStringClearGuard(StringClearGuard._Clear_guard* a)
	{
		ulong size = (ulong)(*(long*)a);
		if (size != 0)
		{
			FreeStringBuckets(size);
		}
	}

	internal unsafe static void ReleaseStringProxy(StringProxyBase* a)
	{
		ReleaseStringProxyRoot((StringProxyRoot*)a);
	}

	internal static void InitSqrt2Copy4()
	{
		Sqrt2Copy4 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Copy4()
	{
		InvSqrt2Copy4 = 1.0 / Sqrt2Copy4;
	}

	/// <summary>
	/// The key is the element's first four bytes read as an int, with no other field consulted.
	/// </summary>
	internal unsafe static int GetMappingElementKey(SrcToDesFeatureMappingElement* _this)
	{
		return *(int*)_this;
	}

	internal unsafe static void DestroyStringMap(StringMapBase* a)
	{
		FreeStringMapNodes((Block16Slot62*)a, (StringMapEntry*)a);
	}

	internal unsafe static void DestroyStringMapAlt(StringMapAlt* a)
	{
		FreeStringMapAltNodes((Block16Slot67*)a, (StringMapAllocator*)a);
	}

	/// <summary>
	/// The array start pointer is read from offset 0, and _Pos is scaled by the pointer size. For
	/// example, _Pos 3 yields the slot 24 bytes past the start. No bounds check is made, so _Pos
	/// must be below the element count.
	/// </summary>
	internal unsafe static SrcToDesFeatureMappingElement** MappingElementAt(NativeBlock13* a, ulong _Pos)
	{
		return *(SrcToDesFeatureMappingElement***)a + _Pos;
	}

	internal unsafe static void DestroyValueVector(NativeBlock14* a)
	{
		TidyValueVector(a);
	}

	internal unsafe static void DestroySameNetAssocVector(NativeBlock05* a)
	{
		TidySameNetAssocVector(a);
	}

	internal unsafe static void DestroyAssocVector(NativeBlock04* a)
	{
		TidyAssocVector(a);
	}

	internal unsafe static void DestroyStringSetVector(NativeBlock34* a)
	{
		TidyStringSetVector(a);
	}

	internal unsafe static Block8Slot18* InitStringMapIterator(Block8Slot18* a, StringMapNodeEntry* _Pnode, Block16Slot67* _Plist)
	{
		*(StringMapNodeEntry**)a = _Pnode;
		return a;
	}

	internal unsafe static void DestroySameNetAssocRange(NativeBlock05* a, ParrentChildAssocEntry.ParrentChildAssocInfoSameNetElement** _First, ParrentChildAssocEntry.ParrentChildAssocInfoSameNetElement** _Last)
	{
	}

	internal unsafe static void DestroyAssocRange(NativeBlock04* a, ParrentChildAssocEntry.ParrentChildAssocInfo** _First, ParrentChildAssocEntry.ParrentChildAssocInfo** _Last)
	{
	}

	internal unsafe static void DestroyStringSetRange(NativeBlock34* a, StringSetIterator* _First, StringSetIterator* _Last)
	{
	}

	internal unsafe static ValueAllocator* ValueVectorGetAllocator(NativeBlock14* a)
	{
		return (ValueAllocator*)a;
	}

	internal unsafe static void ReleaseConverterProxyA(ConverterProxyA* a)
	{
		ReleaseConverterProxyRootA((ConverterProxyRootA*)a);
	}

	internal unsafe static void ReleaseConverterProxyB(ConverterProxyB* a)
	{
		ReleaseConverterProxyRootB((ConverterProxyRootB*)a);
	}

	/// <summary>
	/// Uses 48-byte nodes, with the same bound and the same size-based choice of allocator as the
	/// other 48-byte helpers.
	/// </summary>
	internal unsafe static StringMapNodeEntry* AllocateStringMapNodes(StringMapAllocator* _, ulong _Count)
	{
		if (_Count > 384307168202282325u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 48u;
		return (StringMapNodeEntry*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal unsafe static ParrentChildAssocEntry.ParrentChildAssocInfoSameNetElement** AllocateSameNetAssocPointers(ValueArrayAllocator* _, ulong _Count)
	{
		if (_Count > 2305843009213693951u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 8u;
		return (ParrentChildAssocEntry.ParrentChildAssocInfoSameNetElement**)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal unsafe static ParrentChildAssocEntry.ParrentChildAssocInfo** AllocateAssocPointers(ValueArrayAllocatorAlt* _, ulong _Count)
	{
		if (_Count > 2305843009213693951u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 8u;
		return (ParrentChildAssocEntry.ParrentChildAssocInfo**)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal unsafe static OpaqueBlock48_133* AllocateStringMapEntries(StringMapEntry* _, ulong _Count)
	{
		if (_Count > 384307168202282325u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 48u;
		return (OpaqueBlock48_133*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal unsafe static void ReleaseConverterProxyAltA(ConverterProxyAltA* a)
	{
		ReleaseConverterProxyRootA((ConverterProxyRootA*)a);
	}

	internal unsafe static void ReleaseConverterProxyAltB(ConverterProxyAltB* a)
	{
		ReleaseConverterProxyRootB((ConverterProxyRootB*)a);
	}

	/// <summary>
	/// Converters are 32 bytes; 576460752303423487 is the largest count whose byte total fits in a
	/// ulong. For example, 128 converters make 4096 bytes and use AllocateLarge.
	/// </summary>
	internal unsafe static ValueConverter* AllocateValueConverters(ValueAllocator* _, ulong _Count)
	{
		if (_Count > 576460752303423487u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 32u;
		return (ValueConverter*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal static void InitSqrt2Copy5()
	{
		Sqrt2Copy5 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Copy5()
	{
		InvSqrt2Copy5 = 1.0 / Sqrt2Copy5;
	}

	internal unsafe static void DestroyBaseShapeVector(BaseShapeBase* a)
	{
		TidyBaseShapeVector(a);
	}

	internal unsafe static void DestroyBaseShapeRange(BaseShapeBase* a, BaseShape2ShapeTableEntry** _First, BaseShape2ShapeTableEntry** _Last)
	{
	}

	internal unsafe static BaseShape2ShapeTableEntry** AllocateBaseShapePointers(BaseShapeAllocator* _, ulong _Count)
	{
		if (_Count > 2305843009213693951u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 8u;
		return (BaseShape2ShapeTableEntry**)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal static void InitSqrt2Copy6()
	{
		Sqrt2Copy6 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Copy6()
	{
		InvSqrt2Copy6 = 1.0 / Sqrt2Copy6;
	}

	/// <summary>
	/// This node type keeps its value 28 bytes past the node pointer, not at the 32 used by the
	/// other tree iterators in this class.
	/// </summary>
	internal unsafe static ShapeAttributeValuePtr* ShapeAttributeIteratorValue(OpaqueBlock8_80* a)
	{
		return (ShapeAttributeValuePtr*)(*(byte**)a + 28);
	}

	internal unsafe static bool ShapeAttributeIteratorEquals(ShapeAttributeIteratorCompare* a, ShapeAttributeIteratorCompare* _Right)
	{
		return *(long*)a == *(long*)_Right;
	}

	/// <summary>
	/// The lookup key is an attribute type rather than an int, but the result is wrapped like the
	/// other Find helpers, with the attribute map passed as the list view.
	/// </summary>
	internal unsafe static OpaqueBlock8_80* ShapeAttributeFind(ShapeAttributeBase* a, OpaqueBlock8_80* b, nvdb.ShapeAttributeType* _Keyval)
	{
		OpaqueBlock40_123* m = ShapeAttributeFindNode(a, _Keyval);
		MakeShapeAttributeIterator(b, m, (Block16Slot52*)a);
		return b;
	}

	internal unsafe static OpaqueBlock8_80* ShapeAttributeEnd(ShapeAttributeBase* a, OpaqueBlock8_80* b)
	{
		MakeShapeAttributeIterator(b, *(OpaqueBlock40_123**)a, (Block16Slot52*)a);
		return b;
	}

	internal unsafe static void DestroyShapeAttributeMap(ShapeAttributeBase* a)
	{
		FreeShapeAttributeNodes((Block16Slot52*)a, (ShapeNodeAllocator*)a);
	}

	internal unsafe static NativeBlock3204* ShapeMapConstIteratorValue(OpaqueBlock8_109* a)
	{
		return (NativeBlock3204*)(*(byte**)a + 32);
	}

	internal unsafe static bool ShapeMapIteratorNotEquals(ShapeAttributeRefIterator* a, ShapeAttributeRefIterator* _Right)
	{
		return *(long*)a != *(long*)_Right;
	}

	internal unsafe static NativeBlock3204* ShapeMapIteratorValue(ShapeAttributeRefIterator* a)
	{
		return (NativeBlock3204*)(*(byte**)a + 32);
	}

	internal unsafe static ShapeAttributeRefIterator* ShapeMapFind(ShapeMapBase* a, ShapeAttributeRefIterator* b, int* _Keyval)
	{
		ShapeMapNode* m = ShapeMapFindNode(a, _Keyval);
		MakeShapeMapIterator(b, m, (Block16Slot86*)a);
		return b;
	}

	internal unsafe static ShapeAttributeRefIterator* ShapeMapEnd(ShapeMapBase* a, ShapeAttributeRefIterator* b)
	{
		MakeShapeMapIterator(b, *(ShapeMapNode**)a, (Block16Slot86*)a);
		return b;
	}

	internal unsafe static OpaqueBlock8_109* ShapeMapEnd(ShapeMapBase* a, OpaqueBlock8_109* b)
	{
		MakeShapeMapConstIterator(b, *(ShapeMapNode**)a, (Block16Slot86*)a);
		return b;
	}

	internal unsafe static void DestroyShapeMap(ShapeMapBase* a)
	{
		FreeShapeMapNodes((Block16Slot86*)a, (ShapeMapAllocator*)a);
	}

	/// <summary>
	/// Pointer arithmetic on the array start stored at offset 0, with no bounds check, as in
	/// MappingElementAt.
	/// </summary>
	internal unsafe static ShapeValue** ShapeValueAt(NativeBlock07* self, ulong _Pos)
	{
		return *(ShapeValue***)self + _Pos;
	}

	/// <summary>
	/// Computes the same address as ShapeValueAt, and the slot it returns is writable as well.
	/// </summary>
	internal unsafe static ShapeValue** ShapeValueAtConst(NativeBlock07* self, ulong _Pos)
	{
		return *(ShapeValue***)self + _Pos;
	}

	/// <summary>
	/// The begin iterator is simply the first eight bytes of the container, which hold the address
	/// of the first element slot.
	/// </summary>
	internal unsafe static ShapeValueIterator* ShapeValuesBegin(NativeBlock07* a, ShapeValueIterator* b)
	{
		*(long*)b = *(long*)a;
		return b;
	}

	/// <summary>
	/// Passes the address of the caller's pointer, not the pointer itself, on to
	/// ShapeValuesEmplaceBack.
	/// </summary>
	internal unsafe static void ShapeValuesPushBack(NativeBlock07* a, ShapeValue** _Val)
	{
		ShapeValuesEmplaceBack(a, _Val);
	}

	internal unsafe static Block8Slot05* InitShapeAttributeIterator(Block8Slot05* a, OpaqueBlock40_123* _Pnode, Block16Slot52* _Plist)
	{
		*(OpaqueBlock40_123**)a = _Pnode;
		return a;
	}

	/// <summary>
	/// Stores the raw slot address, and the vector argument is not kept. The iterator therefore
	/// equals the plain element pointer that ShapeValuesBegin produces.
	/// </summary>
	internal unsafe static ShapeValueIterator* InitShapeValueIterator(ShapeValueIterator* a, ShapeValue** _Parg, _Container_base0* _Pvector)
	{
		*(long*)a = (long)_Parg;
		return a;
	}

	internal unsafe static Block8Slot34* InitShapeMapIterator(Block8Slot34* a, ShapeMapNode* _Pnode, Block16Slot86* _Plist)
	{
		*(ShapeMapNode**)a = _Pnode;
		return a;
	}

	internal unsafe static void ReleaseShapeListProxy(ShapeListProxy* a)
	{
		ReleaseShapeListProxyBase((ShapeListProxyBase*)a);
	}

	internal unsafe static OpaqueBlock40_123* AllocateShapeAttributeNodes(ShapeNodeAllocator* _, ulong _Count)
	{
		if (_Count > 461168601842738790u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 40u;
		return (OpaqueBlock40_123*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	/// <summary>
	/// Map nodes are 64 bytes, with the same bound as AllocateVectorNodeEntries.
	/// </summary>
	internal unsafe static ShapeMapNode* AllocateShapeMapNodes(ShapeMapAllocator* _, ulong _Count)
	{
		if (_Count > 288230376151711743u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 64u;
		return (ShapeMapNode*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal static void InitSqrt2Copy7()
	{
		Sqrt2Copy7 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Copy7()
	{
		InvSqrt2Copy7 = 1.0 / Sqrt2Copy7;
	}

	/// <summary>
	/// Expression list nodes hold their pointer value 16 bytes past the node.
	/// </summary>
	internal unsafe static Expression** ExpressionIteratorValue(ExpressionBase* a)
	{
		return (Expression**)(*(byte**)a + 16);
	}

	internal unsafe static bool ExpressionIteratorNotEquals(ExpressionIteratorCompare* a, ExpressionIteratorCompare* _Right)
	{
		return *(long*)a != *(long*)_Right;
	}

	/// <summary>
	/// Inserts before the head pointer at offset 0, the same node ExpressionListEnd wraps, so
	/// entries are appended in push order.
	/// </summary>
	internal unsafe static void ExpressionListPushBack(ExpressionArray* a, Expression** _Val)
	{
		ExpressionListInsert(a, *(void**)a, _Val);
	}

	internal unsafe static ExpressionBase* ExpressionListEnd(ExpressionArray* a, ExpressionBase* b)
	{
		MakeExpressionIterator(b, *(void**)a, (ExpressionHeader*)a);
		return b;
	}

	internal unsafe static void ReleaseExpressionProxy(ExpressionProxy* a)
	{
		ReleaseExpressionProxyBase((ExpressionProxyBase*)a);
	}

	internal static void InitSqrt2Copy8()
	{
		Sqrt2Copy8 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Copy8()
	{
		InvSqrt2Copy8 = 1.0 / Sqrt2Copy8;
	}

	internal unsafe static void DestroyExpressionMap(ExpressionIteratorBase* a)
	{
		FreeExpressionNodes((Block16Slot83*)a, (ExpressionAllocator*)a);
	}

	internal unsafe static bool FakeFeatureIsValid(FakeFeature* _)
	{
		return false;
	}

	internal unsafe static int FakeFeatureGetId(FakeFeature* _)
	{
		return 0;
	}

	internal unsafe static int ExpAsFeatureEvaluateInt(ExpAsFeature* _, Expression* pexp)
	{
		return 0;
	}

	internal unsafe static void ExpAsFeatureGetValue(ExpAsFeature* _, Expression* pexp, nvdb.Value* val)
	{
	}

	internal unsafe static int OneAttributeFeatureEvaluateInt(FeatureTypeWithOneAttribute* _, Expression* pexp)
	{
		return 0;
	}

	/// <summary>
	/// Only haveAttr is written, and it is set to 0. val is left as the caller passed it, so
	/// callers must check haveAttr before reading val.
	/// </summary>
	internal unsafe static void OneAttributeFeatureGetValue(FeatureTypeWithOneAttribute* _, Expression* pexp, nvdb.Value* val, BooleanValue* haveAttr)
	{
		*(sbyte*)haveAttr = 0;
	}

	internal unsafe static void OneAttributeFeatureVisit(FeatureTypeWithOneAttribute* _, FeatureVisitor* visit, void* data)
	{
	}

	internal unsafe static Block8Slot31* InitExpressionIterator(Block8Slot31* a, ExpressionNode* _Pnode, Block16Slot83* _Plist)
	{
		*(ExpressionNode**)a = _Pnode;
		return a;
	}

	/// <summary>
	/// Allocates a head node through the guard's own address viewed as an allocator, and stores it
	/// in the guard's first eight bytes.
	/// </summary>
	internal unsafe static void InitExpressionGuard(ExpressionGuard* a)
	{
		*(void**)a = AllocateExpressionHead((ExpressionAllocator*)a);
	}

	internal unsafe static void ReleaseObjectProxy(ObjectProxy* a)
	{
		ReleaseObjectProxyBase((ObjectProxyBase*)a);
	}

	internal unsafe static void ReleaseObjectProxyAlt(ObjectProxyAlt* a)
	{
		ReleaseObjectProxyAltBase((ObjectProxyAltBase*)a);
	}

	internal unsafe static ExpressionNode* AllocateExpressionNodes(ExpressionAllocator* _, ulong _Count)
	{
		if (_Count > 177372539170284150u)
		{
			ThrowLengthError();
		}

		ulong num = _Count * 104u;
		return (ExpressionNode*)((num >= 4096) ? ((void*)AllocateLarge(num)) : ((num != 0) ? ((void*)@new(num)) : null));
	}

	internal unsafe static void ReleaseObjectProxyBaseAlt(ObjectProxyBaseAlt* a)
	{
		ReleaseObjectProxyBase((ObjectProxyBase*)a);
	}

	internal unsafe static void ReleaseObjectProxyAltBaseAlt(ObjectProxyAltBaseAlt* a)
	{
		ReleaseObjectProxyAltBase((ObjectProxyAltBase*)a);
	}

	internal unsafe static void ReleaseObjectProxyRoot(ObjectProxyRoot* a)
	{
		ReleaseObjectProxyRootBase((ObjectProxyRootBase*)a);
	}

	internal static void InitSqrt2Copy9()
	{
		Sqrt2Copy9 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Copy9()
	{
		InvSqrt2Copy9 = 1.0 / Sqrt2Copy9;
	}

	internal static void InitSqrt2Copy10()
	{
		Sqrt2Copy10 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Copy10()
	{
		InvSqrt2Copy10 = 1.0 / Sqrt2Copy10;
	}

	/// <summary>
	/// Returns the address 16 bytes past the node held in the first eight bytes.
	/// </summary>
	internal unsafe static FeatureMapIterator* FeatureMapValue(FeatureMapBase* a)
	{
		return (FeatureMapIterator*)(*(byte**)a + 16);
	}

	internal unsafe static bool FeatureMapIteratorNotEquals(FeatureMapIteratorCompare* a, FeatureMapIteratorCompare* _Right)
	{
		return *(long*)a != *(long*)_Right;
	}

	internal unsafe static FeatureListIterator* FeatureListValue(FeatureListBase* a)
	{
		return (FeatureListIterator*)(*(byte**)a + 16);
	}

	internal unsafe static bool FeatureListIteratorNotEquals(FeatureListIteratorCompare* a, FeatureListIteratorCompare* _Right)
	{
		return *(long*)a != *(long*)_Right;
	}

	internal unsafe static bool FeatureListIteratorEquals(FeatureListIteratorCompare* a, FeatureListIteratorCompare* _Right)
	{
		return *(long*)a == *(long*)_Right;
	}

	/// <summary>
	/// Unlike the other value helpers, this returns the stored pointer itself rather than an
	/// address offset from it.
	/// </summary>
	internal unsafe static FeatureIsChildOfExp.ParentInfo* FeatureParentInfo(FeatureParentBase* a)
	{
		return *(FeatureIsChildOfExp.ParentInfo**)a;
	}

	/// <summary>
	/// Uses the same 16-byte offset and the same result type as FeatureMapValue, reached through
	/// the proxy type.
	/// </summary>
	internal unsafe static FeatureMapIterator* FeatureProxyValue(FeatureProxyBase* a)
	{
		return (FeatureMapIterator*)(*(byte**)a + 16);
	}
}
