using System;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core;
using Cyvovo.Core.Application;
using Cyvovo.Core.UI;

namespace Beldalio
{
    /// <summary>
    /// The start: creates the host's main window, opens the model file named on the command line
    /// (an empty model without one) and runs the message loop. Log output goes to the console.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            log4net.Config.BasicConfigurator.Configure();
            System.Windows.Forms.Application.EnableVisualStyles();

            var mainWindow = new MainWindow();
            new ApplicationBase(mainWindow);
            ApplicationBase.DataManager.ActiveModel = OpenModel(args.Length > 0 ? args[0] : null);

            System.Windows.Forms.Application.Run(mainWindow);
        }

        /// <summary>
        /// Opens the model file through the model engine; without a file name the model is empty.
        /// </summary>
        public static QuadriModel OpenModel(string fileName)
        {
            return fileName == null ? new QuadriModel("Untitled") : QuadriModel.Open(fileName);
        }
    }
}
