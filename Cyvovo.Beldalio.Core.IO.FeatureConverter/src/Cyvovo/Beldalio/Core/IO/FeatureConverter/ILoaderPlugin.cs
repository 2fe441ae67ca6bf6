namespace Cyvovo.Beldalio.Core.IO.FeatureConverter
{
  /// <summary>
  /// A plug-in that loads conversion rules into the converter's tables; named in
  /// FeatureConversionConfiguration.xml and made by <see cref="FeatureConverterPluginManager"/>.
  /// </summary>
  public interface ILoaderPlugin : Cyvovo.Core.Plugins.IPlugin
  {
  }

  /// <summary>
  /// A plug-in that is told of the converter's events.
  /// </summary>
  public unsafe interface IFeatureConverterPluginEventHandler : Cyvovo.Core.Plugins.IPlugin
  {
    /// <summary>
    /// Before a batch of source features is converted into the destination set.
    /// </summary>
    void onBeforeBatchConvert(nvdb.Project* srcProject, nvdb.FeatureSet* srcFeatureSet, nvdb.Project* desProject, nvdb.FeatureSet* destFeatureSet);

    /// <summary>
    /// After a batch of source features has been converted.
    /// </summary>
    void onAfterBatchConvert(nvdb.Project* srcProject, nvdb.FeatureSet* srcFeatureSet, nvdb.Project* desProject, nvdb.FeatureSet* destFeatureSet);
  }
}
