// Stand-in for NGUI's layout components (UIGrid, UITable, UIScrollView): they place children and keep the scroll state; nothing moves over time.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour {
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// The children in sibling order.
	public List<Transform> GetChildList() {
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
			list.Add(transform.GetChild(i));
		return list;
	}

	public void AddChild(Transform t) {
		t.parent = transform;
	}

	public bool RemoveChild(Transform t) {
		if (t == null || t.parent != transform)
			return false;
		t.parent = null;
		return true;
	}

	// Puts the active children one cell apart, in sibling order.
	public void Reposition() {
		int i = 0;
		foreach (Transform t in GetChildList()) {
			if (!t.gameObject.activeSelf)
				continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(i * cellWidth, 0f, z) : new Vector3(0f, -i * cellHeight, z);
			i++;
		}
	}
}

public class UITable : MonoBehaviour {
	// Stacks the active children downwards in sibling order, each as tall as its UIWidget.
	public void Reposition() {
		float y = 0f;
		for (int i = 0; i < transform.childCount; i++) {
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf)
				continue;
			t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
			UIWidget w = t.GetComponent<UIWidget>();
			if (w != null)
				y -= w.height;
		}
	}
}

public class UIScrollView : MonoBehaviour {
	public enum Movement { Vertical, Unrestricted }
	public delegate void OnDragNotification();

	public Movement movement;
	public OnDragNotification onDragFinished;
	Vector3 moved;

	// The box around the active widgets below this object, relative to it.
	public Bounds bounds {
		get {
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
			if (widgets.Length == 0)
				return new Bounds(Vector3.zero, Vector3.zero);
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			foreach (UIWidget w in widgets) {
				Vector3 p = w.transform.position - transform.position;
				x0 = Mathf.Min(x0, p.x - w.width / 2f);
				x1 = Mathf.Max(x1, p.x + w.width / 2f);
				y0 = Mathf.Min(y0, p.y - w.height / 2f);
				y1 = Mathf.Max(y1, p.y + w.height / 2f);
			}
			return new Bounds(new Vector3((x0 + x1) / 2f, (y0 + y1) / 2f, 0f), new Vector3(x1 - x0, y1 - y0, 0f));
		}
	}

	// True when the content is taller than the panel's view.
	public bool shouldMoveVertically {
		get {
			UIPanel panel = GetComponent<UIPanel>();
			return panel != null && bounds.size.y > panel.GetViewSize().y;
		}
	}

	// Moves the content by relative; the panel's clip offset follows the other way.
	public void MoveRelative(Vector3 relative) {
		transform.localPosition += relative;
		moved += relative;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.clipOffset = new Vector2(panel.clipOffset.x - relative.x, panel.clipOffset.y - relative.y);
	}

	// Back to the top: undoes every MoveRelative.
	public void ResetPosition() {
		MoveRelative(Vector3.zero - moved);
	}

	// Drag momentum is not simulated: these change nothing.
	public void Scroll(float delta, float time) {}
	public void UpdatePosition() {}
	public void UpdateScrollbars(bool recalculateBounds) {}
}
