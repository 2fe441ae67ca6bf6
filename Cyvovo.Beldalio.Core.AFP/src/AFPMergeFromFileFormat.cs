/*
 * Describes the file layout: the 1-based first data row, the separator characters (with \s and \t
 * written for blank and tab), and the column count.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPMergeFromFileFormat
    {
        public int StartRow { get; set; } = 4;

        public string Separators { get; set; } = @"\s";

        public int ColumnCount { get; set; } = 3;

        public AFPMergeFromFileFormat()
        {

        }
    }
}
