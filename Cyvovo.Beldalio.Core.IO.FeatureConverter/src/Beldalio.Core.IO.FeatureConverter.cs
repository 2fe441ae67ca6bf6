/*
 * Gives native-layout structures access to memory and to managed objects, for code that converts
 * features into reference links. The allocators turn an element count into a byte size and reject
 * any count whose size would pass 2^64 - 1. They send requests of 4096 bytes or more to
 * AllocateLargeBlock and smaller nonzero ones to @new, and return null for zero. Most destroy
 * helpers only forward to a shared teardown routine. The GCHandle helpers keep a managed object's
 * handle in the first 8 bytes of a struct, used as Allocate, Set, Get, then Free. Each
 * ComputeInverseSqrtTwo variant reads the static field its ComputeSqrtTwo partner writes, so the
 * partner must run first.
 */
using static Module1;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	/// <summary>
	/// The body lives outside managed code and takes the block's address plus its size in bytes,
	/// matching what was allocated, such as 72 for a table or 24 and 32 for other blocks.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static unsafe partial void delete(void* p0, ulong p1);

	/// <summary>
	/// The first 8 bytes of a hold a pointer that mvd works on and that delete then frees as a
	/// 24-byte block; swapping the two calls would hand mvd freed memory.
	/// </summary>
	internal static unsafe void FreeVectorStorage(std.agn* a)
	{
		mvd((std.akj*)a, *(long*)a);
		delete((void*)(*(long*)a), 24uL);
	}
	/// <summary>
	/// The guard's first 8 bytes hold the pointer it watches; 0 means it holds nothing, so ndy runs
	/// only for a nonzero pointer.
	/// </summary>
	internal static unsafe void ReleaseClearGuardBlock(std.amz._Clear_guard* a)
	{
		ulong _Ptr = (ulong)(*(long*)a);
		if (_Ptr != 0)
		{
			ndy(_Ptr);
		}
	}
	/// <summary>
	/// Stores about 1.4142135623730951 in frd, which ComputeInverseSqrtTwo reads next.
	/// </summary>
	internal static unsafe void ComputeSqrtTwo()
	{
		frd = System.Math.Sqrt(2.0);
	}
	/// <summary>
	/// With frd already set, frb becomes about 0.7071067811865475; if frd were still 0.0, double
	/// division would give positive infinity instead of throwing.
	/// </summary>
	internal static unsafe void ComputeInverseSqrtTwo()
	{
		frb = 1.0 / frd;
	}
	/// <summary>
	/// The address is the stored pointer plus 16 bytes; for a stored value of 0x1000 the result is
	/// 0x1010. No memory at that address is read.
	/// </summary>
	internal static unsafe std.jt* GetFirstElementAddress(std.nx* a) => (std.jt*)(*(long*)a + 16L);
	/// <summary>
	/// This and the next two destroy helpers all reach nge through a cast to boost.ank*, so all
	/// three share one teardown path.
	/// </summary>
	internal static unsafe void DestroyAlgorithmNode(boost.algorithm.ang* a)
	{
		boost.algorithm.ang* @this = a;
		nge((boost.ank*)@this);
	}
	internal static unsafe void DestroyIteratorNode(boost.iterators.anh* a)
	{
		boost.iterators.anh* @this = a;
		nge((boost.ank*)@this);
	}
	internal static unsafe void DestroyDetailNode(boost.algorithm.detail.anj* a)
	{
		boost.algorithm.detail.anj* r1 = a;
		nge((boost.ank*)r1);
	}
	/// <summary>
	/// The value is read from the first 8 bytes of a, and kca runs only when it is nonzero, so an
	/// empty block costs nothing.
	/// </summary>
	internal static unsafe void ReleaseBlock(std.ano* a)
	{
		ulong _Count = (ulong)(*(long*)a);
		if (_Count != 0)
		{
			kca(_Count);
		}
	}
	/// <summary>
	/// ConstructIteratorRange fills a from the string r, and a is returned so the call can be chained.
	/// </summary>
	internal static unsafe boost.anl* InitializeIteratorRange(boost.anl* a, std.NativeStdString* r)
	{
		boost.iterator_range_detail.range_tag _D0 = default;
		ConstructIteratorRange(a, r, _D0);
		return a;
	}
	/// <summary>
	/// True exactly when nhj reports false for the two iterators seen as boost.algorithm.ang*; the
	/// bool crosses the native boundary as a single byte because of MarshalAs U1.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorNotEqual(boost.iterators.anq* lhs, boost.iterators.anq* rhs)
	{
		boost.mpl.adc _0;
		boost.mpl.adc _1 = *(boost.mpl.adc*)emx;
		_0 = *(boost.mpl.adc*)emx;
		return (sbyte)(!nhj((boost.algorithm.ang*)lhs, (boost.algorithm.ang*)rhs) ? 1 : 0) != 0;
	}
	/// <summary>
	/// ngm gets the function object in the buffer, the target a and both std.ie values, and the
	/// return value is a itself, so calls can be chained.
	/// </summary>
	internal static unsafe boost.anl* ConstructFunctionBuffer(boost.anl* a, boost.detail.function.function_buffer* function_obj_ptr, std.ie a0, std.ie a1)
	{
		ngm((boost.algorithm.detail.ack*)function_obj_ptr, a, a0, a1);
		return a;
	}
	internal static unsafe void delete(void* A_0, void* A_1, k.__clr_placement_new_t A_2)
	{
	}
	/// <summary>
	/// Writes frt; ComputeInverseSqrtTwoB divides by it, so this must run first.
	/// </summary>
	internal static unsafe void ComputeSqrtTwoB()
	{
		frt = System.Math.Sqrt(2.0);
	}
	/// <summary>
	/// Gives frr about 0.7071067811865475 once frt holds the square root of 2.
	/// </summary>
	internal static unsafe void ComputeInverseSqrtTwoB()
	{
		frr = 1.0 / frt;
	}
	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkConverter* CreateFeature2RefLinkTable(Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkConverter* a)
	{
		Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkTable* _Ptr = (Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkTable*)@new(72uL);
		bool _DidCatch = false;
		Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkTable* _D0;
		// _DidCatch becomes true only after ConstructFeature2RefLinkTable returns. If ConstructFeature2RefLinkTable throws, the finally block frees
		// the raw 72 bytes, so a half-built table is not leaked.
		try
		{
			// When @new gave null, ConstructFeature2RefLinkTable is skipped and null is stored as the table.
			if (_Ptr != null)
			{
				_D0 = ConstructFeature2RefLinkTable(_Ptr);
			}
			else
			{
				_D0 = null;
			}
			_DidCatch = true;
		}
		finally
		{
			if (!_DidCatch)
			{
				delete((void*)_Ptr, 72uL);
			}
		}
		*(long*)a = (long)_D0;
		// Returning a lets the caller chain the call on the converter it passed in.
		return a;
	}
	/// <summary>
	/// A converter slot holding null leaves nothing to destruct or free, so both steps are skipped.
	/// </summary>
	internal static unsafe void DestroyFeature2RefLinkTable(Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkConverter* a)
	{
		Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkTable* _Pt = (Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkTable*)(*(long*)a);
		if (_Pt != null)
		{
			Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkTable* r1 = _Pt;
			// DestructFeature2RefLinkTable runs before delete because it still works on the memory that delete then
			// releases.
			DestructFeature2RefLinkTable(r1);
			delete((void*)_Pt, 72uL);
		}
	}
	internal static unsafe void ClearBaseSrcAttributeType(Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.BaseSrcAttributeType* a)
	{
	}
	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.BaseSrcAttributeType* PassThroughBaseSrcAttribute(Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.BaseSrcAttributeType* a, std.ant* topoEntries)
	{
		return a;
	}
	/// <summary>
	/// Third square-root pair: fsm is written here and read by ComputeInverseSqrtTwoC.
	/// </summary>
	internal static unsafe void ComputeSqrtTwoC()
	{
		fsm = System.Math.Sqrt(2.0);
	}
	internal static unsafe void ComputeInverseSqrtTwoC()
	{
		fsk = 1.0 / fsm;
	}
	/// <summary>
	/// All teardown of the vector is left to nim.
	/// </summary>
	internal static unsafe void DestroyConnectToRefLinkVector(std.anr* a)
	{
		std.anr* @this = a;
		nim(@this);
	}
	internal static unsafe void ClearConnectToRefLinkRange(std.anr* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.ConnectToRefLinkTableEntry** _First, Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.ConnectToRefLinkTableEntry** _Last)
	{
	}
	/// <summary>
	/// Same as the pairs above, with fst feeding fsr.
	/// </summary>
	internal static void ComputeSqrtTwoD()
	{
		fst = System.Math.Sqrt(2.0);
	}
	internal static void ComputeInverseSqrtTwoD()
	{
		fsr = 1.0 / fst;
	}
	/// <summary>
	/// One pointer is passed twice to njp, once as the list block and once as the std.aol* view of
	/// it.
	/// </summary>
	internal static unsafe void ResetFeatureListHead(std.anw* a)
	{
		std.anw* @this = a;
		njp((std.Block16Slot95*)@this, (std.aol*)a);
	}
	/// <summary>
	/// Only the first 8 bytes are copied, which is the whole iterator state here; b is returned for
	/// chaining.
	/// </summary>
	internal static unsafe std.OpaqueBlock8_115* CopyIteratorState(std.aoc* a, std.OpaqueBlock8_115* b)
	{
		*(long*)b = *(long*)a;
		return b;
	}
	internal static unsafe void ClearTopoEntries(std.ant* a)
	{
		njj(a);
	}
	/// <summary>
	/// Only _Pnode is written, into the first 8 bytes of a, so the iterator is a single node
	/// address.
	/// </summary>
	internal static unsafe std.Block8Slot39* InitializeListIterator(std.Block8Slot39* a, std.aoi* _Pnode, std.Block16Slot95* _Plist)
	{
		*(long*)a = (long)_Pnode;
		return a;
	}
	/// <summary>
	/// As with the list iterator, only the element address _Parg is kept; _Pvector is not written
	/// into a.
	/// </summary>
	internal static unsafe std.aoe* InitializeSrcNameIterator(std.aoe* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.SrcNameValue** _Parg, std._Container_base0* _Pvector)
	{
		*(long*)a = (long)_Parg;
		return a;
	}
	internal static unsafe void ClearBaseSrcAttributeRange(std.ant* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.BaseSrcAttributeType** _First, Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.BaseSrcAttributeType** _Last)
	{
	}
	/// <summary>
	/// Returns raw, unconstructed storage for _Count nodes of 96 bytes each; the caller builds
	/// nodes in it.
	/// </summary>
	internal static unsafe std.aoi* AllocateIteratorNodes(std.aol* a, ulong _Count)
	{
		// The limit is the largest count whose size in bytes still fits in 64 bits:
		// 192153584101141162 * 96 = 18446744073709551552, and one more node would pass 2^64 - 1.
		// Any larger count goes to ThrowBadArrayNewLength before the multiply can wrap.
		if (_Count > 192153584101141162uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 96;
		void* _D0;
		// A request of 4096 bytes or more goes through AllocateLargeBlock, a smaller nonzero one through @new,
		// and zero returns null with nothing allocated. For example, 42 nodes take 4032 bytes
		// through @new, while 43 take 4128 bytes through AllocateLargeBlock.
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.aoi*)_D0;
	}
	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.BaseSrcAttributeType** AllocateBaseSrcAttributePointers(std.aon* a, ulong _Count)
	{
		// 2305843009213693951 is 2^61 - 1, the largest count of 8-byte pointers whose size still
		// fits in 64 bits (its size is 2^64 - 8).
		if (_Count > 2305843009213693951uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 8;
		void* _D0;
		// For example, 511 pointers take 4088 bytes through @new, while 512 take exactly 4096 and
		// go through AllocateLargeBlock.
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.BaseSrcAttributeType**)_D0;
	}
	/// <summary>
	/// Teardown goes to nki through the std.aot* view.
	/// </summary>
	internal static unsafe void DestroyAouNode(std.Block16Slot01* a)
	{
		nki((std.aot*)a);
	}
	internal static void ComputeSqrtTwoE()
	{
		ftc = System.Math.Sqrt(2.0);
	}
	internal static void ComputeInverseSqrtTwoE()
	{
		fta = 1.0 / ftc;
	}
	/// <summary>
	/// Like GetFirstElementAddress but with a 32-byte offset: a stored 0x2000 gives 0x2020.
	/// </summary>
	internal static unsafe std.aob* GetSecondaryFieldAddress(std.OpaqueBlock8_115* a)
	{
		return (std.aob*)(*(long*)a + 32L);
	}
	/// <summary>
	/// DestroyMapNode and DestroyMapHead both end in nlj, so a map node and a map head share one
	/// teardown.
	/// </summary>
	internal static unsafe void DestroyMapNode(std.apf* a)
	{
		nlj((std.apg*)a);
	}
	internal static unsafe void DestroyMapHead(std.api* a)
	{
		nlj((std.apg*)a);
	}
	internal static unsafe std.apc* AllocateFeatureEntries(std.aph* a, ulong _Count)
	{
		// 461168601842738790 is the floor of (2^64 - 1) / 40; that many 40-byte entries take
		// 18446744073709551600 bytes, and one more would wrap.
		if (_Count > 461168601842738790uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 40;
		void* _D0;
		// With 40-byte entries, 102 entries (4080 bytes) go to @new and 103 (4120 bytes) to
		// AllocateLargeBlock.
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.apc*)_D0;
	}
	/// <summary>
	/// Pairs F and G repeat the pattern: ftj feeds fth, and ftp feeds ftn.
	/// </summary>
	internal static unsafe void ComputeSqrtTwoF()
	{
		ftj = System.Math.Sqrt(2.0);
	}
	internal static unsafe void ComputeInverseSqrtTwoF()
	{
		fth = 1.0 / ftj;
	}
	internal static unsafe void ComputeSqrtTwoG()
	{
		ftp = System.Math.Sqrt(2.0);
	}
	internal static unsafe void ComputeInverseSqrtTwoG()
	{
		ftn = 1.0 / ftp;
	}
	/// <summary>
	/// The same pointer goes to nnf both as the list block and as its std.apu* view.
	/// </summary>
	internal static unsafe void DestroyPairNode(std.apm* a)
	{
		std.apm* @this = a;
		nnf((std.Block16Slot60*)@this, (std.apu*)a);
	}
	/// <summary>
	/// Compares only the first 8 bytes of each struct and returns true when they differ, marshalled
	/// as one byte.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsNotEqualPointer(std.aoa* a, std.aoa* _Right)
	{
		return (sbyte)((byte)((*(long*)a == *(long*)_Right) ? 1 : 0) == 0 ? 1 : 0) != 0;
	}
	/// <summary>
	/// The first 8 bytes of a hold a GCHandle's value. Casting that to GCHandle and reading Target
	/// returns the stored logger, or null if none was set yet. A slot of 0, as FreeLoggerHandle
	/// leaves it, makes the cast throw InvalidOperationException. A target that is not an ILog
	/// throws InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe log4net.ILog GetLogger(app* a)
	{
		IntPtr _Result;
		_Result = new IntPtr(*(long*)a);
		GCHandle _D0 = (GCHandle)_Result;
		return (log4net.ILog)_D0.Target;
	}
	/// <summary>
	/// The same handle lookup as GetLogger, cast to IUserLog instead.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Cyvovo.Core.Log.IUserLog GetUserLog(akz* a)
	{
		IntPtr _Result;
		_Result = new IntPtr(*(long*)a);
		GCHandle _D0 = (GCHandle)_Result;
		return (Cyvovo.Core.Log.IUserLog)_D0.Target;
	}
	internal static unsafe void ClearShapeValueRange(std.NativeBlock07* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.ShapeValue** A_0, Cyvovo.Beldalio.Core.IO.FeatureConverter.ShapeValue** A_1)
	{
	}
	/// <summary>
	/// The first 8 bytes are the address of the first ShapeValue pointer in the range.
	/// </summary>
	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.ShapeValue** GetShapeValueHead(std.NativeBlock07* a)
	{
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.ShapeValue**)(*(long*)a);
	}
	internal static unsafe std.OpaqueBlock48_131* AllocateShapeRecords(std.apu* a, ulong _Count)
	{
		// 384307168202282325 is the floor of (2^64 - 1) / 48, so 48-byte records never wrap the
		// multiply.
		if (_Count > 384307168202282325uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 48;
		void* _D0;
		// For example, 85 records take 4080 bytes through @new, while 86 take 4128 bytes through
		// AllocateLargeBlock.
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.OpaqueBlock48_131*)_D0;
	}
	/// <summary>
	/// Forwards the range [_First, _Last) and _Dest to UninitializedCopyShapeValues and returns what UninitializedCopyShapeValues returns.
	/// </summary>
	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.ShapeValue** CopyShapeValueRange(std.NativeBlock07* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.ShapeValue** _First, Cyvovo.Beldalio.Core.IO.FeatureConverter.ShapeValue** _Last, Cyvovo.Beldalio.Core.IO.FeatureConverter.ShapeValue** _Dest)
	{
		return UninitializedCopyShapeValues(_First, _Last, _Dest, (std.hd*)a);
	}
	/// <summary>
	/// DestroyApyNode and DestroyAqaNode both forward to nnq through the std.apz* view.
	/// </summary>
	internal static unsafe void DestroyApyNode(std.apy* a)
	{
		std.apy* @this = a;
		nnq((std.apz*)@this);
	}
	internal static unsafe void DestroyAqaNode(std.aqa* a)
	{
		std.aqa* @this = a;
		nnq((std.apz*)@this);
	}
	/// <summary>
	/// Pair J: fwt, then fwr as its reciprocal.
	/// </summary>
	internal static unsafe void ComputeSqrtTwoJ()
	{
		fwt = System.Math.Sqrt(2.0);
	}
	internal static unsafe void ComputeInverseSqrtTwoJ()
	{
		fwr = 1.0 / fwt;
	}
	/// <summary>
	/// The same 8-byte pointer-array scheme as AllocateBaseSrcAttributePointers, for
	/// ConnectToRefLinkTableEntry pointers.
	/// </summary>
	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.ConnectToRefLinkTableEntry** AllocateConnectToRefLinkPointers(std.ans* a, ulong _Count)
	{
		if (_Count > 2305843009213693951uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 8;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.ConnectToRefLinkTableEntry**)_D0;
	}
	internal static unsafe void ClearFeature2RefLinkDestinationRange(std.apl* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkDestination** _First, Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkDestination** _Last)
	{
	}
	/// <summary>
	/// The same limit and size split again, here for Feature2RefLinkDestination pointers.
	/// </summary>
	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkDestination** AllocateFeature2RefLinkDestinationPointers(std.aqc* a, ulong _Count)
	{
		if (_Count > 2305843009213693951uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 8;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkDestination**)_D0;
	}
	/// <summary>
	/// npq receives one pointer twice, as the std.Block16Slot79* list and as the std.aqq* view.
	/// </summary>
	internal static unsafe void DetachNodeList(std.aqg* a)
	{
		std.aqg* @this = a;
		npq((std.Block16Slot79*)@this, (std.aqq*)a);
	}
	/// <summary>
	/// DestroyPairMapNode and DestroyIteratorBase make the same npn call, one through a local and
	/// one directly.
	/// </summary>
	internal static unsafe void DestroyPairMapNode(std.aow* a)
	{
		std.aow* @this = a;
		npn((std.Block16Slot94*)@this, (std.aqo*)a);
	}
	internal static unsafe void DestroyIteratorBase(std.aoc* a)
	{
		npn((std.Block16Slot94*)a, (std.aqo*)a);
	}
	internal static unsafe std.Block8Slot27* InitializeListHead(std.Block8Slot27* a, std.aqm* _Pnode, std.Block16Slot79* _Plist)
	{
		*(long*)a = (long)_Pnode;
		return a;
	}
	/// <summary>
	/// Overwrites the stored position with whatever nps returns for the same object.
	/// </summary>
	internal static unsafe void ResetIteratorToHead(std.aoc* a)
	{
		*(long*)a = (long)nps((std.aqo*)a);
	}
	internal static unsafe std.aog* AllocateListNodes96(std.aqo* a, ulong _Count)
	{
		if (_Count > 192153584101141162uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 96;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.aog*)_D0;
	}
	internal static unsafe std.aqm* AllocateSeqNodes56(std.aqq* a, ulong _Count)
	{
		// 329406144173384850 is the floor of (2^64 - 1) / 56. For example, 73 nodes take 4088
		// bytes through @new, and 74 take 4144 through AllocateLargeBlock.
		if (_Count > 329406144173384850uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 56;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.aqm*)_D0;
	}
	/// <summary>
	/// Queue node and queue head go to different routines, nqn and nqo.
	/// </summary>
	internal static unsafe void DestroyQueueNode(std.aqz* a)
	{
		std.aqz* @this = a;
		nqn((std.aqw*)@this);
	}
	internal static unsafe void DestroyQueueHead(std.ara* a)
	{
		std.ara* @this = a;
		nqo((std.aqy*)@this);
	}
	/// <summary>
	/// Pair K: fxd holds the square root of 2, and fxb its reciprocal.
	/// </summary>
	internal static unsafe void ComputeSqrtTwoK()
	{
		fxd = System.Math.Sqrt(2.0);
	}
	internal static unsafe void ComputeInverseSqrtTwoK()
	{
		fxb = 1.0 / fxd;
	}
	internal static unsafe void DestroyTreeHead(std.ard* a)
	{
		nry((std.Block16Slot61*)a, (std.arl*)a);
	}
	/// <summary>
	/// GetProgressItem and GetProgressItemAlternate do the same GCHandle lookup, with the same
	/// InvalidOperationException on a zeroed slot.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Cyvovo.Core.UI.Progress.IProgressItem GetProgressItem(aky* a)
	{
		IntPtr _Result;
		_Result = new IntPtr(*(long*)a);
		GCHandle _D0 = (GCHandle)_Result;
		return (Cyvovo.Core.UI.Progress.IProgressItem)_D0.Target;
	}
	[SecuritySafeCritical]
	internal static unsafe Cyvovo.Core.UI.Progress.IProgressItem GetProgressItemAlternate(aky* a)
	{
		IntPtr _Result;
		_Result = new IntPtr(*(long*)a);
		GCHandle _D0 = (GCHandle)_Result;
		return (Cyvovo.Core.UI.Progress.IProgressItem)_D0.Target;
	}
	/// <summary>
	/// Only the target of the existing handle changes; the handle value stored in a stays the same.
	/// The slot must already hold a handle from AllocateLoggerHandle.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe app* SetLogger(app* a, log4net.ILog t)
	{
		IntPtr _Result;
		_Result = new IntPtr(*(long*)a);
		GCHandle _D0 = (GCHandle)_Result;
		_D0.Target = t;
		return a;
	}
	/// <summary>
	/// After freeing, the slot is set to 0, so a later Get fails with InvalidOperationException
	/// instead of using a freed handle. A second Free on the zeroed slot throws as well.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeLoggerHandle(app* a)
	{
		IntPtr _Result;
		_Result = new IntPtr(*(long*)a);
		GCHandle _D0 = (GCHandle)_Result;
		_D0.Free();
		*(long*)a = 0;
	}
	/// <summary>
	/// GCHandle.Alloc(null) makes a normal handle with no target yet, which SetLogger fills later.
	/// The handle's value, not an object address, is what goes into the slot.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe app* AllocateLoggerHandle(app* a)
	{
		IntPtr _Result;
		_Result = (IntPtr)GCHandle.Alloc(null);
		*(long*)a = (long)_Result.ToPointer();
		return a;
	}
	/// <summary>
	/// Replaces the user log the existing handle refers to; requires a slot filled by
	/// AllocateUserLogHandle.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe akz* SetUserLog(akz* a, Cyvovo.Core.Log.IUserLog t)
	{
		IntPtr _Result;
		_Result = new IntPtr(*(long*)a);
		GCHandle _D0 = (GCHandle)_Result;
		_D0.Target = t;
		return a;
	}
	/// <summary>
	/// Like AllocateLoggerHandle, this starts with a null target and leaves it to SetUserLog to
	/// fill in.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe akz* AllocateUserLogHandle(akz* a)
	{
		IntPtr _Result;
		_Result = (IntPtr)GCHandle.Alloc(null);
		*(long*)a = (long)_Result.ToPointer();
		return a;
	}
	/// <summary>
	/// The int pointer goes to nrs unchanged.
	/// </summary>
	internal static unsafe void AssignValueFromPointer(std.NativeBlock22* a, int* _Val)
	{
		std.NativeBlock22* @this = a;
		nrs(a, _Val);
	}
	/// <summary>
	/// One 8-byte copy, from a into b.
	/// </summary>
	internal static unsafe std.arb* CopyDpIterator(std.NativeBlock22* a, std.arb* b)
	{
		*(long*)b = *(long*)a;
		return b;
	}
	internal static unsafe std.OpaqueBlock48_132* AllocateRecords48(std.arl* a, ulong _Count)
	{
		// Same 48-byte limit and 4096-byte split as AllocateShapeRecords.
		if (_Count > 384307168202282325uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 48;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.OpaqueBlock48_132*)_D0;
	}
	/// <summary>
	/// The two node kinds share nsh as their teardown.
	/// </summary>
	internal static unsafe void DestroyArpNode(std.arp* a)
	{
		std.arp* @this = a;
		nsh((std.arq*)@this);
	}
	internal static unsafe void DestroyArsNode(std.ars* a)
	{
		std.ars* @this = a;
		nsh((std.arq*)@this);
	}
	internal static unsafe void ComputeSqrtTwoM()
	{
		fxo = System.Math.Sqrt(2.0);
	}
	internal static unsafe void ComputeInverseSqrtTwoM()
	{
		fxm = 1.0 / fxo;
	}
	internal static unsafe void DestroyAryNode(std.ary* a)
	{
		std.ary* @this = a;
		nsy(a);
	}
	/// <summary>
	/// DestroyArzNode adds nothing of its own; all the work is in DestroyArzBlock.
	/// </summary>
	internal static unsafe void DestroyArzNode(std.arz* a)
	{
		std.arz* @this = a;
		DestroyArzBlock(a);
	}
	/// <summary>
	/// nti must work on the stored block before delete frees it as 32 bytes; swapping the two calls
	/// would pass freed memory to nti.
	/// </summary>
	internal static unsafe void DestroyArzBlock(std.arz* a)
	{
		nti((std.asg*)a, *(long*)a);
		delete((void*)(*(long*)a), 32uL);
	}
	internal static unsafe std.ase* InitializeAseIterator(std.ase* a, std.asc* _Pnode, std.asd* _Plist)
	{
		*(long*)a = (long)_Pnode;
		return a;
	}
	internal static unsafe std.art* AllocatePointerArray8(std.asf* a, ulong _Count)
	{
		if (_Count > 2305843009213693951uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 8;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.art*)_D0;
	}
	internal static unsafe std.asc* AllocateNodeArray32(std.asg* a, ulong _Count)
	{
		// 576460752303423487 is 2^59 - 1, so the size is at most 2^64 - 32. For example, 127 nodes
		// (4064 bytes) use @new, and 128 (exactly 4096) use AllocateLargeBlock.
		if (_Count > 576460752303423487uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 32;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.asc*)_D0;
	}
	internal static unsafe void ClearAsjNode(std.Block16Slot112* a)
	{
	}
	internal static unsafe void DestroyAskNode(std.ask* a)
	{
		ntq((std.asl*)a);
	}
	/// <summary>
	/// As in ReleaseClearGuardBlock, a zero pointer skips FreeArvBlock.
	/// </summary>
	internal static unsafe void ReleaseArvGuardBlock(std.arv._Clear_guard* a)
	{
		ulong _Ptr = (ulong)(*(long*)a);
		if (_Ptr != 0)
		{
			FreeArvBlock(_Ptr);
		}
	}
	/// <summary>
	/// Pair O: fyk, then fyi.
	/// </summary>
	internal static unsafe void ComputeSqrtTwoO()
	{
		fyk = System.Math.Sqrt(2.0);
	}
	internal static unsafe void ComputeInverseSqrtTwoO()
	{
		fyi = 1.0 / fyk;
	}
	internal static unsafe void DestroyAspNode(std.asp* a)
	{
		std.asp* @this = a;
		nus((std.Block16Slot93*)@this, (std.asv*)a);
	}
	/// <summary>
	/// Maps type and topology level to an nvdb part type. Values 2 to 5 map to Direction, Postal,
	/// Address and ExternalReference whatever the level. Type 1 gives ExternalReference at a
	/// nonzero level and Address at level 0. Type 0 and any other value give Direction at a nonzero
	/// level and Postal at level 0. For example, type 0 with level 0 gives Postal, type 1 with
	/// level 2 gives ExternalReference, and type 9 with level 1 gives Direction.
	/// </summary>
	internal static nvdb.RefLinkPartType ConvertRefLinkPartType(Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.RefLinkPartTypeEnum type, int topologyLevel)
	{
		nvdb.RefLinkPartType _0;
		switch ((int)type)
		{
		// Returns straight away, with the same result the default branch gives.
		case 0:
			nvdb.RefLinkPartType _D0;
			if (topologyLevel != 0)
			{
				_D0 = nvdb.RefLinkPartType.Direction;
			}
			else
			{
				_D0 = nvdb.RefLinkPartType.Postal;
			}
			nvdb.RefLinkPartType result = _D0;
			return result;
		case 1:
			nvdb.RefLinkPartType _D2;
			if (topologyLevel != 0)
			{
				_D2 = nvdb.RefLinkPartType.ExternalReference;
			}
			else
			{
				_D2 = nvdb.RefLinkPartType.Address;
			}
			_0 = _D2;
			break;
		case 2:
			_0 = nvdb.RefLinkPartType.Direction;
			break;
		case 3:
			_0 = nvdb.RefLinkPartType.Postal;
			break;
		case 4:
			_0 = nvdb.RefLinkPartType.Address;
			break;
		case 5:
			_0 = nvdb.RefLinkPartType.ExternalReference;
			break;
		default:
			nvdb.RefLinkPartType _D3;
			if (topologyLevel != 0)
			{
				_D3 = nvdb.RefLinkPartType.Direction;
			}
			else
			{
				_D3 = nvdb.RefLinkPartType.Postal;
			}
			_0 = _D3;
			break;
		}
		return _0;
	}
	internal static unsafe std.ast* AllocateRuleEntries72(std.asv* a, ulong _Count)
	{
		// 256204778801521550 is the floor of (2^64 - 1) / 72. For example, 56 entries take 4032
		// bytes through @new, and 57 take 4104 through AllocateLargeBlock.
		if (_Count > 256204778801521550uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 72;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.ast*)_D0;
	}
	internal static unsafe void DestroyAszNode(std.asz* a)
	{
		std.asz* @this = a;
		nuy((std.asy*)@this);
	}
	internal static unsafe void ComputeSqrtTwoQ()
	{
		fyv = System.Math.Sqrt(2.0);
	}
	internal static unsafe void ComputeInverseSqrtTwoQ()
	{
		fyt = 1.0 / fyv;
	}
	/// <summary>
	/// nwf gets the node both as the list block and as its std.atg* view.
	/// </summary>
	internal static unsafe void DestroyAoyNode(std.aoy* a)
	{
		std.aoy* @this = a;
		nwf((std.Block16Slot59*)@this, (std.atg*)a);
	}
	internal static unsafe void DestroyAplNode(std.apl* a)
	{
		nwb(a);
	}
	/// <summary>
	/// A third 48-byte allocator with the same limit of 384307168202282325 and the same 4096-byte
	/// split.
	/// </summary>
	internal static unsafe std.OpaqueBlock48_130* AllocateSomeRecords48(std.atg* a, ulong _Count)
	{
		if (_Count > 384307168202282325uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 48;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.OpaqueBlock48_130*)_D0;
	}
	/// <summary>
	/// Both node kinds tear down through nwo.
	/// </summary>
	internal static unsafe void DestroyAtkNode(std.atk* a)
	{
		std.atk* @this = a;
		nwo((std.atl*)@this);
	}
	internal static unsafe void DestroyAtmNode(std.atm* a)
	{
		std.atm* @this = a;
		nwo((std.atl*)@this);
	}
	/// <summary>
	/// Pairs S and T: fze feeds fzc, and fzp feeds fzn.
	/// </summary>
	internal static unsafe void ComputeSqrtTwoS()
	{
		fze = System.Math.Sqrt(2.0);
	}
	internal static unsafe void ComputeInverseSqrtTwoS()
	{
		fzc = 1.0 / fze;
	}
	internal static unsafe void ComputeSqrtTwoT()
	{
		fzp = System.Math.Sqrt(2.0);
	}
	internal static unsafe void ComputeInverseSqrtTwoT()
	{
		fzn = 1.0 / fzp;
	}
	/// <summary>
	/// nxx receives one pointer as both the list and its std.atx* view.
	/// </summary>
	internal static unsafe void DestroyAtqNode(std.atq* a)
	{
		std.atq* @this = a;
		nxx((std.Block16Slot92*)@this, (std.atx*)a);
	}
	internal static unsafe void DestroyAnvNode(std.anv* a)
	{
		std.anv* @this = a;
		nxp(a);
	}
	internal static unsafe std.Block8Slot38* InitializeAtoIterator(std.Block8Slot38* a, std.atu* _Pnode, std.Block16Slot92* _Plist)
	{
		*(long*)a = (long)_Pnode;
		return a;
	}
	internal static unsafe void ClearSrcNameValueRange(std.anv* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.SrcNameValue** _First, Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.SrcNameValue** _Last)
	{
	}
	/// <summary>
	/// Copies the single 8-byte position from a to b.
	/// </summary>
	internal static unsafe std.Block8Slot45* CopyAtnIterator(std.OpaqueBlock8_114* a, std.Block8Slot45* b)
	{
		*(long*)b = *(long*)a;
		return b;
	}
	/// <summary>
	/// Pointer array for SrcNameValue entries: 511 pointers stay under 4096 bytes, and 512 move to
	/// AllocateLargeBlock.
	/// </summary>
	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.SrcNameValue** AllocateSrcNameValuePointers(std.atw* a, ulong _Count)
	{
		if (_Count > 2305843009213693951uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 8;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.SrcNameValue**)_D0;
	}
	/// <summary>
	/// Same 72-byte sizing as AllocateRuleEntries72.
	/// </summary>
	internal static unsafe std.atu* AllocateEntries72(std.atx* a, ulong _Count)
	{
		if (_Count > 256204778801521550uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 72;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.atu*)_D0;
	}
	internal static unsafe void DestroyAudNode(std.aud* a)
	{
		std.aud* @this = a;
		nyr((std.auc*)@this);
	}
	/// <summary>
	/// Pair U: gab is written first, then fzz reads it.
	/// </summary>
	internal static unsafe void ComputeSqrtTwoU()
	{
		gab = System.Math.Sqrt(2.0);
	}
	internal static unsafe void ComputeInverseSqrtTwoU()
	{
		fzz = 1.0 / gab;
	}
	/// <summary>
	/// The same lookup pattern as GetLogger, for the ConversionRuleChangeDetector. The Alternate
	/// version below is the same.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionRuleChangeDetector GetConversionRuleChangeDetector(auk* a)
	{
		IntPtr _Result;
		_Result = new IntPtr(*(long*)a);
		GCHandle _D0 = (GCHandle)_Result;
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionRuleChangeDetector)_D0.Target;
	}
	[SecuritySafeCritical]
	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionRuleChangeDetector GetConversionRuleChangeDetectorAlternate(auk* a)
	{
		IntPtr _Result;
		_Result = new IntPtr(*(long*)a);
		GCHandle _D0 = (GCHandle)_Result;
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionRuleChangeDetector)_D0.Target;
	}
	/// <summary>
	/// Swaps the handle's target for t and leaves the stored handle value unchanged.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe auk* SetConversionRuleChangeDetector(auk* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionRuleChangeDetector t)
	{
		IntPtr _Result;
		_Result = new IntPtr(*(long*)a);
		GCHandle _D0 = (GCHandle)_Result;
		_D0.Target = t;
		return a;
	}
	/// <summary>
	/// Frees the handle and zeroes the slot, so later lookups throw rather than touch a freed
	/// handle.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeConversionRuleChangeDetectorHandle(auk* a)
	{
		IntPtr _Result;
		_Result = new IntPtr(*(long*)a);
		GCHandle _D0 = (GCHandle)_Result;
		_D0.Free();
		*(long*)a = 0;
	}
	/// <summary>
	/// Creates an empty handle for SetConversionRuleChangeDetector to fill.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe auk* AllocateConversionRuleChangeDetectorHandle(auk* a)
	{
		IntPtr _Result;
		_Result = (IntPtr)GCHandle.Alloc(null);
		*(long*)a = (long)_Result.ToPointer();
		return a;
	}
	internal static unsafe void DestroyAulNode(std.aul* a)
	{
		std.aul* @this = a;
		nzo(a);
	}
	internal static unsafe void DestroyAumNode(std.aum* a)
	{
		std.aum* @this = a;
		nzr(a);
	}
	internal static unsafe std.auq* InitializeAuqIterator(std.auq* a, std.aun* _Pnode, std.aup* _Plist)
	{
		*(long*)a = (long)_Pnode;
		return a;
	}
	/// <summary>
	/// 8-byte pointer array with the usual 2^61 - 1 count limit.
	/// </summary>
	internal static unsafe std.auf* AllocatePointerArrayAur(std.aur* a, ulong _Count)
	{
		if (_Count > 2305843009213693951uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 8;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.auf*)_D0;
	}
	/// <summary>
	/// Same 56-byte sizing as AllocateSeqNodes56.
	/// </summary>
	internal static unsafe std.aun* AllocateNodes56(std.aus* a, ulong _Count)
	{
		if (_Count > 329406144173384850uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 56;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.aun*)_D0;
	}
	internal static unsafe void ClearAuuNode(std.Block16Slot128* a)
	{
	}
	/// <summary>
	/// A zero pointer in the guard skips FreeAuhBlock.
	/// </summary>
	internal static unsafe void ReleaseAuhGuardBlock(std.auh._Clear_guard* a)
	{
		ulong _Ptr = (ulong)(*(long*)a);
		if (_Ptr != 0)
		{
			FreeAuhBlock(_Ptr);
		}
	}
	internal static unsafe void DestroyAvcNode(std.avc* a)
	{
		std.avc* @this = a;
		oaz(a);
	}
	/// <summary>
	/// Like DestroyArzNode, this only hands off to DestroyAvdBlock.
	/// </summary>
	internal static unsafe void DestroyAvdNode(std.avd* a)
	{
		std.avd* @this = a;
		DestroyAvdBlock(a);
	}
	/// <summary>
	/// obm works on the stored block before delete frees its 32 bytes; that order is required.
	/// </summary>
	internal static unsafe void DestroyAvdBlock(std.avd* a)
	{
		std.avd* @this = a;
		obm((std.avj*)@this, *(long*)a);
		delete((void*)(*(long*)a), 32uL);
	}
	internal static unsafe std.avh* InitializeAvhIterator(std.avh* a, std.ave* _Pnode, std.avg* _Plist)
	{
		*(long*)a = (long)_Pnode;
		return a;
	}
	/// <summary>
	/// Another 8-byte pointer array with the same limits.
	/// </summary>
	internal static unsafe std.auy* AllocatePointerArrayAvi(std.avi* a, ulong _Count)
	{
		if (_Count > 2305843009213693951uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 8;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.auy*)_D0;
	}
	/// <summary>
	/// The same 32-byte sizing as AllocateNodeArray32, with the same 127/128 split.
	/// </summary>
	internal static unsafe std.ave* AllocateNodeArray32Avj(std.avj* a, ulong _Count)
	{
		if (_Count > 576460752303423487uL)
		{
			ThrowBadArrayNewLength();
		}
		ulong _Size = _Count * 32;
		void* _D0;
		if (_Size >= 4096)
		{
			void* _Result;
			_Result = AllocateLargeBlock(_Size);
			_D0 = _Result;
		}
		else if (_Size != 0)
		{
			void* _Result;
			_Result = @new(_Size);
			_D0 = _Result;
		}
		else
		{
			_D0 = null;
		}
		return (std.ave*)_D0;
	}
	internal static unsafe void ClearAvmNode(std.Block16Slot122* a)
	{
	}
	internal static unsafe void DestroyAvnNode(std.avn* a)
	{
		std.avn* @this = a;
		obt((std.avo*)@this);
	}
	/// <summary>
	/// A zero pointer in the guard skips FreeAvaBlock.
	/// </summary>
	internal static unsafe void ReleaseAvaGuardBlock(std.ava._Clear_guard* a)
	{
		ulong _Ptr = (ulong)(*(long*)a);
		if (_Ptr != 0)
		{
			FreeAvaBlock(_Ptr);
		}
	}
	/// <summary>
	/// Pair Y: gba, then gay.
	/// </summary>
	internal static unsafe void ComputeSqrtTwoY()
	{
		gba = System.Math.Sqrt(2.0);
	}
	internal static unsafe void ComputeInverseSqrtTwoY()
	{
		gay = 1.0 / gba;
	}
	internal static unsafe void DestroyAvtNode(std.avt* a)
	{
		std.avt* @this = a;
		ofe((std.Block16Slot91*)@this, (std.awx*)a);
	}
	/// <summary>
	/// Each of these five destroy helpers forwards to its own routine: odq, odt, odv, ody and oea.
	/// </summary>
	internal static unsafe void DestroyAwiNode(std.awi* a)
	{
		std.awi* @this = a;
		odq(a);
	}
	internal static unsafe void DestroyAwjNode(std.awj* a)
	{
		std.awj* @this = a;
		odt(a);
	}
	internal static unsafe void DestroyAwkNode(std.awk* a)
	{
		std.awk* @this = a;
		odv(a);
	}
	internal static unsafe void DestroyAwlNode(std.awl* a)
	{
		std.awl* @this = a;
		ody(a);
	}
	internal static unsafe void DestroyAwmNode(std.NativeBlock36* a)
	{
		std.NativeBlock36* @this = a;
		oea(a);
	}
	/// <summary>
	/// The first 8 bytes give the address of the first ConversionTableEntry pointer.
	/// </summary>
	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionTableEntry** GetConversionTableEntryHead(std.avu* a)
	{
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionTableEntry**)(*(long*)a);
	}
	internal static unsafe void DestroyConversionTableEntries(std.avu* a)
	{
		std.avu* @this = a;
		oec(a);
	}
	/// <summary>
	/// The same free-and-zero sequence as FreeLoggerHandle, for the conversion table handle.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeConversionTableHandle(fy* a)
	{
		IntPtr _Result;
		_Result = new IntPtr(*(long*)a);
		GCHandle _D0 = (GCHandle)_Result;
		_D0.Free();
		*(long*)a = 0;
	}
	/// <summary>
	/// Creates a handle with a null target and stores its value in the first 8 bytes of a.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe fy* AllocateConversionTableHandle(fy* a)
	{
		IntPtr _Result;
		_Result = (IntPtr)GCHandle.Alloc(null);
		*(long*)a = (long)_Result.ToPointer();
		return a;
	}
	internal static unsafe void ClearAwmRange(std.NativeBlock36* a, std.awf* _First, std.awf* _Last)
	{
	}
	internal static unsafe void ClearConversionTableEntryRange(std.avu* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionTableEntry** _First, Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionTableEntry** _Last)
	{
	}
	/// <summary>
	/// Only _Pnode is stored; _Plist does not appear in the iterator.
	/// </summary>
	internal static unsafe std.awb* InitializeAwbIterator(std.awb* a, std.aws* _Pnode, std.awz* _Plist)
	{
		*(long*)a = (long)_Pnode;
		return a;
	}
}
