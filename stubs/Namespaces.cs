// Stand-in for namespaces the game imports but takes nothing from (Zenject, ZergRush, Runtime, GameCtrl, HOTween,
// MasterAudio, System.Linq.Core): a `using` needs at least one type in the namespace, so each holds an empty one.
namespace Zenject { internal static class NamespaceAnchor { } }
namespace ZergRush { internal static class NamespaceAnchor { } }
namespace ZergRush.ReactiveUI { internal static class NamespaceAnchor { } }
namespace Runtime { internal static class NamespaceAnchor { } }
namespace GameCtrl { internal static class NamespaceAnchor { } }
namespace Holoville.HOTween { internal static class NamespaceAnchor { } }
namespace Holoville.HOTween.Core { internal static class NamespaceAnchor { } }
namespace DarkTonic.MasterAudio { internal static class NamespaceAnchor { } }
// Only the alias target of WinScreenEventListener's `using ListExtensions = System.Linq.Core.ListExtensions;`.
namespace System.Linq.Core { public static class ListExtensions { } }
