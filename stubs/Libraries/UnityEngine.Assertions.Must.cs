// Stands in for Unity's UnityEngine.Assertions.Must: src only imports the namespace.
namespace UnityEngine.Assertions.Must {
	internal static class MustPlaceholder {}
}
