/*
 * Builds a screen-sized black sprite with a box collider at depth -99 and fades its alpha with a
 * TweenAlpha. Setters return this so calls chain after create(). setAlpha, setAppearAlpha and
 * tweenAlpha raise their alpha to at least c_AlphaZero, so it never reaches exactly 0. appear and
 * disappear tween between that floor and m_AppearAlpha over m_AppearDuration.
 */
using System;
using UnityEngine;



public class PopupFence : MonoBehaviour
{
	[NonSerialized] 
	private const float c_AlphaZero = 0.0015f; // 0.5 / (255 / 2)

	[NonSerialized] 
	private UI2DSprite m_Sprite;

	[NonSerialized] 
	private TweenAlpha m_Tweener;

	[NonSerialized] 
	private float m_AppearAlpha = 0.5f;

	[NonSerialized] 
	private float m_AppearDuration = 0.1f;



	public static PopupFence create()
	{
		PopupFence fence = new GameObject("PopupFence").AddComponent<PopupFence>();

		fence.internal_create();

		return fence;
	}

	/// <summary>
	/// Internal_creates this instance.
	/// </summary>
	private void internal_create()
	{
		Global.AddBoxCollider(base.gameObject); // add collider
		
		m_Sprite = base.gameObject.AddComponent<UI2DSprite>();
		m_Sprite.sprite2D = WhiteSolidSprite.getInstance();
		m_Sprite.autoResizeBoxCollider = true;
		// Fixed size of 1168 by 672; autoResizeBoxCollider keeps the collider matching the sprite.
		m_Sprite.width = 1168;
		m_Sprite.height = 672;
		m_Sprite.color = Color.black;
		m_Sprite.alpha = c_AlphaZero;
		m_Sprite.depth = -99;
	}





	public PopupFence setParent(Transform parent)
	{
		// Local position, rotation and scale are reset so the fence sits at the parent's origin at
		// its natural size.
		transform.parent = parent;
		this.transform.localPosition = Vector3.zero;
		this.transform.localRotation = Quaternion.identity;
		this.transform.localScale = Vector3.one;

		return this;
	}

	public PopupFence setColor(Color color)
	{
		m_Sprite.color = color;

		return this;
	}

	public PopupFence setAlpha(float alpha)
	{
		m_Sprite.alpha = Math.Max(alpha, c_AlphaZero);

		return this;
	}

	public PopupFence setDepth(int depth)
	{
		m_Sprite.depth = depth;

		return this;
	}

	/// <summary>
	/// タウィンする.
	/// </summary>
	/// <returns>The alpha.</returns>
	/// <param name="from">開始値.</param>
	/// <param name="to">終了値.</param>
	/// <param name="duration">ツイーン開始から終了までの時間.</param>
	/// <param name="finished">ツイーン終了時のイベント.</param>
	public PopupFence tweenAlpha(float from, float to, float duration, Action finished = null)
	{
		from = Math.Max(from, c_AlphaZero);
		to = Math.Max(to, c_AlphaZero);
		
		// from is used only for this rescale while a tween is running; the new tween starts from
		// the current alpha.
		if (m_Tweener != null && m_Tweener.enabled)
		{
			// ツイーン中に開始値が指定された場合は開始値を現在の値で置き換える。

			float range = to - from;

			// Duration is scaled by the share of the range still left: fading 0.0015 to 0.5 over
			// 0.1 with the current value at 0.25 gives 0.1 × 0.25 / 0.4985 ≈ 0.05. When to is not
			// above from, duration becomes 0.
			duration *= 0.0f < range ? (to - m_Tweener.value) / range : 0.0f;
		}

		m_Tweener = TweenAlpha.Begin(base.gameObject, duration, to);
		m_Tweener.ignoreTimeScale = false;
		// Clears callbacks left by an earlier call on the same tweener before adding this one.
		m_Tweener.onFinished.Clear();
		if (finished != null)
		{
			// If the tweener is already disabled right after Begin, finished is called at once
			// instead of waiting.
			if (m_Tweener.enabled)
				m_Tweener.onFinished.Add(new EventDelegate(() => { finished(); }));
			else
				finished();
		}

		return this;
	}

	/// <summary>
	/// タウィン終了時の透明度をセットする.
	/// </summary>
	/// <param name="alpha">Alpha.</param>
	public PopupFence setAppearAlpha(float alpha)
	{
		m_AppearAlpha = Math.Max(alpha, c_AlphaZero);
		
		return this;
	}

	/// <summary>
	/// タウィンの所要時間をセットする.
	/// </summary>
	/// <returns>The appear duration.</returns>
	/// <param name="duration">Duration.</param>
	public PopupFence setAppearDuration(float duration)
	{
		m_AppearDuration = duration;
		
		return this;
	}

	/// <summary>
	/// フェンスを現す.
	/// </summary>
	/// <param name="finished">現れ終わった時のイベント.</param>
	public PopupFence appear(Action finished = null)
	{
		tweenAlpha(c_AlphaZero, m_AppearAlpha, m_AppearDuration, finished);
		
		return this;
	}

	/// <summary>
	/// フェンスを隠す.
	/// </summary>
	/// <param name="finished">隠れ終わった時のイベント.</param>
	public PopupFence disappear(Action finished = null)
	{
		tweenAlpha(m_AppearAlpha, c_AlphaZero, m_AppearDuration, finished);
		
		return this;
	}
}
