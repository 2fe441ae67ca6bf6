// Stand-in for the model engine (Cyvovo.Beldalio.Core): the locational attributes (extents) of
// features and ref-link parts - line, point, turn and list extents on the road network - their
// types and sets, and the location shapes of a net element query, as the AFP rules (001) use them.
// Held in memory; positions along a ref link are relative (0 at its start, 1 at its end).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Cyvovo.Beldalio.Core
{
    public enum QuadriSidePosition
    {
        Unkown = 0,
        Left = 1,
        Right = 2,
        Middle = 3,
    }

    /// <summary>
    /// A locational attribute type of a feature type; a list type holds the type of its members.
    /// </summary>
    public class QuadriLocationalAttributeType
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public QuadriExtentType ExtentType { get; set; }

        public List<QuadriLocationalAttributeType> SubLocationalAttributeTypes { get; } = new List<QuadriLocationalAttributeType>();

        /// <summary>A new, empty attribute of this type.</summary>
        internal QuadriBaseLocationalAttribute CreateAttribute()
        {
            switch (ExtentType)
            {
                case QuadriExtentType.Line:
                    return new QuadriLineExtentAttribute(this);
                case QuadriExtentType.Point:
                    return new QuadriPointExtentAttribute(this);
                case QuadriExtentType.Turn:
                    return new QuadriTurnExtentAttribute(this);
                case QuadriExtentType.List:
                case QuadriExtentType.LineNode:
                case QuadriExtentType.Unspecific:
                    return new QuadriListExtentAttribute(this);
                default:
                    throw new QuadriModelException("Unknown extent type " + ExtentType + ".");
            }
        }
    }

    public abstract class QuadriBaseLocationalAttribute
    {
        protected QuadriBaseLocationalAttribute(QuadriLocationalAttributeType type)
        {
            LocationalAttributeType = type;
        }

        public QuadriLocationalAttributeType LocationalAttributeType { get; private set; }

        /// <summary>The extents this one covers (itself, or the members of a list).</summary>
        internal virtual IEnumerable<QuadriBaseLocationalAttribute> ThisAndSub()
        {
            yield return this;
        }
    }

    /// <summary>A stretch of one ref link, from Start to End.</summary>
    public class QuadriLineExtentAttribute : QuadriBaseLocationalAttribute
    {
        public QuadriLineExtentAttribute(QuadriLocationalAttributeType type)
            : base(type)
        {
        }

        public QuadriRefLink RefLink { get; set; }

        public double Start { get; set; }

        public double End { get; set; }

        public QuadriDirection Direction { get; set; }

        public QuadriSidePosition SidePosition { get; set; }

        public string Lane { get; set; }

        /// <summary>The lanes the extent covers.</summary>
        public List<string> Lanes { get; } = new List<string>();
    }

    /// <summary>A position on one ref link.</summary>
    public class QuadriPointExtentAttribute : QuadriBaseLocationalAttribute
    {
        public QuadriPointExtentAttribute(QuadriLocationalAttributeType type)
            : base(type)
        {
        }

        public QuadriRefLink RefLink { get; set; }

        public double Location { get; set; }

        public QuadriDirection Direction { get; set; }

        public QuadriSidePosition SidePosition { get; set; }

        public string Lane { get; set; }
    }

    /// <summary>
    /// A turn: from a position on the entry ref link over a node to a position on the exit ref
    /// link. NetElements holds entry link, node and exit link in that order.
    /// </summary>
    public class QuadriTurnExtentAttribute : QuadriBaseLocationalAttribute
    {
        private QuadriRefLink m_Entry;
        private QuadriRefLink m_Exit;
        private double m_EntryLocation;
        private double m_ExitLocation;

        public QuadriTurnExtentAttribute(QuadriLocationalAttributeType type)
            : base(type)
        {
        }

        public QuadriNetNode Node { get; set; }

        public QuadriNetElementList NetElements
        {
            get { return new QuadriNetElementList(new QuadriNetElementItem[] { m_Entry, Node, m_Exit }); }
        }

        public void SetEntryLocation(QuadriRefLink refLink, double location)
        {
            m_Entry = refLink;
            m_EntryLocation = location;
        }

        public void SetExitLocation(QuadriRefLink refLink, double location)
        {
            m_Exit = refLink;
            m_ExitLocation = location;
        }

        public double GetEntryLocation()
        {
            return m_EntryLocation;
        }

        public double GetExitLocation()
        {
            return m_ExitLocation;
        }
    }

    /// <summary>A fixed list of net elements.</summary>
    public class QuadriNetElementList
    {
        private readonly List<QuadriNetElementItem> m_Items;

        internal QuadriNetElementList(IEnumerable<QuadriNetElementItem> items)
        {
            m_Items = items.ToList();
        }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public QuadriNetElementItem GetItem(int index)
        {
            return m_Items[index];
        }
    }

    /// <summary>A list of extents of the list type's member type.</summary>
    public class QuadriListExtentAttribute : QuadriBaseLocationalAttribute
    {
        public QuadriListExtentAttribute(QuadriLocationalAttributeType type)
            : base(type)
        {
            List = new QuadriLocationalAttributeList(type.SubLocationalAttributeTypes.FirstOrDefault());
        }

        public QuadriLocationalAttributeList List { get; private set; }

        internal override IEnumerable<QuadriBaseLocationalAttribute> ThisAndSub()
        {
            yield return this;
            foreach (var member in List.Items.SelectMany(m => m.ThisAndSub()))
                yield return member;
        }
    }

    /// <summary>Locational attributes in order.</summary>
    public abstract class QuadriBaseLocationalAttributeSet
    {
        internal List<QuadriBaseLocationalAttribute> Items { get; } = new List<QuadriBaseLocationalAttribute>();

        public int Count
        {
            get { return Items.Count; }
        }

        public QuadriBaseLocationalAttribute GetLocationalAttributeAt(int index)
        {
            return index >= 0 && index < Items.Count ? Items[index] : null;
        }

        /// <summary>All attributes, each followed by the members of a list.</summary>
        public List<QuadriBaseLocationalAttribute> GetThisAndSubLocationalAttributes()
        {
            return Items.SelectMany(i => i.ThisAndSub()).ToList();
        }
    }

    /// <summary>
    /// The locational attributes of a feature or ref-link part: at most one per locational
    /// attribute type of its feature type.
    /// </summary>
    public class QuadriLocationalAttributeSet : QuadriBaseLocationalAttributeSet
    {
        private readonly Func<int, QuadriLocationalAttributeType> m_FindType;

        internal QuadriLocationalAttributeSet(Func<int, QuadriLocationalAttributeType> findType)
        {
            m_FindType = findType;
        }

        public bool TryGetLocationalAttribute(int locationalAttributeTypeId, out QuadriBaseLocationalAttribute attribute)
        {
            attribute = Items.Find(i => i.LocationalAttributeType.Id == locationalAttributeTypeId);
            return attribute != null;
        }

        /// <summary>A new attribute of the type, in place of any attribute of that type.</summary>
        public QuadriBaseLocationalAttribute CreateNewLocationalAttribute(int locationalAttributeTypeId)
        {
            var type = m_FindType == null ? null : m_FindType(locationalAttributeTypeId);
            if (type == null)
                throw new QuadriModelException("No locational attribute type " + locationalAttributeTypeId + ".");
            DeleteLocationalAttribute(locationalAttributeTypeId);
            var attribute = type.CreateAttribute();
            Items.Add(attribute);
            return attribute;
        }

        public void DeleteLocationalAttribute(int locationalAttributeTypeId)
        {
            Items.RemoveAll(i => i.LocationalAttributeType.Id == locationalAttributeTypeId);
        }
    }

    /// <summary>The members of a list extent, all of the list's member type.</summary>
    public class QuadriLocationalAttributeList : QuadriBaseLocationalAttributeSet
    {
        private readonly QuadriLocationalAttributeType m_MemberType;

        internal QuadriLocationalAttributeList(QuadriLocationalAttributeType memberType)
        {
            m_MemberType = memberType;
        }

        public QuadriBaseLocationalAttribute CreateNewLocationalAttribute()
        {
            if (m_MemberType == null)
                throw new QuadriModelException("The list has no member type.");
            var attribute = m_MemberType.CreateAttribute();
            Items.Add(attribute);
            return attribute;
        }
    }

    /// <summary>A shape a net element query selects by.</summary>
    public abstract class QuadriLocationShapeBase
    {
    }

    /// <summary>A section of one ref link, from StartPosition to EndPosition.</summary>
    public class QuadriLocationRefLinkSection : QuadriLocationShapeBase
    {
        public QuadriLocationRefLinkSection(int netElementId, double startPosition, double endPosition)
        {
            NetElementId = netElementId;
            StartPosition = startPosition;
            EndPosition = endPosition;
        }

        public int NetElementId { get; private set; }

        public double StartPosition { get; private set; }

        public double EndPosition { get; private set; }
    }

    public partial class QuadriLocationShapeCollection : IEnumerable<QuadriLocationShapeBase>
    {
        private readonly List<QuadriLocationShapeBase> m_Items = new List<QuadriLocationShapeBase>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public void Add(QuadriLocationShapeBase shape)
        {
            m_Items.Add(shape);
        }

        public IEnumerator<QuadriLocationShapeBase> GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
