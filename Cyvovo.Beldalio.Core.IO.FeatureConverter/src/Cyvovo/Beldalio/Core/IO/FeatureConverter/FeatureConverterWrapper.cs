namespace Cyvovo.Beldalio.Core.IO.FeatureConverter
{
  /// <summary>
  /// Wrapper around different algorithms used by the feature converter.
  /// </summary>
  public class FeatureConverterWrapper
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FeatureConverterWrapper"/> class.
    /// </summary>
    public FeatureConverterWrapper() {
    }
  }
}
