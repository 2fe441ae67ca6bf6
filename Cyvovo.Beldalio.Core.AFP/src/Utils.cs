/*
 * Collects the static helpers of a road network editing extension. One group turns the current
 * selection into road-reference features, and copies or appends the locational extents (lists,
 * lines, points, turns) of one feature onto another, working down from feature level to single
 * extents. Another group tests whether line or point extents on the same net element overlap and
 * merges touching segments, both through the shared floating-point tolerance in IsDoubleEqual. The
 * rest maps attribute list type ids to their entry, name and value ids, scales WinForms controls
 * for screen DPI, validates numeric input from DevExpress editors, and finds or closes open views
 * and forms. The class holds nothing but constants and reaches the model and the UI through
 * application singletons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors.Controls;
using log4net;
using Cyvovo.Core.Math.Geometries;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Beldalio.Core.Tools;
using Cyvovo.Beldalio.Core.Tools.Interactions;
using Cyvovo.Beldalio.Core.UI.SegmentEditor;
using Cyvovo.Core.Application;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;
using DevExpress.XtraEditors;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Methods whose first parameter is marked this are extension methods, so callers write
    /// selection.GetRoadRefFeatureInstancesFromSelection() or control.DpiResize().
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Baseline DPI the layouts are sized for. The resize helpers scale by deviceDpi / 96 and
        /// return at once when the screen reports exactly this value, so nothing changes at 100 %
        /// scaling.
        /// </summary>
        private const int DesignDpi = 96;

        /// <summary>
        /// Feature type id that marks road-reference features.
        /// GetRoadRefFeatureInstancesFromSelection keeps only features of this type, and
        /// GetRoadRefFeatureFromRefLink searches a link's features for it.
        /// </summary>
        private const int RoadReferenceFeatureTypeId = 532;

        /// <summary>
        /// Each attribute family below is defined by four attribute type ids in a fixed role order:
        /// the list, one entry of the list, the entry's name field and its value field.
        /// IsAttributeNameValueList recognises the list ids, and GetAttributeNameValue,
        /// GetAttributeName and GetAttributeValue map a list id to the other three. A new family
        /// therefore needs a constant group plus a case in all four switches.
        /// </summary>
        private const int SOSI_ATTRIBUTE_LIST = 1001606;
        private const int SOSI_ATTRIBUTE = 1001605;
        private const int SOSI_ATTRIBUTE_NAME = 1001538;
        private const int SOSI_ATTRIBUTE_VALUE = 1001539;

        private const int DWG_ATTRIBUTE_LIST = 1001125;
        private const int DWG_ATTRIBUTE = 1001126;
        private const int DWG_ATTRIBUTE_NAME = 1001123;
        private const int DWG_ATTRIBUTE_VALUE = 1001124;

        private const int TXT_ATTRIBUTE_LIST = 4;
        private const int TXT_ATTRIBUTE = 3;
        private const int TXT_ATTRIBUTE_NAME = 1;
        private const int TXT_ATTRIBUTE_VALUE = 2;

        private const int LAND_XML_ATTRIBUTE_LIST = 1002286;
        private const int LAND_XML_ATTRIBUTE = 1002287;
        /// <summary>
        /// This name id has the same value as the PXY, LASER and GML name ids, so those families
        /// share one name field type.
        /// </summary>
        private const int LAND_XML_ATTRIBUTE_NAME = 1001790;
        private const int LAND_XML_ATTRIBUTE_VALUE = 1002285;

        private const int SKETCH_ATTRIBUTE_LIST = 1000447;
        private const int SKETCH_ATTRIBUTE = 1000448;
        private const int SKETCH_ATTRIBUTE_NAME = 1000451;
        private const int SKETCH_ATTRIBUTE_VALUE = 1000450;

        private const int PXY_ATTRIBUTE_LIST = 1001792;
        private const int PXY_ATTRIBUTE = 1001793;
        private const int PXY_ATTRIBUTE_NAME = 1001790;
        private const int PXY_ATTRIBUTE_VALUE = 1001791;

        private const int LASER_ATTRIBUTE_LIST = 1000601;
        private const int LASER_ATTRIBUTE = 1000602;
        private const int LASER_ATTRIBUTE_NAME = 1001790;
        private const int LASER_ATTRIBUTE_VALUE = 1000603;

        private const int GML_ATTRIBUTE_LIST = 1000420;
        private const int GML_ATTRIBUTE = 1000421;
        private const int GML_ATTRIBUTE_NAME = 1001790;
        private const int GML_ATTRIBUTE_VALUE = 1000419;

        private const int PROXY_STRING_LIST = 1111005;
        private const int PROXY_STRING = 1111006;
        private const int PROXY_STRING_NAME = 1111009;
        private const int PROXY_STRING_VALUE = 1111008;

        private const int PROXY_REAL_LIST = 1111031;
        private const int PROXY_REAL = 1111032;
        /// <summary>
        /// The proxy families all reuse PROXY_STRING_NAME, so they differ only in their list, entry
        /// and value ids.
        /// </summary>
        private const int PROXY_REAL_NAME = PROXY_STRING_NAME;
        private const int PROXY_REAL_VALUE = 1111040;

        private const int PROXY_INTEGER_LIST = 1111033;
        private const int PROXY_INTEGER = 1111034;
        private const int PROXY_INTEGER_NAME = PROXY_STRING_NAME;
        private const int PROXY_INTEGER_VALUE = 1111041;

        private const int PROXY_BLOB_LIST = 1111029;
        private const int PROXY_BLOB = 1111030;
        private const int PROXY_BLOB_NAME = PROXY_STRING_NAME;
        private const int PROXY_BLOB_VALUE = 1111035;

        private const int PROXY_BOOL_LIST = 1111027;
        private const int PROXY_BOOL = 1111028;
        private const int PROXY_BOOL_NAME = PROXY_STRING_NAME;
        private const int PROXY_BOOL_VALUE = 1111037;

        private const int PROXY_DATE_LIST = 1111025;
        private const int PROXY_DATE = 1111026;
        private const int PROXY_DATE_NAME = PROXY_STRING_NAME;
        private const int PROXY_DATE_VALUE = 1111038;

        private const int PROXY_SHORTDATE_LIST = 1111023;
        private const int PROXY_SHORTDATE = 1111024;
        private const int PROXY_SHORTDATE_NAME = PROXY_STRING_NAME;
        private const int PROXY_SHORTDATE_VALUE = 1111036;

        private const int PROXY_TIME_LIST = 1111021;
        private const int PROXY_TIME = 1111022;
        private const int PROXY_TIME_NAME = PROXY_STRING_NAME;
        private const int PROXY_TIME_VALUE = 1111039;

        private const int KOF_ATTRIBUTE_LIST = 1001754;
        private const int KOF_ATTRIBUTE = 1001755;
        private const int KOF_ATTRIBUTE_NAME = 1001761;
        private const int KOF_ATTRIBUTE_VALUE = 1001762;

        private const int TAG_ATTRIBUTE_LIST = 4000004;
        private const int TAG_ATTRIBUTE = 4000005;
        private const int TAG_ATTRIBUTE_NAME = 4000002;
        private const int TAG_ATTRIBUTE_VALUE = 4000003;

        /// <summary>
        /// Public, unlike the other ids, so code outside this class can refer to the tagged
        /// attribute list directly.
        /// </summary>
        public const int TAGGED_ATTRIBUTE_LIST = 1900005;
        private const int TAGGED_ATTRIBUTE = 1900006;
        private const int TAGGED_ATTRIBUTE_NAME = 1900003;
        private const int TAGGED_ATTRIBUTE_VALUE = 1900004;

        private const int IFC_ATTRIBUTE_LIST = 11;
        private const int IFC_ATTRIBUTE = 10;
        private const int IFC_ATTRIBUTE_NAME = 8;
        private const int IFC_ATTRIBUTE_VALUE = 9;

        private const int IFC_PROPERTYSETDATA_LIST = 32;
        private const int IFC_PROPERTYSETDATA = 31;
        /// <summary>
        /// The property-set family reuses the plain IFC name and value ids and differs only in its
        /// list and entry ids.
        /// </summary>
        private const int IFC_PROPERTYSETDATA_NAME = IFC_ATTRIBUTE_NAME;
        private const int IFC_PROPERTYSETDATA_VALUE = IFC_ATTRIBUTE_VALUE;

        private const int RAILML_ATTRIBUTE_LIST = 1122;
        private const int RAILML_ATTRIBUTE = 1123;
        private const int RAILML_ATTRIBUTE_NAME = 2357;
        private const int RAILML_ATTRIBUTE_VALUE = 3763;

        private const string PHASE_ENUM = "ENUM:";

        private const int GEOJSON_ATTRIBUTE_LIST = 20005;
        private const int GEOJSON_ATTRIBUTE = 20006;
        private const int GEOJSON_ATTRIBUTE_NAME = 20000;
        private const int GEOJSON_ATTRIBUTE_VALUE = 20004;

        private const int DGN_ATTRIBUTE_LIST = 1;
        private const int DGN_ATTRIBUTE = 2;
        private const int DGN_ATTRIBUTE_NAME = 4;
        private const int DGN_ATTRIBUTE_VALUE = 5;


        /// <summary>
        /// Reads an XML configuration file from a fixed folder under the application's startup
        /// path. When the file does not exist, the returned XmlDocument is empty and has no
        /// DocumentElement, so callers must check for that before querying it. A file that exists
        /// but is malformed makes Load throw.
        /// </summary>
        public static XmlDocument LoadConfig(out XmlNamespaceManager nsMgr)
        {
            var configFileName = Path.Combine(Application.StartupPath, "Extensions", "NvdbNetworkEditor", "Configuration.xml");
            var doc = new XmlDocument();
            nsMgr = null;
            if (File.Exists(configFileName))
            {
                doc.Load(configFileName);
                var namespaceManager = new XmlNamespaceManager(doc.NameTable);
                namespaceManager.AddNamespace("", "");
            }
            return doc;
        }

        /// <summary>
        /// Wraps each feature of the set in a SelectedItemBase and hands the whole list to the
        /// selection manager in one MultipleItemsChosen call with ItemCombinationMethod.Combine. An
        /// empty set sends an empty list.
        /// </summary>
        public static void SelectFeatures(QuadriFeatureSet features)
        {
            var list = new List<SelectedItemBase>();
            for (int i = 0; i < features.Count; i++)
            {
                var SelectedItem = new SelectedItemBase(features.GetItem(i));
                list.Add(SelectedItem);
            }
            SelectManager.Instance.MultipleItemsChosen(list, ItemCombinationMethod.Combine);
        }

        /// <summary>
        /// Resolves every selected item to at most one feature and collects the road-reference
        /// ones. A reference link yields the road-reference feature found on it, a link part goes
        /// through its parent link, and a feature item stands for itself; items of any other kind
        /// are skipped. The result is a new feature set from the active model's project. The cast
        /// of ActiveModel through object to QuadriModel throws if another model type is active.
        /// </summary>
        public static QuadriFeatureSet GetRoadRefFeatureInstancesFromSelection(this IEnumerable<SelectedItemBase> selection)
        {
            QuadriFeatureSet result = ((QuadriModel)(object)Cyvovo.Core.Application.ApplicationBase.DataManager.ActiveModel).Project.GetEmptyFeatureSet();
            foreach (var item in selection)
            {
                QuadriFeatureItem feature = null;
                var refLink = item.ObjectItem as QuadriRefLink;
                if (refLink != null)
                {
                    feature = refLink.GetRoadRefFeatureFromRefLink();
                }
                var refPart = item.ObjectItem as QuadriRefLinkPart;
                if (refPart != null)
                {
                    feature = refPart.RefLink.GetRoadRefFeatureFromRefLink();
                }
                var f = item.ObjectItem as QuadriFeatureItem;
                if (f != null)
                {
                    feature = f;
                }
                // The type check is needed even for links, because GetRoadRefFeatureFromRefLink
                // can return a feature of another type. ContainsItem stops a feature that was
                // selected both directly and through its link from being added twice.
                if (feature != null && RoadReferenceFeatureTypeId == feature.FeatureTypeId && !result.ContainsItem(feature))
                {
                    result.AddItem(feature);
                }
            }
            return result;
        }

        /// <summary>
        /// Walks the link's features and stops at the first one whose type id is
        /// RoadReferenceFeatureTypeId. When none matches, the loop ends with feature holding the
        /// last one checked, so callers must still check the type. A link with no features gives
        /// null. Any exception from reading the features is logged with the class's logger and
        /// turns into null.
        /// </summary>
        private static QuadriFeatureItem GetRoadRefFeatureFromRefLink(this QuadriRefLink refLink)
        {
            if (refLink == null)
            {
                return null;
            }
            QuadriFeatureItem feature = null;
            try
            {
                var features = refLink.GetAllFeatures();
                for (int i = 0; i < features.Count; i++)
                {
                    feature = features.GetItem(i);
                    if (RoadReferenceFeatureTypeId == feature.FeatureTypeId) break;
                }
                return feature;
            }
            catch (Exception ex)
            {
                ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
                Logger.Error(ex.Message, ex);
                return null;
            }

        }

        /// <summary>
        /// Copies the source feature's first locational attribute into the target's first
        /// locational attribute type, replacing whatever the target held under that type. Returns
        /// false when the target's feature type has no locational attribute types or the source has
        /// no locational attributes; otherwise the result comes from CopyLocationalAttribute.
        /// </summary>
        private static bool CopyLocationalAttributes(QuadriFeatureItem fromFeature, QuadriFeatureItem toFeature)
        {
            var toFeatureLocationaAttributeTypes = toFeature.FeatureType.LocationalAttributeTypes;
            var toFeatureLocationalAttributeType = toFeatureLocationaAttributeTypes.Count > 0 ? toFeatureLocationaAttributeTypes[0] : null; //de Færreste har mer enn en leseretning
            if (toFeatureLocationalAttributeType != null)
            {
                var toFeatureLocationalAttributes = toFeature.LocationalAttributes;
                var fromLA = fromFeature.LocationalAttributes.Count > 0 ? fromFeature.LocationalAttributes.GetLocationalAttributeAt(0) : null; //vi henter bare den første, styr deg!!
                if (fromLA != null)
                {
                    var fromFeatureLocationalAttributeType = fromLA.LocationalAttributeType;
                    return CopyLocationalAttribute(fromLA, toFeatureLocationalAttributes, toFeatureLocationalAttributeType);
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the source feature's first locational attribute to the target's first one instead
        /// of replacing it. A target with no locational attributes gets a new one first, but only
        /// when its first type is Unspecific, the list kind. Any other type, or none at all,
        /// returns false without changes.
        /// </summary>
        private static bool AppendToLocationalAttribute(QuadriFeatureItem fromFeature, QuadriFeatureItem toFeature)
        {
            var fromLA = fromFeature.LocationalAttributes.Count > 0 ? fromFeature.LocationalAttributes.GetLocationalAttributeAt(0) : null; //vi henter bare den første, styr deg!!
            if (toFeature.LocationalAttributes.Count == 0)
            {
                //Need to create a locationalAttribute first
                var toFeatureLocationaAttributeTypes = toFeature.FeatureType.LocationalAttributeTypes;
                var toFeatureLocationalAttributeType = toFeatureLocationaAttributeTypes.Count > 0 ? toFeatureLocationaAttributeTypes[0] : null; //de Færreste har mer enn en leseretning
                if (toFeatureLocationalAttributeType != null && QuadriExtentType.Unspecific == toFeatureLocationalAttributeType.ExtentType)
                {
                    toFeature.LocationalAttributes.CreateNewLocationalAttribute(toFeatureLocationalAttributeType.Id);
                }
                else
                {
                    return false;
                }
            }

            // Here the target has at least one locational attribute, either existing or just
            // created, so index 0 is present.
            var toLA = toFeature.LocationalAttributes.GetLocationalAttributeAt(0);
            if (fromLA != null && toLA != null)
            {
                return AppendToLocationalAttribute(fromLA, toLA);
            }

            return false;
        }

        /// <summary>
        /// Replaces the attribute of type toLAType in toLAs with a copy of fromLA. Unspecific
        /// extents are handled as lists (QuadriListExtentAttribute) whose entries have the type's
        /// first sub type. List to list copies every entry. Equal non-list types copy one to one. A
        /// list with exactly one entry collapses into a single extent. A single extent is wrapped
        /// in a new one-entry list. Each case deletes the old attribute of that type before
        /// creating the new one. Two different non-list types give false.
        /// </summary>
        private static bool CopyLocationalAttribute(QuadriBaseLocationalAttribute fromLA, QuadriLocationalAttributeSet toLAs, QuadriLocationalAttributeType toLAType)
        {
            bool result = false;

            var fromExtType = fromLA.LocationalAttributeType.ExtentType;
            var toExtType = toLAType.ExtentType;

            if (QuadriExtentType.Unspecific == fromExtType && QuadriExtentType.Unspecific == toExtType)
            {
                //Copy directly
                var fromLAList = (fromLA as QuadriListExtentAttribute).List;
                if (fromLAList.Count > 0)
                {
                    var attType1 = fromLAList.GetLocationalAttributeAt(0).LocationalAttributeType.ExtentType;
                    var attType2 = toLAType.SubLocationalAttributeTypes[0].ExtentType;
                    // Only the first entry's extent type is compared with the target's first sub
                    // type; CopyLocationalAttributeNotList returns false for any later entry whose
                    // type differs. For example, a source list of two line extents copied into a
                    // list type whose sub type is Line produces a new list of two lines and
                    // returns true.
                    if (attType1 == attType2)
                    {
                        // Deleting before creating makes the copy replace the target's previous
                        // extents rather than add to them. Once this runs, the old extents are
                        // gone even if no entry copies successfully.
                        toLAs.DeleteLocationalAttribute(toLAType.Id);
                        var toLAList = (toLAs.CreateNewLocationalAttribute(toLAType.Id) as QuadriListExtentAttribute).List;
                        for (int i = 0; i < fromLAList.Count; i++)
                        {
                            var fLA = fromLAList.GetLocationalAttributeAt(i);
                            var tLA = toLAList.CreateNewLocationalAttribute();
                            var res = CopyLocationalAttributeNotList(fLA, tLA);
                            // Result becomes true when at least one entry copies, so a partly
                            // copied list still counts as success.
                            if (res)
                            {
                                result = true;
                            }
                        }
                    }
                }
            }
            else if (fromExtType == toExtType)
            {
                //Copy directly
                toLAs.DeleteLocationalAttribute(toLAType.Id);
                // Same non-list extent type: the old attribute is replaced by a fresh one, filled
                // field by field.
                var toLA = toLAs.CreateNewLocationalAttribute(toLAType.Id);
                result = CopyLocationalAttributeNotList(fromLA, toLA);
            }
            else if (QuadriExtentType.Unspecific == fromExtType)
            {
                //Convert to non-list
                var fromLAList = (fromLA as QuadriListExtentAttribute).List;
                // A list collapses to a single extent only when it holds exactly one entry of the
                // target's extent type. A list of two or more entries, or an empty one, leaves the
                // target untouched and returns false.
                if (fromLAList.Count == 1)
                {
                    var attType1 = fromLAList.GetLocationalAttributeAt(0).LocationalAttributeType.ExtentType;
                    if(attType1 == toExtType)
                    {
                        toLAs.DeleteLocationalAttribute(toLAType.Id);
                        var toLA = toLAs.CreateNewLocationalAttribute(toLAType.Id);
                        result = CopyLocationalAttributeNotList(fromLAList.GetLocationalAttributeAt(0), toLA);
                    }
                }
            }
            else if (QuadriExtentType.Unspecific == toExtType)
            {
                //Convert to list
                var attType2 = toLAType.SubLocationalAttributeTypes[0].ExtentType;
                // A single extent goes into a new one-entry list only when it matches the list's
                // first sub type.
                if(fromExtType == attType2)
                {
                    toLAs.DeleteLocationalAttribute(toLAType.Id);
                    var toLAList = (toLAs.CreateNewLocationalAttribute(toLAType.Id) as QuadriListExtentAttribute).List;
                    var toLA = toLAList.CreateNewLocationalAttribute();
                    result = CopyLocationalAttributeNotList(fromLA, toLA);
                }
            }
            else
            {
                //Both not list and not the same are impossible
            }

            return result;
        }

        /// <summary>
        /// Copies the fields of one non-list extent onto another of the same kind and returns true.
        /// Mismatched kinds, or kinds other than Line, Point and Turn, return false and change
        /// nothing. The target must already exist, since only its fields are set.
        /// </summary>
        private static bool CopyLocationalAttributeNotList(QuadriBaseLocationalAttribute fromLA, QuadriBaseLocationalAttribute toLA)
        {
            var fromType = fromLA.LocationalAttributeType;
            var toType = toLA.LocationalAttributeType;

            var fromExtType = fromType.ExtentType;
            var toExtType = toType.ExtentType;
            if (QuadriExtentType.Line == fromExtType && QuadriExtentType.Line == toExtType)
            {
                // Line extents carry the reference link, start and end positions, direction, side
                // position and lane, and all six are copied.
                var from = fromLA as QuadriLineExtentAttribute;
                (toLA as QuadriLineExtentAttribute).RefLink = from.RefLink;
                (toLA as QuadriLineExtentAttribute).Start = from.Start;
                (toLA as QuadriLineExtentAttribute).End = from.End;
                (toLA as QuadriLineExtentAttribute).Direction = from.Direction;
                (toLA as QuadriLineExtentAttribute).SidePosition = from.SidePosition;
                (toLA as QuadriLineExtentAttribute).Lane = from.Lane;
                return true;
            }
            else if (QuadriExtentType.Point == fromExtType && QuadriExtentType.Point == toExtType)
            {
                var from = fromLA as QuadriPointExtentAttribute;
                (toLA as QuadriPointExtentAttribute).RefLink = from.RefLink;
                (toLA as QuadriPointExtentAttribute).Location = from.Location;
                (toLA as QuadriPointExtentAttribute).Direction = from.Direction;
                (toLA as QuadriPointExtentAttribute).SidePosition = from.SidePosition;
                (toLA as QuadriPointExtentAttribute).Lane = from.Lane;
                return true;
            }
            else if (QuadriExtentType.Turn == fromExtType && QuadriExtentType.Turn == toExtType)
            {
                // A turn's net elements are read by position: index 0 is the entry link, 1 the
                // node and 2 the exit link. The entry and exit locations are set together with
                // their links, and the node last.
                var from = fromLA as QuadriTurnExtentAttribute;
                var to = toLA as QuadriTurnExtentAttribute;
                var from1 = from.NetElements.GetItem(0) as QuadriRefLink;
                var from2 = from.NetElements.GetItem(2) as QuadriRefLink;
                var fromNode = from.NetElements.GetItem(1) as QuadriNetNode;
                double loc1 = from.GetEntryLocation();
                double loc2 = from.GetExitLocation();
                to.SetEntryLocation(from1, loc1);
                to.SetExitLocation(from2, loc2);
                to.Node = fromNode;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Adds fromLA into the existing list toLA without deleting anything, unlike
        /// CopyLocationalAttribute. Only two combinations do any work. List into list appends a
        /// copy of every source entry. A single extent into a list appends one entry when it
        /// matches the list's first sub type. Every other combination, including two equal non-list
        /// types, returns false and leaves toLA unchanged.
        /// </summary>
        private static bool AppendToLocationalAttribute(QuadriBaseLocationalAttribute fromLA, QuadriBaseLocationalAttribute toLA)
        {
            bool result = false;
            var fromType = fromLA.LocationalAttributeType;
            var toType = toLA.LocationalAttributeType;

            var fromExtType = fromType.ExtentType;
            var toExtType = toType.ExtentType;

            if (QuadriExtentType.Unspecific == fromExtType && QuadriExtentType.Unspecific == toExtType)
            {
                //Copy
                var fromLAList = (fromLA as QuadriListExtentAttribute).List;
                if (fromLAList.Count > 0)
                {
                    var attType1 = fromLAList.GetLocationalAttributeAt(0).LocationalAttributeType.ExtentType;
                    var attType2 = toType.SubLocationalAttributeTypes[0].ExtentType;
                    if (attType1 == attType2)
                    {
                        var toLAList = (toLA as QuadriListExtentAttribute).List;
                        for (int i = 0; i < fromLAList.Count; i++)
                        {
                            var fLA = fromLAList.GetLocationalAttributeAt(i);
                            var tLA = toLAList.CreateNewLocationalAttribute();
                            var res = CopyLocationalAttributeNotList(fLA, tLA);
                            if (res)
                            {
                                result = true;
                            }
                        }
                    }
                }
            }
            else if (QuadriExtentType.Line == fromExtType && QuadriExtentType.Line == toExtType)
            {
                //Impossible
            }
            else if (fromExtType == toExtType)
            {
                //Impossible
            }
            else if (QuadriExtentType.Unspecific == fromExtType && QuadriExtentType.Line == toExtType)
            {
                //Impossible
            }
            else if (QuadriExtentType.Unspecific == fromExtType && QuadriExtentType.Point == toExtType)
            {
                //Impossible
            }
            else if (QuadriExtentType.Unspecific == toExtType)
            {
                //Append to list
                var attType2 = toType.SubLocationalAttributeTypes[0].ExtentType;
                if (fromExtType == attType2)
                {
                    var tLA = (toLA as QuadriListExtentAttribute).List.CreateNewLocationalAttribute();
                    var res = CopyLocationalAttributeNotList(fromLA, tLA);
                    if (res)
                    {
                        result = true;
                    }
                }
            }
            else
            {
                //Other is impossible
            }

            // True when at least one entry was appended.
            return result;
        }

        #region Work with Segment Editor

        /// <summary>
        /// Tests every unordered pair of features once (j always greater than i) and stops at the
        /// first overlap. For n features that is at most n(n-1)/2 pair checks, and a list of zero
        /// or one feature returns false.
        /// </summary>
        private static bool ExtentOverlap(List<QuadriFeatureItem> features)
        {
            for (int i = 0; i < features.Count - 1; i++)
            {
                var f1 = features[i];
                for (int j = i + 1; j < features.Count; j++)
                {
                    var f2 = features[j];
                    if (ExtentOverlap(f1, f2))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares every locational attribute of one feature, including entries nested in lists,
        /// with every one of the other, and returns true on the first pair that overlaps. A feature
        /// with no locational attributes never overlaps.
        /// </summary>
        private static bool ExtentOverlap(QuadriFeatureItem feature1, QuadriFeatureItem feature2)
        {
            bool notOverlap = false;
            //check overlap between location attributes of feature1 and feature2
            var f1List = feature1.LocationalAttributes.GetThisAndSubLocationalAttributes();
            var f2List = feature2.LocationalAttributes.GetThisAndSubLocationalAttributes();
            if (f1List.Count > 0 && f2List.Count > 0)
            {
                foreach (var item1 in f1List)
                {
                    foreach (var item2 in f2List)
                    {
                        var res = Overlap(item1, item2);
                        if (res)
                        {
                            return true;
                        }
                    }
                }
            }
            return notOverlap;
        }

        /// <summary>
        /// Only like kinds are compared, line with line and point with point. A line and a point,
        /// turns, or any other mix count as not overlapping.
        /// </summary>
        private static bool Overlap(QuadriBaseLocationalAttribute la1, QuadriBaseLocationalAttribute la2)
        {
            if (la1.LocationalAttributeType.ExtentType == QuadriExtentType.Line && la2.LocationalAttributeType.ExtentType == QuadriExtentType.Line)
            {
                return Overlap(la1 as QuadriLineExtentAttribute, la2 as QuadriLineExtentAttribute);
            }
            else if (la1.LocationalAttributeType.ExtentType == QuadriExtentType.Point && la2.LocationalAttributeType.ExtentType == QuadriExtentType.Point)
            {
                return Overlap(la1 as QuadriPointExtentAttribute, la2 as QuadriPointExtentAttribute);
            }
            return false;
        }

        /// <summary>
        /// Two points overlap when they lie on the same net element at the same location, within
        /// IsDoubleEqual's tolerance.
        /// </summary>
        private static bool Overlap(QuadriPointExtentAttribute la1, QuadriPointExtentAttribute la2)
        {
            return la1.RefLink.NetElementId == la2.RefLink.NetElementId && IsDoubleEqual(la1.Location, la2.Location);
        }

        /// <summary>
        /// Two line extents overlap only on the same net element, and then only if their ranges
        /// overlap as tested by LineExtentsOverlap.
        /// </summary>
        private static bool Overlap(QuadriLineExtentAttribute la1, QuadriLineExtentAttribute la2)
        {
            if (la1.RefLink.NetElementId == la2.RefLink.NetElementId && LineExtentsOverlap(la1.Start, la1.End, la2.Start, la2.End))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ranges overlap when their starts or their ends are equal, or when any endpoint lies
        /// strictly inside the other range. Ranges that only touch do not overlap: 0–0.5 and 0.5–1
        /// fail every test because the shared 0.5 sits on a boundary. By contrast, 0–0.6 and 0.5–1
        /// overlap, since 0.6 lies inside 0.5–1. Bounds may be given in either order.
        /// </summary>
        private static bool LineExtentsOverlap(double start1, double end1, double start2, double end2)
        {
            var b1 = IsDoubleEqual(start1, start2);
            var b2 = IsDoubleEqual(end1, end2);
            if (b1 || b2)
            {
                return true;
            }
            else
            {
                return (IsBetween(start1, start2, end2) || IsBetween(end1, start2, end2) || IsBetween(start2, start1, end1) || IsBetween(end2, start1, end1));
            }
        }

        /// <summary>
        /// True only when value is strictly inside the range. The bounds are swapped when given
        /// high to low, so IsBetween(0.5, 1, 0) and IsBetween(0.5, 0, 1) both return true.
        /// </summary>
        private static bool IsBetween(double value, double boundary1, double boundary2)
        {
            // Equality with a bound is tested first, so an endpoint that only touches the other
            // range does not count as inside it.
            if (IsDoubleEqual(value, boundary1) || IsDoubleEqual(value, boundary2))
            {
                return false;
            }

            if (boundary1 > boundary2)
            {
                var temp = boundary2;
                boundary2 = boundary1;
                boundary1 = temp;
            }
            return (value > boundary1 && value < boundary2) ? true : false;
        }

        /// <summary>
        /// Absolute tolerance of about 1.1e-10, independent of magnitude. For example, 0.1 + 0.2
        /// and 0.3 differ by about 5.5e-17 and count as equal, while 0.3 and 0.3000001 do not.
        /// </summary>
        public static bool IsDoubleEqual(double r1, double r2)
        {
            double resPrecision = 0.00000000011102230246251565;
            return System.Math.Abs(r1 - r2) <= System.Math.Abs(resPrecision);
        }
        /// <summary>
        /// Creates a backup of the model only when the backup archive named after the model's file
        /// does not exist yet, so this call never replaces an existing archive.
        /// </summary>
        public static void MakeModelBackupIfNotFound(QuadriModel model)
        {
            if (!File.Exists(new QuadriModelBackup(model.FileName).ZipFileName))
            {
                model.MakeBackup(false);
            }
        }
        /// <summary>
        /// Points every interaction tool whose controller derives from
        /// ProjectBasedInteractionControllerBase at the given project. Other tools and other
        /// controller kinds are left as they are.
        /// </summary>
        internal static void UpdateOptionCurrentProject(ReadOnlyCollection<ToolBase> tools, QuadriProject quadriProject)
        {
            foreach (var t in tools)
            {
                if (t is InteractionTool)
                {
                    var iT = t as InteractionTool;
                    if (iT.InteractionController is ProjectBasedInteractionControllerBase)
                    {
                        (iT.InteractionController as ProjectBasedInteractionControllerBase).CurrentProject = quadriProject;
                    }
                }

            }
        }

        #endregion Work with Segment Editor

        #region QuadriModel Attributes

        /// <summary>
        /// Converts a value read from the model or a database to a nullable DateTime. Null and
        /// DBNull give null, and a DateTime is returned unchanged. Strings and ints are first tried
        /// as exactly eight digits in year-month-day order with the invariant culture. Anything
        /// else, including other numeric types, falls back to DateTime.TryParse with the current
        /// culture. A value that neither parse accepts gives null.
        /// </summary>
        public static DateTime? ToDateTime(this object value)
        {
            if (value == null || value is DBNull) return null;
            if (value is DateTime) return (DateTime)value;

            if (value is string || value is int)
            {
                if (DateTime.TryParseExact(value.ToString(),
                    "yyyyMMdd", CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out DateTime dt))
                {
                    return dt;
                }
            }
            if (DateTime.TryParse(value.ToString(), out DateTime result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Returns the existing attribute of this type id, and creates one only when
        /// TryGetAttribute finds none.
        /// </summary>
        public static QuadriBaseAttribute GetOrCreateAttribute(this QuadriAttributeSet attrSet, int id)
        {
            if (attrSet.TryGetAttribute(id, out QuadriBaseAttribute att))
                return att;

            return attrSet.CreateNewAttribute(id);
        }

        #endregion QuadriModel Attributes

        #region Open Window

        /// <summary>
        /// Looks up the segment editor view through the window manager and returns it only when it
        /// is open. A view that exists but is closed counts as not found and yields null.
        /// </summary>
        public static SegmentEditorView FindActiveSegmentEditor()
        {
            var segmentEditor = ApplicationBase.Instance.UI.WindowManager.FindViewByType(typeof(SegmentEditorView)) as SegmentEditorView;
            if (segmentEditor != null && segmentEditor.IsOpen)
            {
                return segmentEditor;
            }
            return null;
        }
        /// <summary>
        /// Searches the window manager's views for the first one whose runtime type name is exactly
        /// ErrorLogView. It brings that view forward with Activate and Focus and returns it, or
        /// returns null when no such view exists. Matching is by type name, not by the view's Name.
        /// </summary>
        public static UiViewBase FindActiveProcessInfoView()
        {
            var uiWindowManager = ApplicationBase.Instance.UI.WindowManager;
            for (int i = 0; i < uiWindowManager.Views.Count; i++)
            {
                var viewName = uiWindowManager.Views.ElementAt(i).Name;
                var viewTypeName = uiWindowManager.Views.ElementAt(i).GetType().Name;
                var res = viewTypeName.CompareTo("ErrorLogView");
                if (res == 0)
                {
                    uiWindowManager.Views.ElementAt(i).Activate();
                    uiWindowManager.Views.ElementAt(i).Focus();
                    return uiWindowManager.Views.ElementAt(i);
                }
            }
            return null;
        }

        #endregion Open Window

        #region GUI Control

        /// <summary>
        /// Merges neighbouring entries of the list in place. When an entry's RelTo equals the next
        /// entry's RelFrom, or its RelFrom equals the next entry's RelTo, the first entry is
        /// widened to cover both and the second is removed. For example, 0–0.3, 0.3–0.7 and 0.7–1
        /// become a single 0–1. Each entry is compared only with its immediate successor in list
        /// order.
        /// </summary>
        public static void NormalizeLocational(List<SegmentInfor> locational)
        {
            int i = 0;
            while (i < locational.Count - 1)
            {
                SegmentInfor fr = locational[i];
                SegmentInfor ba = locational[i + 1];
                // The index stays put after a merge, so the widened entry is compared with its new
                // neighbour and a run of touching ranges collapses in one pass.
                if (IsDoubleEqual(fr.RelTo, ba.RelFrom))
                {
                    fr.RelTo = ba.RelTo;
                    locational.RemoveAt(i + 1);
                }
                else if (IsDoubleEqual(fr.RelFrom, ba.RelTo))
                {
                    fr.RelFrom = ba.RelFrom;
                    locational.RemoveAt(i + 1);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Shows the message in an error box, then moves focus to the offending control. A null
        /// control just shows the message.
        /// </summary>
        public static void InformError(string message, Control errorControl)
        {
            VnMessageBox.Show(message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            if (errorControl != null)
            {
                errorControl.Focus();
            }
        }

        /// <summary>
        /// Does everything the Control overload does, then opens the drop-down so the choices are
        /// visible. The cast to Control is needed to call the other overload instead of this one
        /// recursively.
        /// </summary>
        public static void InformError(string message, ComboBox errorControl)
        {
            InformError(message, errorControl as Control);

            if (errorControl != null)
            {
                errorControl.Focus();
                errorControl.DroppedDown = true;
            }
        }

        #endregion GUI Control

        #region Convert

        /// <summary>
        /// Accepts both comma and dot as the decimal separator by turning every comma into a dot
        /// and parsing with the invariant culture, so "3,5" and "3.5" both give 3.5. Because every
        /// comma is replaced, "1,234.5" becomes "1.234.5" and fails. A null string throws.
        /// </summary>
        public static bool AnyStringToDouble(string str, out double val)
        {
            str = str.Replace(',', '.');
            return double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out val);
        }

        #endregion Convert

        #region DPI Display
        /// <summary>
        /// Resize the control (e.g. textbox, panel, etc.) according to resolution
        /// </summary>
        /// <param name="control"></param>
        public static void DpiResizeHeight(this Control control)
        {

            // Integer arithmetic multiplies before dividing to keep precision. A height of 25 at
            // 120 DPI becomes 25 * 120 / 96 = 31, with the fraction truncated. Each call scales
            // the current height again, so a control must be resized only once.
            var deviceDpi = control.DeviceDpi;
            if (deviceDpi == DesignDpi) return;

            control.Height = control.Height * deviceDpi / DesignDpi;

        }

        /// <summary>
        /// Resize the control (e.g. textbox, panel, etc.) according to resolution
        /// </summary>
        /// <param name="control"></param>
        public static void DpiResizeWidth(this Control control)
        {

            // Same scaling as DpiResizeHeight, applied to the width.
            var deviceDpi = control.DeviceDpi;
            if (deviceDpi == DesignDpi) return;

            control.Width = control.Width * deviceDpi / DesignDpi;

        }


        /// <summary>
        /// Resize the control (e.g. textbox, panel, etc.) according to resolution
        /// </summary>
        public static void DpiResize(this Control control)
        {
            // Scales both width and height with truncating integer arithmetic; for example, 100 x
            // 20 at 144 DPI becomes 150 x 30.
            var deviceDpi = control.DeviceDpi;
            if (deviceDpi == DesignDpi) return;
            control.Width = control.Width * deviceDpi / DesignDpi;
            control.Height = control.Height * deviceDpi / DesignDpi;

        }
        /// <summary>
        /// Resize the control (e.g. table, panel, etc.) according to resolution
        /// </summary>
        public static void DpiResize(this TableLayoutPanel table)
        {
            // Scales only rows and columns with absolute sizes; Percent and AutoSize styles are
            // left alone. The style sizes are floats, so unlike the control overloads nothing is
            // truncated: an absolute row of 25 at 120 DPI becomes 31.25.
            var deviceDpi = table.DeviceDpi;
            if (deviceDpi == DesignDpi) return;
            foreach (RowStyle c in table.RowStyles)
            {
                if (c.SizeType == SizeType.Absolute)
                {
                    c.Height = c.Height * deviceDpi / DesignDpi;
                }
            }
            foreach (ColumnStyle c1 in table.ColumnStyles)
            {
                if (c1.SizeType == SizeType.Absolute)
                {
                    // Convert.ToSingle makes the division floating point; the row loop gets the
                    // same effect from the float Height.
                    c1.Width = c1.Width * deviceDpi / Convert.ToSingle(DesignDpi);
                }
            }
        }
        #endregion

        #region XML Attribute

        /// <summary>
        /// True for every list id declared at the top of the class, which are the ids the three
        /// lookups below accept.
        /// </summary>
        public static bool IsAttributeNameValueList(int attributeTypeId)
        {
            switch (attributeTypeId)
            {
                case DGN_ATTRIBUTE_LIST:
                case TXT_ATTRIBUTE_LIST:
                case IFC_ATTRIBUTE_LIST:
                case IFC_PROPERTYSETDATA_LIST:
                case RAILML_ATTRIBUTE_LIST:
                case GEOJSON_ATTRIBUTE_LIST:
                case GML_ATTRIBUTE_LIST:
                case SKETCH_ATTRIBUTE_LIST:
                case LASER_ATTRIBUTE_LIST:
                case DWG_ATTRIBUTE_LIST:
                case SOSI_ATTRIBUTE_LIST:
                case KOF_ATTRIBUTE_LIST:
                case PXY_ATTRIBUTE_LIST:
                case LAND_XML_ATTRIBUTE_LIST:
                case PROXY_STRING_LIST:
                case PROXY_TIME_LIST:
                case PROXY_SHORTDATE_LIST:
                case PROXY_DATE_LIST:
                case PROXY_BOOL_LIST:
                case PROXY_BLOB_LIST:
                case PROXY_REAL_LIST:
                case PROXY_INTEGER_LIST:
                case TAGGED_ATTRIBUTE_LIST:
                case TAG_ATTRIBUTE_LIST:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps a list id to the type id of one entry in that list, e.g. SOSI_ATTRIBUTE_LIST to
        /// SOSI_ATTRIBUTE. An id that matches no case gives -1, so callers should test
        /// IsAttributeNameValueList first or check for -1.
        /// </summary>
        public static int GetAttributeNameValue(int attributeTypeId)
        {
            switch (attributeTypeId)
            {
                case SOSI_ATTRIBUTE_LIST:
                    return SOSI_ATTRIBUTE;
                case DWG_ATTRIBUTE_LIST:
                    return DWG_ATTRIBUTE;
                case LAND_XML_ATTRIBUTE_LIST:
                    return LAND_XML_ATTRIBUTE;
                case TXT_ATTRIBUTE_LIST:
                    return TXT_ATTRIBUTE;
                case SKETCH_ATTRIBUTE_LIST:
                    return SKETCH_ATTRIBUTE;
                case PXY_ATTRIBUTE_LIST:
                    return PXY_ATTRIBUTE;
                case LASER_ATTRIBUTE_LIST:
                    return LASER_ATTRIBUTE;
                case GML_ATTRIBUTE_LIST:
                    return GML_ATTRIBUTE;
                case PROXY_STRING_LIST:
                    return PROXY_STRING;
                case PROXY_REAL_LIST:
                    return PROXY_REAL;
                case PROXY_INTEGER_LIST:
                    return PROXY_INTEGER;
                case PROXY_BLOB_LIST:
                    return PROXY_BLOB;
                case PROXY_BOOL_LIST:
                    return PROXY_BOOL;
                case PROXY_DATE_LIST:
                    return PROXY_DATE;
                case PROXY_SHORTDATE_LIST:
                    return PROXY_SHORTDATE;
                case PROXY_TIME_LIST:
                    return PROXY_TIME;
                case KOF_ATTRIBUTE_LIST:
                    return KOF_ATTRIBUTE;
                case TAG_ATTRIBUTE_LIST:
                    return TAG_ATTRIBUTE;
                case TAGGED_ATTRIBUTE_LIST:
                    return TAGGED_ATTRIBUTE;
                case IFC_ATTRIBUTE_LIST:
                    return IFC_ATTRIBUTE;
                case IFC_PROPERTYSETDATA_LIST:
                    return IFC_PROPERTYSETDATA;
                case RAILML_ATTRIBUTE_LIST:
                    return RAILML_ATTRIBUTE;
                case GEOJSON_ATTRIBUTE_LIST:
                    return GEOJSON_ATTRIBUTE;
                case DGN_ATTRIBUTE_LIST:
                    return DGN_ATTRIBUTE;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Maps a list id to the type id of the name field inside each entry, or -1 when no case
        /// matches.
        /// </summary>
        public static int GetAttributeName(int attributeTypeId)
        {
            switch (attributeTypeId)
            {
                case SOSI_ATTRIBUTE_LIST:
                    return SOSI_ATTRIBUTE_NAME;

                case DWG_ATTRIBUTE_LIST:
                    return DWG_ATTRIBUTE_NAME;

                case LAND_XML_ATTRIBUTE_LIST:
                    return LAND_XML_ATTRIBUTE_NAME;

                case TXT_ATTRIBUTE_LIST:
                    return TXT_ATTRIBUTE_NAME;

                case SKETCH_ATTRIBUTE_LIST:
                    return SKETCH_ATTRIBUTE_NAME;

                // LAND_XML_ATTRIBUTE_NAME has the same value as PXY_ATTRIBUTE_NAME, and likewise
                // for the LASER and GML cases below, so each of these returns the family's own
                // name id.
                case PXY_ATTRIBUTE_LIST:
                    return LAND_XML_ATTRIBUTE_NAME;

                case LASER_ATTRIBUTE_LIST:
                    return LAND_XML_ATTRIBUTE_NAME;

                case GML_ATTRIBUTE_LIST:
                    return LAND_XML_ATTRIBUTE_NAME;

                case PROXY_STRING_LIST:
                    return PROXY_STRING_NAME;

                case PROXY_REAL_LIST:
                    return PROXY_REAL_NAME;

                case PROXY_INTEGER_LIST:
                    return PROXY_INTEGER_NAME;

                case PROXY_BLOB_LIST:
                    return PROXY_BLOB_NAME;

                case PROXY_BOOL_LIST:
                    return PROXY_BOOL_NAME;

                case PROXY_DATE_LIST:
                    return PROXY_DATE_NAME;

                case PROXY_SHORTDATE_LIST:
                    return PROXY_SHORTDATE_NAME;

                case PROXY_TIME_LIST:
                    return PROXY_TIME_NAME;

                case KOF_ATTRIBUTE_LIST:
                    return KOF_ATTRIBUTE_NAME;

                case TAG_ATTRIBUTE_LIST:
                    return TAG_ATTRIBUTE_NAME;

                case TAGGED_ATTRIBUTE_LIST:
                    return TAGGED_ATTRIBUTE_NAME;

                case IFC_ATTRIBUTE_LIST:
                    return IFC_ATTRIBUTE_NAME;

                case IFC_PROPERTYSETDATA_LIST:
                    return IFC_PROPERTYSETDATA_NAME;

                case RAILML_ATTRIBUTE_LIST:
                    return RAILML_ATTRIBUTE_NAME;

                case GEOJSON_ATTRIBUTE_LIST:
                    return GEOJSON_ATTRIBUTE_NAME;

                case DGN_ATTRIBUTE_LIST:
                    return DGN_ATTRIBUTE_NAME;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Maps a list id to the type id of the value field inside each entry, or -1 when no case
        /// matches. Together with the two lookups above, a list id such as KOF_ATTRIBUTE_LIST
        /// yields KOF_ATTRIBUTE, KOF_ATTRIBUTE_NAME and KOF_ATTRIBUTE_VALUE.
        /// </summary>
        public static int GetAttributeValue(int attributeTypeId)
        {
            switch (attributeTypeId)
            {
                case SOSI_ATTRIBUTE_LIST:
                    return SOSI_ATTRIBUTE_VALUE;
                case DWG_ATTRIBUTE_LIST:
                    return DWG_ATTRIBUTE_VALUE;
                case LAND_XML_ATTRIBUTE_LIST:
                    return LAND_XML_ATTRIBUTE_VALUE;
                case TXT_ATTRIBUTE_LIST:
                    return TXT_ATTRIBUTE_VALUE;
                case SKETCH_ATTRIBUTE_LIST:
                    return SKETCH_ATTRIBUTE_VALUE;
                case PXY_ATTRIBUTE_LIST:
                    return PXY_ATTRIBUTE_VALUE;
                case LASER_ATTRIBUTE_LIST:
                    return LASER_ATTRIBUTE_VALUE;
                case GML_ATTRIBUTE_LIST:
                    return GML_ATTRIBUTE_VALUE;
                case PROXY_STRING_LIST:
                    return PROXY_STRING_VALUE;
                case PROXY_REAL_LIST:
                    return PROXY_REAL_VALUE;
                case PROXY_INTEGER_LIST:
                    return PROXY_INTEGER_VALUE;
                case PROXY_BLOB_LIST:
                    return PROXY_BLOB_VALUE;
                case PROXY_BOOL_LIST:
                    return PROXY_BOOL_VALUE;
                case PROXY_DATE_LIST:
                    return PROXY_DATE_VALUE;
                case PROXY_SHORTDATE_LIST:
                    return PROXY_SHORTDATE_VALUE;
                case PROXY_TIME_LIST:
                    return PROXY_TIME_VALUE;
                case KOF_ATTRIBUTE_LIST:
                    return KOF_ATTRIBUTE_VALUE;
                case TAG_ATTRIBUTE_LIST:
                    return TAG_ATTRIBUTE_VALUE;
                case TAGGED_ATTRIBUTE_LIST:
                    return TAGGED_ATTRIBUTE_VALUE;
                case IFC_ATTRIBUTE_LIST:
                    return IFC_ATTRIBUTE_VALUE;
                case IFC_PROPERTYSETDATA_LIST:
                    return IFC_PROPERTYSETDATA_VALUE;
                case RAILML_ATTRIBUTE_LIST:
                    return RAILML_ATTRIBUTE_VALUE;
                case GEOJSON_ATTRIBUTE_LIST:
                    return GEOJSON_ATTRIBUTE_VALUE;
                case DGN_ATTRIBUTE_LIST:
                    return DGN_ATTRIBUTE_VALUE;
                default:
                    return -1;
            }
        }

        #endregion

        #region Graph Rule View

        /// <summary>
        /// Scans the application's open forms for one whose runtime type is exactly
        /// GraphicalActionForm; a subclass of it would not count.
        /// </summary>
        public static bool IsGraphRuleViewOpened()
        {
            foreach (Form OpenForm in Application.OpenForms)
            {
                if (OpenForm.GetType() == typeof(GraphicalActionForm))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Closes the first open GraphicalActionForm it finds. Returning right after Close matters:
        /// closing a form removes it from Application.OpenForms, and continuing the foreach over
        /// the changed collection could throw.
        /// </summary>
        public static void CloseGraphicalActionForm()
        {
            foreach (Form OpenForm in Application.OpenForms)
            {
                if (OpenForm.GetType() == typeof(GraphicalActionForm))
                {
                    OpenForm.Close();
                    return;
                }
            }
        }

        #endregion

        #region Validation
        /// <summary>
        /// Checks an edited attribute value during a DevExpress editor validation event. Enum
        /// attributes, and value types other than Integer and Double, are not checked here, and e
        /// is left untouched.
        /// </summary>
        public static void ValidateAttributeValue(QuadriAttributeType at, BaseContainerValidateEditorEventArgs e)
        {
            if (!at.IsEnumAttribute)
            {
                switch (at.ValueType)
                {
                    case QuadriAttributeValueType.Integer:
                        ValidateInt(at, e);
                        break;
                    case QuadriAttributeValueType.Double:
                        ValidateDouble(at, e);
                        break;
                }
            }
        }

        /// <summary>
        /// A double or int is accepted as is. Anything else is turned into a string, its commas
        /// replaced by dots, and parsed with the invariant culture, so "2,5" gives 2.5. Each bound
        /// applies only when the attribute type defines it, and a value equal to a bound passes. On
        /// failure, e.Valid is set to false with a message and the value is left alone. On success,
        /// e.Value is replaced by the parsed double.
        /// </summary>
        public static void ValidateDouble(QuadriAttributeType at, BaseContainerValidateEditorEventArgs e)
        {
            double newValue;
            if (e.Value is double)
            {
                newValue = (double)e.Value;
            }
            else if (e.Value is int i)
            {
                newValue = i;
            }
            else if (!double.TryParse(e.Value.ToString().Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out newValue))
            {
                e.Valid = false;
                e.ErrorText = Resources.InvalidNumber;
                return;
            }

            var maxValue = at.GetDoubleMaxValue();
            // The maximum is checked before the minimum and each failure returns at once, so at
            // most one message is set. For example, "12,5" with a maximum of 10 fails here with a
            // message built from 10.
            if (maxValue.HasValue && newValue > maxValue)
            {
                e.Valid = false;
                e.ErrorText = string.Format(Resources.NumberMustSmallerThan, maxValue);
                return;
            }
            var minValue = at.GetDoubleMinValue();

            if (minValue.HasValue && newValue < minValue)
            {
                e.Valid = false;
                e.ErrorText = string.Format(Resources.NumberMustGreaterThan, minValue);
                return;
            }

            e.Value = newValue;
        }

        /// <summary>
        /// Integer counterpart of ValidateDouble. The cast truncates a double toward zero, so 3.9
        /// becomes 3 and -3.9 becomes -3, and the range check sees the truncated number: 10.7
        /// passes a maximum of 10 and is stored as 10. Strings are parsed with NumberStyles.Any and
        /// the invariant culture, without the comma replacement, so "1,000" is read as 1000, with
        /// the comma as a group separator.
        /// </summary>
        public static void ValidateInt(QuadriAttributeType at, BaseContainerValidateEditorEventArgs e)
        {
            int newValue;
            if (e.Value is double)
            {
                newValue = (int)(double)e.Value;
            }
            else if (e.Value is int)
            {
                newValue = (int)e.Value;
            }
            else if (!int.TryParse(e.Value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out newValue))
            {
                e.Valid = false;
                e.ErrorText = Resources.InvalidNumber;
                return;
            }

            var maxValue = at.GetIntMaxValue();
            if (maxValue.HasValue && newValue > maxValue)
            {
                e.Valid = false;
                e.ErrorText = string.Format(Resources.NumberMustSmallerThan, maxValue);
                return;
            }
            var minValue = at.GetIntMinValue();

            if (minValue.HasValue && newValue < minValue)
            {
                e.Valid = false;
                e.ErrorText = string.Format(Resources.NumberMustGreaterThan, minValue);
                return;
            }

            // Writing back the converted int means a double or a string entered in the editor is
            // stored as an int.
            e.Value = newValue;
        }

        #endregion
    }
}
