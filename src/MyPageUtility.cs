/*
 * Turns a GameObject hierarchy into name-keyed dictionaries of components. The Set helpers change
 * one entry by name and do nothing when the name is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MyPageUtility {

	// 子逆探索でコンポーネントのリストを作成する
	public static Dictionary<string, T> ListupComponent<T>(
			GameObject root,
			bool includeInactive = false)
			where T : Component
	{
		// GetComponentsInChildren also searches root itself. With includeInactive false,
		// components on inactive objects are left out.
		var clks = root.GetComponentsInChildren<T>(includeInactive);

		var ret = new Dictionary<string, T>();
		foreach( var c in clks ) {
			Component obj = c;
			if( obj == null ) continue;
			// When objects share a name, the first one returned is kept and the rest are dropped.
			if( ret.ContainsKey(obj.name) ) continue;

			ret.Add( obj.name, c );
		}

		return ret;
	}

	public static void SetDictionaryLabel(
		Dictionary<string, UILabel> dic,
		string key,
		string text,
		UIFont bmp_font = null
	)
	{
		UILabel lbl = null;
		if( !dic.TryGetValue( key, out lbl ) ) return;

		if (bmp_font != null) {
			lbl.bitmapFont = bmp_font;
		}
		// Passing null text leaves the label's current text unchanged.
		if (text != null) {
			lbl.text = text;
		}
	}

	public static void SetDictionarySprite(
		Dictionary<string, UISprite> dic,
		string key,
		UIAtlas atlas = null,
		string sprite_name = null
	)
	{
		UISprite spr = null;
		if( !dic.TryGetValue( key, out spr ) ) return;

		if( atlas != null ) spr.atlas = atlas;
		// A null or empty sprite name keeps the current sprite.
		if( !string.IsNullOrEmpty(sprite_name) ) spr.spriteName = sprite_name;
	}

	public static void SetDictionaryClick(
		Dictionary<string, OnClickCallAction> dic,
		string key,
		System.Action act
	)
	{
		OnClickCallAction clk = null;
		if( !dic.TryGetValue( key , out clk ) ) return;
		if( act != null ) clk.m_Action = act;
	}
}
