/*
 * Sets up a popup that is shown when a scratch is complete. Initialize puts the given atlas on
 * every listed sprite, sets the first sprite to a fixed item image, hooks up the click action,
 * sets the label's font and text, and gives each audio source the shared SE volume. Open then
 * shows the object, and PlaySE plays one clip by its index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ScratchCompleteAnim : MonoBehaviour {
	[SerializeField] private OnClickCallAction m_Click = null;
	[SerializeField] private List<UISprite> m_Sprite = null;
	[SerializeField] private UILabel m_Label = null;
	[SerializeField] private List<AudioSource> m_Se = null;

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="atlas">Atlas.</param>
	/// <param name="font">Font.</param>
	/// <param name="scratch_data">Scratch data.</param>
	/// <param name="message">Message.</param>
	/// <param name="click">Click.</param>
	public void Initialize (UIAtlas atlas, UIFont font, LitJson.CalreTo.ScratchPannelContainer scratch_data, string message, System.Action click)
	{
		if (atlas != null)
		{
			foreach (var sprite in m_Sprite)
			{
				sprite.atlas = atlas;
			}
		}
		m_Sprite [0].spriteName = "tx_g_scratch_item13";
		m_Click.m_Action = click;
		m_Label.bitmapFont = font;
		m_Label.text = message;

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
		// An index at or past the end of the list is ignored, and so is an empty slot; neither one
		// raises an error.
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
}
