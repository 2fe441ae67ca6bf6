// Stand-in for the host's selection (Cyvovo.Core): the selected object of a selection entry and
// the first object of a selection, as the AFP part (001) reads them.
using System.Linq;
using Cyvovo.Core.Model;

namespace Cyvovo.Core.Selection
{
    public partial class SelectionSet
    {
        /// <summary>The first selected object; null when nothing is selected.</summary>
        public IObjectBase FirstObjectItem
        {
            get { return Items.FirstOrDefault(); }
        }
    }

    public partial class SelectedItemBase
    {
        /// <summary>The object the entry selects.</summary>
        public IObjectBase ObjectItem
        {
            get { return Item; }
        }
    }
}
