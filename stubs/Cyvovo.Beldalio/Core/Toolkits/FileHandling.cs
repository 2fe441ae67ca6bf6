// Stand-in for the application services (Cyvovo.Beldalio.Core.Toolkits): the binder of open models
// (kept as a small XML file listing the model files), the binder actions and the file-handling
// policies (free disk space, locked files, opening a model into the binder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Cyvovo.Core.Application;

namespace Cyvovo.Beldalio.Core.Toolkits
{
    /// <summary>
    /// The models a user works with together; saved as &lt;Binder&gt;&lt;Model file="..."/&gt;...
    /// </summary>
    public class QuadriBinder : Binder
    {
        private QuadriModel m_ActiveModel;

        public QuadriBinder(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }

        public List<QuadriModel> Models { get; } = new List<QuadriModel>();

        /// <summary>
        /// Setting a model adds it to the binder and makes it the host's active model.
        /// </summary>
        public QuadriModel ActiveModel
        {
            get { return m_ActiveModel; }
            set
            {
                if (value != null && !Models.Contains(value))
                    Models.Add(value);
                m_ActiveModel = value;
                ApplicationBase.DataManager.ActiveModel = value;
            }
        }

        /// <summary>
        /// Writes the binder file with the models still open.
        /// </summary>
        public void Save()
        {
            OnSaving();
            Models.RemoveAll(m => m.IsDisposed);
            if (m_ActiveModel != null && m_ActiveModel.IsDisposed)
                m_ActiveModel = null;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FileName)));
            new XElement("Binder", Models.Where(m => m.FileName != null).Select(m => new XElement("Model", new XAttribute("file", m.FileName)))).Save(FileName);
        }
    }

    public static class BinderActions
    {
        public static bool HasCurrentBinder
        {
            get { return global::Cyvovo.Beldalio.Beldalio.CurrentBinder != null; }
        }

        /// <summary>
        /// Makes the default binder the current one.
        /// </summary>
        public static bool NewDefaultBinder()
        {
            global::Cyvovo.Beldalio.Beldalio.CurrentBinder = new QuadriBinder(global::Cyvovo.Beldalio.BeldalioConfiguration.DefaultBinderFile);
            return true;
        }

        public static void Save()
        {
            global::Cyvovo.Beldalio.Beldalio.CurrentBinder?.Save();
        }
    }

    public class FileHandlingPolicies
    {
        private static readonly log4net.ILog m_Log = log4net.LogManager.GetLogger(typeof(FileHandlingPolicies));

        /// <summary>
        /// Below this many bytes free on a model's drive the user is warned.
        /// </summary>
        private const long LowFreeSpace = 1L << 30;

        /// <summary>
        /// The service provider of the host is kept for the operations that need one.
        /// </summary>
        public FileHandlingPolicies(object serviceManager)
        {
            ServiceManager = serviceManager;
        }

        internal object ServiceManager { get; private set; }

        /// <summary>
        /// Opens the model file, adds the model to the current binder and to the host's models.
        /// Null when the model may not be opened.
        /// </summary>
        public QuadriModel OpenQuadriModelFileAndAddToBinder(string fileName)
        {
            QuadriModel model = QuadriModel.Open(fileName);
            if (model == null)
                return null;
            global::Cyvovo.Beldalio.Beldalio.CurrentBinder?.Models.Add(model);
            if (!ApplicationBase.DataManager.Models.Contains(model))
                ApplicationBase.DataManager.Models.Add(model);
            return model;
        }

        /// <summary>
        /// False when the drive of the path has little free space and the user chose not to go
        /// on; without dialogs the warning is only logged.
        /// </summary>
        public static bool WarnUserIfDriveFreeSpaceTooLow(string path)
        {
            long free;
            try
            {
                free = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path))).AvailableFreeSpace;
            }
            catch (Exception e) when (e is ArgumentException || e is IOException || e is NotSupportedException || e is UnauthorizedAccessException)
            {
                m_Log.Warn("Cannot find the free space for " + path, e);
                return true;
            }
            if (free >= LowFreeSpace)
                return true;

            string message = string.Format("Only {0} MB are free on the drive of {1}. Continue?", free >> 20, path);
            m_Log.Warn(message);
            if (!global::Cyvovo.Beldalio.Beldalio.ShowForm)
                return true;
            return MessageBox.Show(ApplicationBase.Instance?.MainForm, message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        /// <summary>
        /// Tells the user the file is in use; true when the user wants to try again.
        /// </summary>
        public static bool LockedFileMessageBox(string fileName)
        {
            string message = string.Format("The file {0} is in use by another program.", fileName);
            m_Log.Warn(message);
            if (!global::Cyvovo.Beldalio.Beldalio.ShowForm)
                return false;
            return MessageBox.Show(ApplicationBase.Instance?.MainForm, message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry;
        }
    }
}
