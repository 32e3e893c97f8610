/*
 * Creates face icons from a prefab under Resources and fills them from the many server containers
 * that carry a card. Every container overload only picks a card number, element, army and upgrade
 * level, then forwards them to the four-argument Set inherited from FaceIconPrefab. Supporting a
 * new container therefore means one more forwarding line. Tap forwarding and widget depth are
 * written through set-only properties once GetInstance has placed the icon.
 */
using UnityEngine;
using LitJson.CalreTo;

/// <summary>
/// 顔アイコン（各データから設定）
/// FaceIconBase_v2 makes one under itself for each Set; nodes and lists also hold it directly.
/// </summary>
public class FaceIconPrefab_v2 : FaceIconPrefab
{
	public const string MyPrefabPath = "Prefabs/MyPage/Common/FaceIconPrefab_v2";

	[SerializeField]
	private OnEventSendMessage		MyOnEventSendMessage;

	/// <summary>
	/// 生成
	/// </summary>
	static public FaceIconPrefab_v2 GetInstance(Transform parent)
	{
		// Resources.Load runs again on every call. Assigning transform.parent keeps the world
		// position, so the next two lines snap the icon onto the parent's origin at unit scale.
		var ins = Instantiate(Resources.Load<FaceIconPrefab_v2>(MyPrefabPath));
		ins.transform.parent = parent;
		ins.transform.localPosition = Vector3.zero;
		ins.transform.localScale = Vector3.one;
		return ins;
	}

	/// <summary>
	/// タップ時に PressCall_Click を受け取るオブジェクト
	/// </summary>
	public GameObject hasReceiver { set {
		MyOnEventSendMessage.hasReceiver = value;
	}}

	public int hasDepth { set {
		Global.UIWidgetDepth_Start(transform, value);
	}}

	/// <summary>
	/// 色味（選択済みの暗転など）
	/// </summary>
	public void SetTintColor(Color rgb)
	{
		// Passing true also tints inactive children, so parts that are shown later keep the tint.
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.color = rgb;
		}
	}

	/// <summary>
	/// 空の枠に戻す
	/// </summary>
	public void ResetFaceIcon()
	{
		Set();
	}

	public void Set()
	{
		// Card 0, element and army -1 and upgrade 0 are what every empty case passes, including
		// ResetFaceIcon and raid bosses.
		Set(0, -1, -1, 0);
	}

	// カード報酬のみ顔アイコンになる
	public void Set(LoginStampContainer container)		{ Set(container.card_id, container.element_type, container.army_type, 0); }
	public void Set(PresentContainer container)			{ Set(container.card_id, container.element_type, container.army_type, 0); }
	public void Set(UserTrophyContainer container)		{ Set(container.contents_id, -1, -1, 0); }

	// リーダーカード（ClanMemberContainer, SupportUserListContainer も）
	public void Set(ClanContainer container)			{ Set(container.master_card_id, container.master_card_element, container.master_card_army, container.upgrade_level); }
	public void Set(UserListContainer container)		{ Set(container.leader_card_id, container.elementType, container.army_type, container.upgrade_level); }
	public void Set(MessageContainer container)			{ Set(container.leader_card_id, container.elementType, container.army_type, container.upgrade_level); }
	public void Set(DuelTopEnemyContainer container)	{ Set(container.leader_card_id, container.elementType, container.army_type, container.upgrade_level); }

	// カード
	public void Set(MasterCardContainer container)		{ Set(container.cardno, container.elementType, container.army_type, 0); }
	public void Set(UserDetailCardContainer container)	{ Set(container.cardno, container.elementType, container.army_type, container.upgrade_level); }

	// レイドボスはカード番号を持たないので枠のみ
	public void Set(RaidBossContainer container)		{ Set(); }
}
