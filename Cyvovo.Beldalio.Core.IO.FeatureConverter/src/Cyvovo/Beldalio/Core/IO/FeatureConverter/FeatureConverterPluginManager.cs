using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;

namespace Cyvovo.Beldalio.Core.IO.FeatureConverter
{
  /// <summary>
  /// Singleton class responcible for loading and managing plugins used by the various converter
  /// loaders and ID preprocessor.
  /// </summary>
  internal partial class FeatureConverterPluginManager : Object, IDisposable
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FeatureConverterPluginManager"/> class.
    /// </summary>
    protected FeatureConverterPluginManager() {
      this.m_bIsLoaded = false;
      this.m_plugins = new SortedDictionary<String, Cyvovo.Core.Plugins.IPlugin>();
      this.loadConfig(false);
    }

    /// <summary>
    /// Releases all resources used by this <see cref="FeatureConverterPluginManager"/>.
    /// </summary>
    private void releasePlugins() {
      this.clear();
    }

    /// <summary>
    /// Creates a plugin from the given type, or returns the plugin already registered with the given id.
    /// </summary>
    /// <param name="type">The type of the plugin.</param>
    /// <param name="id">The id of the plugin.</param>
    /// <returns>An instance of the given plugin.</returns>
    public Cyvovo.Core.Plugins.IPlugin create(String type, String id) {
      // An id that is already registered wins, and the type argument is then ignored.
      Cyvovo.Core.Plugins.IPlugin plugin1 = this.find(id);
      if(null != plugin1) {
        return plugin1;
      }
      // If the type name cannot be resolved, null is returned instead of throwing.
      Type type1 = Type.GetType(type, /* throwOnError */ false, /* ignoreCase */ true);
      if(null == type1) {
        return null;
      }
      // Needs a public parameterless constructor. A type that does not implement IPlugin yields
      // null and is not registered.
      plugin1 = type1.InvokeMember(null, BindingFlags.CreateInstance, null, null, null) as Cyvovo.Core.Plugins.IPlugin;
      if(null != plugin1) {
        this.m_plugins[id] = plugin1;
      }
      return plugin1;
    }

    /// <summary>
    /// Finds and returns a plugin instance with the given id, returns null if no
    /// plugin with id is registered.
    /// </summary>
    /// <param name="id">The id of the plugin to find.</param>
    /// <returns>The plugin instance.</returns>
    public Cyvovo.Core.Plugins.IPlugin find(String id) {
      Cyvovo.Core.Plugins.IPlugin plugin = null;
      if(this.m_plugins.TryGetValue(id, out plugin)) {
        return plugin;
      }
      return null;
    }

    /// <summary>
    /// Loads the config.
    /// </summary>
    /// <param name="appPath">The app path.</param>
    public unsafe void loadConfig(NativeStdString* appPath, [global::System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)] bool forceReload) {
      // Loads only once unless forceReload is set.
      if(false == this.m_bIsLoaded || forceReload) {
        String configFile = "FeatureConversionConfiguration.xml";
        String path = System.IO.Path.Combine(
          Cyvovo.Beldalio.Core.Configuration.BeldalioConfiguration.GetConversionFolder(),
          configFile);
        XmlDocument xmlConfig = new XmlDocument();
        try {
          // A missing file or unreadable XML leaves the current plugins and load state as they
          // were.
          if(File.Exists(path) == false) {
            return;
          }
          xmlConfig.Load(path);
        } catch(XmlException e) {
          log4net.ILog logHandler = Logger.Log(typeof(FeatureConverterPluginManager));
          String msg = e.Message;
          logHandler.Error(msg);
          return;
        }
        // Clearing happens only after a successful parse. If a node lacks the ID or Type
        // attribute, the exception leaves the set partly filled and marked as not loaded.
        this.clear();
        // Expects a Plugins element under the root whose child elements each carry ID and Type
        // attributes; comments and other non-element nodes between them are skipped.
        foreach(XmlNode node in xmlConfig.DocumentElement.SelectSingleNode("Plugins").ChildNodes) {
          if(!(node is XmlElement)) {
            continue;
          }
          String id = node.Attributes["ID"].Value;
          String type = node.Attributes["Type"].Value;
          // With duplicate IDs the first entry in the file is kept.
          create(type, id);
        }
        this.m_bIsLoaded = true;
      }
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    public void clear() {
      this.m_bIsLoaded = false;
      this.m_plugins.Clear();
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static FeatureConverterPluginManager Instance {
      get {
        return FeatureConverterPluginManager.m_Instance;
      }
    }

    /// <summary>
    /// Gets the plugins.
    /// </summary>
    /// <value>The plugins.</value>
    public SortedDictionary<String, Cyvovo.Core.Plugins.IPlugin> Plugins {
      get {
        return this.m_plugins;
      }
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)] bool disposing) {
      if(disposing) {
        this.releasePlugins();
      }
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose() {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected static FeatureConverterPluginManager m_Instance = new FeatureConverterPluginManager();

    protected SortedDictionary<String, Cyvovo.Core.Plugins.IPlugin> m_plugins;

    protected bool m_bIsLoaded;
  }
}
