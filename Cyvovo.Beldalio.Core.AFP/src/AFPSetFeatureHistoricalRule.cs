/*
 * Ends the validity of current features by setting their version end date to the run's start date,
 * all within one undo record and update bracket. When QueryString is set, it replaces the passed
 * set: a query parsed from it selects the features, and the whole project set is used when parsing
 * yields null. Read-only features are counted but left unchanged. Each changed feature is logged,
 * and the totals are logged in finally. XML persistence is handled by the base class.
 */
using System;
using System.Reflection;
using System.Xml;

using Cyvovo.Core.Application;
using Cyvovo.Core.Log;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPSetFeatureHistoricalRule : AFPSetValueOnAttributesRule
    {
        private IUserLog m_Logger;

        /// <summary>
        /// Overrides the base tag, so saved rules of this kind are told apart from the base rule.
        /// </summary>
        public override string Tag { get; set; } = "AFPSetFeatureHistoricalRule";

        public AFPSetFeatureHistoricalRule()
        {
            m_Logger = ApplicationBase.GetUserLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        }

        public override bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
        {
            IUserLog log = ApplicationBase.GetUserLogger(MethodInfo.GetCurrentMethod().DeclaringType);

            // An empty QueryString keeps the set given by the caller.
            if (!string.IsNullOrEmpty(QueryString))
            {
                QuadriFeatureQuery queryFeature = QuadriFeatureQuery.CreateFromXml(QueryString);

                if (queryFeature is null)
                    fSet = model.Project.GetCompleteFeatureSet();
                else
                    fSet = model.Project.GetFeatures(queryFeature, true);
            }

            QuadriFeatureSet featureSet = null;
            QuadriFeatureSet allFeatureSet = fSet;

            // An empty set returns true before any undo record is opened.
            if (allFeatureSet.Count == 0)
                return true;

            int count = 0;
            int notUpdateCount = 0;
            try
            {
                model.UndoBeginRecordChanges(this.Name);
                model.BeginUpdate();

                for (int i = 0; i < allFeatureSet.Count; i++)
                {
                    QuadriFeatureItem item = allFeatureSet.GetItem(i);
                    if (item == null)
                        continue;

                    if (featureSet != null && !featureSet.ContainsItem(item))
                        continue;

                    //Already has a version end date.
                    if (item.VersionEndDate != null)
                        continue;

                    // Read-only features are only counted here, with no per-feature warning,
                    // unlike the attribute mapping rule.
                    if (item.ReadOnly)
                    {
                        notUpdateCount++;
                        continue;
                    }

                    // Every feature changed in one run gets the same startDate as its end date.
                    item.VersionEndDate = startDate;
                    count++;

                    var logItem = new UserLogItem(int.MaxValue, string.Format(Resources.AFPMF_UpdatedFeature, ApplicationBase.Instance.ObjectInfoProvider.GetObjectName(item)))
                    {
                        Item = item
                    };
                    log.Info(logItem);
                }
                return true;
            }
            finally
            {
                // The read-only total appears only when it is non-zero, and the updated total
                // always appears.
                if (notUpdateCount > 0)
                    log.InfoFormat(Resources.AFPMF_UpdateReadonlyFeature, notUpdateCount);

                log.InfoFormat(Resources.AFPMF_UpdatedCountMsg, count);

                model.EndUpdate();
                model.UndoEndRecordChanges();
            }
        }

        public override void LoadFromXml(XmlElement ruleNode)
        {
            base.LoadFromXml(ruleNode);
        }
        public override void SaveToXml(XmlElement ruleNode)
        {
            base.SaveToXml(ruleNode);
        }
    }
}
