// Stand-in for the host's model-set interface (Cyvovo.Core): a set of models opened together.
using System.Collections.Generic;

namespace Cyvovo.Core.Model
{
    public interface IModelSet
    {
        IList<IModel> Models { get; }
    }
}
