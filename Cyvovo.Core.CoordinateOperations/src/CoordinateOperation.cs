using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using QuadriBIM.CoordinateReferenceSystem;
using QuadriBIM.CoordinateReferenceSystem.Operations;
using QuadriBIM.CoordinateReferenceSystem.Operations.native;
using native = QuadriBIM.CoordinateReferenceSystem.Operations.native;

namespace Cyvovo.Core.CoordinateOperations
{
    public partial class CoordinateOperation : ICoordinateOperation, IDisposable
    {
        /// <summary>
        /// The pointer is stored as given. Unlike the WorldReferenceSystem constructor, no
        /// reference is added here.
        /// </summary>
        internal unsafe CoordinateOperation(native.CoordinateOperation* native)
        {
            m_Native = native;
        }

        /// <summary>
        /// Call this to explicitly release the native object.
        /// </summary>
        public void Dispose()
        { 
            Dispose(true);
            // The native object is released by the call above, so the finalizer does not need to
            // run again.
            GC.SuppressFinalize(this);
        }

        private void _Finalize()
        { 
            ReleaseNative();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) 
        {       
            // Both branches call ReleaseNative. The native object is released whether this comes
            // from Dispose or from finalization.
            if (disposing)        
            {            
                // free managed resources            
                ReleaseNative();        
            }        
            else        
            {            
                // free native resources if there are any         
                ReleaseNative();            
            }    
            
        }

        /// <summary>
        /// The native object that is wrapped by this instance.
        /// </summary>
        public unsafe native.CoordinateOperation* Native
        {
            get { return this.m_Native; }
        }

        /// <summary>
        /// Returns a pointer to the native c++ object that is wrapped by this instance.
        /// </summary>
        public unsafe ulong GetNativePtr()
        {            

            // The address is widened to an unsigned 64-bit value, so the result type is the same
            // on 32-bit and 64-bit processes.
            return (ulong)this.m_Native;
        }

       unsafe private native.CoordinateOperation* m_Native;
    }
}
