// Stand-in for the host's import framework (Cyvovo.Core): a format adapter (what a format is
// called, its file extensions, its reader options and the dialog that edits them), the options a
// reader runs with, and the reader that reads files into a model.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyvovo.Core.Model;
using Cyvovo.Core.UI.Progress;

namespace Cyvovo.Core.IO
{
    public abstract class ImExFormatAdapterBase
    {
        public abstract string SupportedFormatName { get; }

        /// <summary>
        /// The extensions of the format's files, with their dot (".las").
        /// </summary>
        public abstract List<string> SupportedExtensions { get; }

        /// <summary>
        /// True when the format's files may hold the coordinates as Y X (north first).
        /// </summary>
        public virtual bool AllowSwitchXY()
        {
            return false;
        }

        public virtual bool HasReaderUserInterface()
        {
            return false;
        }

        /// <summary>
        /// The reader options from their serialized form (from a task); empty gives the options
        /// of the last import.
        /// </summary>
        public abstract ImExFormatAdapterOptionsBase CreateReaderOptions(string serializedAdapterOptions);

        /// <summary>
        /// Lets the user edit the options; false when the user cancels.
        /// </summary>
        public virtual bool ShowReaderUserInterface(ImExFormatAdapterOptionsBase options)
        {
            return true;
        }

        /// <summary>
        /// "las;txt" gives ".las" and ".txt".
        /// </summary>
        protected List<string> FormatExtensionsString(string extensions)
        {
            return extensions.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(e => "." + e.Trim().TrimStart('*', '.').ToLowerInvariant()).ToList();
        }
    }

    /// <summary>
    /// The files to read, the progress, and the adapter's own options in serialized form.
    /// </summary>
    public abstract class ImExFormatAdapterOptionsBase : IDisposable
    {
        public List<FileInfo> Files { get; set; } = new List<FileInfo>();

        /// <summary>
        /// The first file.
        /// </summary>
        public FileInfo FileInfo
        {
            get { return Files.Count > 0 ? Files[0] : null; }
        }

        /// <summary>
        /// The coordinates are read Y X (north first); only for adapters that allow it.
        /// </summary>
        public bool SwitchXY { get; set; }

        public IProgressItem ProgressItem { get; set; }

        public string SerializedAdapterSpecificOptions { get; set; }

        public abstract string Serialize();

        public abstract bool Deserialize(string serializedAdapterSpecificOptions);

        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// Reads the files of the options into a model and gives what it read.
    /// </summary>
    public abstract class ImExFormatReaderBase : IDisposable
    {
        protected IModel TargetModel { get; private set; }

        public IObjectSet Read(IModel model, ImExFormatAdapterOptionsBase options)
        {
            TargetModel = model;
            return OnRead(options);
        }

        public abstract IObjectSet OnRead(ImExFormatAdapterOptionsBase options);

        public virtual void Dispose()
        {
        }
    }
}
