using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cyvovo.Core.Application;
using Cyvovo.Core.Log;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Responsible for running the AFP rules
    /// </summary>
    internal partial class AFPCreareFeatureFromDesignCurveRuleRunner : AFPFeatureRule
    {
        private IUserLog m_Logger;

        #region Public methods

        /// <summary>
        /// Get the name of the custom element.XmlName
        /// </summary>
        protected override string XmlTag
        {
            get
            {
                return "AFPCreareFeatureFromDesignCurveRuleRunner";
            }   
        }


        public AFPCreareFeatureFromDesignCurveRule InputData { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public AFPCreareFeatureFromDesignCurveRuleRunner() :
            base(0)
        {
            m_Logger = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }

        /// <summary>
        /// Creates data set to be used during feature creation from the selected features only
        /// </summary>
        /// <param name="model">Quadri document model</param>
        /// <param name="query">Quadri feature query</param>
        /// <returns>AFP data set</returns>
        public override AFPInputDataSet CreateInputDataSet(QuadriModel model, QuadriFeatureQuery query)
        {
            // Both the model and the query are needed to build from a selection; if either is
            // missing, the features shown in the Segment editor are used instead.
            if (model != null && query != null)
            {
                // create features from selected features
                return AFPInputDataSet.CreateFromQuery<AFPInputDataSet>(model, query);
            }

            // create features from the features shown in the Segment editor
            return AFPInputDataSet.CreateFromSegmentEditor<AFPInputDataSet>(AFPInputDataSet.CreationFlag.FeatureFromSegmentEditor);
        }

        /// <summary>
        /// Creates data set to be used during feature creation from the feature set
        /// </summary>
        /// <param name="fSet">Quadri feature set</param>
        /// <returns>AFP data set</returns>
        public override AFPInputDataSet CreateInputDataSet(QuadriFeatureSet fSet)
        {
            // A null set falls back to the Segment editor, the same as when no query is given
            // above.
            if (fSet == null)
            {
                // create features from the features shown in the Segment editor
                return AFPSegmentationInputDataSet.CreateFromSegmentEditor(AFPInputDataSet.CreationFlag.FeatureFromSegmentEditor);
            }
            else
            {
                return AFPInputDataSet.CreateFromQuery<AFPSegmentationInputDataSet>(fSet);
            }
        }

        /// <summary>
        /// Run the AFP Rule
        /// </summary>
        /// <param name="inputDataSet">The input data</param>
        /// <param name="startDate">The start date</param>
        /// <returns>The set of created/resulted features. NULL if something went wrong</returns>
        public override QuadriFeatureSet CreateFeatures(AFPInputDataSet inputDataSet, DateTime startDate)
        {
            QuadriFeatureSet fSet = inputDataSet.Features;
            // Both a null set and an empty set are logged as errors and end the run with null.
            if (fSet == null || fSet.Count == 0)
            {
                UserLogManager.GetLogger(GetType()).ErrorFormat(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_EmptyInput);
                return null;
            }

            QuadriModel model = inputDataSet.Model;
            QuadriFeatureTypeItem fType;
            if (!model.Project.FeatureTypes.TryGetValue(InputData.FeatureTypeId, out fType))
            {
                UserLogManager.GetLogger(GetType()).ErrorFormat(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_FTNotFound, InputData.FeatureTypeId);
                return null;
            }

            // This sets m_locType and m_locMemberType, which feature creation relies on later; the
            // run stops here when the feature type has no line extent.
            if (!CanCreateFeature(fType, out m_locType, out m_locMemberType))
            {
                UserLogManager.GetLogger(GetType()).ErrorFormat(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_FTypeDoesNotHaveLineExt, fType.Name);
                return null;
            }

            int featureCount = 0;
            QuadriFeatureSet createdSet = model.Project.GetEmptyFeatureSet();
            try
            {
                for (int i = 0; i < fSet.Count; i++)
                {
                    QuadriFeatureItem fs = fSet.GetItem(i);
                    if (fs != null)
                    {
                        FindCurveInAlignment(createdSet, fs, ref featureCount);
                    }

                }
            }
            finally
            {
                if (featureCount == 0)
                {
                    m_Logger.InfoFormat(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NoFeaturesWereCreated);
                }
                else
                {
                    m_Logger.InfoFormat(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPResultMessage, featureCount);
                }
            }
            // Returns an empty set, not null, when no arcs produced features; null is reserved for
            // invalid input or feature type.
            return createdSet;
        }

        #endregion

        /// <summary>
        /// Creates one feature per arc of every curve, with the arc radius as its attribute, and
        /// places it on the reference link found for that arc.
        /// </summary>
        private void CreateFeatureFromCurve(QuadriFeatureSet featureSet, QuadriCurveSet curveSet, QuadriLocationalAttributeSet locSet, ref int featureCount)
        {
            // A null curve set contributes nothing and leaves featureCount unchanged.
            if (curveSet == null)
            {
                return;
            }

            AFPAttributeRuleSet ruleSet = new AFPAttributeRuleSet();
            QuadriRefLink lastRefLink = null;
            for (int i = 0; i < curveSet.Count; i++)
            {
                QuadriCurve curve = curveSet.GetCurveAt(i);

                if (curve != null)
                {
                    QuadriArcSet arcs = curve.GetArcSet();
                    if (arcs != null)
                    {
                        for (int j = 0; j < arcs.Count; j++)
                        {
                            // The rule set is reused for every arc, so it must be emptied first;
                            // otherwise each new feature would also receive the radius rules of
                            // all previous arcs.
                            ruleSet.AttributeRules.Clear();
                            var arc = arcs.GetArcAt(j);
                            // create attribute rule
                            var rule = new AFPAttributeRule()
                            {
                                AttributeTypeId = InputData.ResultAttributeTypeId,
                                AttributeValue = new AFPAttributeValue(arc.Radius.ToString())
                            };
                            
                            ruleSet.AddAttributeRule(rule);

                            List<Tuple<double, double, QuadriDirection>> posSet = CreateLocationalSet(locSet, arc, ref lastRefLink);
                            NormalizeLocational(posSet);

                            // Arcs that cannot be placed on any reference link are skipped and
                            // produce no feature.
                            if (posSet.Count > 0)
                            {
                                QuadriFeatureItem fs2 = CreateFeature(featureSet, DateTime.Now, ruleSet, true);

                                // The count only grows when the locational link succeeds. A
                                // feature created here whose connection fails is not counted, but
                                // it stays in the feature set.
                                if (ConnectFeatureToLocational(fs2, posSet, lastRefLink))
                                {
                                    featureCount++;
                                }
                            }
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// Creates locational attributes using the provided locational attribute set
        /// </summary>
        /// <param name="locSet">An AFP locational structure</param>
        /// <param name="arc">the arc</param>
        /// <param name="reflink">The input reflink</param>
        /// <returns>A list of locational attributes values</returns>
        private List<Tuple<double, double, QuadriDirection>> CreateLocationalSet(QuadriLocationalAttributeSet locSet, Cyvovo.Core.Math.Arc2D arc, ref QuadriRefLink reflink)
        {
            List<Tuple<double, double, QuadriDirection>> locList = new List<Tuple<double, double, QuadriDirection>>();

            for (int i = 0; i < locSet.Count; i++)
            {
                QuadriBaseLocationalAttribute loc = locSet.GetLocationalAttributeAt(i);
                // The ref parameter is only updated when a usable link is found, so after the
                // loop it holds the link the returned positions belong to.
                QuadriRefLink link = GetReflink(loc);
                if (link != null)
                {
                    reflink = link;
                    // Only the last locational that resolves to a usable reference link is kept:
                    // each match clears the list, so earlier links are discarded even when their
                    // projection succeeded.
                    locList.Clear();
                    // Both ends are projected onto the same reference link, so one arc always
                    // yields at most one start/end pair on a single link.
                    var startPosition = reflink.ComputeRelativePosition(arc.StartPoint);
                    var endPosition = reflink.ComputeRelativePosition(arc.EndPoint);
                    // If either end does not project onto the link, no pair is added; because the
                    // list was already cleared, an earlier successful link no longer counts.
                    if (startPosition != null && endPosition != null)
                    {
                        // The direction is always Positive; start and end are stored in arc order,
                        // and NormalizeLocational is applied by the caller afterwards.
                        locList.Add(new Tuple<double, double, QuadriDirection>(startPosition.Value, endPosition.Value, QuadriDirection.Positive));
                    }
                }
            }
            return locList;
        }

        /// <summary>
        /// Return and reflink from a locational, if possible
        /// </summary>
        /// <param name="loc">The input locational</param>
        /// <returns>The reflink which has the locational</returns>
        private QuadriRefLink GetReflink(QuadriBaseLocationalAttribute loc)
        {
            if (loc != null)
            {
                switch (loc.LocationalAttributeType.ExtentType)
                {
                    case QuadriExtentType.LineNode:
                        {
                            QuadriListExtentAttribute a = (loc as QuadriListExtentAttribute);
                            QuadriLocationalAttributeList lineNodeList = (QuadriLocationalAttributeList)a.List;
                            // A line-node list is resolved through its first entry only; the
                            // remaining nodes are not inspected.
                            return GetReflink(lineNodeList.GetLocationalAttributeAt(0));
                        }
                    // Point locationals have no reference link to place a linear feature on, so
                    // they resolve to null.
                    case QuadriExtentType.Point:
                        break;
                    case QuadriExtentType.Line:
                        {
                            QuadriLineExtentAttribute a = (loc as QuadriLineExtentAttribute);
                            QuadriRefLink link = a.RefLink;
                            // Incomplete links are treated the same as a missing link, so the
                            // caller skips them.
                            if (link.IsIncomplete)
                            {
                                return null;
                            }
                            return link;
                        }
                    default:
                        break;
                }
            }
            return null;
        }
       
    }
}
