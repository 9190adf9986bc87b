// The loader hooks FileSystemUtils and WebBrowserUtils call at start: the program loads no
// assemblies embedded in its resources, so both do nothing.
namespace Bootstrap
{
    internal static class Bootstrapper
    {
        internal static void NoOp()
        {
        }
    }
}

namespace EmbeddedAssemblyLoader
{
    internal static class ResourceAssemblyLoader
    {
        internal static void EnsureHooked()
        {
        }
    }
}
