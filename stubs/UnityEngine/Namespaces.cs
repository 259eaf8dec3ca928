// Stand-in for the game engine's UI, event and event-system namespaces: empty, so `using` directives compile.

namespace UnityEngine.UI
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Events
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.EventSystems
{
    internal static class NamespacePlaceholder
    {
    }
}
