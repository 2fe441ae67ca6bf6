namespace Cyvovo.Beldalio.Core.Server.UI.Tools
{
    /// <summary>
    /// What the share tool does with reservations.
    /// </summary>
    public enum ToolMode
    {
        ShareAndReserve
    }
}
