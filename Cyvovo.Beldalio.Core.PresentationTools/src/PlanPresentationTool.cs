using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyvovo.Core;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Application;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Tools;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.Localization;
using Cyvovo.Beldalio.Core.PresentationTools.SubTools;
using Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers;
using Cyvovo.Beldalio.Core.Tools;
using Cyvovo.Beldalio.Core.UI.OSG;
using log4net;

using Cyvovo.Core.UI;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Core.Configuration;
using Cyvovo.Core.Tools.Utilities;
using Cyvovo.Beldalio.Core.Tools.Utilities;
using Cyvovo.Beldalio;
using Cyvovo.Beldalio.Core.Configuration;
namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class PlanPresentationTool : PresentationToolBase
    {
        private MaxZoomLevelTool m_MaxZoomLevel;

        /// <summary>
        /// Default construction is required by testing.
        /// </summary>
        public PlanPresentationTool()
            : base(new PlanPresentationOpener(), null, Cyvovo.Core.Application.ApplicationBase.Instance.Environment.FeatureToggles.EnableDrawinglessTools)
        {
        }
        protected override void InitializeOptions(TaskSerializerBase taskSerializer)
        {
            base.InitializeOptions(taskSerializer);

            PlanPresentationTaskSerializer serializer = (PlanPresentationTaskSerializer)taskSerializer;
            MaxZoomLevelToolOptions options = m_MaxZoomLevel.Options;
            options.BeginUpdate();
            options.MaxZoom = serializer.MaxZoomInDistance;
            options.EndUpdate();
        }

        protected override void SetupSubTools(IList<ToolBase> subTools)
        {
            base.SetupSubTools(subTools);

            m_MaxZoomLevel = new MaxZoomLevelTool();
            subTools.Add(m_MaxZoomLevel);
        }

        public override DrawingRuleType DrawingRuleType
        {
            get
            {
                return DrawingRuleType.Plan;
            }
        }

        #region Debugging DrawingRules
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [ActionMethod(" Debug: Build Drawing Test", AllowedToRunMethodName = "CanRunDebugBuildDrawingTest")]
        public void DebugBuildDrawingTest(object target)
        {
            RuleTree rt = new RuleTree();
            IQuery query;

            TimeSpan rtLoadTime;
            string rtName;

            Stopwatch global = Stopwatch.StartNew();

            Stopwatch sw = new Stopwatch();
            QuadriModel model;

            QuadriTaskDefinition qtd = target as QuadriTaskDefinition;
            if (qtd != null)
            {
                string tag = qtd.TaskTypeTag;
                PresentationTaskSerializerBase presentationTaskSerializer = null;
                DrawingRuleType drt;
                if (string.CompareOrdinal(tag, "PLAN_PRESENTATION") == 0)
                {
                    presentationTaskSerializer = new PlanPresentationTaskSerializer();
                    drt = DrawingRuleType.Plan;
                }
                else if (string.CompareOrdinal(tag, "3D_PRESENTATION") == 0)
                {
                    presentationTaskSerializer = new VRPresentationTaskSerializer();
                    drt = DrawingRuleType.PipeStressModel;
                }
                else
                    return;

                presentationTaskSerializer.InitializeNormal(qtd);
                query = presentationTaskSerializer.SourceSelection;
                model = qtd.Model;

                sw.Restart();
                if (presentationTaskSerializer.SaveWholeDrawingRule)
                {
                    rt.ReadFromXMLString(presentationTaskSerializer.DrawingRule, null);
                    rtName = "Embedded in " + qtd.Name;
                }
                else
                {
                    DrawingRuleItem drawingRuleItem = BeldalioConfiguration.FindDrawingRule(drt, presentationTaskSerializer.DrawingRuleRelativeName, ProjectRuleTaskHelper.GetProjectRuleFolders(model));
                    if (drawingRuleItem == null)
                    {
                        MessageBox.Show(ApplicationBase.Instance.MainForm, String.Format("Can not find drawing rule '{0}'", presentationTaskSerializer.DrawingRule), "DEBUG Build Drawing Test", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    rtName = drawingRuleItem.DisplayName;
                    rt.ReadFromXML(drawingRuleItem.FileName.FullName);
                }
                rtLoadTime = sw.Elapsed;
            }
            else
            {
                model = target as QuadriModel;
                if (model == null)
                {
                    MessageBox.Show(ApplicationBase.Instance.MainForm, "Unknown target", "DEBUG Build Drawing Test", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                query = new QuadriFeatureQuery(model.ModelId) { SelectAll = true };
                DrawingRuleItem drawingRuleItem = BeldalioConfiguration.FindOrFirstDrawingRule(DrawingRuleType.Plan, OSGPlanWindowSettings.Default.DefaultDrawingRule);
                if (drawingRuleItem == null)
                {
                    MessageBox.Show(ApplicationBase.Instance.MainForm, String.Format("Can not find drawing rule '{0}'", OSGPlanWindowSettings.Default.DefaultDrawingRule), "DEBUG Build Drawing Test", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                sw.Restart();
                rt.ReadFromXML(drawingRuleItem.FileName.FullName);
                rtLoadTime = sw.Elapsed;

                rtName = drawingRuleItem.DisplayName;
            }


            // Execute the query

            sw.Restart();
            IObjectSet os = model.RunQuery(query, true);
            TimeSpan queryTime = sw.Elapsed;

            sw.Restart();
            IObjectBase[] objs = new IObjectBase[os.Count];
            for (int i = 0; i < os.Count; i++)
            {
                objs[i] = os.GetItem(i);
            }
            long loopTime = sw.ElapsedMilliseconds;

            // Evaulate DrawingRules on end results, Sequential First
            ConcurrentBag<Tuple<IObjectBase, List<IRuleNode>>> resultBag = new ConcurrentBag<Tuple<IObjectBase, List<IRuleNode>>>();
            sw.Restart();
            foreach (IObjectBase obj in objs)
            {
                List<IRuleNode> res = new List<IRuleNode>();
                rt.Evaluate(obj, res);
                resultBag.Add(Tuple.Create(obj, res));
            }
            sw.Stop();
            TimeSpan timeSequential = sw.Elapsed;


            // Now Parallel
            resultBag = new ConcurrentBag<Tuple<IObjectBase, List<IRuleNode>>>();
            sw.Restart();
            Parallel.ForEach(objs, obj =>
            {
                List<IRuleNode> res = new List<IRuleNode>();
                rt.Evaluate(obj, res);
                resultBag.Add(Tuple.Create(obj, res));
            });
            sw.Stop();
            global.Stop();
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(String.Format("Run {0:N0} objects through drawing rules '{1}'", objs.Length, rtName));
            sb.AppendLine(String.Format("Drawing Rules loaded in {0:N3} s", rtLoadTime.TotalSeconds));
            sb.AppendLine(String.Format("Query spent {0:N3} s", queryTime.TotalSeconds));
            sb.AppendLine(String.Format("Feature set iterated in {0:N3} s. ({1:N0} features)", loopTime / 1000.0, objs.Length));
            sb.AppendLine(String.Format("Objects processed through drawing rules sequential spent {0:N3} s", timeSequential.TotalSeconds));
            sb.AppendLine(String.Format("Objects processed through drawing rules in parallel spent {0:N3} s", sw.Elapsed.TotalSeconds));
            sb.AppendFormat("  Total time: {0}", global.Elapsed);
            m_Log.Info(sb);
            MessageBox.Show(ApplicationBase.Instance.MainForm, sb.ToString(),
                "DEBUG Build Drawing Test");
        }

        public bool CanRunDebugBuildDrawingTest(object target)
        {
            if (target == null)
                return false;

            if (target is QuadriModel)
                return true;

            QuadriTaskDefinition qtd = target as QuadriTaskDefinition;
            if (qtd == null)
                return false;

            string tag = qtd.TaskTypeTag;
            return
                string.CompareOrdinal(tag, "PLAN_PRESENTATION") == 0
                || string.CompareOrdinal(tag, "3D_PRESENTATION") == 0;
        }
        #endregion

        protected override TaskSerializerBase CreateTaskSerializer()
        {
            return new PlanPresentationTaskSerializer();
        }

        protected override void SaveAdditionalSettings(PresentationTaskSerializerBase serializer, QuadriTaskExecution task)
        {
            base.SaveAdditionalSettings(serializer, task);

            PlanPresentationTaskSerializer serializer2 = (PlanPresentationTaskSerializer)serializer;
            MaxZoomLevelToolOptions options = m_MaxZoomLevel.Options;
            serializer2.MaxZoomInDistance = options.MaxZoom;
        }
    }
}
