// Stand-in for UFPS (Opsive): namespaces vp_Common, vp_FPSdemo and vp_Utility, which the game imports but uses nothing from.
// A namespace is seen from another assembly only through a type in it, hence one internal marker each.
namespace vp_Common { internal static class NamespaceMarker { } }
namespace vp_FPSdemo { internal static class NamespaceMarker { } }
namespace vp_Utility { internal static class NamespaceMarker { } }
