// Stand-in for the host's ribbon items (Cyvovo.Core): the item (chunk) a ribbon item sits in.
namespace Cyvovo.Core.UI
{
    public abstract partial class UiRibbonChunkItem
    {
        /// <summary>
        /// The chunk or container that holds the item; null for a top item.
        /// </summary>
        public UiRibbonChunkItem ParentItem { get; set; }
    }
}
