// Stand-in for Nancy 1.x (no registry serves it): the callers import Nancy.Security but use nothing
// from it; this marker keeps the namespace in the assembly.
namespace Nancy.Security
{
    internal static class NamespaceMarker
    {
    }
}
