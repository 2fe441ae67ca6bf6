// Stand-in for the C++ runtime and container functions that the C++/CLI half of the server client
// (Module1) calls: memory, strings, containers, iterators, the ObjectStore streaming toolkit and
// exception pointers. Memory functions do memory work on the process heap; a native string is a
// pointer to a zero-terminated UTF-8 buffer held in the first field of std.NodePointer. Containers
// the managed code never fills hold nothing, so their tidy-up functions have nothing to free.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// s_StreamingToolkitUsers only counts os_init_streaming_toolkit calls minus
	/// os_exit_streaming_toolkit calls; neither method starts or stops any toolkit.
	/// </summary>
	internal static int s_StreamingToolkitUsers;

	internal unsafe static void* @new(ulong size)
	{
		return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
	}

	internal unsafe static void* AllocateLarge(ulong size)
	{
		return @new(size);
	}

	internal static void ThrowLengthError()
	{
		throw new InvalidOperationException("vector too long");
	}

	internal static uint FloorLog2(ulong value)
	{
		uint log = 0;
		while ((value >>= 1) != 0)
			++log;
		return log;
	}

	internal unsafe static void* memmove(void* dst, void* src, ulong bytes)
	{
		Buffer.MemoryCopy(src, dst, bytes, bytes);
		return dst;
	}

	internal static void os_init_streaming_toolkit()
	{
		++s_StreamingToolkitUsers;
	}

	internal static void os_exit_streaming_toolkit()
	{
		--s_StreamingToolkitUsers;
	}

	internal unsafe static void ReleaseStorage(std.NodePointer* s)
	{
		if (s->Value != 0)
			Marshal.FreeHGlobal((IntPtr)s->Value);
		s->Value = 0;
	}

	internal unsafe static void TakeContents(std.NodePointer* s, std.NodePointer* right)
	{
		s->Value = right->Value;
		right->Value = 0;
	}

	internal unsafe static std.NodePointer* AssignBuffer(std.NodePointer* s, std.NodePointer* right)
	{
		if (s != right)
		{
			ReleaseStorage(s);
			int length = 0;
			if (right->Value != 0)
				while (((byte*)right->Value)[length] != 0)
					++length;
			s->Value = (nint)@new((ulong)length + 1);
			if (right->Value != 0)
				memmove((void*)s->Value, (void*)right->Value, (ulong)length);
			((byte*)s->Value)[length] = 0;
		}

		return s;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEqualToString(std.NodePointer* left, sbyte* right)
	{
		string text = left->Value == 0 ? "" : Marshal.PtrToStringAnsi((IntPtr)left->Value);
		return text == new string(right);
	}

	internal unsafe static std.NodePointer* CopyStringRange(std.NodePointer* first, std.NodePointer* last, std.NodePointer* dest, std.ContainerBase2* container)
	{
		for (; first != last; ++first, ++dest)
			AssignBuffer(dest, first);
		return dest;
	}

	internal unsafe static void EmplaceAt(std.NodeVector* vector, std.NodePointer* value)
	{
		throw new NotSupportedException("the server client's string vectors are filled by the transport only");
	}

	internal unsafe static std.BlockHandle* ResolveNodeAt(std.SlotAllocator* allocator, long state, std.SlotNode* node)
	{
		return (std.BlockHandle*)node;
	}

	internal unsafe static void* AllocateHeadNode(std.AllocatorBlock* allocator)
	{
		return @new(40);
	}

	internal unsafe static void* AllocateTreeHead(std.TreeValue* tree)
	{
		return @new(40);
	}

	internal unsafe static void AdvanceIteratorNode(std.IteratorNode* iterator)
	{
		iterator->Value = *(nint*)iterator->Value;
	}

	internal unsafe static void ConstructValue(std.ListStorage* list, std.ValueSlot* slot, int* value)
	{
		*(int*)slot = *value;
	}

	internal unsafe static void MoveList(std.ListStorage* list, std.ListStorage* right)
	{
		list->Value = right->Value;
		right->Value = 0;
	}

	internal unsafe static void IncrementBoolIterator(os_std.os_bool_iterator* iterator)
	{
		++iterator->Value;
	}

	internal unsafe static void IncrementConstBoolIterator(os_std.os_const_bool_iterator* iterator)
	{
		++iterator->Value;
	}

	internal unsafe static void DestroyReverseIterator(std.ReverseIteratorBase* iterator)
	{
	}

	internal unsafe static void DestroyTree(std.TreeComparer* comparer, std.TreeValue* tree)
	{
	}

	internal unsafe static void DestroyVisitor(QdvCommandModelVisitor* visitor)
	{
	}

	internal unsafe static void TidyFeatureStorage(std.FeatureStorage* storage)
	{
	}

	internal unsafe static void TidyMethodStorage(std.MethodStorage* storage)
	{
	}

	internal unsafe static void TidyTreeIterator(std.TreeConstIterator* iterator)
	{
	}

	internal unsafe static void ProcessTaskType(QuadriBIMClientAPI.TaskScope.Local.TaskTypeHandler* handler, Na_TaskType* taskType)
	{
	}

	/// <summary>
	/// A std::exception_ptr shares ownership of its exception, so the library's copy adds a
	/// reference and its destroy drops one; this stub copies the pointer and then only clears it,
	/// with no reference counting or freeing.
	/// </summary>
	internal unsafe static void __ExceptionPtrCopy(std.exception_ptr* target, std.exception_ptr* source)
	{
		target->Value = source->Value;
	}

	internal unsafe static void __ExceptionPtrDestroy(std.exception_ptr* target)
	{
		target->Value = 0;
	}
}
