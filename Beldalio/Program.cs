using System;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core;
using Cyvovo.Core.Application;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.Server.UI;
using Cyvovo.Beldalio.Core.Server.UI.Tools;
using Cyvovo.Core.Actions;
using Cyvovo.Core.IO;
using Cyvovo.Core.UI.Forms;
using QuadriBIMClientAPI;
using QuadriBIMClientAPI.Model;

namespace Beldalio
{
    /// <summary>
    /// The start: creates the host's main window, opens the model file named on the command line
    /// (an empty model without one) and runs the message loop. Log output goes to the console.
    /// Given a server entity (*.Server.xml), a user and a password instead, it logs on to that
    /// server and lists its models and the projects the user may enter.
    /// </summary>
    public static class Program
    {
        private static readonly log4net.ILog m_Log = log4net.LogManager.GetLogger(typeof(Program));

        [STAThread]
        public static void Main(string[] args)
        {
            log4net.Config.BasicConfigurator.Configure();
            System.Windows.Forms.Application.EnableVisualStyles();

            var mainWindow = new MainWindow();
            RegisterParts(new ApplicationBase(mainWindow));
            string configurationService = Environment.GetEnvironmentVariable("QUADRI_CONFIGURATION_URL");
            if (configurationService != null)
                new QuadriServer.ConfigurationService(configurationService);
            bool serverEntity = args.Length == 3 && args[0].EndsWith(".Server.xml", StringComparison.OrdinalIgnoreCase);
            if (serverEntity)
            {
                foreach (string line in ListServer(args[0], args[1], args[2]))
                    m_Log.Info(line);
            }

            // The model is the active one of the binder (the AFP tools work on the binder's model).
            Cyvovo.Beldalio.Core.Toolkits.BinderActions.NewDefaultBinder();
            Cyvovo.Beldalio.Beldalio.CurrentBinder.ActiveModel = OpenModel(args.Length > 0 && !serverEntity ? args[0] : null);

            System.Windows.Forms.Application.Run(mainWindow);
            ServerManagerFactory.Instance().shutDown();
        }

        /// <summary>
        /// Registers each part's actions, tools and their ribbon controls and format adapters with
        /// the host, and reads the server connections.
        /// </summary>
        public static void RegisterParts(ApplicationBase application)
        {
            // The presentation tools' resources name System.Resources.Extensions 4.0.0.0, which
            // Beldalio.exe.config redirects; a process without that file (Mono's csharp shell) is
            // given the assemblies beside the program.
            string folder = System.IO.Path.GetDirectoryName(typeof(Program).Assembly.Location);
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string file = System.IO.Path.Combine(folder, new System.Reflection.AssemblyName(e.Name).Name + ".dll");
                return System.IO.File.Exists(file) ? System.Reflection.Assembly.LoadFrom(file) : null;
            };
            ServerManagerFactory.Instance().setUserLog(log4net.LogManager.GetLogger("Server"));
            application.ActionManager.Register(typeof(ServerActions));
            // Its class constructor hooks the workset checks (pre-validation, background receive) to
            // the model engine: a workset named on the command line opens after this.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ServerActions).TypeHandle);
            foreach (var window in new[] { Tuple.Create("Window2D", WindowType.Plan), Tuple.Create("Window3D", WindowType._3D) })
            {
                WindowType type = window.Item2;
                application.ActionManager.Register(new DelegateAction("Cyvovo.Beldalio.Core.UI.CreateWindowGroupAction:Cyvovo.Beldalio.Core.UI.OSG." + window.Item1,
                    window.Item1, "Windows", target => application.UI.WindowManager.OpenWindow(type, target)));
            }

            application.ToolManager.Register(new ShareToServerComprehensiveTool());
            application.ToolManager.Register(new ShareToolOptionsControl());
            application.ToolManager.Register(new SelectTasksToShareToolOptionsControl());
            application.ToolManager.Register(new ReleaseLockToolOptionsControl());
            // The AFP tools, each with its [ActionMethod] methods and the ribbon chunks of its options.
            var afpTool = new Cyvovo.Beldalio.Core.AFP.Tools.AFPTool();
            var afpRuleSetTool = new Cyvovo.Beldalio.Core.AFP.Tools.AFPRuleSetTool();
            var propertySetTool = new Cyvovo.Beldalio.Core.AFP.Tools.PropertySetTool();
            foreach (var tool in new Cyvovo.Core.Tools.ToolBase[] { afpTool, afpRuleSetTool, propertySetTool })
            {
                application.ToolManager.Register(tool);
                application.ActionManager.RegisterMethods(tool);
            }
            application.UI.WindowManager.AddView(new Cyvovo.Beldalio.Core.UI.PropertyEditor.PropertyEditorView());
            // The active model's tasks and features to choose from, at the left of the main window.
            var explorer = new Cyvovo.Beldalio.Core.UI.ModelExplorer.ModelExplorerView();
            application.UI.WindowManager.AddView(explorer);
            (application.MainForm as MainWindow)?.ShowPanel(explorer);
            var afpAction = new ToolAction(afpTool, "AFP");
            application.ActionManager.Register(new ToolAction(System.Linq.Enumerable.First(afpTool.SubTools, t => t.ToolID == "InputData"), typeof(Cyvovo.Beldalio.Core.AFP.Tools.AFPTool).FullName + ":InputData", "InputData"));
            application.UI.RibbonToolManager.RegisterRibbonToolOptionsControl(new Cyvovo.Beldalio.Core.AFP.Tools.AFPRuleSetRibbonChunk(), afpAction);
            application.UI.RibbonToolManager.RegisterRibbonToolOptionsControl(new Cyvovo.Beldalio.Core.AFP.Tools.AFPSelectDataRibbonChunk(), afpAction);
            application.UI.RibbonToolManager.RegisterRibbonToolOptionsControl(new Cyvovo.Beldalio.Core.AFP.Tools.AFPRunAutoCheckChunk(), afpAction);
            application.UI.RibbonToolManager.RegisterRibbonToolOptionsControl(new Cyvovo.Beldalio.Core.AFP.Tools.AFPEditRulesRibbonChunk(), afpAction);
            application.UI.RibbonToolManager.RegisterRibbonToolOptionsControl(new Cyvovo.Beldalio.Core.AFP.Tools.AFPRuleSetToolRibbon(), new ToolAction(afpRuleSetTool, "AFP rule set"));
            ImportManager.Instance.Register(new Cyvovo.Beldalio.ImportExport.LaserData.Adapter(), () => new Cyvovo.Beldalio.ImportExport.LaserData.Reader());
            ConversionCommand.Register(application);
            ServerModelManager.Instance.LoadServerEntities();

            // 004: the presentation windows, tools (each registers its opener with the task-performer
            // registry), their sub-tools, ribbon controls and the save actions
            Cyvovo.Beldalio.Core.BeldalioCreator.RegisterWindowDefinitions(application.UI.WindowManager);
            // Ribbon controls joined to the tool (or sub-tool) whose options they set, by its action.
            var controls = new[] {
                Tuple.Create(typeof(Cyvovo.Beldalio.Core.PresentationTools.SubTools.MaxZoomLevelTool), (RibbonToolOptionsControl)new Cyvovo.Beldalio.Core.PresentationTools.MaxZoomLevelControl()),
                Tuple.Create(typeof(Cyvovo.Beldalio.Core.PresentationTools.VRPresentationTool), (RibbonToolOptionsControl)new Cyvovo.Beldalio.Core.PresentationTools.ShaderOpacityRibbonControl()),
                Tuple.Create(typeof(Cyvovo.Beldalio.Core.PresentationTools.BreakdownTaskSelectionTool), (RibbonToolOptionsControl)new Cyvovo.Beldalio.Core.PresentationTools.BreakdownTaskControl()) };
            foreach (Cyvovo.Core.Tools.ComprehensiveTool tool in new Cyvovo.Core.Tools.ComprehensiveTool[] {
                new Cyvovo.Beldalio.Core.PresentationTools.PlanPresentationTool(), new Cyvovo.Beldalio.Core.PresentationTools.VRPresentationTool(),
                new Cyvovo.Beldalio.Core.PresentationTools.HeatMapPresentationTool(), new Cyvovo.Beldalio.Core.PresentationTools.CrossSectionPresentationTool(),
                new Cyvovo.Beldalio.Core.PresentationTools.LongSectionPresentationTool(), new Cyvovo.Beldalio.Core.PresentationTools.ViewpointPresentationTool(),
                new Cyvovo.Beldalio.Core.PresentationTools.BreakdownStructureTool() })
            {
                application.ToolManager.Register(tool);
                var action = new ToolAction(tool, tool.GetType().Name);
                application.ActionManager.Register(action);
                foreach (var control in controls.Where(c => c.Item1 == tool.GetType()))
                    application.UI.RibbonToolManager.RegisterRibbonToolOptionsControl(control.Item2, action);
                foreach (Cyvovo.Core.Tools.ToolBase subTool in tool.SubTools)
                {
                    application.ToolManager.Register(subTool);
                    // the sub-tools' [ActionMethod]s (drawing a line or polyline baseline, a dimension) in the tool's tab
                    application.ActionManager.RegisterMethods(subTool, tool);
                    foreach (var control in controls.Where(c => c.Item1 == subTool.GetType()))
                        application.UI.RibbonToolManager.RegisterRibbonToolOptionsControl(control.Item2, new ToolAction(subTool, tool.GetType().FullName + ":" + subTool.ToolID, subTool.ToolID));
                }
            }
            foreach (RibbonToolOptionsControl control in new RibbonToolOptionsControl[] {
                new Cyvovo.Beldalio.Core.PresentationTools.WebImageResolutionControl(), new Cyvovo.Beldalio.Core.PresentationTools.BaselineControl(),
                new Cyvovo.Beldalio.Core.PresentationTools.SectionIntervalControl(), new Cyvovo.Beldalio.Core.PresentationTools.SectionWidthControl(),
                new Cyvovo.Beldalio.Core.PresentationTools.CrossSectionDepthControl(), new Cyvovo.Beldalio.Core.PresentationTools.LongSectionDepthControl() })
                application.ToolManager.Register(control);
            application.ActionManager.Register(typeof(Cyvovo.Beldalio.Core.PresentationTools.SavePresentation));
            application.ActionManager.Register(typeof(Cyvovo.Beldalio.Core.PresentationTools.SavePresentation).Assembly.GetType("Cyvovo.Beldalio.Core.PresentationTools.SaveWindow"));
            // The ribbon controls of the presentation tools' feature-query and drawing-rule sub-tools.
            application.ToolManager.Register(new Cyvovo.Beldalio.Core.Tools.FeatureQueryRibbonToolOptionsControl());
            application.ToolManager.Register(new Cyvovo.Beldalio.Core.Tools.DrawingRuleRibbonToolOptionsControl());
        }

        /// <summary>
        /// Opens the model file through the model engine; without a file name the model is empty.
        /// </summary>
        public static QuadriModel OpenModel(string fileName)
        {
            return fileName == null ? new QuadriModel("Untitled") : QuadriModel.Open(fileName);
        }
    
        /// <summary>
        /// Logs on to the server the server entity names, once per model on it, and lists each
        /// model with the projects the user may enter ("Model: Project").
        /// </summary>
        public static System.Collections.Generic.List<string> ListServer(string serverFile, string userName, string password)
        {
            var lines = new System.Collections.Generic.List<string>();
            ServerProperties properties = QuadriBIMClientAPI.Utils.Utilities.ReadServerPropertiesFromFile(serverFile);
            ServerManager manager = ServerManagerFactory.Instance();
            string operation = new Operation("LogOnToServer").ToString();
            if (properties == null || !manager.connect(userName, password, properties, operation))
            {
                lines.Add("Log on failed: " + serverFile);
                return lines;
            }

            foreach (var schema in manager.getModelSchemaInfos(operation))
            {
                ServerProperties modelProperties = properties.Copy();
                modelProperties.ModelSchemaName = schema.Key;
                manager.connect(userName, password, modelProperties, operation);
                lines.Add(schema.Value.ModelName);
                foreach (TaskTypeTree project in manager.taskTypeGetTree(false, true, operation).ChildTrees)
                {
                    if (manager.loggedInUserAllowedInProject((ServerProject)project.ThisTaskType))
                        lines.Add(schema.Value.ModelName + ": " + project.ThisTaskType.Name);
                }
            }

            return lines;
        }
    }
}
