// Stands in for Unity's UnityEngine.SceneManagement: src only imports the namespace.
namespace UnityEngine.SceneManagement {
	internal static class SceneManagementPlaceholder {}
}
