// Stand-in for the host's display data of a window (Cyvovo.Core): a source (a query with its
// objects) that a graphical window shows.
using Cyvovo.Core.Model;

namespace Cyvovo.Core.UI.Collections
{
    public partial class SourceDisplayDataPair
    {
        public SourceDisplayDataPair(QueryObjectSetPair source)
        {
            Source = source;
        }

        public QueryObjectSetPair Source { get; private set; }

        public override string ToString()
        {
            return Source == null ? string.Empty : Source.ToString();
        }
    }
}
