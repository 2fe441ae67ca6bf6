/*
 * Helpers that read and write typed attributes on Quadri feature items, compare attributes, test
 * reference-link geometry against polygon bounds, read change flags, convert raw values to an
 * attribute's value type and list usable feature types. The string-based setters are reached
 * through SetAttributeFromString, which picks one by the attribute type's ValueType; most of them
 * return quietly on empty input and swallow QuadriModelException. The IsInside overloads build
 * from point-in-polygon tests on boundary points up to "inside any polygon of a list". The
 * municipality lookups walk the project's features of type 536, caching each feature's boundary
 * polygons in a caller-owned dictionary keyed by FeatureId.
 */
using Beldalio.Core.QuadriModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Core.Log;
using Cyvovo.Core.Math;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Beldalio.Tools;

namespace Cyvovo.Beldalio.Core.AFP
{
	internal partial class FeatureUtils
	{
		/// <summary>
		/// Ensures the attribute exists and writes its value id directly; no exception is caught
		/// here, unlike the string-based setters below.
		/// </summary>
		public static void SetEnumAttributeId(QuadriFeatureItem feature, int attId, int valueId)
		{
			(feature.Attributes.EnsureAttribute(attId) as QuadriEnumAttribute).ValueId = valueId;
		}

		public static void SetIntAttribute(QuadriFeatureItem feature, int attId, int value)
		{
			(feature.Attributes.EnsureAttribute(attId) as QuadriIntAttribute).Value = value;
		}

		/// <summary>
		/// Empty or unparsable text leaves the attribute untouched, so "12" sets 12 while "12.5" or
		/// "" does nothing.
		/// </summary>
		public static void SetIntAttributeFromString(QuadriFeatureItem feature, int attId, string szValue)
		{
			if (string.IsNullOrEmpty(szValue))
			{
				return;
			}

			if (!int.TryParse(szValue, out int value))
			{
				return;
			}

			// A QuadriModelException raised by the model while setting the value is swallowed,
			// leaving the attribute as it was.
			try
			{
				(feature.Attributes.EnsureAttribute(attId) as QuadriIntAttribute).Value = value;
			}
			catch (QuadriModelException)
			{
			}
		}

		/// <summary>
		/// Matching is a case-insensitive prefix test of the trimmed input against each legal
		/// value's ToString, so " ab" matches both "ABC" and "ABD".
		/// </summary>
		public static void SetEnumAttributeFromString(QuadriFeatureItem feature, int attId, string szValue)
		{
			if (string.IsNullOrEmpty(szValue))
			{
				return;
			}

			// An attribute id unknown to the feature type is ignored rather than reported.
			QuadriAttributeType attributeType = feature.FeatureType.AttributeTypes.Find(attId);
			if (attributeType == null)
			{
				return;
			}

			var legalValues = attributeType.LegalValues;
			string sz = szValue.Trim().ToUpper();
			// Every matching value is applied in turn, so when several legal values share the
			// prefix the last one in LegalValues is the one that remains.
			foreach (QuadriEnumValue enumValue in legalValues)
			{
				if (enumValue.ToString().ToUpper().StartsWith(sz))
				{
					try
					{
						(feature.Attributes.EnsureAttribute(attId) as QuadriEnumAttribute).SetValue(enumValue);
					}
					catch (QuadriModelException)
					{
					}
				}
			}
		}

		/// <summary>
		/// A null or empty string keeps the existing value rather than clearing it.
		/// </summary>
		public static void SetStringAttribute(QuadriFeatureItem feature, int attId, string szValue)
		{
			if (string.IsNullOrEmpty(szValue))
			{
				return;
			}

			try
			{
				(feature.Attributes.EnsureAttribute(attId) as QuadriStringAttribute).SetValue(szValue);
			}
			catch (QuadriModelException)
			{
			}
		}

		public static void SetAttributeFromString(QuadriFeatureItem feature, int attId, string szValue)
		{
			if (string.IsNullOrEmpty(szValue))
			{
				return;
			}

			QuadriAttributeType attributeType = feature.FeatureType.AttributeTypes.Find(attId);
			if (attributeType == null)
			{
				return;
			}

			// Value types not listed in the switch fall through to default and leave the feature
			// unchanged.
			switch (attributeType.ValueType)
			{
				case QuadriAttributeValueType.Integer:
					SetIntAttributeFromString(feature, attId, szValue);
					break;
				case QuadriAttributeValueType.Double:
					SetDoubleAttributeFromString(feature, attId, szValue);
					break;
				case QuadriAttributeValueType.Enum:
					SetEnumAttributeFromString(feature, attId, szValue);
					break;
				case QuadriAttributeValueType.String:
				case QuadriAttributeValueType.FormattedString:
					SetStringAttribute(feature, attId, szValue);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Null covers three cases alike: no feature, no such attribute, or an attribute of another
		/// class.
		/// </summary>
		public static int? GetEnumValueId(QuadriFeatureItem feature, int attId)
		{
			if (feature != null && feature.Attributes.ContainsAttribute(attId) && feature.Attributes.GetAttribute(attId) is QuadriEnumAttribute enumAttribute)
			{
				return enumAttribute.ValueId;
			}
			return null;
		}

		public static int? GetIntValue(QuadriFeatureItem feature, int attId)
		{
			if (feature != null && feature.Attributes.ContainsAttribute(attId) && feature.Attributes.GetAttribute(attId) is QuadriIntAttribute intAttribute)
			{
				return intAttribute.Value;
			}
			return null;
		}

		public static string GetStringValue(QuadriFeatureItem feature, int attId)
		{
			if (feature != null && feature.Attributes.ContainsAttribute(attId) && feature.Attributes.GetAttribute(attId) is QuadriStringAttribute stringAttribute)
			{
				return stringAttribute.Value;
			}
			return null;
		}

		/// <summary>
		/// Both features must carry the attribute, and the comparison used is chosen from the class
		/// of the first one's attribute.
		/// </summary>
		public static bool IsEqual(QuadriFeatureItem feature1, QuadriFeatureItem feature2, int attId)
		{
			if (feature1 == null || feature2 == null)
			{
				return false;
			}

			if (feature1.Attributes.ContainsAttribute(attId) && feature2.Attributes.ContainsAttribute(attId))
			{
				QuadriBaseAttribute att1 = feature1.Attributes.GetAttribute(attId);
				QuadriBaseAttribute att2 = feature2.Attributes.GetAttribute(attId);
				if (att1 != null && att2 != null)
				{
					if (att1 is QuadriStringAttribute)
						return ((att1 as QuadriStringAttribute).Value == (att2 as QuadriStringAttribute).Value);
					if (att1 is QuadriIntAttribute)
						return ((att1 as QuadriIntAttribute).Value == (att2 as QuadriIntAttribute).Value);
					// Enum attributes are compared by Value; every other class falls back to
					// comparing GetValue().ToString(), where a null value on either side counts as
					// unequal.
					if (att1 is QuadriEnumAttribute)
						return ((att1 as QuadriEnumAttribute).Value == (att2 as QuadriEnumAttribute).Value);
					else
						return (att1.GetValue() != null && att2.GetValue() != null &&
								att1.GetValue().ToString() == att2.GetValue().ToString());

				}
			}
			// A missing feature or an attribute absent on either side gives false.
			return false;
		}


		/// <summary>
		/// Returns the first positive Municipality found when scanning curves in order; an empty
		/// set, or curves with no positive value, give 0.
		/// </summary>
		public static int GetMunicipality(QuadriCurveSet curveSet)
		{
			for (int i = 0; i < curveSet.Count; i++)
			{
				QuadriShapeAttributeSet shapeAttributes = curveSet.GetCurveAt(i).ShapeAttributes;
				if (shapeAttributes.Municipality.HasValue)
				{
					if (shapeAttributes.Municipality.Value > 0)
					{
						return shapeAttributes.Municipality.Value;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// True only when every boundary point of every spatial attribute of every part lies inside
		/// the polygon; a link with no parts or no points counts as inside.
		/// </summary>
		public static bool IsInside(QuadriRefLink refLink, Polygon2D bound)
		{
			QuadriRefLinkPartSet rlps = refLink.GetRefLinkParts();
			for (int i = 0; i < rlps.Count; i++)
			{
				QuadriSpatialAttributeSet spatialAttributes = rlps.GetItem(i).SpatialAttributes;
				for (int j = 0; j < spatialAttributes.Count; j++)
				{
					List<Point2D> bps = SpatialHelper.GetBoundaryPoints(spatialAttributes.GetAttributeAt(j));
					for (int k = 0; k < bps.Count; k++)
					{
						Point2D point = bps[k];
						if (!bound.IsPointInside(point))
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// One non-null polygon containing the whole link is enough; an empty list gives false.
		/// </summary>
		public static bool IsInside(QuadriRefLink refLink, List<Polygon2D> bounds)
		{
			foreach (Polygon2D bound in bounds)
			{
				if (bound != null)
				{
					if (IsInside(refLink, bound))
					{
						return true;
					}
				}
			}
			return false;
		}


		/// <summary>
		/// Looser than the link overload: an outside point can still pass through the bounding-box
		/// test below.
		/// </summary>
		public static bool IsInside(QuadriRefLinkPart rlp, Polygon2D bound)
		{
			QuadriSpatialAttributeSet spatialAttributes = rlp.SpatialAttributes;
			// The bounding box is computed once per call and reused for every outside point.
			BoundingBox2D bb = bound.GetBounds();
			for (int j = 0; j < spatialAttributes.Count; j++)
			{
				List<Point2D> bps = SpatialHelper.GetBoundaryPoints(spatialAttributes.GetAttributeAt(j));
				for (int k = 0; k < bps.Count; k++)
				{
					Point2D point = bps[k];
					if (!bound.IsPointInside(point))
					{
						// Only an outside point that is also not near the polygon's bounding box
						// fails the part. The segment runs from the point to the next boundary
						// point; for the last point both ends are the same point.
						if (!Intersection.LineSegmentBoundingBox(new Cyvovo.Core.Math.Line2D(point, bps[System.Math.Min(k + 1, bps.Count - 1)]), bb))
						{
							return false;
						}
					}
				}
			}



			return true;
		}

		/// <summary>
		/// Returns true at the first non-null polygon that accepts the part; an empty list gives
		/// false.
		/// </summary>
		public static bool IsInside(QuadriRefLinkPart rlp, List<Polygon2D> bounds)
		{
			foreach (Polygon2D bound in bounds)
			{
				if (bound != null)
				{
					if (IsInside(rlp, bound))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns integer attribute 4584 of the first type-536 feature whose boundaries contain
		/// the whole link, or 0 when that attribute is missing or no feature matches.
		/// </summary>
		public static int GetMunicipalityFromKommune(QuadriRefLink refLink, Dictionary<int, List<Polygon2D>> polygonCache)
		{
			QuadriFeatureSet kommunes = refLink.Project.GetFeaturesByType(536, true);
			for (int i = 0; i < kommunes.Count; i++)
			{
				QuadriFeatureItem kommune = kommunes.GetItemFromIndex(i);
				if (kommune.SpatialAttributes != null)
				{
					List<Polygon2D> bounds = null;
					// Boundaries are computed once per FeatureId and stored even when null, so
					// later calls with the same dictionary reuse them instead of recomputing.
					if (!polygonCache.ContainsKey(kommune.FeatureId))
					{
						bounds = SpatialHelper.GetBoundaries(kommune);
						polygonCache[kommune.FeatureId] = bounds;
					}
					else
					{
						bounds = polygonCache[kommune.FeatureId];
					}

					// A feature without boundaries is skipped and the search continues with the
					// next one.
					if (bounds != null)
					{
						if (IsInside(refLink, bounds))
						{
							return GetIntValue(kommune, 4584).GetValueOrDefault();
						}
					}
				}
			}


			return 0;
		}

		/// <summary>
		/// Same search per reference-link part with the looser part test, but returns the matching
		/// feature's FeatureId, or 0 when none matches.
		/// </summary>
		public static int GetKommune2019IdFromRlp(QuadriRefLinkPart rlp, Dictionary<int, List<Polygon2D>> polygonCache)
		{
			QuadriFeatureSet kommunes = rlp.RefLink.Project.GetFeaturesByType(536, true);
			for (int i = 0; i < kommunes.Count; i++)
			{
				QuadriFeatureItem kommune = kommunes.GetItemFromIndex(i);
				if (kommune.SpatialAttributes != null)
				{
					List<Polygon2D> bounds = null;
					if (!polygonCache.ContainsKey(kommune.FeatureId))
					{
						bounds = SpatialHelper.GetBoundaries(kommune);
						polygonCache[kommune.FeatureId] = bounds;
					}
					else
					{
						bounds = polygonCache[kommune.FeatureId];
					}

					if (bounds != null)
					{
						if (IsInside(rlp, bounds))
						{
							return kommune.FeatureId;
						}
					}
				}
			}


			return 0;
		}

		public static bool LocallyNew(Dictionary<string, string> flags)
		{
			// The flag value is compared ignoring case, so "true" and "TRUE" both count; a missing
			// key or any other text gives false.
			if (flags.TryGetValue("LocallyNew", out string value)
				&& string.Compare(value, "True", true) == 0)
			{
				return true;
			}
			return false;
		}

		public static bool LocallyModified(Dictionary<string, string> flags)
		{
			if (flags.TryGetValue("LocallyModified", out string value)
				&& string.Compare(value, "True", true) == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// A flag set counts as changed when either LocallyNew or LocallyModified is true.
		/// </summary>
		public static bool IsChanged(Dictionary<string, string> flags)
		{
			return LocallyNew(flags) || LocallyModified(flags);
		}

		public static bool IsChanged(QuadriNetElementItem item)
		{
			return IsChanged(item.Flags);
		}

		public static bool IsChanged(QuadriFeatureItem item)
		{
			Dictionary<string, string> x = item.Flags;

			return IsChanged(item.Flags);
		}

		/// <summary>
		/// Normalises a value to the CLR type of the attribute: double for Double, int for Integer
		/// and Enum. A double becomes an int by truncating toward zero, so 3.9 gives 3 and -3.9
		/// gives -3, while other inputs go through Convert, e.g. "42" gives 42.
		/// </summary>
		public static bool TryConvert(QuadriAttributeType at, object value, out object result)
		{
			// Starting from the input means value types outside the switch pass through unchanged,
			// and on failure result still holds the original value.
			result = value;
			try
			{
				switch (at.ValueType)
				{
					case QuadriAttributeValueType.Double:
						if (value is int)
						{
							result = (double)((int)value);
							break;
						}
						if (!(value is double))
							result = Convert.ToDouble(value);
						break;

					case QuadriAttributeValueType.Integer:
					case QuadriAttributeValueType.Enum:
						if (value is double)
						{
							result = (int)((double)value);
							break;
						}
						if (!(value is int))
							result = Convert.ToInt32(value);
						break;
				}
				return true;
			}
			catch (Exception e)
			{
				// A failed conversion is logged with the exception message and reported through
				// the false return rather than thrown.
				UserLogManager.GetLogger("Attribute.TryConvert").ErrorFormat(Resources.ErrorWhileConvertObjectValue, e.Message);
				return false;
			}
		}

		/// <summary>
		/// Same conversion keyed on the value type itself; its rules match the overload above.
		/// </summary>
		public static bool TryConvert(QuadriAttributeValueType atValueType, object value, out object result)
		{
			result = value;
			try
			{
				switch (atValueType)
				{
					case QuadriAttributeValueType.Double:
						if (value is int)
						{
							result = (double)((int)value);
							break;
						}
						if (!(value is double))
							result = Convert.ToDouble(value);
						break;

					case QuadriAttributeValueType.Integer:
					case QuadriAttributeValueType.Enum:
						if (value is double)
						{
							result = (int)((double)value);
							break;
						}
						if (!(value is int))
							result = Convert.ToInt32(value);
						break;
				}
				return true;
			}
			catch (Exception e)
			{
				UserLogManager.GetLogger("Attribute.TryConvert").ErrorFormat(Resources.ErrorWhileConvertObjectValue, e.Message);
				return false;
			}
		}

		/// <summary>
		/// Abstract and read-only types are excluded, as are types whose names start with '-' or
		/// '_'.
		/// </summary>
		public static bool IsValidFeatureType(QuadriFeatureTypeItem ft)
		{
			if (ft.IsAbstract || ft.IsReadOnly)
			{
				return false;
			}
			char first = ft.Name[0];
			if (first == '-' || first == '_')
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds a new list on each call, holding the valid types sorted by Name.
		/// </summary>
		public static List<QuadriFeatureTypeItem> LoadFeatureTypes(QuadriModel model)
		{
			List<QuadriFeatureTypeItem> _featureTypes = new List<QuadriFeatureTypeItem>();
			foreach (QuadriFeatureTypeItem ft in model.Project.FeatureTypes.Values.OrderBy(t => t.Name))
			{
				if (IsValidFeatureType(ft))
				{
					_featureTypes.Add(ft);
				}
			}
			return _featureTypes;
		}
	}
}
