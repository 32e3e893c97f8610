/*
 * Configures a row of three sprites (icon, number and stamp). The caller uses Set to pick what
 * shows, then optionally StampOn to play the stamp tween, and polls IsStampAnimEnd until iTween's
 * complete callback sets the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginNode : MonoBehaviour
{
	[SerializeField]
	private List<UISprite>	m_Sprites	= new List<UISprite>();
	private bool			m_StampAnimEnd;

	public void Set(int view_no, int type, bool stamp)
	{
		// Only types 0, 1, 5, 6 and 11 change the icon; any other value keeps the previous sprite
		// name.
		switch (type) {
		case 0:
			m_Sprites[0].spriteName = "tx_t_login_icon_uni";
			break;

		case 1:
			m_Sprites[0].spriteName = "tx_t_login_icon_orb";
			break;

		case 5:
			m_Sprites[0].spriteName = "tx_t_login_icon_jw";
			break;

		case 6:
			m_Sprites[0].spriteName = "tx_t_login_icon_medal";
			break;

		case 11:
			m_Sprites[0].spriteName = "tx_t_login_icon_friend";
			break;
		}
		m_Sprites[0].MakePixelPerfect();

		// view_no is appended unchanged, so 3 gives the suffix _3, and a sprite with that name
		// must exist in the atlas.
		m_Sprites[1].spriteName = "tx_t_login_nom_20_" + view_no.ToString();

		m_Sprites[2].gameObject.SetActive(stamp);
		// An already-stamped row counts as finished, so callers polling IsStampAnimEnd don't wait
		// on it.
		m_StampAnimEnd = stamp;
	}

	private void StampActive()
	{
		m_Sprites[2].enabled = true;
	}

	private void StampAnimEnd()
	{
		m_StampAnimEnd = true;
	}

	/// <summary>
	/// スタンプアニメが終わった
	/// </summary>
	public bool IsStampAnimEnd()
	{
		return m_StampAnimEnd;
	}

	public void StampOn()
	{
		m_Sprites[2].gameObject.SetActive(true);
		// The object is active but the sprite stays hidden until the tween's onstart callback
		// calls StampActive, so nothing shows during the 0.4 s delay.
		m_Sprites[2].enabled = false;
		m_StampAnimEnd = false;
		Hashtable args = new Hashtable();
		args.Add("islocal", true);
		args.Add("x", 6f);
		args.Add("y", 6f);
		args.Add("time", 1f);
		args.Add("delay", 0.4f);
		args.Add("easetype", iTween.EaseType.easeInQuint);
		args.Add("onstart", "StampActive");
		args.Add("onstarttarget", gameObject);
		args.Add("oncomplete", "StampAnimEnd");
		args.Add("oncompletetarget", gameObject);
		iTween.ScaleFrom(m_Sprites[2].gameObject, args);
	}
}
