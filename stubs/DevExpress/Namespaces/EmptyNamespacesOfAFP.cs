// Stand-in for DevExpress namespaces that part 001 imports but whose types it does not call. An
// empty namespace is not written to an assembly, so the part compiles this file.
namespace DevExpress.Utils.Win { }
namespace DevExpress.XtraEditors.DXErrorProvider { }
namespace DevExpress.XtraGrid.Views.Layout { }
