// Stand-in for the Divelements grid library (Divelements.SandGrid): a part imports the namespace
// but calls none of its types. An empty namespace is not written to an assembly, so each such part
// compiles this file.
namespace Divelements.SandGrid { }
