/*
 * Wraps a reference-counted native world reference system and exposes its projected, vertical and
 * compound EPSG identifiers and its conversion scheme name as ICrsData properties. The constructor
 * takes a reference with AddRef and ReleaseNative returns it with Release, so a wrapper holds one
 * reference while its pointer is non-null. Each native call is followed by GC.KeepAlive(this), so
 * the wrapper cannot be finalized, dropping its reference, while the call still uses the pointer.
 */
using System;

using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using native = QuadriBIM.CoordinateReferenceSystem.Operations.native;
using Nf = QuadriBIM.CoordinateReferenceSystem.Operations.native;
using sys = System;
using QuadriBIM.CoordinateReferenceSystem.Operations;
using QuadriBIM.CoordinateReferenceSystem.Operations.native;
using QuadriBIM.CoordinateReferenceSystem;

using System.CodeDom.Compiler;

namespace Cyvovo.Core.CoordinateOperations
{
    public partial class WorldReferenceSystem : System.ICloneable, ICrsData
    {
        internal unsafe WorldReferenceSystem(native.Ng_WorldReferenceSystem* native)
        {
            this.m_Native = native;
            Nf.Module1.Nf_WorldReferenceSystem_AddRef((Nf.Nf_SpatialReferenceSystem*)this.m_Native);
            GC.KeepAlive(this);
        }        

        /// <summary>
        /// Returns the argument unchanged when it already is a WorldReferenceSystem, so no extra
        /// native reference is taken. Any other ICrsData goes to a constructor that takes it and
        /// yields a new instance.
        /// </summary>
        public static WorldReferenceSystem EnsureIsWorldReferenceSystem(ICrsData crs)
        {
            var enu = crs as WorldReferenceSystem;
            if (enu != null) {
                return enu;
            }
            return new WorldReferenceSystem(crs);
        }        

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in ReleaseNative, so explicit disposal and finalization drop the
            // native reference the same way.
            if (disposing)
            {
                // free managed native resources

                _Finalize();
            }
            else
            {
                // free unmanaged native resources

                ReleaseNative();
            }
        }

        private void _Finalize()
        {
            ReleaseNative();
        }

        unsafe private void ReleaseNative()
        {
            native::Ng_WorldReferenceSystem* native__ = this.m_Native;
            if (native__ != null)
            {
                // The pointer is nulled right after Release, so a repeated call cannot release the
                // same reference twice.
                Nf.Module1.Nf_WorldReferenceSystem_Release((Nf.Nf_SpatialReferenceSystem*)native__);
                this.m_Native = null;
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Call this to explicitly release the native object.
        /// </summary>
        public void Dispose()    
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The native object that is wrapped by this instance.
        /// </summary>
        unsafe public native::Ng_WorldReferenceSystem* Native
        {
            get
            {
                return this.m_Native;
            }
        }

        /// <summary>
        /// Returns a pointer to the native c++ object that is wrapped by this instance.
        /// </summary>
        unsafe public IntPtr GetNativePtr()
        {
            // Yields IntPtr.Zero once the native reference has been released.
            IntPtr output__ = new IntPtr(this.m_Native);

            return output__;
        }
        
        unsafe public virtual int ProjectedCrsId
        {
            get
            {
                // The projected getter and setter pass the pointer cast to the coordinate
                // reference system type; the vertical and compound accessors pass it as is.
                int val__Local = Nf.Module1.Nf_WorldReferenceSystem_getEpsgProjectedCrs((native.Ng_CoordinateReferenceSystem*)this.m_Native);
                GC.KeepAlive(this);

                return val__Local;
            }
            set
            {
                Nf.Module1.Nf_WorldReferenceSystem_setEpsgProjectedCrs((native.Ng_CoordinateReferenceSystem*)this.m_Native, value);

                GC.KeepAlive(this);
            }
        }
        unsafe public virtual int VerticalCrsId
        {
            get
            {
                int val__Local = Nf.Module1.Nf_WorldReferenceSystem_getEpsgVerticalCrs(this.m_Native);
                GC.KeepAlive(this);

                return val__Local;
            }
            set
            {
                Nf.Module1.Nf_WorldReferenceSystem_setEpsgVerticalCrs(this.m_Native, value);

                GC.KeepAlive(this);
            }
        }
        unsafe public virtual int CompoundCrsId
        {
            get
            {
                int val__Local = Nf.Module1.Nf_WorldReferenceSystem_getEpsgCompoundCrs(this.m_Native);
                GC.KeepAlive(this);

                return val__Local;
            }
            set
            {
                Nf.Module1.Nf_WorldReferenceSystem_setEpsgCompoundCrs(this.m_Native, value);

                GC.KeepAlive(this);
            }
        }
        unsafe public virtual string Library
        {
            get
            {
                string output__ = Nf.Module1.fromNativeString2(Nf.Module1.Nf_WorldReferenceSystem_getCoordinateConversionSchemeName(m_Native));
                GC.KeepAlive(this);
                return output__;
            }
            set
            {
                // Writes go through SetLibrary instead of a direct native setter.
                SetLibrary(value);
            }
        }

        public virtual void SetEqual(Cyvovo.Core.CoordinateOperations.ICrsData other)
        {
            // Copying onto itself is skipped. Otherwise the five values are copied one setter at a
            // time in this order, so the three identifiers are already updated when Library and
            // CrsPackages are assigned.
            if (other != this)
            {
                ProjectedCrsId  =  other.ProjectedCrsId;
                VerticalCrsId  =  other.VerticalCrsId;
                CompoundCrsId  =  other.CompoundCrsId;
                Library  =  other.Library;
                CrsPackages  =  other.CrsPackages;
            }
        }

        unsafe private native::Ng_WorldReferenceSystem* m_Native;
    }
}
