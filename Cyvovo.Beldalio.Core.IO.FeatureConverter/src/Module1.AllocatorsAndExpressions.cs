/*
 * Provides low-level native-memory helpers for Module1: counted block allocators, release and
 * guard wrappers that forward to other routines, iterator setters, GCHandle slot accessors, a
 * digit parser, a typed value factory and thin wrappers over the shared Expression assign and
 * destroy routines. Each counted allocator checks _Count against ulong.MaxValue divided by the
 * element size and then multiplies. It then uses AllocateLargeBlock for 4096 bytes or more, @new
 * for smaller nonzero sizes, and null for zero. Handle slots keep a GCHandle as a raw pointer in
 * their first 8 bytes, and the free helpers leave zero there. Each square-root initializer must
 * run before its inverse.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text.RegularExpressions;

internal partial class Module1
{
    /// <summary>
    /// Writes the node pointer into the iterator's first 8 bytes and returns the same iterator so
    /// calls can be chained. _Plist is not read, so nothing here checks that the node belongs to
    /// that list.
    /// </summary>
    internal static unsafe std.axb* SetListHead(std.axb* iterator, std.awu* _Pnode, std.axa* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// Returns a block of _Count 8-byte slots. Counts above 2305843009213693951 (ulong.MaxValue /
    /// 8) would wrap _Count * 8, so they go to ThrowBadArrayNewLength before the multiply.
    /// </summary>
    internal static unsafe std.avq* AllocatePointerArray(std.axc* allocator, ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
        {
            ThrowBadArrayNewLength();
        }
        // Once the guard passes, the product fits in 64 bits. The largest allowed count gives
        // 2305843009213693951 * 8 = 18446744073709551608, which is just under ulong.MaxValue.
        ulong num = _Count * 8ul;
        void* result;
        // Blocks of 4096 bytes or more go to AllocateLargeBlock and smaller ones to @new. For example, 512 slots
        // make 4096 bytes and take the AllocateLargeBlock path, while 511 slots make 4088 bytes and take @new.
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            // A count of zero allocates nothing and yields null, so callers must accept a null
            // block for an empty request.
            result = null;
        }
        // The allocator parameter is never read, so any allocator instance gives the same kind of
        // block for the same count.
        return (std.avq*)result;
    }

    internal static unsafe std.avr* AllocatePointerBuffer(std.axe* allocator, ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 8ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.avr*)result;
    }

    /// <summary>
    /// Returns a block of _Count 64-byte nodes. The limit 288230376151711743 is ulong.MaxValue /
    /// 64, so _Count * 64 cannot wrap; 64 nodes (4096 bytes) already take the AllocateLargeBlock path.
    /// </summary>
    internal static unsafe std.aws* AllocateSixtyFourByteNodes(std.axd* allocator, ulong _Count)
    {
        if (_Count > 288230376151711743ul)
        {
            ThrowBadArrayNewLength();
        }
        // With the limit above, the largest count gives 288230376151711743 * 64 =
        // 18446744073709551552, which still fits. A count of 10 asks @new for 640 bytes.
        ulong num = _Count * 64ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.aws*)result;
    }

    internal static unsafe std.awu* AllocateFiftySixByteNodes(std.axf* allocator, ulong _Count)
    {
        if (_Count > 329406144173384850ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 56ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.awu*)result;
    }

    /// <summary>
    /// Empty body: the node is neither read nor released, and its memory and contents are left as
    /// they are.
    /// </summary>
    internal static unsafe void ReleaseTrivialNodeA(std.Block16Slot129* node)
    {
    }

    /// <summary>
    /// Empty body, like ReleaseTrivialNodeA; the node pointer is not read.
    /// </summary>
    internal static unsafe void ReleaseTrivialNodeB(std.Block16Slot131* node)
    {
    }

    /// <summary>
    /// Returns a block of 16-byte nodes. The limit 1152921504606846975 is ulong.MaxValue / 16; 256
    /// nodes are exactly 4096 bytes.
    /// </summary>
    internal static unsafe std.awf* AllocateSixteenByteNodes(std.aww* allocator, ulong _Count)
    {
        if (_Count > 1152921504606846975ul)
        {
            ThrowBadArrayNewLength();
        }
        // A count of 0 gives 0 bytes and falls to the null branch, so @new is never called with a
        // size of zero. A count of 255 gives 4080 bytes and still uses @new.
        ulong num = _Count * 16ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.awf*)result;
    }

    internal static unsafe std.awp* AllocateEightyEightByteNodes(std.awx* allocator, ulong _Count)
    {
        if (_Count > 209622091746699450ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 88ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.awp*)result;
    }

    /// <summary>
    /// Returns an array of _Count entry pointers, 8 bytes each, with the same overflow limit and
    /// size split as the other 8-byte allocators.
    /// </summary>
    internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionTableEntry** AllocateConversionEntryArray(std.awo* allocator, ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 8ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        // No slot is written here, so callers fill in the entry pointers themselves before reading
        // them.
        return (Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionTableEntry**)result;
    }

    /// <summary>
    /// Passes the tree's address to ogh unchanged; only its static pointer type changes.
    /// </summary>
    internal static unsafe void FreeTreeRoot(std.axu* tree)
    {
        ogh((std.axo*)tree);
    }

    /// <summary>
    /// The guard's first word holds the block; zero means there is nothing to release, so FreeAvxBlock is
    /// reached only for a nonzero block.
    /// </summary>
    internal static unsafe void ReleaseGuardedBlock(std.avx._Clear_guard* guard)
    {
        ulong block = (ulong)(*(long*)guard);
        if (block != 0ul)
        {
            FreeAvxBlock(block);
        }
    }

    internal static unsafe void ReleaseGuardedNodes(std.avy._Clear_guard* guard)
    {
        // Uses the same first-word test as ReleaseGuardedBlock but releases through FreeAvyBlock.
        // A guard whose word is zero is left alone.
        ulong block = (ulong)(*(long*)guard);
        if (block != 0ul)
        {
            FreeAvyBlock(block);
        }
    }

    /// <summary>
    /// Empty body: the node is neither read nor released.
    /// </summary>
    internal static unsafe void NoOpDisposeA(std.axy* node)
    {
    }

    /// <summary>
    /// The inverse initializer divides by this field, so this must run first; 1 / Math.Sqrt(2)
    /// gives about 0.70710678.
    /// </summary>
    internal static void InitSqrtTwoPrimary()
    {
        SqrtTwoPrimary = Math.Sqrt(2d);
    }

    /// <summary>
    /// Run only after InitSqrtTwoPrimary. Otherwise it divides by whatever SqrtTwoPrimary holds at
    /// that moment.
    /// </summary>
    internal static void InitInverseSqrtTwoPrimary()
    {
        InverseSqrtTwoPrimary = 1d / SqrtTwoPrimary;
    }

    /// <summary>
    /// The slot's first 8 bytes hold a GCHandle as a raw pointer. Converting a zero IntPtr to
    /// GCHandle throws InvalidOperationException, so this must not run after FreeRegexHandle. A
    /// target of another type throws InvalidCastException, and an empty handle yields null.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Regex GetRegexTarget(axz* handleSlot)
    {
        // Turns the slot's 64-bit word back into the IntPtr that AllocateEmptyRegexHandle stored
        // there.
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)pointer;
        // Target stays null until SetRegexTarget stores a Regex, so a slot that was just allocated
        // returns null here.
        return (Regex)handle.Target;
    }

    /// <summary>
    /// Reads the slot the same way GetRegexTarget does. Neither method changes the slot word or the
    /// handle's target.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Regex PeekRegexTarget(axz* handleSlot)
    {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)pointer;
        return (Regex)handle.Target;
    }

    /// <summary>
    /// Replaces the target in place. The handle itself and the slot contents stay the same, so
    /// other holders of the slot see the new Regex.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe axz* SetRegexTarget(axz* handleSlot, Regex target)
    {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)pointer;
        // Setting Target on this local GCHandle copy changes the shared handle, because the struct
        // only carries the handle's IntPtr.
        handle.Target = target;
        return handleSlot;
    }

    /// <summary>
    /// Frees the handle and then zeroes the slot, so a later Get or Peek fails on the zero pointer
    /// instead of using a freed handle. Calling Free twice on the same slot is not allowed.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeRegexHandle(axz* handleSlot)
    {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)pointer;
        // Free releases the runtime handle. The local struct copy is not used again, and the slot
        // is cleared right after.
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    /// <summary>
    /// Allocates a normal handle with no target, giving the slot a valid handle before
    /// SetRegexTarget fills it. Each call allocates a new handle, so a slot that already holds one
    /// must be freed first.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe axz* AllocateEmptyRegexHandle(axz* handleSlot)
    {
        // The IntPtr is stored as a 64-bit value through ToPointer. The Get, Peek, Set and Free
        // helpers read it back in the same form with new IntPtr(long).
        IntPtr pointer = (IntPtr)GCHandle.Alloc(null);
        *(long*)handleSlot = (long)pointer.ToPointer();
        return handleSlot;
    }

    /// <summary>
    /// Same slot layout and failure rules as the Regex wrappers, with the target cast to
    /// MethodInfo.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe MethodInfo GetMethodInfoTarget(aya* handleSlot)
    {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)pointer;
        return (MethodInfo)handle.Target;
    }

    /// <summary>
    /// Reads the slot the same way GetMethodInfoTarget does, with no change to the slot or the
    /// target.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe MethodInfo PeekMethodInfoTarget(aya* handleSlot)
    {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)pointer;
        return (MethodInfo)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe aya* SetMethodInfoTarget(aya* handleSlot, MethodInfo target)
    {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)pointer;
        // As with SetRegexTarget, the slot word stays the same and only the handle's target
        // changes, so Get and Peek see the new MethodInfo straight away.
        handle.Target = target;
        return handleSlot;
    }

    /// <summary>
    /// Zeroing after Free leaves the slot marked as empty, as in FreeRegexHandle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeMethodInfoHandle(aya* handleSlot)
    {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    /// <summary>
    /// Same slot layout as the other handle wrappers, with the target cast to object[]. No free or
    /// allocate helper for this slot type appears here.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe object[] GetObjectArrayTarget(fy* handleSlot)
    {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)pointer;
        return (object[])handle.Target;
    }

    /// <summary>
    /// Reads the slot the same way GetObjectArrayTarget does.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe object[] PeekObjectArrayTarget(fy* handleSlot)
    {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)pointer;
        return (object[])handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe fy* SetObjectArrayTarget(fy* handleSlot, object[] target)
    {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)pointer;
        // Passing null clears the target but keeps the handle allocated, so Get and Peek then
        // return null instead of throwing.
        handle.Target = target;
        return handleSlot;
    }

    /// <summary>
    /// Must run before InitInverseSqrtTwoSecondary, which divides by this value.
    /// </summary>
    internal static void InitSqrtTwoSecondary()
    {
        SqrtTwoSecondary = Math.Sqrt(2d);
    }

    /// <summary>
    /// Stores 1 / SqrtTwoSecondary, about 0.70710678 once InitSqrtTwoSecondary has set the root.
    /// </summary>
    internal static void InitInverseSqrtTwoSecondary()
    {
        InverseSqrtTwoSecondary = 1d / SqrtTwoSecondary;
    }

    /// <summary>
    /// Returns the digit's value in _Base, or -1 if the character is not a digit in that base. Base
    /// 8 accepts only '0' to '7'. Base 16 also accepts 'a' to 'f' and 'A' to 'F', giving 10 to 15.
    /// Any other base is treated as decimal.
    /// </summary>
    internal static unsafe int ParseDigitValue(std.ru* traits, sbyte _Ch, int _Base)
    {
        // The traits argument is not read; only _Ch and _Base decide the result.
        if (_Base == 8)
        {
            // The byte cast wraps: '0' (48) + 208 = 256 becomes 0 and '7' becomes 7. Characters
            // below '0' wrap to high values, so a single comparison checks both ends of the range.
            if ((byte)(_Ch + 208) <= 7)
            {
                // Example: '5' (53) + 208 = 261, which the byte cast reduces to 5, so the method
                // returns 53 - 48 = 5. '8' (56) reduces to 8, which fails the test and returns -1.
                return _Ch - 48;
            }
            return -1;
        }
        // For any base other than 8, '0' to '9' return 0 to 9 here. Under base 2 this includes '2'
        // to '9'.
        if (_Ch >= 48 && _Ch <= 57)
        {
            return _Ch - 48;
        }
        if (_Base != 16)
        {
            // Only non-decimal characters get this far, so a letter such as 'a' under base 10
            // returns -1.
            return -1;
        }
        // 'a' (97) + 159 wraps to 0, so 0 to 5 covers 'a' to 'f'; 'c' (99) - 87 gives 12.
        if ((byte)(_Ch + 159) <= 5)
        {
            return _Ch - 87;
        }
        // 'A' (65) + 191 wraps to 0; 'F' (70) - 55 gives 15.
        if ((byte)(_Ch + 191) <= 5)
        {
            return _Ch - 55;
        }
        // Example for base 16: 'g' (103) wraps to 6 on the first test and to 38 on the second.
        // Both are above 5, so it returns -1.
        return -1;
    }

    /// <summary>
    /// ReleaseBufferA to ReleaseBufferD each forward their argument unchanged to a single routine
    /// (okm, okp, okr or oku) and add no checks. A null buffer reaches that routine as it is.
    /// </summary>
    internal static unsafe void ReleaseBufferA(std.ayw* buffer)
    {
        okm(buffer);
    }

    internal static unsafe void ReleaseBufferB(std.ayx* buffer)
    {
        okp(buffer);
    }

    internal static unsafe void ReleaseBufferC(std.ayy* buffer)
    {
        okr(buffer);
    }

    internal static unsafe void ReleaseBufferD(std.ayz* buffer)
    {
        oku(buffer);
    }

    /// <summary>
    /// Works like SetListHead: stores _Pnode in the iterator's first word, ignores _Plist, and
    /// returns the iterator.
    /// </summary>
    internal static unsafe std.ayt* SetIteratorNode(std.ayt* iterator, std.azb* _Pnode, std.azg* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// The same first-word store, for the const iterator type.
    /// </summary>
    internal static unsafe std.ayv* SetConstIteratorNode(std.ayv* iterator, std.aze* _Pnode, std.azh* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// Same 8-byte slot allocator rules: the limit is ulong.MaxValue / 8, 4096 bytes or more go to
    /// AllocateLargeBlock, and zero yields null.
    /// </summary>
    internal static unsafe std.ayb* AllocatePointerBlockA(std.azi* allocator, ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 8ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.ayb*)result;
    }

    internal static unsafe std.ayc* AllocatePointerBlockB(std.azk* allocator, ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 8ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.ayc*)result;
    }

    internal static unsafe std.azb* AllocateSixtyFourByteBlock(std.azj* allocator, ulong _Count)
    {
        if (_Count > 288230376151711743ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 64ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.azb*)result;
    }

    internal static unsafe std.aze* AllocateSeventyTwoByteBlock(std.azl* allocator, ulong _Count)
    {
        if (_Count > 256204778801521550ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 72ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.aze*)result;
    }

    /// <summary>
    /// NoOpReleaseA and NoOpReleaseB both have empty bodies and leave the node untouched.
    /// </summary>
    internal static unsafe void NoOpReleaseA(std.Block16Slot111* node)
    {
    }

    internal static unsafe void NoOpReleaseB(std.Block16Slot110* node)
    {
    }

    /// <summary>
    /// Same zero-word guard as ReleaseGuardedBlock, but a nonzero word goes to FreeAymBlock.
    /// </summary>
    internal static unsafe void ReleaseGuardedVector(std.aym._Clear_guard* guard)
    {
        ulong block = (ulong)(*(long*)guard);
        if (block != 0ul)
        {
            FreeAymBlock(block);
        }
    }

    /// <summary>
    /// Same zero-word guard, but a nonzero word goes to FreeAynBlock.
    /// </summary>
    internal static unsafe void ReleaseGuardedList(std.ayn._Clear_guard* guard)
    {
        ulong block = (ulong)(*(long*)guard);
        if (block != 0ul)
        {
            FreeAynBlock(block);
        }
    }

    /// <summary>
    /// Forwards the node unchanged to onl.
    /// </summary>
    internal static unsafe void DestroyNodeHead(std.NativeBlock30* node)
    {
        onl(node);
    }

    /// <summary>
    /// ReleaseNodeBase and ReleaseHeaderBase both pass their argument to jjw as a NativeBlock49
    /// pointer, so both entry points release through the same routine.
    /// </summary>
    internal static unsafe void ReleaseNodeBase(std.NativeBlock16* node)
    {
        jjw((std.NativeBlock49*)node);
    }

    internal static unsafe void ReleaseHeaderBase(std.bah* header)
    {
        jjw((std.NativeBlock49*)header);
    }

    /// <summary>
    /// Pointer reinterpretation only: no offset is added, so the returned pointer equals the input
    /// address.
    /// </summary>
    internal static unsafe std.bai* CastToNodeBase(std.NativeBlock31* node)
    {
        return (std.bai*)node;
    }

    /// <summary>
    /// Empty body: neither _First nor _Last is read, and the group range between them is not
    /// touched.
    /// </summary>
    internal static unsafe void EraseGroupRangeNoOp(std.NativeBlock31* node, std.bab._Grp_t* _First, std.bab._Grp_t* _Last)
    {
    }

    /// <summary>
    /// Like CastToNodeBase, this returns the same address under another pointer type.
    /// </summary>
    internal static unsafe std.baj* CastToNodeHeader(std.NativeBlock30* node)
    {
        return (std.baj*)node;
    }

    /// <summary>
    /// Empty body: the loop value range is neither read nor erased.
    /// </summary>
    internal static unsafe void EraseLoopRangeNoOp(std.NativeBlock30* node, std._Loop_vals_t* _First, std._Loop_vals_t* _Last)
    {
    }

    /// <summary>
    /// Releases through oir the pointer stored in the chain's head node, then zeroes that word so
    /// it is not released again. An empty chain (zero head) is left as is.
    /// </summary>
    internal static unsafe void FreeNodeChain(std.bak* chain)
    {
        ulong head = (ulong)(*(long*)chain);
        if (head != 0ul)
        {
            std.bat* node = (std.bat*)head;
            // oir gets the stored value and a zero second argument. The clear below runs only
            // after oir returns, so if oir throws, the word keeps its old value.
            oir(*(long*)node, 0L);
            *(long*)node = 0L;
        }
    }

    /// <summary>
    /// Empty body: the guard is not read.
    /// </summary>
    internal static unsafe void ReleaseEmptyGuard(std.bau* guard)
    {
    }

    /// <summary>
    /// Empty body: the entry range is neither read nor erased.
    /// </summary>
    internal static unsafe void EraseEntryRangeNoOp(std.NativeBlock47* node, std.bae* _First, std.bae* _Last)
    {
    }

    internal static unsafe std._Loop_vals_t* AllocateValueArray(std.baj* allocator, ulong _Count)
    {
        if (_Count > 1152921504606846975ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 16ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std._Loop_vals_t*)result;
    }

    /// <summary>
    /// Pointer reinterpretation only; the node address comes back unchanged as the other type.
    /// </summary>
    internal static unsafe std.bav* CastToSentinel(std.NativeBlock47* node)
    {
        return (std.bav*)node;
    }

    /// <summary>
    /// NoOpReleaseC and NoOpReleaseD both have empty bodies and read nothing.
    /// </summary>
    internal static unsafe void NoOpReleaseC(std.baw* node)
    {
    }

    internal static unsafe void NoOpReleaseD(std.bax* node)
    {
    }

    /// <summary>
    /// Passes the root pointer to oro. ReleaseRootBuffer instead passes oro the word stored inside
    /// a buffer.
    /// </summary>
    internal static unsafe void ReleaseRootNode(std.NativeBlock17* root)
    {
        oro(root);
    }

    /// <summary>
    /// Same 16-byte limit and split as AllocateValueArray, returning group entries. 256 entries are
    /// exactly 4096 bytes and go to AllocateLargeBlock.
    /// </summary>
    internal static unsafe std.bab._Grp_t* AllocateGroupArray(std.bai* allocator, ulong _Count)
    {
        if (_Count > 1152921504606846975ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 16ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.bab._Grp_t*)result;
    }

    internal static unsafe std.bae* AllocateTwentyFourByteEntries(std.bav* allocator, ulong _Count)
    {
        if (_Count > 768614336404564650ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 24ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.bae*)result;
    }

    internal static unsafe void ReleaseNodeBuffer(std.baz* buffer)
    {
        // A zero first word means there is no buffer, and nothing is called. Otherwise the word
        // goes to FreeBazBlock. The word is left unchanged afterwards, unlike FreeNodeChain, which
        // zeroes what it released.
        ulong block = (ulong)(*(long*)buffer);
        if (block != 0ul)
        {
            FreeBazBlock(block);
        }
    }

    internal static unsafe void CreateEightyByteNode(std.bat* builder)
    {
        // Takes 80 raw bytes from @new. The same 80 is passed to delete if construction fails, so
        // the two sizes must change together.
        std.bam* memory = (std.bam*)@new(80ul);
        bool constructed = false;
        std.bam* node = null;
        try
        {
            if (memory != null)
            {
                // osv gets the raw memory with a class node type and no flags, and its return
                // value becomes the node from then on.
                node = osv(memory, std._Node_type._N_class, std._Node_flags._Fl_none);
            }
            // Set only after osv returns. If osv throws, the flag stays false and the finally
            // block releases the raw 80 bytes before the exception moves on.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)memory, 80ul);
            }
        }
        // oqk runs after the try block, so the finally block's delete never covers it. If @new
        // returned null, node is still null here, and oqk receives null.
        oqk(builder, (std._Node_base*)node);
    }

    /// <summary>
    /// Same construct-or-release pattern as CreateEightyByteNode, for a 48-byte node built by osw.
    /// </summary>
    internal static unsafe void CreateFortyEightByteNode(std.bat* builder)
    {
        std.bbb* memory = (std.bbb*)@new(48ul);
        bool constructed = false;
        std.bbb* node = null;
        try
        {
            if (memory != null)
            {
                // osw takes only a flags argument, with no node type, unlike osv in
                // CreateEightyByteNode.
                node = osw(memory, std._Node_flags._Fl_none);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)memory, 48ul);
            }
        }
        oqk(builder, (std._Node_base*)node);
    }

    /// <summary>
    /// MarshalAs U1 marshals the bool result as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAsciiByte(sbyte** __unnamed000, byte* _Val)
    {
        // True for byte values 0 to 127; the first argument is not read.
        return *_Val <= 127;
    }

    internal static unsafe void ReleaseRootBuffer(std.bba* buffer)
    {
        // Same zero-word test as the guard releases. A nonzero word is passed to oro, the routine
        // that ReleaseRootNode calls with a root pointer.
        ulong block = (ulong)(*(long*)buffer);
        if (block != 0ul)
        {
            oro(block);
        }
    }

    /// <summary>
    /// Must run before InitInverseSqrtTwoTertiary.
    /// </summary>
    internal static void InitSqrtTwoTertiary()
    {
        SqrtTwoTertiary = Math.Sqrt(2d);
    }

    /// <summary>
    /// Stores 1 / SqrtTwoTertiary, about 0.70710678 once InitSqrtTwoTertiary has run.
    /// </summary>
    internal static void InitInverseSqrtTwoTertiary()
    {
        InverseSqrtTwoTertiary = 1d / SqrtTwoTertiary;
    }

    /// <summary>
    /// Passes the same address to owi twice under two pointer types, so the tree object serves as
    /// both arguments.
    /// </summary>
    internal static unsafe void ReinitializeTreeHead(std.bbh* tree)
    {
        owi((std.Block16Slot90*)tree, (std.bbv*)tree);
    }

    /// <summary>
    /// Like ReinitializeTreeHead: owg gets the tree's address twice, as Block16Slot64 and as bbu.
    /// </summary>
    internal static unsafe void ReinitializeTreeNode(std.bbi* tree)
    {
        owg((std.Block16Slot64*)tree, (std.bbu*)tree);
    }

    /// <summary>
    /// ReleaseTreeHeader and ReleaseTreeHeaderAlt both hand their argument to owu as a bcb pointer.
    /// </summary>
    internal static unsafe void ReleaseTreeHeader(std.bca* header)
    {
        owu((std.bcb*)header);
    }

    internal static unsafe std.bbp* AllocateFortyEightByteTreeNodes(std.bbu* allocator, ulong _Count)
    {
        if (_Count > 384307168202282325ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 48ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.bbp*)result;
    }

    /// <summary>
    /// Same 72-byte limit and split as AllocateSeventyTwoByteBlock, returning tree nodes. 57 nodes
    /// already reach AllocateLargeBlock with 4104 bytes.
    /// </summary>
    internal static unsafe std.bbr* AllocateSeventyTwoByteTreeNodes(std.bbv* allocator, ulong _Count)
    {
        if (_Count > 256204778801521550ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 72ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.bbr*)result;
    }

    /// <summary>
    /// Forwards the node to owt as a bbz pointer.
    /// </summary>
    internal static unsafe void ReleaseTreeNode(std.bcc* node)
    {
        owt((std.bbz*)node);
    }

    internal static unsafe void ReleaseTreeHeaderAlt(std.bcd* header)
    {
        owu((std.bcb*)header);
    }

    /// <summary>
    /// Passes the association value to sxj as a base nvdb.Value pointer at the same address.
    /// </summary>
    internal static unsafe void ReleaseAssociationValue(Cyvovo.Beldalio.Core.IO.FeatureConverter.ValueConverter.AssociationValue* value)
    {
        sxj((nvdb.Value*)value);
    }

    /// <summary>
    /// Must run before InitInverseSqrtTwoQuaternary.
    /// </summary>
    internal static void InitSqrtTwoQuaternary()
    {
        SqrtTwoQuaternary = Math.Sqrt(2d);
    }

    /// <summary>
    /// Stores 1 / SqrtTwoQuaternary, about 0.70710678 once the root is set.
    /// </summary>
    internal static void InitInverseSqrtTwoQuaternary()
    {
        InverseSqrtTwoQuaternary = 1d / SqrtTwoQuaternary;
    }

    /// <summary>
    /// Allocates and constructs a value of the requested type. The two string kinds take 48 bytes
    /// and all other kinds take 24. A type not listed returns null, and callers must check for
    /// that.
    /// </summary>
    internal static unsafe nvdb.Value* CreateValueByType(nvdb.ValueType valType)
    {
        // Each listed type follows the same steps: take raw memory from @new, run the matching
        // constructor inside try, and in finally delete the raw block with the same size if the
        // constructor did not return.
        switch (valType)
        {
            case nvdb.ValueType.Integer:
                {
                    nvdb.IntegerValue* memory = (nvdb.IntegerValue*)@new(24ul);
                    // If the constructor throws, the raw 24 bytes are returned in the finally
                    // block before the exception moves on; on success the caller owns the value.
                    bool constructed = false;
                    nvdb.IntegerValue* value = null;
                    try
                    {
                        // If @new returns null, the constructor is skipped, constructed still
                        // becomes true, and the method returns null for this type, the same result
                        // as for an unlisted type.
                        if (memory != null)
                        {
                            value = ConstructIntegerValue(memory);
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            delete((void*)memory, 24ul);
                        }
                    }
                    return (nvdb.Value*)value;
                }
            case nvdb.ValueType.Wstring:
                {
                    // The 48-byte size must match both the allocation and the delete, or the block
                    // is released with the wrong size.
                    nvdb.WstringValue* memory = (nvdb.WstringValue*)@new(48ul);
                    bool constructed = false;
                    nvdb.WstringValue* value = null;
                    try
                    {
                        if (memory != null)
                        {
                            value = ConstructWstringValue(memory);
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            delete((void*)memory, 48ul);
                        }
                    }
                    return (nvdb.Value*)value;
                }
            case nvdb.ValueType.String:
                {
                    // String uses the same 48-byte size as Wstring for both @new and delete.
                    nvdb.StringValue* memory = (nvdb.StringValue*)@new(48ul);
                    bool constructed = false;
                    nvdb.StringValue* value = null;
                    try
                    {
                        if (memory != null)
                        {
                            value = ConstructStringValue(memory);
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            delete((void*)memory, 48ul);
                        }
                    }
                    return (nvdb.Value*)value;
                }
            case nvdb.ValueType.Char:
                {
                    // Char, Bool, Double, Time, Date, ShortDate and DateTime all use 24 bytes for
                    // both @new and delete, matching Integer.
                    nvdb.CharValue* memory = (nvdb.CharValue*)@new(24ul);
                    bool constructed = false;
                    nvdb.CharValue* value = null;
                    try
                    {
                        if (memory != null)
                        {
                            value = ConstructCharValue(memory);
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            delete((void*)memory, 24ul);
                        }
                    }
                    return (nvdb.Value*)value;
                }
            case nvdb.ValueType.Bool:
                {
                    nvdb.BoolValue* memory = (nvdb.BoolValue*)@new(24ul);
                    bool constructed = false;
                    nvdb.BoolValue* value = null;
                    try
                    {
                        if (memory != null)
                        {
                            value = ConstructBoolValue(memory);
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            delete((void*)memory, 24ul);
                        }
                    }
                    return (nvdb.Value*)value;
                }
            case nvdb.ValueType.Double:
                {
                    nvdb.DoubleValue* memory = (nvdb.DoubleValue*)@new(24ul);
                    bool constructed = false;
                    nvdb.DoubleValue* value = null;
                    try
                    {
                        if (memory != null)
                        {
                            value = ConstructDoubleValue(memory);
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            delete((void*)memory, 24ul);
                        }
                    }
                    return (nvdb.Value*)value;
                }
            case nvdb.ValueType.Time:
                {
                    nvdb.TimeValue* memory = (nvdb.TimeValue*)@new(24ul);
                    bool constructed = false;
                    nvdb.TimeValue* value = null;
                    try
                    {
                        if (memory != null)
                        {
                            value = ConstructTimeValue(memory);
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            delete((void*)memory, 24ul);
                        }
                    }
                    return (nvdb.Value*)value;
                }
            case nvdb.ValueType.Date:
                {
                    nvdb.DateValue* memory = (nvdb.DateValue*)@new(24ul);
                    bool constructed = false;
                    nvdb.DateValue* value = null;
                    try
                    {
                        if (memory != null)
                        {
                            value = ConstructDateValue(memory);
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            delete((void*)memory, 24ul);
                        }
                    }
                    return (nvdb.Value*)value;
                }
            case nvdb.ValueType.ShortDate:
                {
                    nvdb.ShortDateValue* memory = (nvdb.ShortDateValue*)@new(24ul);
                    bool constructed = false;
                    nvdb.ShortDateValue* value = null;
                    try
                    {
                        if (memory != null)
                        {
                            value = ConstructShortDateValue(memory);
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            delete((void*)memory, 24ul);
                        }
                    }
                    return (nvdb.Value*)value;
                }
            case nvdb.ValueType.DateTime:
                {
                    nvdb.DateTimeValue* memory = (nvdb.DateTimeValue*)@new(24ul);
                    bool constructed = false;
                    nvdb.DateTimeValue* value = null;
                    try
                    {
                        if (memory != null)
                        {
                            value = ConstructDateTimeValue(memory);
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            delete((void*)memory, 24ul);
                        }
                    }
                    return (nvdb.Value*)value;
                }
        }
        // Reached for any valType that has no case here. No memory is taken on this path, so there
        // is nothing to release.
        return null;
    }

    /// <summary>
    /// Forwards the list to oyj unchanged.
    /// </summary>
    internal static unsafe void ReleaseNodeList(std.NativeBlock28* list)
    {
        oyj(list);
    }

    /// <summary>
    /// Empty body: the value pointers from _First up to _Last are neither read nor released here.
    /// </summary>
    internal static unsafe void EraseValueRange(std.NativeBlock28* list, nvdb.Value** _First, nvdb.Value** _Last)
    {
    }

    /// <summary>
    /// Each Release*Expression method casts its expression to the base Expression and calls
    /// DestroyExpression on the same address.
    /// </summary>
    internal static unsafe void ReleaseAddExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpAdd* expression)
    {
        DestroyExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)expression);
    }

    /// <summary>
    /// Assign and Copy both forward to the same AssignExpression call on the base Expression, so they behave the
    /// same; both return target for chaining.
    /// </summary>
    internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpAdd* AssignAddExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpAdd* target, Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpAdd* source)
    {
        // The casts keep both addresses unchanged, so AssignExpression sees the two operands as
        // base Expression objects.
        AssignExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)target, (Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)source);
        return target;
    }

    internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpAdd* CopyAddExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpAdd* target, Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpAdd* source)
    {
        AssignExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)target, (Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)source);
        return target;
    }

    internal static unsafe void ReleaseSubExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpSub* expression)
    {
        DestroyExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)expression);
    }

    /// <summary>
    /// The Sub, Mul, Div and SourceValue wrappers follow the Add pattern: Release calls
    /// DestroyExpression, and Assign and Copy both call AssignExpression and return target.
    /// </summary>
    internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpSub* AssignSubExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpSub* target, Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpSub* source)
    {
        AssignExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)target, (Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)source);
        return target;
    }

    internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpSub* CopySubExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpSub* target, Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpSub* source)
    {
        AssignExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)target, (Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)source);
        return target;
    }

    internal static unsafe void ReleaseMulExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpMul* expression)
    {
        DestroyExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)expression);
    }

    internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpMul* AssignMulExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpMul* target, Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpMul* source)
    {
        AssignExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)target, (Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)source);
        return target;
    }

    internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpMul* CopyMulExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpMul* target, Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpMul* source)
    {
        AssignExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)target, (Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)source);
        return target;
    }

    internal static unsafe void ReleaseDivExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpDiv* expression)
    {
        DestroyExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)expression);
    }

    internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpDiv* AssignDivExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpDiv* target, Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpDiv* source)
    {
        AssignExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)target, (Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)source);
        return target;
    }

    internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpDiv* CopyDivExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpDiv* target, Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbExpDiv* source)
    {
        AssignExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)target, (Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)source);
        return target;
    }

    /// <summary>
    /// SourceValueExp is released through the same DestroyExpression path as the arithmetic
    /// expressions.
    /// </summary>
    internal static unsafe void ReleaseSourceValueExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.SourceValueExp* expression)
    {
        DestroyExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)expression);
    }

    internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.SourceValueExp* AssignSourceValueExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.SourceValueExp* target, Cyvovo.Beldalio.Core.IO.FeatureConverter.SourceValueExp* source)
    {
        AssignExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)target, (Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)source);
        return target;
    }

    internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.SourceValueExp* CopySourceValueExpression(Cyvovo.Beldalio.Core.IO.FeatureConverter.SourceValueExp* target, Cyvovo.Beldalio.Core.IO.FeatureConverter.SourceValueExp* source)
    {
        AssignExpression((Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)target, (Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression*)source);
        return target;
    }

    /// <summary>
    /// Pointer reinterpretation only; the returned address equals value.
    /// </summary>
    internal static unsafe std.cx* CastToExpNvdbValueBase(Cyvovo.Beldalio.Core.IO.FeatureConverter.ExpNvdbValue* value)
    {
        return (std.cx*)value;
    }

    /// <summary>
    /// Must run before InitInverseSqrtTwoSenary.
    /// </summary>
    internal static void InitSqrtTwoSenary()
    {
        SqrtTwoSenary = Math.Sqrt(2d);
    }

    internal static void InitInverseSqrtTwoSenary()
    {
        // Stores 1 / SqrtTwoSenary, about 0.70710678 once InitSqrtTwoSenary has run.
        InverseSqrtTwoSenary = 1d / SqrtTwoSenary;
    }

    /// <summary>
    /// This placement-tag delete overload has an empty body and releases nothing. The factories
    /// above call the size-taking delete instead.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place, m.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// pbp gets the node's address twice, as Block16Slot78 and as bdd.
    /// </summary>
    internal static unsafe void ReleaseGroupNode(std.bck* node)
    {
        pbp((std.Block16Slot78*)node, (std.bdd*)node);
    }

    /// <summary>
    /// Forwards the cacher to pbf as a bcv pointer at the same address.
    /// </summary>
    internal static unsafe void ReleaseEnumCacher(Cyvovo.Beldalio.Core.IO.FeatureConverter.NvdbEnumCacher* cacher)
    {
        pbf((std.bcv*)cacher);
    }

    /// <summary>
    /// pbm gets the node's address twice, as Block16Slot82 and as bdb.
    /// </summary>
    internal static unsafe void ReleaseNodeTail(std.bcl* node)
    {
        pbm((std.Block16Slot82*)node, (std.bdb*)node);
    }

    /// <summary>
    /// Same first-word store as SetListHead; _Plist is not read.
    /// </summary>
    internal static unsafe std.Block8Slot30* SetNodeIteratorHead(std.Block8Slot30* iterator, std.bcw* _Pnode, std.Block16Slot82* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// Same store for the tail iterator type, again ignoring _Plist.
    /// </summary>
    internal static unsafe std.Block8Slot26* SetNodeIteratorTail(std.Block8Slot26* iterator, std.bcy* _Pnode, std.Block16Slot78* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// Replaces the tree's first word with the pointer returned by pbr for the same object.
    /// </summary>
    internal static unsafe void SetRootFromTree(std.bcs* tree)
    {
        *(long*)tree = (long)pbr((std.bdb*)tree);
    }

    /// <summary>
    /// Returns a block of 72-byte nodes, with the same limit as AllocateSeventyTwoByteBlock.
    /// </summary>
    internal static unsafe std.bcw* AllocateNodeBlock72(std.bdb* allocator, ulong _Count)
    {
        if (_Count > 256204778801521550ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 72ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.bcw*)result;
    }

    /// <summary>
    /// Returns a block of 56-byte nodes, with the same limit as AllocateFiftySixByteNodes.
    /// </summary>
    internal static unsafe std.bcy* AllocateNodeBlock56(std.bdd* allocator, ulong _Count)
    {
        if (_Count > 329406144173384850ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong num = _Count * 56ul;
        void* result;
        if (num >= 4096ul)
        {
            result = AllocateLargeBlock(num);
        }
        else if (num != 0ul)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (std.bcy*)result;
    }

    /// <summary>
    /// ReleaseMapNode and ReleaseMapHeader forward to pcn and pco, changing only the pointer type.
    /// </summary>
    internal static unsafe void ReleaseMapNode(std.bdo* node)
    {
        pcn((std.bdl*)node);
    }

    internal static unsafe void ReleaseMapHeader(std.bdp* header)
    {
        pco((std.bdn*)header);
    }

    /// <summary>
    /// Must run before InitInverseSqrtTwoSeptenary.
    /// </summary>
    internal static void InitSqrtTwoSeptenary()
    {
        SqrtTwoSeptenary = Math.Sqrt(2d);
    }

    /// <summary>
    /// Stores 1 / SqrtTwoSeptenary, about 0.70710678 once the root is set.
    /// </summary>
    internal static void InitInverseSqrtTwoSeptenary()
    {
        InverseSqrtTwoSeptenary = 1d / SqrtTwoSeptenary;
    }

    /// <summary>
    /// pfg gets the node's address twice, as Block16Slot65 and as bet.
    /// </summary>
    internal static unsafe void ReleaseSetNode(std.bdz* node)
    {
        pfg((std.Block16Slot65*)node, (std.bet*)node);
    }

    /// <summary>
    /// pfb gets the header's address twice, as Block16Slot76 and as bes.
    /// </summary>
    internal static unsafe void ReleaseSetHeader(std.bea* header)
    {
        pfb((std.Block16Slot76*)header, (std.bes*)header);
    }

    /// <summary>
    /// Adds 16 to the pointer stored in the container's first word and returns that address without
    /// reading it, so the container must already hold a valid pointer.
    /// </summary>
    internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionTableEntry** GetConversionTableAt16(std.bec* container)
    {
        // Example: a stored value of 4096 gives the address 4112.
        return (Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionTableEntry**)(*(long*)container + 16L);
    }

    /// <summary>
    /// Adds 32 to the stored pointer; as above, only the address is formed.
    /// </summary>
    internal static unsafe std.NativeBlock2401* GetPointerAt32(std.OpaqueBlock8_100* container)
    {
        // Example: a stored value of 4096 gives the address 4128.
        return (std.NativeBlock2401*)(*(long*)container + 32L);
    }

    /// <summary>
    /// MarshalAs U1 marshals the bool result as a single byte, as in IsAsciiByte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ArePointersDifferent(std.bef* left, std.bef* _Right)
    {
        // Compares only the first 8 bytes of each operand, which are the stored node pointers.
        return *(long*)left != *(long*)_Right;
    }
}
