// Stand-in for the host's query-provider interface (Cyvovo.Core): an object that stands for a set
// of queries.
using System.Collections.ObjectModel;

namespace Cyvovo.Core.Model
{
    public interface IQueryProvider
    {
        Collection<IQuery> FindQueries();
    }
}
