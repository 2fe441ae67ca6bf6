// Stand-in for the native memory functions and the world-reference-system functions (Nf_*) of the
// coordinate-operations library (C++) that the C++/CLI half calls.
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace QuadriBIM.CoordinateReferenceSystem.Operations.native
{
    internal static unsafe partial class Module1
    {
        /// <summary>
        /// Memory comes back zero-filled in this stub, unlike C++ operator new, which leaves it
        /// uninitialised.
        /// </summary>
        public static void* @new(ulong size)
        {
            byte* memory = (byte*)Marshal.AllocHGlobal((IntPtr)(long)Math.Max(size, 1UL));
            for (ulong i = 0; i < size; i++)
                memory[i] = 0;
            return memory;
        }

        public static void delete(void* memory, ulong size)
        {
            if (memory != null)
                Marshal.FreeHGlobal((IntPtr)memory);
        }

        /// <summary>
        /// Reads a zero-ended UTF-8 string; null gives an empty string.
        /// </summary>
        public static string fromNativeString2(sbyte* text)
        {
            if (text == null)
                return string.Empty;

            int length = 0;
            while (text[length] != 0)
                length++;

            return new string(text, 0, length, Encoding.UTF8);
        }

        /// <summary>
        /// Copies a zero-ended string into new memory (null for null).
        /// </summary>
        internal static sbyte* CopyNativeString(sbyte* text)
        {
            if (text == null)
                return null;

            int length = 0;
            while (text[length] != 0)
                length++;

            sbyte* copy = (sbyte*)@new((ulong)length + 1);
            Buffer.MemoryCopy(text, copy, length + 1, length + 1);
            return copy;
        }

        /// <summary>
        /// A new world reference system with one reference, owned by the caller.
        /// </summary>
        public static Ng_WorldReferenceSystem* Nf_WorldReferenceSystem_Create()
        {
            var system = (Ng_WorldReferenceSystem*)@new((ulong)sizeof(Ng_WorldReferenceSystem));
            system->Base.Base.RefCount = 1;
            return system;
        }

        public static void Nf_WorldReferenceSystem_AddRef(Nf_SpatialReferenceSystem* system)
        {
            Interlocked.Increment(ref system->RefCount);
        }

        /// <summary>
        /// Drops one reference; the last one frees the system (every reference system of this
        /// library is a world reference system).
        /// </summary>
        public static void Nf_WorldReferenceSystem_Release(Nf_SpatialReferenceSystem* system)
        {
            if (Interlocked.Decrement(ref system->RefCount) != 0)
                return;

            var world = (Ng_WorldReferenceSystem*)system;
            Nf_WorldReferenceSystem_clearCrsPackages(world);
            delete(world->CoordinateConversionSchemeName, 0);
            delete(world, (ulong)sizeof(Ng_WorldReferenceSystem));
        }

        public static int Nf_WorldReferenceSystem_getEpsgProjectedCrs(Ng_CoordinateReferenceSystem* system)
        {
            return system->EpsgProjectedCrs;
        }

        public static void Nf_WorldReferenceSystem_setEpsgProjectedCrs(Ng_CoordinateReferenceSystem* system, int epsg)
        {
            system->EpsgProjectedCrs = epsg;
        }

        public static int Nf_WorldReferenceSystem_getEpsgVerticalCrs(Ng_WorldReferenceSystem* system)
        {
            return system->EpsgVerticalCrs;
        }

        public static void Nf_WorldReferenceSystem_setEpsgVerticalCrs(Ng_WorldReferenceSystem* system, int epsg)
        {
            system->EpsgVerticalCrs = epsg;
        }

        public static int Nf_WorldReferenceSystem_getEpsgCompoundCrs(Ng_WorldReferenceSystem* system)
        {
            return system->EpsgCompoundCrs;
        }

        public static void Nf_WorldReferenceSystem_setEpsgCompoundCrs(Ng_WorldReferenceSystem* system, int epsg)
        {
            system->EpsgCompoundCrs = epsg;
        }

        public static sbyte* Nf_WorldReferenceSystem_getCoordinateConversionSchemeName(Ng_WorldReferenceSystem* system)
        {
            return system->CoordinateConversionSchemeName;
        }

        public static void Nf_WorldReferenceSystem_setCoordinateConversionSchemeName(Ng_WorldReferenceSystem* system, sbyte* name)
        {
            delete(system->CoordinateConversionSchemeName, 0);
            system->CoordinateConversionSchemeName = CopyNativeString(name);
        }

        public static int Nf_WorldReferenceSystem_getCrsPackageCount(Ng_WorldReferenceSystem* system)
        {
            return system->CrsPackageCount;
        }

        public static Nf_CrsPackage* Nf_WorldReferenceSystem_getCrsPackage(Ng_WorldReferenceSystem* system, int index)
        {
            return &system->CrsPackages[index];
        }

        /// <summary>
        /// Appends a copy of the type and of the blob bytes.
        /// </summary>
        public static void Nf_WorldReferenceSystem_addCrsPackage(Ng_WorldReferenceSystem* system, sbyte* typeOfBlob, void* blob, ulong blobSize)
        {
            int count = system->CrsPackageCount;
            var packages = (Nf_CrsPackage*)@new((ulong)((count + 1) * sizeof(Nf_CrsPackage)));
            if (count > 0)
                Buffer.MemoryCopy(system->CrsPackages, packages, count * sizeof(Nf_CrsPackage), count * sizeof(Nf_CrsPackage));
            delete(system->CrsPackages, 0);

            packages[count].TypeOfBlob = CopyNativeString(typeOfBlob);
            packages[count].Blob = @new(blobSize);
            packages[count].BlobSize = blobSize;
            Buffer.MemoryCopy(blob, packages[count].Blob, (long)blobSize, (long)blobSize);

            system->CrsPackages = packages;
            system->CrsPackageCount = count + 1;
        }

        public static void Nf_WorldReferenceSystem_clearCrsPackages(Ng_WorldReferenceSystem* system)
        {
            for (int i = 0; i < system->CrsPackageCount; i++)
            {
                delete(system->CrsPackages[i].TypeOfBlob, 0);
                delete(system->CrsPackages[i].Blob, system->CrsPackages[i].BlobSize);
            }

            delete(system->CrsPackages, 0);
            system->CrsPackages = null;
            system->CrsPackageCount = 0;
        }
    }
}
