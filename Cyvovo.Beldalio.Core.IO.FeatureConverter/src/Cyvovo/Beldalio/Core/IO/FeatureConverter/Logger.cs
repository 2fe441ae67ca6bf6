namespace Cyvovo.Beldalio.Core.IO.FeatureConverter
{
  /// <summary>
  /// Gives the feature converter's classes their log.
  /// </summary>
  internal static class Logger
  {
    /// <summary>
    /// The log named after the type.
    /// </summary>
    internal static log4net.ILog Log(System.Type type) {
      return log4net.LogManager.GetLogger(type);
    }
  }
}
