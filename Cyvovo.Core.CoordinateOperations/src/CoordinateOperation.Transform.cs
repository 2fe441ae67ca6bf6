using System;
using native = QuadriBIM.CoordinateReferenceSystem.Operations.native;

namespace Cyvovo.Core.CoordinateOperations
{
    public partial class CoordinateOperation
    {
        ~CoordinateOperation()
        {
            Dispose(false);
        }

        /// <summary>
        /// Transforms one point; false when it cannot be transformed or the operation is released.
        /// </summary>
        public unsafe virtual bool Transform(double x, double y, double h, ref double dstX, ref double dstY, ref double dstH)
        {
            bool result;
            fixed (double* dstX__ = &dstX, dstY__ = &dstY, dstH__ = &dstH)
            {
                result = native.Module1.Nf_CoordinateOperation_transform(this.m_Native, x, y, h, dstX__, dstY__, dstH__);
            }

            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Drops the reference this instance was given. The cleared field makes a second release a
        /// no-op.
        /// </summary>
        unsafe private void ReleaseNative()
        {
            native.CoordinateOperation* native__ = this.m_Native;
            if (native__ != null)
            {
                native.Module1.Nf_CoordinateOperation_Release(native__);
                this.m_Native = null;
            }

            GC.KeepAlive(this);
        }
    }
}
