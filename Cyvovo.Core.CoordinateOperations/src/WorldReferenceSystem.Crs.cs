using System;
using System.Collections.Generic;
using System.Text;
using native = QuadriBIM.CoordinateReferenceSystem.Operations.native;
using Nf = QuadriBIM.CoordinateReferenceSystem.Operations.native;

namespace Cyvovo.Core.CoordinateOperations
{
    public partial class WorldReferenceSystem : IDisposable
    {
        /// <summary>
        /// A new, undefined system. This instance holds the only reference to the native object.
        /// </summary>
        unsafe public WorldReferenceSystem()
        {
            this.m_Native = Nf.Module1.Nf_WorldReferenceSystem_Create();
        }

        /// <summary>
        /// A new system with the codes, library and packages of crs.
        /// </summary>
        public WorldReferenceSystem(ICrsData crs)
            : this()
        {
            SetEqual(crs);
        }

        ~WorldReferenceSystem()
        {
            Dispose(false);
        }

        /// <summary>
        /// The packages are copied both ways: changing the returned list does not change this
        /// system. Setting null clears them.
        /// </summary>
        unsafe public virtual List<CrsPackage> CrsPackages
        {
            get
            {
                var packages = new List<CrsPackage>();
                int count = Nf.Module1.Nf_WorldReferenceSystem_getCrsPackageCount(this.m_Native);
                for (int i = 0; i < count; i++)
                {
                    native.Nf_CrsPackage* package__ = Nf.Module1.Nf_WorldReferenceSystem_getCrsPackage(this.m_Native, i);
                    packages.Add(new CrsPackage
                    {
                        TypeOfBlob = Nf.Module1.fromNativeString2(package__->TypeOfBlob),
                        Blob = CrsHelpers.CopyToByteArray(package__->Blob, package__->BlobSize)
                    });
                }

                GC.KeepAlive(this);
                return packages;
            }
            set
            {
                Nf.Module1.Nf_WorldReferenceSystem_clearCrsPackages(this.m_Native);
                if (value != null)
                {
                    foreach (var package in value)
                    {
                        byte[] blob = package.Blob ?? new byte[0];
                        fixed (byte* typeOfBlob__ = Encoding.UTF8.GetBytes((package.TypeOfBlob ?? string.Empty) + "\0"))
                        fixed (byte* blob__ = blob)
                        {
                            Nf.Module1.Nf_WorldReferenceSystem_addCrsPackage(this.m_Native, (sbyte*)typeOfBlob__, blob__, (ulong)blob.Length);
                        }
                    }
                }

                GC.KeepAlive(this);
            }
        }

        public virtual bool IsUndefined
        {
            get
            {
                return ProjectedCrsId == 0 && VerticalCrsId == 0 && CompoundCrsId == 0 && CrsPackages.Count == 0;
            }
        }

        unsafe public virtual void SetLibrary(string library)
        {
            fixed (byte* name__ = Encoding.UTF8.GetBytes((library ?? string.Empty) + "\0"))
            {
                Nf.Module1.Nf_WorldReferenceSystem_setCoordinateConversionSchemeName(this.m_Native, (sbyte*)name__);
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// A new system with its own native object and the same codes, library and packages.
        /// </summary>
        public virtual object Clone()
        {
            return new WorldReferenceSystem(this);
        }

        /// <summary>
        /// This system by its codes alone, without packages: its own codes and library when it has
        /// any code, else the EPSG codes its description (GetInfo) gives. Null when neither gives a
        /// code.
        /// </summary>
        public virtual ICrsData GetEpsgCrs()
        {
            if (ProjectedCrsId != 0 || VerticalCrsId != 0 || CompoundCrsId != 0)
            {
                return new WorldReferenceSystem { ProjectedCrsId = ProjectedCrsId, VerticalCrsId = VerticalCrsId, CompoundCrsId = CompoundCrsId, Library = Library };
            }

            var info = this.GetInfo();
            int projected = info?.Projection?.EpsgId ?? 0;
            int vertical = info?.Vertical?.EpsgId ?? 0;
            int compound = info?.Compound?.EpsgId ?? 0;
            if (projected == 0 && vertical == 0 && compound == 0)
            {
                return null;
            }

            return new WorldReferenceSystem { ProjectedCrsId = projected, VerticalCrsId = vertical, CompoundCrsId = compound, Library = "EPSG" };
        }

        public override string ToString()
        {
            return this.GetStringRepresentation();
        }
    }
}
