// Stand-in for the model engine's graphical query (Cyvovo.Beldalio.Core.UI.SystemEditor.
// GraphicalQuery): the action diagram (filters, each followed by the external actions that run on
// its result) kept as XML text, the form that edits a diagram or a query, and the runner that runs
// a diagram's actions in order on the model.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml.Linq;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes;
using Cyvovo.Core.UI.Progress;

namespace Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery
{
    /// <summary>
    /// The query of a filter: a "what" filter holds a feature query, a "where" filter a net
    /// element query. RunQuery gives the matching features (of the objects of interest, if any);
    /// MergeQuery gives the query itself.
    /// </summary>
    internal class DiagramQuery : Query
    {
        public QuadriFeatureQuery FeatureQuery;
        public QuadriNetElementQuery NetElementQuery;
        public ActionDiagramRunner Runner;

        public override object RunQuery(QuadriModel model)
        {
            if (FeatureQuery == null)
                return NetElementQuery;
            QuadriFeatureSet result = model.Project.GetEmptyFeatureSet();
            foreach (QuadriFeatureItem feature in model.FeatureList)
            {
                if (FeatureQuery.Matches(feature) && (Runner == null || Runner.IsOfInterest(feature)))
                    result.AddItem(feature);
            }
            return result;
        }

        public override object MergeQuery(QuadriModel model)
        {
            return (object)FeatureQuery ?? NetElementQuery;
        }
    }

    /// <summary>
    /// A diagram: registered external actions by id, and the filters with their actions, read from
    /// and written to XML text (actions as binary-serialized base64, read with the registered
    /// binder).
    /// </summary>
    public class ActionDiagram
    {
        private readonly Dictionary<string, Tuple<string, ExternalActionShape.Action>> m_Registered =
            new Dictionary<string, Tuple<string, ExternalActionShape.Action>>();

        internal readonly List<Tuple<FilterTypeShape, List<ExternalActionShape>>> Steps =
            new List<Tuple<FilterTypeShape, List<ExternalActionShape>>>();

        public void RegisterExternalAction(string id, string name, ExternalActionShape.Action action)
        {
            m_Registered[id] = Tuple.Create(name, action);
        }

        /// <summary>A new shape with a copy of the action registered under the id; null when none is.</summary>
        public ExternalActionShape CreateExternalAction(string id)
        {
            Tuple<string, ExternalActionShape.Action> registered;
            if (!m_Registered.TryGetValue(id, out registered))
                return null;
            var action = registered.Item2.Clone();
            action.Name = registered.Item1;
            return new ExternalActionShape(id, action);
        }

        internal IEnumerable<string> RegisteredIds
        {
            get { return m_Registered.Keys; }
        }

        /// <summary>Adds a filter of the query (a feature query makes a "what", else a "where" filter).</summary>
        public FilterTypeShape AddFilter(object query)
        {
            FilterTypeShape filter = query is QuadriFeatureQuery ? (FilterTypeShape)new WhatShape() : new WhereShape();
            filter.Query = new DiagramQuery { FeatureQuery = query as QuadriFeatureQuery, NetElementQuery = query as QuadriNetElementQuery };
            filter.Name = filter is WhatShape ? "What" : "Where";
            Steps.Add(Tuple.Create(filter, new List<ExternalActionShape>()));
            return filter;
        }

        public void LoadFromXml(string xml)
        {
            Steps.Clear();
            if (string.IsNullOrWhiteSpace(xml))
                return;
            foreach (var step in XElement.Parse(xml).Elements("Filter"))
            {
                var queryXml = step.Elements().FirstOrDefault(e => e.Name != "Action");
                object query = queryXml == null ? null
                    : queryXml.Name == "FeatureQuery" ? (object)QuadriFeatureQuery.CreateFromXml(queryXml.ToString())
                    : QuadriNetElementQuery.CreateFromXml(queryXml.ToString());
                var actions = AddFilterStep(query);
                foreach (var act in step.Elements("Action"))
                {
                    var formatter = new BinaryFormatter { Binder = SerializationSettings.Instance.Binder };
                    using (var stream = new MemoryStream(Convert.FromBase64String(act.Value)))
                        actions.Add(new ExternalActionShape((string)act.Attribute("id"), (ExternalActionShape.Action)formatter.Deserialize(stream)));
                }
            }
        }

        private List<ExternalActionShape> AddFilterStep(object query)
        {
            AddFilter(query);
            return Steps[Steps.Count - 1].Item2;
        }

        public string SaveAsXml()
        {
            var root = new XElement("ActionDiagram");
            foreach (var step in Steps)
            {
                var query = (DiagramQuery)step.Item1.Query;
                var element = new XElement("Filter");
                string queryXml = query.FeatureQuery != null ? query.FeatureQuery.SaveAsXml() : query.NetElementQuery?.SaveAsXml();
                if (queryXml != null)
                    element.Add(XElement.Parse(queryXml));
                foreach (var shape in step.Item2)
                {
                    using (var stream = new MemoryStream())
                    {
                        new BinaryFormatter().Serialize(stream, shape.ExternalActionObj);
                        element.Add(new XElement("Action", new XAttribute("id", shape.ActionId), Convert.ToBase64String(stream.ToArray())));
                    }
                }
                root.Add(element);
            }
            return root.ToString(SaveOptions.DisableFormatting);
        }
    }

    /// <summary>
    /// Runs a diagram's actions in order on the model: each action on the query of its filter,
    /// with the start date as the action parameter; "what" filters take only the objects of
    /// interest when they are set.
    /// </summary>
    public class ActionDiagramRunner : ActionDiagram
    {
        private readonly QuadriModel m_Model;
        private readonly DateTime m_StartDate;
        private HashSet<int> m_FeaturesOfInterest;
        private bool m_SkipHistoric;

        public ActionDiagramRunner(QuadriModel model, DateTime startDate)
        {
            m_Model = model;
            m_StartDate = startDate;
        }

        public ActionDiagramRunner(QuadriModel model, QuadriBaseSet objectsOfInterest, DateTime startDate, bool skipHistoric)
            : this(model, startDate)
        {
            m_FeaturesOfInterest = new HashSet<int>();
            for (int i = 0; objectsOfInterest != null && i < objectsOfInterest.Count; i++)
            {
                var feature = objectsOfInterest.GetItem(i) as QuadriFeatureItem;
                if (feature != null)
                    m_FeaturesOfInterest.Add(feature.FeatureId);
            }
            m_SkipHistoric = skipHistoric;
        }

        /// <summary>Takes the features shown in the open segment editor; false when none is open.</summary>
        public bool SetObjectOfInterestFromSE()
        {
            var view = Cyvovo.Core.Application.ApplicationBase.Instance.UI.WindowManager.FindViewByType(typeof(SegmentEditor.SegmentEditorView)) as SegmentEditor.SegmentEditorView;
            if (view == null || view.Features == null)
                return false;
            m_FeaturesOfInterest = new HashSet<int>();
            for (int i = 0; i < view.Features.Count; i++)
            {
                var feature = view.Features.GetItem(i) as QuadriFeatureItem;
                if (feature != null)
                    m_FeaturesOfInterest.Add(feature.FeatureId);
            }
            return true;
        }

        /// <summary>Takes the model's changed (inserted or updated) features.</summary>
        public void SetObjectOfInterestFromChangedObjs(bool skipHistoric)
        {
            m_SkipHistoric = skipHistoric;
            m_FeaturesOfInterest = new HashSet<int>(m_Model.FeatureList
                .Where(f => f.FeatureState != QuadriItemServerState.Unchanged).Select(f => f.FeatureId));
        }

        internal bool IsOfInterest(QuadriFeatureItem feature)
        {
            if (m_SkipHistoric && feature.EndDate.HasValue && feature.EndDate.Value <= m_StartDate)
                return false;
            return m_FeaturesOfInterest == null || m_FeaturesOfInterest.Contains(feature.FeatureId);
        }

        /// <summary>Runs the actions of the diagram the text holds, filter by filter.</summary>
        public void Run(string actionDoc, ProgressItem progress)
        {
            LoadFromXml(actionDoc);
            foreach (var step in Steps)
            {
                ((DiagramQuery)step.Item1.Query).Runner = this;
                foreach (var shape in step.Item2)
                {
                    if (shape.ExternalActionObj != null && shape.ExternalActionObj.IsSupportQuery(step.Item1) && shape.ExternalActionObj.CanRun())
                        shape.ExternalActionObj.Run(step.Item1.Query, m_Model, m_StartDate);
                }
            }
        }
    }
}
