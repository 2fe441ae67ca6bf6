namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// One row of a map-attributes rule: when the source attribute compares to SrcValue (and
    /// SrcValue1, the upper bound, for Between) by Operator, the destination attribute gets
    /// DstValue. The editor's first row uses Operator None and holds the source and destination
    /// attribute type ids instead.
    /// </summary>
    public class MapAttributeEntry
    {
        public object SrcValue { get; set; }

        public object SrcValue1 { get; set; }

        public MapAttributeOperator Operator { get; set; }

        public object DstValue { get; set; }

        /// <summary>
        /// For rows the grid adds.
        /// </summary>
        public MapAttributeEntry()
        {
        }

        public MapAttributeEntry(object srcValue, MapAttributeOperator op, object dstValue)
        {
            SrcValue = srcValue;
            Operator = op;
            DstValue = dstValue;
        }
    }
}
