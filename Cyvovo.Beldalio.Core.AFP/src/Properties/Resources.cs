// The project's strongly-typed resource class (Properties/Resources), written by hand: strings come
// from Properties/Resources.resx; the images are blank placeholder bitmaps made in code.
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Cyvovo.Beldalio.Core.AFP.Properties
{
    /// <summary>
    /// Exposes every localized string as a static property that looks up its key through one shared
    /// ResourceManager. Every image is a bitmap produced and cached by GetImage. The class is
    /// public, but its constructor is internal and all members are static, so outside code never
    /// creates an instance. Only the members marked public, which are the AFPA_ ones, Information,
    /// Fatal, Error and Warning, can be read from other assemblies.
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// Stays null until the ResourceManager getter first runs. After that, every string
        /// property goes through this one instance.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// Null unless Culture is set. A null culture makes GetString use the CurrentUICulture of
        /// the reading thread at the moment of each lookup, so strings follow whichever thread asks
        /// for them.
        /// </summary>
        private static CultureInfo resourceCulture;

        /// <summary>
        /// Cache of generated images, keyed by exact, case-sensitive name. Entries are added but
        /// never removed, so each bitmap lives for the rest of the process and is shared by every
        /// caller that asks for that name.
        /// </summary>
        private static readonly Dictionary<string, Bitmap> images = new Dictionary<string, Bitmap>();

        /// <summary>
        /// Kept internal so no code outside this assembly can construct the class, and nothing in
        /// it needs an instance.
        /// </summary>
        internal Resources()
        {
        }

        /// <summary>
        /// Created on first use from the base name and this class's assembly. The base name must
        /// match the manifest name of the embedded resources compiled from the resx. If the
        /// namespace or file is renamed without updating it, string lookups throw
        /// MissingManifestResourceException instead of returning text.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Cyvovo.Beldalio.Core.AFP.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the culture for all string properties at once. Because each getter reads
        /// resourceCulture at call time, a new value affects only later reads, and strings already
        /// copied into controls keep their old text. Images are not affected.
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Returns the cached bitmap for a name and makes an empty one on the first request.
        /// Nothing is read from the assembly, and the size comes only from the name's suffix.
        /// </summary>
        private static Bitmap GetImage(string name)
        {
            // The lock makes lookup and insertion one step. Two threads asking for the same name
            // therefore get the same bitmap instead of both trying to add one, which would make
            // Dictionary.Add throw on the duplicate key.
            lock (images)
            {
                Bitmap bitmap;
                if (!images.TryGetValue(name, out bitmap))
                {
                    // The suffix decides the size: "EditRule_32" gives 32×32, "EditRule_24" gives
                    // 24×24, and every other name, including "Add_16" and "copy", falls to the
                    // 16×16 default.
                    int size = name.EndsWith("_32") ? 32 : name.EndsWith("_24") ? 24 : 16;
                    bitmap = new Bitmap(size, size);
                    // Stored before returning, so the next call with this name yields this same
                    // object. A caller that disposes it leaves a disposed bitmap in the cache for
                    // every later caller.
                    images.Add(name, bitmap);
                }
                return bitmap;
            }
        }

        /// <summary>
        /// Header of the value column in AFPUpdateGenericPropertiesForm. Like every string property
        /// here, it stores nothing itself. Each read calls GetString with the key spelled exactly
        /// as the property and with resourceCulture, and it returns null if that key is absent from
        /// the resources.
        /// </summary>
        internal static string AFPUI_Value
        {
            get { return ResourceManager.GetString("AFPUI_Value", resourceCulture); }
        }

        /// <summary>
        /// AFPUI_Increment through AFPUI_DynamicQuery follow the same lookup, and none of the three
        /// editor forms reads them. Key matching is case-sensitive because the manager's IgnoreCase
        /// is left at false, so a resx entry must match the spelling here letter for letter.
        /// </summary>
        internal static string AFPUI_Increment
        {
            get { return ResourceManager.GetString("AFPUI_Increment", resourceCulture); }
        }

        internal static string AFPUI_Step
        {
            get { return ResourceManager.GetString("AFPUI_Step", resourceCulture); }
        }

        internal static string AFPUI_Lanes
        {
            get { return ResourceManager.GetString("AFPUI_Lanes", resourceCulture); }
        }

        /// <summary>
        /// Passed to AFPFormLayout.Setup, together with that form's Commit method, when
        /// AFPUpdateGenericPropertiesForm is built.
        /// </summary>
        internal static string AFPUI_AttributeValues
        {
            get { return ResourceManager.GetString("AFPUI_AttributeValues", resourceCulture); }
        }

        /// <summary>
        /// Text of the label that AFPValidExtentRuleEditor adds to its table just before the
        /// checked list of feature types.
        /// </summary>
        internal static string AFPUI_TargetFeatureTypes
        {
            get { return ResourceManager.GetString("AFPUI_TargetFeatureTypes", resourceCulture); }
        }

        internal static string AFPUI_FeatureReference
        {
            get { return ResourceManager.GetString("AFPUI_FeatureReference", resourceCulture); }
        }

        /// <summary>
        /// AFPUI_TypeVeg, AFPUI_Vegkategori, AFPUI_VegnummerMin and AFPUI_VegnummerMax are read by
        /// none of the three editor forms. Their keys must appear in the resx exactly as spelled
        /// here.
        /// </summary>
        internal static string AFPUI_TypeVeg
        {
            get { return ResourceManager.GetString("AFPUI_TypeVeg", resourceCulture); }
        }

        internal static string AFPUI_Vegkategori
        {
            get { return ResourceManager.GetString("AFPUI_Vegkategori", resourceCulture); }
        }

        internal static string AFPUI_VegnummerMin
        {
            get { return ResourceManager.GetString("AFPUI_VegnummerMin", resourceCulture); }
        }

        internal static string AFPUI_VegnummerMax
        {
            get { return ResourceManager.GetString("AFPUI_VegnummerMax", resourceCulture); }
        }

        /// <summary>
        /// These selection-related strings come back exactly as stored, because this class applies
        /// no formatting and fills in nothing.
        /// </summary>
        internal static string AFPUI_SelectMethod
        {
            get { return ResourceManager.GetString("AFPUI_SelectMethod", resourceCulture); }
        }

        internal static string AFPUI_RecentSelections
        {
            get { return ResourceManager.GetString("AFPUI_RecentSelections", resourceCulture); }
        }

        internal static string AFPUI_ClearSelection
        {
            get { return ResourceManager.GetString("AFPUI_ClearSelection", resourceCulture); }
        }

        internal static string AFPUI_DynamicQuery
        {
            get { return ResourceManager.GetString("AFPUI_DynamicQuery", resourceCulture); }
        }

        /// <summary>
        /// First of the public members. AFPA_RuleType through AFPA_ErrorMessage can be read by code
        /// in other assemblies, although that code cannot reach ResourceManager or Culture, which
        /// stay internal.
        /// </summary>
        public static string AFPA_RuleType
        {
            get { return ResourceManager.GetString("AFPA_RuleType", resourceCulture); }
        }

        public static string AFPA_Readonly
        {
            get { return ResourceManager.GetString("AFPA_Readonly", resourceCulture); }
        }

        /// <summary>
        /// A different key from AFP_Name, which AFPUpdateGenericPropertiesForm uses as its name
        /// column header, so changing one entry does not change the other.
        /// </summary>
        public static string AFPA_Name
        {
            get { return ResourceManager.GetString("AFPA_Name", resourceCulture); }
        }

        public static string AFPA_Desc
        {
            get { return ResourceManager.GetString("AFPA_Desc", resourceCulture); }
        }

        /// <summary>
        /// Information and Fatal use bare words as keys without any prefix, so the resx entries
        /// must be named exactly that.
        /// </summary>
        public static string Information
        {
            get { return ResourceManager.GetString("Information", resourceCulture); }
        }

        public static string Fatal
        {
            get { return ResourceManager.GetString("Fatal", resourceCulture); }
        }

        /// <summary>
        /// Label of the level drop-down in AFPValidationRuleEditor. The drop-down's own items are
        /// AFPValidationRuleLevel values and are not looked up here.
        /// </summary>
        public static string AFPA_ErrorLevel
        {
            get { return ResourceManager.GetString("AFPA_ErrorLevel", resourceCulture); }
        }

        /// <summary>
        /// Label of the multiline error-message box in AFPValidationRuleEditor.
        /// </summary>
        public static string AFPA_ErrorMessage
        {
            get { return ResourceManager.GetString("AFPA_ErrorMessage", resourceCulture); }
        }

        /// <summary>
        /// The three AFPCreateExtentByPolygon_ keys share a prefix but are separate entries, and
        /// each needs its own resx line and translation.
        /// </summary>
        internal static string AFPCreateExtentByPolygon_DefDesc
        {
            get { return ResourceManager.GetString("AFPCreateExtentByPolygon_DefDesc", resourceCulture); }
        }

        internal static string AFPCreateExtentByPolygon_DefName
        {
            get { return ResourceManager.GetString("AFPCreateExtentByPolygon_DefName", resourceCulture); }
        }

        internal static string AFPCreateExtentByPolygon_InvalidPolygonId
        {
            get { return ResourceManager.GetString("AFPCreateExtentByPolygon_InvalidPolygonId", resourceCulture); }
        }

        /// <summary>
        /// AFPFM_GateFeatureMissingGateNameValue and the AFPMF_ keys that follow use distinct
        /// prefixes. A lookup for one never falls back to another, because fallback runs only
        /// across cultures and never across names.
        /// </summary>
        internal static string AFPFM_GateFeatureMissingGateNameValue
        {
            get { return ResourceManager.GetString("AFPFM_GateFeatureMissingGateNameValue", resourceCulture); }
        }

        internal static string AFPMF_CanNotFindGatekode
        {
            get { return ResourceManager.GetString("AFPMF_CanNotFindGatekode", resourceCulture); }
        }

        internal static string AFPMF_FeatureIsInvalid
        {
            get { return ResourceManager.GetString("AFPMF_FeatureIsInvalid", resourceCulture); }
        }

        internal static string AFPMF_FeatureIsInvalid_MissingValue
        {
            get { return ResourceManager.GetString("AFPMF_FeatureIsInvalid_MissingValue", resourceCulture); }
        }

        /// <summary>
        /// Like every string here, the count and result messages are returned unformatted, and this
        /// class substitutes no values into them.
        /// </summary>
        internal static string AFPMF_MissingValueCountMsg
        {
            get { return ResourceManager.GetString("AFPMF_MissingValueCountMsg", resourceCulture); }
        }

        internal static string AFPMF_Readonly
        {
            get { return ResourceManager.GetString("AFPMF_Readonly", resourceCulture); }
        }

        internal static string AFPMF_ResultMsg
        {
            get { return ResourceManager.GetString("AFPMF_ResultMsg", resourceCulture); }
        }

        internal static string AFPMF_UpdateReadonlyFeature
        {
            get { return ResourceManager.GetString("AFPMF_UpdateReadonlyFeature", resourceCulture); }
        }

        internal static string AFPMF_UpdatedCountMsg
        {
            get { return ResourceManager.GetString("AFPMF_UpdatedCountMsg", resourceCulture); }
        }

        internal static string AFPMF_UpdatedFeature
        {
            get { return ResourceManager.GetString("AFPMF_UpdatedFeature", resourceCulture); }
        }

        internal static string AFPResultMessage
        {
            get { return ResourceManager.GetString("AFPResultMessage", resourceCulture); }
        }

        /// <summary>
        /// For the rule-set messages, as for all keys, the culture-specific resource set is
        /// consulted first and the neutral one after. A translation that omits a key therefore
        /// still yields the neutral text rather than null.
        /// </summary>
        internal static string AFPRuleSetFileExists
        {
            get { return ResourceManager.GetString("AFPRuleSetFileExists", resourceCulture); }
        }

        internal static string AFPRuleSetFileNameIsInvalid
        {
            get { return ResourceManager.GetString("AFPRuleSetFileNameIsInvalid", resourceCulture); }
        }

        internal static string AFPRuleSetValueMessage
        {
            get { return ResourceManager.GetString("AFPRuleSetValueMessage", resourceCulture); }
        }

        internal static string AFPRuleSet_SelectFile
        {
            get { return ResourceManager.GetString("AFPRuleSet_SelectFile", resourceCulture); }
        }

        /// <summary>
        /// These two keys are upper case after the prefix. With IgnoreCase off, a lookup spelled
        /// "AFPTaskSerializer_Name" would not find them.
        /// </summary>
        internal static string AFPTaskSerializer_DESCRIPTION
        {
            get { return ResourceManager.GetString("AFPTaskSerializer_DESCRIPTION", resourceCulture); }
        }

        internal static string AFPTaskSerializer_NAME
        {
            get { return ResourceManager.GetString("AFPTaskSerializer_NAME", resourceCulture); }
        }

        internal static string AFPUI_AFP
        {
            get { return ResourceManager.GetString("AFPUI_AFP", resourceCulture); }
        }

        internal static string AFPUI_Action
        {
            get { return ResourceManager.GetString("AFPUI_Action", resourceCulture); }
        }

        /// <summary>
        /// The seven AFPUI_AttributeType_ keys are plain strings. Nothing in this class ties them
        /// to QuadriAttributeValueType, whose values AFPUpdateGenericPropertiesForm stores directly
        /// in its type cells.
        /// </summary>
        internal static string AFPUI_AttributeType_Date
        {
            get { return ResourceManager.GetString("AFPUI_AttributeType_Date", resourceCulture); }
        }

        internal static string AFPUI_AttributeType_DateTime
        {
            get { return ResourceManager.GetString("AFPUI_AttributeType_DateTime", resourceCulture); }
        }

        internal static string AFPUI_AttributeType_Double
        {
            get { return ResourceManager.GetString("AFPUI_AttributeType_Double", resourceCulture); }
        }

        internal static string AFPUI_AttributeType_Enum
        {
            get { return ResourceManager.GetString("AFPUI_AttributeType_Enum", resourceCulture); }
        }

        internal static string AFPUI_AttributeType_Int
        {
            get { return ResourceManager.GetString("AFPUI_AttributeType_Int", resourceCulture); }
        }

        internal static string AFPUI_AttributeType_String
        {
            get { return ResourceManager.GetString("AFPUI_AttributeType_String", resourceCulture); }
        }

        internal static string AFPUI_AttributeType_Time
        {
            get { return ResourceManager.GetString("AFPUI_AttributeType_Time", resourceCulture); }
        }

        internal static string AFPUI_ColumnAssAttrType
        {
            get { return ResourceManager.GetString("AFPUI_ColumnAssAttrType", resourceCulture); }
        }

        /// <summary>
        /// Header of the type combo column in AFPUpdateGenericPropertiesForm, passed to
        /// AFPEditorPageUtils.ComboColumn. AFPUI_ColumnAssAttrType just above is a separate key.
        /// </summary>
        internal static string AFPUI_ColumnAttrType
        {
            get { return ResourceManager.GetString("AFPUI_ColumnAttrType", resourceCulture); }
        }

        internal static string AFPUI_ColumnBooleanOperator
        {
            get { return ResourceManager.GetString("AFPUI_ColumnBooleanOperator", resourceCulture); }
        }

        internal static string AFPUI_ColumnName
        {
            get { return ResourceManager.GetString("AFPUI_ColumnName", resourceCulture); }
        }

        internal static string AFPUI_ColumnRelationOperator
        {
            get { return ResourceManager.GetString("AFPUI_ColumnRelationOperator", resourceCulture); }
        }

        internal static string AFPUI_Condition
        {
            get { return ResourceManager.GetString("AFPUI_Condition", resourceCulture); }
        }

        internal static string AFPUI_Conditions
        {
            get { return ResourceManager.GetString("AFPUI_Conditions", resourceCulture); }
        }

        internal static string AFPUI_CreateFeatureByDifferenceHeight
        {
            get { return ResourceManager.GetString("AFPUI_CreateFeatureByDifferenceHeight", resourceCulture); }
        }

        internal static string AFPUI_EditorTitle
        {
            get { return ResourceManager.GetString("AFPUI_EditorTitle", resourceCulture); }
        }

        /// <summary>
        /// AFPUI_Error is separate from the public Error property further down. Both exist as
        /// distinct keys with different visibility.
        /// </summary>
        internal static string AFPUI_Error
        {
            get { return ResourceManager.GetString("AFPUI_Error", resourceCulture); }
        }

        /// <summary>
        /// Label added by AFPValidationRuleEditor above its feature-type list. It is added only
        /// when needFilter is true, so with needFilter false that form never fetches this text.
        /// </summary>
        internal static string AFPUI_FeatureType
        {
            get { return ResourceManager.GetString("AFPUI_FeatureType", resourceCulture); }
        }

        internal static string AFPUI_FileColumn
        {
            get { return ResourceManager.GetString("AFPUI_FileColumn", resourceCulture); }
        }

        internal static string AFPUI_FileFormat
        {
            get { return ResourceManager.GetString("AFPUI_FileFormat", resourceCulture); }
        }

        internal static string AFPUI_InvalidAttributeType
        {
            get { return ResourceManager.GetString("AFPUI_InvalidAttributeType", resourceCulture); }
        }

        internal static string AFPUI_InvalidInput
        {
            get { return ResourceManager.GetString("AFPUI_InvalidInput", resourceCulture); }
        }

        internal static string AFPUI_InvalidOutputFeatureType
        {
            get { return ResourceManager.GetString("AFPUI_InvalidOutputFeatureType", resourceCulture); }
        }

        internal static string AFPUI_MergeFileEditorTitle
        {
            get { return ResourceManager.GetString("AFPUI_MergeFileEditorTitle", resourceCulture); }
        }

        internal static string AFPUI_MergeFromFile
        {
            get { return ResourceManager.GetString("AFPUI_MergeFromFile", resourceCulture); }
        }

        internal static string AFPUI_NoOfColumns
        {
            get { return ResourceManager.GetString("AFPUI_NoOfColumns", resourceCulture); }
        }

        /// <summary>
        /// Both question texts are only returned here. Showing them and acting on the answer is
        /// left to the code that reads them.
        /// </summary>
        internal static string AFPUI_QuestionOnAttrTypeGrpChanged
        {
            get { return ResourceManager.GetString("AFPUI_QuestionOnAttrTypeGrpChanged", resourceCulture); }
        }

        internal static string AFPUI_QuestionOnFeatureTypeChanged
        {
            get { return ResourceManager.GetString("AFPUI_QuestionOnFeatureTypeChanged", resourceCulture); }
        }

        internal static string AFPUI_RuleCondition
        {
            get { return ResourceManager.GetString("AFPUI_RuleCondition", resourceCulture); }
        }

        /// <summary>
        /// Label of the description box in both AFPValidExtentRuleEditor and
        /// AFPValidationRuleEditor, so one translation covers both dialogs.
        /// </summary>
        internal static string AFPUI_RuleDescription
        {
            get { return ResourceManager.GetString("AFPUI_RuleDescription", resourceCulture); }
        }

        /// <summary>
        /// Label of the name box in both rule editors. The box beside it is what
        /// AFPFormLayout.NameIsValid checks before either Commit writes anything.
        /// </summary>
        internal static string AFPUI_RuleName
        {
            get { return ResourceManager.GetString("AFPUI_RuleName", resourceCulture); }
        }

        internal static string AFPUI_RuleType
        {
            get { return ResourceManager.GetString("AFPUI_RuleType", resourceCulture); }
        }

        internal static string AFPUI_SaveButtonText
        {
            get { return ResourceManager.GetString("AFPUI_SaveButtonText", resourceCulture); }
        }

        internal static string AFPUI_SelectRuleSet
        {
            get { return ResourceManager.GetString("AFPUI_SelectRuleSet", resourceCulture); }
        }

        internal static string AFPUI_Separator
        {
            get { return ResourceManager.GetString("AFPUI_Separator", resourceCulture); }
        }

        internal static string AFPUI_StartRow
        {
            get { return ResourceManager.GetString("AFPUI_StartRow", resourceCulture); }
        }

        internal static string AFPUI_ValidateTheModel
        {
            get { return ResourceManager.GetString("AFPUI_ValidateTheModel", resourceCulture); }
        }

        internal static string AFPValidExtentRule_Desc
        {
            get { return ResourceManager.GetString("AFPValidExtentRule_Desc", resourceCulture); }
        }

        /// <summary>
        /// Passed to AFPFormLayout.Setup by AFPValidExtentRuleEditor with its Commit method.
        /// AFPValidExtentRule_Desc above is not read by that editor.
        /// </summary>
        internal static string AFPValidExtentRule_Name
        {
            get { return ResourceManager.GetString("AFPValidExtentRule_Name", resourceCulture); }
        }

        /// <summary>
        /// AFPValidExtentRule_NoOutsideFound and AFPValidExtentRule_OutsideFound are two separate
        /// keys, and the extent rule editor reads neither.
        /// </summary>
        internal static string AFPValidExtentRule_NoOutsideFound
        {
            get { return ResourceManager.GetString("AFPValidExtentRule_NoOutsideFound", resourceCulture); }
        }

        internal static string AFPValidExtentRule_OutsideFound
        {
            get { return ResourceManager.GetString("AFPValidExtentRule_OutsideFound", resourceCulture); }
        }

        internal static string AFP_AttributeValueIsNotValid
        {
            get { return ResourceManager.GetString("AFP_AttributeValueIsNotValid", resourceCulture); }
        }

        internal static string AFP_CanNotCreateFeatureType
        {
            get { return ResourceManager.GetString("AFP_CanNotCreateFeatureType", resourceCulture); }
        }

        internal static string AFP_CanNotGetFeatureType
        {
            get { return ResourceManager.GetString("AFP_CanNotGetFeatureType", resourceCulture); }
        }

        internal static string AFP_CouldNotConnectFeatureToDetailRefLink
        {
            get { return ResourceManager.GetString("AFP_CouldNotConnectFeatureToDetailRefLink", resourceCulture); }
        }

        internal static string AFP_CreateAndUpdateNoResult
        {
            get { return ResourceManager.GetString("AFP_CreateAndUpdateNoResult", resourceCulture); }
        }

        internal static string AFP_CreateAndUpdateResult
        {
            get { return ResourceManager.GetString("AFP_CreateAndUpdateResult", resourceCulture); }
        }

        internal static string AFP_DefineHighForCreateFeature
        {
            get { return ResourceManager.GetString("AFP_DefineHighForCreateFeature", resourceCulture); }
        }

        internal static string AFP_EmptyInput
        {
            get { return ResourceManager.GetString("AFP_EmptyInput", resourceCulture); }
        }

        internal static string AFP_FTNotFound
        {
            get { return ResourceManager.GetString("AFP_FTNotFound", resourceCulture); }
        }

        internal static string AFP_FTypeDoesNotHaveLineExt
        {
            get { return ResourceManager.GetString("AFP_FTypeDoesNotHaveLineExt", resourceCulture); }
        }

        internal static string AFP_FeatureDontHaveSpatialType
        {
            get { return ResourceManager.GetString("AFP_FeatureDontHaveSpatialType", resourceCulture); }
        }

        internal static string AFP_FunksjonellVegklasseAutoCreateRuleName
        {
            get { return ResourceManager.GetString("AFP_FunksjonellVegklasseAutoCreateRuleName", resourceCulture); }
        }

        internal static string AFP_InputSelection
        {
            get { return ResourceManager.GetString("AFP_InputSelection", resourceCulture); }
        }

        /// <summary>
        /// Header of the name column in AFPUpdateGenericPropertiesForm. It stays internal, unlike
        /// AFPA_Name.
        /// </summary>
        internal static string AFP_Name
        {
            get { return ResourceManager.GetString("AFP_Name", resourceCulture); }
        }

        internal static string AFP_NoFeaturesWereCreated
        {
            get { return ResourceManager.GetString("AFP_NoFeaturesWereCreated", resourceCulture); }
        }

        internal static string AFP_NoRefLinkSelected
        {
            get { return ResourceManager.GetString("AFP_NoRefLinkSelected", resourceCulture); }
        }

        internal static string AFP_NoSegmentationMatchCondition
        {
            get { return ResourceManager.GetString("AFP_NoSegmentationMatchCondition", resourceCulture); }
        }

        internal static string AFP_NotSelectLink
        {
            get { return ResourceManager.GetString("AFP_NotSelectLink", resourceCulture); }
        }

        internal static string AFP_ReflinkInvalid
        {
            get { return ResourceManager.GetString("AFP_ReflinkInvalid", resourceCulture); }
        }

        internal static string AFP_RuleDesc
        {
            get { return ResourceManager.GetString("AFP_RuleDesc", resourceCulture); }
        }

        internal static string AFP_RuleSetFileDesc
        {
            get { return ResourceManager.GetString("AFP_RuleSetFileDesc", resourceCulture); }
        }

        internal static string AFP_RuleSetFileName
        {
            get { return ResourceManager.GetString("AFP_RuleSetFileName", resourceCulture); }
        }

        internal static string AFP_Rules
        {
            get { return ResourceManager.GetString("AFP_Rules", resourceCulture); }
        }

        internal static string AFP_SegmentEditorNotActive
        {
            get { return ResourceManager.GetString("AFP_SegmentEditorNotActive", resourceCulture); }
        }

        internal static string AFP_SelectFeature
        {
            get { return ResourceManager.GetString("AFP_SelectFeature", resourceCulture); }
        }

        internal static string AFP_SelectedRuleNameDesc
        {
            get { return ResourceManager.GetString("AFP_SelectedRuleNameDesc", resourceCulture); }
        }

        internal static string AFP_SelectedRuleNameName
        {
            get { return ResourceManager.GetString("AFP_SelectedRuleNameName", resourceCulture); }
        }

        internal static string AFP_SelectionType
        {
            get { return ResourceManager.GetString("AFP_SelectionType", resourceCulture); }
        }

        internal static string AFP_SkipHistoricData
        {
            get { return ResourceManager.GetString("AFP_SkipHistoricData", resourceCulture); }
        }

        internal static string AFP_TooltipTitle
        {
            get { return ResourceManager.GetString("AFP_TooltipTitle", resourceCulture); }
        }

        internal static string AFP_UpdateFeatureCoClassCodeMsg
        {
            get { return ResourceManager.GetString("AFP_UpdateFeatureCoClassCodeMsg", resourceCulture); }
        }

        internal static string AFP_UpdateFeatureRunningNumberMsg
        {
            get { return ResourceManager.GetString("AFP_UpdateFeatureRunningNumberMsg", resourceCulture); }
        }

        internal static string APFUI_InvalidName
        {
            get { return ResourceManager.GetString("APFUI_InvalidName", resourceCulture); }
        }

        /// <summary>
        /// First image property. GetImage makes this 16×16 because "_16" is not a suffix it
        /// recognises, so the default applies and the number in the name plays no part.
        /// </summary>
        internal static System.Drawing.Bitmap Add_16
        {
            get { return GetImage("Add_16"); }
        }

        internal static string AutoCheckChunk_Done
        {
            get { return ResourceManager.GetString("AutoCheckChunk_Done", resourceCulture); }
        }

        internal static string AutoCheckChunk_Run
        {
            get { return ResourceManager.GetString("AutoCheckChunk_Run", resourceCulture); }
        }

        internal static string AutoCheckChunk_Running
        {
            get { return ResourceManager.GetString("AutoCheckChunk_Running", resourceCulture); }
        }

        internal static string AutoCheckChunk_SelectRules
        {
            get { return ResourceManager.GetString("AutoCheckChunk_SelectRules", resourceCulture); }
        }

        internal static string AutoCheckChunk_Text
        {
            get { return ResourceManager.GetString("AutoCheckChunk_Text", resourceCulture); }
        }

        internal static string AutoCheckRuleEditor
        {
            get { return ResourceManager.GetString("AutoCheckRuleEditor", resourceCulture); }
        }

        /// <summary>
        /// Also yields a 16×16 raster Bitmap, since nothing here reads or renders vector data.
        /// </summary>
        internal static System.Drawing.Bitmap Automation_svg
        {
            get { return GetImage("Automation_svg"); }
        }

        internal static string AvailableRuleSet
        {
            get { return ResourceManager.GetString("AvailableRuleSet", resourceCulture); }
        }

        internal static string AvailableRules
        {
            get { return ResourceManager.GetString("AvailableRules", resourceCulture); }
        }

        /// <summary>
        /// Button captions by name only. This class attaches them to no control.
        /// </summary>
        internal static string ButtonClose
        {
            get { return ResourceManager.GetString("ButtonClose", resourceCulture); }
        }

        internal static string ButtonCreate
        {
            get { return ResourceManager.GetString("ButtonCreate", resourceCulture); }
        }

        internal static string ButtonFilter
        {
            get { return ResourceManager.GetString("ButtonFilter", resourceCulture); }
        }

        internal static string Cancel
        {
            get { return ResourceManager.GetString("Cancel", resourceCulture); }
        }

        internal static string ColHeightDifference
        {
            get { return ResourceManager.GetString("ColHeightDifference", resourceCulture); }
        }

        internal static string ColLocalPosition
        {
            get { return ResourceManager.GetString("ColLocalPosition", resourceCulture); }
        }

        internal static string DeleteRule_Confirm
        {
            get { return ResourceManager.GetString("DeleteRule_Confirm", resourceCulture); }
        }

        /// <summary>
        /// A cached 16×16 bitmap, so reading the property twice returns the same object.
        /// </summary>
        internal static System.Drawing.Bitmap Done
        {
            get { return GetImage("Done"); }
        }

        internal static string DstValueMustBeSet
        {
            get { return ResourceManager.GetString("DstValueMustBeSet", resourceCulture); }
        }

        internal static string EditRuleChunk
        {
            get { return ResourceManager.GetString("EditRuleChunk", resourceCulture); }
        }

        internal static string EditRuleChunk_EditRule
        {
            get { return ResourceManager.GetString("EditRuleChunk_EditRule", resourceCulture); }
        }

        internal static string EditRuleChunk_NewRule
        {
            get { return ResourceManager.GetString("EditRuleChunk_NewRule", resourceCulture); }
        }

        /// <summary>
        /// EditRule_24 and EditRule_32 are two cache entries and two distinct bitmaps, sized 24×24
        /// and 32×32 by their suffixes.
        /// </summary>
        internal static System.Drawing.Bitmap EditRule_24
        {
            get { return GetImage("EditRule_24"); }
        }

        internal static System.Drawing.Bitmap EditRule_32
        {
            get { return GetImage("EditRule_32"); }
        }

        /// <summary>
        /// Public, like Warning further down, so it is readable outside this assembly.
        /// </summary>
        public static string Error
        {
            get { return ResourceManager.GetString("Error", resourceCulture); }
        }

        internal static string ErrorMessage
        {
            get { return ResourceManager.GetString("ErrorMessage", resourceCulture); }
        }

        internal static string ErrorWhileConvertObjectValue
        {
            get { return ResourceManager.GetString("ErrorWhileConvertObjectValue", resourceCulture); }
        }

        internal static string FeatureCheckingOption_AttributeTypeToSearch
        {
            get { return ResourceManager.GetString("FeatureCheckingOption_AttributeTypeToSearch", resourceCulture); }
        }

        internal static string FeatureCreatedMsg
        {
            get { return ResourceManager.GetString("FeatureCreatedMsg", resourceCulture); }
        }

        internal static string GAFP_AFPCopyValueFromMother
        {
            get { return ResourceManager.GetString("GAFP_AFPCopyValueFromMother", resourceCulture); }
        }

        internal static string GAFP_AFPCopyValueFromMother_Desc
        {
            get { return ResourceManager.GetString("GAFP_AFPCopyValueFromMother_Desc", resourceCulture); }
        }

        internal static string GAFP_AFPCreateExtentByPolygonAction
        {
            get { return ResourceManager.GetString("GAFP_AFPCreateExtentByPolygonAction", resourceCulture); }
        }

        internal static string GAFP_AFPModifyAttributeByGrType
        {
            get { return ResourceManager.GetString("GAFP_AFPModifyAttributeByGrType", resourceCulture); }
        }

        internal static string GAFP_AFPNetworkValidationRule
        {
            get { return ResourceManager.GetString("GAFP_AFPNetworkValidationRule", resourceCulture); }
        }

        internal static string GAFP_AFPNetworkValidationRule_Desc
        {
            get { return ResourceManager.GetString("GAFP_AFPNetworkValidationRule_Desc", resourceCulture); }
        }

        internal static string GAFP_AFPSetCoClassCodeOnAttribute
        {
            get { return ResourceManager.GetString("GAFP_AFPSetCoClassCodeOnAttribute", resourceCulture); }
        }

        internal static string GAFP_AFPSetCoClassCodeOnAttribute_Desc
        {
            get { return ResourceManager.GetString("GAFP_AFPSetCoClassCodeOnAttribute_Desc", resourceCulture); }
        }

        internal static string GAFP_AFPSetNumbersInAttribute
        {
            get { return ResourceManager.GetString("GAFP_AFPSetNumbersInAttribute", resourceCulture); }
        }

        internal static string GAFP_AFPSetNumbersInAttribute_Desc
        {
            get { return ResourceManager.GetString("GAFP_AFPSetNumbersInAttribute_Desc", resourceCulture); }
        }

        /// <summary>
        /// Passed to AFPFormLayout.Setup by AFPValidationRuleEditor, whose height argument beside
        /// it depends on needFilter.
        /// </summary>
        internal static string GAFP_AFPValidationRule
        {
            get { return ResourceManager.GetString("GAFP_AFPValidationRule", resourceCulture); }
        }

        internal static string GAFP_AFPValidationRule_Desc
        {
            get { return ResourceManager.GetString("GAFP_AFPValidationRule_Desc", resourceCulture); }
        }

        internal static string GAFP_AutoCreateGate
        {
            get { return ResourceManager.GetString("GAFP_AutoCreateGate", resourceCulture); }
        }

        internal static string GAFP_ClonedRuleName
        {
            get { return ResourceManager.GetString("GAFP_ClonedRuleName", resourceCulture); }
        }

        internal static string GAFP_CreareFeatureFromDifferenceHeight
        {
            get { return ResourceManager.GetString("GAFP_CreareFeatureFromDifferenceHeight", resourceCulture); }
        }

        internal static string GAFP_CreareFeatureFromDifferenceHeight_Desc
        {
            get { return ResourceManager.GetString("GAFP_CreareFeatureFromDifferenceHeight_Desc", resourceCulture); }
        }

        internal static string GAFP_CreateFeature
        {
            get { return ResourceManager.GetString("GAFP_CreateFeature", resourceCulture); }
        }

        internal static string GAFP_CreateFeatureFromDesignCurve
        {
            get { return ResourceManager.GetString("GAFP_CreateFeatureFromDesignCurve", resourceCulture); }
        }

        internal static string GAFP_CreateFeatureFromDesignCurve_Desc
        {
            get { return ResourceManager.GetString("GAFP_CreateFeatureFromDesignCurve_Desc", resourceCulture); }
        }

        internal static string GAFP_CreateFeature_Desc
        {
            get { return ResourceManager.GetString("GAFP_CreateFeature_Desc", resourceCulture); }
        }

        internal static string GAFP_DefRuleName
        {
            get { return ResourceManager.GetString("GAFP_DefRuleName", resourceCulture); }
        }

        internal static string GAFP_FunksjonellVegklasseAutoCreateRule_Desc
        {
            get { return ResourceManager.GetString("GAFP_FunksjonellVegklasseAutoCreateRule_Desc", resourceCulture); }
        }

        internal static string GAFP_GateAutoCreateRule_Desc
        {
            get { return ResourceManager.GetString("GAFP_GateAutoCreateRule_Desc", resourceCulture); }
        }

        /// <summary>
        /// The key contains the letter ø. It must match the resx entry character for character, and
        /// the source must stay in an encoding that keeps that letter, or the lookup returns null.
        /// </summary>
        internal static string GAFP_InnkjøringForbudtAutoMakeRule
        {
            get { return ResourceManager.GetString("GAFP_InnkjøringForbudtAutoMakeRule", resourceCulture); }
        }

        internal static string GAFP_InnkjøringForbudtAutoMakeRule_Desc
        {
            get { return ResourceManager.GetString("GAFP_InnkjøringForbudtAutoMakeRule_Desc", resourceCulture); }
        }

        internal static string GAFP_MapAttributes
        {
            get { return ResourceManager.GetString("GAFP_MapAttributes", resourceCulture); }
        }

        internal static string GAFP_MapAttributes_Desc
        {
            get { return ResourceManager.GetString("GAFP_MapAttributes_Desc", resourceCulture); }
        }

        internal static string GAFP_MapFeatureTypeToAttribute
        {
            get { return ResourceManager.GetString("GAFP_MapFeatureTypeToAttribute", resourceCulture); }
        }

        internal static string GAFP_MapFeatureTypeToAttribute_Desc
        {
            get { return ResourceManager.GetString("GAFP_MapFeatureTypeToAttribute_Desc", resourceCulture); }
        }

        internal static string GAFP_ModifyFeature
        {
            get { return ResourceManager.GetString("GAFP_ModifyFeature", resourceCulture); }
        }

        internal static string GAFP_ModifyFeatureByGroupType_Desc
        {
            get { return ResourceManager.GetString("GAFP_ModifyFeatureByGroupType_Desc", resourceCulture); }
        }

        internal static string GAFP_ModifyFeature_Desc
        {
            get { return ResourceManager.GetString("GAFP_ModifyFeature_Desc", resourceCulture); }
        }

        internal static string GAFP_RunningRule
        {
            get { return ResourceManager.GetString("GAFP_RunningRule", resourceCulture); }
        }

        internal static string GAFP_SetFeatureHistoricalRule
        {
            get { return ResourceManager.GetString("GAFP_SetFeatureHistoricalRule", resourceCulture); }
        }

        internal static string GAFP_SetFeatureHistoricalRule_Desc
        {
            get { return ResourceManager.GetString("GAFP_SetFeatureHistoricalRule_Desc", resourceCulture); }
        }

        /// <summary>
        /// The same rule applies here: both this key and its _Desc variant carry ø.
        /// </summary>
        internal static string GAFP_TillattKjøreretningAutoMakeRule
        {
            get { return ResourceManager.GetString("GAFP_TillattKjøreretningAutoMakeRule", resourceCulture); }
        }

        internal static string GAFP_TillattKjøreretningAutoMakeRule_Desc
        {
            get { return ResourceManager.GetString("GAFP_TillattKjøreretningAutoMakeRule_Desc", resourceCulture); }
        }

        internal static string InvalidDstAttribute
        {
            get { return ResourceManager.GetString("InvalidDstAttribute", resourceCulture); }
        }

        internal static string InvalidNumber
        {
            get { return ResourceManager.GetString("InvalidNumber", resourceCulture); }
        }

        internal static string InvalidRuleName
        {
            get { return ResourceManager.GetString("InvalidRuleName", resourceCulture); }
        }

        internal static string InvalidSrcAttribute
        {
            get { return ResourceManager.GetString("InvalidSrcAttribute", resourceCulture); }
        }

        internal static string LabelDefineDetalHeight
        {
            get { return ResourceManager.GetString("LabelDefineDetalHeight", resourceCulture); }
        }

        internal static string LabelInputDifferenceHeight
        {
            get { return ResourceManager.GetString("LabelInputDifferenceHeight", resourceCulture); }
        }

        internal static string LabelInputFeatureType
        {
            get { return ResourceManager.GetString("LabelInputFeatureType", resourceCulture); }
        }

        /// <summary>
        /// 16×16 by the default branch, and a separate cache entry from Add_16, so the two blank
        /// bitmaps are distinct objects.
        /// </summary>
        internal static System.Drawing.Bitmap Minu_16
        {
            get { return GetImage("Minu_16"); }
        }

        internal static string NETWORK_VERSIONDATE_PROPERTY_CAPTION
        {
            get { return ResourceManager.GetString("NETWORK_VERSIONDATE_PROPERTY_CAPTION", resourceCulture); }
        }

        internal static string NETWORK_VERSIONDATE_PROPERTY_DESCRIPTION
        {
            get { return ResourceManager.GetString("NETWORK_VERSIONDATE_PROPERTY_DESCRIPTION", resourceCulture); }
        }

        internal static string NF_Custom
        {
            get { return ResourceManager.GetString("NF_Custom", resourceCulture); }
        }

        internal static string NF_Number
        {
            get { return ResourceManager.GetString("NF_Number", resourceCulture); }
        }

        internal static string NewRuleSet
        {
            get { return ResourceManager.GetString("NewRuleSet", resourceCulture); }
        }

        internal static string NewRuleSetFromFieldCodeSet
        {
            get { return ResourceManager.GetString("NewRuleSetFromFieldCodeSet", resourceCulture); }
        }

        internal static string NewRuleSetName
        {
            get { return ResourceManager.GetString("NewRuleSetName", resourceCulture); }
        }

        internal static string NewRuleSetName_DefName
        {
            get { return ResourceManager.GetString("NewRuleSetName_DefName", resourceCulture); }
        }

        /// <summary>
        /// Gets the 32×32 size from its "_32" suffix.
        /// </summary>
        internal static System.Drawing.Bitmap NewRule_32
        {
            get { return GetImage("NewRule_32"); }
        }

        /// <summary>
        /// Returned exactly as stored. This class inserts no bound or number into either text.
        /// </summary>
        internal static string NumberMustGreaterThan
        {
            get { return ResourceManager.GetString("NumberMustGreaterThan", resourceCulture); }
        }

        internal static string NumberMustSmallerThan
        {
            get { return ResourceManager.GetString("NumberMustSmallerThan", resourceCulture); }
        }

        internal static string OK
        {
            get { return ResourceManager.GetString("OK", resourceCulture); }
        }

        internal static string ObjectIsNotReserve
        {
            get { return ResourceManager.GetString("ObjectIsNotReserve", resourceCulture); }
        }

        internal static string ObjectIsReadonly
        {
            get { return ResourceManager.GetString("ObjectIsReadonly", resourceCulture); }
        }

        internal static string Operator
        {
            get { return ResourceManager.GetString("Operator", resourceCulture); }
        }

        internal static string PleaseSelectFeature
        {
            get { return ResourceManager.GetString("PleaseSelectFeature", resourceCulture); }
        }

        internal static string RuleSetChunk_SelectRuleToEdit
        {
            get { return ResourceManager.GetString("RuleSetChunk_SelectRuleToEdit", resourceCulture); }
        }

        internal static string RuleSetChunk_Text
        {
            get { return ResourceManager.GetString("RuleSetChunk_Text", resourceCulture); }
        }

        internal static string RuleSetGrp_Custom
        {
            get { return ResourceManager.GetString("RuleSetGrp_Custom", resourceCulture); }
        }

        internal static string RuleSetGrp_NewRuleSet
        {
            get { return ResourceManager.GetString("RuleSetGrp_NewRuleSet", resourceCulture); }
        }

        internal static string RuleSetGrp_ProjectRule
        {
            get { return ResourceManager.GetString("RuleSetGrp_ProjectRule", resourceCulture); }
        }

        internal static string RuleSetGrp_Starndard
        {
            get { return ResourceManager.GetString("RuleSetGrp_Starndard", resourceCulture); }
        }

        internal static string RulerNameEmpty
        {
            get { return ResourceManager.GetString("RulerNameEmpty", resourceCulture); }
        }

        /// <summary>
        /// Run and Running are separate names, so GetImage makes and keeps two separate 16×16
        /// bitmaps, because the cache does no prefix matching.
        /// </summary>
        internal static System.Drawing.Bitmap Run
        {
            get { return GetImage("Run"); }
        }

        internal static System.Drawing.Bitmap Running
        {
            get { return GetImage("Running"); }
        }

        internal static string SelAttrForCode
        {
            get { return ResourceManager.GetString("SelAttrForCode", resourceCulture); }
        }

        internal static string SelectAttributes
        {
            get { return ResourceManager.GetString("SelectAttributes", resourceCulture); }
        }

        internal static string SelectDataChunk
        {
            get { return ResourceManager.GetString("SelectDataChunk", resourceCulture); }
        }

        internal static string SelectDataChunk_AllDataInModel
        {
            get { return ResourceManager.GetString("SelectDataChunk_AllDataInModel", resourceCulture); }
        }

        internal static string SelectDataChunk_FromChanged
        {
            get { return ResourceManager.GetString("SelectDataChunk_FromChanged", resourceCulture); }
        }

        internal static string SelectDataChunk_FromDynamicQuery
        {
            get { return ResourceManager.GetString("SelectDataChunk_FromDynamicQuery", resourceCulture); }
        }

        internal static string SelectDataChunk_FromSE
        {
            get { return ResourceManager.GetString("SelectDataChunk_FromSE", resourceCulture); }
        }

        internal static string SelectFieldCodeSetTask
        {
            get { return ResourceManager.GetString("SelectFieldCodeSetTask", resourceCulture); }
        }

        internal static string SelectLinkSeqFromFeature
        {
            get { return ResourceManager.GetString("SelectLinkSeqFromFeature", resourceCulture); }
        }

        internal static string SelectMotherType
        {
            get { return ResourceManager.GetString("SelectMotherType", resourceCulture); }
        }

        internal static string SelectObjectOfInterestInSE
        {
            get { return ResourceManager.GetString("SelectObjectOfInterestInSE", resourceCulture); }
        }

        /// <summary>
        /// One of three names here ending in "_32", along with EditRule_32 and NewRule_32, and the
        /// only sizes produced are 16, 24 and 32.
        /// </summary>
        internal static System.Drawing.Bitmap SelectRules_32
        {
            get { return GetImage("SelectRules_32"); }
        }

        internal static string Source1Caption
        {
            get { return ResourceManager.GetString("Source1Caption", resourceCulture); }
        }

        internal static string Source1ValueMustBeSet
        {
            get { return ResourceManager.GetString("Source1ValueMustBeSet", resourceCulture); }
        }

        internal static string SourceValueMustBeSet
        {
            get { return ResourceManager.GetString("SourceValueMustBeSet", resourceCulture); }
        }

        internal static string UndoTooltip
        {
            get { return ResourceManager.GetString("UndoTooltip", resourceCulture); }
        }

        /// <summary>
        /// Public, so code outside this assembly can read it through the internal ResourceManager
        /// without seeing that manager.
        /// </summary>
        public static string Warning
        {
            get { return ResourceManager.GetString("Warning", resourceCulture); }
        }

        internal static string WrongDoubleFormat
        {
            get { return ResourceManager.GetString("WrongDoubleFormat", resourceCulture); }
        }

        /// <summary>
        /// addrule, check and copy are lower-case names. Dictionary's default comparer is
        /// case-sensitive, so a request for "Copy" would create a different bitmap from this one.
        /// All three are 16×16.
        /// </summary>
        internal static System.Drawing.Bitmap addrule
        {
            get { return GetImage("addrule"); }
        }

        internal static System.Drawing.Bitmap check
        {
            get { return GetImage("check"); }
        }

        internal static System.Drawing.Bitmap copy
        {
            get { return GetImage("copy"); }
        }
    }
}
