// Stand-in for the host's conversion file (Cyvovo.Core.IO.Quadri.ConversionFileHandler): the rules
// that convert features of one model into another, kept in a plain XML file:
//   <ConversionFile matchSameTypeId="true" convertFeatureVersion="true">
//     <DefaultFeatureConversion featureTypeId="9" keepAttributes="true"/>
//     <F2F source="1" destinations="2 3">                 feature type to feature types
//       <NetElementAttribute typeId="40"/>                 attributes made from the net element
//       <LocationOnNetElement forFeatureTypeId="2" absStart="41" relStart="42" absEnd="43" relEnd="44"/>
//     </F2F>
//     <FA2FA source="10" destination="11">                 attribute type to attribute type
//       <Map from="1" to="5"/>                             enum value id to enum value id
//     </FA2FA>
//     <SA2SA source="20" destination="21">                 spatial attribute type to spatial attribute type
//       <Composite member="Length" destination="22"/>      a composite's member to its own type
//     </SA2SA>
//   </ConversionFile>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Cyvovo.Core.IO.Quadri.ConversionFileHandler
{
    public class ConversionFile
    {
        public bool IsMatchSameTypeId { get; set; }

        public bool IsConvertFeatureVerion { get; set; }

        public Feature2FeatureTable Feature2FeatureTable { get; } = new Feature2FeatureTable();

        public FeatureAttribute2FeatureAttributeTable FeatureAttribute2FeatureAttributeTable { get; } = new FeatureAttribute2FeatureAttributeTable();

        public SpatialAttribute2SpatialAttributeTable SpatialAttribute2SpatialAttributeTable { get; } = new SpatialAttribute2SpatialAttributeTable();

        public DefaultFeatureConversion DefaultFeatureConversion { get; set; }

        public bool HasDefaultFeatureConversion
        {
            get { return DefaultFeatureConversion != null; }
        }

        public void Save(string fileName)
        {
            var root = new XElement("ConversionFile", new XAttribute("matchSameTypeId", IsMatchSameTypeId), new XAttribute("convertFeatureVersion", IsConvertFeatureVerion));
            if (HasDefaultFeatureConversion)
                root.Add(new XElement("DefaultFeatureConversion", new XAttribute("featureTypeId", DefaultFeatureConversion.FeatureTypeId), new XAttribute("keepAttributes", DefaultFeatureConversion.KeepAttributes)));
            foreach (F2FTableEntry e in Feature2FeatureTable.Entries)
                root.Add(new XElement("F2F", new XAttribute("source", e.SourceFeatureTypeId), new XAttribute("destinations", string.Join(" ", e.DestinationFeatureTypeIds.Ids)),
                    e.NetElementAttrTypeIds.Ids.Select(id => new XElement("NetElementAttribute", new XAttribute("typeId", id))),
                    e.LocationOnNetElements.Items.Select(l => new XElement("LocationOnNetElement", new XAttribute("forFeatureTypeId", l.ForFeatureTypeID),
                        new XAttribute("absStart", l.AbsStartLocationAttr.TypeID), new XAttribute("relStart", l.RelStartLocationAttr.TypeID),
                        new XAttribute("absEnd", l.AbsEndLocationAttr.TypeID), new XAttribute("relEnd", l.RelEndLocationAttr.TypeID)))));
            foreach (FA2FATableEntry e in FeatureAttribute2FeatureAttributeTable.Entries)
                root.Add(new XElement("FA2FA", new XAttribute("source", e.SourceFeatureAttributeTypeId.TypeID), new XAttribute("destination", e.DestinationFeatureAttributeTypeId.TypeID),
                    e.MappingValueTable.Entries.Select(m => new XElement("Map", new XAttribute("from", m.Key), new XAttribute("to", m.Value)))));
            foreach (SA2SATableEntry e in SpatialAttribute2SpatialAttributeTable.Entries)
                root.Add(new XElement("SA2SA", new XAttribute("source", e.SourceSpatialAttributeTypeId), new XAttribute("destination", e.DestinationSpatialAttributeTypeId),
                    e.CompositeMappingTable.Entries.Select(c => new XElement("Composite", new XAttribute("member", c.MemberType), new XAttribute("destination", c.DestinationSpatialAttributeTypeId)))));
            new XDocument(root).Save(fileName);
        }

        public static ConversionFile Load(string fileName)
        {
            XElement root = XDocument.Load(fileName).Root;
            var file = new ConversionFile { IsMatchSameTypeId = (bool?)root.Attribute("matchSameTypeId") ?? false, IsConvertFeatureVerion = (bool?)root.Attribute("convertFeatureVersion") ?? false };
            XElement d = root.Element("DefaultFeatureConversion");
            if (d != null)
                file.DefaultFeatureConversion = new DefaultFeatureConversion { FeatureTypeId = (int)d.Attribute("featureTypeId"), KeepAttributes = (bool?)d.Attribute("keepAttributes") ?? false };
            foreach (XElement e in root.Elements("F2F"))
            {
                var entry = (F2FTableEntry)file.Feature2FeatureTable.createEntry();
                entry.SourceFeatureTypeId = (int)e.Attribute("source");
                foreach (string id in ((string)e.Attribute("destinations") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    entry.DestinationFeatureTypeIds.AddId(int.Parse(id, CultureInfo.InvariantCulture));
                foreach (XElement a in e.Elements("NetElementAttribute"))
                    entry.NetElementAttrTypeIds.AddId((int)a.Attribute("typeId"));
                foreach (XElement l in e.Elements("LocationOnNetElement"))
                    entry.LocationOnNetElements.Items.Add(new LocationOnNetElement
                    {
                        ForFeatureTypeID = (int)l.Attribute("forFeatureTypeId"),
                        AbsStartLocationAttr = { TypeID = (int?)l.Attribute("absStart") ?? 0 }, RelStartLocationAttr = { TypeID = (int?)l.Attribute("relStart") ?? 0 },
                        AbsEndLocationAttr = { TypeID = (int?)l.Attribute("absEnd") ?? 0 }, RelEndLocationAttr = { TypeID = (int?)l.Attribute("relEnd") ?? 0 },
                    });
            }
            foreach (XElement e in root.Elements("FA2FA"))
            {
                var entry = (FA2FATableEntry)file.FeatureAttribute2FeatureAttributeTable.createEntry();
                entry.SourceFeatureAttributeTypeId.TypeID = (int)e.Attribute("source");
                entry.DestinationFeatureAttributeTypeId.TypeID = (int)e.Attribute("destination");
                foreach (XElement m in e.Elements("Map"))
                    entry.MappingValueTable.AddEntry((string)m.Attribute("from"), (string)m.Attribute("to"));
            }
            foreach (XElement e in root.Elements("SA2SA"))
            {
                var entry = (SA2SATableEntry)file.SpatialAttribute2SpatialAttributeTable.createEntry();
                entry.SourceSpatialAttributeTypeId = (int)e.Attribute("source");
                entry.DestinationSpatialAttributeTypeId = (int)e.Attribute("destination");
                foreach (XElement c in e.Elements("Composite"))
                    entry.CompositeMappingTable.Entries.Add(new CompositeMappingEntry { MemberType = (CompositeMemberType)Enum.Parse(typeof(CompositeMemberType), (string)c.Attribute("member")), DestinationSpatialAttributeTypeId = (int)c.Attribute("destination") });
            }
            return file;
        }
    }

    public abstract class ConversionTableBase<T> where T : new()
    {
        public List<T> Entries { get; } = new List<T>();

        /// <summary>
        /// Adds a new entry to the table and returns it.
        /// </summary>
        public object createEntry()
        {
            var entry = new T();
            Entries.Add(entry);
            return entry;
        }
    }

    public class Feature2FeatureTable : ConversionTableBase<F2FTableEntry> { }

    public class FeatureAttribute2FeatureAttributeTable : ConversionTableBase<FA2FATableEntry> { }

    public class SpatialAttribute2SpatialAttributeTable : ConversionTableBase<SA2SATableEntry> { }

    public class FeatureTypeIdCollection
    {
        public List<int> Ids { get; } = new List<int>();

        public int Count
        {
            get { return Ids.Count; }
        }

        public void AddId(int id)
        {
            Ids.Add(id);
        }
    }

    public class FeatureAttributeTypeIdCollection : FeatureTypeIdCollection
    {
        public FeatureAttributeTypeId GetItem(int index)
        {
            return new FeatureAttributeTypeId { TypeID = Ids[index] };
        }
    }

    public class FeatureAttributeTypeId
    {
        /// <summary>
        /// The attribute type id; 0 for none.
        /// </summary>
        public int TypeID { get; set; }
    }

    public class F2FTableEntry
    {
        public int SourceFeatureTypeId { get; set; }

        public FeatureTypeIdCollection DestinationFeatureTypeIds { get; } = new FeatureTypeIdCollection();

        public FeatureAttributeTypeIdCollection NetElementAttrTypeIds { get; } = new FeatureAttributeTypeIdCollection();

        public LocationOnNetElementCollection LocationOnNetElements { get; } = new LocationOnNetElementCollection();
    }

    public class LocationOnNetElement
    {
        public int ForFeatureTypeID { get; set; }

        public FeatureAttributeTypeId AbsStartLocationAttr { get; } = new FeatureAttributeTypeId();

        public FeatureAttributeTypeId RelStartLocationAttr { get; } = new FeatureAttributeTypeId();

        public FeatureAttributeTypeId AbsEndLocationAttr { get; } = new FeatureAttributeTypeId();

        public FeatureAttributeTypeId RelEndLocationAttr { get; } = new FeatureAttributeTypeId();
    }

    public class LocationOnNetElementCollection
    {
        public List<LocationOnNetElement> Items { get; } = new List<LocationOnNetElement>();

        public int Count
        {
            get { return Items.Count; }
        }

        public LocationOnNetElement this[int index]
        {
            get { return Items[index]; }
        }
    }

    public class FA2FATableEntry
    {
        public FeatureAttributeTypeId SourceFeatureAttributeTypeId { get; } = new FeatureAttributeTypeId();

        public FeatureAttributeTypeId DestinationFeatureAttributeTypeId { get; } = new FeatureAttributeTypeId();

        public MappingValueTable MappingValueTable { get; } = new MappingValueTable();
    }

    public class MappingValueTable
    {
        /// <summary>
        /// Source value to destination value, in the order added.
        /// </summary>
        public List<KeyValuePair<string, string>> Entries { get; } = new List<KeyValuePair<string, string>>();

        public void AddEntry(string from, string to)
        {
            Entries.Add(new KeyValuePair<string, string>(from, to));
        }
    }

    public class SA2SATableEntry
    {
        public int SourceSpatialAttributeTypeId { get; set; }

        public int DestinationSpatialAttributeTypeId { get; set; }

        public CompositeMappingTable CompositeMappingTable { get; } = new CompositeMappingTable();

        public bool HasCompositeMapping
        {
            get { return CompositeMappingTable.Entries.Count > 0; }
        }
    }

    public enum CompositeMemberType
    {
        Length,
        Width,
        Height,
        X,
        Y,
        Z,
        Radius,
        Diameter
    }

    public class CompositeMappingEntry
    {
        public CompositeMemberType MemberType { get; set; }

        public int DestinationSpatialAttributeTypeId { get; set; }
    }

    public class CompositeMappingTable
    {
        public List<CompositeMappingEntry> Entries { get; } = new List<CompositeMappingEntry>();
    }

    public class DefaultFeatureConversion
    {
        public int FeatureTypeId { get; set; }

        public bool KeepAttributes { get; set; }
    }

    /// <summary>
    /// An attribute type with the value it must hold (the key shared by associated features).
    /// </summary>
    public class CommonKeyValue
    {
        public int AttributeTypeId { get; set; }

        public string Value { get; set; }
    }
}
