/*
 * Result codes for coordinate operations; None is the first member and so the default value 0.
 */
namespace Cyvovo.Core.CoordinateOperations
{
    public enum CoordinateOperationsErrorCodes
    {
        None,
        Adapter_failed_to_load,
        Adapter_failed_to_initialize,
        CoordinateOperation_is_not_supported,
        Unknown
    }
}
