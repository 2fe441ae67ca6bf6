// Stand-in for the host's context-action helper (Cyvovo.Core): collects the queries that a set of
// sources (queries themselves or query providers) stand for.
using System.Collections.Generic;
using Cyvovo.Core.Model;

namespace Cyvovo.Core.Actions
{
    public static class ContextActionHelper
    {
        /// <summary>
        /// Each query once, in the order met; sources that are neither a query nor a query
        /// provider give none.
        /// </summary>
        public static List<IQuery> CollectQueriesFromMultipleSources(IEnumerable<object> sources)
        {
            var queries = new List<IQuery>();
            foreach (object source in sources)
            {
                if (source is IQuery query)
                {
                    if (!queries.Contains(query))
                        queries.Add(query);
                }
                else if (source is IQueryProvider provider)
                {
                    foreach (IQuery providedQuery in provider.FindQueries())
                    {
                        if (!queries.Contains(providedQuery))
                            queries.Add(providedQuery);
                    }
                }
            }
            return queries;
        }
    }
}
