// Stand-in for NGUI's input widgets (UIButton, UISlider, UIToggle, UIInput, UICamera): they keep their value and run their EventDelegates.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string pressedSprite;
	public string disabledSprite;
	[SerializeField] bool mIsEnabled = true;
	[SerializeField] string mNormalSprite;

	public bool isEnabled {
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; }
	}

	// Also shows the sprite on the button's own UISprite.
	public string normalSprite {
		get { return mNormalSprite; }
		set {
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null)
				sprite.spriteName = value;
		}
	}

	// NGUI sends OnClick to the object that was tapped.
	public void OnClick() {
		if (isEnabled)
			EventDelegate.Execute(onClick);
	}

	public void DoClick() {
		OnClick();
	}
}

public class UISlider : MonoBehaviour {
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue;

	public float value {
		get { return mValue; }
		set { Set(value); }
	}

	// Clamps to 0..1; a changed value runs onChange when notify is set.
	public void Set(float v, bool notify = true) {
		v = Math.Clamp(v, 0f, 1f);
		if (v == mValue)
			return;
		mValue = v;
		if (notify)
			EventDelegate.Execute(onChange);
	}
}

public class UIToggle : MonoBehaviour {
	// The toggle whose change is being handled; a toggle set meanwhile does not run its own onChange.
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mValue;

	public bool value {
		get { return mValue; }
		set {
			if (mValue == value)
				return;
			mValue = value;
			if (current != null)
				return;
			current = this;
			try {
				EventDelegate.Execute(onChange);
			} finally {
				current = null;
			}
		}
	}

	public bool isChecked {
		get { return mValue; }
		set { this.value = value; }
	}
}

public class UIInput : MonoBehaviour {
	// The input that has the keyboard focus.
	public static UIInput selection;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public int characterLimit;
	public bool selectAllTextOnFocus = true;
	public bool clearInput;
	[SerializeField] string mValue = "";

	// Cut to characterLimit; a change is shown on the child label and runs onChange.
	public string value {
		get { return mValue; }
		set {
			if (value == null)
				value = "";
			if (characterLimit > 0 && value.Length > characterLimit)
				value = value.Substring(0, characterLimit);
			if (value == mValue)
				return;
			mValue = value;
			UILabel label = GetComponentInChildren<UILabel>();
			if (label != null)
				label.text = value;
			EventDelegate.Execute(onChange);
		}
	}

	public bool isSelected {
		get { return selection == this; }
		set {
			if (value)
				selection = this;
			else if (selection == this)
				selection = null;
		}
	}
}

public class UICamera : MonoBehaviour {
	public static bool inputHasFocus {
		get { return UIInput.selection != null; }
	}
}
