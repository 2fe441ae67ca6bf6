namespace Cyvovo.Core.CoordinateOperations
{
    public interface ICoordinateOperation
    {
        /// <summary>
        /// Transforms one point. Returns false when the point cannot be transformed; the
        /// destination values are then left unchanged.
        /// </summary>
        bool Transform(double x, double y, double h, ref double dstX, ref double dstY, ref double dstH);
    }
}
