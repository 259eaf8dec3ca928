// Stand-in for the tween (HOTween) and anti-cheat plug-ins: empty namespaces, so `using` directives compile.

namespace Holoville.HOTween
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Holoville.HOTween.Plugins
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class NamespacePlaceholder
    {
    }
}
