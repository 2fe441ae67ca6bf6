/*
 * Merges values from a user-picked text file into the model's features of one feature type. Run
 * asks for the file, and ReadCsvFile splits each data line into a fixed number of columns.
 * Features of FeatureTypeId are collected and grouped under string keys by BuildFeatureDictionary.
 * Each file line builds the same kind of key from its condition columns, and ApplyActions
 * validates or updates the attributes of every matching feature, counting outcomes in nullable
 * counters that are logged at the end. All model changes run inside one undo recording and one
 * BeginUpdate/EndUpdate pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using Cyvovo.Core;
using Cyvovo.Core.Model;
using Cyvovo.Core.Log;
using Cyvovo.Core.Math;
using Cyvovo.Core.Application;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Attribut file merge
    /// </summary>
    public partial class AFPMergeFromFileRule : AFPRuleBase
    {
        /// <summary>
        /// User log that ShowMessage writes to; messages about a feature carry that feature in the
        /// log item.
        /// </summary>
        private IUserLog m_Logger;
        /// <summary>
        /// Feature type ids of the two kommune feature sets searched by
        /// CheckGateFeatureMissingAssosiertKommune.
        /// </summary>
        private const int Kommune_2020_FT = 946; //Kommune_2020     Cyvovo.Core.StandardFeatureTypes ST_12020_KOMMUNE
        private const int Kommune_FT = 536;      //Kommune/Fylke   Cyvovo.Core.StandardFeatureTypes ST_KOMMUNE

        public AFPMergeFromFileRule()
        {
            // The logger is obtained for this class's type.
            m_Logger = ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        }

        /// <summary>
        /// Enum RuleType
        /// </summary>
        public AFPRuleType RuleType
        {
            get { return AFPRuleType.MergeFromFile; }
        }

        public string Name { get; set; } = "";

        public string Description { get; set; } = "";

        /// <summary>
        /// -1 means unset; Run returns false before touching the model when the project has no
        /// feature type with this id.
        /// </summary>
        public int FeatureTypeId { get; set; } = -1;
        public string Guid { get; set; } = "";
        public bool IsReadOnly { get; set; }

        public AFPMergeFromFileFormat Format { get; set; } = new AFPMergeFromFileFormat();

        private List<AFPMergeFromFileCondition> m_Conditions = new List<AFPMergeFromFileCondition>();
        /// <summary>
        /// List order fixes the order of the parts of each line key, so it must produce keys in the
        /// same form as BuildFeatureDictionary does.
        /// </summary>
        public List<AFPMergeFromFileCondition> Conditions
        {
            get { return m_Conditions; }
        }

        private List<AFPMergeFromFileAction> m_Actions = new List<AFPMergeFromFileAction>();
        /// <summary>
        /// Applied in list order to each matched feature; an action whose column exceeds
        /// Format.ColumnCount is skipped.
        /// </summary>
        public List<AFPMergeFromFileAction> Actions
        {
            get { return m_Actions; }
        }

        /// <summary>
        /// Run rule
        /// </summary>
        /// <param name="model">quadri model</param>
        /// <returns></returns>
        public bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
        {
            // Returns false without any model change when the dialog is cancelled, the file can't
            // be read, or the feature type is unknown. Once undo recording has begun, false is
            // also returned when the project or the feature type has no features; the finally
            // block still ends the update and the recording.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Csv files (*.csv)|*.csv|Txt files (*.txt)|*.txt|All files (*.*)|*.*";
            // FilterIndex is 1-based, so the Txt filter is preselected.
            ofd.FilterIndex = 2;
            ofd.RestoreDirectory = true;
            ofd.CheckFileExists = true;

            if (ofd.ShowDialog() != DialogResult.OK)
                return false;

            List<AFPMergeFromFileLine> lines = new List<AFPMergeFromFileLine>();

            var res = ReadCsvFile(ofd.FileName, lines);

            if (res != AFPMergeFromFileReadingResult.Success)
                return false;

            if (model.Project.FeatureTypes.ContainsKey(this.FeatureTypeId) == false)
                return false;

            // Undo recording starts before BeginUpdate, and the finally block closes them in
            // reverse order, so every change below lands in one undo step.
            model.UndoBeginRecordChanges("UpdateFeature");

            model.BeginUpdate();
            try
            {
                string szModelName = model.Project.FeatureTypes[this.FeatureTypeId].Name;

                QuadriFeatureSet allFeatures = model.Project.GetCompleteFeatureSet();
                int allCount = allFeatures.Count;
                if (allCount == 0)
                    return false;

                List<QuadriFeatureItem> features = new List<QuadriFeatureItem>();

                for (int count = 0; count < allCount; count++)
                {
                    var tmp = allFeatures.GetItemFromIndex(count);

                    if (tmp.FeatureTypeId == this.FeatureTypeId)
                        features.Add(tmp);
                }

                if (features.Count == 0)
                    return false;

                // Only features of type 538 get their kommune association attributes filled in
                // before matching.
                if (FeatureTypeId == 538)
                    CheckGateFeatureMissingAssosiertKommune(model, features);

                var dicFeature = BuildFeatureDictionary(features);
                int featureCount = 0;


                // Each counter stays null until an action of the matching kind sets it to zero.
                // Only touched counters are logged at the end, so with Validate actions alone
                // updatedCount stays null and no update summary appears.
                int? readonlyCount = null;
                int? invalidCount = null;
                int? updatedCount = null;
                int? errorCount = null;
                int? missingValueCount = null;
                List<string> dicKeys = new List<string>();

                foreach (var line in lines)
                {
                    // Each condition appends "__AND__" and the text of its column. A value that
                    // parses as an integer is written back in normalized form, so with conditions
                    // on columns 1 and 2 and values "007" and "A1" the key is "__AND__7__AND__A1".
                    // A condition column above ColumnCount adds only "__AND__".
                    string key = "";

                    for (int count = 0; count < m_Conditions.Count; count++)
                    {
                        var condition = m_Conditions[count];
                        key += "__AND__";  // for now only and
                        if (condition.FileColumn <= this.Format.ColumnCount)
                        {
                            int n = -1;
                            // FileColumn is 1-based; int.TryParse also accepts surrounding
                            // whitespace, so " 7" yields "7".
                            if (int.TryParse(line.Values[condition.FileColumn - 1], out n))
                                key += n.ToString();
                            else
                                key += line.Values[condition.FileColumn - 1];
                        }
                    }

                    // Every line key is recorded, matched or not, so the pass below can find
                    // features that no line referred to.
                    dicKeys.Add(key);
                    if (dicFeature.ContainsKey(key))
                    {
                        var value = dicFeature[key];
                        // One key can hold several features; each of them gets all actions and
                        // adds to featureCount.
                        foreach (var feature in value)
                        {
                            featureCount++;
                            ApplyActions(line, feature, ref invalidCount, ref updatedCount, ref errorCount, ref readonlyCount, ref missingValueCount);
                        }
                    }
                }

                // This counter always starts at zero, so its summary is logged even when no
                // feature was missing.
                int? gateMissingKommuneExceptions = null;
                if (gateMissingKommuneExceptions == null)
                    gateMissingKommuneExceptions = 0;

                // Each feature whose key came from no file line is warned about as missing a value
                // and counted.
                foreach (var key in dicFeature.Keys)
                {
                    if (dicKeys.Contains(key) == false)
                    {
                        foreach (QuadriFeatureItem feat in dicFeature[key])
                        {
                            featureCount++;
                            ShowMessage(string.Format(Resources.AFPMF_FeatureIsInvalid_MissingValue, feat.FeatureTypeName, feat.Name, feat.FeatureId, feat.FeatureId), feat, true);
                            if (gateMissingKommuneExceptions != null)
                                gateMissingKommuneExceptions++;
                        }
                    }
                }

                // Logs the project's total feature count, the number of processed features and the
                // feature type name. A feature matched by two lines counts twice in featureCount.
                ShowMessage(string.Format(Resources.AFPMF_ResultMsg, allCount, featureCount, szModelName), null, false);

                if (missingValueCount != null)
                    ShowMessage(string.Format(Resources.AFPMF_MissingValueCountMsg, missingValueCount), null, true);
                if (readonlyCount != null)
                    ShowMessage(string.Format(Resources.AFPMF_Readonly, readonlyCount), null, false);
                if (gateMissingKommuneExceptions != null)
                    ShowMessage(string.Format(Resources.AFPMF_CanNotFindGatekode, gateMissingKommuneExceptions), null, true);
                if (updatedCount != null)
                    ShowMessage(string.Format(Resources.AFPMF_UpdatedCountMsg, updatedCount), null, false);
                return true;
            }
            finally
            {
                model.EndUpdate();
                model.UndoEndRecordChanges();
            }
        }

        private void ShowMessage(string msg, QuadriFeatureItem quadriFeatureItem, bool warning)
        {
            if (quadriFeatureItem != null)
            {
                // With a feature, the message is wrapped in a log item that carries the feature;
                // without one, plain text is logged.
                UserLogItem logItem = new UserLogItem(int.MaxValue, msg);
                logItem.Item = quadriFeatureItem;
                if (warning)
                    m_Logger.Warn(logItem);
                else
                    m_Logger.Info(logItem);
            }
            else
            {
                if (warning)
                    m_Logger.Warn(msg);
                else
                    m_Logger.Info(msg);
            }
        }

        /// <summary>
        /// A feature is updatable only when it is in a lock section and none of its connected net
        /// elements is read-only. For example, a feature in a lock section with one read-only net
        /// returns false. A QuadriModelNvdbException is logged as a warning on the feature and
        /// treated as not updatable.
        /// </summary>
        private bool CanUpdate(QuadriFeatureItem feature)
        {
            try
            {
                bool inLock = feature.IsInLockSection();
                QuadriNetElementSet nets = feature.GetConnectedNetElements();
                bool hasReadOnlyNets = false;
                for (int count = 0; count < nets.Count; count++)
                {
                    var tmp = nets.GetItem(count);
                    if (tmp.IsReadOnly)
                    {
                        hasReadOnlyNets = true;
                        break;
                    }
                }

                if (!inLock || hasReadOnlyNets)
                    return false;

                return true;
            }
            catch(QuadriModelNvdbException ex)
            {
                ShowMessage(ex.Message, feature, true);
                return false;
            }
        }

        /// <summary>
        /// Returns 1 when the value was set, and -1 when the feature can't be updated, the text
        /// does not parse for the attribute's value type, no enum value matches, or a
        /// QuadriModelNvdbException occurs. Value types not handled here are left unchanged but
        /// still return 1.
        /// </summary>
        private int UpdateAttribute(QuadriFeatureItem feature, QuadriBaseAttribute attribute, string szValue)
        {
            try 
            { 
                if (CanUpdate(feature) == false)
                    return -1;

                QuadriAttributeValueType eValueType = attribute.AttributeType.ValueType;

                switch (eValueType)
                {
                    case QuadriAttributeValueType.Integer:
                        //Type Integer
                        int i;
                        if (int.TryParse(szValue, out i))
                            attribute.SetValue(i);
                        else
                            return -1;
                        break;
                    case QuadriAttributeValueType.String:
                    case QuadriAttributeValueType.Label:
                        //Type String
                        attribute.SetValue(szValue);
                        break;
                    case QuadriAttributeValueType.Real:
                        //Type Real
                        double d;
                        // double.TryParse uses the current culture, so whether "1,5" or "1.5"
                        // parses depends on the machine's settings.
                        if (double.TryParse(szValue, out d))
                            attribute.SetValue(d);
                        else
                            return -1;
                        break;
                    case QuadriAttributeValueType.ObjectEnum:
                        //Type EnumValue
                        QuadriEnumAttribute enumAttribute = attribute as QuadriEnumAttribute;
                        // Matching compares each legal value's text with the file text exactly,
                        // case included; the first match is set and returns at once.
                        foreach (QuadriEnumValue value in enumAttribute.LegalValues)
                        {
                            if (value.ToString() == szValue)
                            {
                                attribute.SetValue(value);
                                return 1;
                            }
                        }

                        //Invalid value do not update
                        return -1;

                    default:
                        break;
                }

                return 1;
            }
            catch(QuadriModelNvdbException ex)
            {
                ShowMessage(ex.Message, feature, true);
                return -1;
            }
        }

        private void ApplyActions(AFPMergeFromFileLine line, QuadriFeatureItem feature,
                ref int? invalidCount, ref int? updatedCount, ref int? errorCount, ref int? readonlyCount, ref int? missingValueCount)
        {
            // The counters are ref parameters, so the totals build up across all features and
            // lines of one Run.
            foreach (AFPMergeFromFileAction action in m_Actions)
            {
                if (action.FileColumn <= Format.ColumnCount)
                {
                    switch (action.ActionType)
                    {
                        // A mismatch between the current value's text and the file text is only
                        // logged, never written. An empty or null current value adds to
                        // missingValueCount, any other mismatch to invalidCount.
                        case AFPMergeFromFileActionType.Validate:
                            if (invalidCount == null)
                                invalidCount = 0;
                            if (missingValueCount == null)
                                missingValueCount = 0;
                            if (feature.Attributes.ContainsAttribute(action.AttributeTypeId))
                            {

                                //Do processing...
                                QuadriBaseAttribute att = feature.Attributes.GetAttribute(action.AttributeTypeId);
                                if (att != null)
                                {
                                    object val = att.GetValue();
                                    if (val == null || val.ToString() != line.Values[action.FileColumn - 1])
                                    {
                                        // The counters were set to zero above, so the null checks
                                        // that follow always pass.
                                        if (String.IsNullOrEmpty(val?.ToString()))
                                        {
                                            ShowMessage(string.Format(Resources.AFPMF_FeatureIsInvalid, feature.FeatureTypeName, feature.Name, feature.FeatureId, Resources.AFPFM_GateFeatureMissingGateNameValue, feature.FeatureId, line.Values[action.FileColumn - 1]), feature, true);
                                            if (missingValueCount != null)
                                                missingValueCount++;
                                        }
                                        else
                                        {
                                            ShowMessage(string.Format(Resources.AFPMF_FeatureIsInvalid, feature.FeatureTypeName, feature.Name, feature.FeatureId, "", feature.FeatureId, line.Values[action.FileColumn - 1]), feature, true);
                                            if (invalidCount != null)
                                                invalidCount++;
                                        }

                                    }
                                }
                            }
                            break;
                        // The attribute is fetched, or created when the feature lacks it, before
                        // the read-only check.
                        case AFPMergeFromFileActionType.Update:

                            if (invalidCount == null)
                                invalidCount = 0;
                            if(missingValueCount == null)
                                missingValueCount = 0;

                            QuadriBaseAttribute att2 = null; ;
                            if (feature.Attributes.ContainsAttribute(action.AttributeTypeId))
                            {
                                att2 = feature.Attributes.GetAttribute(action.AttributeTypeId);
                            }
                            else
                            {
                                att2 = feature.Attributes.CreateNewAttribute(action.AttributeTypeId);
                            }



                            if (feature.ReadOnly)
                            {
                                if (readonlyCount == null)
                                    readonlyCount = 0;
                                readonlyCount++;
                                // Inside the switch, continue moves on to the next action of the
                                // foreach loop, so the update counter is skipped for this action.
                                continue;
                            }

                            var val2 = att2.GetValue();
                            int result = -1;
                            // The update runs only when the texts differ, and a warning is logged
                            // whether or not it succeeds. For example, with no current value, a
                            // file text of "5" and an Integer attribute, the value becomes 5 and
                            // both missingValueCount and updatedCount rise by one.
                            if (val2?.ToString() != line.Values[action.FileColumn - 1])
                            {
                                result = UpdateAttribute(feature, att2, line.Values[action.FileColumn - 1]);
                                if (String.IsNullOrEmpty(val2?.ToString()))
                                {
                                    ShowMessage(string.Format(Resources.AFPMF_FeatureIsInvalid, feature.FeatureTypeName, feature.Name, feature.FeatureId, Resources.AFPFM_GateFeatureMissingGateNameValue, feature.FeatureId, line.Values[action.FileColumn - 1]), feature, true);
                                    if (missingValueCount != null)
                                        missingValueCount++;
                                }
                                else
                                {
                                    ShowMessage(string.Format(Resources.AFPMF_FeatureIsInvalid, feature.FeatureTypeName, feature.Name, feature.FeatureId, "", feature.FeatureId, line.Values[action.FileColumn - 1]), feature, true); 
                                    if (invalidCount != null)
                                        invalidCount++;
                                }
                            }

                            //update count
                            if (updatedCount == null)
                                updatedCount = 0;

                            // result stays -1 when the values already match, so equal values don't
                            // count as updated.
                            if (result >= 0)
                                updatedCount++;

                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns FileNotFound or IOError for those cases and rethrows any other exception. Every
        /// line that is kept becomes one AFPMergeFromFileLine with exactly ColumnCount values,
        /// stored untrimmed.
        /// </summary>
        private AFPMergeFromFileReadingResult ReadCsvFile(string fullPath, List<AFPMergeFromFileLine> lines)
        {
            try
            {
                if (File.Exists(fullPath) == false)
                    return AFPMergeFromFileReadingResult.FileNotFound;


                string[] fileLines = System.IO.File.ReadAllLines(fullPath);

                int lineCount = 1;
                int readCount = 0;

                foreach (string line in fileLines)
                {
                    // lineCount is 1-based, so a StartRow of 4 skips the first three lines.
                    if (lineCount < Format.StartRow)
                    {
                        lineCount++;
                        continue;
                    }

                    // Data lines starting with "--" are skipped.
                    if (line.StartsWith("--"))
                    {
                        lineCount++;
                        continue;
                    }

                    // The escapes are turned into real characters before splitting; every
                    // remaining character of Separators counts as a separator.
                    var separator = Format.Separators;
                    separator = separator.Replace(@"\t", "\t");
                    separator = separator.Replace(@"\s", " ");

                    // The count limit keeps any extra separators in the last column instead of
                    // dropping data; empty entries are kept, so every value stays in its own
                    // column, unless a blank or tab is among the separators: then all empty
                    // entries are dropped, so repeated separators count as one.
                    var splitOptions = separator.IndexOfAny(new[] { ' ', '\t' }) >= 0 ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None;
                    var values = line.Split(separator.ToCharArray(), Format.ColumnCount, splitOptions);

                    var itemsCount = values.Count();

                    // Missing columns stay empty; for example "7;A1" with ";" as separator and 3
                    // columns gives "7", "A1" and "". A blank line past StartRow becomes a line of
                    // empty values.
                    AFPMergeFromFileLine newLine = new AFPMergeFromFileLine(Format.ColumnCount);
                    for (int count = 0; count < itemsCount; count++)
                    {
                        if (count < Format.ColumnCount)
                            newLine.Values[count] = values[count];
                    }

                    lines.Add(newLine);

                    lineCount++;
                    readCount++;
                }

                return AFPMergeFromFileReadingResult.Success;
            }
            catch (System.IO.IOException)
            {
                return AFPMergeFromFileReadingResult.IOError;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Load rules from xml
        /// </summary>
        /// <param name="thisObjectXml">reference element in xml</param>
        public void LoadFromXml(XmlElement thisObjectXml)
        {

        }

        /// <summary>
        /// Save rules to xml
        /// </summary>
        /// <param name="thisObjectXml">reference element in xml</param>
        public void SaveToXml(XmlElement thisObjectXml)
        {

        }


        /// <summary>
        /// Both kommune sets are fetched once for all features. For each feature that can be
        /// updated and is not read-only, attribute 200699 is filled from the Kommune_FT set and
        /// 202184 from the Kommune_2020_FT set, and attribute 4589 is created if absent.
        /// </summary>
        private void CheckGateFeatureMissingAssosiertKommune(QuadriModel model, List<QuadriFeatureItem> featureList)
        {
            var oldKommuneFeatureSet = model.Project.GetFeaturesByType(Kommune_FT, false); //Kommune/Fylke
            var newKommuneFeatureSet = model.Project.GetFeaturesByType(Kommune_2020_FT, false); //Kommune_2020
            foreach (var itemGate in featureList)
            {
                if (CanUpdate(itemGate) == false || itemGate.ReadOnly)
                    continue;

                var attributes = itemGate.Attributes;
                UpdateAssosiertKommune(itemGate, oldKommuneFeatureSet, attributes, 200699);
                UpdateAssosiertKommune(itemGate, newKommuneFeatureSet, attributes, 202184);


                if (attributes.ContainsAttribute(4589) == false)
                {
                    attributes.CreateNewAttribute(4589);
                }
            }
        }

        /// <summary>
        /// Creates the attribute if it is missing, but sets it only while its value is null, so an
        /// existing association is never overwritten. The value becomes the first feature of
        /// featureSet found near a point of the feature's first locational attribute; only x and y
        /// are used. With no locational attribute, no point or no hit, the attribute stays empty.
        /// </summary>
        private void UpdateAssosiertKommune(QuadriFeatureItem feature, QuadriFeatureSet featureSet, QuadriAttributeSet attributes, int attributeTypeID)
        {
            QuadriBaseAttribute attKommune;
            if (attributes.ContainsAttribute(attributeTypeID) == false)
            {
                attKommune = attributes.CreateNewAttribute(attributeTypeID);
            }
            else
            {
                attKommune = attributes.GetAttribute(attributeTypeID);
            }
            var value = attKommune.GetValue();
            if (value == null)
            {
                double dbx = 0;
                double dby = 0;
                double dbz = 0;
                if (feature.LocationalAttributes.Count > 0)
                {
                    QuadriBaseLocationalAttribute loc = feature.LocationalAttributes.GetLocationalAttributeAt(0);
                    if (GetAnyExtentPoint(loc, ref dbx, ref dby, ref dbz) == true)
                    {
                        Cyvovo.Core.Math.Point2D pnt = new Cyvovo.Core.Math.Point2D(dbx, dby);
                        QuadriFeatureSet itemSet = featureSet.FindNearItems(pnt, 0) as QuadriFeatureSet;
                        if (itemSet.Count > 0)
                        {
                            QuadriFeatureItem featureKommune = itemSet.GetItem(0);
                            attKommune.SetValue(featureKommune);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get x, and y for any extentType
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        private bool GetAnyExtentPoint(QuadriBaseLocationalAttribute loc, ref double x, ref double y, ref double z)
        {
            // Returns true and writes x, y and z only when a point was found; a null location, an
            // incomplete reference link or any other extent type returns false. A list extent
            // recurses into its first element.
            if (loc != null)
            {
                QuadriExtentType eExtentType = loc.LocationalAttributeType.ExtentType;
                switch (eExtentType)
                {
                    case QuadriExtentType.List:
                        //List
                        QuadriLocationalAttributeList listAttribute = (loc as QuadriListExtentAttribute).List;
                        return GetAnyExtentPoint(listAttribute.GetLocationalAttributeAt(0), ref x, ref y, ref z);


                    case QuadriExtentType.Point:

                        //Point
                        QuadriPointExtentAttribute pointAttribute = (QuadriPointExtentAttribute)loc;
                        QuadriRefLink refLink = pointAttribute.RefLink;
                        if (refLink.IsIncomplete == true)
                            return false;
                        refLink.CalculateCoordinatesForRelativePosition(pointAttribute.Location, ref x, ref y, ref z);
                        return true;

                    case QuadriExtentType.Segment:
                        //Segment
                        QuadriLineExtentAttribute segmentLoc = (QuadriLineExtentAttribute)loc;
                        QuadriRefLink link = segmentLoc.RefLink;
                        if (link.IsIncomplete == true)
                            return false;

                        // The midpoint of the segment's positions is used; for example Start 0.2
                        // and End 0.6 give 0.4.
                        double mStart = segmentLoc.Start;
                        double mEnd = segmentLoc.End;
                        double m = (mStart + mEnd) / 2;

                        link.CalculateCoordinatesForRelativePosition(m, ref x, ref y, ref z);

                        return true;
                }

            }

            return false;
        }



    }
}
