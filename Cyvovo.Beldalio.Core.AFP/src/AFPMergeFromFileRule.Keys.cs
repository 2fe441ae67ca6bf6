using System.Collections.Generic;

namespace Cyvovo.Beldalio.Core.AFP
{
    public partial class AFPMergeFromFileRule
    {
        /// <summary>
        /// Groups the features by the key their condition attributes make, built the same way as
        /// the key of a file row.
        /// </summary>
        private Dictionary<string, List<QuadriFeatureItem>> BuildFeatureDictionary(List<QuadriFeatureItem> features)
        {
            var dic = new Dictionary<string, List<QuadriFeatureItem>>();
            foreach (QuadriFeatureItem feature in features)
            {
                string key = "";
                foreach (AFPMergeFromFileCondition condition in m_Conditions)
                {
                    key += "__AND__";
                    if (condition.FileColumn <= Format.ColumnCount && feature.Attributes.ContainsAttribute(condition.AttributeTypeId))
                    {
                        object val = feature.Attributes.GetAttribute(condition.AttributeTypeId)?.GetValue();
                        if (condition.AssosiateAttributeTypeId != -1)
                            val = AssociatedValue(feature, val, condition.AssosiateAttributeTypeId);
                        string text = val == null ? "" : val.ToString();
                        int n;
                        key += int.TryParse(text, out n) ? n.ToString() : text;
                    }
                }
                List<QuadriFeatureItem> list;
                if (!dic.TryGetValue(key, out list))
                    dic.Add(key, list = new List<QuadriFeatureItem>());
                list.Add(feature);
            }
            return dic;
        }

        /// <summary>
        /// The value of the attribute of the feature an association attribute refers to (its
        /// value is that feature, or its id); null when there is none.
        /// </summary>
        private static object AssociatedValue(QuadriFeatureItem feature, object association, int attributeTypeId)
        {
            QuadriFeatureItem associated = association as QuadriFeatureItem;
            int id;
            if (associated == null && association != null && int.TryParse(association.ToString(), out id))
                associated = feature.GetAssociationParents(QuadriAffiliationType.Default)?.GetItemFromID(id);
            if (associated == null || !associated.Attributes.ContainsAttribute(attributeTypeId))
                return null;
            return associated.Attributes.GetAttribute(attributeTypeId)?.GetValue();
        }
    }
}
