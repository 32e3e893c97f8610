/*
 * One row of the raid prologue quest list. The data version of Set fills the frame and number
 * sprites from the raid atlas, the title, the HP cost and the new and clear markers. It also wires
 * a click that checks HP before calling the supporter callback, or else offers a rest window that
 * leads to the shop. The data-less Set shows a blank row with its own frame and a direct click
 * action.
 */
using System;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

public class RaidPrologueNode : MonoBehaviour
{
	// -----------------------------------------------
	// variables
	
	public const string PrefabPath = "Prefabs/MyPage/Raid/RaidPrologueNode";

	[SerializeField] UISprite		m_Frame;									// クエストのフレーム
	[SerializeField] UILabel		m_QuestTitle;								// クエスト名
	[SerializeField] UILabel		m_CostValue;								// しょうひHP
	[SerializeField] UILabel		m_CostLabel;								// しょうひHP用文言
	[SerializeField] Animator		m_ClearAnim;								// クリア演出
	[SerializeField]	UISprite	m_NewIcon;
	[SerializeField] OnClickCallAction	m_Click;								// ボタンを押したときの動作
	
	[SerializeField] UISprite		m_PrologueNumber;							// 章番号
	
	private UIAtlas				m_RaidAtlas;
	private Action				m_GoSupporter;
	private Action				m_GoShop;
	
	// -----------------------------------------------
	// public functions
	
	public void 	Set(
		QuestDataContainer raid_data,
		Action go_support			= null,
		Action go_shop				= null,
		UIAtlas raid_atlas			= null,
		int no						= 0
	)
	{
		if( raid_atlas != null )
		{
			m_RaidAtlas = raid_atlas;
			m_Frame.atlas = m_RaidAtlas;

			// The index is zero-based, so no 0 gives sprite suffix 1. A missing numbered frame
			// falls back to the plain name, but the number sprite has no fallback.
			string sprite_name = "tx_e_prologue_btn" + (no + 1);
			if(m_RaidAtlas.spriteList.Exists(x => x.name == sprite_name))
			{
				// アトラス内にスプライトを発見
				m_Frame.spriteName = sprite_name;
			}
			else
			{
				// なかった
				m_Frame.spriteName = "tx_e_prologue_btn";
			}
			m_Frame.MakePixelPerfect();

			m_PrologueNumber.atlas = m_RaidAtlas;
			m_PrologueNumber.spriteName = "tx_e_prologue_suji" + (no + 1);
		}
		
		m_GoSupporter = go_support;
		m_GoShop	= go_shop;

		m_QuestTitle.text	= raid_data.name;
		m_CostValue.text	= raid_data.quest[0].cost.ToString();

		if(raid_data.disp_new)
		{
			m_NewIcon.gameObject.SetActive(true);
		}
		else
		{
			m_NewIcon.gameObject.SetActive(false);
		}

		if(raid_data.disp_clear[0])
		{
			// クリアした!
			m_ClearAnim.gameObject.SetActive(true);
		}
		else
		{
			m_ClearAnim.gameObject.SetActive(false);
		}
		
		// The lambda captures raid_data, so a click uses its first quest entry.
		m_Click.m_Action	= () => { GoSelectSupporter(raid_data.quest[0]); };
	}

	void GoSelectSupporter(DbResQuest mission_data)
	{
		CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

		// Equal cost is enough: with cost 10 and hp 10, the row proceeds to supporter selection.
		if( mission_data.cost <= dataContainer.UserBase.hp )
		{
			// HP足りてた、サポーター選択メニューへ
			if( m_GoSupporter != null )
			{
				m_GoSupporter();
			}
		}
		else
		{
			// HP足りないわよ
			RestWindow	rest = new RestWindow();
			rest.Open(
				() => {
					// ショップへ
					dataContainer.EventQuestRankSelectId = 0;
					if( m_GoShop != null )
					{
						m_GoShop();
					}
				}
			);
		}
	}

	//データなし版
	public void Set(Action go_quest = null, UIAtlas raid_atlas = null)
	{
		if( raid_atlas != null )
		{
			m_RaidAtlas = raid_atlas;
			m_Frame.atlas = m_RaidAtlas;
			m_Frame.spriteName = "tx_e_prologue_btn_toubatu";
			m_Frame.MakePixelPerfect();
		}

		m_QuestTitle.text = "";
		m_CostValue.text = "";
		m_CostLabel.text = "";
		m_NewIcon.gameObject.SetActive(false);
		m_ClearAnim.gameObject.SetActive(false);

		m_Click.m_Action = go_quest;
	}
}
