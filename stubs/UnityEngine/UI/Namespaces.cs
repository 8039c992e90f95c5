// Stand-in for the namespaces UnityEngine.Serialization and UnityEngine.SocialPlatforms (Unity engine is not on this machine).
// src only names them in `using` directives; a namespace exists for another assembly only if it holds a type.
namespace UnityEngine.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class NamespaceMarker
    {
    }
}
