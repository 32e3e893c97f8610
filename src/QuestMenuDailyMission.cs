/*
 * Shows the first quest group of the current event quest as one node per difficulty, with its
 * title and end time, and starts the difficulty the player picks. A node click arrives as a code
 * string and is parsed into a difficulty. QuestStart then records the selection in dataContainer
 * and moves on to supporter selection. When LP is short, it opens a recovery window that leads to
 * the shop instead.
 */
using UnityEngine;
using LitJson.CalreTo;

/// <summary>
/// 曜日クエスト画面。QuestMenu が GetDailyQuestTop で選んだ dataContainer.CurrentEventQuest の
/// 難易度ごとのクエストを DailyEventNode に並べ、選ばれた難易度でサポート選択へ進む。
/// </summary>
public class QuestMenuDailyMission : MenuBaseSingleton<QuestMenuDailyMission>
{
	[SerializeField]
	private GameObject	MyHideObject;
	[SerializeField]
	private UILabel	MyTitleLabel;
	[SerializeField]
	private UILabel	MyLimitLabel;
	[SerializeField]
	private DailyEventNode[] MyDailyEventNode;

	private EventQuestContainer MyEventQuestContainer;

	public static QuestMenuDailyMission GetInstance()
	{
		return MenuBaseSingleton<QuestMenuDailyMission>.GetInstance("Prefabs/MyPage/Quest/SelectDailyMissionMenu");
	}

	public void PressCall_Click(string code)
	{
		// "Quest1Node" から順に難易度 0,1,2... のクエスト
		if (code.StartsWith("Quest") && code.EndsWith("Node"))
		{
			int difficulty;
			// The digits sit between the 5-letter "Quest" and the 4-letter "Node". "Quest2Node"
			// gives "2", which passes the range check and starts index 1, while "QuestNode" yields
			// an empty string and fails to parse.
			if (int.TryParse(code.Substring(5, code.Length - 9), out difficulty) && 0 < difficulty && difficulty <= MyEventQuestContainer.quest[0].quest.Length)
			{
				CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);
				QuestStart(difficulty - 1);
			}
		}
	}

	private void QuestStart(int difficulty)
	{
		DbResQuest quest = MyEventQuestContainer.quest[0].quest[difficulty];
		dataContainer.EventQuestDataSelectId = 0;
		dataContainer.EventQuestRankSelectId = quest.questrank;
		// サポート選択の短縮(スキップ)もこの難易度のクエストを使う
		dataContainer.DailySelectDifficulty = difficulty;
		// LPが足りなければ回復ウィンドウ(ショップへ)
		if (quest.cost <= dataContainer.UserBase.hp)
		{
			dataContainer.QuestTypeID = dataContainer.QuestType.Daily;
			MyPageTransControl.Instance.Trans("QuestFriendMenu");
		}
		else
		{
			new RestWindow().Open(delegate () {
				MyPageTransControl.Instance.Trans("ShopMenu");
			});
		}
	}

	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{
		MyEventQuestContainer = dataContainer.getCurrentEventQuest();
	}

	public override bool IsInitializeEnd()
	{
		// The menu counts as ready once getCurrentEventQuest has returned a non-null container.
		return MyEventQuestContainer != null;
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		MyHideObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Mission);
		MenuStatusBar.GetInstance().SetHpExpBar_Return(delegate () { MyPageTransControl.Instance.Back(); });

		QuestDataContainer quest_data = MyEventQuestContainer.quest[0];
		MyTitleLabel.text = quest_data.name;
		if (MyEventQuestContainer.eventdata != null)
		{
			System.DateTime EndTime = Global.STime2CTime(MyEventQuestContainer.eventdata.end_date);
			// The {3:00} and {4:00} formats zero-pad hours and minutes, so 9:05 shows as 09:05.
			MyLimitLabel.text = string.Format("{0}/{1}({2}) {3:00}:{4:00}まで", EndTime.Month, EndTime.Day, Global.GetDayOfWeekJP(EndTime), EndTime.Hour, EndTime.Minute);
		}

		// ノードより多いクエストは出さない、余ったノードは隠す
		for (int n = 0; n < MyDailyEventNode.Length; n++)
		{
			bool active = n < quest_data.quest.Length;
			MyDailyEventNode[n].gameObject.SetActive(active);
			if (active)
			{
				string reward = (quest_data.reward != null && n < quest_data.reward.Length) ? quest_data.reward[n] : string.Empty;
				MyDailyEventNode[n].Set(quest_data.quest[n], reward, false, dataContainer.QuestType.Daily);
			}
		}
	}

	public override void End()
	{
		MyHideObject.SetActive(false);
		gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		if (QuestMenu.GetInstance().IsOpenAlretMessageWindow())
		{
			// Returning false keeps the menu in place while QuestMenu's alert window is open.
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
}
