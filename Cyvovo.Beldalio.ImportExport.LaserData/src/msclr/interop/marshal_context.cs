/*
 * Collects objects in a list and, on disposal, disposes each one that implements IDisposable.
 */
using System;
using System.Collections.Generic;

namespace msclr.interop;

internal class marshal_context : IDisposable
{
    internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

    private void ev()
    {
        foreach (object item in _clean_up_list)
        {
            if (item is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }

    /// <summary>
    /// Items are disposed only when this is called with true; no finalizer is declared here, so a
    /// call with false does nothing.
    /// </summary>
    protected virtual void Dispose(bool A_0)
    {
        if (A_0)
        {
            ev();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
