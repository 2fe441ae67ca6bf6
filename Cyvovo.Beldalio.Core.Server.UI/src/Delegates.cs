namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// The work of a server operation run by ServerOperations.StartProcess; true on success.
    /// </summary>
    public delegate bool WorkerDelegate();

    /// <summary>
    /// A veto on sharing the target (a model, or a list of selected objects).
    /// </summary>
    public delegate bool CanShareHandler(object target);
}
