// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel): they hold their state and draw nothing.
using System;
using UnityEngine;

public class UIRect : MonoBehaviour {
	[Serializable]
	public class AnchorPoint {
		public Transform target;
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();
}

public class UIWidget : UIRect {
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public Vector2 localSize {
		get { return new Vector2(width, height); }
	}
}

public class UILabel : UIWidget {
	public string text = "";
	public int fontSize = 16;
}

public class UISprite : UIWidget {
	public string spriteName;
}

public class UITexture : UIWidget {
	public Texture mainTexture;
}

public class UIPanel : UIRect {
	// Centre and size of the clipped area; with no size set the panel shows the whole screen.
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;

	public Vector2 GetViewSize() {
		if (baseClipRegion.z > 0f)
			return new Vector2(baseClipRegion.z, baseClipRegion.w);
		return new Vector2(Screen.width, Screen.height);
	}
}
