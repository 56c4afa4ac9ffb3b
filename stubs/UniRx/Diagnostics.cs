// Stand-in for UniRx.Diagnostics: the game imports the namespace but calls nothing in it.
namespace UniRx.Diagnostics
{
    internal static class NamespaceAnchor
    {
    }
}
