// Stand-in for the host's query / object-set pair (Cyvovo.Core): a query and, once run, the
// objects it found.
namespace Cyvovo.Core.Model
{
    public class QueryObjectSetPair
    {
        public QueryObjectSetPair(IQuery query)
        {
            Query = query;
        }

        public IQuery Query { get; private set; }

        /// <summary>
        /// Null until the query has been run.
        /// </summary>
        public IObjectSet ObjectSet { get; set; }

        public override string ToString()
        {
            return Query == null ? string.Empty : Query.ToString();
        }
    }
}
