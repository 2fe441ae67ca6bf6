using System.Collections.Generic;
using native = QuadriBIM.CoordinateReferenceSystem.Operations.native;

namespace Cyvovo.Core.CoordinateOperations
{
    public partial class CoordinateOperationsManager
    {
        /// <summary>
        /// Loads the adapters from the plugin folder. A failure leaves Initialized false.
        /// </summary>
        private unsafe void Initialize(string directoryPath)
        {
            m_Native = native.Module1.Nf_CoordinateOperationsManager_Instance();
            fixed (char* directoryPath__ = directoryPath)
            {
                var error = CrsHelpers.ToCoordinateOperationsError(native.Module1.Nf_CoordinateOperationsManager_Initialize(m_Native, directoryPath__));
                m_Initialized = error == CoordinateOperationsErrorCodes.None;
            }
        }

        /// <summary>
        /// Asks each adapter for an operation from source to target and returns those found, in
        /// adapter order; an empty list when none supports the pair. Throws when not initialized
        /// or an adapter fails.
        /// </summary>
        public unsafe virtual List<CoordinateOperation> FindCoordinateOperations(ICrsData source, ICrsData target)
        {
            if (!m_Initialized)
                throw new CoordinateOperationsException("The coordinate operations manager is not initialized.");

            var sourceSystem = CrsHelpers.AsWorldReferenceSystem(source);
            var targetSystem = CrsHelpers.AsWorldReferenceSystem(target);
            var operations = new List<CoordinateOperation>();

            int count = native.Module1.Nf_CoordinateOperationsManager_getAdapterCount(m_Native);
            for (int i = 0; i < count; i++)
            {
                native.CoordinateOperation* operation = null;
                var adapter = native.Module1.Nf_CoordinateOperationsManager_getAdapter(m_Native, i);
                var error = CrsHelpers.ToCoordinateOperationsError(native.Module1.Nf_CoordinateOperationsAdapter_findCoordinateOperation(adapter, sourceSystem.Native, targetSystem.Native, &operation));
                if (error == CoordinateOperationsErrorCodes.CoordinateOperation_is_not_supported)
                    continue;

                if (error != CoordinateOperationsErrorCodes.None)
                    throw new CoordinateOperationsException(string.Format("Finding a coordinate operation failed: {0}.", error));

                operations.Add(new CoordinateOperation(operation));
            }

            System.GC.KeepAlive(sourceSystem);
            System.GC.KeepAlive(targetSystem);
            return operations;
        }
    }
}
