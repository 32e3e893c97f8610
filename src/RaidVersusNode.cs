/*
 * Fills one rescue-request row: Set readies the inherited display with the atlas and fills it from
 * the container, then shows the new marker only when new_flag is 1.
 */
using UnityEngine;
using LitJson.CalreTo;

/// <summary>
/// レイド画面の他ユーザーのキラー凶敵(救援要請)一覧のノード。
/// レベル・名前・HPはシンプルnodeと同じ表示で、残り時間のラベル(RaidVersus が毎フレーム更新)と新着表示を持つ。
/// </summary>
public class RaidVersusNode : RaidVersusSimpleNode
{
	[SerializeField]
	private UILabel MyTimerLabel;
	[SerializeField]
	private GameObject MyNewObject;

	/// <summary>
	/// 残り時間のラベル
	/// </summary>
	public UILabel hasTimerLabel { get { return MyTimerLabel; } }

	public void Set(RaidBossContainer container, UIAtlas atlas)
	{
		Initialize(atlas);
		SetData(container);
		// 新着の救援要請
		Global.SetActiveCompletion(MyNewObject, container.new_flag == 1);
	}
}
