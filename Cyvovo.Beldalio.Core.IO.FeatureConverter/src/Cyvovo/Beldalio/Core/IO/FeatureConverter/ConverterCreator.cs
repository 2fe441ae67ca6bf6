using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Cyvovo.Core.IO.Quadri.ConversionFileHandler;
using Cyvovo.Core.UnitTransformation;

namespace Cyvovo.Beldalio.Core.IO.FeatureConverter
{
  /// <summary>
  /// Helper class used by the loaders to create the FeatureConverter structures.
  /// </summary>
  public partial class ConverterCreator
  {
    /// <summary>
    /// Loads the default feature table.
    /// </summary>
    /// <param name="pF2Ftable">The p F2 ftable.</param>
    /// <param name="file">The file.</param>
    public unsafe void loadDefaultFeatureTable(
      Feature2FeatureTable* pF2Ftable,
      ConversionFile file)
    {
      // Nothing is inserted when the file has no default feature conversion, so the table keeps
      // only the entries it already has.
      if(file.HasDefaultFeatureConversion) {
        Cyvovo.Core.IO.Quadri.ConversionFileHandler.DefaultFeatureConversion fileEntry = file.DefaultFeatureConversion;
        DefaultFeatureConversion* pConverEntry = DefaultFeatureConversion.Create((ConversionTable*)pF2Ftable);
        ((ConversionTableEntry*)pConverEntry)->ForFeatureTypeID = -1;
        pConverEntry->FeatureTypeId = fileEntry.FeatureTypeId;
        pConverEntry->KeepAttributes = fileEntry.KeepAttributes;
        pF2Ftable->Insert((FeatureConvertEntry*)pConverEntry);
      }
    }

    /// <summary>
    /// Loads the type of the destination.
    /// </summary>
    /// <param name="fileEntry">The file entry.</param>
    /// <param name="pConverEntry">The p conver entry.</param>
    public unsafe void loadDestination(
      SA2SATableEntry fileEntry,
      BaseSA2SATableEntry* pConverEntry)
    {
      // Each composite member maps to its own destination attribute. A member type not listed in
      // the switch is skipped without error.
      if(fileEntry.HasCompositeMapping) {
        foreach(CompositeMappingEntry item in fileEntry.CompositeMappingTable.Entries) {
          switch(item.MemberType) {
            case CompositeMemberType.Length:
              pConverEntry->AddMemberType(nvdb.CompositeType.LENGTH, item.DestinationSpatialAttributeTypeId);
              break;

            case CompositeMemberType.Width:
              pConverEntry->AddMemberType(nvdb.CompositeType.WIDTH, item.DestinationSpatialAttributeTypeId);
              break;

            case CompositeMemberType.Height:
              pConverEntry->AddMemberType(nvdb.CompositeType.HEIGHT, item.DestinationSpatialAttributeTypeId);
              break;

            case CompositeMemberType.X:
              pConverEntry->AddMemberType(nvdb.CompositeType.X, item.DestinationSpatialAttributeTypeId);
              break;

            case CompositeMemberType.Y:
              pConverEntry->AddMemberType(nvdb.CompositeType.Y, item.DestinationSpatialAttributeTypeId);
              break;

            case CompositeMemberType.Z:
              pConverEntry->AddMemberType(nvdb.CompositeType.Z, item.DestinationSpatialAttributeTypeId);
              break;

            case CompositeMemberType.Radius:
              pConverEntry->AddMemberType(nvdb.CompositeType.RADIUS, item.DestinationSpatialAttributeTypeId);
              break;

            case CompositeMemberType.Diameter:
              pConverEntry->AddMemberType(nvdb.CompositeType.DIAMETER, item.DestinationSpatialAttributeTypeId);
              break;
          }
        }
        // A composite entry keeps 0 as its single destination id, because the destinations are
        // held by the member types added above.
        pConverEntry->DestinationSpatialAttributeTypeId = 0;
      } else {
        pConverEntry->DestinationSpatialAttributeTypeId = fileEntry.DestinationSpatialAttributeTypeId;
      }
    }

    /// <summary>
    /// Loads the common key value.
    /// </summary>
    /// <param name="pConverEntry">The p conver entry.</param>
    /// <param name="fileCommondKeyVal">The file commond key val.</param>
    /// <returns></returns>
    public static unsafe bool loadCommonKeyValue(
      FA2FATableEntry* pConverEntry,
      CommonKeyValue fileCommondKeyVal)
    {
      // When this overload returns null, nothing is added to the entry and the caller gets false.
      AssocInfoCommonKeyValue* pAVal = ConverterCreator.loadCommonKeyValue(fileCommondKeyVal);
      if(pAVal != null) {
        pConverEntry->AddEqAttributeTypeIdWithValuePair(pAVal);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Loads the def net element attr.
    /// </summary>
    /// <param name="pConverEntry">The p conver entry.</param>
    /// <param name="fileEntry">The file entry.</param>
    public static unsafe void loadDefNetElementAttr(
      F2FTableEntry* pConverEntry,
      Cyvovo.Core.IO.Quadri.ConversionFileHandler.F2FTableEntry fileEntry)
    {
      FeatureAttributeTypeIdCollection attrIDs = fileEntry.NetElementAttrTypeIds;
      // Each net element attribute id becomes an expression built with false. Null results are
      // skipped, so fewer expressions than attrIDs.Count may be added.
      for(int i0 = 0; i0 < attrIDs.Count; i0++) {
        EqAttributeTypeIdWithValueExp* pExp = ConverterCreator.makeAttributeTypeIdExpression(
          attrIDs.GetItem(i0),
          false);
        if(pExp != null) {
          ((FeatureConvertEntry*)pConverEntry)->AddDefNetElementExp(pExp);
        }
      }
    }

    /// <summary>
    /// Loads the connect2 net element.
    /// </summary>
    /// <param name="pConverEntry">The p conver entry.</param>
    /// <param name="fileEntry">The file entry.</param>
    public static unsafe void loadConnect2NetElement(
      F2FTableEntry* pConverEntry,
      Cyvovo.Core.IO.Quadri.ConversionFileHandler.F2FTableEntry fileEntry)
    {
      LocationOnNetElementCollection locationOnNetElements = fileEntry.LocationOnNetElements;
      for(int i0 = 0; i0 < locationOnNetElements.Count; i0++) {
        Cyvovo.Core.IO.Quadri.ConversionFileHandler.LocationOnNetElement elem = locationOnNetElements[i0];
        // Location expressions are built with true, unlike the net element attribute expressions.
        EqAttributeTypeIdWithValueExp* absStart = ConverterCreator.makeAttributeTypeIdExpression(
          elem.AbsStartLocationAttr,
          true);
        EqAttributeTypeIdWithValueExp* relStart = ConverterCreator.makeAttributeTypeIdExpression(
          elem.RelStartLocationAttr,
          true);
        EqAttributeTypeIdWithValueExp* absEnd = ConverterCreator.makeAttributeTypeIdExpression(
          elem.AbsEndLocationAttr,
          true);
        EqAttributeTypeIdWithValueExp* relEnd = ConverterCreator.makeAttributeTypeIdExpression(
          elem.RelEndLocationAttr,
          true);
        // A location is added only if at least one of the four expressions exists. The others may
        // still be null when passed to AddStart and AddEnd, which take the relative expression
        // first.
        if(absStart != null || relStart != null || absEnd != null || relEnd != null) {
          LocationOnNetElement* pLocOnNet = LocationOnNetElement.Create();
          pLocOnNet->AddStart(relStart, absStart);
          pLocOnNet->AddEnd(relEnd, absEnd);
          // The location is registered under the element's own ForFeatureTypeID, not the entry's
          // feature type.
          pConverEntry->AddLocationOnNetElement(elem.ForFeatureTypeID, pLocOnNet);
        }
      }
    }
  }

  /// <summary>
  /// Class used to monitor changes in the cached conversion rules.
  /// </summary>
  internal partial class ConversionRuleChangeDetector : IDisposable
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ConversionRuleChangeDetector"/> class.
    /// </summary>
    /// <param name="cache">The cache.</param>
    public unsafe ConversionRuleChangeDetector(FeatureConverterCache* cache) {
      // Only the watchers are released on Dispose; the cache pointer is never freed here.
      this.m_cache = cache;
      this.m_detectChanged = new Dictionary<String, System.IO.FileSystemWatcher>();
    }

    /// <summary>
    /// Releases all resources used by this <see cref="ConversionRuleChangeDetector"/>.
    /// </summary>
    private void releaseWatchers() {
      // Null watchers in the map are skipped.
      foreach(System.IO.FileSystemWatcher watcher in m_detectChanged.Values) {
        if(watcher != null) {
          watcher.Dispose();
        }
      }
    }

    /// <summary>
    /// Adds a folder that should be monitored for changes.
    /// </summary>
    /// <param name="folder">The folder.</param>
    public void addMonitorFolder(String folder) {
      System.IO.FileSystemWatcher watcher = null;
      // There is one watcher per folder string. Keys use the default case-sensitive comparer, so
      // the same folder spelled differently gets a second watcher.
      if(m_detectChanged.TryGetValue(folder, out watcher) == false) {
        // The FileSystemWatcher constructor throws ArgumentException if the folder does not exist.
        // Only *.xml files and LastWrite changes raise events, and these arrive on thread-pool
        // threads.
        watcher = new System.IO.FileSystemWatcher(folder, "*.xml");
        watcher.NotifyFilter = System.IO.NotifyFilters.LastWrite;
        watcher.Changed += new System.IO.FileSystemEventHandler(this.OnChanged);
        // Watching starts here, before the watcher is stored in the map.
        watcher.EnableRaisingEvents = true;
        m_detectChanged.Add(folder, watcher);
      }
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)] bool disposing) {
      if(disposing) {
        this.releaseWatchers();
      } else {
        this.releaseWatchers();
      }
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose() {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected unsafe FeatureConverterCache* m_cache;

    protected Dictionary<String, System.IO.FileSystemWatcher> m_detectChanged;
  }
}
