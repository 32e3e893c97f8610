/*
 * Draws one cell of the guild battle map. Set takes a map element and turns its clan, element ID,
 * HP/DP, shelter flag and owner into sprites, a bobbing owner face icon, HP gauges and animations.
 * Set reads the sprite and animator dictionaries that Awake builds, looking entries up by key.
 * Each Set call stores the element, so the next call can compare the old owner and HP with the new
 * ones and play a capture, fall or defence overlay.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;

/// <summary>
/// ギルドバトルマップのセルに表示する個別のマス表示制御クラス.
/// </summary>
public class GuildBattleNode : MonoBehaviour {

	/// <summary>
	/// 所有者画像が表示される方向.
	/// </summary>
	public enum AllyHandSide {
		Left,			// 左
		Right,			// 右
	}

	/// <summary>
	/// マスの表示モード.
	/// </summary>
	public enum ViewMode {
		Battle,			// バトル中
		Schedule,		// スケジューリング中
	};

	/// <summary>
	/// マスの状態.
	/// </summary>
	enum Type {
		Neutral,		// 中立
		Ally,			// 我軍
		Enemy,			// 敵軍
	}

	const string PrefabPath		= "Prefabs/MyPage/Guild/GuildBattleNode";

	#region アニメーションファイル名
	const string AnimRoot						= "OnRom/Effect/Guild/GvG_battle/";			// アニメーションファイルのルートパス
	const string Anim_Neutral					= "Fort_neutral";			// 中立(アニメーション)
	const string Anim_Defense					= "Fort_defense";			// 我軍防衛(アニメーション)
	const string Anim_Fall						= "Fort_fall";				// 我軍陥落(アニメーション)
	const string Anim_suppression				= "Fort_suppression";		// 我軍占領(アニメーション)
	const string Anim_suppression_smoke			= "Fort_suppression_smoke";	// 我軍占領+煙(アニメーション)
	#endregion

	// HPバーの長さのデフォルト値
	const float SoloGaugeWidth = 79;
	const float TwinGaugeWidth = 103;
	const string AllyCastle    = "tx_c_g_mapcastle_bl";
	const string EnemyCastle   = "tx_c_g_mapcastle_rd";
	const string AllyTent      = "tx_c_g_mapcastle_tent_bl";
	const string EnemyTent     = "tx_c_g_mapcastle_tent_rd";
	const string AllyShelter   = "tx_c_g_mapcastle_tent_bl_s";
	const string EnemyShelter  = "tx_c_g_mapcastle_tent_rd_s";
	const string NeutralForest = "tx_c_g_mapcastle_forest";

	// tx_c_gatlas内 
	const string GaugeColorBlue					= "tx_g_top31_gage_sbl";
	const string GaugeColorRed					= "tx_g_top31_gage_srd";
	const string BaseIDFrameYellow				= "tx_g_top31_castlebase_ye";
	const string BaseIDFrameBlue				= "tx_g_top31_castlebase_bl";
	const string BaseIDFrameRed					= "tx_g_top31_castlebase_rd";
	const string BaseIDHeader					= "tx_g_top31_castle_";	// 例："tx_g_top31_castle_a"

	const string AllyCastleBraek				="tx_c_g_mapcastle_bl3";	//我軍本陣陥落時に表示画像
	const string EnemyCastleBreak				="tx_c_g_mapcastle_rd3";	//敵軍本陣

	/// <summary>
	/// Element IDs 1 and 11 are the two headquarters; every other ID is an ordinary base labelled
	/// with a letter.
	/// </summary>
	const int LeftCastleElementID = 1;
	const int RightCastleElementID = 11;
	Dictionary<string, UISprite> m_Sprites;
	Dictionary<string, Animator> m_Anim;

	[SerializeField] private OnClickCallAction m_Click;
	[SerializeField] private UILabel m_UserName;

	/// <summary>
	/// Element from the previous Set call and the baseline for the change animations; it is null
	/// until the first call.
	/// </summary>
	LitJson.CalreTo.GvgMapElementContainer m_PrevMapData;
	FaceIcon m_FaceIcon;


	/// <summary>
	/// Loads the prefab and instantiates it; only when a parent is given is it attached with zeroed
	/// local position and unit scale.
	/// </summary>
	public static GuildBattleNode GetInstance(Transform parent = null)
	{
		GuildBattleNode prefab = Resources.Load<GuildBattleNode>(PrefabPath);
		GuildBattleNode node = GameObject.Instantiate(prefab);
		if (parent != null) {
			node.transform.parent = parent;
			node.transform.localPosition = Vector3.zero;
			node.transform.localScale = Vector3.one;
		}
		return node;
	}

	/// <summary>
	/// ゲージの長さを定める。
	/// </summary>
	/// <param name="guage">ゲージのスプライト</param>
	/// <param name="w">長さ</param>
	void SetGuageWidth(UISprite guage, int w)
	{
		// Sets the width before deciding visibility, so a width below the sprite's minWidth, such
		// as 0, hides the bar instead of drawing it at its minimum size.
		guage.width = w;
		if (w < guage.minWidth) {
			guage.gameObject.SetActive(false);
		} else {
			guage.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// セルを設定する。
	/// </summary>
	/// <param name="mode">セルのモード(バトルかスケジューリング)</param>
	/// <param name="side">所有者画像が表示される方向</param>
	/// <param name="gvd_map">マップ情報</param>
	/// <param name="click">クリックハンドラ</param>
	/// <param name="attacker_num">攻撃人数</param>
	/// <param name="changeround">ターン変更があった場合、true(アニメーションしない)</param>
	public void Set(GuildBattleNode.ViewMode mode,
					GuildBattleNode.AllyHandSide side,
					GvgMapElementContainer gvd_map, 
					System.Action click,
					bool is_popupanim,
					int attacker_num,
					bool changeround = false,bool interval = false)
	{
		// クリックハンドラ
		m_Click.m_Action = click;
		// A null handler also turns off the ButtonCollider so the cell stops reacting to taps.
		if (click == null) {
			ButtonCollider collider = m_Click.gameObject.GetComponent<ButtonCollider>();
			if (collider != null) {
				collider.Set(false);
			}
		}
		// 状態を判定
		Type state = Type.Enemy;
		// clan_id -1 means no owner, a match with the player's own clan (dataContainer.ClanTop)
		// means ally, and any other value is enemy.
		if (gvd_map.clan_id == -1) {
			state = Type.Neutral;
		} else if (gvd_map.clan_id == dataContainer.ClanTop.clan_id) {
			state = Type.Ally;
		}
		// 砦かどうか
		bool is_fortress = false;
		if (gvd_map.element_id == LeftCastleElementID || gvd_map.element_id == RightCastleElementID) {
			is_fortress = true;
		}
		// 中立IDを表示
		UISprite idframe;
		UISprite id;
		idframe = m_Sprites["IDFrame"];
		id = m_Sprites["IDIcon"];
		if (is_fortress) {
			idframe.gameObject.SetActive(false);
		} else {
			idframe.gameObject.SetActive(true);
			if (state == Type.Neutral) {
				idframe.spriteName = BaseIDFrameYellow;
			} else if (state == Type.Ally) {
				idframe.spriteName = BaseIDFrameBlue;
			} else {
				idframe.spriteName = BaseIDFrameRed;
			}
			// Maps element IDs to letters starting at ID 2: ID 2 gives 'a' and ID 5 gives 'd', so
			// the sprite becomes "tx_g_top31_castle_d".
			char idc = (char)('a' + (int)gvd_map.element_id - 2);
			id.spriteName = BaseIDHeader + idc.ToString();
		}
		// 地形的な画像
		UISprite fort;
		// Headquarters switch to the broken sprite once hp is 0 or below. Other cells pick forest,
		// tent or shelter by owner and shelter flag, and a shelter value other than 0 or 1 leaves
		// the sprite from the last call.
		m_Sprites.TryGetValue("Fort", out fort);
		if (is_fortress) {						// 本陣
			if (state == Type.Ally) {
				fort.spriteName = AllyCastle;

                if(gvd_map.hp <= 0)
                {
                    fort.spriteName = AllyCastleBraek;
                    
                }
			} else {
				fort.spriteName = EnemyCastle;

                if (gvd_map.hp <= 0)
                {
					fort.spriteName = EnemyCastleBreak;

                }
				
			}
		} else if (state == Type.Neutral) {		// 中立
			fort.spriteName = NeutralForest;
		} else if (state == Type.Ally) {		// 我軍
			if (gvd_map.shelter == 0) {
				fort.spriteName = AllyTent;
			} else if (gvd_map.shelter == 1) {
				fort.spriteName = AllyShelter;
			}
		} else {								// 敵軍
			if (gvd_map.shelter == 0) {
				fort.spriteName = EnemyTent;
			} else if (gvd_map.shelter == 1) {
				fort.spriteName = EnemyShelter;
			}
		}
		// カード表示
		if (gvd_map.owner_card_id != -1) {
			// The face icon is created once at half scale, then reused and only toggled on later
			// calls.
			if (m_FaceIcon == null) {
				m_FaceIcon = FaceIcon.GetInstance(this.transform);
				m_FaceIcon.transform.localScale = Vector3.one * 0.5f;
			}
			m_FaceIcon.gameObject.SetActive(true);
			m_FaceIcon.Set(gvd_map.owner_card_id, -1, -1, gvd_map.upgrade_level, -1, false, 0);
			m_FaceIcon.m_Depth = 5;

			m_UserName.gameObject.SetActive(true);
			m_UserName.text = gvd_map.owner_user_name;

			WaitMove(m_FaceIcon.gameObject, side);
		} else {
			if (m_FaceIcon != null) {
				m_FaceIcon.gameObject.SetActive(false);
			}
			m_UserName.gameObject.SetActive(false);
		}
		// HPバー
		if (mode != ViewMode.Battle || is_fortress) {
			m_Sprites["SoloGuageFrame"].gameObject.SetActive(false);
			m_Sprites["TwinGuageFrame"].gameObject.SetActive(false);
		} else if (state == Type.Neutral) {
			m_Sprites["SoloGuageFrame"].gameObject.SetActive(false);
			m_Sprites["TwinGuageFrame"].gameObject.SetActive(true);
			float top_hp_cent = 0;
			float btm_hp_cent = 0;
			if (side == AllyHandSide.Left) {
				top_hp_cent = (float)gvd_map.hp / gvd_map.maxhp;
				btm_hp_cent = (float)gvd_map.dp / gvd_map.maxdp;
			} else {
				top_hp_cent = (float)gvd_map.dp / gvd_map.maxdp;
				btm_hp_cent = (float)gvd_map.hp / gvd_map.maxhp;
			}
			int top_w = (int)(TwinGaugeWidth - (top_hp_cent * TwinGaugeWidth));
			SetGuageWidth(m_Sprites["TwinTopGuage"], top_w);
			int btn_w = (int)(TwinGaugeWidth - (btm_hp_cent * TwinGaugeWidth));
			SetGuageWidth(m_Sprites["TwinButtonGuage"], btn_w);
		} else if (state == Type.Ally) {
			// Ally cells fill blue from the left with the remaining HP and red with the rest: hp
			// 30 of 100 gives (int)(0.3 * 79) = 23 blue and 79 - 23 = 56 red.
			m_Sprites["SoloGuageFrame"].gameObject.SetActive(true);
			m_Sprites["TwinGuageFrame"].gameObject.SetActive(false);
			m_Sprites["SoloLeftGuage"].spriteName = GaugeColorBlue;
			m_Sprites["SoloRightGuage"].spriteName = GaugeColorRed;
			float hp_cent = (float)gvd_map.hp / gvd_map.maxhp;
			int w = (int)(hp_cent * SoloGaugeWidth);
			SetGuageWidth(m_Sprites["SoloLeftGuage"], w);
			int r = (int)SoloGaugeWidth - w;
			SetGuageWidth(m_Sprites["SoloRightGuage"], r);
		} else {
			// Enemy cells use the same split mirrored, so the remaining HP is the red bar on the
			// right and the lost share is blue on the left.
			m_Sprites["SoloGuageFrame"].gameObject.SetActive(true);
			m_Sprites["TwinGuageFrame"].gameObject.SetActive(false);
			m_Sprites["SoloLeftGuage"].spriteName = GaugeColorBlue;
			m_Sprites["SoloRightGuage"].spriteName = GaugeColorRed;
			float hp_cent = (float)gvd_map.hp / gvd_map.maxhp;
			int w = (int)(hp_cent * SoloGaugeWidth);
			SetGuageWidth(m_Sprites["SoloRightGuage"], w);
			int r = (int)SoloGaugeWidth - w;
			SetGuageWidth(m_Sprites["SoloLeftGuage"], r);
		}
		// 表示アニメーション
		if (mode == ViewMode.Battle && attacker_num > 0 && !interval) {
			if (is_fortress == false)
			{
				m_Anim[Anim_Neutral].Play("suppression");
			}
			else
			{
				m_Anim[Anim_Neutral].Play(Anim_suppression_smoke);
			}
		} else {
			m_Anim[Anim_Neutral].Play("normal");
		}
		// All three change overlays are hidden on every call, and below only the one that fits the
		// transition is reactivated.
		m_Anim[Anim_Defense].gameObject.SetActive (false);
		m_Anim[Anim_Fall].gameObject.SetActive (false);
		m_Anim[Anim_suppression].gameObject.SetActive (false);
		// Compares the previous owner with the current one. Nothing plays on the first call, when
		// the popup flag is off, or on a round change. Neutral or enemy turning ally plays
		// capture, and ally turning enemy plays fall. An ally cell that does not turn enemy plays
		// defence when its HP goes from below max back to max.
		if (is_popupanim && (m_PrevMapData != null)) {
			Type org_state;
			if (m_PrevMapData.clan_id == -1) {
				org_state = Type.Neutral;
			}
			else if (m_PrevMapData.clan_id == dataContainer.ClanTop.clan_id) {
				org_state = Type.Ally;
			} else {
				org_state = Type.Enemy;
			}
			if (changeround == false) {
				if (org_state == Type.Neutral) {
					if (state == Type.Ally) {
						// 占領
						m_Anim [Anim_suppression].gameObject.SetActive (true);
						m_Anim [Anim_suppression].Play (0);
					}
				} else if (org_state == Type.Ally) {
					if (state == Type.Enemy) {
						// 陥落
						m_Anim[Anim_Fall].gameObject.SetActive (true);
						m_Anim[Anim_Fall].Play (0);
					} else {
						if ((m_PrevMapData.hp != m_PrevMapData.maxhp)
						    && (gvd_map.hp == gvd_map.maxhp)) {
							// 防衛
							m_Anim[Anim_Defense].gameObject.SetActive (true);
							m_Anim[Anim_Defense].Play (0);
						}
					}
				} else {
					if (state == Type.Ally) {
						// 占領
						m_Anim [Anim_suppression].gameObject.SetActive (true);
						m_Anim [Anim_suppression].Play (0);
					}
				}
			}
		}
		// Stored last so the comparison above sees the previous call's element; the reference is
		// kept, not a copy.
		m_PrevMapData   = gvd_map;
	}

	/// <summary>
	/// 顔アイコンのアクションを設定する。
	/// </summary>
	/// <param name="obj">顔アイコンのゲームオブジェクト</param>
	/// <param name="side">所有者画像が表示される方向</param>
	void WaitMove(GameObject obj, AllyHandSide side)
	{
		// An existing iTween component means the loop is already running, so repeated Set calls
		// don't stack tweens. The path goes from local (-64, -20) up 10 units and back in 1
		// second, looping linearly.
		if (obj.GetComponent<iTween>() != null) {
			return;
		}
		Vector3 pos = new Vector3(-64, -20, 0);
		const float move_width = 10.0f;
		Vector3[] path = new Vector3[3];
		path [0] = pos;
		path [1] = new Vector3(pos.x, pos.y + move_width, pos.z);
		path [2] = pos;
		// 移動時間
		Hashtable hash = new Hashtable();
		hash.Add("islocal", true);
		hash.Add("path", path);
		hash.Add("movetopath", false);
		hash.Add("time", 1.0f);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("looptype", iTween.LoopType.loop);
		iTween.MoveTo(obj, hash);
	}

	/// <summary>
	/// Instantiates the four animators as children keyed by file name, with the neutral one 68
	/// units below the centre. It also collects the child UISprites into the dictionary that Set
	/// reads with keys such as "Fort" and "IDFrame".
	/// </summary>
	void Awake()
	{
		m_Anim = new Dictionary<string, Animator>();
		System.Action<string, Vector3> SetAnim = delegate(string file, Vector3 pos) {
			Animator src_anim = Resources.Load<Animator>(AnimRoot + file);
			Animator dst_anim = Instantiate(src_anim);
			dst_anim.transform.parent = this.transform;
			dst_anim.transform.localPosition = pos;
			dst_anim.transform.localScale = Vector3.one;
			m_Anim.Add(file, dst_anim);
		};
		SetAnim(Anim_Neutral, new Vector3(0, -68, 0));
		SetAnim(Anim_Defense, Vector3.zero);
		SetAnim(Anim_Fall, Vector3.zero);
		SetAnim (Anim_suppression, Vector3.zero);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject);
	}
}
