/*
 * Shows the result popup after a raid quest. Set fills in the title, a success or failure message
 * chosen by the boss status, the boss face icon, the kill total, the reward names and a damage
 * ranking built from the attacker list. Awake starts the state at INIT and Set moves it to WAIT.
 * Only in WAIT does Update turn an Escape key release into the same OK path as the button, which
 * runs the stored callback, destroys the popup and sets END.
 */
using UnityEngine;
using System;

using LitJson.CalreTo;

/// <summary>
/// レイドクエスト成功・失敗.
/// </summary>
public class RaidQuestSuccess : PopupBase
{
	/// <summary>
	/// プレファブを取得します.
	/// </summary>
	/// <returns>プレファブ.</returns>
	public static GameObject Instance
	{
		get
		{
			// PopupBase.load is called with the prefab path on every read of Instance, and only
			// the GameObject of the result is returned.
			PopupBase _copy = PopupBase.load<PopupBase>("Prefabs/MyPage/Raid/RaidQuestSuccess");
			return _copy.gameObject;
		}
	}

	/// <summary>
	/// ボタンを押した時に呼ばれます.
	/// </summary>
	/// <param name="code">コード名.</param>
	public void PressCall_Click(string code)
	{
		switch (code)
		{
		case "Button_OK":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if (MyOKAction != null)
			{
				MyOKAction();
			}
			// The callback runs before Destroy is called. Setting END afterwards keeps the Escape
			// branch in Update from running this path a second time.
			Destroy(this.gameObject);
			MyState = STATE.END;
			break;
		}
	}

	/// <summary>
	/// タイトル.
	/// </summary>
	[SerializeField]
	private UILabel MyTitleLabel;

	/// <summary>
	/// メッセージ.
	/// </summary>
	[SerializeField]
	private UILabel MyMessageLabel;

	/// <summary>
	/// フェイスアイコン(レイドボスが表示されます).
	/// </summary>
	[SerializeField]
	private FaceIconBase_v2 MyFaceIcon;

	/// <summary>
	/// トータルの討伐数.
	/// </summary>
	[SerializeField]
	private UILabel MyTotalValueLabel;

	/// <summary>
	/// 獲得アイテムのオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject MyGetItemObject;

	/// <summary>
	/// 獲得アイテム.
	/// </summary>
	[SerializeField]
	private UILabel MyGetItemLabel;

	/// <summary>
	/// ノードリスト.
	/// </summary>
	[SerializeField]
	private NodeListBase MyNodeList;

	/// <summary>
	/// レイドダメージランキングノード.
	/// </summary>
	[SerializeField]
	private GameObject MyRaidDamageRankingNode;

	/// <summary>
	/// OKが押された時に呼ばれるデリゲート.
	/// </summary>
	[SerializeField]
	private Action MyOKAction;

	/// <summary>
	/// 停止.
	/// </summary>
	[SerializeField]
	private BoxCollider MyFromCollider;

	/// <summary>
	/// 停止用.
	/// </summary>
	[SerializeField]
	private BoxCollider MyToCollider;

	private int MyKillValue;

	/// <summary>
	/// RaidBossContainer.
	/// </summary>
	private RaidBossContainer MyRaidBossContainer;

	private STATE MyState;

	/// <summary>
	/// 初期化時に呼ばれます.
	/// </summary>
	/// <param name="kill">討伐数.</param>
	/// <param name="container">Container.</param>
	/// <param name="okAct">押された時のデリゲート.</param>
	public void Set(int kill, RaidBossContainer container, Action okAct)
	{
		MyKillValue = kill;
		MyRaidBossContainer = container;
		MyOKAction = okAct;

		MyTitleLabel.text = string.Format("結果");
		// Status 1 selects the blue success message; any other status value gives the red failure
		// message.
		if (MyRaidBossContainer.status == 1)
		{
			MyMessageLabel.text = string.Format("[0055FF][Lv.{0}]{1}を討伐しました。[-]", MyRaidBossContainer.level, MyRaidBossContainer.name);
		}
		else
		{
			MyMessageLabel.text = string.Format("[FF1100][Lv.{0}]{1}の討伐に失敗しました。[-]", MyRaidBossContainer.level, MyRaidBossContainer.name);
		}
		MyFaceIcon.Set(MyRaidBossContainer);
		MyTotalValueLabel.text = string.Format("{0}体", MyKillValue);

		// A null or empty reward array hides the reward object. Otherwise each reward name is
		// appended with its own newline, so two rewards A and B give "A\nB\n".
		if (container.get_rewards == null ||container.get_rewards.Length == 0)
		{
			Global.SetActiveCompletion(MyGetItemObject, false);
			MyGetItemLabel.text = string.Format("{0}", string.Empty);
		}
		else
		{
			Global.SetActiveCompletion(MyGetItemObject, true);
			MyGetItemLabel.text = string.Empty;
			foreach (var _get in MyRaidBossContainer.get_rewards)
			{
				MyGetItemLabel.text += string.Format("{0}\n", _get.name);
			}
		}

		MyNodeList.Reset();
		// The template node is hidden and cloned once per attacker. Ranks follow the order of
		// attacker_list starting at 1, so the list order decides each rank, not the damage values.
		Global.SetActiveCompletion(MyRaidDamageRankingNode, false);

		int _rank = 1;
		foreach (var _friend in MyRaidBossContainer.attacker_list)
		{
			GameObject _copy = Instantiate(MyRaidDamageRankingNode);
			MyNodeList.Add(_copy);
			_copy.SetActive(true);
			_copy.GetComponent<RaidDamageRankingNode>().Set(_rank, _friend);
			++_rank;
		}

		MyNodeList.Renew();

		MyState = STATE.WAIT;
	}

	/// <summary>
	/// 初期化時に呼ばれます.
	/// </summary>
	private void Awake()
	{
		MyState = STATE.INIT;
	}

	private void Update()
	{
		// Each frame the from collider's enabled flag is copied to the to collider, so the second
		// collider always follows the first.
		if (MyFromCollider.enabled != MyToCollider.enabled)
		{
			MyToCollider.enabled = MyFromCollider.enabled;
		}

		switch (MyState)
		{
		case STATE.INIT:
			break;

		case STATE.WAIT:
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				PressCall_Click("Button_OK");
			}
			break;

		case STATE.END:
			break;
		}
	}

	/// <summary>
	/// ステート.
	/// </summary>
	private enum STATE
	{
		INIT,
		WAIT,
		END,
	}
}
