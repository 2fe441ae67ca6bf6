using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Cyvovo.Core.Log;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Beldalio.Core.Math;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Rule that check if features are sharing the same extent of the one they're associated with
    /// </summary>
    public class AFPValidExtentRule : AFPRuleBase, IAFPNetworkRuleBase
    {
        /// <summary>
        /// Gets the type of the rule.
        /// </summary>
        /// <value>The type of the rule.</value>
        public AFPRuleType RuleType => AFPRuleType.Validation;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="AFPRuleBase" /> is readonly.
        /// </summary>
        /// <value><c>true</c> if readonly; otherwise, <c>false</c>.</value>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// The ids of the ftype to check
        /// </summary>
        private ICollection<int> m_ftypeIds;

        /// <summary>
        /// The ids of the ftype to check
        /// </summary>
        public ICollection<int> FTypeIds { get { return m_ftypeIds; } set { m_ftypeIds = value; } }

        /// <summary>
        /// The CSV file that the rule writes to
        /// </summary>
        private string m_csvFile;

        /// <summary>
        /// The CSV file that the rule writes to
        /// </summary>
        public string CsvFile { get { return m_csvFile; } set { m_csvFile = value; } }

        /// <summary>
        /// Update the state using an xml element
        /// </summary>
        /// <param name="thisObjectXml">the xml element to read from</param>
        public void LoadFromXml(XmlElement thisObjectXml)
        {
            // A missing or blank fTypeIds attribute leaves the id list null, and Run then returns
            // without checking anything.
            var ftypeIdsStr = thisObjectXml.GetAttribute("fTypeIds");
            if (string.IsNullOrWhiteSpace(ftypeIdsStr))
                this.m_ftypeIds = null;
            else
            {
                // int.Parse throws FormatException on an empty piece such as "1,,2" or on
                // non-numeric text, so one bad entry fails the whole load.
                var split = ftypeIdsStr.Split(',');
                this.m_ftypeIds = new List<int>(split.Length);
                foreach (var el in split)
                    this.m_ftypeIds.Add(int.Parse(el));
            }

            this.m_csvFile = thisObjectXml.GetAttribute("csvFile");
        }

        /// <summary>
        /// Save the state to an xml element
        /// </summary>
        /// <param name="thisObjectXml">the xml element to write to</param>
        public void SaveToXml(XmlElement thisObjectXml)
        {
            // Null and an empty list are both saved as an empty string, which loads back as null.
            if (this.m_ftypeIds == null || this.m_ftypeIds.Count == 0)
                thisObjectXml.SetAttribute("fTypeIds", string.Empty);
            else
                thisObjectXml.SetAttribute("fTypeIds", string.Join<int>(",", this.m_ftypeIds));

            if (this.m_csvFile == null)
                thisObjectXml.SetAttribute("csvFile", string.Empty);
            else
                thisObjectXml.SetAttribute("csvFile", this.m_csvFile);
        }

        /// <summary>
        /// Run this rule
        /// </summary>
        /// <param name="model">the model containing all featur data</param>
        /// <param name="startDate">the start time to run the rule</param>
        /// <param name="fSet">the feature set to be checked</param>
        /// <returns><c>false</c> in all cases</returns>
        public bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
        {
            // The check covers every net element connected to the given features, not only the
            // features in the set.
            QuadriNetElementSet netSet = fSet.GetAllConnectedNetElements();
            QuadriNetElementQuery netQuery = QuadriNetElementQuery.CreateInstanceQuery(netSet.Model.ModelId, netSet.GetNetElementIds());

            return this.Run(model, startDate, netQuery);
        }

        /// <summary>
        /// Run this rule
        /// </summary>
        /// <param name="model">the model containing all featur data</param>
        /// <param name="startDate">the start time to run the rule</param>
        /// <param name="netQuery">the net element query to be checked</param>
        /// <returns><c>false</c> in all cases</returns>
        public bool Run(QuadriModel model, DateTime startDate, QuadriNetElementQuery netQuery)
        {
            // Without a target file or an id list the rule does nothing, logs nothing and returns
            // false.
            if (string.IsNullOrWhiteSpace(this.m_csvFile))
                return false;

            if (this.m_ftypeIds == null)
                return false;

            var netShapes = netQuery.LocationShapes;
            // No location shapes means there is no extent to test against.
            if (netShapes == null || netShapes.Count == 0)
                return false;

            var fQuery = new QuadriFeatureQuery(model.ModelId);
            // Turning off SelectAll limits the query to the feature types added below as Include.
            fQuery.SelectAll = false;
            var selectedFeatureTypes = fQuery.SelectedFeatureTypes;
            foreach (var id in this.m_ftypeIds)
                selectedFeatureTypes.Add(id).SelectionMode = FeatureTypeSelectionMode.Include;
            var features = model.Project.GetFeatures(fQuery, true);

            // Check if a feature is outside an installed
            var outsides = Core.Math.QuadriHelper.CheckOutsideExtent(netShapes, features);
            if (outsides != null && outsides.Count > 0)
            {
                //Write result to CSV file
                using (var fStr = File.CreateText(this.m_csvFile))
                {
                    fStr.WriteLine("FeatureID,LinkSequenceID");

                    foreach (var el in outsides)
                        fStr.WriteLine(el.Key + "," + el.Value);
                }

                UserLogManager.GetLogger(this.GetType()).InfoFormat(Resources.AFPValidExtentRule_OutsideFound, outsides.Count, this.m_csvFile);
            }
            else
                UserLogManager.GetLogger(this.GetType()).Info(Resources.AFPValidExtentRule_NoOutsideFound);

            // This validation rule returns false even when it finds features outside the extent.
            return false;
        }

        public string Name { get; set; } = Resources.AFPValidExtentRule_Name;
        public string Description { get; set; } = Resources.AFPValidExtentRule_Desc;
        /// <summary>
        /// A new Guid is made for each instance, and SaveToXml does not store it.
        /// </summary>
        public string Guid { get; set; } = System.Guid.NewGuid().ToString();
    }
}
