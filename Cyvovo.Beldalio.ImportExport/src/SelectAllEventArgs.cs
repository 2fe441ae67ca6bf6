namespace Cyvovo.Beldalio.ImportExport
{
    using System;

    /// <summary>
    /// An event argument class for the select all column event.
    /// </summary>
    public class SelectAllEventArgs : EventArgs
    {
        /// <summary>
        /// Just a default constructor.
        /// </summary>
        public SelectAllEventArgs()
        {
        }
    }
}
