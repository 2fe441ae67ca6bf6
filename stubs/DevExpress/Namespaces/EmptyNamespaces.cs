// Stand-in for DevExpress namespaces that a part imports but whose types it does not call. An
// empty namespace is not written to an assembly, so each such part compiles this file.
namespace DevExpress.Data { }
