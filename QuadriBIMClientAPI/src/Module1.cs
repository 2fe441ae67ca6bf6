/*
 * Provides flat static helpers behind native-style containers, iterators, allocators and
 * callbacks. Most take raw pointers and either return them unchanged, reinterpret them as another
 * pointer type, or read or write the first pointer-sized word they point to. Several families
 * share that first-word convention: iterators compare equal when their stored node addresses
 * match, handles move by copying the word and zeroing the source, and exchange helpers store a new
 * word and return the old one. Size helpers check a count against the largest value whose byte
 * size still fits in 64 bits before multiplying. A few bridges reach managed code, turning
 * GCHandle values stored in native records back into objects and forwarding certificate strings to
 * the login singleton. Many of the rest, including the server callbacks and query visitors, have
 * empty bodies or return fixed values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using QuadriBIMClientAPI;
using QuadriBIMClientAPI.Utils;

internal partial class Module1
{

	/// <summary>
	/// Returns its argument unchanged; the other PassThrough helpers here have the same shape and
	/// differ only in pointer type.
	/// </summary>
	internal unsafe static std.SlotNode* PassThroughPointer(std.SlotNode* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Empty body: nothing is freed and neither the allocator nor the node is touched.
	/// </summary>
	internal unsafe static void ReleaseSlot(std.SlotAllocator* __/*unnamed*/, std.SlotNode* _Ptr)
	{
	}

	/// <summary>
	/// Writes the address _This_arg into the first pointer-sized word of e, the word
	/// LoadTupleAddress reads back, and returns e so the call can be chained.
	/// </summary>
	internal unsafe static std.TupleStorage* StoreAddressInto(std.TupleStorage* e, std._Exact_args_t __/*unnamed*/, int* _This_arg)
	{
		*(nint*)e = (nint)_This_arg;
		return e;
	}

	internal unsafe static void* ToVoidPointer(std.RebindAllocator* _It)
	{
		return _It;
	}

	internal unsafe static std.UniqueHandle** PassThroughPointerRef(std.UniqueHandle** _Arg)
	{
		return _Arg;
	}

	internal unsafe static int* PassThroughIntPointer(int* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies one int from e into _Ptr; the allocator argument is never read, so no allocation
	/// happens here.
	/// </summary>
	internal unsafe static void CopyIntValue(std.IntAllocator* __/*unnamed*/, int* _Ptr, int* e)
	{
		*_Ptr = *e;
	}

	internal unsafe static void DestroyIntSlot(std.PointerAllocator* __/*unnamed*/, int* _Ptr)
	{
	}

	internal unsafe static fmt.v7.FormatBuffer* PassThroughBuffer(fmt.v7.FormatBuffer* val)
	{
		return val;
	}

	/// <summary>
	/// Reads the old pointer before writing, so the call stores *_New_val and returns the previous
	/// *_Val; if both arguments name the same slot, the slot is unchanged and its value is
	/// returned.
	/// </summary>
	internal unsafe static std.BlockHandle* ExchangePointer(std.BlockHandle** _Val, void** _New_val)
	{
		long e = *(nint*)_Val;
		*(nint*)_Val = *(nint*)_New_val;
		return (std.BlockHandle*)e;
	}

	internal unsafe static int* IdentityIntPointer(int* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static void ReleaseBlock(std.BlockAllocator* e, std.BlockHandle* _Ptr)
	{
	}

	/// <summary>
	/// Swaps through a temporary, so aliased arguments leave the value as it was.
	/// </summary>
	internal unsafe static void SwapInts(int* _Left, int* _Right)
	{
		int e = *_Left;
		*_Left = *_Right;
		*_Right = e;
	}

	internal unsafe static int* AsIntPointer(std.SlotNode* _Val)
	{
		return (int*)_Val;
	}

	internal unsafe static std.BlockHandle** PassThroughRefHandle(std.BlockHandle** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void AssignHandle(std.BlockHandle** _Obj, std.BlockHandle** e)
	{
		*(nint*)_Obj = *(nint*)e;
	}

	internal unsafe static std.BlockHandle** PassThroughHandleSlot(std.BlockHandle** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Reads the first word of the deleter as p, then passes the deleter itself, reinterpreted as a
	/// slot allocator, together with p and n to ResolveNodeAt, which supplies the whole result.
	/// </summary>
	internal unsafe static std.BlockHandle* ResolveNode(std.NodeDeleter* e, std.SlotNode* n)
	{
		long p = *(nint*)e;
		return ResolveNodeAt((std.SlotAllocator*)e, p, n);
	}

	internal unsafe static std.AddressHolder* StoreAddress(std.AddressHolder* e, int* _Arg)
	{
		*(nint*)e = (nint)_Arg;
		return e;
	}

	/// <summary>
	/// Inverse of StoreAddressInto: reads the address held in the tuple's first word and returns it
	/// as an int pointer.
	/// </summary>
	internal unsafe static int* LoadTupleAddress(std.TupleStorage* _Tuple)
	{
		return (int*)*(nint*)_Tuple;
	}

	/// <summary>
	/// Sorts the three ints in place into ascending order by comparing the values with &lt;
	/// directly. Example 3,1,2: the first pair swaps to give 1,3,2; 2 &lt; 3 moves 3 to the end
	/// giving 1,2,3; 2 &lt; 1 fails, so the result is 1,2,3.
	/// </summary>
	internal unsafe static void OrderThreeElements(int* _First, int* _Mid, int* _Last, std.IntLess _Pred)
	{
		int e, n, p;
		int r = *_Mid;
		e = *_First;
		// First step: after this block *_First is no greater than *_Mid.
		if (r < e)
		{
			int s = r;
			*_Mid = e;
			*_First = s;
		}
		p = *_Last;
		// A smaller last value is swapped into the middle; because it may also be smaller than the
		// first, the first pair is compared again inside this block.
		if (p < *_Mid)
		{
			n = p;
			*_Last = *_Mid;
			*_Mid = n;
			e = *_First;
			if (n < e)
			{
				*_Mid = e;
				*_First = n;
			}
		}
	}

	internal unsafe static void SwapIntValues(int* _Left, int* _Right)
	{
		int e = *_Left;
		*_Left = *_Right;
		*_Right = e;
	}

	internal unsafe static void* AsVoidPointer(std.SlotNode* _It)
	{
		return _It;
	}

	internal unsafe static std.SlotNode* PassThroughNode(std.SlotNode* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.TupleStorage* PassThroughTuple(std.TupleStorage* _Arg)
	{
		return _Arg;
	}

	internal unsafe static sbyte* LoadCharPointer(fmt.v7.FormatBuffer* e)
	{
		return (sbyte*)*(nint*)e;
	}

	/// <summary>
	/// Rounds the base-2 logarithm up by taking the floor of _Value - 1 and adding one: 8 gives
	/// FloorLog2(7) + 1 = 3, 9 gives FloorLog2(8) + 1 = 4.
	/// </summary>
	internal static uint CeilingLog2(ulong _Value)
	{
		return FloorLog2(_Value - 1ul) + 1u;
	}

	internal static ulong ScaleByRecordSize(ulong _Count)
	{
		// The bound is ulong.MaxValue / 48 rounded down, the largest count whose product with 48
		// still fits in 64 bits, so the multiplication below cannot wrap.
		if (_Count > 384307168202282325ul)
		{
			ThrowLengthError();
		}

		return _Count * 48ul;
	}

	internal unsafe static void* os_address_of(Na_TransactionSet* ptr)
	{
		return ptr;
	}

	internal unsafe static std.ListLinkRef* ConvertHgToGj(std.ListRef* e)
	{
		return (std.ListLinkRef*)e;
	}

	internal unsafe static std.ListLinkRef* ConvertClToGj(std.ContainerImpl* e)
	{
		return (std.ListLinkRef*)e;
	}

	internal unsafe static std.RawPointer* PassThroughHandle(std.RawPointer* _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareHandles(std.RawPointer* _Lhs, std.RawPointer* _Rhs)
	{
		// Reports equality for any pair of arguments without reading either pointer.
		return true;
	}

	internal unsafe static std.NodePointer* PassThroughStorage(std.NodePointer* _Val)
	{
		return _Val;
	}

	internal unsafe static void MoveHandleSlot(std.RawPointer* _Left, std.RawPointer* _Right)
	{
	}

	internal unsafe static void ReleaseStreamingToolkit(os_streaming_toolkit* e)
	{
		// Ignores e and calls the global exit routine; StartStreamingToolkit calls the matching
		// init routine and returns e unchanged, so the object serves only as a marker for that
		// init and exit pair.
		os_exit_streaming_toolkit();
	}

	internal unsafe static os_streaming_toolkit* StartStreamingToolkit(os_streaming_toolkit* e)
	{
		os_init_streaming_toolkit();
		return e;
	}

	internal unsafe static void delete(void* A_0, void* A_1, Placement.__clr_placement_new_t A_2)
	{
	}

	/// <summary>
	/// Placement form: allocates nothing, ignores size and tag, and returns _Where for construction
	/// in place.
	/// </summary>
	internal unsafe static void* PlacementNew(ulong size, void* _Where, Placement.__clr_placement_new_t tag)
	{
		return _Where;
	}

	internal unsafe static std.NodePointer* PassThroughAllocator(std.NodePointer* _Val)
	{
		return _Val;
	}

	internal unsafe static void ReleaseHandlePair(std.RawPointer* _Left, std.RawPointer* _Right)
	{
	}

	/// <summary>
	/// Releases e and then takes _Right's contents without comparing the two pointers, unlike
	/// AssignStorage below, so passing the same object twice releases it before the take.
	/// </summary>
	internal unsafe static void MoveAssignStorage(std.NodePointer* e, std.NodePointer* _Right, std._Equal_allocators __/*unnamed*/)
	{
		ReleaseStorage(e);
		TakeContents(e, _Right);
	}

	internal unsafe static std.NodePointer* AssignStorage(std.NodePointer* e, std.NodePointer* _Right)
	{
		// The identity check keeps self-assignment from releasing the storage it is about to copy
		// from.
		if (e != _Right)
		{
			ReleaseStorage(e);
			TakeContents(e, _Right);
		}

		return e;
	}

	/// <summary>
	/// Zeroes the stored node address so the iterator points at no node.
	/// </summary>
	internal unsafe static std.NodeIterator* ResetNodePointer(std.NodeIterator* e)
	{
		*(nint*)e = 0;
		return e;
	}

	internal unsafe static std.SetIterator* ResetSetNode(std.SetIterator* e)
	{
		*(nint*)e = 0;
		return e;
	}

	/// <summary>
	/// Returns the address 28 bytes past the node the iterator stores; GetTreeHeadSlot and
	/// GetSetHeadSlot compute the same offset from their iterators.
	/// </summary>
	internal unsafe static std.ChunkHolder* GetTreeSentinel(std.NodeIterator* e)
	{
		return (std.ChunkHolder*)(*(nint*)e + 28);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsNotEqualSet(std.SetIterator* e, std.SetIterator* _Right)
	{
		// Compares only the stored node addresses, so two iterators over different containers that
		// hold the same address count as equal.
		return *(nint*)e != *(nint*)_Right;
	}

	internal unsafe static std.IteratorNode* ResetIteratorNode(std.IteratorNode* e)
	{
		*(nint*)e = 0;
		return e;
	}

	/// <summary>
	/// Hands over ownership: the held task set pointer is returned and the holder is zeroed, so the
	/// holder no longer refers to it.
	/// </summary>
	internal unsafe static Na_TaskSet* DetachTaskSet(std.TaskSetHolder* e)
	{
		long n = *(nint*)e;
		*(nint*)e = 0;
		return (Na_TaskSet*)n;
	}

	internal unsafe static std.ListContainer* MoveAssignIterator(std.ListContainer* e, std.ListContainer* _Right)
	{
		// Both sides are reinterpreted as list storage and MoveList does the transfer; e is
		// returned for chaining.
		MoveList((std.ListStorage*)e, (std.ListStorage*)_Right);
		return e;
	}

	internal unsafe static std.ValueSlot* EmplaceValue(std.ListStorage* e, std.ValueSlot* n, int* _Val)
	{
		// ConstructValue builds the int in slot n using list storage e; the slot itself is
		// returned, not e.
		ConstructValue(e, n, _Val);
		return n;
	}

	internal unsafe static std.NodeIterator* CopyTreeHandle(std.TreeBase* e, std.NodeIterator* n)
	{
		*(nint*)n = *(nint*)e;
		return n;
	}

	/// <summary>
	/// Records only the node address A_0; the header A_1 is not stored, so the iterator keeps no
	/// link to its container.
	/// </summary>
	internal unsafe static std.NodeIterator* InitNodePointer(std.NodeIterator* e, std.BlockPointer* A_0, std.TreeNodeHeader* A_1)
	{
		*(nint*)e = (nint)A_0;
		return e;
	}

	internal unsafe static std.SetIterator* InitSetNode(std.SetIterator* e, std.BlockPointer* A_0, std.TreeNodeHeader* A_1)
	{
		*(nint*)e = (nint)A_0;
		return e;
	}

	internal unsafe static std.ChunkHolder* PassThroughNodeIterator(std.ChunkHolder* _Val)
	{
		return _Val;
	}

	internal unsafe static std.ChunkHolder* GetTreeHeadSlot(std.NodeIterator* e)
	{
		return (std.ChunkHolder*)(*(nint*)e + 28);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEqualSet(std.SetIterator* e, std.SetIterator* _Right)
	{
		return *(nint*)e == *(nint*)_Right;
	}

	internal unsafe static std.SetIterator* ClearSetIterator(std.SetIterator* e)
	{
		// Passes e, reinterpreted as an iterator node, to AdvanceIteratorNode and returns e; the
		// stored address is changed by that call, not cleared here.
		AdvanceIteratorNode((std.IteratorNode*)e);
		return e;
	}

	internal unsafe static std.IteratorNode* InitIteratorNode(std.IteratorNode* e, std.BlockPointer* _Pnode, std.TreeNodeHeader* _Plist)
	{
		*(nint*)e = (nint)_Pnode;
		return e;
	}

	internal unsafe static std.TaskSetPair* CastWrapperToTx(std.TaskSetWrapper* e)
	{
		return (std.TaskSetPair*)e;
	}

	internal unsafe static std.TargetIterator* CopyLsToRt(std.SourceIterator* e, std.TargetIterator* n)
	{
		*(nint*)n = *(nint*)e;
		return n;
	}

	internal unsafe static std.ChunkHolder* GetSetHeadSlot(std.SetIterator* e)
	{
		return (std.ChunkHolder*)(*(nint*)e + 28);
	}

	internal unsafe static void ResetGcHead(std.TreeBase* e)
	{
		*(nint*)e = (nint)AllocateHeadNode((std.AllocatorBlock*)e);
	}

	internal unsafe static std.TaskSetHolder* MoveTaskSetHandle(std.TaskSetHolder* e, std.TaskSetHolder* _Right)
	{
		// Reads the source pointer first, zeroes the source, then stores the pointer in e, leaving
		// exactly one holder with the task set.
		Na_TaskSet* n = (Na_TaskSet*)*(nint*)_Right;
		*(nint*)_Right = 0;
		*(nint*)e = (nint)n;
		return e;
	}

	internal unsafe static Na_TaskSet* ExchangeTaskSetPointer(Na_TaskSet** _Val, void** _New_val)
	{
		long e = *(nint*)_Val;
		*(nint*)_Val = *(nint*)_New_val;
		return (Na_TaskSet*)e;
	}

	internal unsafe static std.ListContainer* PassThroughListIterator(std.ListContainer* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.MapHandle* PassThroughMapHandle(std.MapHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static ulong ExchangeUlongValue(ulong* _Val, ulong* _New_val)
	{
		// Moves the value as a raw pointer-sized word and returns the previous contents;
		// ExchangeUlongHandle below does the same.
		long e = *(nint*)_Val;
		*(nint*)_Val = *(nint*)_New_val;
		return (ulong)e;
	}

	internal unsafe static ulong ExchangeUlongHandle(ulong* _Val, ulong* _New_val)
	{
		long e = *(nint*)_Val;
		*(nint*)_Val = *(nint*)_New_val;
		return (ulong)e;
	}

	internal unsafe static std.LockHandle* PassThroughLockHandle(std.LockHandle* _Val)
	{
		return _Val;
	}

	internal unsafe static void SwapLvHandles(std.PrimaryHandle** _Left, std.PrimaryHandle** _Right)
	{
		std.PrimaryHandle* e = *_Left;
		*_Left = *_Right;
		*_Right = e;
	}

	internal unsafe static void SwapLwHandles(std.SecondaryHandle** _Left, std.SecondaryHandle** _Right)
	{
		std.SecondaryHandle* e = *_Left;
		*_Left = *_Right;
		*_Right = e;
	}

	internal unsafe static std.TaskSetPair* CastTaskSetToTx(std.TaskSetHolder* e)
	{
		return (std.TaskSetPair*)e;
	}

	internal unsafe static std.BlockPointer* AllocateNodeArray(std.AllocatorBlock* e, ulong _Count)
	{
		// The bound is ulong.MaxValue / 40 rounded down, the largest count whose 40-byte total
		// fits in 64 bits.
		if (_Count > 461168601842738790ul)
		{
			ThrowLengthError();
		}

		ulong n = _Count * 40ul;
		void* p;
		// Requests of 4096 bytes or more go to AllocateLarge, smaller nonzero ones to @new, and
		// zero bytes yields null. Example: 100 elements is 4000 bytes and uses @new, while 103
		// elements is 4120 bytes and uses AllocateLarge.
		if (n >= 4096ul)
		{
			p = AllocateLarge(n);
		}
		else if (n != 0ul)
		{
			p = @new(n);
		}
		else
		{
			p = null;
		}

		return (std.BlockPointer*)p;
	}

	internal unsafe static void SwapLvReferences(std.PrimaryHandle** _Left, std.PrimaryHandle** _Right)
	{
		std.PrimaryHandle* e = *_Left;
		*_Left = *_Right;
		*_Right = e;
	}

	internal unsafe static void SwapLwReferences(std.SecondaryHandle** _Left, std.SecondaryHandle** _Right)
	{
		std.SecondaryHandle* e = *_Left;
		*_Left = *_Right;
		*_Right = e;
	}

	internal unsafe static std.TaskSetPair* PassThroughTx(std.TaskSetPair* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies the task set pointer held at n into e's first word; _Val1 and the tag argument are
	/// not read.
	/// </summary>
	internal unsafe static std.TaskSetWrapper* ConstructFromTaskSet(std.TaskSetWrapper* e, std._One_then_variadic_args_t __/*unnamed*/, std.TaskSetPair* _Val1, Na_TaskSet** n)
	{
		*(nint*)e = *(nint*)n;
		return e;
	}

	internal unsafe static std.ValueAllocator* PassThroughMnHandle(std.ValueAllocator* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.MapHandle* PassThroughMapIterator(std.MapHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void AssignNodeHandle(std.BlockPointer** _Obj, std.BlockPointer** e)
	{
		*(nint*)_Obj = *(nint*)e;
	}

	internal unsafe static std.AllocatorBlock* PassThroughGnHandle(std.AllocatorBlock* e)
	{
		return e;
	}

	internal unsafe static std.PrimaryHandle** PassThroughLvHandle(std.PrimaryHandle** _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.SecondaryHandle** PassThroughLwHandle(std.SecondaryHandle** _Arg)
	{
		return _Arg;
	}

	internal unsafe static Na_TaskSet** PassThroughTaskSetHandle(Na_TaskSet** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void CopyMnIntValue(std.ValueAllocator* __/*unnamed*/, int* _Ptr, int* e)
	{
		*_Ptr = *e;
	}

	internal unsafe static std.ValueAllocator* PassThroughMnValue(std.ValueAllocator* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.BlockPointer** PassThroughNodeSlot(std.BlockPointer** _Val)
	{
		return _Val;
	}

	internal unsafe static void* ToVoidNodePointer(std.BlockPointer** _It)
	{
		return _It;
	}

	internal unsafe static std.BlockPointer** PassThroughNodeRef(std.BlockPointer** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ReleaseServerAccessCallback(nvdb.ServerAccessCallback* e)
	{
	}

	/// <summary>
	/// The default server connection callbacks here all have empty bodies, so access state changes,
	/// task use cases and task events passed to them are ignored.
	/// </summary>
	internal unsafe static void OnServerAccessState(ServerConnectionDefaultCallback* e, nvdb.ServerAccessState serverAccessState)
	{
	}

	internal unsafe static void OnServerTaskUseCase(ServerConnectionDefaultCallback* e, int taskTypeId, int taskId, nvdb.UseCase useCase)
	{
	}

	internal unsafe static void OnServerTaskEvent(ServerConnectionDefaultCallback* e, int taskTypeId, int taskId)
	{
	}

	internal unsafe static void OnServerConnectionDefault(ServerConnectionDefaultCallback* e)
	{
	}

	internal unsafe static std.RawPointer* PassThroughEventHandle(std.NodePointer* e, std.RawPointer* n)
	{
		return n;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsNotEqualToString(sbyte* _Left, std.NodePointer* _Right)
	{
		// Swaps the argument order to call IsEqualToString and negates its answer.
		return !IsEqualToString(_Right, _Left);
	}

	internal unsafe static void DestroyUkBase(std.ConstReverseIterator* e)
	{
		DestroyReverseIterator((std.ReverseIteratorBase*)e);
	}

	internal unsafe static void DestroyUmBase(std.ReverseIterator* e)
	{
		DestroyReverseIterator((std.ReverseIteratorBase*)e);
	}

	internal unsafe static ulong GetMaxSize(std.PairAllocator* e)
	{
		// Returns a fixed constant; the allocator is not read. GetMaxQtSize below returns the same
		// constant.
		return 576460752303423487ul;
	}

	internal unsafe static std.PointerAllocator* CastPxToQt(std.PairAllocator* e)
	{
		return (std.PointerAllocator*)e;
	}

	internal unsafe static ulong GetMaxQtSize(std.PointerAllocator* _Al)
	{
		return 576460752303423487ul;
	}

	internal unsafe static std.PointerAllocator* CastQzToQt(std.PointerRebind* e)
	{
		return (std.PointerAllocator*)e;
	}

	internal unsafe static std.VectorHandle* PassThroughPqHandle(std.VectorHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.PairPointer* ExchangeQdHandle(std.PairPointer** _Val, void** _New_val)
	{
		long e = *(nint*)_Val;
		*(nint*)_Val = *(nint*)_New_val;
		return (std.PairPointer*)e;
	}

	internal unsafe static std.PairRebind* CastPxToQe(std.PairAllocator* e)
	{
		return (std.PairRebind*)e;
	}

	internal unsafe static std.ListLinkRef* CastPxToGj(std.PairAllocator* e)
	{
		return (std.ListLinkRef*)e;
	}

	internal unsafe static int* PassThroughIntValue(int* _Val)
	{
		return _Val;
	}

	internal unsafe static std.ListLinkRef* CastRjToGj(std.LinkSource* e)
	{
		return (std.ListLinkRef*)e;
	}

	internal unsafe static std.PairPointer** PassThroughQdRef(std.PairPointer** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void CopyQtIntValue(std.PointerAllocator* __/*unnamed*/, int* _Ptr, int* e)
	{
		*_Ptr = *e;
	}

	internal unsafe static void AssignQdHandle(std.PairPointer** _Obj, std.PairPointer** e)
	{
		*(nint*)_Obj = *(nint*)e;
	}

	internal unsafe static std.PairPointer** PassThroughQdSlot(std.PairPointer** _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.PairRebind* PassThroughQeHandle(std.PairRebind* _Val)
	{
		return _Val;
	}

	internal unsafe static std.NodePointer* AssignBufferChecked(std.NodePointer* e, std.NodePointer* _Right)
	{
		// Only delegates to AssignBuffer and returns its result.
		return AssignBuffer(e, _Right);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool RaiseSslWarning(std.NodePointer* subject, std.NodePointer* issuer)
	{
		Login p = Login.Instance;
		string e;
		// Both native strings are converted to managed strings before the call; the subject is
		// passed first and the issuer second.
		string n = Utilities.fromNativeString(issuer);
		e = Utilities.fromNativeString(subject);
		// The login singleton's answer is returned and marshalled as a one-byte boolean to native
		// callers.
		return p.fireSSLWarning(e, n);
	}

	internal unsafe static void* PlacementNew(ulong size, void* _Where, PlacementAlt.__clr_placement_new_t tag)
	{
		return _Where;
	}

	internal unsafe static void delete(void* A_0, void* A_1, PlacementAlt.__clr_placement_new_t A_2)
	{
	}

	internal unsafe static void DestroyExceptionPtr(std.exception_ptr* e)
	{
		// Destruction and copying of exception_ptr are handed to the runtime's
		// __ExceptionPtrDestroy and __ExceptionPtrCopy routines.
		__ExceptionPtrDestroy(e);
	}

	[SpecialName]
	internal unsafe static std.exception_ptr* CopyExceptionPtr(std.exception_ptr* e, std.exception_ptr* _Rhs)
	{
		__ExceptionPtrCopy(e, _Rhs);
		return e;
	}

	internal unsafe static std._Iterator_base12* AssignIteratorBase(std._Iterator_base12* e, std._Iterator_base12* _Right)
	{
		*(nint*)e = *(nint*)_Right;
		return e;
	}

	[SpecialName]
	internal unsafe static fmt.v7.detail.error_handler* PassThroughErrorHandler(fmt.v7.detail.error_handler* e, fmt.v7.detail.error_handler* _Right)
	{
		// Returns e without reading _Right, so assignment copies no state.
		return e;
	}

	internal unsafe static void os_mem_copy(void* dst, void* src, ulong bytes)
	{
		// memmove tolerates overlapping ranges; a zero byte count skips the call entirely.
		if (bytes != 0)
		{
			memmove(dst, src, bytes);
		}
	}

	internal static sbyte ReturnZeroByte()
	{
		return (sbyte)'\0';
	}

	/// <summary>
	/// Copies n bytes with memmove and returns dest, so callers can chain on the destination.
	/// </summary>
	internal unsafe static sbyte* CopyBytes(sbyte* dest, sbyte* src, ulong n)
	{
		if (n != 0)
		{
			memmove(dest, src, n);
		}

		return dest;
	}

	internal unsafe static void ReleaseBoolReference(os_std.os_bool_reference* e)
	{
	}

	internal unsafe static os_std.os_bool_reference* ConvertIteratorToReference(os_std.os_bool_iterator* e)
	{
		return (os_std.os_bool_reference*)e;
	}

	internal unsafe static os_std.os_bool_iterator* AdvanceBoolIterator(os_std.os_bool_iterator* e)
	{
		// Advancing is done by IncrementBoolIterator; e itself is returned so the call works like
		// a prefix increment.
		IncrementBoolIterator(e);
		return e;
	}

	internal unsafe static void ReleaseBoolIterator(os_std.os_bool_iterator* e)
	{
	}

	internal unsafe static os_std.os_bool_reference* ConvertConstIteratorToReference(os_std.os_const_bool_iterator* e)
	{
		return (os_std.os_bool_reference*)e;
	}

	internal unsafe static os_std.os_const_bool_iterator* AdvanceConstBoolIterator(os_std.os_const_bool_iterator* e)
	{
		IncrementConstBoolIterator(e);
		return e;
	}

	internal unsafe static void ReleaseConstBoolIterator(os_std.os_const_bool_iterator* e)
	{
	}

	internal unsafe static void ReleaseWaHandle(os_std.StringConstIterator* e)
	{
	}

	[SpecialName]
	internal unsafe static os_std.StringConstIterator* MoveAssignWa(os_std.StringConstIterator* e, os_std.StringConstIterator* other)
	{
		*(nint*)e = *(nint*)other;
		return e;
	}

	internal unsafe static os_std.StringConstIterator* ResetWaHandle(os_std.StringConstIterator* e)
	{
		*(nint*)e = 0;
		return e;
	}

	internal unsafe static ulong ReadTbCount(os_std.StringView* e)
	{
		// Reads the first eight bytes of the view as the count; ReadWbCount reads the wide-string
		// view the same way.
		return (ulong)*(long*)e;
	}

	internal unsafe static ulong ReadWbCount(os_std.U16StringView* e)
	{
		return (ulong)*(long*)e;
	}

	internal unsafe static void ReleaseXlHandle(os_std.ConstBoolVectorIterator* e)
	{
	}

	internal unsafe static os_std.ConstBoolVectorIterator* ResetXlHandle(os_std.ConstBoolVectorIterator* e)
	{
		*(nint*)e = 0;
		return e;
	}

	internal unsafe static void ReleaseTcHandle(os_std.BoolVectorIterator* e)
	{
	}

	internal unsafe static os_std.BoolVectorIterator* ResetTcHandle(os_std.BoolVectorIterator* e)
	{
		*(nint*)e = 0;
		return e;
	}

	internal unsafe static void ReleaseYuHandle(os_std.ConstReverseIterator* e)
	{
	}

	[SpecialName]
	internal unsafe static os_std.ConstReverseIterator* MoveAssignYu(os_std.ConstReverseIterator* e, os_std.ConstReverseIterator* other)
	{
		*(nint*)e = *(nint*)other;
		return e;
	}

	[return: MarshalAs(UnmanagedType.U2)]
	internal static char GetNullChar()
	{
		return '\0';
	}

	/// <summary>
	/// Copies the 16-bit code unit from c2 into c1.
	/// </summary>
	internal unsafe static void CopyCharValue(char* c1, char* c2)
	{
		*(ushort*)c1 = *(ushort*)c2;
	}

	[System.Security.SecuritySafeCritical]
	internal unsafe static string GetStringFromHandle(Cookie* e)
	{
		// The record's first eight bytes hold a GCHandle value; the explicit conversion rebuilds
		// the handle and Target yields the object, so a zero value or an object of another type
		// makes the conversion or cast throw.
		IntPtr p = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle n = (System.Runtime.InteropServices.GCHandle)p;
		return (string)n.Target;
	}

	[System.Security.SecuritySafeCritical]
	internal unsafe static Cyvovo.Beldalio.Core.UpgradeScript.FileReplacementReport GetFileReplacementReport(Ticket* e)
	{
		// Same handle lookup as GetStringFromHandle, cast to the upgrade script's file replacement
		// report.
		IntPtr p = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle n = (System.Runtime.InteropServices.GCHandle)p;
		return (Cyvovo.Beldalio.Core.UpgradeScript.FileReplacementReport)n.Target;
	}

	[System.Security.SecuritySafeCritical]
	internal unsafe static Cyvovo.Beldalio.Core.UpgradeScript GetUpgradeScript(Marker* e)
	{
		// Same handle lookup, cast to the upgrade script.
		IntPtr p = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle n = (System.Runtime.InteropServices.GCHandle)p;
		return (Cyvovo.Beldalio.Core.UpgradeScript)n.Target;
	}

	internal unsafe static long GetFeatureRecordTypeId(NdbFeatureRecord* e)
	{
		// Returns a fixed constant and never reads the record; the other type id helpers below do
		// the same with their own constants.
		return 66987368972330;
	}

	internal unsafe static long GetSpatialAttributeRecordTypeId(NdbSpatialAttributeRecord* e)
	{
		return 66941802250345;
	}

	internal unsafe static long GetFeatureViewRecordTypeId(NdbFeatureViewRecord* e)
	{
		return 67378517639642;
	}

	internal unsafe static long GetAttributeRecordTypeId(NdbAttributeRecord* e)
	{
		return 66948466410317;
	}

	internal unsafe static long GetGeoStorageToolsTypeId(NdbGeoStorageTools* e)
	{
		return 67298949530246;
	}

	internal unsafe static void ReleaseAbwNode(std.TreeNodeHolder* e)
	{
		// The same handle pointer is passed to DestroyTree as both comparer and value,
		// reinterpreted each time.
		DestroyTree((std.TreeComparer*)e, (std.TreeValue*)e);
	}

	internal unsafe static QuadriBIMClientAPI.Anonymous.IteratorScope.Local.IteratorAdapter* InitializeAbhFromIterator(QuadriBIMClientAPI.Anonymous.IteratorScope.Local.IteratorAdapter* e, std.ListContainer* n)
	{
		*(nint*)e = (nint)n;
		return e;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsNotEqualCollection(std.DiskUsageIterator* e, std.DiskUsageIterator* _Right)
	{
		return *(nint*)e != *(nint*)_Right;
	}

	internal unsafe static std.DiskUsageIterator* AdvanceAciIterator(std.DiskUsageIterator* e)
	{
		*(nint*)e = *(nint*)e + 56;
		return e;
	}

	internal unsafe static DiskUsageInfo* GetDiskUsageInfo(std.DiskUsageIterator* e)
	{
		// Dereferencing yields the element pointer the iterator currently stores, with no bounds
		// check.
		return (DiskUsageInfo*)*(nint*)e;
	}

	internal unsafe static Nf_Feature** GetFeatureBegin(std.FeatureStorage* e)
	{
		// The first word of the feature storage is returned as the start of the feature pointer
		// array.
		return (Nf_Feature**)*(nint*)e;
	}

	internal unsafe static void ReleaseAcjStorage(std.FeatureStorage* e)
	{
		TidyFeatureStorage(e);
	}

	internal unsafe static void ReleaseAdfStorage(std.MethodStorage* e)
	{
		TidyMethodStorage(e);
	}

	internal unsafe static void ReleaseAdgHandle(std.TreeHandle* e)
	{
		DestroyTree((std.TreeComparer*)e, (std.TreeValue*)e);
	}

	internal unsafe static std.TreeIterator* CopyAdhToAdi(std.TreeConstIterator* e, std.TreeIterator* n)
	{
		*(nint*)n = *(nint*)e;
		return n;
	}

	internal unsafe static void ReleaseAdhStorage(std.TreeConstIterator* e)
	{
		TidyTreeIterator(e);
	}

	internal unsafe static std.NodePointer* GetElementAddress(std.NodeVector* e, ulong _Pos)
	{
		// Adds _Pos times 32 bytes to the base address held in the vector's first word: position 3
		// lands 96 bytes past the base. No range check is made.
		return (std.NodePointer*)((long)(_Pos * 32ul) + *(long*)e);
	}

	internal unsafe static void InsertElementAt(std.NodeVector* e, std.NodePointer* _Val)
	{
		EmplaceAt(e, _Val);
	}

	/// <summary>
	/// Stores only A_0; the container argument is not kept.
	/// </summary>
	internal unsafe static std.TreeIterator* InitializeDiskUsageIterator(std.TreeIterator* e, DiskUsageInfo* A_0, std._Container_base0* A_1)
	{
		*(nint*)e = (nint)A_0;
		return e;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEqualCollection(std.DiskUsageIterator* e, std.DiskUsageIterator* _Right)
	{
		return *(nint*)e == *(nint*)_Right;
	}

	internal unsafe static std.DiskUsageIterator* InitializeDiskUsageCollection(std.DiskUsageIterator* e, DiskUsageInfo* _Parg, std._Container_base0* _Pvector)
	{
		*(nint*)e = (nint)_Parg;
		return e;
	}

	internal unsafe static std.FeatureAllocator* CastAcjToAdm(std.FeatureStorage* e)
	{
		return (std.FeatureAllocator*)e;
	}

	internal unsafe static std.TreeComparer* CastAdgToAdx(std.TreeHandle* e)
	{
		return (std.TreeComparer*)e;
	}

	internal unsafe static std.TreeValue* CastAdgToAdy(std.TreeHandle* e)
	{
		return (std.TreeValue*)e;
	}

	internal unsafe static void ReleasePyRange(std.NodeVector* e, std.NodePointer* A_0, std.NodePointer* A_1)
	{
	}

	internal unsafe static std.KeyAllocator* PassThroughKrAllocator(std.KeyAllocator* e, std.KeyAllocator* _Al)
	{
		return e;
	}

	internal unsafe static void ReleaseAciPair(std.DiskUsageIterator* e, std.DiskUsageIterator* _Right)
	{
	}

	internal unsafe static std.FeatureAllocator* CastAdzToAdm(std.FeatureVector* e)
	{
		return (std.FeatureAllocator*)e;
	}

	internal unsafe static void ReleaseFeatureRange(std.FeatureStorage* e, Nf_Feature** _First, Nf_Feature** _Last)
	{
	}

	internal unsafe static std.MethodAllocator* CastAdfToAec(std.MethodStorage* e)
	{
		return (std.MethodAllocator*)e;
	}

	internal unsafe static void ReleaseMethodRange(std.MethodStorage* e, Method** _First, Method** _Last)
	{
	}

	internal unsafe static std.TreeValue* CastAedToAdy(std.TreeValueSource* e)
	{
		return (std.TreeValue*)e;
	}

	internal unsafe static void InitializeAdgHandle(std.TreeHandle* e)
	{
		*(nint*)e = (nint)AllocateTreeHead((std.TreeValue*)e);
	}

	internal unsafe static std.TreeIteratorBase* CastAdhToAee(std.TreeConstIterator* e)
	{
		return (std.TreeIteratorBase*)e;
	}

	internal unsafe static std.MethodAllocator* CastAefToAec(std.MethodSource* e)
	{
		return (std.MethodAllocator*)e;
	}

	internal unsafe static std.TreeIteratorBase* CastAegToAee(std.TreeIteratorSource* e)
	{
		return (std.TreeIteratorBase*)e;
	}

	/// <summary>
	/// Commands passed to this processor and to ProcessCommand below are ignored; both bodies are
	/// empty.
	/// </summary>
	internal unsafe static void ProcessCommandForTaskType(QuadriBIMClientAPI.Anonymous.CommandScope.Local.TaskTypeProcessor* e, Nc_CommandBase* A_0, OpaqueRecord16* A_1)
	{
	}

	internal unsafe static void ProcessCommand(QuadriBIMClientAPI.Anonymous.SingleTaskScope.Local.TaskTypeProcessor* e, Nc_CommandBase* A_0, OpaqueRecord24* A_1)
	{
	}

	internal unsafe static void ProcessSingleTaskType(QuadriBIMClientAPI.Anonymous.SingleTaskScope.Local.TaskTypeProcessor* e, Na_SingleTaskType* obj, OpaqueRecord24* __/*unnamed*/)
	{
		// Reinterprets the processor as a task type handler and the single task type as a task
		// type, so the general ProcessTaskType path does the work.
		ProcessTaskType((QuadriBIMClientAPI.TaskScope.Local.TaskTypeHandler*)e, (Na_TaskType*)obj);
	}

	internal unsafe static std.FeatureAllocator* PassThroughAdmHandle(std.FeatureAllocator* _Arg)
	{
		return _Arg;
	}

	internal unsafe static Nf_Feature** ExchangeFeatureHandle(Nf_Feature*** _Val, void** _New_val)
	{
		// Stores the new array pointer and returns the previous one, as the other exchange helpers
		// do.
		long e = *(nint*)_Val;
		*(nint*)_Val = *(nint*)_New_val;
		return (Nf_Feature**)e;
	}

	internal unsafe static std.FeatureHeader* PassThroughAemHandle(std.FeatureHeader* _Val)
	{
		return _Val;
	}

	internal unsafe static std.NodePointer* PassThroughBufferHandle(std.NodePointer* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.TreeComparer* PassThroughAdxHandle(std.TreeComparer* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Empty body: the pointer range and allocator are not read and nothing is freed.
	/// </summary>
	internal unsafe static void ReleaseFeatureArray(Nf_Feature** _First, Nf_Feature** _Last, std.FeatureAllocator* _Al)
	{
	}

	internal unsafe static void ReleaseMethodArray(Method** _First, Method** _Last, std.MethodAllocator* _Al)
	{
	}

	internal unsafe static void DisposeCommandVisitor(OpaqueRecord16* e)
	{
		// Both visitor records are reinterpreted as the command model visitor and passed to
		// DestroyVisitor.
		DestroyVisitor((QdvCommandModelVisitor*)e);
	}

	internal unsafe static void DisposeCommandModelVisitor(OpaqueRecord24* e)
	{
		DestroyVisitor((QdvCommandModelVisitor*)e);
	}

	/// <summary>
	/// Every Visit method from here to the end has an empty body, so visiting any of these query
	/// value, filter, request or comparison nodes leaves the record and the node untouched.
	/// </summary>
	internal unsafe static void VisitWStringValue(OpaqueRecord24* e, Nq_WStringValue_Q* obj)
	{
	}

	internal unsafe static void VisitVersionNumber(OpaqueRecord24* e, Nq_VersionNumber_Q* obj)
	{
	}

	internal unsafe static void VisitValue(OpaqueRecord24* e, Nq_Value_Q* obj)
	{
	}

	internal unsafe static void VisitUserReferenceSystemExtended(OpaqueRecord24* e, Nq_UserReferenceSystemExtended* obj)
	{
	}

	internal unsafe static void VisitUserReferenceSystem(OpaqueRecord24* e, Nq_UserReferenceSystem* obj)
	{
	}

	internal unsafe static void VisitTimeValue(OpaqueRecord24* e, Nq_TimeValue_Q* obj)
	{
	}

	internal unsafe static void VisitTaskTypeSelection(OpaqueRecord24* e, Nq_TaskTypeSelection* obj)
	{
	}

	internal unsafe static void VisitTaskTypeQuery(OpaqueRecord24* e, Nq_TaskTypeQuery* obj)
	{
	}

	internal unsafe static void VisitTaskQuery(OpaqueRecord24* e, Nq_TaskQuery* obj)
	{
	}

	internal unsafe static void VisitStructComparison(OpaqueRecord24* e, Nq_StructComparison* obj)
	{
	}

	internal unsafe static void VisitStringValue(OpaqueRecord24* e, Nq_StringValue_Q* obj)
	{
	}

	internal unsafe static void VisitSpatialRequest(OpaqueRecord24* e, Nq_SpatialRequest* obj)
	{
	}

	internal unsafe static void VisitShortDateValue(OpaqueRecord24* e, Nq_ShortDateValue_Q* obj)
	{
	}

	internal unsafe static void VisitShapeRequest(OpaqueRecord24* e, Nq_ShapeRequest* obj)
	{
	}

	internal unsafe static void VisitShapeAttributeComparison(OpaqueRecord24* e, Nq_ShapeAttributeComparison* obj)
	{
	}

	internal unsafe static void VisitSelectedTransactionPeriod(OpaqueRecord24* e, Nq_SelectedTransactionPeriod* obj)
	{
	}

	internal unsafe static void VisitSelectedTimePeriod(OpaqueRecord24* e, Nq_SelectedTimePeriod* obj)
	{
	}

	internal unsafe static void VisitSelectedRefTime(OpaqueRecord24* e, Nq_SelectedRefTime* obj)
	{
	}

	internal unsafe static void VisitSelectedFeatureType(OpaqueRecord24* e, Nq_SelectedFeatureType* obj)
	{
	}

	internal unsafe static void VisitSelectedEventPeriod(OpaqueRecord24* e, Nq_SelectedEventPeriod* obj)
	{
	}

	internal unsafe static void VisitSelectedAttributeType(OpaqueRecord24* e, Nq_SelectedAttributeType* obj)
	{
	}

	internal unsafe static void VisitRoadRefSetFilter(OpaqueRecord24* e, Nq_RoadRefSetFilter* obj)
	{
	}

	internal unsafe static void VisitRefLinkSectionExtended(OpaqueRecord24* e, Nq_RefLinkSectionExtended* obj)
	{
	}

	internal unsafe static void VisitRefLinkSection(OpaqueRecord24* e, Nq_RefLinkSection* obj)
	{
	}

	internal unsafe static void VisitRefLinkPosition(OpaqueRecord24* e, Nq_RefLinkPosition* obj)
	{
	}

	internal unsafe static void VisitReflinkPartTypeFilter(OpaqueRecord24* e, Nq_ReflinkPartTypeFilter* obj)
	{
	}

	internal unsafe static void VisitReflinkPartFilter(OpaqueRecord24* e, Nq_ReflinkPartFilter* obj)
	{
	}

	internal unsafe static void VisitRealValue(OpaqueRecord24* e, Nq_RealValue_Q* obj)
	{
	}

	internal unsafe static void VisitQueryFeatureType(OpaqueRecord24* e, Nq_QueryFeatureType* obj)
	{
	}

	internal unsafe static void VisitQueryById(OpaqueRecord24* e, Nq_QueryByID* obj)
	{
	}

	/// <summary>
	/// Visiting the top-level query node does not descend into its parts, so no nested Visit method
	/// is reached from here.
	/// </summary>
	internal unsafe static void VisitQuery(OpaqueRecord24* e, Nq_Query* obj)
	{
	}

	internal unsafe static void VisitOclPart(OpaqueRecord24* e, Nq_OclPart* obj)
	{
	}

	internal unsafe static void VisitNetNodeRequest(OpaqueRecord24* e, Nq_NetNodeRequest* obj)
	{
	}

	internal unsafe static void VisitLocationRule(OpaqueRecord24* e, Nq_LocationRule* obj)
	{
	}

	internal unsafe static void VisitLocationRequestFilter(OpaqueRecord24* e, Nq_LocationRequestFilter* obj)
	{
	}

	internal unsafe static void VisitLocationRequest(OpaqueRecord24* e, Nq_LocationRequest* obj)
	{
	}

	internal unsafe static void VisitLocationQueryWithBreak(OpaqueRecord24* e, Nq_LocationQueryWithBreak* obj)
	{
	}

	internal unsafe static void VisitLocationQueryExtended(OpaqueRecord24* e, Nq_LocationQueryExtended* obj)
	{
	}

	internal unsafe static void VisitLocationQuery(OpaqueRecord24* e, Nq_LocationQuery* obj)
	{
	}

	internal unsafe static void VisitListComparison(OpaqueRecord24* e, Nq_ListComparison* obj)
	{
	}

	internal unsafe static void VisitLinkComparison(OpaqueRecord24* e, Nq_LinkComparison* obj)
	{
	}

	internal unsafe static void VisitLaneValue(OpaqueRecord24* e, Nq_LaneValue_Q* obj)
	{
	}

	internal unsafe static void VisitLaneFilter(OpaqueRecord24* e, Nq_LaneFilter* obj)
	{
	}

	internal unsafe static void VisitIntegerValue(OpaqueRecord24* e, Nq_IntegerValue_Q* obj)
	{
	}

	internal unsafe static void VisitFilterFeatureType(OpaqueRecord24* e, Nq_FilterFeatureType* obj)
	{
	}

	internal unsafe static void VisitFeatureVersionComparison(OpaqueRecord24* e, Nq_FeatureVersionComparison* obj)
	{
	}

	internal unsafe static void VisitFeatureRequestSet(OpaqueRecord24* e, Nq_FeatureRequestSet* obj)
	{
	}

	internal unsafe static void VisitFeatureRequest(OpaqueRecord24* e, Nq_FeatureRequest* obj)
	{
	}

	internal unsafe static void VisitFeatureQuery(OpaqueRecord24* e, Nq_FeatureQuery* obj)
	{
	}

	internal unsafe static void VisitFeatureIdQuery(OpaqueRecord24* e, Nq_FeatureIDQuery* obj)
	{
	}

	internal unsafe static void VisitFeatureExistence(OpaqueRecord24* e, Nq_FeatureExistence* obj)
	{
	}

	internal unsafe static void VisitFeatureComparison(OpaqueRecord24* e, Nq_FeatureComparison* obj)
	{
	}

	internal unsafe static void VisitFeatureAsBoundaryRequest(OpaqueRecord24* e, Nq_FeatureAsBoundaryRequest* obj)
	{
	}

	internal unsafe static void VisitEnumValue(OpaqueRecord24* e, Nq_EnumValue_Q* obj)
	{
	}

	/// <summary>
	/// Last of the empty visitors: a date value passed here is neither read nor recorded.
	/// </summary>
	internal unsafe static void VisitDateValue(OpaqueRecord24* e, Nq_DateValue_Q* obj)
	{
	}
}
