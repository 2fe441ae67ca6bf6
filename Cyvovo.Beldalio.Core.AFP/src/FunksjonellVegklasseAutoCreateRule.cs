/*
 * Creates features of type 821 along reference links and sets each one's Vegklasse enum attribute
 * from the road-system and side-facility features found on the link. There are two entry points:
 * one takes an AFP segmentation input data set and the other takes a net element query. Both check
 * the type given by m_fTypeId, store its name and attribute types, and call CreateFeatures once
 * per usable link between model.BeginUpdate and EndUpdate. For each link, the dated features are
 * split into segments, the segments become locations, and one new feature is classified segment by
 * segment and then connected to those locations.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Cyvovo.Beldalio;
using Cyvovo.Beldalio.Core.UI.SegmentEditor;
using Cyvovo.Core.Log;
using Cyvovo.Beldalio.Core.Misc;
using System.Reflection;
using Cyvovo.Core;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Core.Application;


namespace Cyvovo.Beldalio.Core.AFP
{
	/// <summary>
	/// Rule that adds at most one new type 821 feature per qualifying link; featureCount tracks how
	/// many were added across a run.
	/// </summary>
	public class FunksjonellVegklasseAutoCreateRule : AFPFeatureRule
	{
		private IUserLog m_Logger;
		/// <summary>
		/// Attribute types of the rule's feature type, refreshed at the start of each run before
		/// any link is handled.
		/// </summary>
		private QuadriAttributeTypeSet m_attrTypeSet;

		public const string TAG = "FunksjonellVegklasseFeatureRule";
		protected override string XmlTag
		{
			get { return TAG; }
		}

		/// <summary>
		/// Ids compared with feature types, attribute types and enum values read from the project;
		/// the trailing notes give the attribute kind that the matching helper expects.
		/// </summary>
		private const int m_FunksjonellVegklasseFTID = 821;
		private const int m_VegsystemFTID = 915;
		private const int m_VegklasseAttributeID = 9338;	//EnumAttribute
		private const int m_VegkategoriAttributeID = 11276;	//EnumAttribute
		private const int m_VegnummerAttributeID = 11277;	//IntAttribute
		private const int m_VegTypeLinkAttributeID = 11426; //EnumAttribute
		/// <summary>
		/// Enum value ids compared with the Vegkategori attribute of a road-system feature.
		/// </summary>
		private const int m_Skogsveg = 19029;
		private const int m_Riksveg = 19025;
		private const int m_PrivatVeg = 19028;
		private const int m_KommunalVeg = 19027;
		private const int m_Fylkesveg = 19026;
		private const int m_Europaveg = 19024;
		private const string m_EnkelBilveg = "Enkel bilveg";
		private const string m_Rampe = "Rampe";
		private const string m_Rundkjøring = "Rundkjøring";
		private const string m_KanalisertVeg = "Kanalisert veg";
		/// <summary>
		/// VegType enum value ids on link parts; the commented list in CheckRefLink gives the text
		/// for each.
		/// </summary>
		private const int m_Enkel_bilveg_Id = 19288;
		private const int m_Kanalisert_veg_Id = 19287;
		private const int m_Rampe_Id = 19289;
		private const int m_Rundkjøring_Id = 19290;
		private const int m_Bilferje_Id = 19291;
		private const int m_Gatetun_Id = 19300;
		/// <summary>
		/// Feature type id whose presence on a segment decides the class before any road-system
		/// feature is checked.
		/// </summary>
		private const int m_SideanleggFT = 920;
		private string m_fTypeName = string.Empty;

		/// <summary>
		/// Conditions filled by InitAttributeValueCondition when the rule is built.
		/// </summary>
		public List<AFPSpecialAttributeValueCondition> AttributeValueCondition = new List<AFPSpecialAttributeValueCondition>();

		/// <summary>
		/// The field initializer has just created an empty list, so the conditions are filled on
		/// every construction.
		/// </summary>
		public FunksjonellVegklasseAutoCreateRule()
			: base (0)
		{
			m_Logger = Cyvovo.Core.Application.ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
			if (AttributeValueCondition.Count <= 0)
			{
				InitAttributeValueCondition();
			}
		}

		/// <summary>
		/// Same setup as the parameterless constructor, but the base gets the supplied feature type
		/// id.
		/// </summary>
		public FunksjonellVegklasseAutoCreateRule(int fTypeId)
			: base(fTypeId)
		{
			m_Logger = Cyvovo.Core.Application.ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
			if (AttributeValueCondition.Count <= 0)
			{
				InitAttributeValueCondition();
			}
		}

		//Bruker egen inputdataset.
		public override AFPInputDataSet CreateInputDataSet(QuadriModel model, QuadriFeatureQuery query)
		{
			// A query needs a model to resolve against, so it is only used when both are present;
			// otherwise the current segment editor selection is used and no feature is required.
			if (model != null && query != null)
			{
				return AFPInputDataSet.CreateFromQuery<AFPSegmentationInputDataSet>(model, query);
			}
			else
			{
				return AFPSegmentationInputDataSet.CreateFromSegmentEditor(AFPInputDataSet.CreationFlag.DontNeedFeature);
			}
		}

		//Bruker egen inputdataset.
		public override AFPInputDataSet CreateInputDataSet(QuadriFeatureSet fSet)
		{
			// A null set falls back to the segment editor selection, as the other overload does.
			if (fSet == null)
			{
				return AFPSegmentationInputDataSet.CreateFromSegmentEditor(AFPInputDataSet.CreationFlag.DontNeedFeature);
			}
			else
			{
				return AFPInputDataSet.CreateFromQuery<AFPSegmentationInputDataSet>(fSet);
			}
		}


		public override AFPAttributeRuleSet DefAttrSet
		{
			get
			{
				// Creates an empty rule set in the backing field on first read and then defers to
				// the base getter.
				if (m_defAttrSet == null)
				{
					m_defAttrSet = new AFPAttributeRuleSet();
				}
				return base.DefAttrSet;
			}
			set
			{
				base.DefAttrSet = value;
			}
		}

		/// <summary>
		/// Entry point for an AFP input data set. It returns null without logging a summary when
		/// the model, the segmentation data set, the links or the feature type are missing. Once
		/// the try block starts, the finally block logs either the count or a no-features message.
		/// </summary>
		public override QuadriFeatureSet CreateFeatures(AFPInputDataSet inputDataSet, DateTime startDate)
		{
			int featureCount = 0;

			AFPSegmentationInputDataSet _inputDataSet = inputDataSet as AFPSegmentationInputDataSet;

			QuadriModel model = inputDataSet == null ? null : inputDataSet.Model;

			// The cast yields null for any other input data set type, which ends the run here.
			if (model == null || _inputDataSet == null)
			{
				return null;
			}

			if (inputDataSet == null)
			{
				return null;
			}
			QuadriNetElementSet nets = inputDataSet.NetElements;

			if (nets == null || nets.Count == 0)
			{
				m_Logger.InfoFormat(Resources.AFP_NoRefLinkSelected);
				return null;
			}

			QuadriFeatureTypeItem fType;

			// The project must define the type named by m_fTypeId, and CanCreateFeature must
			// accept it; it also fills the location types used later.
			if (!nets.Project.FeatureTypes.TryGetValue(m_fTypeId, out fType))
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
				// Updates are batched until EndUpdate in the finally block, which runs even when a
				// link throws.
				model.BeginUpdate();

				QuadriFeatureSet features = model.Project.GetEmptyFeatureSet();

				for (int i = 0; i < nets.Count; i++)
				{
					QuadriRefLink refLink = nets.GetItem(i) as QuadriRefLink;
					// Only whole links are handled; the same link is never visited twice unless
					// the set lists it twice.
					if (refLink != null && refLink.TopologyLevel <= 0) // net element is not a link part
					{
						if (refLink != null)
						{
							if (refLink.IsOutside || refLink.IsReadOnly)
							{
								m_Logger.DebugFormat("The link {0} is readonly or outside", m_fTypeId);
								continue;
							}
							// Links that already hold a feature valid at startDate are skipped, so
							// repeated runs do not stack features.
							if (!IsAvailableLocation(refLink, startDate))
							{
								m_Logger.DebugFormat("There are existing features of {0}", m_fTypeId);
								continue;
							}
							// featureCount is passed by reference, so the summary in the finally
							// block sees every feature added by the per-link call.
							CreateFeatures(features, refLink, startDate, _inputDataSet, ref featureCount);

						}
					}
				}
				return features;
			}
			finally
			{
				model.EndUpdate();
				// Example: three links that qualify give a count of 3 and the result message; if
				// none qualify, the fatal no-features message is logged instead.
				if (featureCount > 0)
				{
					m_Logger.InfoFormat(Resources.AFPResultMessage, featureCount);
				}
				else
				{
					m_Logger.FatalFormat(Resources.AFP_NoFeaturesWereCreated);
				}
			}
		}

		/// <summary>
		/// Returns true when any part of the link has a VegType value among the six listed ids.
		/// Links without such a part, for example one with no VegType attribute at all, get no
		/// feature.
		/// </summary>
		private bool CheckRefLink(QuadriRefLink refLink)
		{
			/*
			<Symbol Id="19288" Text="Enkel bilveg" />
			<Symbol Id="19287" Text="Kanalisert veg" />
			<Symbol Id="19289" Text="Rampe" />
			<Symbol Id="19290" Text="Rundkjøring" />
			<Symbol Id="19291" Text="Bilferje" />
			<Symbol Id="19300" Text="Gatetun" />
			*/
			List<int> lst = new List<int>() { 
				m_Enkel_bilveg_Id, 
				m_Kanalisert_veg_Id, 
				m_Rampe_Id, 
				m_Rundkjøring_Id, 
				m_Bilferje_Id, 
				m_Gatetun_Id };
			var rlp_st = refLink.GetRefLinkParts();
			for (int j = 0; j < rlp_st.Count; j++)
			{
				var att_st = rlp_st.GetItem(j).Attributes;
				for (int i = 0; i < att_st.Count; i++)
				{
					var attValue = att_st.GetAttributeAt(i);
					if (attValue.AttributeType.Id == m_VegTypeLinkAttributeID)
					{
						var enumAttribute = attValue as QuadriEnumAttribute;
						// IndexOf returns -1 for values outside the list, so only those six ids
						// pass.
						if (lst.IndexOf(enumAttribute.ValueId) >= 0)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first VegType value id found on the part, or -1 when the part has none.
		/// </summary>
		private int GetTypeVegValueId(QuadriRefLinkPart part)
		{
			var att_st = part.Attributes;
			for (int i = 0; i < att_st.Count; i++)
			{
				var attValue = att_st.GetAttributeAt(i);
				if (attValue.AttributeType.Id == m_VegTypeLinkAttributeID)
				{
					return (attValue as QuadriEnumAttribute).ValueId;
				}
			}
			// -1 never equals m_Gatetun_Id, so a part without VegType goes on to the category
			// checks.
			return -1;
		}

		/// <summary>
		/// EnsureAttribute is used so that the attribute exists before its value is written;
		/// repeated calls overwrite the same attribute.
		/// </summary>
		private void SetEnumAttributeId(QuadriFeatureItem feature, int attId, int valueId)
		{
			var att = feature.Attributes.EnsureAttribute(attId) as QuadriEnumAttribute;
			att.ValueId = valueId;
		}

		private void SetIntAttribute(QuadriFeatureItem feature, int attId, int value)
		{
			var att = feature.Attributes.EnsureAttribute(attId) as QuadriIntAttribute;
			att.Value = value;
		}
		/// <summary>
		/// Returns null both when the attribute is absent and when it is not an int attribute. A
		/// null compared with == against any constant is false, so the caller then takes no branch.
		/// </summary>
		public int? GetIntValue(QuadriFeatureItem feature, int attId)
		{
			if (feature.Attributes.ContainsAttribute(attId))
			{
				var att = feature.Attributes.GetAttribute(attId) as QuadriIntAttribute;
				if (att != null)
				{
					return att.Value;
				}
			}
			return null;
		}
		public int? GetEnumValueId(QuadriFeatureItem feature, int attId)
		{
			if (feature.Attributes.ContainsAttribute(attId))
			{
				var att = feature.Attributes.GetAttribute(attId) as QuadriEnumAttribute;
				if (att != null)
				{
					return att.ValueId;
				}
			}
			return null;
		}

		/// <summary>
		/// Per-link work for the input-data-set path. It also records the current link and each
		/// segment's relative range on the input data set. It adds nothing when type 821 is not
		/// defined, the link fails CheckRefLink, no dated segment remains, or no location survives
		/// normalisation.
		/// </summary>
		public void CreateFeatures(QuadriFeatureSet featureSet, QuadriRefLink refLink, DateTime startDate, AFPSegmentationInputDataSet inputDataSet, ref int featureCount)
		{
			QuadriFeatureTypeItem fType = null;

			if (!featureSet.Project.FeatureTypes.TryGetValue(m_FunksjonellVegklasseFTID, out fType))
			{
				return;
			}

			if (!CheckRefLink(refLink))
			{
				m_Logger.DebugFormat("The link {0} is not valid", refLink.NetElementId);
				return;
			}

			QuadriFeatureSet refLinks = refLink.GetAllFeatures();

			// Every feature on the link that is valid at startDate goes into the segmentation,
			// which splits the link into segments with the features covering each stretch.
			SegmentationWithLinkAlgorithm algorithm = new SegmentationWithLinkAlgorithm(refLink);

			for (int i = 0; i < refLinks.Count; i++)
			{
				var f = refLinks.GetItem(i);
				if (IsValidDateFeature(f, startDate))
				{
					algorithm.Add(f);
				}
			}

			var results = algorithm.GetResult();
			// Segments whose link part is not valid at startDate are dropped before locations are
			// built.
			results = results.Where(s => IsValidDateRefLinkPart(s.RefLinkPart, startDate)).ToArray();

			inputDataSet.CurrentRefLink = refLink;

			if (results == null || results.Length == 0)
			{
				m_Logger.DebugFormat("The link {0} has no feature", refLink.NetElementId);
				return;
			}
			refLink.GetRefLinkParts();

			// The locations come from all remaining segments, including those later skipped during
			// classification, so the feature covers the whole valid stretch.
			var locarions = SegmentsToLocational(results, startDate);
			NormalizeLocational(locarions);
			if (locarions.Count == 0)
			{
				return;
			}

			// The new feature is counted as soon as it is created, before any class is set.
			QuadriFeatureItem shape = featureSet.CreateNewFeature(m_FunksjonellVegklasseFTID);
			shape.VersionStartDate = startDate;
			featureCount++;

			// All segments write to the same feature, so the class set by the last segment that
			// reaches a branch is the one that remains. Example: a Europaveg segment followed by a
			// side-facility segment leaves 13067.
			foreach (var segment in results)
			{
				// Updated before the checks below, so skipped segments also move the recorded
				// range.
				inputDataSet.StartLoc = segment.RelFrom;
				inputDataSet.EndLoc = segment.RelTo;

				if(!IsValidDateRefLinkPart(segment.RefLinkPart, startDate))
				{
					continue;
				}
				// Segments already covered by a type 821 feature at startDate leave the class
				// untouched.
				if (GetFeature(segment, m_FunksjonellVegklasseFTID, startDate) != null)
				{
					continue;
				}
				int typValueId = -1;

				var refPart = segment.RefLinkPart;
				if (refPart != null)
				{
					typValueId = GetTypeVegValueId(refPart);
				}


				//Riksveg, Europaveg, Et system som ikke er Riks- eller Europaveg, men med Vegtype Gatetun eller Sideanlegg.

				//Som regel er det gate- og sideanlegg som har den dårligste vegklassen selv om de er en del av et vegsystem. 
				//Egentlig skulle antagelig de være i en egen Vegklasse, men foreløpig har vi ikke sluppet til at 
				//så nye Vegklasser skal kunne føres på jordforskriftene.

				if (GetFeature(segment, m_SideanleggFT, startDate) != null) //Sideanlegg
				{
					// A side-facility feature sets 13067 and stops further checks for this
					// segment, even when a road system is also present.
					SetEnumAttributeId(shape, m_VegklasseAttributeID, 13067);
					continue;
				}
				var vSystem = GetFeature(segment, m_VegsystemFTID, startDate);

				// A segment with neither a side-facility feature nor a road system sets nothing.
				if (vSystem != null)
				{
					// A Gatetun link part takes 13067 whatever the road category.
					if (typValueId == m_Gatetun_Id)
					{
						SetEnumAttributeId(shape, m_VegklasseAttributeID, 13067);
					}
					else
					{
						// Categories other than the five listed, or a missing category, set
						// nothing.
						int? vegKat = GetEnumValueId(vSystem, m_VegkategoriAttributeID);
						if (vegKat == m_Europaveg)
						{
							SetEnumAttributeId(shape, m_VegklasseAttributeID, 13060);
						}
						else if (vegKat == m_Riksveg)
						{
							SetEnumAttributeId(shape, m_VegklasseAttributeID, 13061);
						}
						else if (vegKat == m_KommunalVeg)
						{
							SetEnumAttributeId(shape, m_VegklasseAttributeID, 13066);
						}
						else if (vegKat == m_Skogsveg || vegKat == m_PrivatVeg)
						{
							SetEnumAttributeId(shape, m_VegklasseAttributeID, 13067);
						}
						else if (vegKat == m_Fylkesveg)
						{
							var num = GetIntValue(vSystem, m_VegnummerAttributeID);
							// The digit count of the road number picks the class. Example: 1234
							// gives "1234", length 4, so 13065; 250 gives length 3, so 13063; a
							// missing number also gives 13063.
							if (num.HasValue && num.ToString().Length >= 4)
							{
								SetEnumAttributeId(shape, m_VegklasseAttributeID, 13065);
							}
							else
							{
								SetEnumAttributeId(shape, m_VegklasseAttributeID, 13063);
							}
						}
					}
				}
			}
			// Locations are connected after classification, using the list built before the loop.
			ConnectFeatureToLocational(shape, locarions, refLink);
		}

		/// <summary>
		/// Groups (link type, road category, optional pair of bounds) under an index from 0 to 8,
		/// one group for each heading below. The Kanalisert veg group covers Europaveg and Riksveg,
		/// and each later group covers the Enkel bilveg, Rampe and Rundkjøring types.
		/// </summary>
		private void InitAttributeValueCondition()
		{
			//Europaveg, Riksveg -> Kanalisert veg
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(0, m_Kanalisert_veg_Id, m_Europaveg));

			// Groups 0 and 6 to 8 pass no bounds; groups 1 to 5 pass null or 99, 100 or 1000 as
			// the last two arguments.
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(0, m_Kanalisert_veg_Id, m_Riksveg));

			//Kategori 2
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(1, m_Enkel_bilveg_Id, m_Riksveg, null, 100));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(1, m_Rampe_Id, m_Riksveg, null, 100));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(1, m_Rundkjøring_Id, m_Riksveg, null, 100));

			//Kategori 3a
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(2, m_Enkel_bilveg_Id, m_Riksveg, 99, 1000));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(2, m_Rampe_Id, m_Riksveg, 99, 1000));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(2, m_Rundkjøring_Id, m_Riksveg, 99, 1000));

			//Kategori 6a
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(3, m_Enkel_bilveg_Id, m_Fylkesveg, null, 99));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(3, m_Rampe_Id, m_Fylkesveg, null, 99));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(3, m_Rundkjøring_Id, m_Fylkesveg, null, 99));

			//Kategori 6b
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(4, m_Enkel_bilveg_Id, m_Fylkesveg, 99, 1000));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(4, m_Rampe_Id, m_Fylkesveg, 99, 1000));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(4, m_Rundkjøring_Id, m_Fylkesveg, 99, 1000));

			//Kategori 7a
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(5, m_Enkel_bilveg_Id, m_Fylkesveg, 1000, null));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(5, m_Rampe_Id, m_Fylkesveg, 1000, null));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(5, m_Rundkjøring_Id, m_Fylkesveg, 1000, null));
			
			//Kommunal vei
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(6, m_Enkel_bilveg_Id, m_KommunalVeg));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(6, m_Rampe_Id, m_KommunalVeg));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(6, m_Rundkjøring_Id, m_KommunalVeg));

			//Privat veg
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(7, m_Enkel_bilveg_Id, m_PrivatVeg));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(7, m_Rampe_Id, m_PrivatVeg));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(7, m_Rundkjøring_Id, m_PrivatVeg));

			//Skogsveg
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(8, m_Enkel_bilveg_Id, m_Skogsveg));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(8, m_Rampe_Id, m_Skogsveg));
			AttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(8, m_Rundkjøring_Id, m_Skogsveg));
		}

		/// <summary>
		/// Per-link work for the query path. It follows the same steps and class rules as the
		/// overload above but never touches an input data set.
		/// </summary>
		public void CreateFeatures(QuadriFeatureSet featureSet, QuadriRefLink refLink, DateTime startDate, ref int featureCount)
		{
			QuadriFeatureTypeItem fType = null;

			if (!featureSet.Project.FeatureTypes.TryGetValue(m_FunksjonellVegklasseFTID, out fType))
			{
				return;
			}

			if (!CheckRefLink(refLink))
			{
				m_Logger.DebugFormat("The link {0} is not valid", refLink.NetElementId);
				return;
			}

			QuadriFeatureSet refLinks = refLink.GetAllFeatures();

			SegmentationWithLinkAlgorithm algorithm = new SegmentationWithLinkAlgorithm(refLink);

			for (int i = 0; i < refLinks.Count; i++)
			{
				var f = refLinks.GetItem(i);
				if (IsValidDateFeature(f, startDate))
				{
					algorithm.Add(f);
				}
			}

			var results = algorithm.GetResult();
			results = results.Where(s => IsValidDateRefLinkPart(s.RefLinkPart, startDate)).ToArray();

			// As above, links whose segments all fall outside startDate create nothing and are not
			// counted.
			if (results == null || results.Length == 0)
			{
				m_Logger.DebugFormat("The link {0} has no feature", refLink.NetElementId);
				return;
			}
			refLink.GetRefLinkParts();

			var locarions = SegmentsToLocational(results, startDate);
			NormalizeLocational(locarions);
			if (locarions.Count == 0)
			{
				return;
			}

			// One feature per link, counted before classification, as in the other overload.
			QuadriFeatureItem shape = featureSet.CreateNewFeature(m_FunksjonellVegklasseFTID);
			shape.VersionStartDate = startDate;
			featureCount++;

			foreach (var segment in results)
			{
				if (!IsValidDateRefLinkPart(segment.RefLinkPart, startDate))
				{
					continue;
				}
				if (GetFeature(segment, m_FunksjonellVegklasseFTID, startDate) != null)
				{
					continue;
				}
				int typValueId = -1;

				var refPart = segment.RefLinkPart;
				if (refPart != null)
				{
					typValueId = GetTypeVegValueId(refPart);
				}

				//Riksveg, Europaveg, Et system som ikke er Riks- eller Europaveg, men med Vegtype Gatetun eller Sideanlegg.

				//Som regel er det gate- og sideanlegg som har den dårligste vegklassen selv om de er en del av et vegsystem. 
				//Egentlig skulle antagelig de være i en egen Vegklasse, men foreløpig har vi ikke sluppet til at 
				//så nye Vegklasser skal kunne føres på jordforskriftene.

				if (GetFeature(segment, m_SideanleggFT, startDate) != null) //Sideanlegg
				{
					// Side facilities take precedence over the road-system checks, as in the other
					// overload.
					SetEnumAttributeId(shape, m_VegklasseAttributeID, 13067);
					continue;
				}
				var vSystem = GetFeature(segment, m_VegsystemFTID, startDate);

				if (vSystem != null)
				{
					if (typValueId == m_Gatetun_Id)
					{
						SetEnumAttributeId(shape, m_VegklasseAttributeID, 13067);
					}
					else
					{
						int? vegKat = GetEnumValueId(vSystem, m_VegkategoriAttributeID);
						if (vegKat == m_Europaveg)
						{
							SetEnumAttributeId(shape, m_VegklasseAttributeID, 13060);
						}
						else if (vegKat == m_Riksveg)
						{
							SetEnumAttributeId(shape, m_VegklasseAttributeID, 13061);
						}
						else if (vegKat == m_KommunalVeg)
						{
							SetEnumAttributeId(shape, m_VegklasseAttributeID, 13066);
						}
						else if (vegKat == m_Skogsveg || vegKat == m_PrivatVeg)
						{
							SetEnumAttributeId(shape, m_VegklasseAttributeID, 13067);
						}
						else if (vegKat == m_Fylkesveg)
						{
							var num = GetIntValue(vSystem, m_VegnummerAttributeID);
							if (num.HasValue && num.ToString().Length >= 4)
							{
								SetEnumAttributeId(shape, m_VegklasseAttributeID, 13065);
							}
							else
							{
								SetEnumAttributeId(shape, m_VegklasseAttributeID, 13063);
							}
						}
					}
				}
			}
			// Connects the feature to the normalised locations of the link.
			ConnectFeatureToLocational(shape, locarions, refLink);
		}

		/// <summary>
		/// Entry point for a net element query: it returns null for a null query, resolves the
		/// links through the model's project, and then runs the same loop as the input-data-set
		/// entry point.
		/// </summary>
		public QuadriFeatureSet CreateFeatures(QuadriModel model, QuadriNetElementQuery netQuery, DateTime startDate)
		{
			if (netQuery == null)
			{
				return null;
			}
			int featureCount = 0;

			// The second argument to GetNetElements is passed as true; an empty or null result
			// ends the run with the no-link message.
			QuadriNetElementSet nets = netQuery == null ? null : model.Project.GetNetElements(netQuery, true);

			if (nets == null || nets.Count == 0)
			{
				m_Logger.InfoFormat(Resources.AFP_NoRefLinkSelected);
				return null;
			}

			QuadriFeatureTypeItem fType;

			if (!nets.Project.FeatureTypes.TryGetValue(m_fTypeId, out fType))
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

				QuadriFeatureSet features = model.Project.GetEmptyFeatureSet();

				for (int i = 0; i < nets.Count; i++)
				{
					QuadriRefLink refLink = nets.GetItem(i) as QuadriRefLink;
					if (refLink != null && refLink.TopologyLevel <= 0) // net element is not a link part
					{
						if (refLink != null)
						{
							if (refLink.IsOutside || refLink.IsReadOnly)
							{
								m_Logger.DebugFormat("The link {0} is readonly or outside", m_fTypeId);
								continue;
							}
							if (!IsAvailableLocation(refLink, startDate))
							{
								m_Logger.DebugFormat("There are existing features of {0}", m_fTypeId);
								continue;
							}
							// Uses the overload that needs no input data set, since this path has
							// none.
							CreateFeatures(features, refLink, startDate, ref featureCount);

						}
					}
				}
				return features;
			}
			finally
			{
				// Runs on both normal return and exception, so the model's update batch always
				// ends and the summary is always logged.
				model.EndUpdate();
				if (featureCount > 0)
				{
					m_Logger.InfoFormat(Resources.AFPResultMessage, featureCount);
				}
				else
				{
					m_Logger.FatalFormat(Resources.AFP_NoFeaturesWereCreated);
				}
			}
		}
	}
}
