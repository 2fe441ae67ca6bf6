/*
 * LoadPrefix takes a prefix in, SavePrefix hands one back, and IsValid reports the editor's state.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public interface IPrefixForNumberingEditor
    {
        void LoadPrefix(PrefixForNumbering prefix);
        PrefixForNumbering SavePrefix(PrefixForNumbering prefix);

        bool IsValid { get; }
    }
}
