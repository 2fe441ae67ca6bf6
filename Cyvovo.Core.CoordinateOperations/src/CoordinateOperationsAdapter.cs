/*
 * Wraps a pointer to a native coordinate operations adapter and hands it back untyped. Disposing
 * only clears the stored pointer, so later calls to getNativeCoordinateOperationsAdapter return
 * null.
 */
using System;

using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using QuadriBIM.CoordinateReferenceSystem.Operations;
using QuadriBIM.CoordinateReferenceSystem.Operations.native;
using QuadriBIM.CoordinateReferenceSystem;
using native = QuadriBIM.CoordinateReferenceSystem.Operations.native;

namespace Cyvovo.Core.CoordinateOperations
{
    public class CoordinateOperationsAdapter : IDisposable
    { 
        internal unsafe CoordinateOperationsAdapter(native.CoordinateOperationsAdapter* native)
        {
            m_Native = native;
        }
         

        /// <summary>
        /// Call this to explicitly release the native object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Either branch ends with m_Native set to null and neither calls into native code, so
            // disposing twice has no further effect.
            if (disposing)
            {
                // free managed resources            
                ReleaseManaged();
            }
            else
            {
                // free native resources if there are any         
                ReleaseNative();
            }

        }

        unsafe private void ReleaseNative()
        {           
            m_Native = null;
        }

        unsafe private void ReleaseManaged()
        {
            m_Native = null;
        }


        /// <summary>
        /// Returns the stored pointer as void*, so callers must cast it back to the native adapter
        /// type themselves.
        /// </summary>
        unsafe public void* getNativeCoordinateOperationsAdapter()
        {
            return m_Native;
        }

        unsafe private native.CoordinateOperationsAdapter* m_Native;
    }
}
