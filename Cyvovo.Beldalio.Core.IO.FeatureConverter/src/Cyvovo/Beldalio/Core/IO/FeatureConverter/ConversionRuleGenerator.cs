/*
 * Builds a conversion rule file that maps a source model's feature types, attribute types, enum
 * values and spatial attribute types onto a destination model, then saves it to the given path.
 * Each destination feature type is paired with a source feature type, matched by id first and then
 * by name. Rows go into the ConversionFile's three tables mainly where paired ids differ. Enum
 * attributes also get value mappings even when their ids match. The model overload only extracts
 * each project's feature types and delegates to the dictionary overload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
#pragma warning disable 169

namespace Cyvovo.Beldalio.Core.IO.FeatureConverter
{
    using Cyvovo.Core.Collections;
    using Cyvovo.Core.IO.Quadri.ConversionFileHandler;

	public class ConversionRuleGenerator : IDisposable
	{
		public ConversionRuleGenerator()
		{
		}

	    /// <summary>
	    /// Destination types come first in the argument order; iteration is driven by the
	    /// destination, so source types with no destination counterpart produce nothing.
	    /// </summary>
	    public void generate(ReadOnlyDictionary<int, QuadriFeatureTypeItem> dstfTypes, ReadOnlyDictionary<int, QuadriFeatureTypeItem> srcfTypes, string conversionRule)
		{
			ConversionFile convert = new ConversionFile();
			convert.IsMatchSameTypeId = true;
			convert.IsConvertFeatureVerion = true;
			Feature2FeatureTable GetF2FTable = convert.Feature2FeatureTable;
			FeatureAttribute2FeatureAttributeTable GetFA2FATable = convert.FeatureAttribute2FeatureAttributeTable;
			SpatialAttribute2SpatialAttributeTable GetSA2SATable = convert.SpatialAttribute2SpatialAttributeTable;
			foreach (KeyValuePair<int, QuadriFeatureTypeItem> keyValuePair in dstfTypes)
			{
				var srcfType = this.findByName(srcfTypes, keyValuePair.Value);
				// A destination feature type with no source match contributes no feature,
				// attribute or spatial rows at all.
				if (null == srcfType)
					continue;
				// Equal ids get no feature-to-feature row; a row is added only for a pair matched
				// by name across different ids.
				if (srcfType.FeatureTypeId != keyValuePair.Value.FeatureTypeId)
				{
					F2FTableEntry ft2fttEntry = (F2FTableEntry)GetF2FTable.createEntry();
					ft2fttEntry.SourceFeatureTypeId = srcfType.FeatureTypeId;
					ft2fttEntry.DestinationFeatureTypeIds.AddId(keyValuePair.Key);
				}

				var srcATypeSet = srcfType.AttributeTypes;
				var dstATypeSet = keyValuePair.Value.AttributeTypes;
				// Walks the destination attributes from last to first, so table rows are created
				// in reverse index order.
				for (int i = dstATypeSet.Count - 1; i >= 0; --i)
				{
					var dstAType = dstATypeSet[i];
					var srcAType = this.findByName(srcATypeSet, dstAType);
					if (null == srcAType)
                    {
						continue; // unable to map it.
                    }

					// Skips pairs with identical ids unless both sides are enums, which still need
					// their value table filled.
					if (!shouldMakeEntry(dstAType, srcAType))
                    {
						continue;
                    }

					FA2FATableEntry faEntry = (FA2FATableEntry)GetFA2FATable.createEntry();
					faEntry.SourceFeatureAttributeTypeId.TypeID = srcAType.Id;
					faEntry.DestinationFeatureAttributeTypeId.TypeID = dstAType.Id;

                    var dstEnumT = dstAType as QuadriEnumAttribute;
                    var srcEnumT = srcAType as QuadriEnumAttribute;

                    var mapvalues = faEntry.MappingValueTable;
                    // If only one side is an enum, the attribute row is created but its value
                    // table stays empty.
                    if (null != dstEnumT && null != srcEnumT)
                    {
                        var readOnlyCollection = srcEnumT.LegalValues;
                        var conditionalValues = dstEnumT.LegalValues;
                        foreach (QuadriEnumValue src in readOnlyCollection)
                        {
                            // Values pair by equal GetValue results, and rows hold ids as strings,
                            // source first; e.g. source id 3 and destination id 7 both holding
                            // value 5 add "3" to "7". Unmatched source values are left out.
                            var dst = findByValue(conditionalValues, src);
                            if (null != dst)
                            {
                                var to = dst.Id.ToString();
                                var from = src.Id.ToString();
                                mapvalues.AddEntry(from, to);
                            }
                        }
                    }
				}

				QuadriSpatialAttributeTypeSet srcSATypeSet = srcfType.SpatialAttributeTypes;
				QuadriSpatialAttributeTypeSet dstSATypeSet = keyValuePair.Value.SpatialAttributeTypes;
				for (int i = dstSATypeSet.Count - 1; i >= 0; --i)
				{
					QuadriSpatialAttributeType dstSAType = dstSATypeSet[i];
					QuadriSpatialAttributeType srcSAType = this.findByName(srcSATypeSet, dstSAType);
					// Spatial attributes are matched by name only, and a row is written only when
					// the paired ids differ.
					if (null != srcSAType && srcSAType.Id != dstSAType.Id)
					{
						SA2SATableEntry sa2satEntry = (SA2SATableEntry)GetSA2SATable.createEntry();
						sa2satEntry.SourceSpatialAttributeTypeId = srcSAType.Id;
						sa2satEntry.DestinationSpatialAttributeTypeId = dstSAType.Id;
					}
				}
			}

			// Saved once, after every destination feature type has been processed.
			convert.Save(conversionRule);
		}

        // SrcToDst:
		public void generate(QuadriModel dstModel, QuadriModel srcModel, string conversionRule)
		{
			ReadOnlyDictionary<int,QuadriFeatureTypeItem> srcTypes = srcModel.Project.FeatureTypes;
			ReadOnlyDictionary<int,QuadriFeatureTypeItem> dstTypes = dstModel.Project.FeatureTypes;

			this.generate(dstTypes, srcTypes, conversionRule);
		}
	
		/// <summary>
		/// Scans from the end, so when names repeat the match with the highest index wins.
		/// </summary>
		protected QuadriSpatialAttributeType findByName(QuadriSpatialAttributeTypeSet fTypes, QuadriSpatialAttributeType sType)
		{
			QuadriSpatialAttributeType retval = null;
			for (int i = fTypes.Count - 1; i >= 0; --i)
			{
				retval = fTypes[i];
				if (retval.Name == sType.Name)
					return retval;
			}

			return null;
		}

	    /// <summary>
	    /// An id hit via Find takes priority over a name match; the name scan then runs from the
	    /// end.
	    /// </summary>
	    protected QuadriAttributeType findByName(QuadriAttributeTypeSet fTypes, QuadriAttributeType aType)
		{
			var attr = fTypes.Find(aType.Id);
			if (null != attr)
				return attr;

			QuadriAttributeType retval = null;
			for (int i = fTypes.Count - 1; i >= 0; --i)
			{
				retval = fTypes[i];
				if (retval.Name == aType.Name)
					return retval;
			}

			return null;
		}

		/// <summary>
		/// Looks up by key first, then returns the first name match in the dictionary's enumeration
		/// order.
		/// </summary>
		protected QuadriFeatureTypeItem findByName(ReadOnlyDictionary<int,QuadriFeatureTypeItem> fTypes, QuadriFeatureTypeItem fType)
		{
		    if (fTypes.ContainsKey(fType.FeatureTypeId))
            {
		        return fTypes[fType.FeatureTypeId];
            }
			foreach (KeyValuePair<int,QuadriFeatureTypeItem> keyValuePair in fTypes)
			{
				if (fType.Name == keyValuePair.Value.Name)
					return keyValuePair.Value;
			}
			return null;
		}

	    /// <summary>
	    /// Compares with object.Equals, so boxed values match by value and two nulls match; the
	    /// first hit in collection order wins.
	    /// </summary>
	    protected QuadriEnumValue findByValue(ReadOnlyCollection<QuadriEnumValue> values, QuadriEnumValue matchValue)
        {
            foreach (QuadriEnumValue value in values)
            {
                if (Equals(value.GetValue(), matchValue.GetValue()))
                    return value;
            }

            return null;
        }

        /// <summary>
        /// For example, ids 4 and 4 on plain attributes return false, while ids 4 and 9 return
        /// true.
        /// </summary>
        protected static bool shouldMakeEntry(QuadriAttributeType dst, QuadriAttributeType src)
        {
            if (dst.Id != src.Id)
                return true;

            if ((dst is QuadriEnumAttribute) && (src is QuadriEnumAttribute))
                return true;

            return false;
        }

        #region IDisposable Members

	    /// <summary>
	    /// Holds no resources, so there is nothing to release whatever the flag.
	    /// </summary>
	    protected virtual void Dispose(bool disposing)
	    {
	    }

	    public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

	    #endregion
    }
}
