/*
 * Exposes the model through the object-set interface, checking for disposal before returning it,
 * and hands native pool and set pointers straight to the shared set base.
 */
namespace Cyvovo.Beldalio.Core
{
  /// <summary>
  /// Base class for generic and typed object sets.
  /// </summary>
  public abstract unsafe class QuadriBaseObjectSet : QuadriBaseSet, Cyvovo.Core.Model.IObjectSet
  {
    Cyvovo.Core.Model.IModel Cyvovo.Core.Model.IObjectSet.Model
    {
      get
      {
        EnsureNotDisposed();
        return Model;
      }
    }

    /// <summary>
    /// Internal, so only this assembly can create these sets from raw pointers.
    /// </summary>
    internal QuadriBaseObjectSet(
      QuadriModel quadriModel, QuadriProjectBase project,
      nvdb.ObjectPool* objectPool, nvdb.GenericSet* wrappedSet) :
      base(quadriModel, project, objectPool, wrappedSet)
    {

    }
  }
}
