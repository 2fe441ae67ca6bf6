// Stand-in for the coordinate-operations manager, adapter and operation functions (Nf_*) of the
// coordinate-operations library (C++). The real manager loads adapter
// plug-ins (native Windows libraries) from a folder; this one has one adapter built in, whatever
// the folder, which builds operations with ProjNET from the EPSG catalogue stand-in
// (Quadri.GeodeticParameters) or, for the "TGL" library, from the CRS packages (TGL wrapper).
using System;
using System.Runtime.InteropServices;
using System.Threading;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using Quadri.GeodeticParameters;
using nv = global::nvdb;

namespace QuadriBIM.CoordinateReferenceSystem.Operations.native
{
    internal static unsafe partial class Module1
    {
        public static CoordinateOperationsManager* Nf_CoordinateOperationsManager_Instance()
        {
            if (CoordinateOperationsManager.s_Instance == null)
                CoordinateOperationsManager.s_Instance = (CoordinateOperationsManager*)@new((ulong)sizeof(CoordinateOperationsManager));
            return CoordinateOperationsManager.s_Instance;
        }

        /// <summary>
        /// Loads the adapters; the built-in one is loaded once, the plug-in folder is not read.
        /// </summary>
        public static CO_Error_Codes Nf_CoordinateOperationsManager_Initialize(CoordinateOperationsManager* manager, char* pluginFolder)
        {
            if (manager->AdapterCount == 0)
            {
                manager->Adapters = (CoordinateOperationsAdapter*)@new((ulong)sizeof(CoordinateOperationsAdapter));
                manager->Adapters[0].ReadsTglPackages = 1;
                manager->AdapterCount = 1;
            }

            return CO_Error_Codes.none;
        }

        public static int Nf_CoordinateOperationsManager_getAdapterCount(CoordinateOperationsManager* manager)
        {
            return manager->AdapterCount;
        }

        public static CoordinateOperationsAdapter* Nf_CoordinateOperationsManager_getAdapter(CoordinateOperationsManager* manager, int index)
        {
            return &manager->Adapters[index];
        }

        /// <summary>
        /// Builds the operation from source to target, handed over with one reference. Not
        /// supported when a horizontal system is unknown or the vertical systems differ.
        /// </summary>
        public static CO_Error_Codes Nf_CoordinateOperationsAdapter_findCoordinateOperation(CoordinateOperationsAdapter* adapter, Ng_WorldReferenceSystem* source, Ng_WorldReferenceSystem* target, CoordinateOperation** operation)
        {
            *operation = null;
            var sourceSystem = FindHorizontal(adapter, source, out int sourceVertical);
            var targetSystem = FindHorizontal(adapter, target, out int targetVertical);
            if (sourceSystem == null || targetSystem == null)
                return CO_Error_Codes.CoordinateOperation_is_not_supported;

            if (sourceVertical != 0 && targetVertical != 0 && sourceVertical != targetVertical)
                return CO_Error_Codes.CoordinateOperation_is_not_supported;

            MathTransform transform;
            try
            {
                transform = new CoordinateTransformationFactory().CreateFromCoordinateSystems(sourceSystem, targetSystem).MathTransform;
            }
            catch (Exception)
            {
                return CO_Error_Codes.CoordinateOperation_is_not_supported;
            }

            var result = (CoordinateOperation*)@new((ulong)sizeof(CoordinateOperation));
            result->RefCount = 1;
            result->Transform = GCHandle.ToIntPtr(GCHandle.Alloc(transform));
            *operation = result;
            return CO_Error_Codes.none;
        }

        public static bool Nf_CoordinateOperation_transform(CoordinateOperation* operation, double x, double y, double h, double* dstX, double* dstY, double* dstH)
        {
            if (operation == null)
                return false;

            var transform = (MathTransform)GCHandle.FromIntPtr(operation->Transform).Target;
            try
            {
                transform.Transform(ref x, ref y);
            }
            catch (Exception)
            {
                return false;
            }

            if (double.IsNaN(x) || double.IsInfinity(x) || double.IsNaN(y) || double.IsInfinity(y))
                return false;

            *dstX = x;
            *dstY = y;
            *dstH = h;
            return true;
        }

        public static void Nf_CoordinateOperation_Release(CoordinateOperation* operation)
        {
            if (Interlocked.Decrement(ref operation->RefCount) != 0)
                return;

            GCHandle.FromIntPtr(operation->Transform).Free();
            delete(operation, (ulong)sizeof(CoordinateOperation));
        }

        /// <summary>
        /// The ProjNET horizontal system of a world reference system and its vertical EPSG code:
        /// from the packages for the "TGL" library (when the adapter reads them), else from the
        /// EPSG codes (a compound code stands for its parts when the others are 0).
        /// </summary>
        private static ProjNet.CoordinateSystems.CoordinateSystem FindHorizontal(CoordinateOperationsAdapter* adapter, Ng_WorldReferenceSystem* system, out int vertical)
        {
            vertical = system->EpsgVerticalCrs;
            string library = fromNativeString2(system->CoordinateConversionSchemeName);
            if (library == "TGL")
                return adapter->ReadsTglPackages != 0 ? FindTglHorizontal(system, out vertical) : null;

            var catalogue = GeodeticParameterManager.Instance;
            int projected = system->Base.EpsgProjectedCrs;
            var compound = catalogue.FindCompoundGeodeticParameter(system->EpsgCompoundCrs);
            if (compound != null && projected == 0 && vertical == 0)
            {
                vertical = compound.Vertical.Id;
                return compound.Horizontal.CoordinateSystem;
            }

            var projectedParameter = catalogue.FindProjectedGeodeticParameter(library, projected, true);
            if (projectedParameter != null)
                return projectedParameter.CoordinateSystem;

            return catalogue.FindGeodeticGeodeticParameter(projected)?.CoordinateSystem;
        }

        /// <summary>
        /// The horizontal system of the first package the TGL wrapper reads.
        /// </summary>
        private static ProjNet.CoordinateSystems.CoordinateSystem FindTglHorizontal(Ng_WorldReferenceSystem* system, out int vertical)
        {
            vertical = 0;
            nv.TglWrapper.CoordinateSystem tgl;
            ConstructCoordinateSystem(&tgl);
            try
            {
                for (int i = 0; i < system->CrsPackageCount; i++)
                {
                    nv.TglWrapper.BlobType blobType;
                    ConstructBlobType(&blobType, system->CrsPackages[i].TypeOfBlob);
                    if (ReadCoordinateSystem(&tgl, &blobType, system->CrsPackages[i].Blob, system->CrsPackages[i].BlobSize))
                    {
                        var verticalPart = GetVertical(&tgl);
                        vertical = verticalPart != null ? verticalPart->EpsgId : 0;
                        return GetHorizontal(&tgl);
                    }
                }

                return null;
            }
            finally
            {
                DestructCoordinateSystem(&tgl);
            }
        }
    }
}
