// Stands in for the DevExpress WinForms library (DevExpress.XtraGrid.Columns): the add-in only
// names the namespace in a using directive, which needs a type in it.
namespace DevExpress.XtraGrid.Columns
{
    internal static class NamespaceAnchor { }
}
