namespace Cyvovo.Beldalio.Core.IO.FeatureConverter
{
  /// <summary>
  /// The texts the converter shows in its progress.
  /// </summary>
  internal static class Resources
  {
    internal static string FeatureConvertProcess { get { return "Feature Convert Process"; } }

    /// <summary>{0} percent, {1} features of {2}.</summary>
    internal static string ConvertingFeature { get { return "Converting features: {0}% ({1} of {2})"; } }

    internal static string ConvertionCompleted { get { return "Conversion completed"; } }

    /// <summary>{0} percent, {1} features of {2}.</summary>
    internal static string DeletingFeature { get { return "Deleting features: {0}% ({1} of {2})"; } }

    internal static string DeletionCompleted { get { return "Deletion completed"; } }
  }
}
