namespace Cyvovo.Beldalio.Core.IO.FeatureConverter
{
  /// <summary>
  /// Utility functions for converting to and from kilometric coordinates.
  /// </summary>
  public class KilometricUtils
  {
  }
}
