/*
 * Shows one scratched item. Initialize applies the atlas, picks the item image from the panel id
 * plus one, sets the message that the item was gained, stores an optional fade-end callback and
 * sets the SE volumes. Update then checks the white fade sprite each frame and fires the callback
 * once the fade is done.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ScratchSheetAnim : MonoBehaviour {
	[SerializeField] private OnClickCallAction m_Click = null;
	[SerializeField] private List<UISprite> m_Sprite = null;
	[SerializeField] private UILabel m_Label = null;
	[SerializeField] private SpriteRenderer m_WhiteFade;
	[SerializeField] private List<AudioSource> m_Se = null;

	/// <summary>
	/// The callback is cleared after it runs, so Update calls it at most once for each Initialize.
	/// </summary>
	private System.Action m_ScratchFadeEnd = null;

	void Awake ()
	{
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="atlas">Atlas.</param>
	/// <param name="font">Font.</param>
	/// <param name="scratch_data">Scratch data.</param>
	/// <param name="click">Click.</param>
	public void Initialize (UIAtlas atlas, UIFont font, LitJson.CalreTo.ScratchPannelContainer scratch_data, System.Action click, System.Action scratch_fade_end = null)
	{
		if (atlas != null)
		{
			foreach (var sprite in m_Sprite)
			{
				sprite.atlas = atlas;
			}
		}
		m_Sprite [0].spriteName = "tx_g_scratch_item" + (scratch_data.scratch_pannel_id + 1).ToString ();
		m_Click.m_Action = click;
		m_Label.bitmapFont = font;
		m_Label.text = "[200703]" + scratch_data.item_name + "を獲得しました！[-]";
		m_ScratchFadeEnd = scratch_fade_end;

		//SE設定
		foreach (var se in m_Se)
		{
			se.volume = MyPageData.m_SEVolume;
		}
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void Open ()
	{
		gameObject.SetActive (true);
	}

	/// <summary>
	/// SEを鳴らす
	/// </summary>
	/// <param name="index">Index.</param>
	public void PlaySE(int index)
	{
		if (index >= m_Se.Count)
		{
			return;
		}
		if (m_Se[index] == null)
		{
			return;
		}
		m_Se [index].Play ();
	}

	void Update ()
	{
		//フェード演出終了時の挙動を追加
		if (m_ScratchFadeEnd != null)
		{
			float alpha = m_WhiteFade.color.a;
			if (m_WhiteFade.enabled)
			{
				// The callback fires only while the fade renderer is enabled and its alpha has
				// reached full opacity. A fade that is only partway waits for later frames.
				if (alpha >= 1.0f)
				{
					m_ScratchFadeEnd ();
					m_ScratchFadeEnd = null;
				}
			}
		}
	}
}
