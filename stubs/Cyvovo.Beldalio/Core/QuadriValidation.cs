// Stand-in for the model engine (Cyvovo.Beldalio.Core): object validation. A feature of an unknown
// feature type is fatal; a value of an attribute type its feature type lacks, or that does not
// parse as its value type, is an error; a deleted net element that a feature is still placed on is
// an error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Cyvovo.Beldalio.Core
{
    public class ValidationResult
    {
        public enum MessageLevelEnum
        {
            Info,
            Warning,
            Error,
            Fatal
        }

        internal ValidationResult(MessageLevelEnum level, object item, string message, string detailedText)
        {
            MessageLevel = level;
            Item = item;
            Message = message;
            DetailedText = detailedText;
        }

        public MessageLevelEnum MessageLevel { get; private set; }

        /// <summary>
        /// The validated object: a feature, a net element or another model object.
        /// </summary>
        public object Item { get; private set; }

        public QuadriFeatureItem Feature
        {
            get { return Item as QuadriFeatureItem; }
        }

        public QuadriNetElementItem NetElement
        {
            get { return Item as QuadriNetElementItem; }
        }

        internal string Message { get; private set; }

        public string DetailedText { get; private set; }

        public override string ToString()
        {
            return MessageLevel + ": " + Message;
        }
    }

    internal static class QuadriValidator
    {
        internal static List<ValidationResult> ValidateFeatures(IEnumerable<QuadriFeatureItem> features)
        {
            var results = new List<ValidationResult>();
            foreach (QuadriFeatureItem feature in features)
            {
                if (feature.FeatureType == null)
                {
                    results.Add(new ValidationResult(ValidationResult.MessageLevelEnum.Fatal, feature, "Unknown feature type",
                        string.Format("Feature {0} has the unknown feature type {1}.", feature.FeatureId, feature.FeatureTypeId)));
                    continue;
                }
                foreach (QuadriBaseAttribute attribute in feature.Attributes.All)
                {
                    QuadriAttributeType type = feature.FeatureType.AttributeTypes.Find(t => t.Id == attribute.AttributeTypeId);
                    if (type == null)
                        results.Add(new ValidationResult(ValidationResult.MessageLevelEnum.Error, feature, "Attribute not in feature type",
                            string.Format("Attribute type {0} is not part of feature type {1}.", attribute.AttributeTypeId, feature.FeatureType.Name)));
                    else if (!IsValidValue(type.ValueType, attribute.Text))
                        results.Add(new ValidationResult(ValidationResult.MessageLevelEnum.Error, feature, "Invalid value",
                            string.Format("'{0}' is not a valid {1} value of {2}.", attribute.Text, QuadriAttributeValueTypeNames.ToFileName(type.ValueType), type.Name)));
                }
            }
            return results;
        }

        internal static List<ValidationResult> ValidateNetElements(QuadriModel model, IEnumerable<QuadriNetElementItem> netElements)
        {
            var results = new List<ValidationResult>();
            foreach (QuadriNetElementItem netElement in netElements.Where(n => n.IsDeleted))
            {
                List<int> users = model.FeatureList.Where(f => f.NetElementIds.Contains(netElement.NetElementId)).Select(f => f.FeatureId).ToList();
                if (users.Count > 0)
                    results.Add(new ValidationResult(ValidationResult.MessageLevelEnum.Error, netElement, "Deleted net element in use",
                        string.Format("Features {0} are placed on the deleted net element {1}.", string.Join(", ", users), netElement.NetElementId)));
            }
            return results;
        }

        /// <summary>
        /// True when there is no error or fatal result.
        /// </summary>
        internal static bool Evaluate(IList<ValidationResult> results, out bool foundFatal)
        {
            foundFatal = results.Any(r => r.MessageLevel == ValidationResult.MessageLevelEnum.Fatal);
            return !results.Any(r => r.MessageLevel >= ValidationResult.MessageLevelEnum.Error);
        }

        internal static bool IsValidValue(QuadriAttributeValueType valueType, string text)
        {
            switch (valueType)
            {
            case QuadriAttributeValueType.Integer:
                return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
            case QuadriAttributeValueType.Double:
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
            case QuadriAttributeValueType.Date:
                return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
            default:
                return true;
            }
        }
    }
}
