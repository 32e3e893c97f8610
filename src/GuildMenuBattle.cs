/*
 * Runs the guild battle map screen. Initialize clears m_IsLoaded and chains three requests:
 * attackers, then map and AP, then the layout XML. IsInitializeEnd holds the menu transition until
 * the last request calls back. Begin then calls Renew, which draws base nodes, roads and attacker
 * rows from m_GvgTop, m_Attackers and m_Poss. Tapping a base stores the target and action in
 * dataContainer and moves to QuestGvGFriendMenu, while cheering refreshes AP and boost and redraws
 * through Renew.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// ギルドバトル(開催中)画面。
/// GetGvgTopPre で攻撃中のメンバーを、GetGvgTopEx でマップ・AP・攻撃に必要なAPを取得し、
/// 拠点(GuildBattleNode)を並べる。拠点を選ぶと攻撃(防衛)対象にしてサポート選択(QuestGvGFriendMenu)へ進む。
/// 応援(CheerForGvg)で行動力を強化する。
/// </summary>
public class GuildMenuBattle : MenuBaseSingleton<GuildMenuBattle>
{
	/// <summary>
	/// GvgQuestAction: 敵・中立の拠点への攻撃と、自軍の拠点の防衛
	/// </summary>
	private const int ActionAttack = 0;
	/// <summary>
	/// Written to dataContainer.GvgQuestAction for the screens after support selection. Own-clan
	/// bases get defense and every other base gets attack.
	/// </summary>
	private const int ActionDefense = 1;

	[SerializeField]
	private Transform m_BasePivot;					// 拠点を並べる親
	[SerializeField]
	private GameObject m_BattlePivot;				// 開催中の表示
	[SerializeField]
	private GameObject m_InfoPivot;					// 開催時間外の表示
	[SerializeField]
	private UILabel m_InfoLabel;
	[SerializeField]
	private UILabel m_ApLabel;
	[SerializeField]
	private UILabel m_RestTimeLabel;
	[SerializeField]
	private UILabel m_ComboLabel;
	[SerializeField]
	private UILabel m_BoostLabel;
	[SerializeField]
	private UILabel m_EnemyNameLabel;
	[SerializeField]
	private OnClickCallAction m_CheerButton;
	[SerializeField]
	private Transform m_AttackerPivot;				// 攻撃中のメンバー一覧の親
	[SerializeField]
	private GVGMemberNode m_AttackerPrefab;

	private GetGvgTopExResponse m_GvgTop;
	private List<GvgMapAttackContainer> m_Attackers;
	/// <summary>
	/// Indexed in step with element_list. It stays null when the XML request fails or no layout
	/// matches, and nodes then keep whatever position they already had.
	/// </summary>
	private Vector3[] m_Poss;						// 拠点の座標(GVGMapData.xml)
	private bool m_IsLoaded = false;
	private DateTime m_EndTime;

	/// <summary>
	/// Base and road objects are pooled and reused by every Renew; only attacker rows are destroyed
	/// and rebuilt.
	/// </summary>
	private List<GuildBattleNode> m_Nodes = new List<GuildBattleNode>();
	private List<GuildBattleRoadNode> m_RoadNodes = new List<GuildBattleRoadNode>();
	private List<GVGMemberNode> m_AttackerNodes = new List<GVGMemberNode>();

	public static GuildMenuBattle GetInstance()
	{
		return MenuBaseSingleton<GuildMenuBattle>.GetInstance("Prefabs/MyPage/Guild/GuildBattleMenu");
	}

	protected override void Awake()
	{
		base.Awake();
		m_CheerButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Cheer();
		};
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{
		// Cleared on every entry, so the transition waits for fresh data instead of passing on the
		// previous visit's flag.
		m_IsLoaded = false;
		GetGvgTop();
	}

	public override bool IsInitializeEnd()
	{
		if (!m_IsLoaded) return false;
		return base.IsInitializeEnd();
	}

	/// <summary>
	/// 攻撃中のメンバー(GetGvgTopPre)、マップ(GetGvgTopEx)、拠点の座標(GVGMapData.xml)の順に取得
	/// </summary>
	private void GetGvgTop()
	{
		// Declared before it is assigned so the lambda can hand itself to the error popups as the
		// retry, which restarts from GetGvgTopPre.
		Action get_gvg_top = null;
		get_gvg_top = () => {
			WaitIcon.Go();
			dataContainer.Cm.setTask(dataContainer.Con.GetGvgTopPre((GetGvgTopPreResponse pre) => {
				dataContainer.Cm.finish();
				Debug.Log("GetGvgTopPre Complete.\n");
				m_Attackers = (pre.AttakerList != null) ? pre.AttakerList : new List<GvgMapAttackContainer>();
				// 更新が必要な時だけ強制更新
				dataContainer.Cm.setTask(dataContainer.Con.GetGvgTopEx(pre.IsRefresh, (GetGvgTopExResponse res) => {
					dataContainer.Cm.finish();
					Debug.Log("GetGvgTopEx Complete. Rescode : " + res.Rescode);
					// A nonzero result code leaves m_IsLoaded false and offers the whole chain
					// again through the popup's retry.
					if (res.Rescode != 0) {
						WaitIcon.Stop();
						PopupError.Open(null, get_gvg_top);
						return;
					}
					SetGvgTop(res);
					// Runs after SetGvgTop because ReadPositions reads m_GvgTop to pick the layout
					// for the current map.
					LoadXml(() => {
						WaitIcon.Stop();
						m_IsLoaded = true;
					});
				}, PopupError.GetHandler(get_gvg_top), () => {}, WaitIcon.Progress));
			}, PopupError.GetHandler(get_gvg_top), () => {}, WaitIcon.Progress));
		};
		get_gvg_top();
	}

	/// <summary>
	/// ギルドバトル情報を保持(サポート選択・出撃確認・戦闘が読む)
	/// </summary>
	private void SetGvgTop(GetGvgTopExResponse res)
	{
		m_GvgTop = res;
		dataContainer.UserBase.ap = res.Ap;
		dataContainer.UserBase.max_ap = res.MaxAp;
		dataContainer.GvgBoostSp = res.BoostSp;
		// 開催時間外の応答には攻撃に必要なAPもマップもない
		if (res.AttackApStr != null) dataContainer.AttackApStr = res.AttackApStr.ToArray();
		if (res.AttackAp != null) dataContainer.AttackAp = res.AttackAp.ToArray();
		if (res.GvgStateInfo != null && res.GvgStateInfo.Count > 0) dataContainer.GvgStateInfo = res.GvgStateInfo[0];
		if (res.GvgSkillInfo != null && res.GvgSkillInfo.Count > 0) dataContainer.GvgSkillInfo = res.GvgSkillInfo[0];
		// The end time is fixed once from the server clock, so Update counts down locally. With
		// GvgRestTime 90, the label starts near 00:01:30.
		m_EndTime = Global.ServerTime().AddSeconds(res.GvgRestTime);
	}

	/// <summary>
	/// 表示中のマップ(自ギルドの戦場)
	/// </summary>
	private GvgMapContainer GetMap()
	{
		// An out-of-range Position falls back to the first map; for example, Position 3 with two
		// maps gives index 0. Callers must first check that GvgMapList is non-null and non-empty.
		int index = (0 <= m_GvgTop.Position && m_GvgTop.Position < m_GvgTop.GvgMapList.Count) ? m_GvgTop.Position : 0;
		return m_GvgTop.GvgMapList[index];
	}

	private bool IsAllyLeft()
	{
		return GetMap().element_list[0].clan_id == dataContainer.ClanTop.clan_id;
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.GuildBattle);
		BackGroundManager.SetBG(1);
		MenuStatusBar.GetInstance().SetOrbApBar_Return(() => {
			MyPageTransControl.Instance.Back();
		});
		Renew();
	}

	/// <summary>
	/// 表示の更新
	/// </summary>
	private void Renew()
	{
		// Off-hours responses have no map, so a battle state without maps is drawn as off-hours
		// too.
		bool in_battle = (m_GvgTop.GvgStatus == GvgConst.GVG_STATE_IN_BATTLE && m_GvgTop.GvgMapList != null && m_GvgTop.GvgMapList.Count > 0);
		m_BattlePivot.SetActive(in_battle);
		m_InfoPivot.SetActive(!in_battle);
		m_ApLabel.text = string.Format("{0}/{1}", dataContainer.UserBase.ap, dataContainer.UserBase.max_ap);
		m_ComboLabel.text = m_GvgTop.ComboCount.ToString();
		m_BoostLabel.text = dataContainer.GvgBoostSp.ToString();
		if (!in_battle) {
			m_InfoLabel.text = "現在ギルドバトル開催時間外です。";
			m_Nodes.ForEach(x => x.gameObject.SetActive(false));
			m_RoadNodes.ForEach(x => x.gameObject.SetActive(false));
			return;
		}
		if (m_GvgTop.GvgScheduleList != null && m_GvgTop.GvgScheduleList.Count > 0) {
			m_EnemyNameLabel.text = m_GvgTop.GvgScheduleList[0].clan_name;
		}
		SetNodes();
		// Resets the rows to the map-wide attacker list, replacing any per-base list that a tap
		// had shown.
		SetAttackers(m_Attackers);
	}

	/// <summary>
	/// 拠点と道
	/// </summary>
	private void SetNodes()
	{
		GvgMapContainer map = GetMap();
		// The pool only grows; bases beyond the current map's count are hidden in the loop below.
		for (int i = m_Nodes.Count; i < map.element_list.Length; i++) {
			m_Nodes.Add(GuildBattleNode.GetInstance(m_BasePivot));
		}
		var side = IsAllyLeft() ? GuildBattleNode.AllyHandSide.Left : GuildBattleNode.AllyHandSide.Right;
		for (int i = 0; i < m_Nodes.Count; i++) {
			if (i >= map.element_list.Length) {
				m_Nodes[i].gameObject.SetActive(false);
				continue;
			}
			GvgMapElementContainer element = map.element_list[i];
			if (m_Poss != null && i < m_Poss.Length) {
				m_Nodes[i].transform.localPosition = m_Poss[i];
			}
			m_Nodes[i].gameObject.SetActive(true);
			int attacker_num = (element.attackStatus != null) ? element.attackStatus.Length : 0;
			// element is declared inside the loop, so each node's callback selects its own base.
			m_Nodes[i].Set(GuildBattleNode.ViewMode.Battle, side, element, () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				SelectElement(element);
			}, false, attacker_num);
		}

		// 道は両端を同じギルドが持っている時だけ色が付く(GuildMenuScheduleと同じ)
		m_RoadNodes.ForEach(x => x.gameObject.SetActive(false));
		int road_index = 0;
		List<long> registered = new List<long>();
		for (int i = 0; i < map.element_list.Length; i++) {
			GvgMapElementContainer element = map.element_list[i];
			foreach (long connect_id in element.connect) {
				// registered holds the ids of bases already walked, so a link listed on both ends
				// is drawn only once. With 1 linked to 2 and 2 linked to 1, the road is drawn from
				// base 1 and skipped at base 2.
				if (registered.Contains(connect_id)) continue;
				// Connect ids are used as one-based positions in element_list, so id 3 joins
				// element_list[2]. Ids outside the list are skipped.
				int connect_index = (int)connect_id - 1;
				if (connect_index < 0 || connect_index >= map.element_list.Length) continue;
				var type = GuildBattleRoadNode.Type.Non;
				long clan_id = element.clan_id;
				// A clan id of -1 never colors a road, even when both ends carry it.
				if (clan_id == map.element_list[connect_index].clan_id && clan_id != -1) {
					type = (clan_id == dataContainer.ClanTop.clan_id) ? GuildBattleRoadNode.Type.Ally : GuildBattleRoadNode.Type.Enemy;
				}
				if (road_index >= m_RoadNodes.Count) {
					m_RoadNodes.Add(GuildBattleRoadNode.GetInstance(m_BasePivot));
				}
				Vector3 begin_pos = m_Nodes[i].transform.localPosition;
				Vector3 end_pos = m_Nodes[connect_index].transform.localPosition;
				begin_pos.y -= 48;
				end_pos.y -= 48;
				m_RoadNodes[road_index].gameObject.SetActive(true);
				m_RoadNodes[road_index].Set(type, begin_pos, end_pos);
				road_index++;
			}
			registered.Add(element.element_id);
		}
	}

	/// <summary>
	/// 攻撃中のメンバー一覧(味方なら救援を送れる)
	/// </summary>
	private void SetAttackers(List<GvgMapAttackContainer> attackers)
	{
		m_AttackerNodes.ForEach(x => Destroy(x.gameObject));
		m_AttackerNodes.Clear();
		for (int i = 0; i < attackers.Count; i++) {
			GVGMemberNode node = Instantiate(m_AttackerPrefab);
			node.transform.SetParent(m_AttackerPivot, false);
			node.gameObject.SetActive(true);
			node.Set(attackers[i], attackers[i].clan_id == dataContainer.ClanTop.clan_id);
			m_AttackerNodes.Add(node);
		}
	}

	/// <summary>
	/// 拠点を選ぶ: 攻撃中のメンバーを出し、攻撃(防衛)するか確認する
	/// </summary>
	private void SelectElement(GvgMapElementContainer element)
	{
		if (element.attackStatus != null) {
			SetAttackers(new List<GvgMapAttackContainer>(element.attackStatus));
		}
		bool is_ally = (element.clan_id == dataContainer.ClanTop.clan_id);
		new PopupMessage.Builder()
			.setText(is_ally ? "この拠点を防衛しますか？" : "この拠点を攻撃しますか？")
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, (PopupMessage x) => {
				x.close();
				// These dataContainer fields are the hand-off to QuestGvGFriendMenu and later
				// screens, so they are set before Trans.
				dataContainer.GvgQuestTargetId = element.element_id;
				dataContainer.GvgQuestAction = is_ally ? ActionDefense : ActionAttack;
				dataContainer.QuestTypeID = dataContainer.QuestType.GVG;
				MyPageTransControl.Instance.Trans("QuestGvGFriendMenu");
			})
			.open();
	}

	/// <summary>
	/// 応援: 行動力の強化
	/// </summary>
	private void Cheer()
	{
		Action func = null;
		func = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.CheerForGvg((CheerForGvgResponse res) => {
				WaitIcon.Stop();
				dataContainer.Cm.finish();
				Debug.Log("CheerForGvg Complete. Rescode : " + res.Rescode);
				var builder = new PopupMessage.Builder();
				// On success, the returned boost and AP are stored and Renew redraws the labels
				// and the map from the existing m_GvgTop. A nonzero code only shows a failure
				// message, while transport errors retry through func.
				if (res.Rescode == 0) {
					dataContainer.GvgBoostSp = res.BoostSp;
					dataContainer.UserBase.ap = res.Ap;
					Renew();
					builder.setTitle("完了").setText("応援しました。");
				} else {
					builder.setText("応援できませんでした。");
				}
				builder.addButton(PopupButton.typeOk).open();
			}, PopupError.GetHandler(func), () => {}, WaitIcon.Progress));
		};
		func();
	}

	/// <summary>
	/// 拠点の座標(GuildMenuScheduleと同じGVGMapData.xml、マップのIDか-1のデフォルト)
	/// </summary>
	private void LoadXml(Action complete)
	{
		Action get_xml = null;
		get_xml = () => {
			dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("GVGMapData.xml", (res) => {
				dataContainer.Cm.finish();
				// On a nonzero code, m_Poss keeps its previous value and complete still runs, so
				// loading finishes either way.
				if (res.Rescode == 0) {
					m_Poss = ReadPositions(res.XmlData);
				}
				complete();
			}, PopupError.GetHandler(get_xml), () => {}, WaitIcon.Progress));
		};
		get_xml();
	}

	private Vector3[] ReadPositions(string xml_text)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml_text);
		// Set to -1 when there is no map, so only the default layout can match.
		int map_bg_id = (m_GvgTop.GvgMapList != null && m_GvgTop.GvgMapList.Count > 0) ? GetMap().map_bg_id : -1;
		Vector3[] default_pos = null;
		foreach (XmlNode node in doc.DocumentElement.GetElementsByTagName("GVGMapLayout")) {
			int id;
			if (node.Attributes["id"] == null || !int.TryParse(node.Attributes["id"].Value, out id)) continue;
			if (id != map_bg_id && id != -1) continue;
			List<Vector3> vec = new List<Vector3>();
			foreach (XmlNode base_node in node.SelectNodes("Base")) {
				float x, y;
				// A Base with a missing or unreadable x or y is skipped, which shifts every later
				// position one index earlier.
				if (base_node.Attributes["x"] == null || !float.TryParse(base_node.Attributes["x"].Value, out x)) continue;
				if (base_node.Attributes["y"] == null || !float.TryParse(base_node.Attributes["y"].Value, out y)) continue;
				vec.Add(new Vector3(x, y, 0f));
			}
			if (vec.Count == 0) continue;
			// An exact id match returns at once, while the first usable -1 layout is kept as the
			// fallback. With layouts -1 then 5 and map 5, the list for 5 is returned.
			if (id == map_bg_id) return vec.ToArray();
			if (default_pos == null) default_pos = vec.ToArray();
		}
		return default_pos;
	}

	void Update()
	{
		if (!m_IsLoaded || m_GvgTop == null) return;
		// 終了までの残り時間
		TimeSpan diff = m_EndTime.Subtract(Global.ServerTime());
		// Negative remaining time is clamped so the label stays at 00:00:00 after the end.
		if (diff.Ticks < 0) diff = TimeSpan.Zero;
		// TotalHours is cast instead of using Hours, so 25 hours 5 minutes shows as 25:05:00
		// rather than wrapping to 01:05:00.
		m_RestTimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", (int)diff.TotalHours, diff.Minutes, diff.Seconds);
	}

	public override void End()
	{
		base.End();
		gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		if (PopupBase.PopupBaseTotal() > 0) {
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
}
