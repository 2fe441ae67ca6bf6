/*
 * Holds a named selection query as a condition on rule input and stores it as XML. Load reads the
 * name attribute and parses the element's inner XML into the selection; Save writes a TAG element
 * with the name and the serialized selection. The tests run the query in memory over the whole
 * model and keep only matches that are also among the input features, or that sit on the given ref
 * links. They return null instead of an empty set when nothing matches, which Test turns into
 * false.
 */
using log4net;
using Beldalio.Core.Configuration;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using Cyvovo.Core.Model;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// ibasic condition
    /// </summary>
    public class ExistFeatureCondition : AFPCondition
    {
        
        public const string TAG = "ExistFeatureCondition";

        /// <summary>
        /// Starts as an empty selection, so Save and the tests have one even if Load never ran or
        /// found blank XML.
        /// </summary>
        private QuadriSelection m_selection = new QuadriSelection();

        public string Name;
        /// <summary>
        /// Selection
        /// </summary>
        public QuadriSelection Selection
        {
            get
            {
                return m_selection;
            }
        }

       

        /// <summary>
        /// Load from xml
        /// </summary>
        /// <param name="conditionEl"></param>
        /// <param name="info"></param>
        public override void Load(XmlElement conditionEl, CultureInfo info)
        {
            try
            {
                Name = conditionEl.GetAttribute("name");
 
                string xmlSel = conditionEl.InnerXml;
                // Blank inner XML, or XML that parses to null, leaves the current selection in
                // place; on an exception, the error is logged and Name may already hold the new
                // value.
                if (!string.IsNullOrWhiteSpace(xmlSel))
                {
                    QuadriSelection selection = QuadriSelection.CreateFromXml(xmlSel);
                    if (null != selection)
                    {

                        m_selection = selection;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType).Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Save to xml
        /// </summary>
        /// <param name="container"></param>
        /// <param name="info"></param>
        public override void Save(XmlElement container, CultureInfo info)
        {
            XmlElement nameEl = container.OwnerDocument.CreateElement(TAG);
            container.AppendChild(nameEl);

            nameEl.SetAttribute("name", Name);

            var xmlStr = m_selection.SerializeToXml();
            if(false == string.IsNullOrWhiteSpace(xmlStr))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlStr);
                // The serialized selection is reparsed to drop its XML declaration, because a
                // declaration is only valid at the start of a document and cannot sit inside an
                // element's inner XML.
                doc.ChildNodes.OfType<XmlNode>().Where(x => x.NodeType == XmlNodeType.XmlDeclaration).ToList().ForEach(x => doc.RemoveChild(x));

                nameEl.InnerXml = doc.InnerXml;

            }
        }

        /// <summary>
        /// Test the condition
        /// </summary>
        /// <param name="dataSet"></param>
        /// <returns></returns>
        public override bool Test(AFPInputDataSet dataSet)
        {
            return null != TestAndGetFeatures(dataSet);
        }

        /// <summary>
        /// Test the condition
        /// </summary>
        /// <param name="dataSet"></param>
        /// <returns></returns>
        public virtual QuadriFeatureSet TestAndGetFeatures(AFPInputDataSet dataSet)
        {
            // A null feature list fails the test, while dataSet.Model is used without a check.
            // Example: the query finds 3 objects and 1 of them is in the input, so a set of 1 is
            // returned.
            if (null == dataSet.Features)
                return null;

            QuadriFeatureSet fSet = dataSet.Features;
            IObjectSet ObjSet = dataSet.Model.RunQueryInMemory(this.m_selection);
            if (ObjSet.Count > 0)
            {
                QuadriFeatureSet retlist = dataSet.Model.Project.GetEmptyFeatureSet();
                for (int i = 0; i < ObjSet.Count; i++)
                {
                    IObjectBase obj = ObjSet.GetItem(i);
                    if (fSet.ContainsItem(obj))
                        retlist.AddItem(obj);
                }

                if (retlist.Count > 0)
                    return retlist;
            }

            return null;
        }

        /// <summary>
        /// Test the condition
        /// </summary>
        /// <param name="model"></param>
        /// <param name="netSet"></param>
        /// <returns></returns>
        public virtual QuadriFeatureSet TestAndGetFeaturesFromNetElementSet(QuadriModel model, QuadriNetElementSet netSet)
        {
            if (null == netSet)
                return null;

            // The query runs over the whole model; results are then filtered to the features on
            // the links of the net set.
            IObjectSet ObjSet = model.RunQueryInMemory(this.m_selection);
            if (ObjSet.Count > 0)
            {

                QuadriFeatureSet retlist = model.Project.GetEmptyFeatureSet();
                for (int i = 0; i < ObjSet.Count; i++)
                {
                    IObjectBase obj = ObjSet.GetItem(i);
                    // Net elements that are not ref links are skipped; the break adds each object
                    // at most once, even when several links carry it.
                    for (int n = 0; n < netSet.Count; n++)
                    {
                        QuadriRefLink refLink = netSet.GetItem(n) as QuadriRefLink;
                        if (refLink != null && refLink.GetAllFeatures().ContainsItem(obj))
                        {
                            retlist.AddItem(obj);
                            break;
                        }
                    }
                }

                if (retlist.Count > 0)
                    return retlist;
            }
            

            return null;
        }

        /// <summary>
        /// Test the condition
        /// </summary>
        /// <param name="rlp"></param>
        /// <returns></returns>
        public override bool Test(QuadriRefLinkPart rlp
                                               )
        {
            // Every ref link part passes without being inspected.
            return true;
        }
    }
}
