/*
 * Runs an automatic rule that, for each editable top-level reference link, creates features of the
 * rule's type on stretches not yet covered by such a feature and tags them with municipality
 * references. It also fills in missing municipality references on features already present. Each
 * public CreateFeatures validates the input and loads both municipality feature sets, then calls a
 * per-link CreateFeatures between BeginUpdate and EndUpdate. The per-link method groups uncovered
 * stretches by their municipality pair, creates one feature per pair and connects it to all of
 * that pair's stretches. m_model, set by the public entry points, is also read by
 * GetKommuneAttValue. The file also holds a DataGridView subclass whose master rows draw a
 * plus/minus icon and collapse or expand their sub-rows when their first cell is clicked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.AFP.Strategy;
using Cyvovo.Beldalio.Core.AFP;
using Cyvovo.Beldalio.Core.AFP.Grid;
using Cyvovo.Beldalio.Core.UI.SegmentEditor;
using Cyvovo.Core.Application;
using Cyvovo.Core.AttributeHandling;
using Cyvovo.Core.Geometric;
using Beldalio.Core.Math.QuadriProcessing;
using Cyvovo.Core.Math;
using Cyvovo.Core.Math.Distance;
using Cyvovo.Core.Math.NetworkCalcs;
using Cyvovo.Core.Model;
using Cyvovo.Core;
using Cyvovo.Core.Selection;
using Cyvovo.Beldalio.Core.Collections;
using Cyvovo.Beldalio.Core.Configuration;
using Cyvovo.Beldalio.Core.QTRS.ScgmReader;
using Cyvovo.Beldalio.Misc.Tools;
using Cyvovo.Beldalio;

namespace Cyvovo.Beldalio.Core.AFP
{
	public partial class GateAutoCreateRule : AFPFeatureRule
	{
		private Cyvovo.Core.Log.IUserLog m_Logger;

		public const string TAG = "GateAutoCreateRule";

		/// <summary>
		/// Attribute types of the feature type being created; set by each public CreateFeatures and
		/// used to validate DefAttrSet and to fill mandatory attributes on new features.
		/// </summary>
		private QuadriAttributeTypeSet m_attrTypeSet;

		/// <summary>
		/// Model of the current run; assigned by each public CreateFeatures before validation and
		/// read by GetKommuneAttValue, which returns -1 while it is null.
		/// </summary>
		private QuadriModel m_model;

		private string m_fTypeName = string.Empty;

		/// <summary>
		/// Feature type whose features form the kommuneFS set; a run stops with an error when the
		/// project holds none of them.
		/// </summary>
		private int m_KommuneFtypeID = 536;

		/// <summary>
		/// Attribute on new or existing features that receives the id from the isKommune2019
		/// lookup.
		/// </summary>
		private int m_AssosiertKommuneTId = 200699;

		/// <summary>
		/// Feature type whose features form the kommune2020FS set searched by GetMunicipality; a
		/// run stops with an error when none exist.
		/// </summary>
		private int m_Kommune2020FtypeID = 946;

		/// <summary>
		/// Attribute on kommune2020 features holding the number that GetMunicipality matches and
		/// GetKommuneAttValue reads back.
		/// </summary>
		private int m_Kommunenummer2020AttTId = 11769;

		/// <summary>
		/// Attribute that receives the feature id of the matching kommune2020 feature.
		/// </summary>
		private int m_AssosiertKommune2020TId = 202184;

		/// <summary>
		/// Attribute that receives the number read from the matching kommune2020 feature through
		/// GetKommuneAttValue.
		/// </summary>
		private int m_KommuneAttID = 12622;

		protected override string XmlTag => "GateAutoCreateRule";

		/// <summary>
		/// The getter creates the backing field on first access before delegating to the base
		/// getter, so the base never sees it unset.
		/// </summary>
		public override AFPAttributeRuleSet DefAttrSet
		{
			get
			{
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
		/// A call to new GateAutoCreateRule() binds to this constructor, because C# prefers the
		/// candidate that needs no optional arguments; both constructors set up the logger the same
		/// way.
		/// </summary>
		public GateAutoCreateRule()
			: base(0)
		{
			m_Logger = ApplicationBase.GetUserLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
		}

		public GateAutoCreateRule(int fTypeId = 0)
			: base(fTypeId)
		{
			m_Logger = ApplicationBase.GetUserLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
		}

		/// <summary>
		/// Builds the input from the query only when both model and query are given; otherwise it
		/// falls back to the segment editor's current content, flagged as not needing an existing
		/// feature.
		/// </summary>
		public override AFPInputDataSet CreateInputDataSet(QuadriModel model, QuadriFeatureQuery query)
		{
			if (model != null && query != null)
			{
				return AFPInputDataSet.CreateFromQuery<AFPSegmentationInputDataSet>(model, query);
			}
			return AFPSegmentationInputDataSet.CreateFromSegmentEditor(AFPInputDataSet.CreationFlag.DontNeedFeature);
		}

		public override AFPInputDataSet CreateInputDataSet(QuadriFeatureSet fSet)
		{
			if (fSet == null)
			{
				return AFPSegmentationInputDataSet.CreateFromSegmentEditor(AFPInputDataSet.CreationFlag.DontNeedFeature);
			}
			return AFPInputDataSet.CreateFromQuery<AFPSegmentationInputDataSet>(fSet);
		}

		/// <summary>
		/// Entry point for runs driven by an input data set; each failed check logs and returns
		/// null. Both municipality feature sets are loaded from storage (fromMemory: false) once
		/// here and passed to every link rather than reloaded per link.
		/// </summary>
		public override QuadriFeatureSet CreateFeatures(AFPInputDataSet inputDataSet, DateTime startDate)
		{
			AFPSegmentationInputDataSet aFPSegmentationInputDataSet = inputDataSet as AFPSegmentationInputDataSet;
			m_model = inputDataSet.Model;
			if (m_model == null || aFPSegmentationInputDataSet == null)
			{
				m_Logger.Error(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_InvalidInput);
				return null;
			}
			if (inputDataSet == null)
			{
				m_Logger.Error(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_InvalidInput);
				return null;
			}
			QuadriNetElementSet netElements = inputDataSet.NetElements;
			if (netElements == null || netElements.Count == 0)
			{
				m_Logger.InfoFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NoRefLinkSelected);
				return null;
			}
			if (!netElements.Project.FeatureTypes.TryGetValue(m_fTypeId, out var value))
			{
				m_Logger.ErrorFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_CanNotGetFeatureType, m_fTypeId.ToString());
				return null;
			}
			// CanCreateFeature also fills m_locType and m_locMemberType through its out
			// parameters.
			if (!AFPFeatureRule.CanCreateFeature(value, out m_locType, out m_locMemberType))
			{
				m_Logger.ErrorFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_CanNotCreateFeatureType, value.Name);
				return null;
			}
			QuadriFeatureSet featuresByType = m_model.Project.GetFeaturesByType(m_KommuneFtypeID, fromMemory: false);
			if (featuresByType.Count <= 0)
			{
				m_Logger.ErrorFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_CanNotGetFeatureType, m_KommuneFtypeID.ToString());
				return null;
			}
			QuadriFeatureSet featuresByType2 = m_model.Project.GetFeaturesByType(m_Kommune2020FtypeID, fromMemory: false);
			if (featuresByType2.Count <= 0)
			{
				m_Logger.ErrorFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_CanNotGetFeatureType, m_Kommune2020FtypeID.ToString());
				return null;
			}
			m_fTypeName = value.Name;
			m_attrTypeSet = value.AttributeTypes;
			// num counts created features and updateFCount counts updated existing features; the
			// finally block reports both, including when the try returns normally.
			int num = 0;
			int updateFCount = 0;
			try
			{
				// BeginUpdate is paired with EndUpdate in finally, so the model leaves update mode
				// even if a per-link call throws.
				m_model.BeginUpdate();
				// Features created on every link are collected in this one set, which is the
				// return value.
				QuadriFeatureSet emptyFeatureSet = m_model.Project.GetEmptyFeatureSet();
				for (int i = 0; i < netElements.Count; i++)
				{
					QuadriRefLink quadriRefLink = netElements.GetItem(i) as QuadriRefLink;
					// Links with TopologyLevel above 0 are rejected with an error, as are links
					// flagged IsOutside or IsReadOnly; items that are not QuadriRefLink are
					// skipped without a message.
					if (quadriRefLink != null && quadriRefLink.TopologyLevel > 0)
					{
						ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType).ErrorFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_CouldNotConnectFeatureToDetailRefLink, value.Name, value.FeatureTypeId);
					}
					else if (quadriRefLink != null)
					{
						if (quadriRefLink.IsOutside || quadriRefLink.IsReadOnly)
						{
							m_Logger.ErrorFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_ReflinkInvalid, value.Name, value.FeatureTypeId, quadriRefLink.NetElementId);
						}
						else
						{
							CreateFeatures(emptyFeatureSet, quadriRefLink, startDate, aFPSegmentationInputDataSet, featuresByType, featuresByType2, ref num, ref updateFCount);
						}
					}
				}
				return emptyFeatureSet;
			}
			finally
			{
				m_model.EndUpdate();
				if (num == 0 && updateFCount == 0)
				{
					m_Logger.InfoFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_CreateAndUpdateNoResult);
				}
				else
				{
					m_Logger.InfoFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_CreateAndUpdateResult, num, updateFCount);
				}
			}
		}

		private void SetAssosiertKommune(QuadriFeatureSet kommuneFS, QuadriRefLink refLink, QuadriFeatureItem gateFeature, int kommunenummerAttTypeID, int assosiertKommuneTId)
		{
			int municipality = FeatureUtils.GetMunicipality(refLink);
			if (municipality == 0)
			{
				return;
			}
			for (int i = 0; i < kommuneFS.Count; i++)
			{
				QuadriFeatureItem item = kommuneFS.GetItem(i);
				item.Attributes.TryGetAttribute(kommunenummerAttTypeID, out var attribute);
				if (attribute != null && attribute.GetValue().ToString() == municipality.ToString())
				{
					gateFeature.Attributes.EnsureAttribute(assosiertKommuneTId).SetValue(item.FeatureId);
					break;
				}
			}
		}

		/// <summary>
		/// Segments the link by the features of this rule's type that are valid at startDate, so
		/// each SegmentInfor is either a gap with no features or a stretch holding features. Gaps
		/// get new features; stretches with features get their municipality attributes filled in.
		/// Counts are added to featureCount and updateFCount for the caller's summary.
		/// </summary>
		private void CreateFeatures(QuadriFeatureSet fSet, QuadriRefLink refLink, DateTime startDate, AFPSegmentationInputDataSet inputDataSet, QuadriFeatureSet kommuneFS, QuadriFeatureSet kommune2020FS, ref int featureCount, ref int updateFCount)
		{
            SegmentationWithLinkAlgorithm segmentationWithLinkAlgorithm = new SegmentationWithLinkAlgorithm(refLink);
			QuadriFeatureSet allFeatures = refLink.GetAllFeatures();
			for (int i = 0; i < allFeatures.Count; i++)
			{
				QuadriFeatureItem item = allFeatures.GetItem(i);
				if (IsValidDateFeature(item, startDate) && item.FeatureTypeId == m_fTypeId)
				{
					segmentationWithLinkAlgorithm.Add(item);
				}
			}
            SegmentInfor[] result = segmentationWithLinkAlgorithm.GetResult();
            // Segments whose ref link part is not valid at startDate are dropped first, so a link
            // with only outdated parts logs the no-match message.
            result = result.Where((SegmentInfor s) => IsValidDateRefLinkPart(s.RefLinkPart, startDate)).ToArray();
			if (result == null || result.Length == 0)
			{
				m_Logger.InfoFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NoSegmentationMatchCondition, refLink.NetElementId);
			}
			else
			{
				QuadriFeatureItem quadriFeatureItem = null;
				// Shared by all 2019 lookups on this link, so polygon data gathered for one
				// segment is reused for the next.
				Dictionary<int, List<Polygon2D>> polygonCache = new Dictionary<int, List<Polygon2D>>();
				int num = -1;
				// Ids of existing features changed on this link; the list is local to this call,
				// so a feature reached from two links is counted once per link, unlike the
				// overload that shares its list.
				List<int> list = new List<int>();
				// Groups new features by the key "2019id;2020id", so gaps in the same pair of
				// municipalities share one feature. For example, gaps 0.0–0.2 and 0.5–0.7 that
				// both resolve to ids 10 and 20 give key "10;20" and one feature with two ranges.
				Dictionary<string, FeatureLocational> dictionary = new Dictionary<string, FeatureLocational>();
				SegmentInfor[] array = result;
				foreach (SegmentInfor segmentInfor in array)
				{
					if (segmentInfor.m_features.Count == 0)
					{
						QuadriRefLinkPart refLinkPart = segmentInfor.RefLinkPart;
						if (refLinkPart == null || !IsValidDateRefLinkPart(refLinkPart, startDate))
						{
							continue;
						}
						int municipality = GetMunicipality(kommuneFS, refLinkPart, polygonCache, isKommune2019: true);
						num = GetMunicipality(kommune2020FS, refLinkPart, polygonCache);
						// The default attribute set is checked for each gap; when it fails the gap
						// is skipped and nothing is created.
						if (!ValidAttributeValue(DefAttrSet, m_attrTypeSet, out var _))
						{
							continue;
						}
						string text = $"{municipality};{num}";
						if (!dictionary.ContainsKey(text))
						{
							quadriFeatureItem = CreateFeature(fSet, startDate, DefAttrSet, true);
							featureCount++;
							SetDefaultValueToMandatoryAttribute(quadriFeatureItem, m_attrTypeSet);
							// An id of 0 means no municipality matched, so the attribute is left
							// unset.
							if (municipality != 0)
							{
								quadriFeatureItem.Attributes.EnsureAttribute(m_AssosiertKommuneTId).SetValue(municipality);
							}
							FeatureLocational value;
							if (num != 0)
							{
								quadriFeatureItem.Attributes.EnsureAttribute(m_AssosiertKommune2020TId).SetValue(num);
								// The 2020 id is a feature id; GetKommuneAttValue reads that
								// feature's number attribute, so m_KommuneAttID gets the number,
								// or -1 when it cannot be read.
								int kommuneAttValue = GetKommuneAttValue(num);
								quadriFeatureItem.Attributes.EnsureAttribute(m_KommuneAttID).SetValue(kommuneAttValue);
								value = new FeatureLocational(quadriFeatureItem);
								// Ranges are relative positions along the link, always in positive
								// direction.
								value.Locational.Add(new Tuple<double, double, QuadriDirection>(segmentInfor.RelFrom, segmentInfor.RelTo, QuadriDirection.Positive));
								dictionary.Add(text, value);
							}
							else
							{
								value = new FeatureLocational(quadriFeatureItem);
								value.Locational.Add(new Tuple<double, double, QuadriDirection>(segmentInfor.RelFrom, segmentInfor.RelTo, QuadriDirection.Positive));
								dictionary.Add(text, value);
							}
						}
						else
						{
							// The same municipality pair already has a feature on this link, so
							// only the range is added; no feature is created and nothing is
							// counted.
							dictionary[text].Locational.Add(new Tuple<double, double, QuadriDirection>(segmentInfor.RelFrom, segmentInfor.RelTo, QuadriDirection.Positive));
						}
						continue;
					}
					// Existing features: an unset 2019 reference is filled in and a set one is
					// never replaced.
					QuadriRefLinkPart refLinkPart2 = segmentInfor.RefLinkPart;
					bool flag = false;
					foreach (KeyValuePair<int, List<QuadriFeatureItem>> feature in segmentInfor.m_features)
					{
						foreach (QuadriFeatureItem item2 in feature.Value)
						{
							QuadriBaseAttribute quadriBaseAttribute = item2.Attributes.EnsureAttribute(m_AssosiertKommuneTId);
							if (quadriBaseAttribute.GetValue() == null)
							{
								int municipality2 = GetMunicipality(kommuneFS, refLinkPart2, polygonCache, isKommune2019: true);
								if (municipality2 != 0)
								{
									quadriBaseAttribute.SetValue(municipality2);
									flag = true;
								}
							}
							// The 2020 lookup runs for every existing gate. It returns 0 when
							// nothing matches, and in that case the 2020 attributes are left as
							// they are.
							num = GetMunicipality(kommune2020FS, refLinkPart2, polygonCache);
							QuadriBaseAttribute quadriBaseAttribute2 = item2.Attributes.EnsureAttribute(m_AssosiertKommune2020TId);
							if (num != 0 && quadriBaseAttribute2.GetValue() == null)
							{
								quadriBaseAttribute2.SetValue(num);
								flag = true;
							}
							// Unlike the 2020 id, this value is written even when already set, so
							// it follows the current lookup.
							if (num != 0)
							{
								int kommuneAttValue2 = GetKommuneAttValue(num);
								item2.Attributes.EnsureAttribute(m_KommuneAttID).SetValue(kommuneAttValue2);
								flag = true;
							}
							if (flag && !list.Contains(item2.FeatureId))
							{
								list.Add(item2.FeatureId);
							}
						}
					}
				}
				// Features are connected only after all segments are processed, so each one
				// receives every range collected for its key in a single call.
				if (dictionary.Count > 0)
				{
					foreach (KeyValuePair<string, FeatureLocational> item3 in dictionary)
					{
						FeatureLocational value2 = item3.Value;
						ConnectFeatureToLocational(value2.Feature, value2.Locational, refLink);
					}
				}
				updateFCount += list.Count;
			}
		}

		/// <summary>
		/// Returns the number attribute of the feature with id fId, or -1 when there is no model,
		/// no such feature, no attribute set or no such attribute. Convert.ToInt32 turns a null
		/// value into 0.
		/// </summary>
		private int GetKommuneAttValue(int fId)
		{
			if (m_model == null)
			{
				return -1;
			}
			QuadriFeatureItem featureItemFromId = m_model.Project.GetFeatureItemFromId(fId);
			if (featureItemFromId == null)
			{
				return -1;
			}
			QuadriAttributeSet attributes = featureItemFromId.Attributes;
			if (featureItemFromId.Attributes == null)
			{
				return -1;
			}
			if (attributes.TryGetAttribute(m_Kommunenummer2020AttTId, out var foundAttr))
			{
				return Convert.ToInt32(foundAttr.GetValue());
			}
			return -1;
		}

		/// <summary>
		/// Same per-link processing as the overload above, except that updated ids go into
		/// featureUpdated, which the caller shares across all links, so a feature touched on
		/// several links is counted once per run.
		/// </summary>
		private void CreateFeatures(QuadriFeatureSet fSet, QuadriRefLink refLink, DateTime startDate, QuadriFeatureSet kommuneFS, QuadriFeatureSet kommune2020FS, ref int featureCount, ref List<int> featureUpdated)
		{
			SegmentationWithLinkAlgorithm segmentationWithLinkAlgorithm = new SegmentationWithLinkAlgorithm(refLink);
			QuadriFeatureSet allFeatures = refLink.GetAllFeatures();
			for (int i = 0; i < allFeatures.Count; i++)
			{
				QuadriFeatureItem item = allFeatures.GetItem(i);
				if (IsValidDateFeature(item, startDate) && item.FeatureTypeId == m_fTypeId)
				{
					segmentationWithLinkAlgorithm.Add(item);
				}
			}
            SegmentInfor[] result = segmentationWithLinkAlgorithm.GetResult();
            result = result.Where((SegmentInfor s) => IsValidDateRefLinkPart(s.RefLinkPart, startDate)).ToArray();
			if (result == null || result.Length == 0)
			{
				m_Logger.InfoFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NoSegmentationMatchCondition, refLink.NetElementId);
			}
			else
			{
				Dictionary<int, List<Polygon2D>> polygonCache = new Dictionary<int, List<Polygon2D>>();
				int num = -1;
				Dictionary<string, FeatureLocational> dictionary = new Dictionary<string, FeatureLocational>();
				SegmentInfor[] array = result;
				foreach (SegmentInfor segmentInfor in array)
				{
					if (segmentInfor.m_features.Count == 0)
					{
						QuadriRefLinkPart refLinkPart = segmentInfor.RefLinkPart;
						if (refLinkPart == null || !IsValidDateRefLinkPart(refLinkPart, startDate))
						{
							continue;
						}
						int municipality = GetMunicipality(kommuneFS, refLinkPart, polygonCache, isKommune2019: true);
						num = GetMunicipality(kommune2020FS, refLinkPart, polygonCache);
						if (!ValidAttributeValue(DefAttrSet, m_attrTypeSet, out var _))
						{
							continue;
						}
						string text = $"{municipality};{num}";
						if (!dictionary.ContainsKey(text))
						{
							QuadriFeatureItem quadriFeatureItem = CreateFeature(fSet, startDate, DefAttrSet, true);
							featureCount++;
							SetDefaultValueToMandatoryAttribute(quadriFeatureItem, m_attrTypeSet);
							if (municipality != 0)
							{
								quadriFeatureItem.Attributes.EnsureAttribute(m_AssosiertKommuneTId).SetValue(municipality);
							}
							FeatureLocational value;
							if (num != 0)
							{
								quadriFeatureItem.Attributes.EnsureAttribute(m_AssosiertKommune2020TId).SetValue(num);
								int kommuneAttValue = GetKommuneAttValue(num);
								quadriFeatureItem.Attributes.EnsureAttribute(m_KommuneAttID).SetValue(kommuneAttValue);
								value = new FeatureLocational(quadriFeatureItem);
								value.Locational.Add(new Tuple<double, double, QuadriDirection>(segmentInfor.RelFrom, segmentInfor.RelTo, QuadriDirection.Positive));
								dictionary.Add(text, value);
							}
							else
							{
								value = new FeatureLocational(quadriFeatureItem);
								value.Locational.Add(new Tuple<double, double, QuadriDirection>(segmentInfor.RelFrom, segmentInfor.RelTo, QuadriDirection.Positive));
								dictionary.Add(text, value);
							}
						}
						else
						{
							dictionary[text].Locational.Add(new Tuple<double, double, QuadriDirection>(segmentInfor.RelFrom, segmentInfor.RelTo, QuadriDirection.Positive));
						}
						continue;
					}
					QuadriRefLinkPart refLinkPart2 = segmentInfor.RefLinkPart;
					bool flag = false;
					foreach (KeyValuePair<int, List<QuadriFeatureItem>> feature in segmentInfor.m_features)
					{
						foreach (QuadriFeatureItem item2 in feature.Value)
						{
							QuadriBaseAttribute quadriBaseAttribute = item2.Attributes.EnsureAttribute(m_AssosiertKommuneTId);
							if (quadriBaseAttribute.GetValue() == null)
							{
								int municipality2 = GetMunicipality(kommuneFS, refLinkPart2, polygonCache, isKommune2019: true);
								if (municipality2 != 0)
								{
									quadriBaseAttribute.SetValue(municipality2);
									flag = true;
								}
							}
							num = GetMunicipality(kommune2020FS, refLinkPart2, polygonCache);
							QuadriBaseAttribute quadriBaseAttribute2 = item2.Attributes.EnsureAttribute(m_AssosiertKommune2020TId);
							if (num != 0 && quadriBaseAttribute2.GetValue() == null)
							{
								quadriBaseAttribute2.SetValue(num);
								flag = true;
							}
							if (num != 0)
							{
								int kommuneAttValue2 = GetKommuneAttValue(num);
								item2.Attributes.EnsureAttribute(m_KommuneAttID).SetValue(kommuneAttValue2);
								flag = true;
							}
							if (flag && !featureUpdated.Contains(item2.FeatureId))
							{
								featureUpdated.Add(item2.FeatureId);
							}
						}
					}
				}
				if (dictionary.Count > 0)
				{
					foreach (KeyValuePair<string, FeatureLocational> item3 in dictionary)
					{
						FeatureLocational value2 = item3.Value;
						ConnectFeatureToLocational(value2.Feature, value2.Locational, refLink);
					}
				}
			}
		}

		/// <summary>
		/// Entry point driven by a net element query: it resolves the links itself, then runs the
		/// same checks and per-link loop as the input-data-set overload. Returns null when the
		/// model is null, the query is null or selects nothing, or a feature type check fails.
		/// </summary>
		public QuadriFeatureSet CreateFeatures(QuadriModel model, QuadriNetElementQuery netQuery, DateTime startDate)
		{
			m_model = model;
			if (model == null)
			{
				m_Logger.Error(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_InvalidInput);
				return null;
			}
			QuadriNetElementSet quadriNetElementSet = ((netQuery != null) ? model.Project.GetNetElements(netQuery, true) : null);
			if (quadriNetElementSet == null || quadriNetElementSet.Count == 0)
			{
				m_Logger.InfoFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NoRefLinkSelected);
				return null;
			}
			if (!quadriNetElementSet.Project.FeatureTypes.TryGetValue(m_fTypeId, out var value))
			{
				m_Logger.ErrorFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_CanNotGetFeatureType, m_fTypeId.ToString());
				return null;
			}
			if (!AFPFeatureRule.CanCreateFeature(value, out m_locType, out m_locMemberType))
			{
				m_Logger.ErrorFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_CanNotCreateFeatureType, value.Name);
				return null;
			}
			QuadriFeatureSet featuresByType = model.Project.GetFeaturesByType(m_KommuneFtypeID, fromMemory: false);
			if (featuresByType.Count <= 0)
			{
				m_Logger.ErrorFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_CanNotGetFeatureType, m_KommuneFtypeID.ToString());
				return null;
			}
			QuadriFeatureSet featuresByType2 = model.Project.GetFeaturesByType(m_Kommune2020FtypeID, fromMemory: false);
			if (featuresByType2.Count <= 0)
			{
				m_Logger.ErrorFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_CanNotGetFeatureType, m_Kommune2020FtypeID.ToString());
				return null;
			}
			m_fTypeName = value.Name;
			m_attrTypeSet = value.AttributeTypes;
			int num = 0;
			int num2 = 0;
			// Shared across all links, so each updated feature id is counted once for the whole
			// run.
			List<int> list = new List<int>();
			try
			{
                model.BeginUpdate();
                QuadriFeatureSet emptyFeatureSet = model.Project.GetEmptyFeatureSet();
				for (int i = 0; i < quadriNetElementSet.Count; i++)
				{
					QuadriRefLink quadriRefLink = quadriNetElementSet.GetItem(i) as QuadriRefLink;
					if (quadriRefLink != null && quadriRefLink.TopologyLevel > 0)
					{
						ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType).ErrorFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_CouldNotConnectFeatureToDetailRefLink, value.Name, value.FeatureTypeId);
					}
					else if (quadriRefLink != null)
					{
						if (quadriRefLink.IsOutside || quadriRefLink.IsReadOnly)
						{
							m_Logger.ErrorFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_ReflinkInvalid, value.Name, value.FeatureTypeId, quadriRefLink.NetElementId);
						}
						else
						{
							CreateFeatures(emptyFeatureSet, quadriRefLink, startDate, featuresByType, featuresByType2, ref num, ref list);
						}
					}
				}
				return emptyFeatureSet;
			}
			finally
			{
				model.EndUpdate();
				// The count is taken in finally, so it reflects every link processed before the
				// method left.
				num2 = list.Count;
				if (num == 0 && num2 == 0)
				{
					m_Logger.InfoFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_CreateAndUpdateNoResult);
				}
				else
				{
					m_Logger.InfoFormat(global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_CreateAndUpdateResult, num, num2);
				}
			}
		}

		/// <summary>
		/// Works in two modes. With isKommune2019 the id comes from
		/// FeatureUtils.GetKommune2019IdFromRlp using polygonCache, and the number from
		/// GetMunicipality(rlp) is not used. Otherwise that number is compared as a string with
		/// each feature's m_Kommunenummer2020AttTId value, and the first match's feature id is
		/// returned: number 301 and a feature with value 301 and id 5001 give 5001. A number of 0
		/// or no match gives 0.
		/// </summary>
		private int GetMunicipality(QuadriFeatureSet kommuneFS, QuadriRefLinkPart rlp, Dictionary<int, List<Polygon2D>> polygonCache, bool isKommune2019 = false)
		{
			int municipality = GetMunicipality(rlp);
			if (!isKommune2019)
			{
				if (municipality != 0)
				{
					for (int i = 0; i < kommuneFS.Count; i++)
					{
						QuadriFeatureItem item = kommuneFS.GetItem(i);
						item.Attributes.TryGetAttribute(m_Kommunenummer2020AttTId, out var attribute);
						if (attribute != null && attribute.GetValue().ToString() == municipality.ToString())
						{
							return item.FeatureId;
						}
					}
				}
			}
			else
			{
				return FeatureUtils.GetKommune2019IdFromRlp(rlp, polygonCache);
			}
			return 0;
		}
	}
	/// <summary>
	/// Pairs a new feature with the relative ranges (from, to, direction) on one link that it will
	/// be connected to.
	/// </summary>
	public class FeatureLocational
	{
		public QuadriFeatureItem Feature { get; set; }

		public List<Tuple<double, double, QuadriDirection>> Locational { get; set; }

		public FeatureLocational(QuadriFeatureItem f)
		{
			Feature = f;
			Locational = new List<Tuple<double, double, QuadriDirection>>();
		}
	}
	/// <summary>
	/// Grid whose DataGridViewMasterRowEx rows act as collapsible headers for DataGridViewRowEx
	/// sub-rows; first-column clicks toggle them, and a selection that contains a master row is
	/// dropped.
	/// </summary>
	public class DataGridViewEx : DataGridView
	{
		public DataGridViewEx()
		{
			CellClick += OnCellClick;
			SelectionChanged += OnSelectionChanged;
			CellPainting += OnCellPainting;
			RowPrePaint += OnRowPrePaint;
			ColumnWidthChanged += OnColumnWidthChanged;
		}

		/// <summary>
		/// The hand-drawn borders depend on cell widths, so the whole control is redrawn when a
		/// column is resized.
		/// </summary>
		private void OnColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			Invalidate(invalidateChildren: true);
		}

		private void OnRowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
		{
		}

		/// <summary>
		/// Takes over painting for column 0 of every row and for every cell of master rows; other
		/// cells keep default painting because Handled stays false. For column 0 of other rows only
		/// the background and right border are drawn, so that cell's content is not painted.
		/// </summary>
		private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			e.Handled = false;
			if (e.RowIndex < 0 || e.RowIndex >= Rows.Count)
			{
				return;
			}
			DataGridViewRow dataGridViewRow = Rows[e.RowIndex];
			if (e.ColumnIndex > 0 && !(dataGridViewRow is DataGridViewMasterRowEx))
			{
				return;
			}
			e.Handled = true;
			Rectangle rectangle = e.CellBounds;
			Pen pen = new Pen(dataGridViewRow.DataGridView.GridColor);
			SolidBrush solidBrush = new SolidBrush(dataGridViewRow.DataGridView.DefaultCellStyle.BackColor);
			try
			{
				e.Graphics.FillRectangle(solidBrush, e.CellBounds);
				if (dataGridViewRow is DataGridViewMasterRowEx)
				{
					e.Paint(e.CellBounds, DataGridViewPaintParts.ContentForeground);
					// The top line is drawn one pixel above the cell, over the previous row's
					// bottom edge.
					e.Graphics.DrawLine(pen, rectangle.Left, rectangle.Top - 1, rectangle.Right, rectangle.Top - 1);
					if (e.ColumnIndex > 0)
					{
						e.Graphics.DrawLine(pen, rectangle.Left, rectangle.Bottom - 1, rectangle.Right, rectangle.Bottom - 1);
					}
					// Right borders appear only on the first and last columns, so a master row
					// reads as one band between them.
					if (e.ColumnIndex == 0 || e.ColumnIndex == dataGridViewRow.Cells.Count - 1)
					{
						e.Graphics.DrawLine(pen, rectangle.Right - 1, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Top - 1);
					}
					if (e.ColumnIndex == 0)
					{
						// Subtracting 12 centres a 24-pixel image: a 100×40 cell at (0,0) gives
						// the point (38, 8).
						Point point = new Point
						{
							X = e.CellBounds.X + e.CellBounds.Width / 2 - 12,
							Y = e.CellBounds.Y + e.CellBounds.Height / 2 - 12
						};
						// Plus is drawn while the row is collapsed, minus while it is expanded.
						e.Graphics.DrawImage(((DataGridViewMasterRowEx)dataGridViewRow).IsCollapsed ? GridRes.plus : GridRes.minus, point);
					}
				}
				else
				{
					e.Graphics.DrawLine(pen, rectangle.Right - 1, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Top - 1);
				}
			}
			finally
			{
				pen.Dispose();
				solidBrush.Dispose();
			}
		}

		/// <summary>
		/// When any selected row is a master row, the whole selection is cleared, not just that
		/// row.
		/// </summary>
		private void OnSelectionChanged(object sender, EventArgs e)
		{
			if (SelectedRows == null)
			{
				return;
			}
			foreach (object selectedRow in SelectedRows)
			{
				DataGridViewRow dataGridViewRow = selectedRow as DataGridViewRow;
				if (dataGridViewRow is DataGridViewMasterRowEx)
				{
					ClearSelection();
					break;
				}
			}
		}

		/// <summary>
		/// Only a click in column 0 of a master row toggles it; negative row indexes, as on the
		/// header, are ignored.
		/// </summary>
		private void OnCellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && e.RowIndex < Rows.Count)
			{
				DataGridViewRow dataGridViewRow = Rows[e.RowIndex];
				if (dataGridViewRow is DataGridViewMasterRowEx && e.ColumnIndex == 0)
				{
					DataGridViewMasterRowEx obj = (DataGridViewMasterRowEx)dataGridViewRow;
					obj.ToggleCollapse();
				}
			}
		}
	}
	/// <summary>
	/// Marker type for sub-rows; master rows show and hide only rows of this type.
	/// </summary>
	internal class DataGridViewRowEx : DataGridViewRow
	{
	}
	internal class DataGridViewMasterRowEx : DataGridViewRow
	{
		/// <summary>
		/// Collapse state; it starts false, meaning expanded.
		/// </summary>
		private bool m_bCollapsed;

		private List<DataGridViewRowEx> m_SubRows = new List<DataGridViewRowEx>();

		public List<DataGridViewRowEx> SubRows => m_SubRows;

		public bool IsCollapsed => m_bCollapsed;

		/// <summary>
		/// This hides DataGridViewRow.CreateCells rather than overriding it, so the cells become
		/// read-only only when it is called through a DataGridViewMasterRowEx reference.
		/// </summary>
		public void CreateCells(DataGridView dataGridView)
		{
			base.CreateCells(dataGridView);
			foreach (DataGridViewCell cell in Cells)
			{
				cell.ReadOnly = true;
			}
		}

		/// <summary>
		/// Does nothing until the row belongs to a grid, so call it after adding the row. It copies
		/// the grid's default style and switches its font to bold.
		/// </summary>
		public void ApplyStyles()
		{
			if (base.DataGridView != null)
			{
				DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle(base.DataGridView.DefaultCellStyle);
				dataGridViewCellStyle.Font = new Font(base.DataGridView.DefaultCellStyle.Font.FontFamily, base.DataGridView.DefaultCellStyle.Font.Size, FontStyle.Bold);
				base.DefaultCellStyle = dataGridViewCellStyle;
			}
		}

		/// <summary>
		/// Each sub-row's visibility is set to the opposite of the collapse state.
		/// </summary>
		public void SetCollapse(bool bCollapse)
		{
			m_bCollapsed = bCollapse;
			foreach (DataGridViewRowEx subRow in SubRows)
			{
				subRow.Visible = !m_bCollapsed;
			}
		}

		/// <summary>
		/// With no sub-rows the state is set to expanded instead of flipped, so the icon then shows
		/// minus.
		/// </summary>
		public void ToggleCollapse()
		{
			if (SubRows.Count > 0)
			{
				SetCollapse(!m_bCollapsed);
			}
			else
			{
				SetCollapse(bCollapse: false);
			}
		}
	}
}
