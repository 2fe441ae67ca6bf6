// Stand-in for the host's data manager interface (Cyvovo.Core).
using System.Collections.Generic;

namespace Cyvovo.Core.Model
{
    public interface IDataManager
    {
        IModel ActiveModel { get; set; }

        IList<IModel> Models { get; }
    }
}
