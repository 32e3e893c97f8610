/*
 * Shows a face icon by creating a FaceIconPrefab_v2 under this object's transform on each Set
 * call, after destroying the previous one. Each Set overload with a body calls _InstantiateFace
 * and then forwards its arguments to the matching Set on the new prefab. A hidden placeholder
 * widget supplies the depth, and isActive decides whether new icons start active.
 */
using UnityEngine;
using LitJson.CalreTo;

//
// 顔アイコン便利ツール
//
public class FaceIconBase_v2 : MonoBehaviour
{
	//
	// 参照
	//
	[SerializeField] private GameObject MyHideObject;
	private FaceIconPrefab_v2 MyFaceIconPrefab;

	//
	// その他
	//
	private bool MyActiveFlg = true;


	//
	// 簡易化
	//
	public bool isActive { set { MyActiveFlg = value; } }
	public GameObject hasReceiver { set { if( MyFaceIconPrefab != null ) { MyFaceIconPrefab.hasReceiver = value; } } }
	/// <summary>
	/// Before any Set, the depth goes to the hidden placeholder's widget, which _InstantiateFace
	/// copies to the new icon, so a depth set early still applies.
	/// </summary>
	public int hasDepth { set { if( MyFaceIconPrefab != null ) { MyFaceIconPrefab.hasDepth = value; } else { MyHideObject.GetComponent<UIWidget>().depth = value; } } }


	//
	// 顔アイコンを設定
	//
	public void Set() { _InstantiateFace(); MyFaceIconPrefab.Set(); }
	public void Set(int card, int element, int army, int upgrade_level) { _InstantiateFace(); MyFaceIconPrefab.Set(card, element, army, upgrade_level); }

	//
	// 顔アイコンを設定( 汎用 )
	//
	public void Set(LoginStampContainer container)		{ _InstantiateFace(); MyFaceIconPrefab.Set(container); }
	public void Set(PresentContainer container)			{ _InstantiateFace(); MyFaceIconPrefab.Set(container); }
	public void Set(UserTrophyContainer container)		{}
	public void Set(ClanContainer container)			{ _InstantiateFace(); MyFaceIconPrefab.Set(container); }
	public void Set(ClanMemberContainer container)		{ _InstantiateFace(); MyFaceIconPrefab.Set(container); }
	public void Set(MessageContainer container)			{ _InstantiateFace(); MyFaceIconPrefab.Set(container); }
	public void Set(SupportUserListContainer container)	{ _InstantiateFace(); MyFaceIconPrefab.Set(container); }
	public void Set(UserDetailCardContainer container)	{ _InstantiateFace(); MyFaceIconPrefab.Set(container); }
	public void Set(UserListContainer container)		{ _InstantiateFace(); MyFaceIconPrefab.Set(container); }
	public void Set(MasterCardContainer container)      { _InstantiateFace(); MyFaceIconPrefab.Set(container); }
	public void Set(RaidBossContainer container)      { _InstantiateFace(); MyFaceIconPrefab.Set(container); }
	public void Set(DuelTopEnemyContainer container)	{ _InstantiateFace(); MyFaceIconPrefab.Set(container); }

    public void SetTintColor(Color rgb)
    {
        // Needs a prior Set call, since it uses the icon that Set creates.
        MyFaceIconPrefab.SetTintColor(rgb);
    }


	//
	// 引数に応じた「見た目のみ」ないしはアイコンを作成
	//
	private void _InstantiateFace()
	{
		// Destroying first keeps at most one icon under this object.
		_Destroy();
		MyFaceIconPrefab = FaceIconPrefab_v2.GetInstance( gameObject.transform );
		MyFaceIconPrefab.hasDepth = MyHideObject.GetComponent<UIWidget>().depth;
		// isActive only affects icons created after it is set; the current icon's active state is
		// left unchanged.
		MyFaceIconPrefab.gameObject.SetActive( MyActiveFlg );
	}

	// 破棄
	private void _Destroy()
	{
		if( MyFaceIconPrefab != null )
		{
			Destroy(MyFaceIconPrefab.gameObject);
			MyFaceIconPrefab = null;
		}
	}


	private void Awake()
	{
		MyHideObject.SetActive( false );
	}

	private void OnDestroy()
	{
		_Destroy();
	}
}
