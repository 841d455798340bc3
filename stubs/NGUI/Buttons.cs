// Stand-in for NGUI's input side (UICamera, UIButtonColor, UIButton, UIEventListener). No
// touches are ray-cast here: the host or a test clicks or presses an object through
// UICamera.Click/Notify, which sends OnClick/OnPress to its components as NGUI's camera would.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The object under the pointer, if any; set by the host or a test.</summary>
	public static GameObject hoveredObject;

	/// <summary>Sends the message to every component of an active object, as NGUI does for touch events.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>A tap on the object: press, release, click; NGUI's ray reaches only an object with an enabled collider.</summary>
	public static void Click(GameObject go)
	{
		Collider collider = go != null ? go.GetComponent<Collider>() : null;
		Collider2D collider2D = go != null ? go.GetComponent<Collider2D>() : null;
		if ((collider == null || !collider.enabled) && (collider2D == null || !collider2D.enabled)) return;
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
	}
}

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled
	}

	/// <summary>The object whose look follows the state; this object when not set.</summary>
	public GameObject tweenTarget;

	protected State mState = State.Normal;

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	protected virtual void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
	}

	protected virtual void OnEnable()
	{
		SetState(State.Normal, true);
	}

	public virtual void SetState(State state, bool instant)
	{
		mState = state;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;
	string mHoverSprite;
	string mPressedSprite;

	/// <summary>Sprite shown in the normal state; by default the one the target sprite has.</summary>
	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null) mNormalSprite = TargetSprite() != null ? TargetSprite().spriteName : "";
			return mNormalSprite;
		}
		set
		{
			mNormalSprite = value;
			if (mState == State.Normal) ShowSprite(value);
		}
	}

	public string hoverSprite
	{
		get { return mHoverSprite ?? ""; }
		set
		{
			mHoverSprite = value;
			if (mState == State.Hover) ShowSprite(value);
		}
	}

	public string pressedSprite
	{
		get { return mPressedSprite ?? ""; }
		set
		{
			mPressedSprite = value;
			if (mState == State.Pressed) ShowSprite(value);
		}
	}

	internal override void ResetRuntime()
	{
		base.ResetRuntime();
		onClick = new List<EventDelegate>(onClick);
	}

	protected override void Awake()
	{
		base.Awake();
		if (mNormalSprite == null && TargetSprite() != null) mNormalSprite = TargetSprite().spriteName;
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		switch (state)
		{
			case State.Hover: ShowSprite(hoverSprite); break;
			case State.Pressed: ShowSprite(pressedSprite); break;
			default: ShowSprite(normalSprite); break;
		}
	}

	UISprite TargetSprite()
	{
		return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
	}

	void ShowSprite(string name)
	{
		UISprite sprite = TargetSprite();
		if (sprite != null && !string.IsNullOrEmpty(name)) sprite.spriteName = name;
	}

	protected virtual void OnClick()
	{
		if (!enabled) return;
		UIButton previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = previous;
		}
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	/// <summary>The listener of the object, added if it has none.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}
}
