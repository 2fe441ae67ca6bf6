// Stand-in for the C++ runtime and standard-library functions that the C++/CLI half of the
// laser-data importer (Module1) calls: memory, strings, vectors, lists, tree nodes, iterators,
// the grid matrix and its interpolated cells, file-reader handles, and the native log and
// progress objects. Memory functions do memory work on the process heap (see NativeTypes.cs for
// the layouts). Containers the importer never fills (line strings, point buffers) hold nothing,
// so their tidy-up functions have nothing to free; iterators carry no debug links.
using System;
using System.Runtime.InteropServices;
using Cyvovo.Beldalio.Core.IO;
using NativeStandard;

internal partial class Module1
{
    private static unsafe Cyvovo.Core.NativeLogNullObject* s_NullLog;

    #region Memory

    internal static unsafe partial void @delete(void* pointer, ulong size)
    {
        FreeMemory(pointer);
    }

    /// <summary>
    /// operator new: zeroed memory (at least one byte).
    /// </summary>
    internal static unsafe void* Allocate(ulong size)
    {
        size = Math.Max(size, 1);
        var memory = (byte*)Marshal.AllocHGlobal((IntPtr)(long)size);
        for (ulong i = 0; i < size; i++)
            memory[i] = 0;
        return memory;
    }

    internal static unsafe void* AllocateBuffer(ulong size)
    {
        return Allocate(size);
    }

    /// <summary>
    /// operator delete with the size allocated.
    /// </summary>
    internal static unsafe void DeleteSized(void* pointer, ulong size)
    {
        FreeMemory(pointer);
    }

    internal static unsafe void FreeMemory(void* pointer)
    {
        if (pointer != null)
            Marshal.FreeHGlobal((IntPtr)pointer);
    }

    /// <summary>
    /// Frees the object a holder points at.
    /// </summary>
    internal static unsafe void air(long pointer)
    {
        FreeMemory((void*)pointer);
    }

    internal static unsafe void ais(long pointer)
    {
        FreeMemory((void*)pointer);
    }

    internal static unsafe void ais(ag* self)
    {
    }

    internal static unsafe void* memmove(void* destination, void* source, ulong count)
    {
        Buffer.MemoryCopy(source, destination, count, count);
        return destination;
    }

    /// <summary>
    /// A length beyond what a container can hold.
    /// </summary>
    internal static void ThrowLengthError()
    {
        throw new InvalidOperationException("vector too long");
    }

    internal static void ThrowVectorTooLong()
    {
        ThrowLengthError();
    }

    #endregion

    #region Strings

    /// <summary>
    /// Length of a zero-terminated byte string.
    /// </summary>
    internal static unsafe ulong StringLength(sbyte* text)
    {
        ulong length = 0;
        while (text[length] != 0)
            ++length;
        return length;
    }

    internal static unsafe sbyte* akw(sbyte* text)
    {
        return text;
    }

    /// <summary>
    /// Assigns count bytes to a string (a fresh zero-terminated buffer).
    /// </summary>
    internal static unsafe ck* AssignBytes(ck* self, sbyte* first, ulong count)
    {
        sbyte* buffer = (sbyte*)Allocate(count + 1);
        memmove(buffer, first, count);
        FreeMemory((void*)self->Value);
        self->Value = (nint)buffer;
        return self;
    }

    /// <summary>
    /// An empty string holds no buffer.
    /// </summary>
    internal static unsafe void InitStringValue(cl* self)
    {
        self->Value = 0;
    }

    /// <summary>
    /// The buffer is always apart from the string object.
    /// </summary>
    internal static unsafe bool UsesExternalBuffer(cl* self)
    {
        return true;
    }

    internal static unsafe void InitWideStringValue(ci* self)
    {
        self->Value = 0;
    }

    internal static unsafe char* GetWideStringData(ci* self)
    {
        return (char*)self->Value;
    }

    internal static unsafe ch* ceg(bq* self)
    {
        return (ch*)self;
    }

    /// <summary>
    /// Destroys a wide string.
    /// </summary>
    internal static unsafe void DestroyWideString(bq* self)
    {
        DeallocateWideString(self);
    }

    internal static unsafe void DeallocateWideString(bq* self)
    {
        FreeMemory((void*)self->Value);
        self->Value = 0;
    }

    internal static unsafe void ResetWideString(bq* self)
    {
        self->Value = 0;
    }

    /// <summary>
    /// Moves the buffer of right into self (whose own buffer is gone).
    /// </summary>
    internal static unsafe void MoveWideStringBuffer(bq* self, bq* right)
    {
        self->Value = right->Value;
    }

    internal static unsafe string WideString(bq* text)
    {
        return text->Value == 0 ? "" : Marshal.PtrToStringUni(text->Value);
    }

    internal static unsafe int CompareWideStrings(bq* left, bq* right)
    {
        return string.CompareOrdinal(WideString(left), WideString(right));
    }

    internal static unsafe bool WideStringEquals(bq* left, char* right)
    {
        return WideString(left) == new string(right);
    }

    internal static unsafe int CompareChars(char* left, char* right, ulong count)
    {
        for (ulong i = 0; i < count; i++)
        {
            if (left[i] != right[i])
                return left[i] < right[i] ? -1 : 1;
        }
        return 0;
    }

    internal static unsafe void SetStreamFlags(ios_base* stream, int flags, int mask)
    {
        stream->Flags = (stream->Flags & ~mask) | (flags & mask);
    }

    #endregion

    #region Vectors

    internal static unsafe void ajd(cx* self)
    {
        *(NativeBlock24G*)self = default(NativeBlock24G);
    }

    internal static unsafe void ajg(ak* self)
    {
        *(NativeBlock24G*)self = default(NativeBlock24G);
    }

    internal static unsafe void ajg(ak* self, aj* first, aj* last, aj* end)
    {
        *(NativeBlock24G*)self = new NativeBlock24G { First = (nint)first, Last = (nint)last, End = (nint)end };
    }

    internal static unsafe void azi(bo* self)
    {
        *(NativeBlock24G*)self = default(NativeBlock24G);
    }

    internal static unsafe void azi(bo* self, Quadri.Math.Point3D* first, Quadri.Math.Point3D* last, Quadri.Math.Point3D* end)
    {
        *(NativeBlock24G*)self = new NativeBlock24G { First = (nint)first, Last = (nint)last, End = (nint)end };
    }

    internal static unsafe void aze(gh* self)
    {
        *(NativeBlock24G*)self = default(NativeBlock24G);
    }

    internal static unsafe void azg(gi* self)
    {
        *(NativeBlock24G*)self = default(NativeBlock24G);
    }

    internal static unsafe void arr(fg* self)
    {
        *(NativeBlock24G*)self = default(NativeBlock24G);
    }

    /// <summary>
    /// Makes the vector hold count copies of the 8-byte value.
    /// </summary>
    internal static unsafe void AllocateAndFill(NativeBlock24G* self, ulong count, ulong* value)
    {
        ulong* first = AllocateElements(null, count);
        self->First = (nint)first;
        self->Last = self->End = (nint)FillCopies(first, count, value, null);
    }

    internal static unsafe void air(NativeBlock24G* self)
    {
        FreeMemory((void*)self->First);
        *self = default(NativeBlock24G);
    }

    /// <summary>
    /// Moves the elements into a buffer of the new capacity.
    /// </summary>
    internal static unsafe void Reallocate(NativeBlock24G* self, ulong capacity)
    {
        ulong size = (ulong)(self->Last - self->First) / 8;
        ulong* buffer = AllocateElements(null, capacity);
        memmove(buffer, (void*)self->First, size * 8);
        FreeMemory((void*)self->First);
        self->First = (nint)buffer;
        self->Last = (nint)(buffer + size);
        self->End = (nint)(buffer + capacity);
    }

    internal static unsafe ulong MaxSize(NativeBlock24G* self)
    {
        return MaxElementCount(null);
    }

    internal static unsafe ulong* FillCopies(ulong* destination, ulong count, ulong* value, cu* allocator)
    {
        for (ulong i = 0; i < count; i++)
            destination[i] = *value;
        return destination + count;
    }

    internal static unsafe void ReleaseLineStrings2D(NativeBlock24A* self)
    {
        *self = default(NativeBlock24A);
    }

    internal static unsafe void ReleaseLineStrings3D(NativeBlock24B* self)
    {
        *self = default(NativeBlock24B);
    }

    internal static unsafe void ReleasePointBuffer(av* self)
    {
    }

    internal static unsafe void azc(Quadri.Math.LineString2D* first, Quadri.Math.LineString2D* last, gd* allocator)
    {
    }

    internal static unsafe void azd(Quadri.Math.LineString3D* first, Quadri.Math.LineString3D* last, ge* allocator)
    {
    }

    /// <summary>
    /// Appends a column definition, doubling the capacity when full.
    /// </summary>
    internal static unsafe void PushColumnDefinition(NativeBlock24F* vector, NativeBlock8Int* value)
    {
        if (vector->Last == vector->End)
        {
            ulong size = (ulong)(vector->Last - vector->First) / 8;
            var grown = (NativeBlock24G*)vector;
            Reallocate(grown, Math.Max(4, size * 2));
        }
        *(NativeBlock8Int*)vector->Last = *value;
        vector->Last += 8;
    }

    internal static unsafe NativeBlock8Int* bcr(NativeBlock8Int* value)
    {
        return value;
    }

    internal static unsafe void FreeColumnDefinitions(NativeBlock24F* vector)
    {
        air((NativeBlock24G*)vector);
    }

    internal static unsafe void bda(NativeBlock8Int* first, NativeBlock8Int* last, hb* allocator)
    {
    }

    #endregion

    #region Lists, tree nodes and iterators

    /// <summary>
    /// The sentinel node of a list.
    /// </summary>
    internal static unsafe ha* GetSentinelNode(ha* list)
    {
        return (ha*)((NativeBlock16H*)list)->Head;
    }

    /// <summary>
    /// Frees the nodes and the sentinel of a list (head), which is left empty.
    /// </summary>
    internal static unsafe void FreeListNodes(ha* head, hd* list)
    {
        if (head == null)
            return;
        var sentinel = (ListNode*)head;
        nint node = sentinel->Next;
        while (node != (nint)sentinel)
        {
            nint next = ((ListNode*)node)->Next;
            FreeMemory((void*)node);
            node = next;
        }
        FreeMemory(sentinel);
        *(NativeBlock16H*)list = default(NativeBlock16H);
    }

    internal static unsafe void AdvanceListIterator(hc* iterator)
    {
        iterator->Value = ((ListNode*)iterator->Value)->Next;
    }

    /// <summary>
    /// Appends a value to a list (making its sentinel first).
    /// </summary>
    internal static unsafe void ListPushBack(NativeBlock16H* list, int value)
    {
        if (list->Head == 0)
        {
            var sentinel = (ListNode*)Allocate((ulong)sizeof(ListNode));
            sentinel->Next = sentinel->Previous = (nint)sentinel;
            list->Head = (nint)sentinel;
        }
        var head = (ListNode*)list->Head;
        var node = (ListNode*)Allocate((ulong)sizeof(ListNode));
        *(int*)((byte*)node + 28) = value;
        node->Next = (nint)head;
        node->Previous = head->Previous;
        ((ListNode*)head->Previous)->Next = (nint)node;
        head->Previous = (nint)node;
        ++list->Size;
    }

    /// <summary>
    /// The debug iterator's link to its container: none in this build.
    /// </summary>
    internal static unsafe void AdoptContainer(_Iterator_base0* iterator, void* container)
    {
    }

    internal static unsafe void amn(dw* self)
    {
    }

    internal static unsafe cd** aet(cd** value)
    {
        return value;
    }

    internal static unsafe void* aeu(cd** value)
    {
        return value;
    }

    /// <summary>
    /// A tree node (96 bytes) holding a copy of the key 32 bytes in.
    /// </summary>
    internal static unsafe cd* NewTreeNode(bu* tree, bq* key)
    {
        var node = (cd*)Allocate(96);
        var copy = (bq*)((byte*)node + 32);
        string text = WideString(key);
        copy->Value = Marshal.StringToHGlobalUni(text);
        return node;
    }

    #endregion

    #region Grid matrix and interpolated cells

    internal static unsafe ulong MatrixDimension(fb* matrix, ulong dimension)
    {
        return dimension == 0 ? matrix->Rows : matrix->Columns;
    }

    internal static unsafe double BufferValueAt(k.BufferWrapper* view, ulong i, ulong j)
    {
        var matrix = (fb*)view->Buffer;
        return matrix->Data[SelectBufferIndex(view, 0, i, j) * matrix->Columns + SelectBufferIndex(view, 1, i, j)];
    }

    internal static unsafe double TransposedValueAt(k.TransposedBufferWrapper* view, ulong i, ulong j)
    {
        var matrix = (fb*)view->Buffer;
        return matrix->Data[SelectTransposedIndex(view, 0, i, j) * matrix->Columns + SelectTransposedIndex(view, 1, i, j)];
    }

    internal static unsafe bool CellPositionLess(k.Interpolated* left, k.Interpolated* right)
    {
        return left->Row < right->Row || (left->Row == right->Row && left->Column < right->Column);
    }

    internal static unsafe void FreeInterpolatedVector(NativeBlock24D* vector)
    {
        air((NativeBlock24G*)vector);
    }

    internal static unsafe ulong MaxInterpolatedSize(NativeBlock24D* vector)
    {
        return MaxInterpolatedCount(null);
    }

    internal static unsafe ulong InterpolatedCapacity(NativeBlock24D* vector)
    {
        return (ulong)(vector->End - vector->First) / 40;
    }

    /// <summary>
    /// Appends a cell, growing the vector by half when full.
    /// </summary>
    internal static unsafe void AppendInterpolated(NativeBlock24D* vector, k.Interpolated* value)
    {
        ulong size = (ulong)(vector->Last - vector->First) / 40;
        if (vector->Last == vector->End)
        {
            ulong capacity = GrowCapacity(vector, size + 1);
            var buffer = AllocateInterpolated(null, capacity);
            CopyInterpolatedRange(vector, (k.Interpolated*)vector->First, (k.Interpolated*)vector->Last, buffer);
            FreeMemory((void*)vector->First);
            vector->First = (nint)buffer;
            vector->Last = (nint)(buffer + size);
            vector->End = (nint)(buffer + capacity);
        }
        *(k.Interpolated*)vector->Last = *value;
        vector->Last += 40;
    }

    internal static unsafe k.Interpolated* UninitializedMoveInterpolated(k.Interpolated* first, k.Interpolated* last, k.Interpolated* destination, fe* allocator)
    {
        return CopyInterpolatedCells(first, last, destination);
    }

    internal static unsafe k.Interpolated* CopyInterpolatedCells(k.Interpolated* first, k.Interpolated* last, k.Interpolated* destination)
    {
        ulong count = (ulong)(last - first);
        memmove(destination, first, count * 40);
        return destination + count;
    }

    internal static unsafe void SwapInterpolatedCells(k.Interpolated* left, k.Interpolated* right)
    {
        k.Interpolated value = *left;
        *left = *right;
        *right = value;
    }

    #endregion

    #region File readers, log and progress

    internal static unsafe FileReader* ReleaseReader(NativeBlock8C* handle)
    {
        var reader = (FileReader*)handle->Value;
        handle->Value = 0;
        return reader;
    }

    internal static unsafe void ResetReader(NativeBlock8C* handle, FileReader* reader)
    {
        FileReader* old = (FileReader*)handle->Value;
        handle->Value = (nint)reader;
        if (old != null)
            DeleteReader(GetFileHandle(handle), old);
    }

    internal static unsafe void DeleteReader(fp* deleter, FileReader* reader)
    {
        FreeMemory(reader);
    }

    /// <summary>
    /// The shared log that writes nothing.
    /// </summary>
    internal static unsafe Cyvovo.Core.INativeLog* GetNullLog()
    {
        if (s_NullLog == null)
            s_NullLog = (Cyvovo.Core.NativeLogNullObject*)Allocate((ulong)sizeof(Cyvovo.Core.NativeLogNullObject));
        return (Cyvovo.Core.INativeLog*)s_NullLog;
    }

    /// <summary>
    /// Disposes a log: frees its logger handle and itself; the shared null log stays.
    /// </summary>
    internal static unsafe void DeleteLog(Cyvovo.Core.INativeLog* log)
    {
        if (log == (Cyvovo.Core.INativeLog*)s_NullLog)
            return;
        if (log->Value != 0)
            FreeLoggerHandle((gq*)log);
        FreeMemory(log);
    }

    internal static unsafe void DeleteProgressItem(Cyvovo.Core.INativeProgressItem* progressItem)
    {
        if (progressItem->Value != 0)
            FreeProgressItemHandle((gr*)progressItem);
        FreeMemory(progressItem);
    }

    #endregion
}
