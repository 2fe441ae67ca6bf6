using System.Collections.Generic;
using System.IO;
using System.Xml;
using log4net;
using Cyvovo.Core.Tools;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Core.Model;

namespace Cyvovo.Beldalio.Core.AFP.Tools
{
    /// <summary>
    /// This is a class that specifies all the options that must be serializable for this tool
    /// As with all other tools if this tool (AFP) is to be saved
    /// with an XML serializable Workflow (see Beldalio.Core.IO.WorkflowSerializers.XmlWorkflowSerializer) the tool options must be serializable
    /// If a tool is to be created by VOBjects the options must be known and there must be a way
    /// to set them.
    /// </summary>
    public class AFPToolOptions : ToolOptions
    {
        #region Variables
        //Which rules shall be run.
        AFPGraphRuleSet m_ruleSet;

        /// <summary>
        /// Keyed by full file path; stays null until LoadAllRuleSet runs and is set back to null by
        /// Reset, so RuleSets, AddNewRuleSet and SetRuleSet need a load first.
        /// </summary>
        protected Dictionary<string, LazyLoadAFPFileGraphRuleSet> m_ruleSetByName;

        public QuadriModel CurrentModel;

        /// <summary>
        /// Date used for historic data
        /// </summary>
        public System.DateTime StartDate = System.DateTime.Now;
        #endregion

        #region Properties

        /// <summary>
        /// The selection type, selection and historic-data flag live here, and the properties below
        /// only forward to it, so Reset changes this object in place and never replaces it.
        /// </summary>
        AFPGraphicRuleSettings m_ruleSettings = new AFPGraphicRuleSettings();

        public AFPGraphicRuleSettings Settings => m_ruleSettings;
        /// <summary>
        /// Which data shall be used
        /// </summary>
        public AFPGraphicRuleSettings.SelectionType SelType
        {
            get { return m_ruleSettings.SelType; }
            set { m_ruleSettings.SelType = value; }
        }
        /// <summary>
        /// Selection of the data to use
        /// </summary>
        public QuadriSelection Selection
        {
            get { return m_ruleSettings.Selection; }
            set { m_ruleSettings.Selection = value; }
        }
        /// <summary>
        /// Skip historic data
        /// </summary>
        public bool SkipHistoricData
        {
            get { return m_ruleSettings.SkipHistoricData; }
            set { m_ruleSettings.SkipHistoricData = value; }
        }
        /// <summary>
        /// Because of standard in the results must not be touched expect the feature with errors
        /// it's not handle by a QuadriFeatureQuery
        /// So the update is manualy
        /// </summary>
        protected HashSet<int> m_resultFeatures = new HashSet<int>();

        /// <summary>
        /// Features id list of all results
        /// </summary>
        public IEnumerable<int> ResultFeatures => m_resultFeatures;

        /// <summary>
        /// Check the result, if they are empty or not
        /// </summary>
        public bool IsResultEmpty => m_resultFeatures.Count == 0;

        /// <summary>
        /// Load result
        /// </summary>
        public void LoadResultQuery(QuadriFeatureQuery resultQuery)
        {
            // A null query adds nothing, and results from an earlier load are kept rather than
            // cleared.
            if (resultQuery != null)
            {
                // CurrentModel must be set before a non-null query is loaded, or this line throws.
                QuadriFeatureSet featureSet = CurrentModel.Project.GetFeatures(resultQuery, true);
                for (int i = 0; i < featureSet.Count; i++)
                {
                    QuadriFeatureItem item = featureSet.GetItemFromIndex(i);
                    m_resultFeatures.Add(item.FeatureId);
                }
            }
        }

        /// <summary>
        /// Remove or add the feature that contain a violated feature rule
        /// </summary>
        /// <param name="objCol"></param>
        /// <param name="isRemoved"></param>
        public void UpdateResultFeature(ObjectCollection objCol, bool isRemoved)
        {
            // Only QuadriFeatureItem entries change the set; other objects in the collection are
            // skipped. Removing an id that is not present does nothing.
            foreach (IObjectBase obj in objCol)
            {
                if (obj is QuadriFeatureItem item)
                {
                    int featureId = item.FeatureId;
                    if (isRemoved)
                    {
                        m_resultFeatures.Remove(featureId);
                    }
                    else if (!m_resultFeatures.Contains(featureId))
                    {
                        m_resultFeatures.Add(featureId);
                    }
                }
            }
        }

        /// <summary>
        /// Which rule set that will be used in the tool.
        /// </summary>
        public AFPGraphRuleSet RuleSet
        {
            get
            {
                return m_ruleSet;
            }
            set
            {
                // Assigning the same instance again keeps the current rule selection; a different
                // set clears it, because the selected rules belong to the old set.
                if (value != m_ruleSet)
                {
                    m_ruleSet = value;
                    m_selectedRules.Clear();
                    NotifyChange();
                }
            }
        }

        public void NotifyChanged()
        {
            NotifyChange();
        }

        #region SelectedRule Handling
        /// <summary>
        /// Selection list that holds all rules selected on the UI.
        /// </summary>
        private List<AFPGraphRule> m_selectedRules = new List<AFPGraphRule>();
        /// <summary>
        /// A shortcut to the list by id that represents the selected 
        /// rules
        /// </summary>
        public List<string> SelectedRuleIds
        {
            get
            {
                List<string> selection = new List<string>(m_selectedRules.Count);
                foreach (AFPGraphRule rule in m_selectedRules)
                {
                    selection.Add(rule.Id);
                }
                return selection;
            }
            set
            {
                // if value is null -> selection is cleared 
                // if no rule set ig set id list has no sense
                if (m_ruleSet == null)
                {
                    return;
                }

                m_selectedRules.Clear();

                if (value == null || value.Count == 0)
                {
                    return;
                }
                // The selection is rebuilt in the rule set's order, not the order of the ids
                // passed in. Ids with no matching rule are dropped, and duplicate ids still give
                // one entry per rule.
                foreach (AFPGraphRule rule in m_ruleSet.Rules)
                {
                    if (value.Contains(rule.Id))
                    {
                        m_selectedRules.Add(rule);
                    }
                }
                NotifyChange();
            }
        }
        /// <summary>
        /// Make the selected rule point to the rules
        /// in freshly loaded ruleset
        /// </summary>
        public void ReloadRuleSet()
        {
            // The ids are captured before Load because the reload replaces the rule objects.
            // Restoring by id makes the selection point to the new instances, while rules that are
            // gone drop out. m_ruleSet must not be null here.
            List<string> ruleIds = SelectedRuleIds;
            m_ruleSet.Load();
            SelectedRuleIds = ruleIds;
        }
        /// <summary>
        /// List of rules currently selected in the rule selection
        /// </summary>
        public List<AFPGraphRule> SelectedRules
        {
            get
            {
                return m_selectedRules;
            }
        }
        /// <summary>
        /// Verifies if the specified rule is selected
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public bool IsSelected(AFPGraphRule rule)
        {
            return m_selectedRules.Contains(rule);
        }

        /// <summary>
        /// Toggles the selection state of a rule
        /// </summary>
        /// <param name="rule"></param>
        public void ToggleSelectedRule(AFPGraphRule rule)
        {
            // BeginUpdate and EndUpdate wrap both paths, so the NotifyChange raised by the
            // SelectedRuleIds setter comes inside the update block.
            BeginUpdate();
            if (!m_selectedRules.Remove(rule))
            {
                // Adding goes through the id setter, so a rule that is not in the current rule set
                // is never added to the selection.
                List<string> selectedRuleIds = SelectedRuleIds;
                selectedRuleIds.Add(rule.Id);
                SelectedRuleIds = selectedRuleIds;
            }
            EndUpdate();
        }
        #endregion

        /// <summary>
        /// Reset the data
        /// </summary>
        public override void Reset()
        {
            SelType = AFPGraphicRuleSettings.SelectionType.AllDataInTheModel;
            Selection = null;
            SkipHistoricData = true;
            m_ruleSet = null;
            StartDate = System.DateTime.Now;
            CurrentModel = null;
            m_selectedRules.Clear();
            // Setting this to null, rather than clearing it, lets the next LoadAllRuleSet read the
            // rule set files again.
            m_ruleSetByName = null;
            m_resultFeatures.Clear();
        }

        #region RuleSets Files


        public IReadOnlyDictionary<string, LazyLoadAFPFileGraphRuleSet> RuleSets => m_ruleSetByName;

        public void LoadAllRuleSet()
        {
            if (m_ruleSetByName != null)
            {
                // already loaded
                return;
            }
            // File paths are compared case-insensitively, so the same path in different case maps
            // to one entry.
            m_ruleSetByName = new Dictionary<string, LazyLoadAFPFileGraphRuleSet>(System.StringComparer.CurrentCultureIgnoreCase); // to be case insenstive with file path
            // 1 - Define a list of source to be read
            var sourceList = new KeyValuePair<List<string>, LazyLoadAFPFileGraphRuleSet.FileCategory>[]{

                // Standard
                new KeyValuePair<List<string>, LazyLoadAFPFileGraphRuleSet.FileCategory>(AFPFileGraphRuleSet.ListStandardFile(), LazyLoadAFPFileGraphRuleSet.FileCategory.Stardard),
                
                // Project
                new KeyValuePair<List<string>, LazyLoadAFPFileGraphRuleSet.FileCategory>(AFPFileGraphRuleSet.ListProjectRuleFile(CurrentModel), LazyLoadAFPFileGraphRuleSet.FileCategory.Project),
                new KeyValuePair<List<string>, LazyLoadAFPFileGraphRuleSet.FileCategory>(AFPFileGraphRuleSet.ListUserFile(), LazyLoadAFPFileGraphRuleSet.FileCategory.Custom),
                
            };
            // 2 - Instantiate the RuleSet by Name
            foreach (var source in sourceList)
            {
                // A source whose list is null is skipped. Any duplicate path across sources still
                // throws from Add and leaves the dictionary partly filled.
                if (source.Key == null) // do not inport source file in the Dictionary if re list is null. 
                {
                    continue;
                }
                foreach (string file in source.Key)
                {
                    // Each entry is lazy, so this only records the path and category and does not
                    // parse the file.
                    m_ruleSetByName.Add(file, new LazyLoadAFPFileGraphRuleSet(file, source.Value));
                }
            }
        }
        

        public LazyLoadAFPFileGraphRuleSet AddNewRuleSet(string file, LazyLoadAFPFileGraphRuleSet.FileCategory cat = LazyLoadAFPFileGraphRuleSet.FileCategory.Custom)
        {
            var ret = new LazyLoadAFPFileGraphRuleSet(file, cat);
            // The indexer replaces an existing entry with the same path instead of throwing.
            m_ruleSetByName[file] = ret;
            return ret;
        }
        /// <summary>
        /// Set the RuleSet to the value define with the file path
        /// </summary>
        /// <param name="ruleSetFullPath"></param>
        /// <returns> True if the LazyLoadAFPFileGraphRuleSet exist, false otherwise</returns>
        public bool SetRuleSet(string ruleSetFullPath)
        {
            // The lookup ignores case because of the dictionary's comparer. An unknown path leaves
            // RuleSet unchanged.
            if (m_ruleSetByName.TryGetValue(ruleSetFullPath, out LazyLoadAFPFileGraphRuleSet lazyRuleSet))
            {
                // set the ruleset value
                RuleSet = lazyRuleSet.RuleSet;
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Loads a serialized version of the AFPToolOptions
        /// </summary>
        public void LoadRule(string xml)
        {
            // An empty rule set is assigned before parsing, so empty input or a parse failure
            // still leaves a non-null RuleSet, and the selected rules are cleared.
            RuleSet = new AFPGraphRuleSet();
            if (string.IsNullOrWhiteSpace(xml)) 
                return;
            var doc = new XmlDocument();
            try
            {
                doc.LoadXml(xml);
                RuleSet.LoadFromXml(doc);
            }
            catch (System.Exception ex)
            {
                ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
                // Errors are logged and swallowed, so a caller cannot tell bad XML apart from a
                // good load.
                log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// Converts the current set of AFPRule objects into xml.
        /// </summary>
        /// <returns>The string.</returns>
        public string SaveRule()
        {
            // With no rule set, the result is an empty string, which LoadRule reads back as an
            // empty rule set.
            if (RuleSet == null) return string.Empty;
       
            XmlDocument doc = RuleSet.SaveToXml();

            using ( var textWriter = new StringWriter() )
            using ( XmlTextWriter writer = new XmlTextWriter( textWriter ) )
            {
                doc.WriteTo( writer );
                writer.Flush();
                // The text is read only after Flush, so buffered output from the XmlTextWriter is
                // not lost.
                return textWriter.GetStringBuilder().ToString();
            }
        }
        #endregion
    }
}
