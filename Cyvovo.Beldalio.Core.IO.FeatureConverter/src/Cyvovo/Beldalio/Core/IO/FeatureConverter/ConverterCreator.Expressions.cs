using System;
using Cyvovo.Core.IO.Quadri.ConversionFileHandler;

namespace Cyvovo.Beldalio.Core.IO.FeatureConverter
{
  public partial class ConverterCreator
  {
    /// <summary>
    /// Makes the key value the file entry names; null when it names no attribute type.
    /// </summary>
    /// <param name="fileCommondKeyVal">The file's key value.</param>
    /// <returns>The key value, or null.</returns>
    public static unsafe AssocInfoCommonKeyValue* loadCommonKeyValue(CommonKeyValue fileCommondKeyVal)
    {
      if(fileCommondKeyVal == null || fileCommondKeyVal.AttributeTypeId == 0) {
        return null;
      }
      return AssocInfoCommonKeyValue.Create(fileCommondKeyVal.AttributeTypeId, fileCommondKeyVal.Value);
    }

    /// <summary>
    /// Makes the expression that reads the attribute type; null when the file names none (id 0).
    /// </summary>
    /// <param name="attrTypeId">The attribute type id from the file.</param>
    /// <param name="isLocation">Whether the attribute holds a location on a net element.</param>
    /// <returns>The expression, or null.</returns>
    public static unsafe EqAttributeTypeIdWithValueExp* makeAttributeTypeIdExpression(FeatureAttributeTypeId attrTypeId, bool isLocation)
    {
      if(attrTypeId == null || attrTypeId.TypeID == 0) {
        return null;
      }
      return EqAttributeTypeIdWithValueExp.Create(attrTypeId.TypeID, isLocation);
    }
  }

  internal partial class ConversionRuleChangeDetector
  {
    /// <summary>
    /// Raised when the watched folder's conversion files change; the cached rules are then
    /// out of date.
    /// </summary>
    public bool IsChanged { get; private set; }

    /// <summary>
    /// Called by a watcher when a conversion file in its folder was written.
    /// </summary>
    private void OnChanged(object source, System.IO.FileSystemEventArgs e) {
      this.IsChanged = true;
      Logger.Log(typeof(ConversionRuleChangeDetector)).Info("Conversion rules changed: " + e.FullPath);
    }
  }
}
