using UnityEngine;
using LitJson.CalreTo;

/// <summary>
/// レイド画面の他ユーザーのキラー凶敵(救援要請)一覧のノード。
/// 残り時間のラベルは RaidVersus が毎フレーム更新する。
/// </summary>
public class RaidVersusNode : MonoBehaviour
{
	[SerializeField]
	private AtlasNumber_v2 MyLevelNumber;
	[SerializeField]
	private UILabel MyNameLabel;
	[SerializeField]
	private UILabel MyHPLabel;
	[SerializeField]
	private UISlider MyHPSlider;
	[SerializeField]
	private UILabel MyTimerLabel;
	[SerializeField]
	private GameObject MyNewObject;
	[SerializeField]
	private GameObject MyAliveObject;
	[SerializeField]
	private GameObject MyDeadObject;

	/// <summary>
	/// 残り時間のラベル
	/// </summary>
	public UILabel hasTimerLabel { get { return MyTimerLabel; } }

	public void Set(RaidBossContainer container, UIAtlas atlas)
	{
		MyLevelNumber.hasAtlas = atlas;
		MyLevelNumber.hasValue = container.level.ToString();
		MyNameLabel.text = container.name;
		MyNameLabel.SetDirty();
		// 新着の救援要請
		Global.SetActiveCompletion(MyNewObject, container.new_flag == 1);
		// 1は撃破済み、それ以外は残りHPを出す
		Global.SetActiveCompletion(MyDeadObject, container.status == 1);
		Global.SetActiveCompletion(MyAliveObject, container.status != 1);
		MyHPLabel.text = string.Format("{0}/{1}", container.hp, container.max_hp);
		MyHPLabel.SetDirty();
		MyHPSlider.value = (container.max_hp > 0) ? container.hp / (float)container.max_hp : 0f;
	}
}
