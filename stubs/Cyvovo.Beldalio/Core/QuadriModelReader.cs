// Stand-in for the model engine's storage (Cyvovo.Beldalio.Core): reads a plain XML model file.
//
// Format (every element and attribute optional unless said, elements repeatable, ids integers):
//   <Model name="Demo" typeRegistry="7"
//          streamVersion="4.120" category="DownloadedFromServer" modelVersion="1">
//     <FeatureCatalogue name="Roads" standard="NVDB" version="2.1" date="2024-01-31"
//                       owner="..." producer="..."/>     (version defaults to typeRegistry)
//     <Crs library="EPSG" projected="25832" vertical="5941" compound="0"/>
//     <AreaOfInterest>x,y x,y x,y</AreaOfInterest>
//     <FeatureType id="1" name="Road">
//       <AttributeType id="10" name="Width" valueType="Double"/>   (Int, Double, Date, String, Enum)
//       <AttributeType id="12" name="Road" valueType="Int" associated="1"/>  an association: the
//                        value is the id of a feature of type 1 (the feature's parent)
//       enumerated values and spatial attribute types: see QuadriConversionTypes.cs
//     </FeatureType>
//     <AttributeTypeGroup id="5" name="Surface" attributes="10 20"/>  a group of the attribute types
//                        (of any feature type) with those ids
//     <NetElement id="500" deleted="true"/>                        (deleted defaults to false)
//     ref links, nodes, ports, and the extents of features: see QuadriNetworkFile.cs
//     <Feature id="100" type="1" phase="Existing" startDate="2024-01-31" endDate="2030-12-31">
//       <Value attribute="10">5.5</Value>
//       <Point x="10" y="20" z="3"/>                               (z defaults to 0)
//       <On netElement="500"/>
//       a surface, one of (see QuadriSurfaces.cs):
//       <PointCloud>x,y,z x,y,z</PointCloud>
//       <Grid x="10" y="20" cell="2" columns="3" rows="2">z z z z * z</Grid>
//                        heights row by row (rows go north) from the cell centred on x,y; * none
//       <Tin><Vertices>x,y,z x,y,z x,y,z</Vertices><Triangles>0,1,2</Triangles></Tin>
//                        triangles of three vertex indexes (from 0)
//     </Feature>
//   Local (workset) state, kept out of the Feature and NetElement elements that the server
//   compares:
//     <DeletedFeature id="103" type="1"/>          deleted here, the deletion not shared yet
//     <State feature="100" value="Updated"/>       Inserted or Updated; or netElement="500"
//     <Flags feature="100" ReadOnly="True"/>       every other attribute is a flag; or netElement=
//   The task tree (the root's own id in <TaskRoot taskType="1" lockedBy="Anna"/>):
//     <Task name="Survey"/>                        a task definition in the root
//     <Task name="Survey" taskType="12" guid="..." tag="AFP" readOnly="true" lockedBy="Anna"
//           new="true" updated="true" deleted="true">
//       <Attachment file="notes.txt"/>             relative to the model file's folder
//       <Property tag="SourceSelection">...</Property>  a text setting of the task (its serializer's);
//       other settings name their kind: type="Int32", "Int64", "Boolean" (the value as text),
//       "Selection" (the selection's XML as text) or "List" (texts, one <Item> each)
//       <Execution name="Run 1">
//         <Result types="1 2" features="100 101"/> feature types and feature ids it produced
//         <NetResult netElements="500"/>
//       </Execution>
//     </Task>
//     <TaskFolder name="Design" taskType="3" deny="Reserve"> tasks, folders... </TaskFolder>
//     <CompositeTask name="Build" taskType="4" deny="Reserve"> executions, tasks... </CompositeTask>
//   taskType is the server's task type id: 0 (the default) or less for a task not on the server.
//   Folders and composite tasks take the task attributes too; deny lists the permissions
//   (Reserve) they deny their children.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Cyvovo.Core.CoordinateOperations;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core
{
    public static class QuadriModelReader
    {
        public static QuadriModel Read(string fileName)
        {
            XElement root = XDocument.Load(fileName).Root;
            var model = new QuadriModel((string)root.Attribute("name") ?? Path.GetFileNameWithoutExtension(fileName));
            model.FileName = fileName;
            Load(model, root);
            return model;
        }

        /// <summary>
        /// Fills the model from the root element of a model file; what the model held is dropped.
        /// </summary>
        internal static void Load(QuadriModel model, XElement root)
        {
            model.FeatureTypeList.Clear();
            model.AttributeTypeList.Clear();
            model.FeatureList.Clear();
            model.DeletedFeatureList.Clear();
            model.NetElementList.Clear();
            model.AreaOfInterest.Clear();

            model.TypeRegistryId = (int?)root.Attribute("typeRegistry") ?? 0;
            model.StreamVersion = (string)root.Attribute("streamVersion");
            model.Category = ParseEnum((string)root.Attribute("category"), QuadriModelCategory.Local);
            model.ModelVersion = (int?)root.Attribute("modelVersion") ?? QuadriModel.CurrentModelVersion;

            XElement catalogue = root.Element("FeatureCatalogue");
            model.Catalogue = catalogue == null ? null : new XElement(catalogue);

            XElement crs = root.Element("Crs");
            model.Crs = crs == null ? null : new WorldReferenceSystem
            {
                Library = (string)crs.Attribute("library") ?? "EPSG",
                ProjectedCrsId = (int?)crs.Attribute("projected") ?? 0,
                VerticalCrsId = (int?)crs.Attribute("vertical") ?? 0,
                CompoundCrsId = (int?)crs.Attribute("compound") ?? 0,
            };

            XElement area = root.Element("AreaOfInterest");
            if (area != null)
            {
                foreach (string corner in area.Value.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] xy = corner.Split(',');
                    model.AreaOfInterest.Add(new Point3D(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture), 0));
                }
            }

            LoadFeatureTypes(model, root);

            foreach (XElement e in root.Elements("NetElement"))
                model.NetElementList.Add(ParseNetElement(e).OwnedBy(model));
            QuadriNetworkFile.ReadNetwork(model, root);

            foreach (XElement e in root.Elements("Feature"))
                model.FeatureList.Add(ParseFeature(model, e));

            foreach (XElement e in root.Elements("DeletedFeature"))
            {
                var feature = new QuadriFeatureItem { FeatureId = (int)e.Attribute("id"), FeatureTypeId = (int?)e.Attribute("type") ?? 0, FeatureState = QuadriItemServerState.Deleted };
                feature.FeatureType = model.FeatureTypeList.Find(t => t.FeatureTypeId == feature.FeatureTypeId);
                model.DeletedFeatureList.Add(feature);
            }

            foreach (XElement e in root.Elements("State"))
            {
                QuadriItemServerState state = ParseEnum((string)e.Attribute("value"), QuadriItemServerState.Unchanged);
                model.FindFeature((int?)e.Attribute("feature"), f => f.FeatureState = state);
                model.FindNetElement((int?)e.Attribute("netElement"), n => n.NetElementState = state);
            }

            foreach (XElement e in root.Elements("Flags"))
            {
                Dictionary<string, string> flags = e.Attributes()
                    .Where(a => a.Name != "feature" && a.Name != "netElement")
                    .ToDictionary(a => a.Name.LocalName, a => a.Value);
                model.FindFeature((int?)e.Attribute("feature"), f => f.Flags = flags);
                model.FindNetElement((int?)e.Attribute("netElement"), n => n.Flags = new Dictionary<string, string>(flags));
            }

            LoadTasks(model, root);
        }

        internal static void LoadFeatureTypes(QuadriModel model, XElement root)
        {
            model.FeatureTypeList.Clear();
            model.AttributeTypeList.Clear();
            foreach (XElement e in root.Elements("FeatureType"))
            {
                var featureType = new QuadriFeatureTypeItem { FeatureTypeId = (int)e.Attribute("id"), Name = (string)e.Attribute("name") };
                foreach (XElement a in e.Elements("AttributeType"))
                {
                    var attributeType = QuadriConversionTypesReader.ReadAttributeType(a);
                    featureType.AttributeTypes.Add(attributeType);
                    model.AttributeTypeList[attributeType.Id] = attributeType;
                }
                QuadriConversionTypesReader.ReadSpatialAttributeTypes(featureType, e);
                QuadriNetworkFile.ReadLocationalAttributeTypes(featureType, e);
                model.FeatureTypeList.Add(featureType);
            }
            model.AttributeTypeGroupList.Clear();
            foreach (XElement g in root.Elements("AttributeTypeGroup"))
            {
                var group = new QuadriAttributeTypeGroup { Id = (int)g.Attribute("id"), Name = (string)g.Attribute("name") };
                foreach (string id in ((string)g.Attribute("attributes") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    if (model.AttributeTypeList.TryGetValue(int.Parse(id, CultureInfo.InvariantCulture), out QuadriAttributeType attributeType))
                        group.AttributeTypes.Add(attributeType);
                model.AttributeTypeGroupList.Add(group);
            }
            foreach (XElement a in root.Elements("FeatureType").Elements("AttributeType").Where(a => a.Attribute("associated") != null))
                model.AttributeTypeList[(int)a.Attribute("id")].AssociatedFeatureType = model.FeatureTypeList.Find(t => t.FeatureTypeId == (int)a.Attribute("associated"));
            foreach (QuadriFeatureItem feature in model.FeatureList.Concat(model.DeletedFeatureList))
            {
                feature.FeatureType = model.FeatureTypeList.Find(t => t.FeatureTypeId == feature.FeatureTypeId);
                foreach (QuadriBaseAttribute attribute in feature.Attributes.All.ToList())
                {
                    QuadriAttributeType type = feature.FeatureType == null ? null : feature.FeatureType.AttributeTypes.Find(attribute.AttributeTypeId);
                    feature.Attributes.Add(QuadriBaseAttribute.ForType(type, attribute.AttributeTypeId, attribute.Text));
                }
            }
        }

        internal static QuadriFeatureItem ParseFeature(QuadriModel model, XElement e)
        {
            var feature = new QuadriFeatureItem { FeatureId = (int)e.Attribute("id"), FeatureTypeId = (int)e.Attribute("type"), OwningModel = model };
            feature.FeatureType = model.FeatureTypeList.Find(t => t.FeatureTypeId == feature.FeatureTypeId);
            foreach (XElement v in e.Elements("Value"))
            {
                int attributeTypeId = (int)v.Attribute("attribute");
                feature.Attributes.Add(QuadriBaseAttribute.ForType(feature.FeatureType == null ? null : feature.FeatureType.AttributeTypes.Find(attributeTypeId), attributeTypeId, v.Value));
            }
            foreach (XElement p in e.Elements("Point"))
                feature.Points.Add(new Point3D((double)p.Attribute("x"), (double)p.Attribute("y"), (double?)p.Attribute("z") ?? 0));
            foreach (XElement n in e.Elements("On"))
                feature.NetElementIds.Add((int)n.Attribute("netElement"));
            QuadriSurfaces.Read(feature, e);
            QuadriNetworkFile.ReadFeature(model, feature, e);
            feature.Source = new XElement(e);
            feature.SourceCanonical = QuadriModelWriter.FeatureElement(feature);
            return feature;
        }

        internal static QuadriNetElementItem ParseNetElement(XElement e)
        {
            var netElement = new QuadriNetElementItem { NetElementId = (int)e.Attribute("id"), IsDeleted = (bool?)e.Attribute("deleted") ?? false };
            netElement.Source = new XElement(e);
            netElement.SourceCanonical = QuadriModelWriter.NetElementElement(netElement);
            return netElement;
        }

        /// <summary>
        /// Builds the task tree of the model from the root element; the old tree is dropped.
        /// </summary>
        internal static void LoadTasks(QuadriModel model, XElement root)
        {
            QuadriTaskRoot taskRoot = model.NewTaskRoot();
            XElement rootElement = root.Element("TaskRoot");
            if (rootElement != null)
                ReadTaskTypeAttributes(taskRoot, rootElement, "");
            ReadChildren(model, taskRoot.Children, root, "");
        }

        private static void ReadChildren(QuadriModel model, QuadriTaskChildren children, XElement parent, string path)
        {
            int index = 0;
            foreach (XElement e in parent.Elements())
            {
                string childPath = path + "/" + index++;
                QuadriTaskType taskType;
                switch (e.Name.LocalName)
                {
                case "Task":
                    taskType = ReadDefinition(new QuadriTaskDefinition(model, (string)e.Attribute("name")), e, childPath);
                    break;
                case "CompositeTask":
                    var composite = new QuadriCompositeTaskDefinition(model, (string)e.Attribute("name"));
                    ReadDefinition(composite, e, childPath);
                    ReadDenied(composite.Children, e);
                    ReadChildren(model, composite.Children, e, childPath);
                    taskType = composite;
                    break;
                case "TaskFolder":
                    var folder = new QuadriTaskFolder(model, (string)e.Attribute("name"));
                    ReadTaskTypeAttributes(folder, e, childPath);
                    ReadDenied(folder.Children, e);
                    ReadChildren(model, folder.Children, e, childPath);
                    taskType = folder;
                    break;
                default:
                    continue;
                }
                children.Add(taskType);
            }
        }

        /// <summary>
        /// A task type without a guid gets one made from the model file and its place in the tree,
        /// the same each time the file is read.
        /// </summary>
        private static void ReadTaskTypeAttributes(QuadriTaskType taskType, XElement e, string path)
        {
            taskType.TaskTypeID = (int?)e.Attribute("taskType") ?? 0;
            string guid = (string)e.Attribute("guid");
            if (guid != null)
            {
                taskType.Guid = Guid.Parse(guid);
            }
            else
            {
                string key = (taskType.Model.FileName == null ? taskType.Model.Name : Path.GetFullPath(taskType.Model.FileName)) + "|" + path;
                using (var md5 = System.Security.Cryptography.MD5.Create())
                    taskType.Guid = new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key)));
            }
            taskType.ReadOnly = (bool?)e.Attribute("readOnly") ?? false;
            taskType.LockedByUser = (string)e.Attribute("lockedBy") ?? "";
            taskType.IsNew = (bool?)e.Attribute("new") ?? false;
            taskType.IsUpdated = (bool?)e.Attribute("updated") ?? false;
            taskType.IsDeleted = (bool?)e.Attribute("deleted") ?? false;
        }

        private static void ReadDenied(QuadriTaskChildren children, XElement e)
        {
            foreach (string permission in ((string)e.Attribute("deny") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                children.DeniedPermissions.Add((ChildPermission)Enum.Parse(typeof(ChildPermission), permission));
        }

        /// <summary>A setting of a task as the writer wrote it.</summary>
        private static object PropertyValue(XElement p)
        {
            switch ((string)p.Attribute("type"))
            {
                case "Int32": return int.Parse(p.Value, CultureInfo.InvariantCulture);
                case "Int64": return long.Parse(p.Value, CultureInfo.InvariantCulture);
                case "Boolean": return bool.Parse(p.Value);
                case "Selection": return QuadriSelection.CreateFromXml(p.Value);
                case "List": return p.Elements("Item").Select(item => item.Value).ToList();
                default: return p.Value;
            }
        }

        private static QuadriTaskDefinition ReadDefinition(QuadriTaskDefinition definition, XElement e, string path)
        {
            ReadTaskTypeAttributes(definition, e, path);
            definition.TaskTypeTag = (string)e.Attribute("tag");
            foreach (XElement a in e.Elements("Attachment"))
                definition.Attachments.Add((string)a.Attribute("file"));
            foreach (XElement p in e.Elements("Property"))
                TaskPropertyStore.For(definition)[(string)p.Attribute("tag")] = PropertyValue(p);
            foreach (XElement x in e.Elements("Execution"))
            {
                var execution = new QuadriTaskExecution(definition, (string)x.Attribute("name"));
                XElement result = x.Element("Result");
                if (result != null)
                {
                    var query = new QuadriFeatureQuery(definition.Model.ModelId) { SelectAll = false };
                    foreach (int type in Ids((string)result.Attribute("types")))
                        query.SelectedFeatureTypes.Add(type);
                    string features = (string)result.Attribute("features");
                    if (features != null || query.SelectedFeatureTypes.Count == 0)
                        query.SetFeatureInstances(Ids(features));
                    execution.ResultQuery = query;
                }
                XElement netResult = x.Element("NetResult");
                if (netResult != null)
                {
                    execution.NetElementResultQuery = new QuadriNetElementQuery();
                    execution.NetElementResultQuery.NetElementIds.AddRange(Ids((string)netResult.Attribute("netElements")));
                }
                definition.Executions.Add(execution);
            }
            return definition;
        }

        internal static List<int> Ids(string text)
        {
            return (text ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToList();
        }

        internal static T ParseEnum<T>(string text, T fallback) where T : struct
        {
            return text != null && Enum.TryParse(text, out T value) ? value : fallback;
        }
    }
}
