/*
 * Thin unsafe helpers for natively laid-out containers, called by conversion code elsewhere in
 * Module1. Iterators, buffers and handles are treated as 8-byte pointer slots: comparison, binding
 * and access helpers read or write the first 8 bytes of the struct. The typed allocators each
 * guard count times element size against 64-bit overflow, then route large requests to
 * AllocateLargeBlock and small ones to new. Release helpers forward to their teardown routines,
 * and a GC handle slot is allocated first and then given a CultureInfo target. Paired setters fill
 * static fields with the square root of two and its reciprocal, and the reciprocal setter reads
 * the field that its partner wrote.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using nvdb;
using Cyvovo.Core;
using Cyvovo.Beldalio.Core.IO.FeatureConverter;

internal partial class Module1
{
	/// <summary>
	/// Compares only the raw pointers held in the first 8 bytes of each iterator. Two iterators
	/// over different containers that hold the same address compare equal, because the owning
	/// container is never consulted.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsIteratorNotEqual(std.boc* iterator, std.boc* _Right)
	{
		return *(long*)iterator != *(long*)_Right;
	}

	internal unsafe static void DestroyNodeList(std.bod* list)
	{
		qhd(list);
	}

	/// <summary>
	/// Forwards to DeallocateHeadNode, which tears down the list through qij before freeing the
	/// head.
	/// </summary>
	internal unsafe static void DestroyNodeHeader(std.boe* list)
	{
		DeallocateHeadNode(list);
	}

	/// <summary>
	/// The element address is the vector's base pointer (its first 8 bytes) plus _Pos times 16. For
	/// example, _Pos 3 gives base + 48. No bounds check is made, so _Pos must lie inside the
	/// vector.
	/// </summary>
	internal unsafe static std.bnp* GetElementAt16(std.NativeBlock41* vector, ulong _Pos)
	{
		return (std.bnp*)((long)(_Pos * 16ul) + *(long*)vector);
	}

	/// <summary>
	/// Returns the same base pointer that GetElementAt16 offsets, so it equals
	/// GetElementAt16(vector, 0).
	/// </summary>
	internal unsafe static std.bnp* GetFirstPointer(std.NativeBlock41* vector)
	{
		return (std.bnp*)*(long*)vector;
	}

	/// <summary>
	/// Passes szl both the vector's first element pointer and the vector itself, then returns the
	/// caller's iterator storage so the call can be used inline.
	/// </summary>
	internal unsafe static std.bog* CreateBeginIterator(std.NativeBlock41* vector, std.bog* iterator)
	{
		szl(iterator, (std.bnp*)*(long*)vector, (std._Container_base0*)vector);
		return iterator;
	}

	internal unsafe static void ResetContainer(std.NativeBlock41* vector)
	{
		qhh(vector);
	}

	/// <summary>
	/// Reinterprets the iterator's stored pointer as the element address and does not dereference
	/// it.
	/// </summary>
	internal unsafe static EqAttributeTypeIdWithValueExp** GetIteratorTarget(std.boh* iterator)
	{
		return (EqAttributeTypeIdWithValueExp**)*(long*)iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsPointerNotEqual(std.boi* iterator, std.boi* _Right)
	{
		return *(long*)iterator != *(long*)_Right;
	}

	internal unsafe static EqAttributeTypeIdWithValueExp** GetPointerTarget(std.boi* iterator)
	{
		return (EqAttributeTypeIdWithValueExp**)*(long*)iterator;
	}

	internal unsafe static void ClearSequence(std.boj* sequence)
	{
		qhj(sequence);
	}

	internal unsafe static void ClearBuffer(std.bok* buffer)
	{
		qhl(buffer);
	}

	/// <summary>
	/// GetBufferHead and GetBufferStart read the same 8-byte slot, and both equal
	/// GetBufferAt8(buffer, 0).
	/// </summary>
	internal unsafe static EqAttributeTypeIdWithValueExp** GetBufferHead(std.di* buffer)
	{
		return (EqAttributeTypeIdWithValueExp**)*(long*)buffer;
	}

	internal unsafe static EqAttributeTypeIdWithValueExp** GetBufferStart(std.di* buffer)
	{
		return (EqAttributeTypeIdWithValueExp**)*(long*)buffer;
	}

	/// <summary>
	/// The slot address is base + _Pos * 8. For example, _Pos 5 gives base + 40. The index is not
	/// range-checked.
	/// </summary>
	internal unsafe static EqAttributeTypeIdWithValueExp** GetBufferAt8(std.di* buffer, ulong _Pos)
	{
		return (EqAttributeTypeIdWithValueExp**)((long)(_Pos * 8ul) + *(long*)buffer);
	}

	/// <summary>
	/// Builds the iterator from the buffer's first slot pointer, matching CreateBeginIterator but
	/// for 8-byte pointer elements, and returns the caller's storage.
	/// </summary>
	internal unsafe static std.boh* CreateBufferIterator(std.di* buffer, std.boh* iterator)
	{
		szm(iterator, (EqAttributeTypeIdWithValueExp**)*(long*)buffer, (std._Container_base0*)buffer);
		return iterator;
	}

	internal unsafe static void AssignBufferPointer(std.di* buffer, EqAttributeTypeIdWithValueExp** _Val)
	{
		qgz(buffer, _Val);
	}

	/// <summary>
	/// Allocates a GCHandle with no target and stores its IntPtr value in the first 8 bytes of
	/// gcRoot. SetGcHandleTarget later reads that same value back, so this call must come first.
	/// Under GCHandle rules, the handle stays allocated until GCHandle.Free is called on it.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal unsafe static cw* AllocateGcHandle(cw* gcRoot)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(long*)gcRoot = (long)handle.ToPointer();
		return gcRoot;
	}

	/// <summary>
	/// qij gets the head pointer while it is still valid, and only then are the 32 head bytes
	/// released. Reversing the two steps would hand qij freed memory. The 32 here equals the
	/// per-node size that AllocateNodes multiplies by.
	/// </summary>
	internal unsafe static void DeallocateHeadNode(std.boe* list)
	{
		qij((std.bou*)list, *(long*)list);
		delete((void*)*(long*)list, 32ul);
	}

	/// <summary>
	/// Stores only the element pointer in the iterator, so the iterator carries no link back to the
	/// vector. The other Bind helpers below work the same way with their node pointers.
	/// </summary>
	internal unsafe static std.bom* BindIteratorToPointer(std.bom* iterator, std.bnp* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)iterator = (long)_Parg;
		return iterator;
	}

	internal unsafe static std.boi* BindPointerIterator(std.boi* iterator, EqAttributeTypeIdWithValueExp** _Parg, std._Container_base0* _Pvector)
	{
		*(long*)iterator = (long)_Parg;
		return iterator;
	}

	internal unsafe static std.bos* BindNodeIterator(std.bos* iterator, std.boo* _Pnode, std.bop* _Plist)
	{
		*(long*)iterator = (long)_Pnode;
		return iterator;
	}

	internal unsafe static std.boc* BindListNodeIterator(std.boc* iterator, std.boq* _Pnode, std.bor* _Plist)
	{
		*(long*)iterator = (long)_Pnode;
		return iterator;
	}

	internal unsafe static void InsertRangeNoOp(std.NativeBlock41* vector, std.bnp* _First, std.bnp* _Last)
	{
	}

	/// <summary>
	/// Each allocator in this file follows this shape: it rejects counts whose byte size would
	/// overflow 64 bits, then multiplies by the element size.
	/// </summary>
	internal unsafe static std.bnm* AllocatePointerArray(std.bot* allocator, ulong _Count)
	{
		// 2305843009213693951 is the largest count whose product with 8 still fits in a ulong, so
		// the multiplication below cannot wrap. For example, 600 pointers need 4800 bytes and go
		// to AllocateLargeBlock, while 10 pointers need 80 bytes and go through new.
		if (_Count > 2305843009213693951ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 8ul;
		// Sizes of 4096 bytes or more go through AllocateLargeBlock, and smaller non-zero sizes through new. A
		// zero count allocates nothing and returns null, so callers must accept null for an empty
		// range.
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.bnm*)memory;
	}

	/// <summary>
	/// Same routing as AllocatePointerArray: 512 pointers make exactly 4096 bytes and so take the
	/// large-block path, while 511 make 4088 bytes and use new.
	/// </summary>
	internal unsafe static std.bnn* AllocateBlockPointers(std.bov* allocator, ulong _Count)
	{
		if (_Count > 2305843009213693951ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 8ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.bnn*)memory;
	}

	/// <summary>
	/// The limit is the largest count that keeps count * 32 within a ulong. For example, 128 nodes
	/// make 4096 bytes and go to AllocateLargeBlock, while 127 make 4064 bytes and go through new.
	/// </summary>
	internal unsafe static std.boo* AllocateNodes(std.bou* allocator, ulong _Count)
	{
		if (_Count > 576460752303423487ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 32ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.boo*)memory;
	}

	internal unsafe static std.boq* AllocateNodeBlocks(std.bow* allocator, ulong _Count)
	{
		if (_Count > 576460752303423487ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 32ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.boq*)memory;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsNotEqualStringLeft(sbyte* _Left, std.cx* _Right)
	{
		// The operands are swapped for EqualsCString but the result is the same, so the result is the
		// negation of its equality test.
		return !EqualsCString(_Right, _Left);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsNotEqualStringRight(std.cx* _Left, sbyte* _Right)
	{
		return !EqualsCString(_Left, _Right);
	}

	/// <summary>
	/// Unlike the other Bind helpers, this stores the container's own address rather than an
	/// element pointer.
	/// </summary>
	internal unsafe static std.bno* BindBufferIterator(std.bno* iterator, std.di* _Cont)
	{
		*(long*)iterator = (long)_Cont;
		return iterator;
	}

	internal unsafe static void DisposeNoOpA(std.Block16Slot117* value)
	{
	}

	internal unsafe static void DisposeNoOpB(std.Block16Slot119* value)
	{
	}

	internal unsafe static void ReleaseNodeList(std.bpd* list)
	{
		qjc((std.bpe*)list);
	}

	internal unsafe static std.bnp* AllocateElements16(std.bof* allocator, ulong _Count)
	{
		if (_Count > 1152921504606846975ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 16ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.bnp*)memory;
	}

	/// <summary>
	/// The guard's first 8 bytes hold the block it owns. Zero means nothing is owned, so the free
	/// is skipped and an empty guard can be destroyed harmlessly.
	/// </summary>
	internal unsafe static void FreeBlockGuard(std.bns._Clear_guard* guard)
	{
		ulong target = (ulong)(*(long*)guard);
		if (target != 0ul)
		{
			FreeBnsBlock(target);
		}
	}

	internal unsafe static void FreeBufferGuard(std.bnu._Clear_guard* guard)
	{
		ulong target = (ulong)(*(long*)guard);
		if (target != 0ul)
		{
			FreeBnuBlock(target);
		}
	}

	internal unsafe static void DisposeNoOpC(std.bph* value)
	{
	}

	/// <summary>
	/// Releases only a non-zero owned pointer and passes szs a fixed second argument of 1. A zero
	/// slot is left alone.
	/// </summary>
	internal unsafe static void ReleaseOwnedBuffer(std.bob* owner)
	{
		ulong target = (ulong)(*(long*)owner);
		if (target != 0ul)
		{
			szs(target, 1u);
		}
	}

	/// <summary>
	/// Each SetSqrtTwoScaleN stores about 1.41421356 and must run before its
	/// SetInverseSqrtTwoScaleN partner, which divides by this field.
	/// </summary>
	internal static void SetSqrtTwoScale1()
	{
		hkw = System.Math.Sqrt(2.0);
	}

	/// <summary>
	/// Yields about 0.70710678 once SetSqrtTwoScale1 has run. If hkw is still zero, IEEE division
	/// gives positive infinity instead.
	/// </summary>
	internal static void SetInverseSqrtTwoScale1()
	{
		hku = 1.0 / hkw;
	}

	/// <summary>
	/// Passes the same storage address under two pointer views to qne. ResetMapStorage,
	/// ResetSetStorage and the other two-cast releases below follow the same pattern.
	/// </summary>
	internal unsafe static void ResetVectorStorage(std.bpk* storage)
	{
		qne((std.Block16Slot81*)storage, (std.bpx*)storage);
	}

	internal unsafe static void DestroyVectorElements(std.bpn* vector)
	{
		qmp(vector);
	}

	internal unsafe static void DestroyListElements(std.ln* list)
	{
		qmr(list);
	}

	internal unsafe static void DestroyBuffer(std.gu* buffer)
	{
		DeallocateLinkBuffer(buffer);
	}

	internal unsafe static std.bec* BindIterator(std.bec* iterator, std.beo* node, std.bep* owner)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static void AppendSpatialRangeNoOp(std.bpn* vector, ConvertSpectialSpatial** _First, ConvertSpectialSpatial** _Last)
	{
	}

	/// <summary>
	/// As in DeallocateHeadNode, jup must see the head pointer before its 24 bytes are released.
	/// </summary>
	internal unsafe static void DeallocateLinkBuffer(std.gu* buffer)
	{
		jup((std.lc*)buffer, *(long*)buffer);
		delete((void*)*(long*)buffer, 24ul);
	}

	/// <summary>
	/// The limit keeps count * 112 within a ulong. For example, 37 entries make 4144 bytes and go
	/// to AllocateLargeBlock, while 36 entries make 4032 bytes and go through new.
	/// </summary>
	internal unsafe static std.bps* AllocateEntries112(std.bpx* allocator, ulong _Count)
	{
		if (_Count > 164703072086692425ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 112ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.bps*)memory;
	}

	internal unsafe static void ReleaseEntryList(std.bqc* list)
	{
		qnl((std.bqb*)list);
	}

	internal static void SetSqrtTwoScale2()
	{
		hnd = System.Math.Sqrt(2.0);
	}

	internal static void SetInverseSqrtTwoScale2()
	{
		hnb = 1.0 / hnd;
	}

	internal static void SetSqrtTwoScale3()
	{
		hoo = System.Math.Sqrt(2.0);
	}

	internal static void SetInverseSqrtTwoScale3()
	{
		hom = 1.0 / hoo;
	}

	internal unsafe static void ResetMapStorage(std.sa* storage)
	{
		qwb((std.Block16Slot56*)storage, (std.bre*)storage);
	}

	internal unsafe static void ResetSetStorage(std.aad* storage)
	{
		qwa((std.Block16Slot63*)storage, (std.abn*)storage);
	}

	internal unsafe static void* BeginFeatureConversion(Feature2FeatureTable* table, ConversionEntity* entity)
	{
		return null;
	}

	internal unsafe static void EndFeatureConversion(Feature2FeatureTable* table, ConversionEntity* entity, void* resultFromBegin)
	{
	}

	internal unsafe static void ReleaseStringBuffer(std.NativeBlock42* buffer)
	{
		qug(buffer);
	}

	internal unsafe static void ReleaseStringNodes(std.NativeBlock25* nodes)
	{
		quh(nodes);
	}

	internal unsafe static void ReleaseStringPairs(std.NativeBlock26* pairs)
	{
		qui(pairs);
	}

	internal unsafe static void ReleaseStringList(std.NativeBlock40* list)
	{
		quj(list);
	}

	internal unsafe static void ReleaseConverterBuffer(std.bqw* buffer)
	{
		quk(buffer);
	}

	internal unsafe static void ReleaseConverterNodes(std.NativeBlock01* nodes)
	{
		quo(nodes);
	}

	internal unsafe static void ReleaseEventBuffer(std.bqy* buffer)
	{
		quq(buffer);
	}

	internal unsafe static void ReleaseFeatureNameBuffer(std.bqk* buffer)
	{
		qur(buffer);
	}

	internal unsafe static void ReleaseBracketBuffer(std.NativeBlock45* buffer)
	{
		qut(buffer);
	}

	internal unsafe static void ReleaseYyBuffer(std.yy* buffer)
	{
		quu(buffer);
	}

	/// <summary>
	/// Reinterprets the value stored by AllocateGcHandle as a GCHandle and sets its target to the
	/// CultureInfo. gcRoot must already hold a live handle, or the cast and the assignment have no
	/// valid handle to act on.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static cw* SetGcHandleTarget(cw* gcRoot, CultureInfo t)
	{
		IntPtr pointer = new IntPtr(*(long*)gcRoot);
		GCHandle handle = (GCHandle)pointer;
		handle.Target = t;
		return gcRoot;
	}

	/// <summary>
	/// Calls ktc only when the slot holds a non-zero pointer, so empty storage passes through
	/// unchanged.
	/// </summary>
	internal unsafe static void ReleaseHandleStorage(std.brc* storage)
	{
		ulong target = (ulong)(*(long*)storage);
		if (target != 0ul)
		{
			ktc(target);
		}
	}

	internal unsafe static void AppendEventRangeNoOp(std.bqw* vector, Event** _First, Event** _Last)
	{
	}

	internal unsafe static void AppendMergeRangeNoOp(std.NativeBlock01* vector, MergeFeatureByCommonAttribute** _First, MergeFeatureByCommonAttribute** _Last)
	{
	}

	internal unsafe static void AppendNameRangeNoOp(std.bqk* vector, FeatureNameConverter** _First, FeatureNameConverter** _Last)
	{
	}

	internal unsafe static void AppendStringRangeNoOp(std.NativeBlock42* vector, std.NativeBlock1618* _First, std.NativeBlock1618* _Last)
	{
	}

	internal unsafe static void AppendListRangeNoOp(std.NativeBlock40* vector, std.bqm* _First, std.bqm* _Last)
	{
	}

	/// <summary>
	/// Overwrites the map's first 8 bytes with the head pointer that qwg returns for the map's
	/// allocator view.
	/// </summary>
	internal unsafe static void InitializeMapHead(std.bpr* map)
	{
		*(long*)map = (long)qwg((std.bre*)map);
	}

	internal unsafe static void AppendFieldCodeRangeNoOp(std.bqy* vector, FeatureFieldCodeConverter** _First, FeatureFieldCodeConverter** _Last)
	{
	}

	internal unsafe static void AppendUnitRangeNoOp(std.NativeBlock45* vector, std.NativeBlock1201* _First, std.NativeBlock1201* _Last)
	{
	}

	/// <summary>
	/// The limit keeps count * 24 within a ulong. For example, 171 extents make 4104 bytes and take
	/// the large-block path, while 170 make 4080 bytes and use new.
	/// </summary>
	internal unsafe static LinkExtent* AllocateLinkExtents(std.xy* allocator, ulong _Count)
	{
		if (_Count > 768614336404564650ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 24ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (LinkExtent*)memory;
	}

	/// <summary>
	/// Dereferences all three value pointers before construction, so each must point to a live
	/// value. The constructor receives copies, not the pointers.
	/// </summary>
	internal unsafe static void ConstructLinkExtentXYZ(std.xy* allocator, LinkExtent* _Ptr, int* linkId, double* start, double* end)
	{
		ConstructLinkExtent(_Ptr, *linkId, *start, *end);
	}

	/// <summary>
	/// Uses the single-position ConstructLinkExtent overload rather than the start and end form.
	/// </summary>
	internal unsafe static void ConstructLinkExtentXY(std.xy* allocator, LinkExtent* _Ptr, int* linkId, double* position)
	{
		ConstructLinkExtent(_Ptr, *linkId, *position);
	}

	/// <summary>
	/// Widens both ints to double before calling the start and end overload. Every int converts
	/// exactly, so 5 and 12 arrive as 5.0 and 12.0.
	/// </summary>
	internal unsafe static void ConstructLinkExtentIntPair(std.xy* allocator, LinkExtent* _Ptr, int* linkId, int* start, int* end)
	{
		ConstructLinkExtent(_Ptr, *linkId, (double)(*start), (double)(*end));
	}

	internal unsafe static std.NativeBlock1618* AllocateStringNodes(std.bqq* allocator, ulong _Count)
	{
		if (_Count > 1152921504606846975ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 16ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.NativeBlock1618*)memory;
	}

	internal unsafe static std.bqm* AllocateStringPointers(std.bqt* allocator, ulong _Count)
	{
		if (_Count > 2305843009213693951ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 8ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.bqm*)memory;
	}

	internal unsafe static Event** AllocateEventPointers(std.brd* allocator, ulong _Count)
	{
		if (_Count > 2305843009213693951ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 8ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (Event**)memory;
	}

	internal unsafe static MergeFeatureByCommonAttribute** AllocateMergePointers(std.bqx* allocator, ulong _Count)
	{
		if (_Count > 2305843009213693951ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 8ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (MergeFeatureByCommonAttribute**)memory;
	}

	internal unsafe static std.OpaqueBlock48_127* AllocateMapNodes48(std.bre* allocator, ulong _Count)
	{
		if (_Count > 384307168202282325ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 48ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.OpaqueBlock48_127*)memory;
	}

	internal unsafe static FeatureFieldCodeConverter** AllocateFieldCodePointers(std.brf* allocator, ulong _Count)
	{
		if (_Count > 2305843009213693951ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 8ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (FeatureFieldCodeConverter**)memory;
	}

	internal unsafe static FeatureNameConverter** AllocateFeatureNamePointers(std.bqz* allocator, ulong _Count)
	{
		if (_Count > 2305843009213693951ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 8ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (FeatureNameConverter**)memory;
	}

	/// <summary>
	/// With 12-byte elements, 341 items make 4092 bytes and still use new, while 342 items make
	/// 4104 bytes and go to AllocateLargeBlock.
	/// </summary>
	internal unsafe static std.NativeBlock1201* AllocateRange12(std.brg* allocator, ulong _Count)
	{
		if (_Count > 1537228672809129301ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 12ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.NativeBlock1201*)memory;
	}

	internal unsafe static void DisposeNoOpD(std.brn* value)
	{
	}

	internal unsafe static void DisposeNoOpE(std.bro* value)
	{
	}

	internal unsafe static void DisposeNoOpF(std.brp* value)
	{
	}

	internal unsafe static void DisposeNoOpG(std.brq* value)
	{
	}

	/// <summary>
	/// ReleaseTreeNode and ReleaseTreeLeaf both end in qyj under the same pointer view, so nodes
	/// and leaves are torn down identically.
	/// </summary>
	internal unsafe static void ReleaseTreeNode(std.brs* node)
	{
		qyj((std.brt*)node);
	}

	internal unsafe static void ReleaseTreeLeaf(std.bru* leaf)
	{
		qyj((std.brt*)leaf);
	}

	internal unsafe static void delete(void* memory, void* place, j.__clr_placement_new_t placement)
	{
	}

	internal static void SetSqrtTwoScale4()
	{
		htb = System.Math.Sqrt(2.0);
	}

	internal static void SetInverseSqrtTwoScale4()
	{
		hsz = 1.0 / htb;
	}

	/// <summary>
	/// This overload forwards every argument unchanged and inserts null in the position just before
	/// format.
	/// </summary>
	internal unsafe static Value* ResolveExpressionValue(Combinator* combinator, ConversionEntity* ent, AttributeSet* srcAttr, EqAttributeTypeIdWithValueExp* navigatedSrcAttr, std.cx* mappedValue, [MarshalAs(UnmanagedType.U1)] bool isNameValue, std.cx* format)
	{
		return ResolveExpressionValue(combinator, ent, srcAttr, navigatedSrcAttr, mappedValue, isNameValue, null, format);
	}

	/// <summary>
	/// Stores the raw string pointer, not a copy of the characters, so the string's memory must
	/// outlive the holder.
	/// </summary>
	internal unsafe static boost.wn* SetBoostStringPointer(boost.wn* holder, sbyte* v)
	{
		*(long*)holder = (long)v;
		return holder;
	}

	internal unsafe static boost.wm* SetBoostStringRef(boost.wm* holder, sbyte* v)
	{
		*(long*)holder = (long)v;
		return holder;
	}

	/// <summary>
	/// Writes only the first 4 bytes of the holder as an int and returns it for chaining.
	/// </summary>
	internal unsafe static boost.wl* SetBoostIntValue(boost.wl* holder, int v)
	{
		*(int*)holder = v;
		return holder;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryConvertFeatureTableEntry(BaseFA2FATableEntry* entry, ConversionEntity* conversionEntity, AttributeSet* srcFeature, AttributeSet* destFeature, AttributeTypeSet* destinationTypes)
	{
		return false;
	}

	/// <summary>
	/// Passes the expression text and pool straight to ozw and returns its result as is.
	/// </summary>
	internal unsafe static Expression* ParseExpression(std.cx* exp, ExpressionPool* expPool)
	{
		return ozw(exp, expPool);
	}

	internal unsafe static void ReleaseBoundArray(std.brw* array)
	{
		rat((std.Block16Slot85*)array, (std.bsd*)array);
	}

	/// <summary>
	/// A size of exactly 4096 counts as large. For example, 64 slots of 64 bytes go to
	/// AllocateLargeBlock, while 63 slots (4032 bytes) go through new.
	/// </summary>
	internal unsafe static std.bsa* AllocateSlots64(std.bsd* allocator, ulong _Count)
	{
		if (_Count > 288230376151711743ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 64ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.bsa*)memory;
	}

	internal unsafe static void ReleaseSlotGroup(std.bsh* group)
	{
		rba((std.bsg*)group);
	}

	internal static void SetSqrtTwoScale5()
	{
		huu = System.Math.Sqrt(2.0);
	}

	internal static void SetInverseSqrtTwoScale5()
	{
		hus = 1.0 / huu;
	}

	internal static void SetSqrtTwoScale6()
	{
		hwo = System.Math.Sqrt(2.0);
	}

	internal static void SetInverseSqrtTwoScale6()
	{
		hwm = 1.0 / hwo;
	}

	/// <summary>
	/// Returns the address 28 bytes past the node pointer held in the iterator. No read happens
	/// here, so the node must be live before the result is dereferenced.
	/// </summary>
	internal unsafe static AttributeConversionDestinationType* GetConversionDestinationType(std.Block8Slot02* iterator)
	{
		return (AttributeConversionDestinationType*)(*(long*)iterator + 28L);
	}

	internal unsafe static void ReleaseVersionList(std.bso* list)
	{
		rdj((std.Block16Slot46*)list, (std.bsr*)list);
	}

	internal unsafe static std.Block8Slot02* BindDestinationIterator(std.Block8Slot02* iterator, std.OpaqueBlock32_117* _Pnode, std.Block16Slot46* _Plist)
	{
		*(long*)iterator = (long)_Pnode;
		return iterator;
	}

	/// <summary>
	/// Returns the same pointer it receives, without copying the string.
	/// </summary>
	internal unsafe static std.cx* ForwardArgument(std.cx* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.OpaqueBlock32_117* AllocateAttributeNodes32(std.bsr* allocator, ulong _Count)
	{
		if (_Count > 576460752303423487ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 32ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.OpaqueBlock32_117*)memory;
	}

	internal unsafe static void ReleaseAttributeEntries(std.bsw* entries)
	{
		taq((std.bsy*)entries);
	}

	internal static void SetSqrtTwoScale7()
	{
		ibo = System.Math.Sqrt(2.0);
	}

	internal static void SetInverseSqrtTwoScale7()
	{
		ibm = 1.0 / ibo;
	}

	internal static void SetSqrtTwoScale8()
	{
		ica = System.Math.Sqrt(2.0);
	}

	internal static void SetInverseSqrtTwoScale8()
	{
		iby = 1.0 / ica;
	}

	internal unsafe static void ReleaseTableBuffer(std.btd* buffer)
	{
		rfj((std.Block16Slot77*)buffer, (std.btv*)buffer);
	}

	internal unsafe static void ReleaseTableGroup(std.bte* group)
	{
		rfg((std.Block16Slot75*)group, (std.btt*)group);
	}

	internal unsafe static void ReleaseTableHandle(std.NativeBlock11* handle)
	{
		rew(handle);
	}

	internal unsafe static std.Block8Slot23* BindTableIterator(std.Block8Slot23* iterator, std.bto* _Pnode, std.Block16Slot75* _Plist)
	{
		*(long*)iterator = (long)_Pnode;
		return iterator;
	}

	internal unsafe static std.Block8Slot25* BindTableNodeIterator(std.Block8Slot25* iterator, std.btq* _Pnode, std.Block16Slot77* _Plist)
	{
		*(long*)iterator = (long)_Pnode;
		return iterator;
	}

	/// <summary>
	/// Stores the head pointer from rfm into the table's first 8 bytes, in the same way as
	/// InitializeMapHead.
	/// </summary>
	internal unsafe static void InitializeTableHead(std.bti* table)
	{
		*(long*)table = (long)rfm((std.btt*)table);
	}

	internal unsafe static void AppendSpatialAssociationRangeNoOp(std.NativeBlock10* vector, SpatialAssociationConverter.SpatialAssociationEntry* _First, SpatialAssociationConverter.SpatialAssociationEntry* _Last)
	{
	}

	internal unsafe static void ReleaseSurfaceEntry(std.btz* entry)
	{
		rgd((std.bua*)entry);
	}

	internal unsafe static std.bto* AllocateTableEntries48(std.btt* allocator, ulong _Count)
	{
		if (_Count > 384307168202282325ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 48ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.bto*)memory;
	}

	/// <summary>
	/// The limit keeps count * 56 within a ulong. For example, 73 nodes make 4088 bytes and use
	/// new, while 74 make 4144 bytes and go to AllocateLargeBlock.
	/// </summary>
	internal unsafe static std.btq* AllocateTableNodes56(std.btv* allocator, ulong _Count)
	{
		if (_Count > 329406144173384850ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 56ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.btq*)memory;
	}

	internal unsafe static SpatialAssociationConverter.SurfaceConversionEntry* AllocateSurfaceConversionEntries(std.btw* allocator, ulong _Count)
	{
		if (_Count > 384307168202282325ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 48ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (SpatialAssociationConverter.SurfaceConversionEntry*)memory;
	}

	internal unsafe static SpatialAssociationConverter.SpatialAssociationEntry* AllocateSpatialAssociationEntries(std.btx* allocator, ulong _Count)
	{
		if (_Count > 384307168202282325ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 48ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (SpatialAssociationConverter.SpatialAssociationEntry*)memory;
	}

	/// <summary>
	/// Uses the same rgd teardown as ReleaseSurfaceEntry, under a different source pointer type.
	/// </summary>
	internal unsafe static void ReleaseSurfaceEntryAlt(std.buc* entry)
	{
		rgd((std.bua*)entry);
	}

	/// <summary>
	/// Frees the spatial block only when the handle's slot is non-zero.
	/// </summary>
	internal unsafe static void ReleaseSpatialHandle(std.bud* handle)
	{
		ulong target = (ulong)(*(long*)handle);
		if (target != 0ul)
		{
			FreeSpatialHandleBlock(target);
		}
	}

	internal unsafe static void ReleaseSpatialGroup(std.buk* group)
	{
		rgy((std.buj*)group);
	}

	internal static void SetSqrtTwoScale9()
	{
		ici = System.Math.Sqrt(2.0);
	}

	internal static void SetInverseSqrtTwoScale9()
	{
		icg = 1.0 / ici;
	}

	internal unsafe static void ReleaseSpatialPair(std.bup* pair)
	{
		rik((std.Block16Slot84*)pair, (std.bux*)pair);
	}

	internal unsafe static ConvertSpectialSpatial** AllocateSpectialSpatialPointers(std.bpy* allocator, ulong _Count)
	{
		if (_Count > 2305843009213693951ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 8ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (ConvertSpectialSpatial**)memory;
	}

	internal unsafe static std.buv* AllocateSpatialBlocks64(std.bux* allocator, ulong _Count)
	{
		if (_Count > 288230376151711743ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 64ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.buv*)memory;
	}

	internal unsafe static void ReleaseSpatialNodes(std.bvc* nodes)
	{
		riv((std.bvb*)nodes);
	}

	internal unsafe static void ReleaseLinkGroup(std.bvh* group)
	{
		lfg((std.abt*)group);
	}

	internal unsafe static void ReleaseLinkGroupAlt(std.bvj* group)
	{
		lfg((std.abt*)group);
	}

	internal unsafe static void ReleaseLinkBlock(std.bvk* block)
	{
		lff((std.abr*)block);
	}

	internal static void SetSqrtTwoScale10()
	{
		idf = System.Math.Sqrt(2.0);
	}

	internal static void SetInverseSqrtTwoScale10()
	{
		idd = 1.0 / idf;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryCopySurfaceFeature(SurfaceSet* srcSurface, SurfaceSet* desSurface, SurfaceTypeSet* desTypes, FeatureSet* srcFeature, FeatureSet* desFeature, ObjectPool* pool, [MarshalAs(UnmanagedType.U1)] bool copyShape, void* conversionEntry, int spatialTypeId, Project* desProject)
	{
		// This is a direct pass-through. The copyShape flag and the spatial type id reach CopySurfaceFeature
		// unchanged.
		return CopySurfaceFeature(srcSurface, desSurface, desTypes, srcFeature, desFeature, pool, copyShape, conversionEntry, spatialTypeId, desProject);
	}

	internal unsafe static void ReleaseCurveGroup(std.bvo* group)
	{
		rmh((std.Block16Slot54*)group, (std.bvy*)group);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsParabolaCompatible(DesignParabola* src, DesignParabola* des)
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryCopyCurveFeature(SurfaceSet* srcSurface, CurveSet* desCurve, CurveTypeSet* desTypes, [MarshalAs(UnmanagedType.U1)] bool is3D, FeatureSet* srcFeature, FeatureSet* desFeature, ObjectPool* pool, [MarshalAs(UnmanagedType.U1)] bool copyShape, void* conversionEntry, int spatialTypeId, Project* desProject)
	{
		// This is a direct pass-through to CopyCurveFeature. The is3D flag controls nothing here.
		return CopyCurveFeature(srcSurface, desCurve, desTypes, is3D, srcFeature, desFeature, pool, copyShape, conversionEntry, spatialTypeId, desProject);
	}

	internal unsafe static void ReleaseCurveBuffer(std.NativeBlock39* buffer)
	{
		rlx(buffer);
	}

	internal unsafe static std.Block8Slot06* BindCurveIterator(std.Block8Slot06* iterator, std.OpaqueBlock40_125* _Pnode, std.Block16Slot54* _Plist)
	{
		*(long*)iterator = (long)_Pnode;
		return iterator;
	}

	/// <summary>
	/// Only a MultiCurve or MultiSurface target can be allowed. For example, Curve to MultiCurve
	/// and MultiSurface to MultiSurface return true, Surface to MultiCurve returns false, and Curve
	/// to Curve falls to the default case and returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsSpatialConversionAllowed(dd* converter, SpatialType orgType, SpatialType newType)
	{
		switch (newType)
		{
		case SpatialType.MultiCurve:
			return orgType == SpatialType.Curve || orgType == SpatialType.MultiCurve;
		case SpatialType.MultiSurface:
			return orgType == SpatialType.Surface || orgType == SpatialType.MultiSurface;
		default:
			return false;
		}
	}

	/// <summary>
	/// With 152-byte entries, 26 entries (3952 bytes) use new, while 27 entries (4104 bytes) go to
	/// AllocateLargeBlock.
	/// </summary>
	internal unsafe static std.bvp* AllocateCurveEntries152(std.bvw* allocator, ulong _Count)
	{
		if (_Count > 121360158379668102ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 152ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.bvp*)memory;
	}

	/// <summary>
	/// With 40-byte nodes, 102 nodes (4080 bytes) use new, while 103 nodes (4120 bytes) go to
	/// AllocateLargeBlock.
	/// </summary>
	internal unsafe static std.OpaqueBlock40_125* AllocateCurveNodes40(std.bvy* allocator, ulong _Count)
	{
		if (_Count > 461168601842738790ul)
		{
			ThrowBadArrayNewLength();
		}
		ulong size = _Count * 40ul;
		void* memory = size >= 4096ul ? AllocateLargeBlock(size) : (size != 0ul ? @new(size) : null);
		return (std.OpaqueBlock40_125*)memory;
	}

	/// <summary>
	/// ReleaseCurveSet and ReleaseCurveSetAlt both reduce to rna on the same view, so the two set
	/// types are released the same way.
	/// </summary>
	internal unsafe static void ReleaseCurveSet(std.bwf* set)
	{
		rna((std.bwg*)set);
	}

	internal unsafe static void ReleaseCurveSetAlt(std.bwh* set)
	{
		rna((std.bwg*)set);
	}
}
