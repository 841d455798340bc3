// Stand-in for NGUI's tweens (UITweener and TweenAlpha, TweenScale, TweenPosition, TweenRotation,
// TweenColor) and the game's own TweenOffset and TweenFillAmount: each advances in Update on the
// frame loop (unscaled time when ignoreTimeScale), linearly from `from` to `to` over `duration`
// after `delay`, and runs its onFinished delegates when it reaches an end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mStartTime;

	/// <summary>Where the tween stands, 0 (from) to 1 (to); setting it applies the value at once.</summary>
	public float tweenFactor
	{
		get { return mFactor; }
		set
		{
			mFactor = Mathf.Clamp01(value);
			Apply(mFactor);
		}
	}

	internal override void ResetRuntime()
	{
		base.ResetRuntime();
		onFinished = new List<EventDelegate>(onFinished);
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction (0 forward, 1 in reverse); the delay counts again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Apply(mFactor);
	}

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float now = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = now + delay;
		}
		if (now < mStartTime) return;

		mFactor += mDirection * (duration > 0f ? delta / duration : 1f);
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 2f - mFactor;
				mDirection = -1f;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mDirection = 1f;
			}
			mFactor = Mathf.Clamp01(mFactor);
		}
		else if (mDirection > 0f ? mFactor >= 1f - 1e-5f : mFactor <= 1e-5f)
		{
			mFactor = mDirection > 0f ? 1f : 0f;
			Apply(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		Apply(mFactor);
	}

	/// <summary>Sets the tweened value for the given factor.</summary>
	protected abstract void Apply(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Apply(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Apply(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	/// <summary>from and to are world positions instead of local ones.</summary>
	public bool worldSpace;

	protected override void Apply(float factor)
	{
		Vector3 v = Vector3.Lerp(from, to, factor);
		if (worldSpace) transform.position = v;
		else transform.localPosition = v;
	}
}

public class TweenRotation : UITweener
{
	/// <summary>Euler angles.</summary>
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float factor)
	{
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Apply(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}
}

/// <summary>The game's slide tween: moves the object by an offset, through its UIAnchor's pixel offset when it has one, else its local x and y.</summary>
public class TweenOffset : UITweener
{
	public Vector2 from;
	public Vector2 to;

	protected override void Apply(float factor)
	{
		Vector2 v = Vector2.Lerp(from, to, factor);
		UIAnchor anchor = GetComponent<UIAnchor>();
		if (anchor != null)
		{
			anchor.pixelOffset = v;
			return;
		}
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(v.x, v.y, p.z);
	}
}

/// <summary>The game's fill tween: the fill amount of the sprite on the same object.</summary>
public class TweenFillAmount : UITweener
{
	public float from;
	public float to = 1f;

	protected override void Apply(float factor)
	{
		UISprite s = GetComponent<UISprite>();
		if (s != null) s.fillAmount = Mathf.Lerp(from, to, factor);
	}
}
