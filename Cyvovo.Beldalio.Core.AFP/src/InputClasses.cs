using System.Linq;
using Cyvovo.Core;
using Cyvovo.Core.Selection;
using Cyvovo.Core.UI.FeatureSearch;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.UI.SegmentEditor;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Helper base class container for common AFP input parameters
    /// </summary>
    public class AFPInputDataSet
    {
        /// <summary>
        /// Chooses how Features is filled when the data set comes from the segment editor.
        /// </summary>
        public enum CreationFlag
        {
            DontNeedFeature,
            FeatureFromSegmentEditor, 
            FeatureFromNetElenent,
        }
        private QuadriNetElementSet m_netElenents;
        public QuadriNetElementSet NetElements
        {
            get
            {
                return m_netElenents;
            }
        }
        private QuadriFeatureSet m_features;
        public QuadriFeatureSet Features
        {
            get
            {
                return m_features;
            }
        }
        public QuadriModel Model
        {
            get
            {
                // NetElements returns the same field, so the second check gives the same result as
                // the first.
                if (NetElements != null)
                    return NetElements.Model;
                if (m_netElenents != null)
                    return m_netElenents.Model;
                return null;
            }
        }

        /// <summary>
        /// Create an input data set based on the currently selected objects in the SegmentEditor
        /// </summary>
        /// <typeparam name="T">Input data set type that extends AFPInputDataSet</typeparam>
        /// <param name="creationFlag">Flag type for selecting if features are added. See CreationFlag enum for options</param>
        /// <returns>New instance of the data set created or null if no active SegmentEditor or it has no Network Elements loaded</returns>
        public static T CreateFromSegmentEditor<T>(CreationFlag creationFlag) where T : AFPInputDataSet, new()
        {
            SegmentEditorView view = Cyvovo.Beldalio.Core.AFP.Utils.FindActiveSegmentEditor();
            if(view == null)
                return null;

            QuadriNetElementSet neSet = view?.NetElements;
            // An empty element set is treated like no editor, so callers get either null or at
            // least one element.
            if (neSet == null || neSet.Count == 0)
                return null;

            T dataSet = new T();
            dataSet.m_netElenents = neSet;
            // With DontNeedFeature neither branch runs and Features stays null.
            if (creationFlag == CreationFlag.FeatureFromSegmentEditor )
            {
                // Takes whatever feature set the editor holds, which may be null; the data set is
                // still returned.
                dataSet.m_features = view?.Features;
            }

            else if (creationFlag == CreationFlag.FeatureFromNetElenent)
            {
                // Starts from an empty set in the editor's project so the collected features share
                // the elements' model.
                dataSet.m_features = neSet.Model.Project.GetEmptyFeatureSet();
                for(int i = 0; i < neSet.Count; i++)
                {
                    // Only RefLink elements contribute features; other element types in the set
                    // are skipped.
                    QuadriRefLink refLink = neSet.GetItem(i) as QuadriRefLink;
                    if(refLink != null)
                    {
                        QuadriFeatureSet features = refLink.GetAllFeatures();
                        for (int j = 0; j < features.Count; j++)
                        {
                            // No duplicate check here, unlike CreateFromQuery: a feature attached
                            // to several RefLinks is added once per link.
                            dataSet.m_features.AddItem( features.GetItemFromIndex(j));
                        }
                    }
                }
            }
            return dataSet;
        }

        /// <summary>
        /// Create an input data set based on a feature query
        /// </summary>
        /// <typeparam name="T">Input data set type that extends AFPInputDataSet</typeparam>
        /// <param name="fSet">Feature set, e.g from a query</param>
        /// <returns>New instance of the data set or null if the feature set is null</returns>
        public static T CreateFromQuery<T>(QuadriFeatureSet fSet) where T : AFPInputDataSet, new()
        {
            // An empty but non-null feature set still yields a data set, with empty NetElements.
            if (fSet == null)
                return null;

            T dataSet = new T();
            dataSet.m_features = fSet;
            // Elements come from the feature set's project, so both sets belong to the same
            // project.
            dataSet.m_netElenents = fSet.Project.GetEmptyNetElementSet();
            for (int i = 0; i < dataSet.m_features.Count; i++)
            {
                // Each feature's connected elements are merged by id, so an element shared by
                // several features appears once in NetElements.
                QuadriNetElementSet neSet = dataSet.m_features.GetItemFromIndex(i).GetConnectedNetElements();

                for (int j = 0; j < neSet.Count; j++)
                {
                    QuadriNetElementItem ne = neSet.GetItem(j);
                    if (dataSet.NetElements.GetItemFromID(ne.NetElementId) == null)
                        dataSet.NetElements.AddItem(ne);
                }
            }
            return dataSet;
        }


        /// <summary>
        /// The query runs against the model's project; a null model throws here rather than
        /// returning null.
        /// </summary>
        public static T CreateFromQuery<T>(QuadriModel model, QuadriFeatureQuery query) where T : AFPInputDataSet, new()
        {
            return CreateFromQuery<T>(model.Project.GetFeatures(query, true));
        }
    }

    /// <summary>
    /// Segmentation variant; CurrentRefLink, StartLoc and EndLoc are not set by the factory and
    /// must be assigned by the caller.
    /// </summary>
    public class AFPSegmentationInputDataSet : AFPInputDataSet
    {
        public static AFPSegmentationInputDataSet CreateFromSegmentEditor(CreationFlag creationFlag)
        {
            return CreateFromSegmentEditor<AFPSegmentationInputDataSet>(creationFlag);
        }
        /// <summary>
        /// The RefLink currently beeing segmented
        /// </summary>
        public QuadriRefLink CurrentRefLink;
        /// <summary>
        /// Start location (m) on the CurrentRefLink, used by segment editor to indicate the beginning of sub-RefLink selection
        /// </summary>
        public double StartLoc;
        /// <summary>
        ///End location (m) on the CurrentRefLink, used by segment editor to indicate end of sub-RefLink selection
        /// </summary>
        public double EndLoc;
    }

    /// <summary>
    /// Variant for link-part tools; CurrentRefLink and CurrentRefLinkPart are left null by the
    /// factory.
    /// </summary>
    public class AFPRefLinkPartInputDataSet : AFPInputDataSet
    {
        public static AFPRefLinkPartInputDataSet CreateFromSegmentEditor(CreationFlag creationFlag)
        {
            return CreateFromSegmentEditor<AFPRefLinkPartInputDataSet>(creationFlag);
        }
        public QuadriRefLink CurrentRefLink;
        public QuadriRefLinkPart CurrentRefLinkPart;
    }

}
