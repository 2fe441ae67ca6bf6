// Stand-in for the model engine's storage (Cyvovo.Beldalio.Core): reads a plain XML model file.
//
// Format (every element optional and repeatable, ids are integers):
//   <Model name="Demo" typeRegistry="7">
//     <FeatureType id="1" name="Road">
//       <AttributeType id="10" name="Width" valueType="Double"/>   (Int, Double, Date, String)
//     </FeatureType>
//     <NetElement id="500" deleted="true"/>                        (deleted defaults to false)
//     <Feature id="100" type="1">
//       <Value attribute="10">5.5</Value>
//       <Point x="10" y="20" z="3"/>                               (z defaults to 0)
//       <On netElement="500"/>
//     </Feature>
//     <Task name="Survey"/>
//   </Model>
using System.IO;
using System.Xml.Linq;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core
{
    public static class QuadriModelReader
    {
        public static QuadriModel Read(string fileName)
        {
            XElement root = XDocument.Load(fileName).Root;
            var model = new QuadriModel((string)root.Attribute("name") ?? Path.GetFileNameWithoutExtension(fileName));
            model.TypeRegistryId = (int?)root.Attribute("typeRegistry") ?? 0;

            foreach (XElement e in root.Elements("FeatureType"))
            {
                var featureType = new QuadriFeatureTypeItem { FeatureTypeId = (int)e.Attribute("id"), Name = (string)e.Attribute("name") };
                foreach (XElement a in e.Elements("AttributeType"))
                {
                    var attributeType = new QuadriAttributeType { Id = (int)a.Attribute("id"), Name = (string)a.Attribute("name"), ValueType = (string)a.Attribute("valueType") ?? "String" };
                    featureType.AttributeTypes.Add(attributeType);
                    model.AttributeTypeList[attributeType.Id] = attributeType;
                }
                model.FeatureTypeList.Add(featureType);
            }

            foreach (XElement e in root.Elements("NetElement"))
                model.NetElementList.Add(new QuadriNetElementItem { NetElementId = (int)e.Attribute("id"), IsDeleted = (bool?)e.Attribute("deleted") ?? false });

            foreach (XElement e in root.Elements("Feature"))
            {
                var feature = new QuadriFeatureItem { FeatureId = (int)e.Attribute("id"), FeatureTypeId = (int)e.Attribute("type") };
                feature.FeatureType = model.FeatureTypeList.Find(t => t.FeatureTypeId == feature.FeatureTypeId);
                foreach (XElement v in e.Elements("Value"))
                    feature.Attributes.Add(new QuadriBaseAttribute { AttributeTypeId = (int)v.Attribute("attribute"), Text = v.Value });
                foreach (XElement p in e.Elements("Point"))
                    feature.Points.Add(new Point3D((double)p.Attribute("x"), (double)p.Attribute("y"), (double?)p.Attribute("z") ?? 0));
                foreach (XElement n in e.Elements("On"))
                    feature.NetElementIds.Add((int)n.Attribute("netElement"));
                model.FeatureList.Add(feature);
            }

            foreach (XElement e in root.Elements("Task"))
                model.TaskRoot.Definitions.Add((string)e.Attribute("name"));

            return model;
        }
    }
}
