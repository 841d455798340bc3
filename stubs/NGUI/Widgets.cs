// Stand-in for NGUI's widgets and panels (UIRect, UIWidget, UILabel, UISprite, UI2DSprite,
// UIAtlas, UIPanel, UIAnchor): they hold what they would draw (text, sprite, colour, alpha,
// depth, size, anchors); nothing is rendered. A widget is centred on its transform.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>One side of a rectangle, anchored to a point of a target: relative 0..1 across the target, plus absolute pixels.</summary>
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }

		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = Mathf.RoundToInt(absolute);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
	}

	internal override void ResetRuntime()
	{
		base.ResetRuntime();
		leftAnchor = Copy(leftAnchor);
		rightAnchor = Copy(rightAnchor);
		bottomAnchor = Copy(bottomAnchor);
		topAnchor = Copy(topAnchor);
	}

	static AnchorPoint Copy(AnchorPoint a)
	{
		return new AnchorPoint { target = a.target, relative = a.relative, absolute = a.absolute };
	}

	/// <summary>Anchors all four sides to the edges of the target, without offsets.</summary>
	public void SetAnchor(Transform t)
	{
		leftAnchor.Set(t, 0f, 0f);
		rightAnchor.Set(t, 1f, 0f);
		bottomAnchor.Set(t, 0f, 0f);
		topAnchor.Set(t, 1f, 0f);
		ResetAnchors();
	}

	/// <summary>Places the rectangle from its anchors now.</summary>
	public void ResetAnchors()
	{
		if (isAnchored) UpdateAnchors();
	}

	protected virtual void UpdateAnchors() { }

	protected virtual void LateUpdate()
	{
		if (isAnchored) UpdateAnchors();
	}
}

public class UIWidget : UIRect
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	UIPanel mPanel;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			mDepth = value;
			if (panel != null) panel.SortWidgets();
		}
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(value, 2); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(value, 2); }
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	public Vector2 GetDimensions() { return localSize; }

	/// <summary>Where the transform sits in the rectangle, 0..1 from the bottom left: the centre here.</summary>
	public Vector2 pivotOffset { get { return new Vector2(0.5f, 0.5f); } }

	/// <summary>The panel that draws this widget: the nearest UIPanel up the hierarchy.</summary>
	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponentInParent<UIPanel>();
			return mPanel;
		}
	}

	internal override void ResetRuntime()
	{
		base.ResetRuntime();
		mPanel = null;
	}

	/// <summary>Nothing is drawn here, so there is no geometry to rebuild.</summary>
	public void SetDirty() { }

	internal void ParentHasChanged()
	{
		UIPanel old = mPanel;
		mPanel = null;
		if (old != null && old != panel && old.widgets.Contains(this))
		{
			old.RemoveWidget(this);
			if (panel != null) panel.AddWidget(this);
		}
	}

	protected virtual void OnEnable()
	{
		if (panel != null) panel.AddWidget(this);
	}

	protected virtual void OnDisable()
	{
		if (mPanel != null) mPanel.RemoveWidget(this);
	}

	protected override void UpdateAnchors()
	{
		Transform target = leftAnchor.target ?? rightAnchor.target ?? bottomAnchor.target ?? topAnchor.target;
		UIWidget tw = target.GetComponent<UIWidget>();
		float w = tw != null ? tw.width : 0f;
		float h = tw != null ? tw.height : 0f;
		float left = -w / 2f + leftAnchor.relative * w + leftAnchor.absolute;
		float right = -w / 2f + rightAnchor.relative * w + rightAnchor.absolute;
		float bottom = -h / 2f + bottomAnchor.relative * h + bottomAnchor.absolute;
		float top = -h / 2f + topAnchor.relative * h + topAnchor.absolute;
		SetDimensions(Mathf.RoundToInt(right - left), Mathf.RoundToInt(top - bottom));
		transform.position = target.TransformPoint(new Vector3((left + right) / 2f, (bottom + top) / 2f, 0f));
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	/// <summary>The size the text is printed at: text is not measured or shrunk here, so the set size.</summary>
	public int finalFontSize { get { return mFontSize; } }

	/// <summary>There are no colliders to fit to the text here.</summary>
	public void ResizeCollider() { }
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UI2DSprite : UIWidget
{
	[SerializeField] Sprite mSprite;
	[SerializeField] Material mMaterial;
	[SerializeField] Shader mShader;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set { mSprite = value; }
	}

	public Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	/// <summary>The shader set on the widget, else its material's.</summary>
	public Shader shader
	{
		get { return mShader != null ? mShader : mMaterial != null ? mMaterial.shader : null; }
		set { mShader = value; }
	}
}

/// <summary>A sprite sheet: only a name to tell atlases apart.</summary>
public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;

	/// <summary>Centre offset of the clipping region, moved by scroll views.</summary>
	public Vector2 clipOffset;
	/// <summary>Clipping region: x, y centre and z, w size; a zero size means no clipping.</summary>
	public Vector4 baseClipRegion;

	internal List<UIWidget> widgets = new List<UIWidget>();

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	internal override void ResetRuntime()
	{
		base.ResetRuntime();
		widgets = new List<UIWidget>();
	}

	public void AddWidget(UIWidget w)
	{
		if (!widgets.Contains(w)) widgets.Add(w);
		SortWidgets();
	}

	public void RemoveWidget(UIWidget w)
	{
		widgets.Remove(w);
	}

	/// <summary>Orders the widgets by depth, the order they would be drawn in.</summary>
	public void SortWidgets()
	{
		widgets.Sort((a, b) => a.depth.CompareTo(b.depth));
	}

	/// <summary>Draw calls, dirty flags and refreshes concern rendering only, which is not done here.</summary>
	public void RebuildAllDrawCalls() { }

	public void SetDirty() { }

	public void Refresh() { }
}

/// <summary>Stand-in for NGUI's UIAnchor: holds the pixel offset it would keep from its side of the screen.</summary>
public class UIAnchor : MonoBehaviour
{
	public Vector2 pixelOffset;
}
