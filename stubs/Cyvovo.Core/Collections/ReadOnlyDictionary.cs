// Stand-in for the host's read-only dictionary (Cyvovo.Core).
using System.Collections.Generic;

namespace Cyvovo.Core.Collections
{
    public class ReadOnlyDictionary<TKey, TValue> : System.Collections.ObjectModel.ReadOnlyDictionary<TKey, TValue>
    {
        public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary)
            : base(dictionary)
        {
        }
    }
}
