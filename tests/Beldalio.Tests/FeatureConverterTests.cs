/*
 * Tests how conversion rules are generated between two model files, and how the native converter
 * tables are built from a conversion file. Temp puts every file in a new temporary folder, so each
 * test reads and writes only fresh files. The plug-in manager is found by type name through
 * reflection, and Manager and Call reach its Instance and methods that way. Before each
 * loadConfig, BeldalioConfiguration.ConversionFolder is set to the folder holding the
 * configuration file. The unsafe test saves and reloads a ConversionFile, then checks through
 * pointers the fields ConverterCreator writes into native tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.Configuration;
using Cyvovo.Beldalio.Core.IO.FeatureConverter;
using Cyvovo.Core.Application;
using Cyvovo.Core.IO.Quadri.ConversionFileHandler;
using Xunit;
using FileF2FEntry = Cyvovo.Core.IO.Quadri.ConversionFileHandler.F2FTableEntry;
using FileLocation = Cyvovo.Core.IO.Quadri.ConversionFileHandler.LocationOnNetElement;

namespace Beldalio.Tests
{
    // The feature converter (002) as the start joins it: conversion rules between two models, the
    // plug-in configuration and the converter tables made from a conversion file.
    [Collection("Server")]
    public class FeatureConverterTests
    {
        /// <summary>
        /// Every call makes its own GUID-named folder, so no two files share one.
        /// </summary>
        private static string Temp(string name, string text = null)
        {
            string folder = Path.Combine(Path.GetTempPath(), "conversion-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, name);
            // When text is null, only the path is returned, leaving the file for the code under
            // test to create, as with the conversion output.
            if (text != null)
                File.WriteAllText(file, text);
            return file;
        }

        // Source: Road 1 (Width 10, Surface 11 enum, Centre line 20), Bridge 2 (Span 30).
        private const string Source = @"<Model name='Old'>
  <FeatureType id='1' name='Road'>
    <AttributeType id='10' name='Width' valueType='Double'/>
    <AttributeType id='11' name='Surface' valueType='Enum'><EnumValue id='1' value='Asphalt'/><EnumValue id='2' value='Gravel'/><EnumValue id='3' value='Dirt'/></AttributeType>
    <SpatialAttributeType id='20' name='Centre line'/>
  </FeatureType>
  <FeatureType id='2' name='Bridge'><AttributeType id='30' name='Span' valueType='Double'/></FeatureType>
</Model>";

        // Target: Road is 5 (Width 12, Surface 11 with other value ids, Centre line 21), Bridge
        // unchanged, Sign only here.
        private const string Target = @"<Model name='New'>
  <FeatureType id='5' name='Road'>
    <AttributeType id='12' name='Width' valueType='Double'/>
    <AttributeType id='11' name='Surface' valueType='Enum'><EnumValue id='7' value='Gravel'/><EnumValue id='8' value='Asphalt'/></AttributeType>
    <SpatialAttributeType id='21' name='Centre line'/><SpatialAttributeType id='22' name='Edge'/>
  </FeatureType>
  <FeatureType id='2' name='Bridge'><AttributeType id='30' name='Span' valueType='Double'/></FeatureType>
  <FeatureType id='9' name='Sign'/>
</Model>";

        [Fact]
        public void RulesFromTheActiveModelToAnotherModelFile()
        {
            // The command being registered shows the start has joined the converter into the
            // application.
            Assert.NotNull(Start.Application.ActionManager.Find(ConversionCommand.ActionId));
            QuadriModel source = QuadriModel.Open(Temp("old.xml", Source));
            string conversion = Temp("rules.xml");
            // The source is an open model, and the target is given only as a file path.
            ConversionCommand.Generate(source, Temp("new.xml", Target), conversion);

            ConversionFile file = ConversionFile.Load(conversion);
            Assert.True(file.IsMatchSameTypeId);
            // Only Road changed its id; Bridge (same id, no enum) gets no entry, Sign no match.
            FileF2FEntry road = Assert.Single(file.Feature2FeatureTable.Entries);
            // Source Road 1 maps to target Road 5, a match by name since the ids differ.
            Assert.Equal(1, road.SourceFeatureTypeId);
            Assert.Equal(new[] { 5 }, road.DestinationFeatureTypeIds.Ids);
            // Attributes are walked from the last: Surface (same id, but an enum) then Width.
            Assert.Equal(new[] { "11>11", "10>12" }, file.FeatureAttribute2FeatureAttributeTable.Entries.Select(e => e.SourceFeatureAttributeTypeId.TypeID + ">" + e.DestinationFeatureAttributeTypeId.TypeID));
            // Enum values mapped by their value; Dirt has no counterpart.
            Assert.Equal(new[] { "1>8", "2>7" }, file.FeatureAttribute2FeatureAttributeTable.Entries[0].MappingValueTable.Entries.Select(m => m.Key + ">" + m.Value));
            // Width is a double, so its entry has no value mapping.
            Assert.Empty(file.FeatureAttribute2FeatureAttributeTable.Entries[1].MappingValueTable.Entries);
            SA2SATableEntry centre = Assert.Single(file.SpatialAttribute2SpatialAttributeTable.Entries);
            Assert.Equal("20>21", centre.SourceSpatialAttributeTypeId + ">" + centre.DestinationSpatialAttributeTypeId);
        }

        /// <summary>
        /// Each access looks the manager type up by full name in the ConverterCreator assembly and
        /// reads its static public Instance property.
        /// </summary>
        private static object Manager => typeof(ConverterCreator).Assembly.GetType("Cyvovo.Beldalio.Core.IO.FeatureConverter.FeatureConverterPluginManager")
            .GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null);

        /// <summary>
        /// Picks the one public method with this name and argument count, skipping overloads whose
        /// first parameter is a pointer to string. Single throws when none or more than one remain.
        /// </summary>
        private static object Call(string method, params object[] arguments) =>
            Manager.GetType().GetMethods().Single(m => m.Name == method && m.GetParameters().Length == arguments.Length && m.GetParameters()[0].ParameterType != typeof(string).MakePointerType()).Invoke(Manager, arguments);

        /// <summary>
        /// Assembly-qualified name, as the Type attribute of a Plugin element needs it.
        /// </summary>
        private const string LoaderType = "Cyvovo.Beldalio.Core.IO.FeatureConverter.IndexBySourceFeatureTypeIdLoader, Cyvovo.Beldalio.Core.IO.FeatureConverter";

        [Fact]
        public unsafe void PluginConfigurationAndConverterTablesFromAConversionFile()
        {
            // The configuration holds a valid loader, a second entry with the same ID but
            // System.Object, and an entry whose type does not exist.
            string configuration = Temp("FeatureConversionConfiguration.xml", "<Configuration><Plugins>"
                + "<Plugin ID='Loader' Type='" + LoaderType + "'/><Plugin ID='Loader' Type='System.Object'/><Plugin ID='Missing' Type='No.Such.Type'/>"
                + "</Plugins></Configuration>");
            BeldalioConfiguration.ConversionFolder = Path.GetDirectoryName(configuration);
            Call("loadConfig", true);
            var plugins = (SortedDictionary<string, Cyvovo.Core.Plugins.IPlugin>)Manager.GetType().GetProperty("Plugins").GetValue(Manager);
            // The first of two same ids wins; an unknown type is left out.
            Assert.Equal(new[] { "Loader" }, plugins.Keys);
            Assert.IsAssignableFrom<ILoaderPlugin>(plugins["Loader"]);
            // Asking for the ID "Loader" with the type System.Object returns the instance already
            // held, so the lookup goes by ID.
            Assert.Same(plugins["Loader"], Call("create", "System.Object", "Loader"));

            // The default conversion sends features to type 9 and keeps their attributes.
            var written = new ConversionFile { DefaultFeatureConversion = new Cyvovo.Core.IO.Quadri.ConversionFileHandler.DefaultFeatureConversion { FeatureTypeId = 9, KeepAttributes = true } };
            var fileEntry = (FileF2FEntry)written.Feature2FeatureTable.createEntry();
            fileEntry.NetElementAttrTypeIds.AddId(40);
            // Id 0 sits beside the real net-element attribute 40. The checks below show it is
            // dropped.
            fileEntry.NetElementAttrTypeIds.AddId(0);
            fileEntry.LocationOnNetElements.Items.Add(new FileLocation { ForFeatureTypeID = 2, AbsStartLocationAttr = { TypeID = 41 }, RelEndLocationAttr = { TypeID = 44 } });
            // This second location, for type 3, names no attribute at all.
            fileEntry.LocationOnNetElements.Items.Add(new FileLocation { ForFeatureTypeID = 3 });
            var composite = (SA2SATableEntry)written.SpatialAttribute2SpatialAttributeTable.createEntry();
            composite.DestinationSpatialAttributeTypeId = 21;
            // A composite entry with destination 21, whose Width and Radius members go to 22 and
            // 23.
            composite.CompositeMappingTable.Entries.Add(new CompositeMappingEntry { MemberType = CompositeMemberType.Width, DestinationSpatialAttributeTypeId = 22 });
            composite.CompositeMappingTable.Entries.Add(new CompositeMappingEntry { MemberType = CompositeMemberType.Radius, DestinationSpatialAttributeTypeId = 23 });
            string conversion = Temp("rules.xml");
            written.Save(conversion);
            // Reading the file back means the native loaders see only what the file format keeps.
            ConversionFile file = ConversionFile.Load(conversion);

            var creator = new ConverterCreator();
            global::Feature2FeatureTable* table = global::Feature2FeatureTable.Create();
            creator.loadDefaultFeatureTable(table, file);
            Assert.Equal(1, table->Count);
            var defaults = (global::DefaultFeatureConversion*)table->GetEntry(0);
            // The default entry is not tied to a feature type, which its ForFeatureTypeID of -1
            // marks.
            Assert.Equal(-1, defaults->Base.Base.ForFeatureTypeID);
            Assert.True(defaults->FeatureTypeId == 9 && defaults->KeepAttributes);

            global::F2FTableEntry* entry = global::F2FTableEntry.Create(&table->Base, 1);
            ConverterCreator.loadDefNetElementAttr(entry, file.Feature2FeatureTable.Entries[0]);
            ConverterCreator.loadConnect2NetElement(entry, file.Feature2FeatureTable.Entries[0]);
            // Id 0 names no attribute: no expression, and a location with none is left out.
            var exp = (EqAttributeTypeIdWithValueExp*)Assert.Single(Enumerable.Range(0, entry->Base.DefNetElementExps.Count).Select(i => (IntPtr)entry->Base.DefNetElementExps[i]));
            // Attribute 40 names a plain attribute, not a location.
            Assert.True(exp->AttributeTypeId == 40 && !exp->IsLocation);
            // Only the location for type 2 remains, since the one for type 3 had nothing set.
            Assert.Equal(1, entry->Locations.Count);
            var location = (global::LocationOnNetElement*)entry->Locations[0];
            Assert.Equal(2, location->ForFeatureTypeID);
            // The two location attributes that were set are marked as locations, and the others
            // are checked below.
            Assert.True(location->AbsStart->AttributeTypeId == 41 && location->AbsStart->IsLocation && location->RelEnd->AttributeTypeId == 44);
            // The relative start and absolute end were never set, so they stay null.
            Assert.True(location->RelStart == null && location->AbsEnd == null);

            // A composite's members each get their own destination; the entry's own is 0.
            BaseSA2SATableEntry* spatial = BaseSA2SATableEntry.Create(&table->Base);
            creator.loadDestination(file.SpatialAttribute2SpatialAttributeTable.Entries[0], spatial);
            Assert.Equal(0, spatial->DestinationSpatialAttributeTypeId);
            Assert.Equal(2, spatial->MemberCount);
            // Members keep their order. Each file member type maps to the matching
            // nvdb.CompositeType and keeps its own destination.
            Assert.Equal(new[] { (int)nvdb.CompositeType.WIDTH, 22, (int)nvdb.CompositeType.RADIUS, 23 }, new[] { spatial->MemberTypes[0], spatial->MemberDestinations[0], spatial->MemberTypes[1], spatial->MemberDestinations[1] });
        }

        [Fact]
        public void PluginConfigurationWithACommentBetweenPluginsStillLoads()
        {
            // The comment node before the first Plugin element must be skipped when the plug-ins
            // are read.
            string configuration = Temp("FeatureConversionConfiguration.xml", "<Configuration><Plugins><!-- loaders -->"
                + "<Plugin ID='Loader' Type='" + LoaderType + "'/></Plugins></Configuration>");
            BeldalioConfiguration.ConversionFolder = Path.GetDirectoryName(configuration);
            Call("loadConfig", true);
            // The loader is still found behind the comment.
            Assert.Equal(new[] { "Loader" }, ((SortedDictionary<string, Cyvovo.Core.Plugins.IPlugin>)Manager.GetType().GetProperty("Plugins").GetValue(Manager)).Keys);
        }
    }
}
