/*
 * Defines a configurable rule that passes a network element query, a polygon and a result feature
 * type id, an edit flag and an attribute id map to a CreateExtentByPolygonWrapper, then logs what
 * comes back. The feature-set overload of Run turns either the stored selection or all connected
 * net elements of the given set into a net element query and reaches the four-argument Run. That
 * Run wraps the model changes in one undo record and one update bracket. LoadFromXml and SaveToXml
 * persist the same settings through the XML name constants, and MapAttributes is cleared on load
 * and handed to each wrapper the rule creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Cyvovo.Core.Application;
using Cyvovo.Core.Log;
using Cyvovo.Beldalio.Core.Math;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPCreateExtentByPolygon : AFPRuleBase, IAFPNetworkRuleBase
    {

        #region Constructors

        public AFPCreateExtentByPolygon()
        {
            // Each new instance gets a fresh id, and LoadFromXml never sets Guid, so a rule loaded
            // from XML keeps the id made here.
            Guid = System.Guid.NewGuid().ToString();

            Name = AFP.Properties.Resources.AFPCreateExtentByPolygon_DefName;
            Description = AFP.Properties.Resources.AFPCreateExtentByPolygon_DefDesc;
        }

        #endregion Constructors

        #region Hacks/Stuff

        /// <summary>
        /// Static, so every instance of the rule writes to the same user log.
        /// </summary>
        private static Cyvovo.Core.Log.IUserLog m_usrLog = Cyvovo.Core.Application.ApplicationBase.GetUserLogger(typeof(AFPCreateExtentByPolygon));

        #endregion Hacks/Stuff

        #region Members

        /// <summary>
        /// Attribute names on the rule's own element, read by LoadFromXml and written by SaveToXml.
        /// </summary>
        private const string XML_PolygonFTypeId = "polygonFTypeId";
        private const string XML_ResultFTypeId = "resultFTypeId";

        /// <summary>
        /// The AttrTable child holds one AttrMap element per MapAttributes entry, each carrying
        /// srcId and dstId.
        /// </summary>
        private const string XML_AttrTableTag = "AttrTable";
        private const string XML_AttrMapTag = "AttrMap";
        private const string XML_SrcId = "srcId";
        private const string XML_DstId = "dstId";
        private const string XML_IsEditPolygon = "isEditPolygon";

        /// <summary>
        /// Child element whose text is the serialized QuadriSelection, or absent when
        /// NetElementQuery is null.
        /// </summary>
        private const string XML_NetElementQuery = "NetElementQuery";

        #endregion Members

        #region Implementation of IAFPNetworkRuleBase

        public AFPRuleType RuleType
        {
            get { return AFPRuleType.CreateFeatures; }
        }

        public bool IsReadOnly { get; set; }
        public bool IsEditPolygonFeature { get; set; }
        public int PolygonFeatureTypeId { get; set; }
        public int ResultFeatureTypeId { get; set; }

        public QuadriSelection NetElementQuery { get; set; }

        /// <summary>
        /// With no stored selection, the query covers every connected net element of fSet, and fSet
        /// is not passed on as selected polygons, so the run then needs a nonzero
        /// PolygonFeatureTypeId or it fails input checks. With a selection, fSet is passed through
        /// as the selected polygons.
        /// </summary>
        public bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
        {
            // No net element query defined by user, let's select "everything"
            if (NetElementQuery == null)
            {
                // Using this method to select only Networks
                var netSet = fSet.GetAllConnectedNetElements();

                // The model id comes from the net set's own model, not from the model argument.
                var query = QuadriNetElementQuery.CreateInstanceQuery(netSet.Model.ModelId, netSet.GetNetElementIds());

                return Run(model, startDate, query);    
            }

            // Convert selection to query
            var netElementQuery = CreateExtentByPolygonWrapper.CreateNetElementQueryFromFeatureQuery(NetElementQuery, model);

            return Run(model, startDate, netElementQuery, fSet);
        }

        public bool Run(QuadriModel model, DateTime startDate, QuadriNetElementQuery query)
        {
            return Run(model, startDate, query, null);
        }

        public bool Run(QuadriModel model, DateTime startDate, QuadriNetElementQuery query, QuadriFeatureSet selectedPolygonIns)
        {

            // Rejects a null query, or the case where there is neither a polygon type nor selected
            // polygons; it logs and returns false before the model is touched.
            if (query == null || (PolygonFeatureTypeId == 0 && selectedPolygonIns == null))
            {
                m_usrLog.Error(AFP.Properties.Resources.AFPUI_InvalidInput);
                return false;
            }
            // The wrapper is disposed only after the finally block has closed the update and undo
            // record.
            using (var m_wrapper = new CreateExtentByPolygonWrapper(MapAttributes))
            {

                #region Run Import

                try
                {
                    // No catch follows, so a failure in the wrapper propagates to the caller
                    // instead of returning false. The finally block still ends the update, then
                    // the undo record, in reverse order of opening.
                    model.UndoBeginRecordChanges(Name);
                    model.BeginUpdate();

                    // Selected polygons are registered before CreateFromNetElement runs, so the
                    // wrapper can use them in that call.
                    if (selectedPolygonIns != null)
                    {
                        m_wrapper.AddSelectedPolygons(selectedPolygonIns);
                    }

                    var createdPolygonFeatureSet = m_wrapper.CreateFromNetElement(model, query, PolygonFeatureTypeId, ResultFeatureTypeId, IsEditPolygonFeature);
                    var resultCount = createdPolygonFeatureSet == null ? 0 : createdPolygonFeatureSet.Count;

                    // When the wrapper returns null, resultCount above is 0 and featuresByType is
                    // null.
                    var featuresByType = createdPolygonFeatureSet?.GetFeatureIdsByTypeList();
                    // In edit mode, only result features of PolygonFeatureTypeId are logged, and
                    // there is no count summary and no warning when nothing matches.
                    if (IsEditPolygonFeature)
                    {
                        List<int> ids = null;
                        if (featuresByType != null && featuresByType.TryGetValue(PolygonFeatureTypeId, out ids)  )
                        {
                            foreach (var id in ids  )
                            {
                                var featureIns = createdPolygonFeatureSet.GetItemFromID(id);
                                // Item attaches the feature to the log entry alongside its display
                                // name.
                                var logItem = new UserLogItem(int.MaxValue, string.Format(AFP.Properties.Resources.AFPMF_UpdatedFeature, ApplicationBase.Instance.ObjectInfoProvider.GetObjectName(featureIns))) { Item = featureIns };
                                m_usrLog.Info(logItem);
                            }
                        }

                    }
                    else
                    {
                        // A null result from the wrapper also lands here as zero and gives the
                        // warning. Otherwise the summary count is logged first, then one entry per
                        // feature by index.
                        if (resultCount > 0)
                        {
                            m_usrLog.InfoFormat(AFP.Properties.Resources.AFPResultMessage, resultCount);
                            for (int i = 0; i < resultCount; i++)
                            {
                                var feature = createdPolygonFeatureSet.GetItemFromIndex(i);
                                var logItem = new UserLogItem(int.MaxValue, string.Format(AFP.Properties.Resources.FeatureCreatedMsg, ApplicationBase.Instance.ObjectInfoProvider.GetObjectName(feature))) { Item = feature };
                                m_usrLog.Info(logItem);
                            }

                        }
                        else
                        {
                            m_usrLog.WarnFormat(AFP.Properties.Resources.AFP_NoFeaturesWereCreated);
                        }
                    }
                }
                finally
                {
                    model.EndUpdate();
                    model.UndoEndRecordChanges();
                }

                #endregion Run Import
            }


            // Reached whenever the input checks pass, even if no features were created.
            return true;
            
        }

        #endregion IAFPNetworkRuleBase

        #region IAFPRuleBase
        /// <summary>
        /// Load from XmlElement.
        /// </summary>
        /// <param name="thisObjectXml">Input xml.</param>
        public virtual void LoadFromXml(XmlElement thisObjectXml)
        {
            PolygonFeatureTypeId = XmlUtils.GetId(thisObjectXml, XML_PolygonFTypeId);
            ResultFeatureTypeId = XmlUtils.GetId(thisObjectXml, XML_ResultFTypeId);
            // Only a case-insensitive "true" sets edit mode; "1", "yes" or a missing attribute all
            // give false.
            if (thisObjectXml.HasAttribute(XML_IsEditPolygon))
            {
                var featureOperationListStr = thisObjectXml.GetAttribute(XML_IsEditPolygon);
                IsEditPolygonFeature = string.Equals(featureOperationListStr, "true", StringComparison.InvariantCultureIgnoreCase);
            }
            else
            {
                IsEditPolygonFeature = false;
            }

            var serSelection = XmlUtils.GetChildNodeText(thisObjectXml, XML_NetElementQuery);
            // Missing or empty text clears the selection, so the feature-set Run falls back to all
            // connected net elements.
            if (string.IsNullOrEmpty(serSelection))
            {
                NetElementQuery = null;
            }
            else
            {
                var netElementQuery = QuadriSelection.CreateFromXml(serSelection);
                NetElementQuery = netElementQuery;
            }

            #region Load Attr Map

            // Relative XPath, so only a direct AttrTable child is found.
            var ptAttrMap = thisObjectXml.SelectSingleNode(XML_AttrTableTag);
            //Clear map before loading.
            MapAttributes.Clear();
            if (ptAttrMap != null)
            {


                // OfType skips text and comment nodes, but element names are not checked, so any
                // child element is read as a mapping.
                foreach (var ptAttr in ptAttrMap.OfType<XmlElement>())
                {
                    int iSrcId = XmlUtils.GetId(ptAttr, XML_SrcId);
                    // A zero srcId is skipped, and the first mapping for a source wins. For
                    // example, 5→7 followed by 5→9 keeps 7.
                    if (iSrcId == 0 || MapAttributes.ContainsKey(iSrcId))
                    {
                        continue;
                    }
                    int iDstId = XmlUtils.GetId(ptAttr, XML_DstId);
                    // A zero dstId is dropped and its srcId stays unmapped, so a later entry for
                    // the same source can still be added.
                    if (iDstId == 0)
                    {
                        continue;
                    }
                    MapAttributes.Add(iSrcId, iDstId);
                }
            }


            #endregion Load Attr Map
        }


        /// <summary>
        /// Save to xml.
        /// </summary>
        /// <param name="thisObjectXml">XmlDocument.</param>
        public virtual void SaveToXml(XmlElement thisObjectXml)
        {
            var mXmlDoc = thisObjectXml.OwnerDocument;

            XmlUtils.SetId(thisObjectXml, XML_PolygonFTypeId, PolygonFeatureTypeId);
            XmlUtils.SetId(thisObjectXml, XML_ResultFTypeId, ResultFeatureTypeId);
            thisObjectXml.SetAttribute(XML_IsEditPolygon, IsEditPolygonFeature ? "true" : "false");

            // When no selection is stored, no child is written, and LoadFromXml reads that back as
            // null.
            if (NetElementQuery != null)
            {
                var serSelection = NetElementQuery.SerializeToXml();
                XmlUtils.AddElementTo(thisObjectXml, XML_NetElementQuery, serSelection);
            }


            #region Save Attr Map
            // AttrTable is always written, even when MapAttributes is empty, and LoadFromXml then
            // simply adds no entries.
            var pAttrTable = mXmlDoc.CreateElement(XML_AttrTableTag);

            thisObjectXml.AppendChild(pAttrTable);

            foreach (var kvp in MapAttributes)
            {
                var pAttrMap = mXmlDoc.CreateElement(XML_AttrMapTag);
                pAttrTable.AppendChild(pAttrMap);
                XmlUtils.SetId(pAttrMap, XML_SrcId, kvp.Key);
                XmlUtils.SetId(pAttrMap, XML_DstId, kvp.Value);
            }
            #endregion
        }
        #endregion

        #region AFPRuleBase


        public string Name { get; set; }

        public string Description { get; set; }

        public string Guid { get; set; }

        /// <summary>
        /// Map AttrId from Model to Feature or from Feature to Model
        /// </summary>
        public Dictionary<int, int> MapAttributes { get; } = new Dictionary<int, int>();


        #endregion AFPRuleBase
    }


}
