// Namespaces that files import but take no type from; a using needs the namespace to exist.
namespace MessageCenter.EnterpriseVault
{
    internal static class NamespaceAnchor { }
}

namespace MessageCenter.AdvPack.Entity
{
    internal static class NamespaceAnchor { }
}
