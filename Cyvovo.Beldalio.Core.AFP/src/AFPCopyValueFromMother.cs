using System;
using System.Collections.Generic;
using System.Xml;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPCopyValueFromMother : AFPRuleBase
    {
        /// <summary>
        /// Gets the type of the rule.
        /// </summary>
        /// <value>The type of the rule.</value>
        public AFPRuleType RuleType => AFPRuleType.UpdateFeatures;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="AFPRuleBase" /> is readonly.
        /// </summary>
        /// <value><c>true</c> if readonly; otherwise, <c>false</c>.</value>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// type id of the 'mother'
        /// </summary>
        private int m_motherTypeId;

        /// <summary>
        /// type id of the 'mother'
        /// </summary>
        public int MotherTypeId { get { return m_motherTypeId; } set { m_motherTypeId = value; } }

        /// <summary>
        /// Attributes to transfer from mother to children
        /// </summary>
        private List<int> m_attrsToCopy = new List<int>();

        /// <summary>
        /// Attributes to transfer from mother to children
        /// </summary>
        public List<int> AttrsToCopy => this.m_attrsToCopy;

        /// <summary>
        /// Apply newly created feature through UI
        /// </summary>
        private bool m_applyForAllType;

        /// <summary>
        /// Apply newly created feature through UI
        /// </summary>
        public bool ApplyForAllType { get { return m_applyForAllType; } set { m_applyForAllType = value; } }

        /// <summary>
        /// Update the state using an xml element
        /// </summary>
        /// <param name="thisObjectXml">the xml element to read from</param>
        public void LoadFromXml(XmlElement thisObjectXml)
        {
            // GetAttribute returns an empty string for a missing attribute, and Convert.ToInt32
            // throws FormatException on it, so motherTypeId must be present.
            this.m_motherTypeId = Convert.ToInt32(thisObjectXml.GetAttribute("motherTypeId"));
            // Any value other than "true", in any letter case, including a missing attribute,
            // counts as false.
            this.m_applyForAllType = string.Equals(thisObjectXml.GetAttribute("applyForAllType"), "true", StringComparison.InvariantCultureIgnoreCase);

            this.m_attrsToCopy.Clear();
            var attrListStr = thisObjectXml.GetAttribute("attrsToCopy");
            if (!string.IsNullOrEmpty(attrListStr))
            {
                var split = attrListStr.Split(',');
                foreach (var idStr in split)
                {
                    if (string.IsNullOrWhiteSpace(idStr))
                        continue;

                    var id = Convert.ToInt32(idStr);
                    // Zero ids are dropped, so "0,5" loads as a single id, 5.
                    if (id != 0)
                        this.m_attrsToCopy.Add(id);
                }
            }
        }

        /// <summary>
        /// Save the state to an xml element
        /// </summary>
        /// <param name="thisObjectXml">the xml element to write to</param>
        public void SaveToXml(XmlElement thisObjectXml)
        {
            thisObjectXml.SetAttribute("motherTypeId", this.m_motherTypeId.ToString());
            thisObjectXml.SetAttribute("applyForAllType", this.m_applyForAllType ? "true" : "false");
            // An empty list writes no attribute, and a later load then gives an empty list.
            if (this.m_attrsToCopy.Count > 0)
                thisObjectXml.SetAttribute("attrsToCopy", string.Join<int>(",", this.m_attrsToCopy));
        }

        /// <summary>
        /// Run this rule
        /// </summary>
        /// <param name="model">the model containing all featur data</param>
        /// <param name="startDate">the start time to run the rule</param>
        /// <param name="fSet">the feature set to be checked</param>
        /// <returns><c>false</c> if there is nothing to copy; otherwise, <c>true</c></returns>
        public bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
        {
            // A mother type of zero disables the rule unless it applies to all types.
            if (this.m_motherTypeId == 0 && !this.m_applyForAllType)
                return false;

            if (this.m_attrsToCopy.Count == 0)
                return false;

            var attrToSet = new List<QuadriBaseAttribute>();

            var fCount = fSet.Count;

            // This set is shared by every mother and every level of the recursion. A feature
            // updated as a child is not processed again as a mother.
            var updatedFeatures = new HashSet<int>();

            for (var i = 0; i < fCount; i++)
            {
                var feature = fSet.GetItemFromIndex(i);
                if (feature.ReadOnly)
                    continue;

                //not care about history feature
                if (feature.VersionEndDate != null)
                    continue;

                // With ApplyForAllType, every editable current feature counts as a mother,
                // whatever its type.
                if (this.m_applyForAllType == false && m_motherTypeId != feature.FeatureTypeId)
                    continue;

                if (updatedFeatures.Contains(feature.FeatureId))
                    continue;

                // The list is reused for each mother, so it is cleared before it is filled.
                attrToSet.Clear();

                #region Get value from mother feature
                var attrSet = feature.Attributes;
                foreach (var id in this.m_attrsToCopy)
                {
                    // Only attributes the mother actually has are copied. Missing ones are
                    // skipped, so they are not cleared on the children.
                    if (attrSet.TryGetAttribute(id, out QuadriBaseAttribute attr))
                        attrToSet.Add(attr);
                }
                #endregion

                //no attrs to set, continue with next
                if (attrToSet.Count == 0)
                    continue;

                // Only the mother's attributes are collected, and Apply copies them to all of its
                // descendants.
                Apply(feature, attrToSet, updatedFeatures);
            }

            // Returns true once the rule is active, even if no feature changed.
            return true;
        }

        protected void Apply(QuadriFeatureItem mother, List<QuadriBaseAttribute> attrToSet, HashSet<int> updatedFeatures)
        {

            // Read-only children and history versions are skipped, and so are their own children.
            var children = mother.GetAssociationChildren();
            var childrenCount = children.Count;

            for (var i = 0; i < childrenCount; i++)
            {
                var child = children.GetItemFromIndex(i);
                if (child.ReadOnly)
                    continue;

                //not care about history feature
                if (child.VersionEndDate != null)
                    continue;

                #region Update current feature
                var attrTypes = child.FeatureType.AttributeTypes;
                var attrSet = child.Attributes;

                foreach (var attr in attrToSet)
                {
                    var attrId = attr.GetId();
                    // Attributes the child's feature type does not define are not created on the
                    // child.
                    var attrType = attrTypes.Find(attrId);

                    //Check if the attribute ok
                    if (attrType == null)
                        continue;

                    var childAttr = Utils.GetOrCreateAttribute(attrSet, attrId);
                    childAttr.SetValue(attr.GetValue());
                }
                // The child is marked as updated even when none of the attributes applied to its
                // type.
                updatedFeatures.Add(child.FeatureId);
                #endregion
                //continue on its child
                Apply(child, attrToSet, updatedFeatures);
            }
        }

        /// <summary>
        /// Name and Description start empty, unlike the validation rule, which loads them from
        /// resources.
        /// </summary>
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Guid { get; set; } = System.Guid.NewGuid().ToString();
    }
}
