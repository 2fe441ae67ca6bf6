// Stand-in for the native model engine (nvdb): opaque blocks that the managed wrappers hold by
// pointer. A set block refers to its managed items through a GCHandle; memory is real unmanaged
// memory, freed by Delete.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace nvdb
{
    public struct Project
    {
        public IntPtr Owner;

        public static unsafe Project* New(object owner)
        {
            Project* project = (Project*)Marshal.AllocHGlobal(sizeof(Project));
            project->Owner = GCHandle.ToIntPtr(GCHandle.Alloc(owner));
            return project;
        }

        public static unsafe void Delete(Project* project)
        {
            GCHandle.FromIntPtr(project->Owner).Free();
            Marshal.FreeHGlobal((IntPtr)project);
        }
    }

    public struct ObjectPool
    {
        public int ObjectCount;
    }

    public struct GenericSet
    {
        public IntPtr Items;

        public static unsafe GenericSet* New<T>(List<T> items)
        {
            GenericSet* set = (GenericSet*)Marshal.AllocHGlobal(sizeof(GenericSet));
            set->Items = GCHandle.ToIntPtr(GCHandle.Alloc(items));
            return set;
        }

        public static unsafe List<T> ItemsOf<T>(GenericSet* set)
        {
            return (List<T>)GCHandle.FromIntPtr(set->Items).Target;
        }

        public static unsafe System.Collections.IList ListOf(GenericSet* set)
        {
            return (System.Collections.IList)GCHandle.FromIntPtr(set->Items).Target;
        }

        public static unsafe void Delete(GenericSet* set)
        {
            GCHandle.FromIntPtr(set->Items).Free();
            Marshal.FreeHGlobal((IntPtr)set);
        }
    }

    /// <summary>
    /// Same layout as GenericSet, which it extends in the engine.
    /// </summary>
    public struct FeatureSet
    {
        public IntPtr Items;
    }

    public enum SurfaceBoundaryType
    {
        NONE_T,
        BOUNDARYCURVE_T,
        INNERPOINTCLOUD_T,
        SPATIALPRIMITIVE_T,
        CURVEANDSPATIALPRIMITIVE_T
    }
}
