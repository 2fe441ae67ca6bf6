// Stand-in for the host's 2D polygon (Cyvovo.Core): its points in order.
using System.Collections.Generic;

namespace Cyvovo.Core.Math
{
    public partial class Polygon2D : List<Point2D>
    {
    }
}
