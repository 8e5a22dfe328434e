// Stand-ins for Unity namespaces the game imports but does not use: one marker each so the usings compile.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.EventSystems { internal static class NamespaceMarker { } }
namespace UnityEngine.SocialPlatforms.GameCenter { internal static class NamespaceMarker { } }
