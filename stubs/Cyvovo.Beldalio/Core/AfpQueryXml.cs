// Stand-in for the model engine (Cyvovo.Beldalio.Core): feature queries, net element queries and
// selections written to and read back from XML text, as the AFP rules (001) keep them in their
// rule files; a selection of a model holds a feature query, and a model runs it over its features.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Cyvovo.Beldalio.Core
{
    public partial class QuadriFeatureQuery
    {
        /// <summary>A query of the features of these types only.</summary>
        public QuadriFeatureQuery(int modelId, IEnumerable<int> featureTypeIds)
            : this(modelId)
        {
            SelectAll = false;
            foreach (int id in featureTypeIds ?? Enumerable.Empty<int>())
                SelectedFeatureTypes.Add(id).SelectionMode = FeatureTypeSelectionMode.Include;
        }

        public string SaveAsXml()
        {
            return ToXml().ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The query the text holds; null for empty text.</summary>
        public static QuadriFeatureQuery CreateFromXml(string xml)
        {
            return string.IsNullOrWhiteSpace(xml) ? null : FromXml(XElement.Parse(xml));
        }

        internal XElement ToXml()
        {
            var element = new XElement("FeatureQuery",
                new XAttribute("modelId", ModelId),
                new XAttribute("selectAll", SelectAll),
                new XAttribute("selectAllLocations", SelectAllLocations));
            for (int i = 0; i < SelectedFeatureTypes.Count; i++)
            {
                var type = SelectedFeatureTypes.GetItem(i);
                element.Add(new XElement("FeatureType", new XAttribute("id", type.FeatureTypeId), new XAttribute("mode", type.SelectionMode)));
            }
            if (m_FeatureInstances != null)
                element.Add(new XElement("Instances", string.Join(" ", m_FeatureInstances.Select(id => id.ToString(CultureInfo.InvariantCulture)))));
            return element;
        }

        internal static QuadriFeatureQuery FromXml(XElement element)
        {
            var query = new QuadriFeatureQuery((int?)element.Attribute("modelId") ?? 0)
            {
                SelectAll = (bool?)element.Attribute("selectAll") ?? true,
                SelectAllLocations = (bool?)element.Attribute("selectAllLocations") ?? true
            };
            foreach (var type in element.Elements("FeatureType"))
            {
                FeatureTypeSelectionMode mode;
                Enum.TryParse((string)type.Attribute("mode"), out mode);
                query.SelectedFeatureTypes.Add((int)type.Attribute("id")).SelectionMode = mode;
            }
            var instances = element.Element("Instances");
            if (instances != null)
                query.SetFeatureInstances(ParseIds(instances.Value));
            return query;
        }

        internal static IEnumerable<int> ParseIds(string text)
        {
            return text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(t => int.Parse(t, CultureInfo.InvariantCulture));
        }
    }

    public partial class QuadriNetElementQuery
    {
        public string SaveAsXml()
        {
            var element = new XElement("NetElementQuery", new XAttribute("modelId", ModelId),
                new XElement("Instances", string.Join(" ", NetElementIds.Select(id => id.ToString(CultureInfo.InvariantCulture)))));
            foreach (var section in LocationShapes.OfType<QuadriLocationRefLinkSection>())
            {
                element.Add(new XElement("RefLinkSection",
                    new XAttribute("netElementId", section.NetElementId),
                    new XAttribute("start", section.StartPosition),
                    new XAttribute("end", section.EndPosition)));
            }
            return element.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The query the text holds; null for empty text.</summary>
        public static QuadriNetElementQuery CreateFromXml(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                return null;
            var element = XElement.Parse(xml);
            var instances = element.Element("Instances");
            var query = CreateInstanceQuery((int?)element.Attribute("modelId") ?? 0,
                instances == null ? Enumerable.Empty<int>() : QuadriFeatureQuery.ParseIds(instances.Value));
            foreach (var section in element.Elements("RefLinkSection"))
            {
                query.LocationShapes.Add(new QuadriLocationRefLinkSection((int)section.Attribute("netElementId"),
                    (double)section.Attribute("start"), (double)section.Attribute("end")));
            }
            return query;
        }
    }

    public partial class QuadriSelection
    {
        private QuadriFeatureQuery m_FeatureQuery;

        public QuadriSelection()
        {
        }

        public QuadriSelection(int modelId)
        {
            ModelId = modelId;
        }

        public int ModelId { get; private set; }

        /// <summary>The features the selection takes by query (made on first use).</summary>
        public QuadriFeatureQuery FeatureQuery
        {
            get { return m_FeatureQuery ?? (m_FeatureQuery = new QuadriFeatureQuery(ModelId)); }
            set { m_FeatureQuery = value; }
        }

        internal bool HasFeatureQuery
        {
            get { return m_FeatureQuery != null; }
        }

        /// <summary>No objects and no feature query that selects anything.</summary>
        public bool IsEmpty()
        {
            if (Items.Count > 0)
                return false;
            if (m_FeatureQuery == null)
                return true;
            return !m_FeatureQuery.SelectAll && m_FeatureQuery.SelectedFeatureTypes.Count == 0
                && (m_FeatureQuery.GetFeatureInstances() == null || m_FeatureQuery.GetFeatureInstances().Count == 0);
        }

        public QuadriSelection Clone()
        {
            var copy = new QuadriSelection(ModelId);
            copy.Items.AddRange(Items);
            if (m_FeatureQuery != null)
                copy.m_FeatureQuery = QuadriFeatureQuery.FromXml(m_FeatureQuery.ToXml());
            return copy;
        }

        /// <summary>The selection's model and feature query as XML text (its objects are not kept).</summary>
        public string SerializeToXml()
        {
            var element = new XElement("Selection", new XAttribute("modelId", ModelId));
            if (ChoosenTaskDefinitionIds.Count > 0)
                element.Add(new XAttribute("tasks", string.Join(" ", ChoosenTaskDefinitionIds)));
            if (m_FeatureQuery != null)
                element.Add(m_FeatureQuery.ToXml());
            return element.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The selection the text holds; null for empty text.</summary>
        public static QuadriSelection CreateFromXml(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                return null;
            var element = XElement.Parse(xml);
            var selection = new QuadriSelection((int?)element.Attribute("modelId") ?? 0);
            selection.ChoosenTaskDefinitionIds.AddRange(QuadriFeatureQuery.ParseIds((string)element.Attribute("tasks") ?? ""));
            var query = element.Element("FeatureQuery");
            if (query != null)
                selection.m_FeatureQuery = QuadriFeatureQuery.FromXml(query);
            return selection;
        }
    }

    public partial class QuadriModel
    {
        /// <summary>
        /// The model's features the selection takes: those its feature query (if it has one)
        /// matches and the features among its objects, each once, in model order.
        /// </summary>
        public Cyvovo.Core.Model.IObjectSet RunQueryInMemory(QuadriSelection selection)
        {
            QuadriFeatureSet result = Project.GetEmptyFeatureSet();
            if (selection == null)
                return result;
            var picked = new HashSet<int>(selection.Items.OfType<QuadriFeatureItem>().Select(f => f.FeatureId));
            QuadriFeatureQuery query = selection.HasFeatureQuery ? selection.FeatureQuery : null;
            foreach (QuadriFeatureItem feature in FeatureList)
            {
                if ((picked.Contains(feature.FeatureId) || (query != null && query.Matches(feature))) && selection.InChosenTasks(this, feature))
                    result.AddItem(feature);
            }
            return result;
        }
    }
}
