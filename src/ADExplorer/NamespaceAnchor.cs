// ProfilesDock.cs imports this namespace and takes no type from it; a using needs it to exist.
namespace ADExplorer
{
    internal static class NamespaceAnchor { }
}
