/*
 * Static unsafe helpers that work directly on native memory through raw pointer arithmetic on
 * fixed layouts. The first group covers a growable array of 8-byte values, whose first word holds
 * the storage start and whose third word marks the end of capacity. Further groups cover byte
 * buffers that are either inline or external, tree nodes keyed by wide strings, and an array of
 * 40-byte Interpolated cells with iterators that hold an element pointer in their first word. The
 * matrix wrappers store a buffer pointer and scan rows or columns for cells equal to or different
 * from the -999999 marker, returning ulong.MaxValue when nothing is found. The last methods read
 * the impl pointer held in a LaserDataImporter's first word and forward each call to it.
 */
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Security;
using Cyvovo.Core;
using Cyvovo.Core.UnitTransformation;

internal partial class Module1
{
    /// <summary>
    /// Reads the first 8 bytes of self as the data pointer and steps _Pos elements of 8 bytes from
    /// it, so _Pos = 3 gives the data pointer plus 24. Nothing here compares _Pos with the filled
    /// size, so the caller has to keep it in range.
    /// </summary>
    internal static unsafe ulong*
    ElementAt(
        NativeStandard.NativeBlock24G* self,
        ulong _Pos)
    {
        // The cast changes only the pointer type; the address read on the next line is still self.
        NativeStandard.cx* _Const = (NativeStandard.cx*)self;
        return (ulong*)(*(long*)_Const + (long)(_Pos * 8uL));
    }

    /// <summary>
    /// All teardown is handed to air with the block pointer unchanged.
    /// </summary>
    internal static unsafe void
    DeallocateContainer(
        NativeStandard.NativeBlock24G* self)
    {
        air(self);
    }

    /// <summary>
    /// Prepares the allocator part of the block first, then passes _Count and _Val to
    /// AllocateAndFill, and returns self so that the call can be chained. AllocateAndFill runs only
    /// after InitAllocator has set up the same block.
    /// </summary>
    internal static unsafe NativeStandard.NativeBlock24G*
    FillContainer(
        NativeStandard.NativeBlock24G* self,
        ulong _Count,
        ulong* _Val,
        NativeStandard.cu* _Al)
    {
        // The default tag carries no data. It is created only because InitAllocator's signature
        // needs one.
        NativeStandard._One_then_variadic_args_t oneThenVariadicArgs = default(NativeStandard._One_then_variadic_args_t);
        InitAllocator((NativeStandard.cv*)self, oneThenVariadicArgs, _Al);
        AllocateAndFill(self, _Count, _Val);
        return self;
    }

    internal static unsafe NativeStandard.cu*
    PassAllocator(
        NativeStandard.cu* self)
    {
        return self;
    }

    internal static unsafe void
    DestroyBase(
        NativeStandard.ag* self)
    {
        ais(self);
    }

    /// <summary>
    /// The allocator is self's own address, retyped by AsAllocator. DestroyRange and FillRange get
    /// their allocator argument this way.
    /// </summary>
    internal static unsafe NativeStandard.cu*
    GetAllocatorOf(
        NativeStandard.NativeBlock24G* self)
    {
        NativeStandard.cu* pd = AsAllocator((NativeStandard.cv*)self);
        return pd;
    }

    /// <summary>
    /// Forwards the range and the block's allocator view to ReleaseRange, whose body is empty, so
    /// the values between _First and _Last stay as they are.
    /// </summary>
    internal static unsafe void
    DestroyRange(
        NativeStandard.NativeBlock24G* self,
        ulong* _First,
        ulong* _Last)
    {
        ReleaseRange(_First, _Last, GetAllocatorOf(self));
    }

    /// <summary>
    /// Recomputes the byte size as _Count * 8 for DeleteSized, so _Count = 4 passes 32. Because the
    /// size is recomputed rather than stored, _Count must equal the count the block was allocated
    /// with.
    /// </summary>
    internal static unsafe void
    FreeBlock(
        NativeStandard.cu* self,
        ulong* _Ptr,
        ulong _Count)
    {
        DeleteSized((void*)_Ptr, _Count * 8uL);
    }

    internal static unsafe NativeStandard.cu*
    AsAllocator(
        NativeStandard.cv* self)
    {
        NativeStandard.cu* pd = (NativeStandard.cu*)self;
        return pd;
    }

    /// <summary>
    /// Returns the pointer whose value is smaller. _Right is chosen only when *_Right &lt; *_Left
    /// strictly, so ties return _Left: with 2.0 and 2.0 the result is _Left. A NaN on either side
    /// makes the comparison false, which also yields _Left.
    /// </summary>
    internal static unsafe double*
    MinDoublePointer(
        double* _Left,
        double* _Right)
    {
        double* result;
        if (*_Right < *_Left)
        {
            result = _Right;
        }
        else
        {
            result = _Left;
        }
        return result;
    }

    /// <summary>
    /// The result of PassAllocatorArg is discarded, so _Val1 is not stored anywhere. The effective
    /// step is ajd on the block through its NativeStandard.cx view.
    /// </summary>
    internal static unsafe NativeStandard.cv*
    InitAllocator(
        NativeStandard.cv* self,
        NativeStandard._One_then_variadic_args_t tag,
        NativeStandard.cu* _Val1)
    {
        PassAllocatorArg(_Val1);
        ajd(((NativeStandard.cx*)self));
        return self;
    }

    /// <summary>
    /// GetBaseReference only returns its argument, so the work that changes anything is ajg on the
    /// same address.
    /// </summary>
    internal static unsafe NativeStandard.ay*
    InitEmptyBase(
        NativeStandard.ay* self,
        NativeStandard._Zero_then_variadic_args_t tag)
    {
        GetBaseReference(((NativeStandard.aw*)self));
        ajg(((NativeStandard.ak*)self));
        return self;
    }

    internal static unsafe void
    ReleaseRange(
        ulong* _First,
        ulong* _Last,
        NativeStandard.cu* _Al)
    {
    }

    /// <summary>
    /// Treats the first 8 bytes as a pointer and calls air with it only when it is non-zero, so a
    /// holder that was never given storage is left untouched.
    /// </summary>
    internal static unsafe void
    FreeIfAllocated(
        NativeStandard.cw* __this)
    {
        if (*(long*)__this != 0)   
        {
            air(*(long*)__this);
        }
    }

    /// <summary>
    /// Only a capacity above the current one reallocates: above MaxSize's limit it goes to ThrowVectorTooLong, and
    /// otherwise Reallocate performs the reallocation.
    /// </summary>
    internal static unsafe void
    ReserveCapacity(
        NativeStandard.NativeBlock24G* self,
        ulong _Newcapacity)
    {
        // Capacity is the distance from the first word (storage start) to the third word (end of
        // capacity), counted in 8-byte units. With 0x1000 and 0x1040 the capacity is 8, and a
        // request for 8 or fewer changes nothing.
        ulong _Oldcapacity = (ulong)((*((long*)self + 2) - *(long*)self) / 8L);
        if (_Newcapacity > _Oldcapacity)
        {
            // The limit is checked before Reallocate, so an oversized request reaches
            // ThrowVectorTooLong before any memory is requested.
            if (_Newcapacity > MaxSize(self))   
            {
                ThrowVectorTooLong();
            }
            Reallocate(self, _Newcapacity);
        }
    }

    /// <summary>
    /// Forwards _Dest, _Count and _Val to FillCopies together with the block's own allocator view,
    /// and returns what FillCopies returns.
    /// </summary>
    internal static unsafe ulong*
    FillRange(
        NativeStandard.NativeBlock24G* self,
        ulong* _Dest,
        ulong _Count,
        ulong* _Val)
    {
        return FillCopies(_Dest, _Count, _Val, GetAllocatorOf(self));
    }

    internal static unsafe NativeStandard.aw*
    GetBaseReference(
        NativeStandard.aw* self)
    {
        return self;
    }

    internal static unsafe NativeStandard.cu*
    GetAllocatorView(
        NativeStandard.NativeBlock24G* self)
    {
        NativeStandard.cu* pd = AsAllocatorRef((NativeStandard.cv*)self);
        return pd;
    }

    /// <summary>
    /// The constant equals ulong.MaxValue / 8, the largest count whose size in 8-byte elements
    /// still fits in a ulong. ByteSizeOf guards with the same bound.
    /// </summary>
    internal static unsafe ulong
    MaxElementCount(
        NativeStandard.cu* _Alval)
    {
        ulong result;
         result = 2305843009213693951uL;
        return result;
    }

    /// <summary>
    /// Sizes the request through ByteSizeOf, so a count above the limit reaches ThrowLengthError
    /// instead of producing a wrapped small size. _Count = 5 asks Allocate for 40 bytes.
    /// </summary>
    internal static unsafe ulong*
    AllocateElements(
        NativeStandard.cu* self,
        ulong _Count)
    {
        return (ulong*)Allocate(ByteSizeOf(_Count));
    }

    internal static unsafe NativeStandard.cu*
    AsAllocatorRef(
        NativeStandard.cv* self)
    {
        NativeStandard.cu* pd = (NativeStandard.cu*)self;
        return pd;
    }

    internal static unsafe NativeStandard.cu*
    PassAllocatorArg(
        NativeStandard.cu* _Arg)
    {
        NativeStandard.cu* result;
         result = _Arg;
        return result;
    }

    internal static unsafe ulong*
    PassPointer(
        ulong* _Ptr)
    {
        ulong* result;
         result = _Ptr;
        return result;
    }

    internal static unsafe ulong*
    ReadPointer(
        ulong** _Val)
    {
        ulong* result;
         result = (ulong*)*(long*)_Val;
        return result;
    }

    internal static unsafe ulong*
    PassPointerArg(
        ulong* _Arg)
    {
        ulong* result;
         result = _Arg;
        return result;
    }

    /// <summary>
    /// PlacementNew hands back the target address unchanged, so this is a plain write of the 8-byte
    /// value at _Val into _Ptr. The allocator argument is not used.
    /// </summary>
    internal static unsafe void
    ConstructElement(
        NativeStandard.cu* allocator,
        ulong* _Ptr,
        ulong* _Val)
    {
        *(long*)PlacementNew((ulong)8ul, AsVoidPointer(_Ptr), new f.__clr_placement_new_t()) = *(long*)PassPointerArg(_Val);
    }

    internal static unsafe void*
    AsVoidPointer(
        ulong* _It)
    {
        void* result;
         result = (void*)_It;
        return result;
    }

    /// <summary>
    /// Checking before multiplying keeps _Count * 8 from wrapping. At the limit 2305843009213693951
    /// the product is 18446744073709551608, which is still below ulong.MaxValue.
    /// </summary>
    internal static unsafe ulong
    ByteSizeOf(
        ulong _Count)
    {
        ulong result;
        if (_Count > 2305843009213693951uL)                                          
        {
            ThrowLengthError();
        }
         result = _Count * 8uL;
        return result;
    }

    internal static unsafe NativeStandard.cn*
    PassRawAllocator(
        NativeStandard.cn* self)
    {
        return self;
    }

    /// <summary>
    /// Zeroes only the first 8 bytes. Any bytes after that keep what they held.
    /// </summary>
    internal static unsafe NativeStandard.cl._Bxty*
    ResetBuffer(
        NativeStandard.cl._Bxty* self)
    {
         *(long*)self = 0L;
        return self;
    }

    /// <summary>
    /// The allocator pass-through has no effect; InitStringValue on the NativeStandard.cl view does
    /// the initialization.
    /// </summary>
    internal static unsafe NativeStandard.cm*
    InitRawEmpty(
        NativeStandard.cm* self,
        NativeStandard._Zero_then_variadic_args_t tag)
    {
        PassRawAllocator(((NativeStandard.cn*)self));
        InitStringValue(((NativeStandard.cl*)self));
        return self;
    }

    /// <summary>
    /// When UsesExternalBuffer reports that the buffer is external, the first 8 bytes hold the data pointer.
    /// Otherwise the bytes sit inline at self.
    /// </summary>
    internal static unsafe sbyte*
    GetBufferData(
        NativeStandard.cl* self)
    {
        sbyte* result;
         result = (sbyte*)self;
        if (UsesExternalBuffer(self))                                 
        {
             result = PassBytePointer((sbyte*)*(long*)self);
        }
        return result;
    }

    /// <summary>
    /// Uses memmove, so overlapping ranges are copied correctly. The destination is the first
    /// argument and is also returned. _Count is in bytes, and 0 copies nothing.
    /// </summary>
    internal static unsafe sbyte*
    CopyBytes(
        sbyte* _First1,
        sbyte* _First2,
        ulong _Count)
    {
        memmove((void*)_First1, (void*)_First2, _Count);
        return _First1;
    }

    /// <summary>
    /// Returns ulong.MaxValue because a byte count needs no multiplication. ByteCountOf likewise
    /// returns its count unchanged.
    /// </summary>
    internal static unsafe ulong
    MaxByteCount(
        NativeStandard.cn* allocator)
    {
        ulong result;
         result = 0xffffffffffffffffuL;
        return result;
    }

    internal static unsafe NativeStandard.cn*
    AsRawAllocator(
        NativeStandard.cm* self)
    {
        NativeStandard.cn* pd = (NativeStandard.cn*)self;
        return pd;
    }

    internal static unsafe NativeStandard.cn*
    AsRawAllocatorRef(
        NativeStandard.ck* self)
    {
        NativeStandard.cn* pd = AsRawAllocator((NativeStandard.cm*)self);
        return pd;
    }

    /// <summary>
    /// Asks Allocate for exactly _Count bytes, since ByteCountOf is an identity with no limit
    /// check.
    /// </summary>
    internal static unsafe sbyte*
    AllocateBytes(
        NativeStandard.cn* self,
        ulong _Count)
    {
        return (sbyte*)Allocate(ByteCountOf(_Count));
    }

    internal static unsafe ulong
    ByteCountOf(
        ulong _Count)
    {
        ulong result;
         result = _Count;
        return result;
    }

    internal static unsafe sbyte*
    PassBytePointer(
        sbyte* _Ptr)
    {
        sbyte* result;
         result = _Ptr;
        return result;
    }

    internal static unsafe void*
    AsVoidPointerPointer(
        sbyte** _It)
    {
        void* result;
         result = (void*)_It;
        return result;
    }

    internal static unsafe sbyte**
    PassBytePointerRef(
        sbyte** _Val)
    {
        sbyte** result;
         result = _Val;
        return result;
    }

    internal static unsafe sbyte**
    PassBytePointerArg(
        sbyte** _Arg)
    {
        sbyte** result;
         result = _Arg;
        return result;
    }

    /// <summary>
    /// Copies the pointer value held at _Arg into the 8-byte slot at _Obj. Only the address is
    /// copied, not the bytes it points to.
    /// </summary>
    internal static unsafe void
    ConstructBytePointer(
        sbyte** _Obj,
        sbyte** _Arg)
    {
        *(long*)PlacementNew((ulong)8ul, AsVoidPointerPointer(PassBytePointerRef(_Obj)), new f.__clr_placement_new_t()) = *(long*)PassBytePointerArg(_Arg);
    }

    /// <summary>
    /// The length comes from StringLength applied to akw's result, and AssignBytes takes _First
    /// together with that length. The value returned by StringLength decides how many bytes are
    /// assigned.
    /// </summary>
    internal static unsafe NativeStandard.ck*
    ConstructFromBytes(
        NativeStandard.ck* self,
        sbyte* _First)
    {
        return AssignBytes(self, _First, StringLength(akw(_First)));
    }

    internal static unsafe char*
    PassCharPointer(
        char* _Val)
    {
        char* result;
         result = PassCharValue(_Val);
        return result;
    }

    /// <summary>
    /// Any value other than the marker from GetEofChar (65535) is returned as is. The marker itself
    /// maps to 0 because GetEofChar is non-zero. So 65 returns 65 and 65535 returns 0, and the
    /// result never equals the marker.
    /// </summary>
    internal static unsafe ushort
    ResolveEofMarker(
        ushort* _Meta)
    {
        ushort result;
        if (*_Meta != GetEofChar())   
        {
             result = *_Meta;
        }
        else
        {
             result = (GetEofChar() == 0 ? (ushort)1 : (ushort)0);
        }
        return result;
    }

    /// <summary>
    /// Compares the two 16-bit code units at the addresses, not the addresses themselves.
    /// </summary>
    [return : MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool
    CharPointersEqual(
        char* _Left,
        char* _Right)
    {
        return *(ushort*)_Left == *(ushort*)_Right;
    }

    /// <summary>
    /// Maps one flag set onto another. A clear 1 bit adds 4, a clear 2 bit adds 2, the 8 bit maps
    /// to 8, and the 4 bit maps to 16. _Mode = 0 gives 6, _Mode = 1 gives 2, and _Mode = 11 (1|2|8)
    /// gives 8.
    /// </summary>
    internal static int
    ConvertOpenMode(
        int _Mode)
    {
        int result, _Left = 0;
         result = _Left;
        if ((_Mode & 1) == 0)   
        {
             result = _Left | 4;
        }
        if ((_Mode & 2) == 0)   
        {
             result = result | 2;
        }
        if ((_Mode & 8) != 0)   
        {
             result = result | 8;
        }
        if ((_Mode & 4) != 0)   
        {
             result = result | 16;
        }
        return result;
    }

    /// <summary>
    /// Compares the stored addresses as unsigned numbers and returns the holder with the higher
    /// one, or _Left on a tie. The characters themselves are never read.
    /// </summary>
    internal static unsafe char**
    GreaterCharPointer(
        char** _Left,
        char** _Right)
    {
        char** result;
        if ((ulong)(*(long*)_Left) < (ulong)(*(long*)_Right))   
        {
            result = _Right;
        }
        else
        {
            result = _Left;
        }
        return result;
    }

    internal static unsafe NativeStandard.dm*
    PassIteratorRef(
        NativeStandard.dm* _Val)
    {
        NativeStandard.dm* result;
         result = _Val;
        return result;
    }

    internal static unsafe void
    DestroyWrapper(
        NativeStandard.dx* self)
    {
        amn(((NativeStandard.dw*)self));
    }

    internal static unsafe NativeStandard.bw*
    GetNodeAllocator(
        NativeStandard.bu* self)
    {
        NativeStandard.bw* pd = AsNodeAllocator((NativeStandard.ca*)self);
        return pd;
    }

    /// <summary>
    /// The constant equals ulong.MaxValue / 96, which matches the 96-byte node size that FreeNodes
    /// multiplies by.
    /// </summary>
    internal static unsafe ulong
    MaxNodeCount(
        NativeStandard.bw* allocator)
    {
        ulong result;
         result = 192153584101141162uL;
        return result;
    }

    /// <summary>
    /// Passes _Count * 96 bytes to DeleteSized, so one node passes 96. _Count must equal the
    /// allocated count.
    /// </summary>
    internal static unsafe void
    FreeNodes(
        NativeStandard.bw* self,
        NativeStandard.cd* _Ptr,
        ulong _Count)
    {
        DeleteSized((void*)_Ptr, _Count * 96uL);
    }

    internal static unsafe NativeStandard.bw*
    AsNodeAllocator(
        NativeStandard.ca* self)
    {
        NativeStandard.bw* pd = (NativeStandard.bw*)self;
        return pd;
    }

    internal static unsafe NativeStandard.bq*
    PassKeyArg(
        NativeStandard.bq* _Arg)
    {
        NativeStandard.bq* result;
         result = _Arg;
        return result;
    }

    /// <summary>
    /// Builds the pair in place through ConstructPair. Only the address of _Left is kept, as
    /// SetKeyValue shows, not a copy of the key.
    /// </summary>
    internal static unsafe NativeStandard.NativeBlock8A*
    AssignTuple(
        NativeStandard.NativeBlock8A* self,
        NativeStandard.bq* _Left)
    {
        ConstructPair(self, PassKeyArg(_Left));
        return self;
    }

    internal static unsafe NativeStandard.ea*
    PassPairRef(
        NativeStandard.ea* _Arg)
    {
        NativeStandard.ea* result;
         result = _Arg;
        return result;
    }

    /// <summary>
    /// Returns the old pointer and installs the new one. The current value is saved before the slot
    /// is overwritten with *_New_val; reversing those steps would lose the previous node.
    /// </summary>
    internal static unsafe NativeStandard.cd*
    ExchangeNodePointer(
        NativeStandard.cd** _Val,
        void** _New_val)
    {
        NativeStandard.cd* result;
        NativeStandard.cd* _Temp = (NativeStandard.cd*)*(long*)_Val;
         *(long*)_Val = *(long*)_New_val;
         result = _Temp;
        return result;
    }

    /// <summary>
    /// Iterators are equal when their first words, the node pointers, match. The container link
    /// stored by AdoptContainer plays no part.
    /// </summary>
    [return : MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool
    IteratorsEqual(
        NativeStandard.ec* self,
        NativeStandard.ec* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    /// <summary>
    /// Gives the address 32 bytes into the iterator's current node, by way of GetIteratorHead.
    /// </summary>
    internal static unsafe NativeStandard.NativeBlock64*
    GetIteratorNode(
        NativeStandard.ec* self)
    {
        NativeStandard.NativeBlock64* pd = PassNodeRef(GetIteratorHead(self));
        return pd;
    }

    [return : MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool
    KeyLess(
        NativeStandard.bx* self,
        NativeStandard.bq* _Left,
        NativeStandard.bq* _Right)
    {
        return KeyLessThan(_Left, _Right);
    }

    /// <summary>
    /// The head node is the tree object's own address, passed through PassListHead unchanged.
    /// </summary>
    internal static unsafe NativeStandard.bv*
    GetHeadNode(
        NativeStandard.bu* self)
    {
        NativeStandard.bv* pd = PassListHead((NativeStandard.bv*)self);
        return pd;
    }

    internal static unsafe NativeStandard.bx*
    GetTreeAllocator(
        NativeStandard.bu* self)
    {
        NativeStandard.bx* pd = AsTreeAllocator((NativeStandard.cc*)self);
        return pd;
    }

    /// <summary>
    /// Builds the node for _Keyval with NewTreeNode and points _Where at it, with the head node as its
    /// list.
    /// </summary>
    internal static unsafe NativeStandard.ec*
    FindInsertPosition(
        NativeStandard.bu* self,
        NativeStandard.ec* _Where,
        NativeStandard.bq* _Keyval)
    {
        NativeStandard.ec* result;
        NativeStandard.bv* _Pnil = GetHeadNode(self);
        NativeStandard.cd* _Newnode = NewTreeNode(self, _Keyval);
        SetIteratorNode(_Where, _Newnode, _Pnil);
         result = _Where;
        return result;
    }

    /// <summary>
    /// Takes the head node's first word as the first node and sets the iterator to that node,
    /// keeping the head as its list.
    /// </summary>
    internal static unsafe NativeStandard.ec*
    GetBeginIterator(
        NativeStandard.bu* self,
        NativeStandard.ec* _Where)
    {
        NativeStandard.bv* pd = GetHeadNode(self);
        NativeStandard.bv* _Pnil = pd;
        // Reading *_Pnil treats the head's first 8 bytes as a node pointer. The head itself is
        // passed so that the iterator stays tied to this tree.
        SetIteratorNode(_Where, (NativeStandard.cd*)*(long*)_Pnil, _Pnil);
        return _Where;
    }

    internal static unsafe NativeStandard.ec*
    SetIteratorNode(
        NativeStandard.ec* self,
        NativeStandard.cd* _Pnode,
        NativeStandard.bv* _Plist)
    {
        InitIterator(((NativeStandard.ee*)self), _Pnode, _Plist);
        return self;
    }

    internal static unsafe NativeStandard.NativeBlock64*
    PassNodeRef(
        NativeStandard.NativeBlock64* _Val)
    {
        NativeStandard.NativeBlock64* result;
         result = PassNodeArg(_Val);
        return result;
    }

    internal static unsafe NativeStandard.NativeBlock64*
    GetIteratorHead(
        NativeStandard.ec* self)
    {
        NativeStandard.NativeBlock64* pd;
         // Offsets 32 bytes from the stored node address, so a node at 0x2000 yields 0x2020.
         pd = (NativeStandard.NativeBlock64*)(*(long*)self + 32L);
        return pd;
    }

    /// <summary>
    /// Stores the node pointer in the first word, which is the word IteratorsEqual compares, and
    /// then links the iterator to _Plist through AdoptContainer.
    /// </summary>
    internal static unsafe NativeStandard.ee*
    InitIterator(
        NativeStandard.ee* self,
        NativeStandard.cd* _Pnode,
        NativeStandard.bv* _Plist)
    {
         *(long*)self = (long)_Pnode;
        AdoptContainer(((NativeStandard._Iterator_base0*)self), (void*)_Plist);
        return self;
    }

    internal static unsafe NativeStandard.bx*
    AsTreeAllocator(
        NativeStandard.cc* self)
    {
        NativeStandard.bx* pd = (NativeStandard.bx*)self;
        return pd;
    }

    /// <summary>
    /// Runs DestroyWideString on self and returns _Right untouched. Nothing from _Right is copied
    /// into self here.
    /// </summary>
    internal static unsafe NativeStandard.ch*
    ConstructKeyNode(
        NativeStandard.bq* self,
        NativeStandard.ch* _Right)
    {
        DestroyWideString(self);
        return _Right;
    }

    internal static unsafe NativeStandard.bq*
    AsKeyPointer(
        NativeStandard.NativeBlock64* _Val)
    {
        NativeStandard.bq* pd = (NativeStandard.bq*)_Val;
        NativeStandard.bq* result;
         result = pd;
        return result;
    }

    internal static unsafe bool*
    PassBoolPointer(
        bool* _Arg)
    {
        bool* result;
         result = _Arg;
        return result;
    }

    /// <summary>
    /// Builds the pair through ConstructPairExact with a default tag. Since InitExactEmpty does
    /// nothing, the result is only the key pointer stored in the first word.
    /// </summary>
    internal static unsafe NativeStandard.NativeBlock8A*
    ConstructPair(
        NativeStandard.NativeBlock8A* self,
        NativeStandard.bq* _This_arg)
    {
        NativeStandard._Exact_args_t exactArgs = default(NativeStandard._Exact_args_t);
        ConstructPairExact(self, exactArgs, _This_arg);
        return self;
    }

    internal static unsafe NativeStandard.piecewise_construct_t*
    PassPiecewiseTag(
        NativeStandard.piecewise_construct_t* _Arg)
    {
        NativeStandard.piecewise_construct_t* result;
         result = _Arg;
        return result;
    }

    internal static unsafe NativeStandard.NativeBlock8A*
    PassPairValue(
        NativeStandard.NativeBlock8A* _Arg)
    {
        NativeStandard.NativeBlock8A* result;
         result = _Arg;
        return result;
    }

    internal static unsafe NativeStandard.ea*
    PassPairArg(
        NativeStandard.ea* _Arg)
    {
        NativeStandard.ea* result;
         result = _Arg;
        return result;
    }

    /// <summary>
    /// Writes the node pointer held at _Arg into the slot that aeu(aet(_Obj)) yields. PlacementNew
    /// returns that address unchanged.
    /// </summary>
    internal static unsafe void
    ConstructNodePointer(
        NativeStandard.cd** _Obj,
        NativeStandard.cd** _Arg)
    {
        *(long*)PlacementNew((ulong)8ul, aeu(aet(_Obj)), new f.__clr_placement_new_t()) = *(long*)PassNodePointerArg(_Arg);
    }

    internal static unsafe NativeStandard.cd**
    PassNodePointerRef(
        NativeStandard.cd** _Arg)
    {
        NativeStandard.cd** result;
         result = _Arg;
        return result;
    }

    /// <summary>
    /// Strict less-than over CompareWideStrings's three-way compare. Equal keys return false.
    /// </summary>
    [return : MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool
    KeyLessThan(
        NativeStandard.bq* _Left,
        NativeStandard.bq* _Right)
    {
        int result;
        if (CompareWideStrings(_Left, _Right) < 0)   
        {
             result = 1;
        }
        else
        {
             result = 0;
        }
        return result != 0;
    }

    internal static unsafe NativeStandard.bv*
    PassListHead(
        NativeStandard.bv* _Val)
    {
        NativeStandard.bv* result;
         result = _Val;
        return result;
    }

    internal static unsafe NativeStandard.NativeBlock64*
    PassNodeArg(
        NativeStandard.NativeBlock64* _Val)
    {
        NativeStandard.NativeBlock64* result;
         result = _Val;
        return result;
    }

    /// <summary>
    /// InitExactEmpty returns at once, so the one effective step is SetKeyValue storing the key
    /// address. GetPairKey later reads the same word back.
    /// </summary>
    internal static unsafe NativeStandard.NativeBlock8A*
    ConstructPairExact(
        NativeStandard.NativeBlock8A* self,
        NativeStandard._Exact_args_t tag,
        NativeStandard.bq* _This_arg)
    {
        NativeStandard._Exact_args_t exactArgs = default(NativeStandard._Exact_args_t);
        InitExactEmpty(((NativeStandard.ea*)self), exactArgs);
        SetKeyValue(((NativeStandard.ef*)self), PassKeyArg(_This_arg));
        return self;
    }

    internal static unsafe void*
    AsVoidNode(
        NativeStandard.NativeBlock64* _It)
    {
        void* result;
         result = (void*)_It;
        return result;
    }

    internal static unsafe NativeStandard.cd**
    PassNodePointerArg(
        NativeStandard.cd** _Arg)
    {
        NativeStandard.cd** result;
         result = _Arg;
        return result;
    }

    internal static unsafe NativeStandard.ea*
    InitExactEmpty(
        NativeStandard.ea* self,
        NativeStandard._Exact_args_t tag)
    {
        return self;
    }

    /// <summary>
    /// Stores the key's address, not a copy of the key, so the key must stay alive as long as the
    /// pair is used.
    /// </summary>
    internal static unsafe NativeStandard.ef*
    SetKeyValue(
        NativeStandard.ef* self,
        NativeStandard.bq* _Arg)
    {
         *(long*)self = (long)PassKeyArg(_Arg);
        return self;
    }

    /// <summary>
    /// Counterpart of SetKeyValue: reads the key pointer back from the tuple's first word.
    /// </summary>
    internal static unsafe NativeStandard.bq*
    GetPairKey(
        NativeStandard.NativeBlock8A* _Tuple)
    {
        NativeStandard.bq* result;
         result = (NativeStandard.bq*)*(long*)_Tuple;
        return result;
    }

    internal static unsafe NativeStandard.NativeBlock8A*
    PassPairOwner(
        NativeStandard.NativeBlock8A* _Arg)
    {
        NativeStandard.NativeBlock8A* result;
         result = _Arg;
        return result;
    }

    internal static unsafe NativeStandard.ea*
    AssignPair(
        NativeStandard.ea* self,
        NativeStandard.ea* other)
    {
        return self;
    }

    internal static unsafe NativeStandard.ch*
    PassNodeValue(
        NativeStandard.ch* _Arg)
    {
        NativeStandard.ch* result;
         result = _Arg;
        return result;
    }

    /// <summary>
    /// _Val1 is passed through and discarded, so only InitWideStringValue on the NativeStandard.ci
    /// view initializes self.
    /// </summary>
    internal static unsafe NativeStandard.cj*
    InitNodeValue(
        NativeStandard.cj* self,
        NativeStandard._One_then_variadic_args_t tag,
        NativeStandard.ch* _Val1)
    {
        PassNodeValue(_Val1);
        InitWideStringValue(((NativeStandard.ci*)self));
        return self;
    }

    /// <summary>
    /// Gets the character data by viewing the key as NativeStandard.ci and calling
    /// GetWideStringData.
    /// </summary>
    internal static unsafe char*
    GetCharBuffer(
        NativeStandard.bq* self)
    {
        char* pd = GetWideStringData((NativeStandard.ci*)self);
        return pd;
    }

    internal static unsafe char*
    PassCharValue(
        char* _Val)
    {
        char* result;
         result = _Val;
        return result;
    }

    /// <summary>
    /// Returns _Where unchanged and ignores both size and the tag. The "construction" in
    /// ConstructElement and similar helpers is therefore a direct write to that address.
    /// </summary>
    internal static unsafe void*
    PlacementNew(
        ulong size,
        void* _Where,
        f.__clr_placement_new_t _Got_no_fancy_new_from_std_cpp_20)
    {
        void* result;
         result = _Where;
        return result;
    }

    internal static unsafe NativeStandard.cn*
    PassRawArg(
        NativeStandard.cn* _Arg)
    {
        NativeStandard.cn* result;
         result = _Arg;
        return result;
    }

    /// <summary>
    /// Follows the same pattern as InitRawEmpty. _Val1 is passed through and dropped, and
    /// InitStringValue does the work.
    /// </summary>
    internal static unsafe NativeStandard.cm*
    InitRawValue(
        NativeStandard.cm* self,
        NativeStandard._One_then_variadic_args_t tag,
        NativeStandard.cn* _Val1)
    {
        PassRawArg(_Val1);
        InitStringValue(((NativeStandard.cl*)self));
        return self;
    }

    internal static unsafe NativeStandard.cn*
    CopyAllocator(
        NativeStandard.cn* self,
        NativeStandard.cn* _Al)
    {
        return self;
    }

    internal static unsafe sbyte*
    GetBufferPointer(
        NativeStandard.cl* self)
    {
        sbyte* pd = GetBufferData(self);
        return pd;
    }

    [return : MarshalAs(UnmanagedType.U2)]
    internal static unsafe char
    ToCharValue(
        ushort* _Meta)
    {
        return (char)(*_Meta);
    }

    [return : MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool
    UnsignedCharsEqual(
        ushort* _Left,
        ushort* _Right)
    {
        return *_Left == *_Right;
    }

    internal static unsafe ushort
    ReadCharValue(
        char* _Ch)
    {
        ushort result;
         result = *(ushort*)_Ch;
        return result;
    }

    /// <summary>
    /// The value 65535 is the end marker that ResolveEofMarker tests against. It is the largest
    /// 16-bit value.
    /// </summary>
    internal static ushort
    GetEofChar()
    {
        ushort result;
         result = 65535;
        return result;
    }

    internal static unsafe NativeStandard.bq*
    PassKeyValue(
        NativeStandard.bq* _Val)
    {
        NativeStandard.bq* result;
         result = _Val;
        return result;
    }

    internal static unsafe NativeStandard.ch*
    PassNodeReference(
        NativeStandard.ch* _Arg)
    {
        NativeStandard.ch* result;
         result = _Arg;
        return result;
    }

    internal static unsafe void
    SwapNodes(
        NativeStandard.ch* _Left,
        NativeStandard.ch* _Right)
    {
        PassNodeReference(_Right);
    }

    internal static unsafe NativeStandard.ci*
    PassIteratorValue(
        NativeStandard.ci* _Val)
    {
        NativeStandard.ci* result;
         result = _Val;
        return result;
    }

    internal static unsafe NativeStandard.ci*
    PassIteratorArgument(
        NativeStandard.ci* _Val)
    {
        NativeStandard.ci* result;
         result = _Val;
        return result;
    }

    internal static unsafe void
    LinkContainers(
        NativeStandard._Container_base0* self,
        NativeStandard._Container_base0* other)
    {
    }

    /// <summary>
    /// MoveWideStringBuffer runs before ResetWideString, so self takes _Right's contents before
    /// _Right is reset. Swapping the two calls would move an already reset string.
    /// </summary>
    internal static unsafe void
    MoveAssignNode(
        NativeStandard.bq* self,
        NativeStandard.bq* _Right)
    {
        MoveWideStringBuffer(self, _Right);
        ResetWideString(_Right);
    }

    /// <summary>
    /// Calls DeallocateWideString on self first, then swaps the node contents and moves _Right into self.
    /// MoveAssignNode finishes by calling ResetWideString on _Right.
    /// </summary>
    internal static unsafe void
    CopyAssignNode(
        NativeStandard.bq* self,
        NativeStandard.bq* _Right,
        NativeStandard._Equal_allocators equalAllocators)
    {
        DeallocateWideString(self);
        NativeStandard.ch* rightNode = ceg(_Right);
        SwapNodes(ceg(self), rightNode);
        MoveAssignNode(self, _Right);
    }

    internal static unsafe NativeStandard.ios_base*
    ResetStreamFlags(
        NativeStandard.ios_base* _Iosbase)
    {
        SetStreamFlags(_Iosbase, 8192, 12288);
        return _Iosbase;
    }

    /// <summary>
    /// Stores the buffer address in the first word. Every later call reads it back from there, so
    /// the buffer must outlive the wrapper.
    /// </summary>
    internal static unsafe k.BufferWrapper*
    InitBufferWrapper(
        k.BufferWrapper* self,
        fb* buffer)
    {
         *(long*)self = (long)buffer;
        return self;
    }

    /// <summary>
    /// Reads the pointer from the first word and asks MatrixDimension for dimension dim. The column
    /// scans pass 1 here as their upper bound.
    /// </summary>
    internal static unsafe ulong
    GetBufferDimension(
        k.BufferWrapper* self,
        ulong dim)
    {
        ulong result;
         result = MatrixDimension((fb*)*(long*)self, dim);
        return result;
    }

    /// <summary>
    /// Returns i for dim 0 and j for any other dim, so dim = 0 with i = 2 and j = 5 gives 2.
    /// </summary>
    internal static unsafe ulong
    SelectBufferIndex(
        k.BufferWrapper* self,
        ulong dim,
        ulong i,
        ulong j)
    {
        ulong result;
        if (dim == 0uL)   
        {
             result = i;
        }
        else
        {
             result = j;
        }
        return result;
    }

    /// <summary>
    /// Uses the same layout as InitBufferWrapper: the buffer address goes in the first word and is
    /// read back by every transposed accessor.
    /// </summary>
    internal static unsafe k.TransposedBufferWrapper*
    InitTransposedWrapper(
        k.TransposedBufferWrapper* self,
        fb* buffer)
    {
         *(long*)self = (long)buffer;
        return self;
    }

    /// <summary>
    /// Swaps the dimensions through 1 - dim. The argument must be 0 or 1, because any larger value
    /// wraps to a huge ulong before it reaches MatrixDimension.
    /// </summary>
    internal static unsafe ulong
    GetTransposedDimension(
        k.TransposedBufferWrapper* self,
        ulong dim)
    {
        ulong result;
         result = MatrixDimension((fb*)*(long*)self, 1uL - dim);
        return result;
    }

    /// <summary>
    /// Does the reverse of SelectBufferIndex. Dim 0 yields j and any other dim yields i, so dim = 0
    /// with i = 2 and j = 5 gives 5.
    /// </summary>
    internal static unsafe ulong
    SelectTransposedIndex(
        k.TransposedBufferWrapper* self,
        ulong dim,
        ulong i,
        ulong j)
    {
        ulong result;
        if (dim == 0uL)   
        {
             result = j;
        }
        else
        {
             result = i;
        }
        return result;
    }

    /// <summary>
    /// ulong.MaxValue is the not-found result of the scans below, so this is true for any real
    /// index, including 0.
    /// </summary>
    [return : MarshalAs(UnmanagedType.U1)]
    internal static bool
    IsValidIndex(
        ulong n)
    {
        return n != 0xffffffffffffffffuL;
    }

    /// <summary>
    /// Writes 10 into the first 8 bytes and touches nothing else.
    /// </summary>
    internal static unsafe Cyvovo.Beldalio.Core.IO.Interpolater*
    InitInterpolater(
        Cyvovo.Beldalio.Core.IO.Interpolater* self)
    {
         *(long*)self = 10L;
        return self;
    }

    [return : MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool
    IteratorNotEqual(
        NativeStandard.fc* self,
        NativeStandard.fc* _Right)
    {
        return !IteratorEqual(self, _Right);
    }

    /// <summary>
    /// CheckIteratorCompatibility has an empty body, so equality depends only on the stored element
    /// pointers.
    /// </summary>
    [return : MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool
    IteratorEqual(
        NativeStandard.fc* self,
        NativeStandard.fc* _Right)
    {
        CheckIteratorCompatibility(self, _Right);
        return *(long*)self == *(long*)_Right;
    }

    /// <summary>
    /// The iterator's first word is the current element's address.
    /// </summary>
    internal static unsafe k.Interpolated*
    GetInterpolatedValue(
        NativeStandard.fc* self)
    {
        k.Interpolated* pd = (k.Interpolated*)*(long*)self;
        return pd;
    }

    /// <summary>
    /// Builds a begin iterator in _Right. The vector's first word, its first element, becomes the
    /// iterator's pointer, and the vector itself is attached as the owning container.
    /// </summary>
    internal static unsafe NativeStandard.ez*
    BuildInterpolatedVector(
        NativeStandard.NativeBlock24D* self,
        NativeStandard.ez* _Right)
    {
        NativeStandard.fg* pd = (NativeStandard.fg*)self;
        long first;
        NativeStandard.fg* vector = PassVectorRef(pd);
         first = *(long*)pd;
        InitInterpolatedIterator(_Right, (k.Interpolated*)first, ((NativeStandard._Container_base0*)vector));
        return _Right;
    }

    internal static unsafe void
    ReleaseInterpolatedVector(
        NativeStandard.NativeBlock24D* self)
    {
        FreeInterpolatedVector(self);
    }

    /// <summary>
    /// Uses a 4-byte stride for float elements, so _Pos = 3 addresses the data pointer plus 12. The
    /// caller keeps _Pos in range.
    /// </summary>
    internal static unsafe float*
    FloatElementAt(
        NativeStandard.NativeBlock24E* self,
        ulong _Pos)
    {
        float* pd;
        NativeStandard.cf* _Const = (NativeStandard.cf*)self;
         pd = (float*)(*(long*)_Const + (long)(_Pos * 4uL));
        return pd;
    }

    internal static unsafe NativeStandard.ez*
    InitInterpolatedIterator(
        NativeStandard.ez* self,
        k.Interpolated* _Parg,
        NativeStandard._Container_base0* _Pvector)
    {
        InitIteratorNode(((NativeStandard.fc*)self), _Parg, _Pvector);
        return self;
    }

    internal static unsafe void
    CheckIteratorCompatibility(
        NativeStandard.fc* self,
        NativeStandard.fc* _Right)
    {
    }

    /// <summary>
    /// Advances by one 40-byte Interpolated cell, the same size that FreeInterpolatedBlock and
    /// ByteSizeOfInterpolated use.
    /// </summary>
    internal static unsafe NativeStandard.fc*
    AdvanceIterator(
        NativeStandard.fc* self)
    {
         *(long*)self = *(long*)self + 40L;
        return self;
    }

    /// <summary>
    /// Stores the element pointer first, which is the word IteratorEqual compares, then attaches
    /// the vector through AdoptContainer.
    /// </summary>
    internal static unsafe NativeStandard.fc*
    InitIteratorNode(
        NativeStandard.fc* self,
        k.Interpolated* _Parg,
        NativeStandard._Container_base0* _Pvector)
    {
         *(long*)self = (long)_Parg;
        AdoptContainer(((NativeStandard._Iterator_base0*)self), (void*)_Pvector);
        return self;
    }

    /// <summary>
    /// The allocator is the vector's own address, retyped through AsInterpolatedAllocator.
    /// </summary>
    internal static unsafe NativeStandard.fe*
    GetInterpolatedAllocator(
        NativeStandard.NativeBlock24D* self)
    {
        NativeStandard.fe* pd = AsInterpolatedAllocator(((NativeStandard.ff*)self));
        return pd;
    }

    internal static unsafe void
    DestroyInterpolatedRange(
        NativeStandard.NativeBlock24D* self,
        k.Interpolated* _First,
        k.Interpolated* _Last)
    {
        ReleaseInterpolatedRange(_First, _Last, GetInterpolatedAllocator(self));
    }

    /// <summary>
    /// Frees _Count * 40 bytes, so three cells pass 120 to DeleteSized. _Count must equal the
    /// allocated count.
    /// </summary>
    internal static unsafe void
    FreeInterpolatedBlock(
        NativeStandard.fe* self,
        k.Interpolated* _Ptr,
        ulong _Count)
    {
        DeleteSized((void*)_Ptr, _Count * 40uL);
    }

    internal static unsafe NativeStandard.fe*
    AsInterpolatedAllocator(
        NativeStandard.ff* self)
    {
        NativeStandard.fe* pd = (NativeStandard.fe*)self;
        return pd;
    }

    internal static unsafe NativeStandard.fg*
    PassVectorRef(
        NativeStandard.fg* _Val)
    {
        NativeStandard.fg* result;
         result = _Val;
        return result;
    }

    /// <summary>
    /// The allocator pass-through has no effect; arr on the NativeStandard.fg view sets up the
    /// vector part.
    /// </summary>
    internal static unsafe NativeStandard.ff*
    InitInterpolatedEmpty(
        NativeStandard.ff* self,
        NativeStandard._Zero_then_variadic_args_t tag)
    {
        PassInterpolatedAllocator(((NativeStandard.fe*)self));
        arr(((NativeStandard.fg*)self));
        return self;
    }

    internal static unsafe void
    ReleaseInterpolatedRange(
        k.Interpolated* _First,
        k.Interpolated* _Last,
        NativeStandard.fe* _Al)
    {
    }

    internal static unsafe NativeStandard.fe*
    PassInterpolatedAllocator(
        NativeStandard.fe* self)
    {
        return self;
    }

    /// <summary>
    /// Scans row i rightward starting at column j itself and returns the first column whose value
    /// is not exactly -999999. It returns ulong.MaxValue if none remains or if j is already at or
    /// past the column count. For a row [-999999, 3.5, -999999], a scan from j = 0 returns 1.
    /// </summary>
    internal static unsafe ulong
    FindNextValidColumn(
        k.BufferWrapper* matrix,
        ulong i,
        ulong j)
    {
        // The bound is fetched again on every pass through GetBufferDimension, so it always
        // reflects the buffer's current dimension 1.
        while (j < GetBufferDimension(matrix, 1uL))           
        {
            if (BufferValueAt(matrix, i, j) != -999999d)           
            {
                return j;
            }
            j = j + 1uL;
        }
        return 0xffffffffffffffffuL;
    }

    /// <summary>
    /// The inverse test stops at the first cell equal to -999999. For the row [-999999, 3.5,
    /// -999999], a scan from j = 1 returns 2 and a scan from j = 0 returns 0.
    /// </summary>
    internal static unsafe ulong
    FindNextMissingColumn(
        k.BufferWrapper* matrix,
        ulong i,
        ulong j)
    {
        while (j < GetBufferDimension(matrix, 1uL))           
        {
            if (BufferValueAt(matrix, i, j) == -999999d)           
            {
                return j;
            }
            j = j + 1uL;
        }
        return 0xffffffffffffffffuL;
    }

    /// <summary>
    /// Searches leftward starting at j - 1, so column j itself is never checked, and j = 0 returns
    /// ulong.MaxValue at once. For [-999999, 3.5, -999999] with j = 3, the scan checks 2, then 1,
    /// and returns 1.
    /// </summary>
    internal static unsafe ulong
    FindPreviousValidColumn(
        k.BufferWrapper* matrix,
        ulong i,
        ulong j)
    {
        // The post-decrement test lets column 0 be checked and then ends the loop without wrapping
        // below zero.
        while (j-- != 0uL)           
        {
            if (BufferValueAt(matrix, i, j) != -999999d)           
            {
                return j;
            }
        }
        return 0xffffffffffffffffuL;
    }

    /// <summary>
    /// Does the same forward search through the transposed wrapper. The bound
    /// GetTransposedDimension(matrix, 1) is the buffer's dimension 0, because the transposed view
    /// computes it as 1 - dim.
    /// </summary>
    internal static unsafe ulong
    FindNextValidRow(
        k.TransposedBufferWrapper* matrix,
        ulong i,
        ulong j)
    {
        while (j < GetTransposedDimension(matrix, 1uL))           
        {
            if (TransposedValueAt(matrix, i, j) != -999999d)           
            {
                return j;
            }
            j = j + 1uL;
        }
        return 0xffffffffffffffffuL;
    }

    /// <summary>
    /// Is the transposed counterpart of FindNextMissingColumn. It returns the first j from the
    /// starting value whose cell equals -999999, or ulong.MaxValue.
    /// </summary>
    internal static unsafe ulong
    FindNextMissingRow(
        k.TransposedBufferWrapper* matrix,
        ulong i,
        ulong j)
    {
        while (j < GetTransposedDimension(matrix, 1uL))           
        {
            if (TransposedValueAt(matrix, i, j) == -999999d)           
            {
                return j;
            }
            j = j + 1uL;
        }
        return 0xffffffffffffffffuL;
    }

    /// <summary>
    /// Is the transposed counterpart of FindPreviousValidColumn. The start position j is excluded,
    /// and j = 0 returns ulong.MaxValue.
    /// </summary>
    internal static unsafe ulong
    FindPreviousValidRow(
        k.TransposedBufferWrapper* matrix,
        ulong i,
        ulong j)
    {
        while (j-- != 0uL)           
        {
            if (TransposedValueAt(matrix, i, j) != -999999d)           
            {
                return j;
            }
        }
        return 0xffffffffffffffffuL;
    }

    internal static unsafe k.Interpolated*
    GetIteratorValue(
        NativeStandard.ez* _It)
    {
        k.Interpolated* result;
         result = GetIteratorTarget(_It);
        return result;
    }

    /// <summary>
    /// Reads the element pointer from the iterator's first word.
    /// </summary>
    internal static unsafe k.Interpolated*
    GetIteratorTarget(
        NativeStandard.ez* self)
    {
        k.Interpolated* pf;
         pf = PassInterpolatedPointer((k.Interpolated*)*(long*)self);
        return pf;
    }

    /// <summary>
    /// Forwards to AppendInterpolated with the same pointer.
    /// </summary>
    internal static unsafe void
    PushInterpolated(
        NativeStandard.NativeBlock24D* self,
        k.Interpolated* _Val)
    {
        AppendInterpolated(self, PassInterpolatedArg(_Val));
    }

    internal static unsafe void
    InsertInterpolatedRange(
        NativeStandard.NativeBlock24D* self,
        k.Interpolated* _First,
        k.Interpolated* _Where)
    {
    }

    internal static unsafe void
    RemoveIteratorRange(
        NativeStandard.ez* _First,
        NativeStandard.ez* _Last)
    {
    }

    internal static unsafe NativeStandard.fa
    PassAllocatorValue(
        NativeStandard.fa _Val)
    {
        NativeStandard.fa result;
         result = _Val;
        return result;
    }

    internal static unsafe k.Interpolated*
    PassInterpolatedPointer(
        k.Interpolated* _Ptr)
    {
        k.Interpolated* result;
         result = _Ptr;
        return result;
    }

    internal static unsafe k.Interpolated*
    PassInterpolatedArg(
        k.Interpolated* _Arg)
    {
        k.Interpolated* result;
         result = _Arg;
        return result;
    }

    internal static unsafe k.Interpolated*
    PassInterpolatedRef(
        k.Interpolated* _Arg)
    {
        k.Interpolated* result;
         result = _Arg;
        return result;
    }

    /// <summary>
    /// Grows the capacity by half: 10 becomes 15, but if _Newsize is 20 the larger 20 is returned.
    /// The first test checks whether old + old/2 would exceed _Maxsize, written as old &gt; max -
    /// old/2 so that the sum is never formed and cannot overflow; in that case _Maxsize is
    /// returned. A capacity of 0 grows to 0, so _Newsize wins.
    /// </summary>
    internal static unsafe ulong
    GrowCapacity(
        NativeStandard.NativeBlock24D* self,
        ulong _Newsize)
    {
        ulong result;
        ulong _Oldcapacity;
        ulong _Newcapacity;
        _Oldcapacity = InterpolatedCapacity(self);
        ulong _Maxsize = MaxInterpolatedSize(self);
        if (_Oldcapacity > _Maxsize - _Oldcapacity / 2uL)       
        {
             result = _Maxsize;
        }
        else
        {
            _Newcapacity = _Oldcapacity + _Oldcapacity / 2uL;
            if (_Newcapacity < _Newsize)     
            {
                 result = _Newsize;
            }
            else
            {
                 result = _Newcapacity;
            }
        }
        return result;
    }

    /// <summary>
    /// Moves [_First, _Last) into uninitialized storage at _Dest through
    /// UninitializedMoveInterpolated, using the vector's allocator view, and returns that call's
    /// result.
    /// </summary>
    internal static unsafe k.Interpolated*
    CopyInterpolatedRange(
        NativeStandard.NativeBlock24D* self,
        k.Interpolated* _First,
        k.Interpolated* _Last,
        k.Interpolated* _Dest)
    {
        return UninitializedMoveInterpolated(_First, _Last, _Dest, GetInterpolatedAllocator(self));
    }

    /// <summary>
    /// _Count = 3 requests 120 bytes. A count above the limit reaches ThrowLengthError in
    /// ByteSizeOfInterpolated before Allocate runs.
    /// </summary>
    internal static unsafe k.Interpolated*
    AllocateInterpolated(
        NativeStandard.fe* self,
        ulong _Count)
    {
        return (k.Interpolated*)Allocate(ByteSizeOfInterpolated(_Count));
    }

    internal static unsafe NativeStandard.fe*
    GetInterpolatedAllocatorView(
        NativeStandard.NativeBlock24D* self)
    {
        NativeStandard.fe* pd = AsInterpolatedAllocatorRef((NativeStandard.ff*)self);
        return pd;
    }

    /// <summary>
    /// Performs the same move as CopyInterpolatedRange but discards the returned end pointer. The
    /// tag argument is not used.
    /// </summary>
    internal static unsafe void
    CopyInterpolatedWithAllocator(
        NativeStandard.NativeBlock24D* self,
        k.Interpolated* _First,
        k.Interpolated* _Last,
        k.Interpolated* _Dest,
        NativeStandard.af tag)
    {
        UninitializedMoveInterpolated(_First, _Last, _Dest, GetInterpolatedAllocator(self));
    }

    /// <summary>
    /// Equals the limit that ByteSizeOfInterpolated checks before it multiplies by 40.
    /// </summary>
    internal static unsafe ulong
    MaxInterpolatedCount(
        NativeStandard.fe* allocator)
    {
        ulong result;
         result = 461168601842738790uL;
        return result;
    }

    internal static unsafe NativeStandard.fe*
    AsInterpolatedAllocatorRef(
        NativeStandard.ff* self)
    {
        NativeStandard.fe* pd = (NativeStandard.fe*)self;
        return pd;
    }

    internal static unsafe void*
    AsVoidInterpolated(
        k.Interpolated* _It)
    {
        void* result;
         result = (void*)_It;
        return result;
    }

    internal static unsafe k.Interpolated*
    ReadInterpolatedPointer(
        k.Interpolated** _It)
    {
        k.Interpolated* result;
         result = (k.Interpolated*)*(long*)_It;
        return result;
    }

    /// <summary>
    /// Element size is 40 bytes. The limit 461168601842738790 is ulong.MaxValue / 40, so Count * 40
    /// cannot wrap once the ThrowLengthError() check has passed.
    /// </summary>
    internal static ulong
    ByteSizeOfInterpolated(
        ulong _Count)
    {
        ulong result;
        if (_Count > 461168601842738790uL)                                           
        {
            ThrowLengthError();
        }
         result = _Count * 40uL;
        return result;
    }

    /// <summary>
    /// The order between cells comes from CellPositionLess alone; self is not used.
    /// </summary>
    [return : MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool
    InterpolatedLess(
        NativeStandard.fa* self,
        k.Interpolated* _Left,
        k.Interpolated* _Right)
    {
        return CellPositionLess(_Left, _Right);
    }

    internal static unsafe k.Interpolated*
    MoveInterpolatedRange(
        k.Interpolated* _First,
        k.Interpolated* _Last,
        k.Interpolated* _Dest)
    {
        return CopyInterpolatedCells(_First, _Last, _Dest);
    }

    internal static unsafe void
    SwapInterpolated(
        k.Interpolated* _Left,
        k.Interpolated* _Right)
    {
        SwapInterpolatedCells(_Left, _Right);
    }

    internal static unsafe k.Interpolated*
    ReadInterpolatedValue(
        k.Interpolated** _Val)
    {
        k.Interpolated* result;
         result = (k.Interpolated*)*(long*)_Val;
        return result;
    }

    internal static unsafe k.Interpolated**
    PassInterpolatedRefArg(
        k.Interpolated** _Arg)
    {
        k.Interpolated** result;
         result = _Arg;
        return result;
    }

    /// <summary>
    /// The importer's first word points to its LaserDataImporterImpl. A null pointer is skipped.
    /// Otherwise flag 1 makes ReleaseImporterImpl both destroy the object and free its storage.
    /// </summary>
    internal static unsafe void
    DisposeLaserImporter(
        Cyvovo.Beldalio.Core.IO.LaserDataImporter* self)
    {
        Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl* _Ptr;
         _Ptr = (Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)self;
        if (_Ptr != null)   
        {
            ReleaseImporterImpl(_Ptr, (uint)1);
        }
    }

    /// <summary>
    /// DestroyImporterImpl always runs. The memory is freed only when bit 1 of _Flags is set, so a caller that
    /// passes 0 still owns that storage.
    /// </summary>
    internal static unsafe void*
    ReleaseImporterImpl(
        Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl* self,
        uint _Flags)
    {
        DestroyImporterImpl(self);
        if ((_Flags & 1u) != 0)   
        {
            // The 48 passed here must equal the size the impl was allocated with.
            delete((void*)self, (ulong)48uL);
        }
        return self;
    }

    /// <summary>
    /// Reads the impl pointer from the first word and returns what GetLog reports. The impl must
    /// already exist, because the pointer is dereferenced without a check.
    /// </summary>
    internal static unsafe INativeLog*
    GetNativeLog(
        Cyvovo.Beldalio.Core.IO.LaserDataImporter* self)
    {
        INativeLog* result;
         result = GetLog((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)self);
        return result;
    }

    /// <summary>
    /// Forwards log to SetLog on the impl held in the first word.
    /// </summary>
    internal static unsafe void
    SetNativeLog(
        Cyvovo.Beldalio.Core.IO.LaserDataImporter* self,
        INativeLog* log)
    {
        SetLog((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)self, log);
    }

    /// <summary>
    /// Forwards the coordinate type to SetImporterCoordinateType on the impl.
    /// </summary>
    internal static unsafe void
    SetCoordinateType(
        Cyvovo.Beldalio.Core.IO.LaserDataImporter* self,
        CoordinateType type)
    {
        SetImporterCoordinateType((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)self, type);
    }

    /// <summary>
    /// Returns the progress item the impl reports through GetImporterProgressItem.
    /// </summary>
    internal static unsafe INativeProgressItem*
    GetProgressItem(
        Cyvovo.Beldalio.Core.IO.LaserDataImporter* self)
    {
        INativeProgressItem* result;
         result = GetImporterProgressItem((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)self);
        return result;
    }

    /// <summary>
    /// Forwards progressItem to SetImporterProgressItem on the impl.
    /// </summary>
    internal static unsafe void
    SetProgressItem(
        Cyvovo.Beldalio.Core.IO.LaserDataImporter* self,
        INativeProgressItem* progressItem)
    {
        SetImporterProgressItem((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)self, progressItem);
    }

    /// <summary>
    /// Passes every argument unchanged to ImportGrid on the impl and returns its result. This
    /// wrapper does not inspect fileName, columnDef or the separator.
    /// </summary>
    [return : MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool
    ImportLasFile(
        Cyvovo.Beldalio.Core.IO.LaserDataImporter* self,
        Cyvovo.Beldalio.Core.IO.GridParameters* gp,
        NativeStandard.bq* fileName,
        NativeStandard.NativeBlock16H* lasFormatHolder,
        NativeStandard.NativeBlock24F* columnDef,
        NativeStandard.ck* desimalSeperator)
    {
        bool result;
         result = ImportGrid((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)self, gp, fileName, lasFormatHolder, columnDef, desimalSeperator);
        return result;
    }

    /// <summary>
    /// Forwards gp to ComputeGridParameters on the impl and returns that call's bool.
    /// </summary>
    [return : MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool
    ImportWithGridParameters(
        Cyvovo.Beldalio.Core.IO.LaserDataImporter* self,
        Cyvovo.Beldalio.Core.IO.GridParameters* gp)
    {
        bool result;
         result = ComputeGridParameters((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)self, gp);
        return result;
    }
}
