namespace Cyvovo.Core.CoordinateOperations
{
    /// <summary>
    /// Description of a coordinate reference system. Each part is null when the system has none.
    /// </summary>
    public interface ICrsDataInfo
    {
        CoordinateSystemInfo Projection { get; }

        CoordinateSystemInfo Vertical { get; }

        CoordinateSystemInfo Compound { get; }
    }
}
