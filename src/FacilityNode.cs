/*
 * Fills one facility entry from a ClanEquipContainer with the level, the parameter value and the
 * experience still needed. It then centres the name, plus, value and optional percent sprites as
 * one line and wires the tap action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FacilityNode : MonoBehaviour {
	[SerializeField]
	private AtlasNumberf m_AtlasNumberf;
	[SerializeField]
	private OnClickCallAction m_Click;
	[SerializeField]
	private UISprite m_CrystalImage;
	[SerializeField]
	private List<AtlasNumber> m_AtlasNumber = new List<AtlasNumber>();
	[SerializeField]
	private UISprite m_ParamName;
	[SerializeField]
	private UISprite m_Plus;
	[SerializeField]
	private UISprite m_Percent;
	[SerializeField]
	private UISprite m_LvMes;
	public void Set(LitJson.CalreTo.ClanEquipContainer property, Action<int> act) {
		m_AtlasNumber[0].m_Value = property.lv;
		// Equip ids 0 and 1 show the value truncated to an integer through m_AtlasNumber[1]; other
		// ids show decimals through m_AtlasNumberf, and the same split drives width and placement
		// below.
		if(property.equip_id == 0 || property.equip_id == 1) {
			m_AtlasNumber[1].m_Value = (int)property.value;
		} else {
			m_AtlasNumberf.m_Value = property.value;
		}
		m_AtlasNumber[2].m_Value = property.next_exp - property.exp;
		int width_sum = 0;
		if(property.equip_id == 0 || property.equip_id == 1) {
			width_sum += m_AtlasNumber[1].Width;
		} else {
			width_sum += m_AtlasNumberf.Width;
		}
		width_sum += m_ParamName.width;
		width_sum += m_Plus.width;
		if(m_Percent != null) {
			width_sum += m_Percent.width;
		}
		// width_sum / 2 is integer division before the cast, so a total of 101 starts the row at
		// -50.
		float start_x = -(float)(width_sum / 2);
		m_ParamName.transform.localPosition = new Vector3(start_x, 23, 0);
		start_x += m_ParamName.width;
		m_Plus.transform.localPosition = new Vector3(start_x, 23, 0);
		start_x += m_Plus.width;
		if(property.equip_id == 0 || property.equip_id == 1) {
			m_AtlasNumber[1].transform.localPosition = new Vector3(start_x, 23, 0);
			start_x += m_AtlasNumber[1].Width;
		} else {
			m_AtlasNumberf.transform.localPosition = new Vector3(start_x, 23, 0);
			start_x += m_AtlasNumberf.Width;
		}
		if(m_Percent != null) {
			m_Percent.transform.localPosition = new Vector3(start_x, 23, 0);
		}
		m_CrystalImage.spriteName = MyPageData.GetCrystalSpriteName(property.equip_id, property.image_id);
		m_CrystalImage.MakePixelPerfect();
		// At or above lv_max the remaining-experience number is hidden, and tapping shows a
		// max-level popup instead of opening GuildFacilityWindow with act.
		if(property.lv >= property.lv_max) {
			m_LvMes.spriteName = "tx_g_invest_label1";
			m_AtlasNumber[2].gameObject.SetActive(false);
		} else {
			m_LvMes.spriteName = "tx_g_invest_label0";
			m_AtlasNumber[2].gameObject.SetActive(true);
		}
		m_LvMes.MakePixelPerfect();
		m_Click.m_Action = delegate {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(property.lv >= property.lv_max) {
				string text = "レベルが最大のため、\nこれ以上の供給はできません。";
				new PopupMessage.Builder()
					.setText(text)
					.addButton(PopupButton.typeOk)
					.open();
			} else {
				GuildFacilityWindow.Open(act);
			}
		};
	}
}
