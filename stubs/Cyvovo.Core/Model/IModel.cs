// Stand-in for the host's model interface (Cyvovo.Core).
namespace Cyvovo.Core.Model
{
    public interface IModel
    {
        int ModelId { get; }

        string Name { get; }

        /// <summary>Writes the model to its file.</summary>
        void Save();
    }
}
