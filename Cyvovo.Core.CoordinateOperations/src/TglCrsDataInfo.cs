/*
 * Exposes the projected, vertical and compound parts of a native coordinate system as managed
 * CoordinateSystemInfo objects, building a fresh object on each property read. The instance owns
 * two native allocations, the coordinate system and a blob type. ReleaseNative frees both whether
 * disposal comes from Dispose or from the finalizer.
 */
using System;

namespace Cyvovo.Core.CoordinateOperations
{
    using System;
    using QuadriBIM.CoordinateReferenceSystem.Operations;
    using QuadriBIM.CoordinateReferenceSystem.Operations.native;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using nv = global::nvdb;

    internal class TglCrsDataInfo : ICrsDataInfo, IDisposable
    {
        /// <summary>
        /// Internal constructor.
        /// </summary>
        unsafe internal TglCrsDataInfo(nv.TglWrapper.CoordinateSystem* native, nv.TglWrapper.BlobType* blobType)
        {
            this.m_Native = native;
            this.m_BlobType = blobType;
        } // TglCrsDataInfo

        ~TglCrsDataInfo()
        {
            Dispose(false);
        }

        public virtual unsafe CoordinateSystemInfo Projection
        {
            get { return ToInfo(Module1.GetProjection(this.m_Native)); }
        }

        public virtual unsafe CoordinateSystemInfo Vertical
        {
            get { return ToInfo(Module1.GetVertical(this.m_Native)); }
        }

        /// <summary>
        /// As for geodetic parameters, the compound system takes a unit only when the projected
        /// and vertical units agree.
        /// </summary>
        public virtual unsafe CoordinateSystemInfo Compound
        {
            get
            {
                // A null compound part returns null without reading the other two parts; otherwise
                // the unit the native part reported is overwritten below.
                var info = ToInfo(Module1.GetCompound(this.m_Native));
                if (info == null)
                    return null;

                var projection = Projection;
                var projectionUnit = projection != null ? projection.Unit : Unit.Unspecified;
                var vertical = Vertical;
                var verticalUnit = vertical != null ? vertical.Unit : Unit.Unspecified;

                // Example: projected unit A and vertical unit A give A, while A and B give
                // Unspecified. A missing part counts as Unspecified, so it matches no real unit
                // and the result is Unspecified.
                info.Unit = projectionUnit == verticalUnit ? projectionUnit : Unit.Unspecified;
                return info;
            }
        }

        unsafe private CoordinateSystemInfo ToInfo(nv.TglWrapper.CrsPart* part)
        {
            if (part == null)
                return null;

            var info = new CoordinateSystemInfo();
            info.Name = Module1.fromNativeString2(part->Name);
            info.EpsgId = part->EpsgId;
            info.Unit = CrsHelpers.ToCoreUnitFromWrapper(part->Unit);
            // Keeps this object reachable until the native fields have been read, so the finalizer
            // cannot free the coordinate system during the call.
            GC.KeepAlive(this);
            return info;
        }


        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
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
            nv.TglWrapper.BlobType* blobType__ = this.m_BlobType;
            if (blobType__ != null)
            {
                Module1.delete(blobType__, 20);

                this.m_BlobType = null;
            }

            // The coordinate system is destructed before its memory is deleted. Each pointer is
            // set to null after freeing, so a second call finds nothing to release.
            nv::TglWrapper.CoordinateSystem* native__ = this.m_Native;
            if (native__ != null)
            {
                nv::TglWrapper.CoordinateSystem* native__Local__ = native__;
                Module1.DestructCoordinateSystem(native__Local__);

                Module1.delete(native__Local__, 8);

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

        unsafe private nv.TglWrapper.CoordinateSystem* m_Native;
        unsafe private nv.TglWrapper.BlobType* m_BlobType;
    }
}
