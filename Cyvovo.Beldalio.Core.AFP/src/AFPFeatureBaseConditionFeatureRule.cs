/*
 * Creates features of one configured type by reusing the line placement of features that already
 * exist on the network. Each sub rule whose condition is an ExistFeatureCondition yields a set of
 * base features. If that sub rule's attribute values pass the range checks, one new feature is
 * created from those attribute rules, and mandatory attributes that are still absent are filled.
 * The feature is then attached to every line extent of every base feature, including line extents
 * inside list extents. There are two entry points, one taking an input data set and one taking a
 * net element query. Both cache the feature type's name, attribute types and locational types in
 * fields before the loop, run inside the model's BeginUpdate/EndUpdate, and log how many features
 * were made.
 */
using Beldalio.Core.Configuration;
using Beldalio.Core.LinearReferenceSystem.Locational;
using Beldalio.Core.Modeler.TopologyNetwork.Extents;
using Beldalio.Core.Modeler.TopologyNetwork.QuadriRoadAPI;
using Cyvovo.Beldalio.Core.UI.SegmentEditor;
using log4net;
using System;
using System.Collections.Generic;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// BaseCondition=ExistFeature and BaseFeature is not null
    /// use exist feature as references for new feature
    /// </summary>
    public class AFPFeatureBaseConditionFeatureRule : AFPFeatureRule
    {
        #region Fields

        /// <summary>
        /// Element name that Save writes through XmlTag, so a saved rule of this kind is stored
        /// under this tag.
        /// </summary>
        public const string TAG = "FeatureFRule";

        /// <summary>
        /// Logs the outcome of each run and every attribute rejected by the range checks.
        /// </summary>
        Cyvovo.Core.Log.IUserLog m_Logger;

        /// <summary>
        /// Name of the target feature type, refreshed on each CreateFeatures run and used only in
        /// rejection messages.
        /// </summary>
        string m_fTypeName = string.Empty;

        /// <summary>
        /// Attribute types of the target feature type, cached per run for range validation and for
        /// filling mandatory defaults.
        /// </summary>
        QuadriAttributeTypeSet m_attrTypeSet;

        /// <summary>
        /// Holds the input of the latest CreateFeatures(AFPInputDataSet, DateTime) call; it is
        /// assigned before the null checks, so it can hold a null input.
        /// </summary>
        AFPInputDataSet m_inputDataSet;
        #endregion

        // constructors

        #region Constructors

        /// <summary>
        /// Empty value constructor
        /// </summary>
        public AFPFeatureBaseConditionFeatureRule()
            : base(0)
        {
            // The base field initializer has already created m_subRules, so this can add to it; a
            // new rule therefore always starts with one ExistFeatureCondition sub rule.
            EnsureSubRule();

            // The logger is keyed by the declaring type, so both constructors log under this
            // class.
            m_Logger = Cyvovo.Core.Application.ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        }
        /// <summary>
        /// Because a parameterless constructor also exists, a call with no argument binds to that
        /// one; this one is reached when a feature type id is passed.
        /// </summary>
        public AFPFeatureBaseConditionFeatureRule(int fTypeId = 0)
            : base(fTypeId)
        {
            EnsureSubRule();

            m_Logger = Cyvovo.Core.Application.ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Used by the base Save as the element name.
        /// </summary>
        protected override string XmlTag
        {
            get
            {
                return TAG;
            }
        }
        /// <summary>
        /// Default attribute rule set
        /// </summary>
        public override AFPAttributeRuleSet DefAttrSet
        {
            // The getter always returns null and the setter discards the value, so m_defAttrSet
            // keeps its initial null, SaveThis writes no default attribute set, and base IsValid
            // skips the default-set check.
            get
            {
                return null;
            }
            set
            {
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns null when the input, its model, its net elements, the feature type or a usable
        /// line locational type is missing; otherwise returns a feature set, which may be empty. At
        /// most one feature is created per sub rule, not one per base feature.
        /// </summary>
        public override QuadriFeatureSet CreateFeatures(AFPInputDataSet inputDataSet, DateTime startDate)
        {
            int countFeature = 0;
            // The null-conditional access makes a null input give a null model, so the single
            // check below covers both.
            QuadriModel model = inputDataSet?.Model;
            m_inputDataSet = inputDataSet;
            if (model == null || inputDataSet == null)
                return null;

            if (inputDataSet == null)
                return null;

            var selNElements = inputDataSet.NetElements;
            if (selNElements == null || selNElements.Count == 0)
            {
                return null;
            }

            QuadriFeatureTypeItem fType;
            // The target type is looked up by m_fTypeId in the project of the selected net
            // elements.
            if (!selNElements.Project.FeatureTypes.TryGetValue(m_fTypeId, out fType))
            {
                return null;
            }

            // This sets the shared m_locType and m_locMemberType fields, which ConnectToRefLink
            // reads later, so it must run before any feature is connected.
            if (!CanCreateFeature(fType, out m_locType, out m_locMemberType))
            {
                return null;
            }

            m_fTypeName = fType.Name;
            m_attrTypeSet = fType.AttributeTypes;

            try
            {
                // Paired with EndUpdate in the finally block, so the model leaves update mode even
                // if creation throws.
                model.BeginUpdate();
                QuadriFeatureSet fSet = model.Project.GetEmptyFeatureSet();
                // Sub rules are handled independently; those whose condition is not an
                // ExistFeatureCondition are skipped.
                foreach (var sr in m_subRules)
                {
                    var exist = sr.Condition as ExistFeatureCondition;
                    if (exist != null)
                    {
                        // A null result means the condition matched nothing, and no feature is
                        // created for this sub rule.
                        QuadriFeatureSet bfSet = exist.TestAndGetFeatures(inputDataSet);
                        if (bfSet != null)
                        {
                            List<QuadriAttributeType> listAttributeNotValid;
                            // One out-of-range attribute blocks the whole feature for this sub
                            // rule.
                            if (ValidAttributeValue(sr.AttrRules, m_attrTypeSet, out listAttributeNotValid))
                            {
                                QuadriFeatureItem feature = CreateFeature(fSet, startDate, sr.AttrRules, true);
                                // Runs after the attribute rules are applied, so only attributes
                                // that are still missing receive defaults.
                                SetDefaultValueToMandatoryAttribute(feature, m_attrTypeSet);
                                // Every line extent of every base feature becomes a location of
                                // the one new feature.
                                ConnectFeatureToNetElement(feature, bfSet);
                                countFeature++;
                            }
                            else
                            {
                                foreach (QuadriAttributeType attType in listAttributeNotValid)
                                {
                                    m_Logger.InfoFormat(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_AttributeValueIsNotValid, attType.Name, m_fTypeName);
                                }
                            }
                        }
                    }
                }
                return fSet;
            }
            finally
            {
                // Finally also runs after return fSet, so the summary message is logged on every
                // exit that reaches the try block, including a failure (with count 0 it logs the
                // no-features message).
                model.EndUpdate();
                if (countFeature > 0)
                {
                    m_Logger.InfoFormat(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPResultMessage, countFeature);
                }
                else
                {
                    m_Logger.InfoFormat(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NoFeaturesWereCreated);
                }
            }
        }
        /// <summary>
        /// Connect the newFeature to existLoc
        /// </summary>
        /// <param name="newFeature"></param>
        /// <param name="existingLoc"></param>
        public void ConnectFeatureToNetElement(QuadriFeatureItem newFeature, QuadriBaseLocationalAttribute existingLoc)
        {
            // Only LINE and LIST extents are handled; any other extent type adds nothing to the
            // new feature.
            var extentType = existingLoc.LocationalAttributeType.ExtentType;
            switch (extentType)
            {
                case QuadriExtentType.LINE:
                    {
                        var loc = (QuadriLineExtentAttribute)existingLoc;
                        // Ref links that are outside or read-only are skipped silently, so the new
                        // feature gets no location there.
                        if (loc.RefLink.IsOutside || loc.RefLink.IsReadOnly)
                        {
                            return;
                        }
                        // Start and end are copied, but this rule's own locational types are used.
                        // ConnectToRefLink sets Direction to Both by default, so the source
                        // direction is copied over afterwards; for example, a source extent 10–40
                        // Forward gives a new extent 10–40 Forward.
                        var newLoc = ConnectToRefLink(newFeature, loc.RefLink, loc.Start, loc.End, m_locType, m_locMemberType) as QuadriLineExtentAttribute;
                        // newLoc is null when this rule's extent type is not LINE; the POINT
                        // branch of ConnectToRefLink returns null.
                        if (newLoc != null)
                        {
                            newLoc.Direction = loc.Direction;
                        }
                    }
                    break;
                case QuadriExtentType.LIST:
                    {
                        var loc = (QuadriListExtentAttribute)existingLoc;
                        var list = loc.List;
                        // Recurses through the set overload, which calls back here for each
                        // member, so nested lists are flattened down to their line members.
                        ConnectFeatureToNetElement(newFeature, list);
                    }
                    break;
                default:
                    return;
            }
        }
        /// <summary>
        /// Connect the newFeature to existLocset
        /// </summary>
        /// <param name="existingLocSet"></param>
        /// <param name="newFeature"></param>
        public void ConnectFeatureToNetElement(QuadriFeatureItem newFeature, QuadriBaseLocationalAttributeSet existingLocSet)
        {
            // Visits each locational attribute of the set in index order.
            for (int iloc = 0; iloc < existingLocSet.Count; iloc++)
            {
                var loc = existingLocSet.GetLocationalAttributeAt(iloc);
                ConnectFeatureToNetElement(newFeature, loc);
            }
        }
        /// <summary>
        /// Connect the newFeature to existFeatures
        /// </summary>
        /// <param name="newFeature"></param>
        /// <param name="existingFeatures"></param>
        public void ConnectFeatureToNetElement(QuadriFeatureItem newFeature, QuadriFeatureSet existingFeatures)
        {
            // Visits each base feature's locational attributes; an empty set leaves the new
            // feature without locations.
            for (int i = 0; i < existingFeatures.Count; i++)
            {
                var locSet = existingFeatures.GetItem(i).LocationalAttributes;
                ConnectFeatureToNetElement(newFeature, locSet);
            }
        }


        public override AFPInputDataSet CreateInputDataSet(QuadriModel model, QuadriFeatureQuery query)
        {
            // With both a model and a query, the input is built from the query; if either is
            // missing, it is built from the segment editor.
            if (model != null && query != null)
            {
                return AFPInputDataSet.CreateFromQuery<AFPInputDataSet>(model, query);
            }
            else
            {
                return AFPInputDataSet.CreateFromSegmentEditor<AFPInputDataSet>(AFPInputDataSet.CreationFlag.FeatureFromSegmentEditor);
            }
        }

        public override AFPInputDataSet CreateInputDataSet(QuadriFeatureSet fSet)
        {
            // A null set gives a segmentation input built from the segment editor; otherwise the
            // input is built from the given features.
            if (fSet == null)
            {
                return AFPSegmentationInputDataSet.CreateFromSegmentEditor(AFPInputDataSet.CreationFlag.FeatureFromSegmentEditor);
            }
            else
            {
                return AFPInputDataSet.CreateFromQuery<AFPSegmentationInputDataSet>(fSet);
            }
        }

        public override bool IsValid(QuadriFeatureTypeItem fType, QuadriFeatureItem baseFeature)
        {
            // A rule with no sub rules is invalid; otherwise the base checks each condition and
            // its attribute rules.
            if (m_subRules == null || m_subRules.Count == 0)
            {
                return false;
            }
            return base.IsValid(fType, baseFeature);
        }

        public void EnsureSubRule()
        {
            // Adds a sub rule only when the list is empty, so repeated calls never duplicate it;
            // Load clears the list, so after loading it may be empty again.
            if (m_subRules.Count == 0)
            {
                m_subRules.Add(new AFPSubRule
                {
                    Condition = new ExistFeatureCondition(),
                });
            }
        }

        public QuadriFeatureSet CreateFeatures(QuadriModel model, QuadriNetElementQuery netQuery, DateTime startDate)
        {
            // Same flow as the input-data-set overload, except that net elements come from a query
            // on the model and conditions are tested against that element set.
            if (model == null)
                return null;

            int countFeature = 0;
            // A null query is treated like an empty selection and logs that no ref link was
            // selected.
            QuadriNetElementSet nSet = netQuery == null ? null : model.Project.GetNetElements(netQuery, true);
            if (nSet == null || nSet.Count == 0)
            {
                m_Logger.InfoFormat(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NoRefLinkSelected );
                return null;
            }

            QuadriFeatureTypeItem fType;
            if (!nSet.Project.FeatureTypes.TryGetValue(m_fTypeId, out fType))
            {
                return null;
            }

            if (!CanCreateFeature(fType, out m_locType, out m_locMemberType))
            {
                return null;
            }

            m_fTypeName = fType.Name;
            m_attrTypeSet = fType.AttributeTypes;

            try
            {
                model.BeginUpdate();
                QuadriFeatureSet fSet = model.Project.GetEmptyFeatureSet();

                foreach (var sr in m_subRules)
                {
                    var exist = sr.Condition as ExistFeatureCondition;
                    if (exist != null)
                    {
                        // The condition is evaluated against the queried net element set instead
                        // of an AFPInputDataSet.
                        QuadriFeatureSet bfSet = exist.TestAndGetFeaturesFromNetElementSet(model, nSet);
                        if (bfSet != null)
                        {
                            List<QuadriAttributeType> listAttributeNotValid;
                            if (ValidAttributeValue(sr.AttrRules, m_attrTypeSet, out listAttributeNotValid))
                            {
                                QuadriFeatureItem feature = CreateFeature(fSet, startDate, sr.AttrRules, true);
                                SetDefaultValueToMandatoryAttribute(feature, m_attrTypeSet);
                                ConnectFeatureToNetElement(feature, bfSet);
                                countFeature++;
                            }
                            else
                            {
                                foreach (QuadriAttributeType attType in listAttributeNotValid)
                                {
                                    m_Logger.InfoFormat(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_AttributeValueIsNotValid, attType.Name, m_fTypeName);
                                }
                            }
                        }
                    }
                }
                return fSet;
            }
            finally
            {
                model.EndUpdate();
                if (countFeature > 0)
                {
                    m_Logger.InfoFormat(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPResultMessage, countFeature);
                }
                else
                {
                    m_Logger.InfoFormat(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NoFeaturesWereCreated);
                }
            }
        }

        #endregion
    }
}
