/*
 * Drives a full-screen tinted overlay whose alpha is tweened to fade the view. Awake puts a 2x2
 * white sprite on the sibling UI2DSprite, tinted black or white at zero alpha. Start sizes the
 * sprite and the sibling BoxCollider to 1168x672. FadeIn and FadeOut snap the alpha to one end and
 * tween to the other, tracked by m_TweenAlpha for IsEnd and IsFade. appear and disappear instead
 * go through tweenAlpha with their own tweener and status.
 */
using System;
using UnityEngine;

public class FadeSprite : MonoBehaviour
{
	public enum FadeColor
	{
		Black,
		White,
	}

	private enum Status
	{
		nop,
		appearing,
		disappearing,
	}

	[SerializeField]
	private FadeSprite.FadeColor m_FadeColor;
	[SerializeField]
	private UI2DSprite m_Sprite;
	private UI2DSprite m_2dSprite;
	private BoxCollider m_Collider;
	[SerializeField]
	private float m_BaseFadeSecond = 0.2f;
	private TweenAlpha m_TweenAlpha;
	private const float cDefaultDuration = 0.1f;
	private const float cDefaultAlpha = 0.7f;
	/// <summary>
	/// Used only by tweenAlpha, separate from m_TweenAlpha, so IsEnd and IsFade do not reflect
	/// appear or disappear calls.
	/// </summary>
	private TweenAlpha mTweener;
	private FadeSprite.Status mCurrentStatus;

	/// <summary>
	/// Reads and writes the serialized m_Sprite, whereas SetDepth and the fades act on the
	/// UI2DSprite fetched in CreateTexture.
	/// </summary>
	public int Depth
	{
		get
		{
			return this.m_Sprite.depth;
		}
		set
		{
			this.m_Sprite.depth = value;
		}
	}

	public void Fade(float alpha)
	{
		this.m_2dSprite.color = new Color(this.m_2dSprite.color.r, this.m_2dSprite.color.g, this.m_2dSprite.color.b, alpha);
		this.m_2dSprite.SetDirty();
	}

	public void FadeIn()
	{
		this.FadeIn(this.m_BaseFadeSecond, 0f);
	}

	public void FadeIn(float second, float alpha = 0f)
	{
		// Starts fully opaque so the default target of 0 clears the overlay; FadeOut mirrors this,
		// going from 0 up to 1.
		this.Fade(1f);
		this.m_TweenAlpha = TweenAlpha.Begin(base.gameObject, second, alpha);
	}

	public void FadeOut()
	{
		this.FadeOut(this.m_BaseFadeSecond, 1f);
	}

	public void FadeOut(float second, float alpha = 1f)
	{
		this.Fade(0f);
		this.m_TweenAlpha = TweenAlpha.Begin(base.gameObject, second, alpha);
	}

	public bool IsEnd()
	{
		return this.m_TweenAlpha == null || !this.m_TweenAlpha.enabled;
	}

	public bool IsFade()
	{
		// True once FadeIn or FadeOut has started a tween and the overlay still has some alpha.
		return !(this.m_TweenAlpha == null) && this.m_2dSprite.color.a > 0f;
	}

	public void SetColor(FadeSprite.FadeColor color)
	{
		this.m_FadeColor = color;
		if (this.m_2dSprite != null)
		{
			if (this.m_FadeColor == FadeSprite.FadeColor.Black)
			{
				this.m_2dSprite.color = new Color(0f, 0f, 0f, 0f);
			}
			else if (this.m_FadeColor == FadeSprite.FadeColor.White)
			{
				this.m_2dSprite.color = new Color(1f, 1f, 1f, 0f);
			}
		}
	}

	public void SetDepth(int depth)
	{
		this.m_2dSprite.depth = depth;
	}

	private void CreateTexture()
	{
		// White pixels let the sprite's color alone supply the black or white tint.
		Texture2D texture2D = new Texture2D(2, 2, TextureFormat.RGB24, false);
		texture2D.filterMode = FilterMode.Point;
		texture2D.SetPixel(0, 0, Color.white);
		texture2D.SetPixel(0, 1, Color.white);
		texture2D.SetPixel(1, 0, Color.white);
		texture2D.SetPixel(1, 1, Color.white);
		texture2D.Apply();
		this.m_2dSprite = base.gameObject.GetComponent<UI2DSprite>();
		this.m_2dSprite.sprite2D = Sprite.Create(texture2D, new Rect(0f, 0f, 2f, 2f), default(Vector2));
		if (this.m_FadeColor == FadeSprite.FadeColor.Black)
		{
			this.m_2dSprite.color = new Color(0f, 0f, 0f, 0f);
		}
		else if (this.m_FadeColor == FadeSprite.FadeColor.White)
		{
			this.m_2dSprite.color = new Color(1f, 1f, 1f, 0f);
		}
		this.m_Collider = base.gameObject.GetComponent<BoxCollider>();
	}

	private void Awake()
	{
		this.CreateTexture();
		this.SetColor(FadeSprite.FadeColor.Black);
	}

	private void Start()
	{
		this.m_2dSprite.width = 1168;
		this.m_2dSprite.height = 672;
		this.m_Collider.size = new Vector3(this.m_2dSprite.width, this.m_2dSprite.height, 1f);
	}

	public static void setFade(float alpha)
	{
		FadeSprite component = GameObject.Find("UIMenuRootFade").GetComponent<FadeSprite>();
		component.Fade(alpha);
	}

	private void tweenAlpha(FadeSprite.Status status, float duration, float from, float to, Action onFinished)
	{
		// A repeat request in the same direction is ignored, including its onFinished; status
		// returns to nop only when a tween finishes.
		if (status == this.mCurrentStatus)
		{
			return;
		}
		this.mCurrentStatus = status;
		if (this.mTweener != null && this.mTweener.enabled)
		{
			// Reversing mid-tween scales the time by the distance left, e.g. appearing (0 to 0.7)
			// from value 0.35 gives 0.1 * 0.35 / 0.7 = 0.05 s.
			duration *= (to - this.mTweener.value) / (to - from);
		}
		this.mTweener = TweenAlpha.Begin(base.gameObject, duration, to);
		this.mTweener.ignoreTimeScale = false;
		// Drops callbacks of any interrupted tween so only this request's callback fires.
		this.mTweener.onFinished.Clear();
		EventDelegate.Callback callback = delegate
		{
			this.mCurrentStatus = FadeSprite.Status.nop;
			if (onFinished != null)
			{
				onFinished();
			}
		};
		if (this.mTweener.enabled)
		{
			this.mTweener.onFinished.Add(new EventDelegate(callback));
		}
		else
		{
			// A tweener already disabled after Begin will not raise onFinished, so the callback
			// runs at once.
			callback();
		}
	}

	public void appear(Action onFinished = null)
	{
		this.tweenAlpha(FadeSprite.Status.appearing, cDefaultDuration, 0f, cDefaultAlpha, onFinished);
	}

	public void disappear(Action onFinished = null)
	{
		this.tweenAlpha(FadeSprite.Status.disappearing, cDefaultDuration, cDefaultAlpha, 0f, onFinished);
	}
}
