// Stand-in for the model engine (Cyvovo.Beldalio.Core): the engine types that the project facade
// holds or hands on, with the members its callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Cyvovo.Beldalio.Core
{
    public interface IFeatureTypeIndex
    {
    }

    public interface IAttributeTypeIndex
    {
    }

    public interface IQuadriProjectConfiguration
    {
    }

    public enum QuadriTaskLoadingMethod
    {
        ALL
    }

    public class QuadriAttributeTypeGroup
    {
        public int Id { get; set; }

        public int ID
        {
            get { return Id; }
        }

        public string Name { get; set; }

        /// <summary>The attribute types in the group.</summary>
        public QuadriAttributeTypeSet AttributeTypes { get; } = new QuadriAttributeTypeSet();
    }

    public class QuadriAttributeTypeGroupCollection : IEnumerable<QuadriAttributeTypeGroup>, IDisposable
    {
        private readonly List<QuadriAttributeTypeGroup> m_Groups;

        internal QuadriAttributeTypeGroupCollection(List<QuadriAttributeTypeGroup> groups)
        {
            m_Groups = groups;
        }

        public bool TryGetGroup(int id, out QuadriAttributeTypeGroup group)
        {
            group = m_Groups.Find(g => g.Id == id);
            return group != null;
        }

        public IEnumerator<QuadriAttributeTypeGroup> GetEnumerator()
        {
            return m_Groups.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class QuadriFeatureTypeGroupCollection : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class QuadriSubModelManager
    {
    }

    public struct QuadriProjectObserver
    {
    }

    public class QuadriShapeAttributeTypeSet
    {
    }

    /// <summary>
    /// The feature catalogue (type registry) a model is made with.
    /// </summary>
    public class FeatureCatalogueInfo
    {
        public FeatureCatalogueInfo(int id, string name, string standard, string version, string date, string owner, string producer)
        {
            Id = id;
            Name = name;
            Standard = standard ?? "";
            Version = version ?? "";
            Date = date;
            Owner = owner;
            Producer = producer;
            Ver = ParseVersion(Version);
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public string Standard { get; private set; }

        public string Version { get; private set; }

        /// <summary>
        /// The version as a number; "7" counts as 7.0. An unreadable version gives an empty
        /// Version (0.0).
        /// </summary>
        public Version Ver { get; private set; }

        public string Date { get; private set; }

        public string Owner { get; private set; }

        public string Producer { get; private set; }

        /// <summary>
        /// The standards the catalogue meets.
        /// </summary>
        public IEnumerable<ModelInfo> AllStandards
        {
            get { return new[] { new ModelInfo(Standard, Ver, ModelInfo.CompatibilityFlags.None) }; }
        }

        private static Version ParseVersion(string version)
        {
            if (int.TryParse(version, out int major) && major >= 0)
                return new Version(major, 0);
            return System.Version.TryParse(version, out Version parsed) ? parsed : new Version();
        }
    }

    /// <summary>
    /// A standard with a version, and how another version must compare to be compatible.
    /// </summary>
    public class ModelInfo
    {
        [Flags]
        public enum CompatibilityFlags
        {
            /// <summary>The version must be the same.</summary>
            None = 0,
            /// <summary>A higher version is compatible too.</summary>
            CheckHigherOrEqual = 1
        }

        public ModelInfo(string standard, Version version, CompatibilityFlags flags)
        {
            Standard = standard ?? "";
            Version = version ?? new Version();
            Flags = flags;
        }

        public string Standard { get; private set; }

        public Version Version { get; private set; }

        public CompatibilityFlags Flags { get; private set; }

        public bool IsCompatible(ModelInfo other)
        {
            if (other == null || !string.Equals(Standard, other.Standard, StringComparison.OrdinalIgnoreCase))
                return false;
            return (Flags & CompatibilityFlags.CheckHigherOrEqual) != 0 ? other.Version >= Version : other.Version == Version;
        }

        /// <summary>
        /// True when one of the standards is compatible.
        /// </summary>
        public bool IsCompatible(IEnumerable<ModelInfo> standards)
        {
            return standards != null && standards.Any(IsCompatible);
        }

        public override string ToString()
        {
            return (Standard.Length == 0 ? "" : Standard + " ") + Version;
        }
    }

    public enum QuadriModelCategory
    {
        Local,
        DownloadedFromServer
    }

    /// <summary>
    /// What the engine knows when a model needs a type registry that is not in the local cache.
    /// </summary>
    public class RequiredTypeRegistryArgs
    {
        public RequiredTypeRegistryArgs(string projectName, int typeRegistryId)
        {
            ProjectName = projectName;
            TypeRegistryId = typeRegistryId;
        }

        /// <summary>
        /// The model file name without its extension.
        /// </summary>
        public string ProjectName { get; private set; }

        public int TypeRegistryId { get; private set; }
    }

    /// <summary>
    /// Asked to bring a missing type registry into the local cache; true when it may be there now.
    /// </summary>
    public delegate bool TypeRegistryNeededDelegate(RequiredTypeRegistryArgs args);

    /// <summary>
    /// A selection of model objects (tasks, features, ...).
    /// </summary>
    public partial class QuadriSelection
    {
        public List<object> Items { get; } = new List<object>();
    }

    public enum QuadriSurfaceBoundaryType
    {
        NONE_T,
        BOUNDARYCURVE_T,
        POINTCLOUD_T,
        SPATIALPRIMITIVE_T,
        CURVEANDSPATIALPRIMITIVE_T
    }

    public class QuadriSurfaceSet
    {
    }

    public partial class QuadriCurveSet
    {
    }

    public class QuadriCurveTypeSet
    {
    }

    public class QuadriSpatialPrimitiveSet
    {
    }

    /// <summary>
    /// An upgrade of a model file to a newer type registry; the server client hands its report on.
    /// </summary>
    public class UpgradeScript
    {
        public class FileReplacementReport
        {
        }
    }
}
