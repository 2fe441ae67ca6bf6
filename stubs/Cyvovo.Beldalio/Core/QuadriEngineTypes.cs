// Stand-in for the model engine (Cyvovo.Beldalio.Core): the engine types that the project facade
// holds or hands on, with the members its callers use.
using System;
using System.Collections;
using System.Collections.Generic;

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

        public string Name { get; set; }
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

    public class FeatureCatalogueInfo
    {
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

    public class QuadriCurveSet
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
