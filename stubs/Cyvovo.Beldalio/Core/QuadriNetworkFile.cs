// Stand-in for the model engine's storage (Cyvovo.Beldalio.Core): the road network of a model file
// (see QuadriModelReader.cs for the rest of the format), read and written with the model.
//
//   <FeatureType id="1" name="Road">
//     <LocationalAttributeType id="1" name="Extent" extent="Line"/>   (Line, Point, Turn, List,
//         LineNode, Unspecific; a list holds one LocationalAttributeType: that of its members)
//   </FeatureType>
//   <RefLink id="500" topologyLevel="0" incomplete="true" deleted="true"
//            startDate="2024-01-31" endDate="...">                 (all but id optional)
//     <Point x="0" y="0" z="0"/>                                    the line, start to end
//     <Part type="Main" from="0" to="0.5" lanes="1 2" featureType="900" startDate="..." endDate="...">
//       <Value attribute="901">3</Value>                            (type Main, Detailed, External)
//       <Line .../> and <PointAt .../> extents as in a feature
//     </Part>
//     <Curve type="LINE" municipality="301"><Point .../></Curve>    (LINE, ARC, PARAM_CUBIC)
//     <Curve type="ARC"><Arc cx="0" cy="100" radius="100" start="-1.5708" sweep="0.5"/></Curve>
//                                                                  angles in radians; an arc's points
//                                                                  are made along it
//   </RefLink>
//   Each ref-link part's geometry (spatial attribute) is its stretch of the ref link's line.
//   <LinearReference system="Nvdb.RoadReference" netElement="500" start="0" end="1" from="0" to="120"/>
//                                                                  a linear reference (system defaults
//                                                                  to Nvdb.RoadReference): the stretch
//                                                                  start..end of the link, measured
//                                                                  from..to metres along its road
//   <Node id="600"/>
//   <Port netElement="500" number="2" location="1" to="600:1"/>     a port (and the port of another
//                                                                  net element it is joined to)
//   <Feature ...>
//     <Line type="1" netElement="500" start="0" end="0.5" direction="Positive" side="Left"
//           lanes="1 2"/>                                           (direction Both, Positive, Against;
//                                                                  side Left, Right, Middle)
//     <PointAt type="2" netElement="500" at="0.3" direction="Positive" side="Left" lane="1"/>
//     <List type="3"> Line and PointAt members (their type is left out) </List>
//     <Spatial type="20"><Point .../></Spatial>                    a spatial attribute (a polygon's
//                                                                  outline, a 3D line)
//   </Feature>
//   A feature lies on the net elements of its extents as on those of its <On> elements.
//   Positions on a ref link are relative: 0 at its start, 1 at its end.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core
{
    internal static class QuadriNetworkFile
    {
        internal static void ReadLocationalAttributeTypes(QuadriFeatureType featureType, XElement e)
        {
            featureType.LocationalAttributeTypes.AddRange(e.Elements("LocationalAttributeType").Select(ReadLocationalAttributeType));
        }

        private static QuadriLocationalAttributeType ReadLocationalAttributeType(XElement e)
        {
            var type = new QuadriLocationalAttributeType
            {
                Id = (int)e.Attribute("id"),
                Name = (string)e.Attribute("name"),
                ExtentType = QuadriModelReader.ParseEnum((string)e.Attribute("extent"), QuadriExtentType.Line),
            };
            type.SubLocationalAttributeTypes.AddRange(e.Elements("LocationalAttributeType").Select(ReadLocationalAttributeType));
            return type;
        }

        /// <summary>Reads the ref links, nodes and ports of the model file into the model.</summary>
        internal static void ReadNetwork(QuadriModel model, XElement root)
        {
            foreach (var system in root.Elements("LinearReference").GroupBy(e => (string)e.Attribute("system") ?? "Nvdb.RoadReference"))
            {
                var references = LinearReferences.LinearReferenceSystemManager.MakeLinearReferenceSystem(model.Project, system.Key).References;
                references.Clear();
                references.AddRange(system.Select(e => new LinearReferences.LinearReference { NetElementId = (int)e.Attribute("netElement"),
                    Start = (double?)e.Attribute("start") ?? 0, End = (double?)e.Attribute("end") ?? 1, FromOffset = (double)e.Attribute("from"), ToOffset = (double)e.Attribute("to") }));
            }
            foreach (XElement e in root.Elements("RefLink"))
                model.NetElementList.Add(ReadRefLink(model, e).OwnedBy(model));
            foreach (XElement e in root.Elements("Node"))
                model.NetElementList.Add(ReadNetElementBase(new QuadriNetNode(), e).OwnedBy(model));
            foreach (XElement e in root.Elements("Port"))
            {
                QuadriPort port = FindOrAddPort(model, (int)e.Attribute("netElement"), (int)e.Attribute("number"));
                if (port == null)
                    continue;
                port.Location = (double?)e.Attribute("location") ?? port.Location;
                string to = (string)e.Attribute("to");
                if (to != null)
                {
                    string[] parts = to.Split(':');
                    QuadriPort other = FindOrAddPort(model, int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture));
                    port.ConnectedPort = other;
                    if (other != null)
                        other.ConnectedPort = port;
                }
            }
        }

        private static QuadriPort FindOrAddPort(QuadriModel model, int netElementId, int number)
        {
            QuadriNetElementItem netElement = model.NetElementList.Find(n => n.NetElementId == netElementId);
            if (netElement == null)
                return null;
            for (int i = 0; i < netElement.Ports.Count; i++)
            {
                if (netElement.Ports.GetItem(i).PortNumber == number)
                    return netElement.Ports.GetItem(i);
            }
            var port = new QuadriPort { NetElement = netElement, PortNumber = number };
            netElement.Ports.Add(port);
            return port;
        }

        private static T ReadNetElementBase<T>(T netElement, XElement e) where T : QuadriNetElementItem
        {
            netElement.NetElementId = (int)e.Attribute("id");
            netElement.IsDeleted = (bool?)e.Attribute("deleted") ?? false;
            netElement.IsIncomplete = (bool?)e.Attribute("incomplete") ?? false;
            netElement.TopologyLevel = (int?)e.Attribute("topologyLevel") ?? 0;
            netElement.StartDate = QuadriSurfaces.Date((string)e.Attribute("startDate"));
            netElement.EndDate = QuadriSurfaces.Date((string)e.Attribute("endDate"));
            netElement.Source = new XElement(e);
            netElement.SourceCanonical = NetElementElement(netElement);
            return netElement;
        }

        private static QuadriRefLink ReadRefLink(QuadriModel model, XElement e)
        {
            var refLink = new QuadriRefLink();
            refLink.Points.AddRange(e.Elements("Point").Select(ReadPoint));
            foreach (XElement c in e.Elements("Curve"))
            {
                var curve = new QuadriCurve { CurveType = QuadriModelReader.ParseEnum((string)c.Attribute("type"), QuadriCurveSegmentType.LINE) };
                curve.ShapeAttributes.Municipality = (int?)c.Attribute("municipality");
                curve.Points.AddRange(c.Elements("Point").Select(ReadPoint));
                foreach (XElement a in c.Elements("Arc"))
                {
                    var arc = new QuadriArc { CenterX = (double)a.Attribute("cx"), CenterY = (double)a.Attribute("cy"), Radius = (double)a.Attribute("radius"),
                        StartAngle = (double)a.Attribute("start"), SweepAngle = (double)a.Attribute("sweep") };
                    curve.Arcs.Add(arc);
                    if (curve.Points.Count == 0)
                        curve.Points.AddRange(curve.Arcs.GetLineString2DForArcAt(curve.Arcs.Count - 1).Select(p => new Point3D(p.X, p.Y, 0)));
                }
                refLink.Curves.Add(curve);
            }
            foreach (XElement p in e.Elements("Part"))
            {
                var part = new QuadriRefLinkPart
                {
                    RefLink = refLink,
                    RefLinkPartType = QuadriModelReader.ParseEnum((string)p.Attribute("type"), QuadriRefLinkPartType.Main),
                    StartPort = new QuadriPort { NetElement = refLink, Location = (double?)p.Attribute("from") ?? 0 },
                    EndPort = new QuadriPort { NetElement = refLink, Location = (double?)p.Attribute("to") ?? 1 },
                    StartDate = QuadriSurfaces.Date((string)p.Attribute("startDate")),
                    EndDate = QuadriSurfaces.Date((string)p.Attribute("endDate")),
                };
                part.Lanes.AddRange(Words((string)p.Attribute("lanes")));
                int? featureTypeId = (int?)p.Attribute("featureType");
                part.FeatureType = featureTypeId == null ? null : model.FeatureTypeList.Find(t => t.FeatureTypeId == featureTypeId);
                foreach (XElement v in p.Elements("Value"))
                {
                    int attributeTypeId = (int)v.Attribute("attribute");
                    part.Attributes.Add(QuadriBaseAttribute.ForType(part.FeatureType?.AttributeTypes.Find(attributeTypeId), attributeTypeId, v.Value));
                }
                ReadExtents(model, part.LocationalAttributes, p);
                // A part's geometry is its stretch of the ref link's line.
                var outline = new QuadriBaseSpatialAttribute();
                outline.Points.AddRange(refLink.GetPresentation(part.StartPort.Location, part.EndPort.Location));
                part.SpatialAttributes.Add(outline);
                refLink.RefLinkParts.Add(part);
            }
            return ReadNetElementBase(refLink, e);
        }

        /// <summary>Reads the extents and spatial attributes of a feature element.</summary>
        internal static void ReadFeature(QuadriModel model, QuadriFeatureItem feature, XElement e)
        {
            ReadExtents(model, feature.LocationalAttributes, e);
            foreach (XElement s in e.Elements("Spatial"))
            {
                var spatial = new QuadriBaseSpatialAttribute { SpatialAttributeTypeId = (int?)s.Attribute("type") ?? 0 };
                spatial.Points.AddRange(s.Elements("Point").Select(ReadPoint));
                feature.SpatialAttributes.Add(spatial);
            }
        }

        private static void ReadExtents(QuadriModel model, QuadriLocationalAttributeSet set, XElement e)
        {
            foreach (XElement x in e.Elements().Where(x => x.Name == "Line" || x.Name == "PointAt" || x.Name == "List"))
            {
                QuadriBaseLocationalAttribute attribute = set.CreateNewLocationalAttribute((int)x.Attribute("type"));
                if (attribute is QuadriListExtentAttribute list)
                {
                    foreach (XElement m in x.Elements())
                        ReadExtent(model, list.List.CreateNewLocationalAttribute(), m);
                }
                else
                {
                    ReadExtent(model, attribute, x);
                }
            }
        }

        private static void ReadExtent(QuadriModel model, QuadriBaseLocationalAttribute attribute, XElement x)
        {
            var refLink = model.NetElementList.Find(n => n.NetElementId == ((int?)x.Attribute("netElement") ?? 0)) as QuadriRefLink;
            var direction = QuadriModelReader.ParseEnum((string)x.Attribute("direction"), QuadriDirection.Both);
            var side = QuadriModelReader.ParseEnum((string)x.Attribute("side"), QuadriSidePosition.Unkown);
            if (attribute is QuadriLineExtentAttribute line)
            {
                line.RefLink = refLink;
                line.Start = (double?)x.Attribute("start") ?? 0;
                line.End = (double?)x.Attribute("end") ?? 1;
                line.Direction = direction;
                line.SidePosition = side;
                line.Lanes.AddRange(Words((string)x.Attribute("lanes")));
                line.Lane = line.Lanes.FirstOrDefault();
            }
            else if (attribute is QuadriPointExtentAttribute point)
            {
                point.RefLink = refLink;
                point.Location = (double?)x.Attribute("at") ?? 0;
                point.Direction = direction;
                point.SidePosition = side;
                point.Lane = (string)x.Attribute("lane");
            }
        }

        internal static IEnumerable<XElement> LocationalAttributeTypeElements(QuadriFeatureType featureType)
        {
            return featureType.LocationalAttributeTypes.Select(LocationalAttributeTypeElement);
        }

        private static XElement LocationalAttributeTypeElement(QuadriLocationalAttributeType type)
        {
            return new XElement("LocationalAttributeType", new XAttribute("id", type.Id), new XAttribute("name", type.Name ?? ""),
                new XAttribute("extent", type.ExtentType), type.SubLocationalAttributeTypes.Select(LocationalAttributeTypeElement));
        }

        /// <summary>The element of a net element: a ref link with its line, parts and curves, a node, or a plain one.</summary>
        internal static XElement NetElementElement(QuadriNetElementItem netElement)
        {
            string name = netElement is QuadriRefLink ? "RefLink" : netElement is QuadriNetNode ? "Node" : "NetElement";
            var e = new XElement(name, new XAttribute("id", netElement.NetElementId));
            if (netElement.IsDeleted)
                e.Add(new XAttribute("deleted", "true"));
            if (netElement.IsIncomplete)
                e.Add(new XAttribute("incomplete", "true"));
            if (netElement.TopologyLevel != 0)
                e.Add(new XAttribute("topologyLevel", netElement.TopologyLevel));
            AddDate(e, "startDate", netElement.StartDate);
            AddDate(e, "endDate", netElement.EndDate);
            if (netElement is QuadriRefLink refLink)
            {
                e.Add(refLink.Points.Select(PointElement));
                for (int i = 0; i < refLink.RefLinkParts.Count; i++)
                {
                    QuadriRefLinkPart part = refLink.RefLinkParts.GetItem(i);
                    var p = new XElement("Part", new XAttribute("type", part.RefLinkPartType),
                        new XAttribute("from", QuadriSurfaceGeometry.Number(part.StartPort?.Location ?? 0)), new XAttribute("to", QuadriSurfaceGeometry.Number(part.EndPort?.Location ?? 1)));
                    if (part.Lanes.Count > 0)
                        p.Add(new XAttribute("lanes", string.Join(" ", part.Lanes)));
                    if (part.FeatureType != null)
                        p.Add(new XAttribute("featureType", part.FeatureType.FeatureTypeId));
                    AddDate(p, "startDate", part.StartDate);
                    AddDate(p, "endDate", part.EndDate);
                    p.Add(part.Attributes.All.Select(a => new XElement("Value", new XAttribute("attribute", a.AttributeTypeId), a.Text ?? "")));
                    WriteExtents(part.LocationalAttributes, p);
                    e.Add(p);
                }
                for (int i = 0; i < refLink.Curves.Count; i++)
                {
                    QuadriCurve curve = refLink.Curves.GetCurveAt(i);
                    var c = new XElement("Curve", new XAttribute("type", curve.CurveType));
                    if (curve.ShapeAttributes.Municipality != null)
                        c.Add(new XAttribute("municipality", curve.ShapeAttributes.Municipality));
                    if (curve.Arcs.Count > 0)
                    {
                        for (int j = 0; j < curve.Arcs.Count; j++)
                            c.Add(new XElement("Arc", new XAttribute("cx", QuadriSurfaceGeometry.Number(curve.Arcs[j].CenterX)), new XAttribute("cy", QuadriSurfaceGeometry.Number(curve.Arcs[j].CenterY)),
                                new XAttribute("radius", QuadriSurfaceGeometry.Number(curve.Arcs[j].Radius)), new XAttribute("start", QuadriSurfaceGeometry.Number(curve.Arcs[j].StartAngle)), new XAttribute("sweep", QuadriSurfaceGeometry.Number(curve.Arcs[j].SweepAngle))));
                    }
                    else
                    {
                        c.Add(curve.Points.Select(PointElement));
                    }
                    e.Add(c);
                }
            }
            return e;
        }

        /// <summary>The linear references of the model's project, system by system.</summary>
        internal static IEnumerable<XElement> LinearReferenceElements(QuadriModel model)
        {
            return LinearReferences.LinearReferenceSystemManager.SystemsOf(model.Project).SelectMany(system => system.References.Select(r =>
                new XElement("LinearReference", new XAttribute("system", system.Name), new XAttribute("netElement", r.NetElementId),
                    new XAttribute("start", QuadriSurfaceGeometry.Number(r.Start)), new XAttribute("end", QuadriSurfaceGeometry.Number(r.End)), new XAttribute("from", QuadriSurfaceGeometry.Number(r.FromOffset)), new XAttribute("to", QuadriSurfaceGeometry.Number(r.ToOffset)))));
        }

        /// <summary>The ports of the model's net elements, each with the port it is joined to.</summary>
        internal static IEnumerable<XElement> PortElements(QuadriModel model)
        {
            foreach (QuadriNetElementItem netElement in model.NetElementList)
            {
                for (int i = 0; i < netElement.Ports.Count; i++)
                {
                    QuadriPort port = netElement.Ports.GetItem(i);
                    var e = new XElement("Port", new XAttribute("netElement", netElement.NetElementId), new XAttribute("number", port.PortNumber),
                        new XAttribute("location", QuadriSurfaceGeometry.Number(port.Location)));
                    if (port.ConnectedPort?.NetElement != null)
                        e.Add(new XAttribute("to", port.ConnectedPort.NetElement.NetElementId + ":" + port.ConnectedPort.PortNumber));
                    yield return e;
                }
            }
        }

        /// <summary>Adds the extents and spatial attributes of the feature to its element.</summary>
        internal static void WriteFeature(QuadriFeatureItem feature, XElement e)
        {
            WriteExtents(feature.LocationalAttributes, e);
            for (int i = 0; i < feature.SpatialAttributes.Count; i++)
            {
                QuadriBaseSpatialAttribute spatial = feature.SpatialAttributes.GetAttributeAt(i);
                e.Add(new XElement("Spatial", new XAttribute("type", spatial.SpatialAttributeTypeId), spatial.Points.Select(PointElement)));
            }
        }

        private static void WriteExtents(QuadriLocationalAttributeSet set, XElement e)
        {
            for (int i = 0; i < set.Count; i++)
            {
                QuadriBaseLocationalAttribute attribute = set.GetLocationalAttributeAt(i);
                XElement x = attribute is QuadriListExtentAttribute list
                    ? new XElement("List", Enumerable.Range(0, list.List.Count).Select(j => ExtentElement(list.List.GetLocationalAttributeAt(j))))
                    : ExtentElement(attribute);
                if (x == null)
                    continue;
                e.Add(new XElement(x.Name, new XAttribute("type", attribute.LocationalAttributeType.Id), x.Attributes(), x.Elements()));
            }
        }

        private static XElement ExtentElement(QuadriBaseLocationalAttribute attribute)
        {
            if (attribute is QuadriLineExtentAttribute line)
            {
                var x = new XElement("Line", new XAttribute("netElement", line.RefLink?.NetElementId ?? 0), new XAttribute("start", QuadriSurfaceGeometry.Number(line.Start)),
                    new XAttribute("end", QuadriSurfaceGeometry.Number(line.End)), new XAttribute("direction", line.Direction), new XAttribute("side", line.SidePosition));
                var lanes = line.Lanes.Count > 0 ? line.Lanes : line.Lane == null ? new List<string>() : new List<string> { line.Lane };
                if (lanes.Count > 0)
                    x.Add(new XAttribute("lanes", string.Join(" ", lanes)));
                return x;
            }
            if (attribute is QuadriPointExtentAttribute point)
            {
                var x = new XElement("PointAt", new XAttribute("netElement", point.RefLink?.NetElementId ?? 0), new XAttribute("at", QuadriSurfaceGeometry.Number(point.Location)),
                    new XAttribute("direction", point.Direction), new XAttribute("side", point.SidePosition));
                if (point.Lane != null)
                    x.Add(new XAttribute("lane", point.Lane));
                return x;
            }
            return null;
        }

        /// <summary>The ids of the net elements the extents lie on.</summary>
        internal static IEnumerable<int> NetElementIdsOf(QuadriLocationalAttributeSet set)
        {
            foreach (QuadriBaseLocationalAttribute attribute in set.GetThisAndSubLocationalAttributes())
            {
                QuadriRefLink refLink = (attribute as QuadriLineExtentAttribute)?.RefLink ?? (attribute as QuadriPointExtentAttribute)?.RefLink;
                if (refLink != null)
                    yield return refLink.NetElementId;
            }
        }

        private static Point3D ReadPoint(XElement p)
        {
            return new Point3D((double)p.Attribute("x"), (double)p.Attribute("y"), (double?)p.Attribute("z") ?? 0);
        }

        private static XElement PointElement(Point3D point)
        {
            var p = new XElement("Point", new XAttribute("x", QuadriSurfaceGeometry.Number(point.X)), new XAttribute("y", QuadriSurfaceGeometry.Number(point.Y)));
            if (point.Z != 0)
                p.Add(new XAttribute("z", QuadriSurfaceGeometry.Number(point.Z)));
            return p;
        }

        private static IEnumerable<string> Words(string text)
        {
            return (text ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static void AddDate(XElement e, string name, DateTime? date)
        {
            if (date != null)
                e.Add(new XAttribute(name, date.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
        }
    }
}
