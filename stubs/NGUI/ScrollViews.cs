// Stand-in for NGUI's scrolling parts (UIScrollView, UIDragScrollView, UICenterOnChild,
// UIProgressBar, UIScrollBar). A scroll view moves its transform and shifts its panel's clip
// offset back by the same amount, so the content moves under a clipping region that stays put.
// There is no dragging or spring motion here: moves and centring happen at once.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public UIProgressBar verticalScrollBar;

	Vector3 mStartPosition;
	bool mIgnoreScrollBar;

	void Awake()
	{
		mStartPosition = transform.localPosition;
	}

	UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void MoveRelative(Vector3 relative)
	{
		relative.z = 0f;
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset -= (Vector2)relative;
	}

	/// <summary>Back to where the view was when it woke.</summary>
	public void ResetPosition()
	{
		MoveRelative(mStartPosition - transform.localPosition);
		UpdateScrollbars();
	}

	/// <summary>Moves the content so that it covers the clipping region (or, when smaller, lies inside it); true when it had to move.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Vector2 cmin, cmax, vmin, vmax;
		if (!GetBounds(out cmin, out cmax, out vmin, out vmax)) return false;
		Vector3 shift = new Vector3(Shift(cmin.x, cmax.x, vmin.x, vmax.x), Shift(cmin.y, cmax.y, vmin.y, vmax.y), 0f);
		if (shift.sqrMagnitude < 1e-6f) return false;
		MoveRelative(shift);
		UpdateScrollbars();
		return true;
	}

	static float Shift(float cmin, float cmax, float vmin, float vmax)
	{
		bool fits = cmax - cmin <= vmax - vmin;
		if (fits ? cmin < vmin : cmax < vmax) return fits ? vmin - cmin : vmax - cmax;
		if (fits ? cmax > vmax : cmin > vmin) return fits ? vmax - cmax : vmin - cmin;
		return 0f;
	}

	/// <summary>Sets the vertical scroll bar from the content's position: 0 at the top, 1 at the bottom.</summary>
	public void UpdateScrollbars()
	{
		Vector2 cmin, cmax, vmin, vmax;
		if (verticalScrollBar == null || !GetBounds(out cmin, out cmax, out vmin, out vmax)) return;
		float over = (cmax.y - cmin.y) - (vmax.y - vmin.y);
		mIgnoreScrollBar = true;
		verticalScrollBar.value = over > 0f ? Mathf.Clamp01((cmax.y - vmax.y) / over) : 0f;
		mIgnoreScrollBar = false;
	}

	/// <summary>Scrolls the content to where the vertical scroll bar points (wired to the bar's onChange).</summary>
	public void OnScrollBar()
	{
		Vector2 cmin, cmax, vmin, vmax;
		if (mIgnoreScrollBar || verticalScrollBar == null || !GetBounds(out cmin, out cmax, out vmin, out vmax)) return;
		float over = (cmax.y - cmin.y) - (vmax.y - vmin.y);
		if (over <= 0f) return;
		MoveRelative(new Vector3(0f, verticalScrollBar.value * over - (cmax.y - vmax.y), 0f));
	}

	/// <summary>Content (the active widgets below) and clipping region, in this object's local space.</summary>
	bool GetBounds(out Vector2 cmin, out Vector2 cmax, out Vector2 vmin, out Vector2 vmax)
	{
		cmin = cmax = vmin = vmax = Vector2.zero;
		UIPanel p = panel;
		if (p == null || p.baseClipRegion.z <= 0f || p.baseClipRegion.w <= 0f) return false;
		Vector2 center = new Vector2(p.baseClipRegion.x, p.baseClipRegion.y) + p.clipOffset;
		Vector2 half = new Vector2(p.baseClipRegion.z, p.baseClipRegion.w) / 2f;
		vmin = center - half;
		vmax = center + half;
		bool any = false;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			if (w.gameObject == gameObject) continue;
			for (int i = 0; i < 4; i++)
			{
				Vector3 corner = new Vector3((i % 2 == 0 ? -0.5f : 0.5f) * w.width, (i < 2 ? -0.5f : 0.5f) * w.height, 0f);
				Vector2 c = transform.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (!any)
				{
					cmin = cmax = c;
					any = true;
				}
				cmin = new Vector2(Mathf.Min(cmin.x, c.x), Mathf.Min(cmin.y, c.y));
				cmax = new Vector2(Mathf.Max(cmax.x, c.x), Mathf.Max(cmax.y, c.y));
			}
		}
		return any;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	UIScrollView mScrollView;

	/// <summary>The scroll view this object drags; by default the nearest one up the hierarchy.</summary>
	public UIScrollView scrollView
	{
		get
		{
			if (mScrollView == null) mScrollView = GetComponentInParent<UIScrollView>();
			return mScrollView;
		}
		set { mScrollView = value; }
	}
}

public class UICenterOnChild : MonoBehaviour
{
	/// <summary>Speed of the spring that would carry the view; the move is immediate here.</summary>
	public float springStrength = 8f;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void OnEnable()
	{
		Recenter();
	}

	/// <summary>Centres on the active child nearest to the middle of the clipping region.</summary>
	public void Recenter()
	{
		UIScrollView sv = GetComponentInParent<UIScrollView>();
		Transform best = null;
		float bestDistance = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeInHierarchy) continue;
			float d = sv != null ? (Offset(sv, child)).sqrMagnitude : 0f;
			if (d < bestDistance)
			{
				bestDistance = d;
				best = child;
			}
		}
		if (best != null) CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		mCenteredObject = target.gameObject;
		UIScrollView sv = GetComponentInParent<UIScrollView>();
		if (sv != null) sv.MoveRelative(-Offset(sv, target));
	}

	static Vector3 Offset(UIScrollView sv, Transform target)
	{
		UIPanel p = sv.GetComponent<UIPanel>();
		Vector3 local = sv.transform.InverseTransformPoint(target.position);
		Vector2 center = p != null ? new Vector2(p.baseClipRegion.x, p.baseClipRegion.y) + p.clipOffset : Vector2.zero;
		return new Vector3(local.x - center.x, local.y - center.y, 0f);
	}
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] float mValue = 1f;

	/// <summary>0..1; a change runs the onChange delegates.</summary>
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (Mathf.Approximately(v, mValue)) return;
			mValue = v;
			UIProgressBar previous = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = previous;
			}
		}
	}

	internal override void ResetRuntime()
	{
		base.ResetRuntime();
		onChange = new List<EventDelegate>(onChange);
	}
}

public class UIScrollBar : UIProgressBar
{
}
