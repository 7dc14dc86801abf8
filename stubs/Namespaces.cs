// Empty namespaces of libraries the game imports but uses nothing from: Behave (AngryAnt), Boomlagoon JSON, fastJSON, FlatBuffers,
// Behavior Designer's Unity camera tasks
// (the Google.FlatBuffers package names its namespace Google.FlatBuffers).
// A namespace is seen from another assembly only through a type in it, hence one internal marker each.
namespace Behave.Runtime { internal static class NamespaceMarker { } }
namespace Boomlagoon.JSON { internal static class NamespaceMarker { } }
namespace fastJSON { internal static class NamespaceMarker { } }
namespace FlatBuffers { internal static class NamespaceMarker { } }
namespace BehaviorDesigner.Runtime.Tasks.Unity.UnityCamera { internal static class NamespaceMarker { } }
