// Stand-in: namespaces of the server SDKs (AsServerLib, ASM970.Lib.AsApi.XmlModel) that the library
// only imports. A namespace of another assembly exists for the compiler only through a type in it,
// so each holds one internal marker type; nothing uses them.
namespace AsServerLib
{
    internal static class NamespaceMarker { }
}

namespace AsServerLib.Constants
{
    internal static class NamespaceMarker { }
}

namespace ASM970.Lib.AsApi.XmlModel
{
    internal static class NamespaceMarker { }
}
