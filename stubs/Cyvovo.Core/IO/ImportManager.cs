// Stand-in for the host's import (Cyvovo.Core): the registered format adapters, each with its
// reader, and File > Import: the user picks files of a registered format, the adapter makes the
// reader options (those of the last import) and lets the user edit them, and its reader reads the
// files into the active model.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Core.Application;
using Cyvovo.Core.Model;
using Cyvovo.Core.UI.Progress;

namespace Cyvovo.Core.IO
{
    public class ImportManager
    {
        private readonly List<KeyValuePair<ImExFormatAdapterBase, Func<ImExFormatReaderBase>>> m_Formats = new List<KeyValuePair<ImExFormatAdapterBase, Func<ImExFormatReaderBase>>>();

        public static ImportManager Instance { get; } = new ImportManager();

        public IEnumerable<ImExFormatAdapterBase> Adapters
        {
            get { return m_Formats.Select(f => f.Key); }
        }

        /// <summary>
        /// An adapter registered again replaces the one of the same format name.
        /// </summary>
        public void Register(ImExFormatAdapterBase adapter, Func<ImExFormatReaderBase> createReader)
        {
            m_Formats.RemoveAll(f => f.Key.SupportedFormatName == adapter.SupportedFormatName);
            m_Formats.Add(new KeyValuePair<ImExFormatAdapterBase, Func<ImExFormatReaderBase>>(adapter, createReader));
        }

        public ImExFormatAdapterBase FindAdapter(string formatName)
        {
            return Adapters.FirstOrDefault(a => a.SupportedFormatName == formatName);
        }

        /// <summary>
        /// The adapter's reader options for the files: from their serialized form, or, when that
        /// is empty, those of the last import.
        /// </summary>
        public ImExFormatAdapterOptionsBase CreateOptions(ImExFormatAdapterBase adapter, IEnumerable<string> fileNames, string serializedOptions)
        {
            ImExFormatAdapterOptionsBase options = adapter.CreateReaderOptions(serializedOptions);
            options.Files = fileNames.Select(f => new FileInfo(f)).ToList();
            options.ProgressItem = new ProgressItem();
            return options;
        }

        /// <summary>
        /// Imports the files as File > Import does: the options of the last import, edited by the
        /// user when the adapter has a dialog, then the adapter's reader. Null when the user
        /// cancels or the reader reads nothing.
        /// </summary>
        public IObjectSet Import(ImExFormatAdapterBase adapter, IEnumerable<string> fileNames, IModel model)
        {
            using (ImExFormatAdapterOptionsBase options = CreateOptions(adapter, fileNames, null))
            {
                if (adapter.HasReaderUserInterface() && !adapter.ShowReaderUserInterface(options))
                    return null;
                return Read(adapter, options, model);
            }
        }

        /// <summary>
        /// Runs the adapter's reader with the options on the model; what it read goes to the user
        /// log.
        /// </summary>
        public IObjectSet Read(ImExFormatAdapterBase adapter, ImExFormatAdapterOptionsBase options, IModel model)
        {
            if (model == null)
                throw new InvalidOperationException("There is no active model to import into.");
            Func<ImExFormatReaderBase> createReader = m_Formats.First(f => f.Key == adapter).Value;
            using (ImExFormatReaderBase reader = createReader())
            {
                IObjectSet result = reader.Read(model, options);
                string files = string.Join(", ", options.Files.Select(f => f.Name));
                var log = ApplicationBase.GetUserLogger(typeof(ImportManager));
                if (result == null)
                    log.Warn(adapter.SupportedFormatName + ": nothing was imported from " + files);
                else
                    log.Info(adapter.SupportedFormatName + ": imported " + files + " into " + model.Name);
                return result;
            }
        }

        /// <summary>
        /// File > Import: asks for files of one of the registered formats and imports them into
        /// the active model.
        /// </summary>
        public void ShowImportDialog(IWin32Window owner)
        {
            List<ImExFormatAdapterBase> adapters = Adapters.ToList();
            if (adapters.Count == 0)
                return;
            using (var dialog = new OpenFileDialog { Multiselect = true, Title = "Import" })
            {
                dialog.Filter = string.Join("|", adapters.Select(a =>
                {
                    string patterns = string.Join(";", a.SupportedExtensions.Select(e => "*" + e));
                    return a.SupportedFormatName + " (" + patterns + ")|" + patterns;
                }));
                if (dialog.ShowDialog(owner) == DialogResult.OK)
                    Import(adapters[dialog.FilterIndex - 1], dialog.FileNames, ApplicationBase.DataManager.ActiveModel);
            }
        }
    }
}
