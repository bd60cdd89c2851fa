// Stand-in of Poly2Tri: only its namespace, which GameLauncher.cs imports without calling into it.
namespace Poly2Tri
{
    public static class Poly2TriNamespace { }
}
