// Stand-in for the model engine's queries that the presentation tools (004) use
// (Cyvovo.Beldalio.Core): the geometric base of feature queries (location shapes), a free line
// shape, the query of a model's temporary objects, running a feature query on a model, and the
// selection members of presentations (chosen task definitions, update brackets, assignment).
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Core.Math;
using Cyvovo.Core.Model;

namespace Cyvovo.Beldalio.Core
{
    /// <summary>A query that may select by location (shapes).</summary>
    public abstract class QuadriGeoBaseQuery : IQuery
    {
        public QuadriLocationShapeCollection LocationShapes { get; } = new QuadriLocationShapeCollection();
    }

    public partial class QuadriFeatureQuery : QuadriGeoBaseQuery, IModelQuery
    {
        /// <summary>A query of these features (the caller sets its model).</summary>
        public static QuadriFeatureQuery CreateInstanceQuery(IEnumerable<QuadriFeatureItem> features)
        {
            var list = features.ToList();
            var query = new QuadriFeatureQuery(0) { SelectAll = false };
            query.SetFeatureInstances(list.Select(f => f.FeatureId));
            return query;
        }
    }

    /// <summary>A free line (or area) in the plane the query selects by.</summary>
    public class QuadriLocationFreeShape : QuadriLocationShapeBase
    {
        public QuadriLocationFreeShape(LineString2D line, object crs)
        {
            Line = line;
            Crs = crs;
        }

        public LineString2D Line { get; private set; }

        public object Crs { get; private set; }

        public bool Exclude { get; set; }
    }

    public partial class QuadriLocationShapeCollection
    {
        public void Clear()
        {
            m_Items.Clear();
        }
    }

    public partial class TemporaryModelQuery : IQuery, IModelQuery
    {
        public TemporaryModelQuery()
        {
        }

        public TemporaryModelQuery(int modelId)
        {
            ModelId = modelId;
        }

        public int ModelId { get; private set; }

        public override string ToString()
        {
            return "Temporary objects";
        }
    }

    public partial class QuadriModel
    {
        /// <summary>The model's features a feature query selects.</summary>
        public IObjectSet RunQuery(QuadriGeoBaseQuery query)
        {
            var selection = new QuadriSelection(ModelId);
            var featureQuery = query as QuadriFeatureQuery;
            if (featureQuery == null)
                return Project.GetEmptyFeatureSet();
            selection.FeatureQuery = featureQuery;
            return RunQueryInMemory(selection);
        }
    }

    public partial class QuadriSelection : IQuery, IModelQuery
    {
        private int m_UpdateCount;

        /// <summary>The task definitions whose results the selection takes.</summary>
        public List<int> ChoosenTaskDefinitionIds { get; } = new List<int>();

        public void BeginUpdate()
        {
            m_UpdateCount++;
        }

        public void EndUpdate()
        {
            if (m_UpdateCount > 0)
                m_UpdateCount--;
        }

        /// <summary>
        /// With chosen task definitions, only the features of their results (the last execution's
        /// result query of each) are taken; without, every feature.
        /// </summary>
        internal bool InChosenTasks(QuadriModel model, QuadriFeatureItem feature)
        {
            if (ChoosenTaskDefinitionIds.Count == 0)
                return true;
            return ChoosenTaskDefinitionIds.Select(id => model.TaskTree.TaskIndex.FindTaskDefinition(id))
                .Any(task => task?.LastExecution?.ResultQuery != null && task.LastExecution.ResultQuery.Matches(feature));
        }

        /// <summary>Takes the model, feature query, objects and tasks of the other selection.</summary>
        public void Assign(QuadriSelection source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            ModelId = source.ModelId;
            Items.Clear();
            Items.AddRange(source.Items);
            ChoosenTaskDefinitionIds.Clear();
            ChoosenTaskDefinitionIds.AddRange(source.ChoosenTaskDefinitionIds);
            FeatureQuery = source.HasFeatureQuery ? QuadriFeatureQuery.FromXml(source.FeatureQuery.ToXml()) : null;
        }

        /// <summary>With the number of features the selection selects in its model (when it is open).</summary>
        public override string ToString()
        {
            var model = Cyvovo.Core.Application.ApplicationBase.DataManager.FindModel(ModelId) as QuadriModel;
            return "Selection of model " + ModelId + (HasFeatureQuery ? (FeatureQuery.SelectAll && ChoosenTaskDefinitionIds.Count == 0 ? ": all features" : model == null ? "" : ": " + model.RunQueryInMemory(this).Count + " features") : "");
        }
    }
}

namespace Cyvovo.Beldalio.Core
{
    public partial class QuadriNetElementQuery : IQuery, IModelQuery
    {
        public QuadriNetElementQuery()
        {
        }

        /// <summary>A query of the model's net elements: all of them until it is limited.</summary>
        public QuadriNetElementQuery(int modelId)
        {
            ModelId = modelId;
            SelectAll = true;
        }

        /// <summary>Selects every net element (no feature query limits it).</summary>
        public bool SelectAll { get; set; }

        /// <summary>Selects the nodes too.</summary>
        public bool SelectNodes { get; set; }

        /// <summary>
        /// Takes the extent of a feature query: all net elements when the query selects all
        /// features everywhere, else only those the query's features are on.
        /// </summary>
        public void Assign(QuadriFeatureQuery query)
        {
            SelectAll = query == null || (query.SelectAll && query.SelectAllLocations && query.GetFeatureInstances() == null);
            NetElementIds.Clear();
            if (SelectAll)
                return;
            var model = Cyvovo.Core.Application.ApplicationBase.DataManager.FindModel(query.ModelId) as QuadriModel;
            if (model == null)
                return;
            foreach (QuadriFeatureItem feature in model.FeatureList.Where(f => query.Matches(f)))
                NetElementIds.AddRange(feature.NetElementIds.Where(id => !NetElementIds.Contains(id)));
        }

        public override string ToString()
        {
            return "Net elements of model " + ModelId + (SelectAll ? ": all" : ": " + NetElementIds.Count) + (SelectNodes ? ", with nodes" : "");
        }
    }

    public partial class QuadriModel
    {
        /// <summary>The objects a query selects (a selection, a feature query).</summary>
        public IObjectSet RunQuery(IQuery query, bool inMemory)
        {
            var selection = query as QuadriSelection;
            if (selection != null)
                return RunQueryInMemory(selection);
            var geoQuery = query as QuadriGeoBaseQuery;
            if (geoQuery != null)
                return RunQuery(geoQuery);
            return Project.GetEmptyFeatureSet();
        }
    }
}

namespace Cyvovo.Beldalio.Core
{
    /// <summary>The ids of the features a query is limited to; as an object set, the features themselves.</summary>
    public class FeatureInstanceList : List<int>, IObjectSet
    {
        private readonly int m_ModelId;

        public FeatureInstanceList(int modelId, IEnumerable<int> featureIds)
            : base(featureIds)
        {
            m_ModelId = modelId;
        }

        public IModel Model
        {
            get { return Cyvovo.Core.Application.ApplicationBase.DataManager?.FindModel(m_ModelId); }
        }

        public IObjectBase GetItem(int index)
        {
            var model = Model as QuadriModel;
            return model?.FeatureList.FirstOrDefault(f => f.FeatureId == this[index]);
        }
    }
}
