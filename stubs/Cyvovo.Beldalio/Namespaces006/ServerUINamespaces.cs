// Stand-in for a model engine namespace that only the server UI part (006) imports and whose types
// it does not call; see EmptyNamespaces.cs. Kept apart so that it does not capture the other parts'
// unqualified Resources (their Properties.Resources class).
namespace Cyvovo.Beldalio.Core.Resources { }
