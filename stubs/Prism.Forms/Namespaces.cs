// Replacement for Prism.Commands and Prism.Services (Prism.Forms package, not served here): the app
// imports these namespaces and calls nothing in them; a namespace exists only with a type in it.
namespace Prism.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace Prism.Services
{
    internal static class NamespaceMarker
    {
    }
}
