// Stand-in for the model engine (Cyvovo.Beldalio.Core): the disposable base of the engine's
// wrappers (with their last validation results) and the base of its object sets.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Cyvovo.Beldalio.Core
{
    public abstract class QuadriBase : IDisposable
    {
        private bool m_Disposed;

        /// <summary>
        /// What the last validation of this object found.
        /// </summary>
        public IList<ValidationResult> LastValidationResults { get; protected internal set; } = new List<ValidationResult>();

        public bool IsDisposed()
        {
            return m_Disposed;
        }

        protected void EnsureNotDisposed()
        {
            if (m_Disposed)
                throw new ObjectDisposedException(GetType().Name);
        }

        public void Dispose()
        {
            if (m_Disposed)
                return;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            m_Disposed = true;
        }
    }

    /// <summary>
    /// A set owns its object pool and its native set block and frees both on dispose.
    /// </summary>
    public abstract unsafe class QuadriBaseSet : QuadriBase
    {
        private nvdb.ObjectPool* m_ObjectPool;
        private nvdb.GenericSet* m_WrappedSet;

        internal QuadriBaseSet(QuadriModel quadriModel, QuadriProjectBase project, nvdb.ObjectPool* objectPool, nvdb.GenericSet* wrappedSet)
        {
            Model = quadriModel;
            Project = project;
            m_ObjectPool = objectPool;
            m_WrappedSet = wrappedSet;
        }

        public QuadriModel Model { get; private set; }

        public QuadriProjectBase Project { get; private set; }

        internal nvdb.GenericSet* WrappedSet
        {
            get { return m_WrappedSet; }
        }

        protected List<T> Items<T>()
        {
            EnsureNotDisposed();
            return nvdb.GenericSet.ItemsOf<T>(m_WrappedSet);
        }

        public int Count
        {
            get
            {
                EnsureNotDisposed();
                return nvdb.GenericSet.ListOf(m_WrappedSet).Count;
            }
        }

        public Cyvovo.Core.Model.IObjectBase GetItem(int index)
        {
            EnsureNotDisposed();
            return (Cyvovo.Core.Model.IObjectBase)nvdb.GenericSet.ListOf(m_WrappedSet)[index];
        }

        protected override void Dispose(bool disposing)
        {
            if (m_WrappedSet != null)
            {
                nvdb.GenericSet.Delete(m_WrappedSet);
                m_WrappedSet = null;
            }
            if (m_ObjectPool != null)
            {
                Marshal.FreeHGlobal((IntPtr)m_ObjectPool);
                m_ObjectPool = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A pool in unmanaged memory, as the engine's sets take it.
        /// </summary>
        internal static nvdb.ObjectPool* NewPool()
        {
            nvdb.ObjectPool* pool = (nvdb.ObjectPool*)Marshal.AllocHGlobal(sizeof(nvdb.ObjectPool));
            *pool = new nvdb.ObjectPool();
            return pool;
        }
    }
}
