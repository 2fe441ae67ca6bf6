namespace Cyvovo.Core.CoordinateOperations
{
    /// <summary>
    /// Kind of a legacy coordinate operation, as the native type code gives it.
    /// </summary>
    public enum CoordinateOperationType
    {
        Unknown,
        Conversion,
        Transformation
    }
}
