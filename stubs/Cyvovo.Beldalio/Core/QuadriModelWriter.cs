// Stand-in for the model engine's storage (Cyvovo.Beldalio.Core): writes a model in the XML model
// file format that QuadriModelReader reads. A feature or net element that did not change since it
// was read is written back exactly as it was read, so that comparing files shows real changes only.
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core
{
    internal static class QuadriModelWriter
    {
        internal static XDocument ToXml(QuadriModel model)
        {
            var root = new XElement("Model", new XAttribute("name", model.Name ?? ""), new XAttribute("typeRegistry", model.TypeRegistryId));
            if (model.StreamVersion != null)
                root.Add(new XAttribute("streamVersion", model.StreamVersion));
            if (model.Category != QuadriModelCategory.Local)
                root.Add(new XAttribute("category", model.Category));
            root.Add(new XAttribute("modelVersion", model.ModelVersion));

            if (model.Catalogue != null)
                root.Add(new XElement(model.Catalogue));
            if (model.Crs != null)
                root.Add(new XElement("Crs", new XAttribute("library", model.Crs.Library ?? ""), new XAttribute("projected", model.Crs.ProjectedCrsId),
                    new XAttribute("vertical", model.Crs.VerticalCrsId), new XAttribute("compound", model.Crs.CompoundCrsId)));
            if (model.AreaOfInterest.Count > 0)
                root.Add(new XElement("AreaOfInterest", string.Join(" ", model.AreaOfInterest.Select(p => Number(p.X) + "," + Number(p.Y)))));

            foreach (QuadriFeatureTypeItem featureType in model.FeatureTypeList)
                root.Add(FeatureTypeElement(featureType));
            foreach (QuadriAttributeTypeGroup group in model.AttributeTypeGroupList)
                root.Add(new XElement("AttributeTypeGroup", new XAttribute("id", group.Id), new XAttribute("name", group.Name ?? ""),
                    new XAttribute("attributes", string.Join(" ", group.AttributeTypes.Select(a => a.Id)))));
            foreach (QuadriNetElementItem netElement in model.NetElementList)
                root.Add(Written(NetElementElement(netElement), netElement.Source, netElement.SourceCanonical));
            root.Add(QuadriNetworkFile.PortElements(model));
            root.Add(QuadriNetworkFile.LinearReferenceElements(model));
            foreach (QuadriFeatureItem feature in model.FeatureList)
                root.Add(Written(FeatureElement(feature), feature.Source, feature.SourceCanonical));
            foreach (QuadriFeatureItem feature in model.DeletedFeatureList)
                root.Add(new XElement("DeletedFeature", new XAttribute("id", feature.FeatureId), new XAttribute("type", feature.FeatureTypeId)));

            foreach (QuadriFeatureItem feature in model.FeatureList.Where(f => f.FeatureState != QuadriItemServerState.Unchanged))
                root.Add(new XElement("State", new XAttribute("feature", feature.FeatureId), new XAttribute("value", feature.FeatureState)));
            foreach (QuadriNetElementItem netElement in model.NetElementList.Where(n => n.NetElementState != QuadriItemServerState.Unchanged))
                root.Add(new XElement("State", new XAttribute("netElement", netElement.NetElementId), new XAttribute("value", netElement.NetElementState)));
            foreach (QuadriFeatureItem feature in model.FeatureList.Where(f => f.Flags != null && f.Flags.Count > 0))
                root.Add(new XElement("Flags", new XAttribute("feature", feature.FeatureId), feature.Flags.Select(f => new XAttribute(f.Key, f.Value))));
            foreach (QuadriNetElementItem netElement in model.NetElementList.Where(n => n.Flags != null && n.Flags.Count > 0))
                root.Add(new XElement("Flags", new XAttribute("netElement", netElement.NetElementId), netElement.Flags.Select(f => new XAttribute(f.Key, f.Value))));

            var taskRoot = new XElement("TaskRoot");
            WriteTaskTypeAttributes(taskRoot, model.TaskRoot);
            if (taskRoot.HasAttributes)
                root.Add(taskRoot);
            WriteChildren(root, model.TaskRoot.Children);
            return new XDocument(root);
        }

        internal static XElement FeatureElement(QuadriFeatureItem feature)
        {
            var e = new XElement("Feature", new XAttribute("id", feature.FeatureId), new XAttribute("type", feature.FeatureTypeId));
            foreach (QuadriBaseAttribute attribute in feature.Attributes.All)
                e.Add(new XElement("Value", new XAttribute("attribute", attribute.AttributeTypeId), attribute.Text ?? ""));
            foreach (Point3D point in feature.Points)
            {
                var p = new XElement("Point", new XAttribute("x", Number(point.X)), new XAttribute("y", Number(point.Y)));
                if (point.Z != 0)
                    p.Add(new XAttribute("z", Number(point.Z)));
                e.Add(p);
            }
            foreach (int netElementId in feature.NetElementIds)
                e.Add(new XElement("On", new XAttribute("netElement", netElementId)));
            QuadriSurfaces.Write(feature, e);
            QuadriNetworkFile.WriteFeature(feature, e);
            return e;
        }

        internal static XElement NetElementElement(QuadriNetElementItem netElement)
        {
            return QuadriNetworkFile.NetElementElement(netElement);
        }

        private static XElement Written(XElement now, XElement source, XElement sourceCanonical)
        {
            return source != null && XNode.DeepEquals(now, sourceCanonical) ? new XElement(source) : now;
        }

        private static XElement FeatureTypeElement(QuadriFeatureTypeItem featureType)
        {
            return new XElement("FeatureType", new XAttribute("id", featureType.FeatureTypeId), new XAttribute("name", featureType.Name ?? ""),
                featureType.AttributeTypes.Select(a => new XElement("AttributeType", new XAttribute("id", a.Id), new XAttribute("name", a.Name ?? ""), new XAttribute("valueType", QuadriAttributeValueTypeNames.ToFileName(a.ValueType)), QuadriConversionTypesReader.WriteExtras(a))),
                featureType.SpatialAttributeTypes.Select(s => new XElement("SpatialAttributeType", new XAttribute("id", s.Id), new XAttribute("name", s.Name ?? ""))),
                QuadriNetworkFile.LocationalAttributeTypeElements(featureType));
        }

        private static void WriteChildren(XElement parent, QuadriTaskChildren children)
        {
            foreach (QuadriTaskType taskType in children.Live.Concat(children.Deleted))
            {
                XElement e;
                if (taskType is QuadriCompositeTaskDefinition composite)
                {
                    e = DefinitionElement("CompositeTask", composite);
                    WriteDenied(e, composite.Children);
                    WriteChildren(e, composite.Children);
                }
                else if (taskType is QuadriTaskDefinition definition)
                {
                    e = DefinitionElement("Task", definition);
                }
                else
                {
                    var folder = (QuadriTaskFolder)taskType;
                    e = new XElement("TaskFolder", new XAttribute("name", folder.Name ?? ""));
                    WriteTaskTypeAttributes(e, folder);
                    WriteDenied(e, folder.Children);
                    WriteChildren(e, folder.Children);
                }
                parent.Add(e);
            }
        }

        private static void WriteTaskTypeAttributes(XElement e, QuadriTaskType taskType)
        {
            if (taskType.TaskTypeID != 0)
                e.Add(new XAttribute("taskType", taskType.TaskTypeID));
            if (!(taskType is QuadriTaskRoot))
                e.Add(new XAttribute("guid", taskType.Guid));
            if (taskType.ReadOnly)
                e.Add(new XAttribute("readOnly", "true"));
            if (!string.IsNullOrEmpty(taskType.LockedByUser))
                e.Add(new XAttribute("lockedBy", taskType.LockedByUser));
            if (taskType.IsNew)
                e.Add(new XAttribute("new", "true"));
            if (taskType.IsUpdated)
                e.Add(new XAttribute("updated", "true"));
            if (taskType.IsDeleted)
                e.Add(new XAttribute("deleted", "true"));
        }

        private static void WriteDenied(XElement e, QuadriTaskChildren children)
        {
            if (children.DeniedPermissions.Count > 0)
                e.Add(new XAttribute("deny", string.Join(" ", children.DeniedPermissions)));
        }

        private static XElement DefinitionElement(string name, QuadriTaskDefinition definition)
        {
            var e = new XElement(name, new XAttribute("name", definition.Name ?? ""));
            WriteTaskTypeAttributes(e, definition);
            if (definition.TaskTypeTag != null)
                e.Add(new XAttribute("tag", definition.TaskTypeTag));
            foreach (string attachment in definition.Attachments)
                e.Add(new XElement("Attachment", new XAttribute("file", attachment)));
            foreach (var property in TaskPropertyStore.For(definition))
                e.Add(PropertyElement(property.Key, property.Value));
            foreach (QuadriTaskExecution execution in definition.Executions)
            {
                var x = new XElement("Execution", new XAttribute("name", execution.Name ?? ""));
                QuadriFeatureQuery query = execution.ResultQuery;
                if (query != null)
                {
                    var result = new XElement("Result");
                    if (query.SelectedFeatureTypes.Count > 0)
                        result.Add(new XAttribute("types", string.Join(" ", Enumerable.Range(0, query.SelectedFeatureTypes.Count).Select(i => query.SelectedFeatureTypes.GetItem(i).FeatureTypeId))));
                    if (query.GetFeatureInstances() != null)
                        result.Add(new XAttribute("features", string.Join(" ", query.GetFeatureInstances())));
                    x.Add(result);
                }
                if (execution.NetElementResultQuery != null)
                    x.Add(new XElement("NetResult", new XAttribute("netElements", string.Join(" ", execution.NetElementResultQuery.NetElementIds))));
                e.Add(x);
            }
            return e;
        }

        /// <summary>A setting of a task: text as it is, any other value with its kind.</summary>
        private static XElement PropertyElement(string tag, object value)
        {
            var e = new XElement("Property", new XAttribute("tag", tag));
            var list = value as System.Collections.Generic.List<string>;
            var selection = value as QuadriSelection;
            if (list != null)
                e.Add(new XAttribute("type", "List"), list.Select(item => new XElement("Item", item)));
            else if (selection != null)
                e.Add(new XAttribute("type", "Selection"), selection.SerializeToXml());
            else
                e.Add(value is string ? null : new XAttribute("type", value.GetType().Name), System.Convert.ToString(value, CultureInfo.InvariantCulture));
            return e;
        }

        private static string Number(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
