// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UI2DSprite, UILabel),
// UIAtlas, UIFont, UISpriteData and NGUIText: they hold what is set on them; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
	/// <summary>One edge of the rect, tied to a target's rect: edge = target edge at 'relative' (0..1) + absolute.</summary>
	public class AnchorPoint {
		public Transform target;
		public float relative;
		public int absolute;
		public AnchorPoint (float relative) { this.relative = relative; }
	}
	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }
	/// <summary>Corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
	public abstract Vector3[] localCorners { get; }
	/// <summary>Places the rect in the parent's space, (x, y) being its bottom-left corner.</summary>
	public abstract void SetRect (float x, float y, float width, float height);

	public UIRect parent {
		get {
			for (Transform t = transform.parent; t != null; t = t.parent) {
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return null;
		}
	}

	/// <summary>Anchor targets are read afresh by UpdateAnchors, so there is nothing cached to reset.</summary>
	public void ResetAnchors () { }

	/// <summary>Moves the edges that have an anchor target onto that target's rect.</summary>
	public void UpdateAnchors () {
		if (leftAnchor.target == null && rightAnchor.target == null && bottomAnchor.target == null && topAnchor.target == null) return;
		Vector3[] c = localCorners;
		Vector3 p = transform.localPosition;
		float l = p.x + c[0].x, b = p.y + c[0].y, r = p.x + c[2].x, t = p.y + c[2].y;
		float v;
		if (AnchorEdge(leftAnchor, true, out v)) l = v;
		if (AnchorEdge(rightAnchor, true, out v)) r = v;
		if (AnchorEdge(bottomAnchor, false, out v)) b = v;
		if (AnchorEdge(topAnchor, false, out v)) t = v;
		SetRect(l, b, r - l, t - b);
	}

	bool AnchorEdge (AnchorPoint a, bool horizontal, out float edge) {
		edge = 0f;
		if (a.target == null) return false;
		UIRect tr = a.target.GetComponent<UIRect>();
		Vector3 min = Vector3.zero, max = Vector3.zero;
		if (tr != null) { min = tr.localCorners[0]; max = tr.localCorners[2]; }
		min = ToParentSpace(NGUIMath.TransformPoint(a.target, min));
		max = ToParentSpace(NGUIMath.TransformPoint(a.target, max));
		edge = horizontal ? NGUIMath.Lerp(min.x, max.x, a.relative) : NGUIMath.Lerp(min.y, max.y, a.relative);
		edge += a.absolute;
		return true;
	}

	Vector3 ToParentSpace (Vector3 world) {
		return transform.parent != null ? transform.parent.InverseTransformPoint(world) : world;
	}
}

/// <summary>Vertices of a widget's last fill: its four local corners.</summary>
public class UIGeometry {
	public List<Vector3> verts = new List<Vector3>();
}

public class UIWidget : UIRect {
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	public bool autoResizeBoxCollider = false;
	UIGeometry mGeometry = new UIGeometry();

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, minWidth); if (autoResizeBoxCollider) ResizeCollider(); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, minHeight); if (autoResizeBoxCollider) ResizeCollider(); } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	/// <summary>Where a pivot sits inside a rect, from (0,0) bottom-left to (1,1) top-right.</summary>
	internal static Vector2 PivotOffset (Pivot pivot) {
		int i = (int)pivot;
		return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
	}

	public override Vector3[] localCorners {
		get {
			Vector2 po = PivotOffset(mPivot);
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public UIGeometry geometry {
		get {
			mGeometry.verts.Clear();
			mGeometry.verts.AddRange(localCorners);
			return mGeometry;
		}
	}

	public void SetDimensions (int w, int h) {
		width = w;
		height = h;
	}

	public override void SetRect (float x, float y, float width, float height) {
		Vector2 po = PivotOffset(mPivot);
		Vector3 pos = transform.localPosition;
		pos.x = NGUIMath.Round(x + po.x * width);
		pos.y = NGUIMath.Round(y + po.y * height);
		transform.localPosition = pos;
		SetDimensions(Mathf.RoundToInt(width), Mathf.RoundToInt(height));
	}

	/// <summary>Sizes the BoxCollider of this object to the widget's rect.</summary>
	public void ResizeCollider () {
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector3[] c = localCorners;
		box.center = new Vector3((c[0].x + c[2].x) * 0.5f, (c[0].y + c[2].y) * 0.5f, box.center.z);
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}

	/// <summary>Nothing is drawn, so there is no geometry to rebuild.</summary>
	public virtual void SetDirty () { }

	public virtual void MakePixelPerfect () {
		Vector3 pos = transform.localPosition;
		pos.x = NGUIMath.Round(pos.x);
		pos.y = NGUIMath.Round(pos.y);
		transform.localPosition = pos;
	}
}

public abstract class UIBasicSprite : UIWidget {
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Type type = Type.Simple;
	public Flip flip = Flip.Nothing;
	float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite {
	public UIAtlas atlas;
	public string spriteName = "";

	public UISpriteData GetAtlasSprite () {
		return atlas != null ? atlas.GetSprite(spriteName) : null;
	}

	public Texture mainTexture { get { return atlas != null ? atlas.texture : null; } }

	/// <summary>Simple and filled sprites take the size of their sprite in the atlas.</summary>
	public override void MakePixelPerfect () {
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp != null && (type == Type.Simple || type == Type.Filled)) SetDimensions(sp.width, sp.height);
	}
}

public class UITexture : UIBasicSprite {
	[SerializeField] Texture mTexture;
	public Material material;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	public override void MakePixelPerfect () {
		base.MakePixelPerfect();
		if (mTexture != null) SetDimensions(mTexture.width, mTexture.height);
	}
}

public class UI2DSprite : UIBasicSprite {
	public Sprite sprite2D;

	/// <summary>The sprite to show from now on.</summary>
	public Sprite nextSprite { get { return sprite2D; } set { sprite2D = value; } }

	public Texture mainTexture { get { return sprite2D != null ? sprite2D.texture : null; } }

	public override void MakePixelPerfect () {
		base.MakePixelPerfect();
		if (sprite2D != null) SetDimensions(Mathf.RoundToInt(sprite2D.rect.width), Mathf.RoundToInt(sprite2D.rect.height));
	}
}

public class UILabel : UIWidget {
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	public UIFont bitmapFont;
	public Font trueTypeFont;
	public int fontSize = 16;
	public int spacingY = 0;
	public Color effectColor = Color.black;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public Overflow overflowMethod = Overflow.ShrinkContent;

	public string text { get { return mText; } set { mText = value ?? ""; ProcessText(); } }

	/// <summary>Hands this label's settings to NGUIText for the size calculations.</summary>
	public void UpdateNGUIText () {
		NGUIText.fontSize = fontSize;
		NGUIText.spacingY = spacingY;
		NGUIText.finalLineHeight = fontSize + spacingY;
		NGUIText.rectWidth = overflowMethod == Overflow.ResizeFreely ? 1000000 : width;
	}

	/// <summary>Labels that resize with their text take the printed size.</summary>
	public void ProcessText () {
		if (overflowMethod != Overflow.ResizeFreely && overflowMethod != Overflow.ResizeHeight) return;
		UpdateNGUIText();
		Vector2 size = NGUIText.CalculatePrintedSize(mText);
		if (overflowMethod == Overflow.ResizeFreely) width = Mathf.CeilToInt(size.x);
		height = Mathf.CeilToInt(size.y);
	}
}

public class UISpriteData {
	public string name = "Sprite";
	public int x, y, width, height;
}

public class UIAtlas : MonoBehaviour {
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public Texture texture;

	public UISpriteData GetSprite (string name) {
		return string.IsNullOrEmpty(name) ? null : spriteList.Find(s => s.name == name);
	}
}

/// <summary>A bitmap font asset; labels only hold a reference to it.</summary>
public class UIFont : MonoBehaviour {
}

/// <summary>Text layout settings and measuring. With no font renderer, a glyph is fontSize wide
/// (half that for ASCII) and a line is finalLineHeight high; colour tags ([rrggbb], [-]) take no room.</summary>
public static class NGUIText {
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	public static int fontSize = 16;
	public static int spacingY = 0;
	public static float finalLineHeight = 16f;
	public static int rectWidth = 1000000;

	public static Vector2 CalculatePrintedSize (string text) {
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		text = System.Text.RegularExpressions.Regex.Replace(text, @"\[([0-9a-fA-F]{6}|-|[biusBIUS]|/[biusBIUS])\]", "");
		float maxX = 0f, x = 0f;
		int lines = 1;
		foreach (char ch in text) {
			if (ch == '\n') { x = 0f; ++lines; continue; }
			float w = ch < 128 ? fontSize * 0.5f : fontSize;
			if (x > 0f && x + w > rectWidth) { x = 0f; ++lines; }
			x += w;
			maxX = Mathf.Max(maxX, x);
		}
		return new Vector2(maxX, lines * finalLineHeight - spacingY);
	}
}
