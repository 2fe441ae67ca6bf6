// Stand-in for the C++ runtime's memory functions that the feature converter's C++ half (Module1)
// calls: operator new/delete on the process heap (zeroed blocks). The generated functions that
// allocate or free a block (Module1.Engine.cs) hand on to these.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    internal static unsafe partial void delete(void* p0, ulong p1)
    {
        FreeBlock(p0);
    }

    /// <summary>
    /// Frees a block made by @new; a null block is nothing to free.
    /// </summary>
    internal static unsafe void FreeBlock(void* block)
    {
        if (block != null)
            Marshal.FreeHGlobal((IntPtr)block);
    }

    /// <summary>
    /// operator new: zeroed memory (at least one byte).
    /// </summary>
    internal static unsafe void* @new(ulong size)
    {
        size = Math.Max(size, 1);
        var memory = (byte*)Marshal.AllocHGlobal((IntPtr)(long)size);
        for (ulong i = 0; i < size; i++)
            memory[i] = 0;
        return memory;
    }
}
