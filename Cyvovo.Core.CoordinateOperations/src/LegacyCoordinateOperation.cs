/*
 * Wraps a native legacy coordinate operation pointer. OperationType reads the native Type field
 * and casts it to the managed enum. GetNativePtr exposes the pointer's address as a number.
 */
using System;
using Cyvovo.Core.CoordinateOperations;
using QuadriBIM.CoordinateReferenceSystem.Operations.native;

namespace Cyvovo.Core.CoordinateOperations
{
    public class LegacyCoordinateOperation
    {
        public virtual unsafe CoordinateOperationType OperationType
        {
            get
            {
                // The stored pointer must be non-null and still valid here.
                return (CoordinateOperationType)m_Native->Type;
            }
        }

        public virtual unsafe QuadriBIM.CoordinateReferenceSystem.Operations.native.LegacyCoordinateOperation* Native
        {
            get
            {
                return m_Native;
            }
        }

        public unsafe ulong GetNativePtr()
        {
            return (ulong)m_Native;
        }

        internal unsafe LegacyCoordinateOperation(QuadriBIM.CoordinateReferenceSystem.Operations.native.LegacyCoordinateOperation* nativeCoordinateOperation)
        {
            // The pointer is stored as is. This class has no cleanup for it, so the native object
            // must outlive the wrapper.
            m_Native = nativeCoordinateOperation;
        }

        private unsafe QuadriBIM.CoordinateReferenceSystem.Operations.native.LegacyCoordinateOperation* m_Native = null;
    }
}
