// Stands in for DOTween: src only imports the namespace and calls nothing.
namespace DG.Tweening {
	internal static class DOTweenPlaceholder {}
}
