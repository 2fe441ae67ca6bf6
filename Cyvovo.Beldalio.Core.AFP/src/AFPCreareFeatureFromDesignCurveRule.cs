/*
 * A rule that saves and loads its input feature type, output feature type, output attribute type
 * and an optional feature query as XML child elements. When run, it hands the selected features to
 * a runner that creates features inside a single model update recorded for undo.
 */
using System;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPCreareFeatureFromDesignCurveRule : AFPCreateFeatureRule
    {
        public int InputFeatureTypeId { get; set; } = 1002001;
        public string QueryString { get; set; } = "";
        public int ResultAttributeTypeId { get; set; }
        public override string Tag { get; set; } = "AFPCreareFeatureFromDesignCurveRule";

        /// <summary>
        /// A missing or empty id element reads as 0 and replaces the 1002001 initial value; a
        /// missing Query element reads as an empty string.
        /// </summary>
        public override void LoadFromXml(XmlElement thisObjectXml)
        {
            InputFeatureTypeId = XmlUtils.GetChildNodeInt(thisObjectXml, "InputFeatureType");
            FeatureTypeId = XmlUtils.GetChildNodeInt(thisObjectXml, "OutputFeatureType");
            ResultAttributeTypeId = XmlUtils.GetChildNodeInt(thisObjectXml, "OutputAttributeType");
            QueryString = XmlUtils.GetChildNodeText(thisObjectXml, "Query");
        }

        /// <summary>
        /// Writes the same element names LoadFromXml reads, so a saved rule loads back with the
        /// same values; ruleNode must belong to a document, because AddElementTo creates elements
        /// through its OwnerDocument.
        /// </summary>
        public override void SaveToXml(XmlElement ruleNode)
        {
            XmlUtils.AddElementTo(ruleNode, "InputFeatureType", InputFeatureTypeId.ToString());
            XmlUtils.AddElementTo(ruleNode, "OutputFeatureType", FeatureTypeId.ToString());
            XmlUtils.AddElementTo(ruleNode, "OutputAttributeType", ResultAttributeTypeId.ToString());
            XmlUtils.AddElementTo(ruleNode, "Query", QueryString);
        }

        public override bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
        {
            var ruleRunner = new AFPCreareFeatureFromDesignCurveRuleRunner() { InputData = this };

            // A non-blank query replaces the caller's feature set entirely with the project's
            // query result.
            if (!string.IsNullOrWhiteSpace(QueryString))
            {
                var query = QuadriFeatureQuery.CreateFromXml(QueryString);
                fSet = model.Project.GetFeatures(query, true);
            }

            QuadriFeatureSet modifiedFSet = null;
            ruleRunner.FeatureTypeId = FeatureTypeId;
            ruleRunner.Description = Description;
            AFPInputDataSet inputDataSet = ruleRunner.CreateInputDataSet(fSet);

            // A null input data set skips all model changes, and Run then returns false.
            if (inputDataSet != null)
            {
                QuadriModel modelObj = inputDataSet.Model;
                // The finally block closes the undo recording and the update even when
                // CreateFeatures throws, so the changes are not left half recorded under the
                // rule's Name.
                try
                {
                    modelObj.BeginUpdate();
                    modelObj.UndoBeginRecordChanges(Name);
                    modifiedFSet = ruleRunner.CreateFeatures(inputDataSet, startDate);
                }
                finally
                {
                    modelObj.UndoEndRecordChanges();
                    modelObj.EndUpdate();
                }
            }
            // Success means the runner returned a set, even one that holds no features.
            return modifiedFSet != null;
        }
    }
}
