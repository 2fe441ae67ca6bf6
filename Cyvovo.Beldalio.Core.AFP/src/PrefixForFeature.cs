using System;
using System.Xml;
using Beldalio.Core.QuadriModel;
using Cyvovo.Core;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Sets the prefix that will be inserted on the number text of the feature.
    /// Should not be used directly.
    /// </summary>
    public abstract class PrefixForNumbering
    {
        /// <returns>The prefix that will be inserted on the text.</returns>
        public string GetPrefix(QuadriFeatureItem feature)
        {
            // The restart flag is discarded here; callers that number features need the
            // two-argument overload.
            bool dummy;
            return GetPrefix(feature, out dummy);
        }

        /// <summary>
        /// Sets the prefix that will be inserted on the number text of the feature.
        /// </summary>
        /// <param name="feature">The feature that will get the number text.</param>
        /// <param name="shouldRestartNumber">Set to true when the numbering should restart.</param>
        /// <returns>The prefix that will be inserted on the text.</returns>
        public abstract string GetPrefix(QuadriFeatureItem feature, out bool shouldRestartNumber);

        public virtual void LoadFromXml(XmlElement xmlNode)
        {
        }

        public virtual void SaveToXml(XmlElement xmlNode)
        {
            // Writes the type as "FullName, AssemblyName" so that Create can resolve it with
            // Type.GetType even from another assembly.
            Type t = GetType();
            System.Reflection.AssemblyName name = t.Assembly.GetName();
            xmlNode.SetAttribute("type", t.FullName + ", " + name.Name);
        }

        public static void Save(PrefixForNumbering prefix, XmlElement parent)
        {
            if (prefix != null)
            {
                var prefixNode = XmlUtils.AddElementTo(parent, "Prefix");
                prefix.SaveToXml(prefixNode);
            }
        }

        public static PrefixForNumbering Create(string typeName, Type defType)
        {
            // An empty or unresolvable type name falls back to defType instead of throwing;
            // defType must then have a public parameterless constructor.
            Type t = string.IsNullOrWhiteSpace(typeName) ? null : Type.GetType(typeName, false);
            if (null == t)
                t = defType;
            // Returns null when the created type does not derive from PrefixForNumbering.
            return Activator.CreateInstance(t) as PrefixForNumbering;
        }

        public static bool Load(ref PrefixForNumbering prefix, XmlElement parent, Type defType)
        {
            var prefixNode = parent.SelectSingleNode("Prefix") as XmlElement;
            if (prefixNode != null)
            {
                // An existing prefix keeps its own type and is only refilled from XML; the stored
                // type attribute is used only when none was passed in.
                if (prefix == null)
                {
                    var attrType = prefixNode.GetAttribute("type");
                    prefix = Create(attrType, defType);
                }

                // Throws if Create returned null, that is, when the stored type or defType does
                // not derive from PrefixForNumbering.
                prefix.LoadFromXml(prefixNode);
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Abstract base class for the prefixes that look for an ancestor. loads, and saves the Id of the feature type of the ancestor.
    /// </summary>
    public abstract class PrefixFromAncestorBase : PrefixForNumbering
    {
        /// <summary>
        /// The Id of the ancestor.
        /// </summary>
        public int FeatureTypeId;

        /// <returns>The first ancestor (through the aff association).</returns>
        protected QuadriFeatureItem GetAncestor(QuadriFeatureItem feature, QuadriAffiliationType aff)
        {
            return GetAncestor(feature, aff, FeatureTypeId);
        }

        /// <returns>The first ancestor of the given feature (through the given affiliation) with the given feature type id.</returns>
        public static QuadriFeatureItem GetAncestor(QuadriFeatureItem feature, QuadriAffiliationType aff, int featureTypeId)
        {
            QuadriFeatureSet fset = feature.GetAssociationParents(aff);
            if (null == fset)
                return null;

            // Search is depth-first in parent order, so the first match along the first branch
            // wins over a nearer match on a later parent.
            for (int n = fset.Count, i = 0; i < n; ++i)
            {
                QuadriFeatureItem parent = fset.GetItemFromIndex(i);
                // A featureTypeId of zero matches any parent, so the immediate first parent is
                // returned.
                if (parent.FeatureTypeId == featureTypeId || 0 == featureTypeId)
                    return parent;

                QuadriFeatureItem ancestor = GetAncestor(parent, aff, featureTypeId);
                if (null != ancestor)
                    return ancestor;
            }

            return null;
        }

        /// <returns>The first ancestor (through network of planning or virtual network associations).</returns>
        protected QuadriFeatureItem GetAncestor(QuadriFeatureItem feature)
        {
            return GetAncestor(feature, FeatureTypeId);
        }

        /// <returns>The first ancestor of the given feature (through the network of planning or virtual network affiliation) with the given feature type id.</returns>
        public static QuadriFeatureItem GetAncestor(QuadriFeatureItem feature, int featureTypeId)
        {
            // Affiliations are tried in a fixed order; a match through NetworkOfPlanning hides any
            // match through Default or VirtualNetwork.
            QuadriFeatureItem retVal = GetAncestor(feature, QuadriAffiliationType.NetworkOfPlanning, featureTypeId);
            if (null != retVal)
                return retVal;

            retVal = GetAncestor(feature, QuadriAffiliationType.Default, featureTypeId);
            if (null != retVal)
                return retVal;

            retVal = GetAncestor(feature, QuadriAffiliationType.VirtualNetwork, featureTypeId);
            if (null != retVal)
                return retVal;

            return null;
        }

        public override void SaveToXml(XmlElement xmlNode)
        {
            base.SaveToXml(xmlNode);
            xmlNode.SetAttribute("fTypeId", FeatureTypeId.ToString());
        }

        public override void LoadFromXml(XmlElement xmlNode)
        {
            base.LoadFromXml(xmlNode);
            // A missing or non-numeric attribute gives 0, which makes the ancestor search accept
            // any feature type.
            if (!int.TryParse(xmlNode.GetAttribute("fTypeId"), out FeatureTypeId))
                FeatureTypeId = 0;
        }

        /// <summary>
        /// Remembered between calls so the ancestor attribute is read only when the ancestor
        /// changes and numbering can restart on that change.
        /// </summary>
        protected string m_prevPrefix = string.Empty;
        /// <summary>
        /// Zero means no ancestor was found on the last call, so the first feature with an ancestor
        /// always restarts numbering.
        /// </summary>
        protected int m_prevFeatureId = 0;
    }

    /// <summary>
    /// The attribute value of the ancestor becomes the prefix of the feature.
    /// Example: An ancestor with the attribute "Route Number" set to 2.641 returns "2.641."
    /// </summary>
    public class PrefixFromAncestor : PrefixFromAncestorBase
    {
        /// <summary>
        /// The Id of the attribute type that will be searched for on the ancestor.
        /// </summary>
        public int AttributeTypeId;

        /// <summary>
        /// If set to true the FeatureTypeId will be zero when calling GetPrefix.
        /// </summary>
        public bool IgnoreFeatureType = true;

        /// <summary>
        /// Gets or sets the string used to separate the attrbute value of the ancestor from the number.
        /// </summary>
        public string Delimiter = ".";

        /// <returns>Ancestor attribute plus Delimiter if the ancestor is found and the attribute exists, otherwise empty string.</returns>
        public override string GetPrefix(QuadriFeatureItem feature, out bool shouldRestartNumber)
        {
            string prefix = string.Empty;
            QuadriFeatureItem fi = GetAncestor(feature, IgnoreFeatureType ? 0 : FeatureTypeId);
            if (null != fi)
            {
                // Restart happens only when the ancestor differs from the one seen on the previous
                // call; features must be visited grouped by ancestor or numbering restarts
                // repeatedly.
                shouldRestartNumber = m_prevFeatureId != fi.FeatureId;
                if (shouldRestartNumber)
                {
                    m_prevFeatureId = fi.FeatureId;
                    QuadriBaseAttribute attr;
                    if (fi.Attributes.TryGetAttribute(AttributeTypeId, out attr))
                    {
                        object val = attr.GetValue();
                        // For example, an attribute value of 2.641 with Delimiter "." gives
                        // "2.641."; a null value gives no prefix.
                        m_prevPrefix = null != val
                            ? val.ToString() + Delimiter
                            : string.Empty;
                    }
                    else
                        m_prevPrefix = string.Empty;
                }
                prefix = m_prevPrefix;
            }
            else
            {
                // Losing the ancestor after having one also restarts numbering, once, for features
                // without an ancestor.
                shouldRestartNumber = m_prevFeatureId != 0;
                m_prevFeatureId = 0;
            }

            return prefix;
        }

        public PrefixFromAncestor()
        { }

        public override void SaveToXml(XmlElement xmlNode)
        {
            base.SaveToXml(xmlNode);
            xmlNode.SetAttribute("aTypeId", AttributeTypeId.ToString());
            xmlNode.SetAttribute("delimiter", Delimiter);
            xmlNode.SetAttribute("ignoreFT", IgnoreFeatureType ? "true" : "false");
        }

        public override void LoadFromXml(XmlElement xmlNode)
        {
            base.LoadFromXml(xmlNode);
            if (!int.TryParse(xmlNode.GetAttribute("aTypeId"), out AttributeTypeId))
                AttributeTypeId = 0;

            // A missing delimiter attribute loads as an empty string, not the "." default.
            Delimiter = xmlNode.GetAttribute("delimiter");
            // Anything other than "true", including a missing attribute, turns IgnoreFeatureType
            // off, unlike the true default of a new instance.
            IgnoreFeatureType = String.Equals(xmlNode.GetAttribute("ignoreFT"), "true", StringComparison.InvariantCultureIgnoreCase);
        }
    }

    /// <summary>
    /// Returns an empty string as a prefix for the number. For this case of prefix, the shouldRestartNumber flag is meaningful.
    /// When a feature with this prefix is found than the restart flag is true.
    /// </summary>
    public class EmptyPrefixForRestartNumberFromAncestor : PrefixFromAncestorBase
    {
        public bool IgnoreFeatureType = true;

        /// <returns>Empty string. Sets the shouldRestartNumber only.</returns>
        public override string GetPrefix(QuadriFeatureItem feature, out bool shouldRestartNumber)
        {
            QuadriFeatureItem fi = GetAncestor(feature, (IgnoreFeatureType) ? 0 : FeatureTypeId);
            if (null != fi)
            {
                // Same restart rule as PrefixFromAncestor, without reading any attribute.
                shouldRestartNumber = m_prevFeatureId != fi.FeatureId;
                if (shouldRestartNumber)
                    m_prevFeatureId = fi.FeatureId;
            }
            else
            {
                shouldRestartNumber = m_prevFeatureId != 0;
                m_prevFeatureId = 0;
            }

            return string.Empty;
        }

        public override void SaveToXml(XmlElement xmlNode)
        {
            base.SaveToXml(xmlNode);
            xmlNode.SetAttribute("ignoreFT", IgnoreFeatureType ? "true" : "false");
        }

        public override void LoadFromXml(XmlElement xmlNode)
        {
            base.LoadFromXml(xmlNode);
            IgnoreFeatureType = String.Equals(xmlNode.GetAttribute("ignoreFT"), "true", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
