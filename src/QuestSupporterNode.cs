/*
 * Creates supporter list nodes from a prefab and fills one from a SupportUserListContainer and a
 * Param. The Param supplies stat bonuses, click actions, killer marks and the supporter type.
 * GetInstance returns the node inactive, so the caller activates it after Set. ActiveViewParam and
 * ActiveViewSkill switch the node between showing stats and showing the leader skill.
 */
using UnityEngine;
using LitJson.CalreTo;

/// <summary>
/// クエストのサポート選択一覧のノード。
/// 1人のサポーター(リーダーカードの顔・名前・ランク・ステータス、またはリーダースキル)を表示する。
/// </summary>
public class QuestSupporterNode : MonoBehaviour {
	/// <summary>
	/// パラメーター.
	/// </summary>
	public class Param {
		/// <summary>
		/// 属性ボーナス(ギルドバトル)、ステータスに加算して表示する
		/// </summary>
		public int m_BonusHp;
		public int m_BonusAtk;
		public int m_BonusDef;

		/// <summary>
		/// ノードを押した時
		/// </summary>
		public System.Action m_NodeClick;

		/// <summary>
		/// 顔アイコンを押した時
		/// </summary>
		public System.Action m_FaceClick;

		/// <summary>
		/// キラーマーク(レイド・無双)
		/// </summary>
		public bool m_IsRaidKiller;

		/// <summary>
		/// キラーマーク(ストーリー)
		/// </summary>
		public bool m_IsStoryKiller;

		/// <summary>
		/// サポーターの種類(is_npc、0はユーザー)
		/// </summary>
		public int m_Type;
	}

	public const string PrefabPath = "Prefabs/MyPage/Quest/QuestSupporterNode";

	[SerializeField] private Transform m_FacePivot;
	[SerializeField] private OnClickCallAction m_Click;
	[SerializeField] private UILabel m_NameLabel;
	[SerializeField] private UILabel m_RankLabel;
	[SerializeField] private UILabel m_LoginLabel;
	[SerializeField] private UILabel m_LevelLabel;
	[SerializeField] private UILabel m_PointLabel;
	// ステータス表示
	[SerializeField] private GameObject m_ParamView;
	[SerializeField] private UILabel m_HpLabel;
	[SerializeField] private UILabel m_AtkLabel;
	[SerializeField] private UILabel m_DefLabel;
	// スキル表示
	[SerializeField] private GameObject m_SkillView;
	[SerializeField] private UILabel m_SkillNameLabel;
	[SerializeField] private UILabel m_SkillSummaryLabel;
	// 種類・マーク
	[SerializeField] private GameObject m_FriendMark;
	[SerializeField] private GameObject m_GuildMark;
	[SerializeField] private GameObject m_NpcMark;
	[SerializeField] private GameObject m_RaidKillerMark;
	[SerializeField] private GameObject m_StoryKillerMark;

	private FaceIcon m_FaceIcon;

	public static QuestSupporterNode GetInstance(Transform parent)
	{
		QuestSupporterNode prefab = Resources.Load<QuestSupporterNode>(PrefabPath);
		QuestSupporterNode node = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		if(parent != null) {
			// Passing false keeps the prefab's local position, rotation and scale under the new
			// parent instead of preserving its world placement.
			node.transform.SetParent(parent, false);
		}
		// 値が入るまで非表示
		node.gameObject.SetActive(false);
		return node;
	}

	public void Set(SupportUserListContainer supporter, Param param)
	{
		// The face icon is created once and reused, so calling Set again on the same node only
		// updates it.
		if(m_FaceIcon == null) {
			m_FaceIcon = FaceIcon.GetInstance(m_FacePivot);
		}
		m_FaceIcon.Set(supporter);
		m_FaceIcon.Click = param.m_FaceClick;
		m_Click.m_Action = param.m_NodeClick;

		m_NameLabel.text = supporter.name;
		m_RankLabel.text = "Rank " + supporter.rank;
		m_LevelLabel.text = "Lv " + supporter.card_level;
		// NPCはログイン時間を持たない
		m_LoginLabel.text = (param.m_Type != 0) ? string.Empty : SummonUtil.GetLastTime(supporter.time_ago);
		m_PointLabel.text = supporter.point.ToString();

		SetParam(m_HpLabel, supporter.card_hp, param.m_BonusHp);
		SetParam(m_AtkLabel, supporter.card_atk, param.m_BonusAtk);
		SetParam(m_DefLabel, supporter.card_def, param.m_BonusDef);

		m_SkillNameLabel.text = supporter.leader_skill_name;
		m_SkillSummaryLabel.text = supporter.leader_skill_summary;

		m_NpcMark.SetActive(param.m_Type != 0);
		// At most one of the NPC, friend and guild marks shows. NPCs get only theirs, and a friend
		// who is also in the guild shows only the friend mark.
		m_FriendMark.SetActive(param.m_Type == 0 && supporter.is_friend != 0);
		m_GuildMark.SetActive(param.m_Type == 0 && supporter.is_friend == 0 && supporter.is_guild != 0);
		m_RaidKillerMark.SetActive(param.m_IsRaidKiller);
		m_StoryKillerMark.SetActive(param.m_IsStoryKiller);
	}

	/// <summary>
	/// ボーナス込みの値、上がれば緑・下がれば赤
	/// </summary>
	void SetParam(UILabel label, int value, int bonus)
	{
		// The label shows the sum: card_hp 1200 with a bonus of 150 gives "1350" in green. A zero
		// bonus resets the colour to white, so a reused node loses its earlier colouring.
		label.text = (value + bonus).ToString();
		if(bonus > 0) label.color = Color.green;
		else if(bonus < 0) label.color = Color.red;
		else label.color = Color.white;
	}

	/// <summary>
	/// ステータス表示
	/// </summary>
	public void ActiveViewParam()
	{
		// The two views are shown one at a time; Set chooses neither, so the caller picks one.
		m_ParamView.SetActive(true);
		m_SkillView.SetActive(false);
	}

	/// <summary>
	/// スキル表示
	/// </summary>
	public void ActiveViewSkill()
	{
		m_ParamView.SetActive(false);
		m_SkillView.SetActive(true);
	}
}
