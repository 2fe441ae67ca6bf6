// Stand-in for the host application (Cyvovo.Core): the one application object with its main
// window, user interface (window manager), tool manager and action manager, and the data
// manager, access manager and user logs shared by all.
using System;
using System.Reflection;
using System.Windows.Forms;
using Cyvovo.Core.AccessManagement;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Log;
using Cyvovo.Core.Model;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;

namespace Cyvovo.Core.Application
{
    public partial class ApplicationBase
    {
        private static readonly DataManager m_DataManager = new DataManager();
        private static readonly AccessManager m_AccessManager = new AccessManager();

        public static ApplicationBase Instance { get; private set; }

        public static DataManager DataManager
        {
            get { return m_DataManager; }
        }

        public static AccessManager AccessManager
        {
            get { return m_AccessManager; }
        }

        /// <summary>
        /// The version of the program that runs (of the host when there is no program assembly).
        /// </summary>
        public static string ApplicationVersion
        {
            get { return (Assembly.GetEntryAssembly() ?? typeof(ApplicationBase).Assembly).GetName().Version.ToString(); }
        }

        /// <summary>
        /// The user log of a class; see UserLog.
        /// </summary>
        public static IUserLog GetUserLogger(Type type)
        {
            return UserLog.GetLogger(type);
        }

        public Form MainForm { get; private set; }

        public UserInterface UI { get; private set; }

        public ToolManager ToolManager { get; private set; }

        public ActionManager ActionManager { get; private set; }

        /// <summary>
        /// The environment the application runs in (an EnvironmentBase).
        /// </summary>
        public EnvironmentBase Environment { get; } = new EnvironmentBase();

        /// <summary>
        /// The user of this machine is signed in. A MainWindow shows the actions and tools
        /// registered from then on in its ribbon.
        /// </summary>
        public ApplicationBase(Form mainForm)
        {
            MainForm = mainForm;
            Instance = this;
            UI = new UserInterface(mainForm);
            ToolManager = new ToolManager();
            ActionManager = new ActionManager();
            m_AccessManager.SignIn(System.Environment.UserName);
            var mainWindow = mainForm as MainWindow;
            if (mainWindow != null)
                mainWindow.Attach(this);
        }
    }
}
