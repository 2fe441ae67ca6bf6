// Stand-in for the host application framework (Cyvovo.Core): the provider that gives the name the
// user sees for a model object (in log lines and messages).
namespace Cyvovo.Core.Application
{
    public class ObjectInfoProvider
    {
        /// <summary>The object's display name; empty for none.</summary>
        public virtual string GetObjectName(object item)
        {
            return item == null ? string.Empty : item.ToString();
        }
    }

    public partial class ApplicationBase
    {
        public ObjectInfoProvider ObjectInfoProvider { get; set; } = new ObjectInfoProvider();
    }
}
