/*
 * Generates road-reference features over selected reference links. For each link it segments the
 * link's features that are valid at the start date, reads the road-system and stretch features
 * found on each segment, and fills one new road-reference feature per link. That feature gets
 * county and municipality numbers, from/to metres, category, status, number and section codes, and
 * is then tied to the link's locations. The public CreateFeatures walks the input links inside a
 * model update and calls the protected per-link overload, which calls ApplyAttributes for every
 * matching road-system feature. In the mode that handles only unnumbered roads, a dialog asks for
 * a starting number when none is set yet; the public numbering fields then carry that state across
 * links and later runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel.DataAnnotations;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Columns;

using Cyvovo.Core.Application;
using Cyvovo.Core.Log;
using Cyvovo.Core.Selection;
using Cyvovo.Beldalio.Core.UI.UserControls;
using Cyvovo.Core.UI.ValidationRules;
using Cyvovo.Beldalio.Core.SystemEditor;
using Cyvovo.Beldalio.Core.SystemEditor.CyvoVo.UI;
using Cyvovo.Core.UI.Context;
using Cyvovo.Core.Configuration;
using Cyvovo.Core.UI.Attributes;
using Cyvovo.Core.Application.Selection;

using Cyvovo.Beldalio.Core.AFP;
using Cyvovo.Beldalio.Core.UI.FeatureQueryControl;

using Cyvovo.Beldalio.Core.Configuration.Localization;
using Cyvovo.Beldalio.Core.Modeler.TopologyNetwork.Events;
using Cyvovo.Beldalio.Core.Modeler.TopologyNetwork.Dependency;



using Cyvovo.Beldalio.Core.Network;
using Cyvovo.Beldalio.Core.Network.Node;
using Cyvovo.Beldalio.Core.Network.IntermediateAssembly.IO;
using Cyvovo.Beldalio.Core.Network.SpatialModel;
using Cyvovo.Beldalio.Core.Network.Link;
using Cyvovo.CommonTools.Geometry;
using Cyvovo.Core.Math;
using Cyvovo.Beldalio.Core.Network.IntermediateAssembly.SpatialModel;

using Cyvovo.Beldalio.Core.LinearReferences;
using Cyvovo.Beldalio.Core.LinearReferences.IO;
namespace Cyvovo.Beldalio.Core.AFP
{
	/// <summary>
	/// Feature rule that builds road-reference features from segmented ref links, with its storage
	/// tag, input data set creation and attribute logic all defined here.
	/// </summary>
	public class VegreferanseAutoCreateRule2 : AFPFeatureRule
	{
        #region Variables


        /// <summary>
        /// User log resolved by both constructors from this class via reflection, so subclasses
        /// still log under this type; it reports empty input and the number of features made.
        /// </summary>
        protected IUserLog m_Logger;

        #endregion


        #region Constants


        /// <summary>
        /// The tag used in the storage file
        /// </summary>
        public const string TAG = "VegreferanseFeatureRule";

        /// <summary>
        /// VegReferanse
        /// </summary>
        public const int m_FTVegreferanse = 532;
        /// <summary>
        /// VegSystem
        /// </summary>
        public const int m_FTVegsystem = 915;
        /// <summary>
        /// Strekning
        /// </summary>
        public const int m_FTStrekning = 916;
        /// <summary>
        /// Fylke
        /// </summary>
        public const int m_FTFylke = 535;
        /// <summary>
        /// Kommune
        /// </summary>
        public const int m_FTKommune = 536;
      
        /// <summary>
        /// Kommune
        /// </summary>
        public const int m_ATKommune_Kommunenummer = 4584;

        /// <summary>
        /// Attribute ids read from the road-system feature on a segment: category, number and
        /// phase.
        /// </summary>
        public const int m_VS_Vegkategori = 11276;
        public const int m_VS_Vegnummer = 11277;
        public const int m_VS_Fase = 11278;

        /// <summary>
        /// Attribute ids on the stretch feature; ApplyAttributes reads the road-user group and the
        /// stretch number from it.
        /// </summary>
        public const int m_ST_Trafikantgruppe = 11289;
        public const int m_ST_Strekning = 11281;
        public const int m_ST_Delstrekning = 11284;
        public const int m_ST_Sekvens = 11282;

        /// <summary>
        /// Attribute ids written on the road-reference feature being created.
        /// </summary>
        public const int m_ATKommunenummer = 4592;
        public const int m_ATFylkesnummerr = 4591;
        public const int m_ATFraMeter = 4571;
        public const int m_ATTilMeter = 4572;
        public const int m_ATVegkategori = 4566;
        public const int m_ATVegnummer = 4568;
        public const int m_ATVegtype = 4574;
        public const int m_ATVegstatus = 4567;
        public const int m_ATVegtype_Vegarm = 5514;
        public const int m_ATVegstatusOver = 4570;
        public const int m_ATEnvegsregulering = 4707;
        public const int m_ATKonnekteringslenke = 4575;

        /// <summary>
        /// Further road-reference attribute ids: the main section takes the stretch number or the
        /// user value, and the other three always receive fixed enum ids in ApplyAttributes.
        /// </summary>
        public const int m_Hovedparsell = 4569;
        public const int m_Brkode1 = 4576;
        public const int m_Brkode2 = 4577;
        public const int m_Fellesvegkode = 4573;

  
        #endregion


        #region Properties


        /// <summary>
        /// The tag used in the storage file
        /// </summary>
        protected override string XmlTag
        {
            get
            {
                return TAG;
            }
        }


        #endregion


        #region Constructors


        /// <summary>
        /// Initializes a new instance of the <see cref="VegreferanseAutoCreateRule2"/> class.
        /// </summary>
        public VegreferanseAutoCreateRule2()
            : base(0)
        {
            m_Logger =  ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VegreferanseAutoCreateRule2"/> class.
        /// </summary>
        /// <param name="fTypeId">The feature type Id.</param>
        public VegreferanseAutoCreateRule2(int fTypeId)
            : base(fTypeId)
        {
     
            m_Logger = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
           
        }

      
        #endregion


        #region Functions


        /// <summary>
        /// Hands each selected ref link to the per-link overload, which does the work. Returns null
        /// when the input is not a segmentation data set, has no model or no links, or the target
        /// feature type is unknown or cannot be created; a cancelled number dialog ends the run.
        /// </summary>
        public override QuadriFeatureSet CreateFeatures(AFPInputDataSet inputDataSet, DateTime startDate)
        {
            // A failed cast gives null, so any input that is not a segmentation data set stops the
            // run at the check below.
            var segmentationDataSet = inputDataSet as AFPSegmentationInputDataSet;
            QuadriModel model = inputDataSet == null ? null : inputDataSet.Model;
            if (model == null || segmentationDataSet == null)
            {
                return null;
            }
            QuadriNetElementSet refLinkSet = inputDataSet.NetElements;
            if (refLinkSet == null || refLinkSet.Count == 0)
            {
                m_Logger.InfoFormat(Properties.Resources.AFP_NoRefLinkSelected);
                return null;
            }
            QuadriFeatureTypeItem targetFeatureType;
            // Looks up the configured feature type id; CanCreateFeature also fills m_locType and
            // m_locMemberType through its out parameters.
            if (!refLinkSet.Project.FeatureTypes.TryGetValue(m_fTypeId, out targetFeatureType)
                || !AFPFeatureRule.CanCreateFeature(targetFeatureType, out m_locType, out m_locMemberType))
            {
                return null;
            }

            int featureCount = 0;
            bool canceled = false;
            // Features are collected in a fresh, empty set from the project, which is returned
            // even when nothing was created.
            QuadriFeatureSet featureSet = model.Project.GetEmptyFeatureSet();
            try
            {
                // BeginUpdate and EndUpdate bracket all edits. EndUpdate sits in finally, so the
                // model leaves update mode even if a link throws, and the summary log is written
                // in either case.
                model.BeginUpdate();
                // The loop ends as soon as the per-link call sets canceled; features made on
                // earlier links stay in the returned set.
                for (int n = 0; n < refLinkSet.Count && !canceled; n++)
                {
                    QuadriRefLink refLink = refLinkSet.GetItem(n) as QuadriRefLink;
                    // Net elements that are not ref links fail the cast and are skipped, as are
                    // links flagged IsOutside or IsReadOnly.
                    if (refLink != null && !refLink.IsOutside && !refLink.IsReadOnly)
                    {
                        CreateFeatures(featureSet, refLink, startDate, segmentationDataSet, ref featureCount, ref canceled);
                    }
                }
            }
            finally
            {
                model.EndUpdate();
                if (featureCount == 0)
                {
                    m_Logger.InfoFormat(Properties.Resources.AFP_NoFeaturesWereCreated);
                }
                else
                {
                    m_Logger.InfoFormat(Properties.Resources.AFPResultMessage, featureCount);
                }
            }
            return featureSet;
        }

        /// <summary>
        /// State for manual numbering. UserVegNumber stays null until the dialog fills it; after
        /// that each ApplyAttributes call writes it and adds UserVegNumberInc. For example, a start
        /// of 100 with the default -1 gives 100, 99, 98. Nothing in this class resets it, so later
        /// runs keep counting.
        /// </summary>
        public int UserVegNumberInc = -1;
        public int UserHovedparsell = 1;
        /// <summary>
        /// When true, only road-system features without a road number are handled, and the number
        /// comes from the user instead.
        /// </summary>
        public bool ApplyWhenNoNumber = false;
        public int? UserVegNumber = null;
        public int UserHovedparsellInc = 0;
        /// <summary>
        /// Builds the linear reference system named "Nvdb.RoadReference" for the model's project;
        /// ApplyAttributes calls this on each call and falls back to link length when it yields
        /// null.
        /// </summary>
        private static Cyvovo.Beldalio.Core.LinearReferences.LinearReferenceSystem GetLinearReferenceSystem(QuadriModel model)
        {
            return Cyvovo.Beldalio.Core.LinearReferences.LinearReferenceSystemManager.MakeLinearReferenceSystem(model.Project, "Nvdb.RoadReference");
        }
        /// <summary>
        /// Polygon cache keyed by int, handed to GetMunicipalityFromKommune for every link and kept
        /// for the life of the rule instance.
        /// </summary>
        protected Dictionary<int, List<Polygon2D>> m_PolygonCache = new Dictionary<int, List<Polygon2D>>();
        /// <summary>
        /// Writes every road-reference attribute from one road-system feature, its optional stretch
        /// feature, the link and the municipality number. It is called once per matching road
        /// system, so on a shared feature the last call's values remain.
        /// </summary>
        protected void ApplyAttributes(QuadriFeatureItem vegreferanse, QuadriRefLink refLink, QuadriRefLinkPart refLinkPart, QuadriFeatureItem veg, QuadriFeatureItem strekningFeature, int municipality)
        {
            int? vegKategori = FeatureUtils.GetEnumValueId(veg, m_VS_Vegkategori);
            int? vegNummer = FeatureUtils.GetIntValue(veg, m_VS_Vegnummer);
            int? vegFase = FeatureUtils.GetEnumValueId(veg, m_VS_Fase);
            // In manual-number mode a numbered road system is left alone; the per-link loop
            // already skips these, so this also guards other callers.
            if (vegNummer != null && ApplyWhenNoNumber) return;    

            // Municipality/fylke ,strekning og kommune  

            if(municipality > 0)
            {
                // The number is padded to four digits and split in two. For example, 301 gives
                // "0301", so the county is 3 and the municipality is 1; 1234 gives 12 and 34.
                string strMun = string.Format("{0:D4}", municipality);

                string strFylkesnr = strMun.Substring(0, 2);
                string strKommunenr = strMun.Substring(2, 2);
                FeatureUtils.SetIntAttribute(vegreferanse, m_ATFylkesnummerr, Int32.Parse(strFylkesnr));
                FeatureUtils.SetIntAttribute(vegreferanse, m_ATKommunenummer, Int32.Parse(strKommunenr));
            }
            else
            {
                FeatureUtils.SetIntAttribute(vegreferanse, m_ATKommunenummer, 0);
                FeatureUtils.SetIntAttribute(vegreferanse, m_ATFylkesnummerr,  0);
            }

            // Fra og til meter
            
            bool referenceCreated = false;

            // From/to metres come from the link's linear references when any exist.
            LinearReferences.LinearReferenceSystem lrs = GetLinearReferenceSystem(refLink.Model);
            if (lrs != null)
            {
                var references = lrs.FindLinearReferences(refLink, true);
                if(references!= null && references.Count>0)
                {
                    referenceCreated = true;
                    // Uses the first reference's start offset and the last reference's end offset,
                    // rounded; 12.4 and 87.6 give 12 and 88.
                    FeatureUtils.SetIntAttribute(vegreferanse, m_ATFraMeter, (int)System.Math.Round(references.First().FromOffset));
                    FeatureUtils.SetIntAttribute(vegreferanse, m_ATTilMeter, (int)System.Math.Round(references.Last().ToOffset));
                }
            }

            if(!referenceCreated)
            {
                // Without a linear reference the span runs from 0 to the link's rounded length.
                FeatureUtils.SetIntAttribute(vegreferanse, m_ATFraMeter, 0);
                FeatureUtils.SetIntAttribute(vegreferanse, m_ATTilMeter, (int)System.Math.Round(refLink.Length));
            }



            // Vegkategory
            int vegKategorUnder = 0;
            // Maps the road-system category id to the road-reference category id; a null or
            // unmatched category leaves the attribute untouched.
            switch (vegKategori)
            {
                //Europaveg
                case 19024: vegKategorUnder = 5492; break;
                //Riksveg
                case 19025: vegKategorUnder = 5493; break;
                //Fylkesveg
                case 19026: vegKategorUnder = 5494; break;
                // Kommunveg
                case 19027: vegKategorUnder = 5495; break;
                // Skogsvegar
                case 19028: vegKategorUnder = 5496; break;
                // Traktorveg
                case 19029: vegKategorUnder = 5497; break;

            }
            if (vegKategorUnder != 0)
            {
                FeatureUtils.SetEnumAttributeId(vegreferanse, m_ATVegkategori, vegKategorUnder);
            }

            // Vegstatus
            int vegstatus = 0;
            int vegStatusOver = 0;
            // Only two phase values set a status; any other phase, or none, falls through to the
            // default written below.
            if (vegFase != null)
            {
                //Eksisterende
                if (vegFase.Value == 19030)
                {
                    vegstatus = 12986;
                }
                // Planlagt ferdig om 2 år
                else if (vegFase.Value == 19032)
                {
                    vegstatus = 5499;
                }

            }
            //check area
            if (strekningFeature != null)
            {
                // A stretch with this road-user group overrides the phase-based status and also
                // sets the upper status.
                int? trafillDesc = FeatureUtils.GetEnumValueId(strekningFeature, m_ST_Trafikantgruppe);
                // Traktorvegar i skog og utmark
                if (trafillDesc == 19037)
                {
                    vegstatus = 12159;
                    // In forest
                    vegStatusOver = 12161;
                }

            }


            // Zero means nothing matched above, so the fixed default ids are written; each call
            // therefore sets both status attributes.
            if (vegstatus != 0)
            {
                FeatureUtils.SetEnumAttributeId(vegreferanse, m_ATVegstatus, vegstatus);
            }
            else
            {
                FeatureUtils.SetEnumAttributeId(vegreferanse, m_ATVegstatus, 5499);
            }
            if (vegStatusOver == 0)
            {
                FeatureUtils.SetEnumAttributeId(vegreferanse, m_ATVegstatusOver, 5506);
            }
            else
            {
                FeatureUtils.SetEnumAttributeId(vegreferanse, m_ATVegstatusOver, vegStatusOver);
            }

            // Vegnummer  og Hovedparselll
            if (!ApplyWhenNoNumber)
            {
                // Automatic mode copies the road-system number when present and leaves the
                // attribute untouched otherwise.
                if (vegNummer != null)
                {
                    FeatureUtils.SetIntAttribute(vegreferanse, m_ATVegnummer, vegNummer.Value);
                }

                if (strekningFeature != null)
                {
                    int? strekning = FeatureUtils.GetIntValue(strekningFeature, m_ST_Strekning);
                    if (strekning != null)
                    {
                        // The main section is the absolute stretch number, written only if it has
                        // at most three digits; -45 gives 45, while 1200 is not written.
                        int hovedparsell = System.Math.Abs(strekning.Value);
                        if (hovedparsell.ToString().Length <= 3)
                            vegreferanse.Attributes.EnsureAttribute(m_Hovedparsell).SetValue(hovedparsell);
                    }

                }
            }
            else
            {
                // Manual mode writes the current user number and then advances it by the
                // increment, so later calls and later links see the next number.
                FeatureUtils.SetIntAttribute(vegreferanse, m_ATVegnummer, UserVegNumber.Value);
                UserVegNumber = UserVegNumber + UserVegNumberInc;
                // The user's main section value is written as is, under the same three-digit
                // limit.
                if (UserHovedparsell.ToString().Length <= 3)
                    vegreferanse.Attributes.EnsureAttribute(m_Hovedparsell).SetValue((int)UserHovedparsell);
            }

            // Brkode
            FeatureUtils.SetEnumAttributeId(vegreferanse, m_Brkode1, 5519);
            FeatureUtils.SetEnumAttributeId(vegreferanse, m_Brkode2, 5523);
            // Fellesvegkode
            FeatureUtils.SetEnumAttributeId(vegreferanse, m_Fellesvegkode, 5510);
            // Vegtype
            FeatureUtils.SetEnumAttributeId(vegreferanse, m_ATVegtype, 5513);
            // Envegsregulering
            FeatureUtils.SetEnumAttributeId(vegreferanse, m_ATEnvegsregulering, 5778);
            // Konnekteringslenke
            FeatureUtils.SetEnumAttributeId(vegreferanse, m_ATKonnekteringslenke, 5517);

            // The connection attribute already holds the fixed id; a known link part then decides
            // it, with External keeping 5517 and any other part type getting 5518.
            if (refLinkPart != null)
            {
                if (refLinkPart.RefLinkPartType == QuadriRefLinkPartType.External)
                {
                    FeatureUtils.SetEnumAttributeId(vegreferanse, m_ATKonnekteringslenke, 5517);

                }
                else
                {
                    FeatureUtils.SetEnumAttributeId(vegreferanse, m_ATKonnekteringslenke, 5518);

                }
            }
           

        }


        /// <summary>
        /// Handles one ref link. It segments the link's features, turns the segments into
        /// locations, creates at most one road-reference feature for the link, fills it from each
        /// road system found, and connects it to those locations. It sets canceled when the number
        /// dialog is dismissed or returns invalid values.
        /// </summary>
        protected virtual void CreateFeatures(QuadriFeatureSet featureSet, QuadriRefLink refLink,
                    DateTime startDate, AFPSegmentationInputDataSet inputDataSet, ref int featureCount, ref bool canceled)
        {

            // Find all features on the refLink.
            Cyvovo.Beldalio.Core.UI.SegmentEditor.SegmentationWithLinkAlgorithm segmentationAlgorithm
                = new Cyvovo.Beldalio.Core.UI.SegmentEditor.SegmentationWithLinkAlgorithm(refLink);
            // Only features valid at startDate are fed to the segmentation.
            QuadriFeatureSet allFeatures = refLink.GetAllFeatures();
            for (int i = 0; i < allFeatures.Count; i++)
            {
                QuadriFeatureItem f = allFeatures.GetItem(i);

                if (IsValidDateFeature(f, startDate))
                {
                    segmentationAlgorithm.Add(f);
                }
            }

            //Segmentation and filter out where two specified features supposed to locate on dont.
            Cyvovo.Beldalio.Core.UI.SegmentEditor.SegmentInfor[] segInforArray = segmentationAlgorithm.GetResult();
            // Segments whose link part is not valid at startDate are dropped before any further
            // use.
            segInforArray = segInforArray.Where(s => IsValidDateRefLinkPart(s.RefLinkPart, startDate)).ToArray();
            // The input data set is given the current link before municipality and locations are
            // worked out.
            inputDataSet.CurrentRefLink = refLink;

            // Municipality number from the polygons covering the link; a value of zero or less
            // makes ApplyAttributes write zero county and municipality numbers.
            int municipality = FeatureUtils.GetMunicipalityFromKommune(refLink, m_PolygonCache);

            List<System.Tuple<double, double, QuadriDirection>> locationals = new List<System.Tuple<double, double, QuadriDirection>>();
            // No segments left means no feature for this link.
            if (segInforArray == null || segInforArray.Length == 0) return;
            QuadriFeatureItem mainfeature = null;

            // convert segment to locationals
            locationals = SegmentsToLocational(segInforArray, startDate);
            // Locations are built from the segments and normalized; if none remain, the link is
            // skipped before any feature is created or any dialog is shown.
            NormalizeLocational(locationals);
            if (locationals.Count == 0)
                return;


            //create features for every segment
            foreach (var segInfo in segInforArray)
            {
                // A segment is used only if it carries a road-system feature, has no
                // road-reference feature valid at startDate yet, and its link part is valid.
                if (segInfo.m_features.Count() == 0)
                    continue;
                if (!(segInfo.m_features.ContainsKey(m_FTVegsystem)))
                    continue;
                if (GetFeature(segInfo, m_FTVegreferanse, startDate)!=null)
                    continue;
                if (!IsValidDateRefLinkPart(segInfo.RefLinkPart, startDate))
                    continue;
         
                List<QuadriFeatureItem> temp = new List<QuadriFeatureItem>();
                // TryGetValue replaces the empty list, and a null entry is skipped.
                segInfo.m_features.TryGetValue(m_FTVegsystem, out temp);
                if (temp == null)
                    continue;
                foreach (QuadriFeatureItem vegSystem in temp)
                {
                    // Road systems without a category attribute are ignored.
                    if (!(vegSystem.Attributes.ContainsAttribute(m_VS_Vegkategori)))
                        continue;

                    int? vegNummer = FeatureUtils.GetIntValue(vegSystem, m_VS_Vegnummer);
                    if (vegNummer != null && ApplyWhenNoNumber)
                        continue;
                    
                    QuadriFeatureItem strekning = GetFeature(segInfo, m_FTStrekning, startDate);
                    // The dialog appears only in manual mode and only when no starting number
                    // exists yet. Closing it without OK, or giving values that GetValues rejects,
                    // cancels the whole run.
                    if (ApplyWhenNoNumber && UserVegNumber == null)
                    {
                        VegNumberDialog dialog = new VegNumberDialog();
                        if (dialog.ShowDialog() != DialogResult.OK)
                        {
                            canceled = true;
                            break;
                        }
                        int userVegNumber = 0;
                        if (!dialog.GetValues(ref  userVegNumber, ref UserVegNumberInc, ref UserHovedparsell, ref  UserHovedparsellInc))
                        {
                            canceled = true;
                            break;
                        }
                        UserVegNumber = userVegNumber;
                    }
                

                    // One road-reference feature per link, created on the first matching road
                    // system and dated from startDate. Each further match calls ApplyAttributes on
                    // the same feature, overwriting earlier values.
                    if (mainfeature == null)
                    {
                        mainfeature = featureSet.CreateNewFeature(m_FTVegreferanse);
                        featureCount += 1;
                        mainfeature.VersionStartDate = startDate;
                    }
                    ApplyAttributes(mainfeature, refLink, segInfo.RefLinkPart, vegSystem, strekning, municipality);


                }


                // Leaves the segment loop after a cancel; a feature already created for this link
                // is still connected below.
                if (canceled)
                    break;
            }


            // The feature is tied to the link's normalized locations only when one was made.
            if (locationals.Count > 0 && mainfeature != null)
                ConnectFeatureToLocational(mainfeature, locationals, refLink);

        }

     


        /// <summary>
        /// With both a model and a query the input is built from the query; otherwise it comes from
        /// the segment editor with the DontNeedFeature flag.
        /// </summary>
        public override AFPInputDataSet CreateInputDataSet(QuadriModel model, QuadriFeatureQuery query)
        {
            if (model != null && query != null)
            {
                return AFPInputDataSet.CreateFromQuery<AFPSegmentationInputDataSet>(model, query);
            }
            else
            {
                return AFPSegmentationInputDataSet.CreateFromSegmentEditor(
                    AFPInputDataSet.CreationFlag.DontNeedFeature);
            }
        }

        /// <summary>
        /// A null feature set falls back to the segment editor; otherwise the input is built from
        /// the given set.
        /// </summary>
        public override AFPInputDataSet CreateInputDataSet(QuadriFeatureSet fSet)
        {
            if (fSet == null)
            {
                return AFPSegmentationInputDataSet.CreateFromSegmentEditor(
                    AFPInputDataSet.CreationFlag.DontNeedFeature);
            }
            else
            {
                return AFPInputDataSet.CreateFromQuery<AFPSegmentationInputDataSet>(fSet);
            }
        }

        #endregion
       
    }
}
