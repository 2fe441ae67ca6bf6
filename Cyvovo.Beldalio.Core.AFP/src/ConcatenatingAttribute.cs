
/*
 * Describes one attribute that feeds a concatenated text: a feature type id and an attribute type
 * id, a delimiter, a FromMother flag and an optional format string. The two ids can also be read
 * or written as one packed long through AFPAttributeFeatureObj. ToString renders an attribute's
 * value using that format, and CanHasFomrat tells which attribute value types count as
 * formattable.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
  public class ConcatenatingAttribute
  {
    protected int m_ftId;
    protected int m_atId;
    public int FeatureTypeId { get => m_ftId; set => m_ftId = value; }
    public int AttributeTypeId { get => m_atId; set => m_atId = value; }

    public string Delimiter { get; set; }

    public bool FromMother { get; set; }

    /// <summary>
    /// The getter packs both ids into one key. The setter unpacks a key into both fields, so
    /// setting it replaces FeatureTypeId and AttributeTypeId together.
    /// </summary>
    public long FtIdAtId
    {
      get => AFPAttributeFeatureObj.MakeFtIdAtId(m_ftId, m_atId);
      set => AFPAttributeFeatureObj.GetFtIdAtId(value, out m_ftId, out m_atId);
    }

    public string Format { get; set; }

    /// <summary>
    /// The defaults give a null Format, so ToString falls back to plain value.ToString().
    /// </summary>
    public ConcatenatingAttribute()
      : this(0, 0, string.Empty, false, null)
    {
    }

    public ConcatenatingAttribute(int featureTypeId,
                              int attributeTypeId,
                              string delimiter,
                              bool fromMother,
                              string format)
    {
      FeatureTypeId = featureTypeId;
      AttributeTypeId = attributeTypeId;
      Delimiter = delimiter;
      FromMother = fromMother;
      Format = format;
    }

    /// <summary>
    /// A non-empty Format applies only to int, double and DateTime values; for example, "0.00"
    /// turns 3.14159 into "3.14" under the current culture. Any other value type, or an empty
    /// Format, falls through to value.ToString().
    /// </summary>
    public string ToString(QuadriBaseAttribute attr)
    {
      object value = attr.GetValue();
      if (string.IsNullOrEmpty(Format) == false)
      {
        if (value is int)
        {
          return ((int)value).ToString(Format);
        }
        if (value is double)
        {
          return ((double)value).ToString(Format);
        }
        if (value is System.DateTime)
        {
          return ((System.DateTime)value).ToString(Format);
        }
      }
      return value.ToString();
    }

    public ConcatenatingAttribute Clone()
    {
      return new ConcatenatingAttribute(m_ftId,
                                        m_atId,
                                        Delimiter,
                                        FromMother,
                                        Format);
    }

    /// <summary>
    /// Only INTEGER, FLOAT and DATE return true; every other value type returns false.
    /// </summary>
    public static bool CanHasFomrat(QuadriAttributeType at)
    {
      QuadriAttributeValueType valType = at.ValueType;
      return valType == QuadriAttributeValueType.INTEGER ||
             valType == QuadriAttributeValueType.FLOAT ||
             valType == QuadriAttributeValueType.DATE;
    }
  }
}
