namespace Cyvovo.Beldalio.Core.IO.FeatureConverter
{
  internal partial class FeatureConverterPluginManager
  {
    /// <summary>
    /// Loads the configuration from the conversion folder (the application path is not used).
    /// </summary>
    /// <param name="forceReload">Whether to load again when already loaded.</param>
    public unsafe void loadConfig(bool forceReload) {
      this.loadConfig(null, forceReload);
    }
  }
}
