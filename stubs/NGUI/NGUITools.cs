// Stand-in for NGUI's NGUITools helpers and its TweenPosition (a tween ends at once).
using UnityEngine;

public static class NGUITools {
	// The first T on t or one of its parents.
	public static T FindInParents<T>(Transform t) where T : Component {
		for (; t != null; t = t.parent) {
			T c = t.GetComponent<T>();
			if (c != null)
				return c;
		}
		return null;
	}
}

public class TweenPosition : MonoBehaviour {
	public Vector3 from;
	public Vector3 to;

	public void PlayForward() {
		transform.localPosition = to;
	}

	public void PlayReverse() {
		transform.localPosition = from;
	}
}
