/*
 * Shows a unit's status icon: SetIcon plays the table animation for the chosen type, and the
 * position stored by SetPosition is applied each physics step and whenever the icon is inactive.
 */
using UnityEngine;

/** ユニットアイコンスクリプト */
public class UnitIcon_Script : MonoBehaviour
{
	// アイコン種類
	public enum eUNIT_ICON_TYPE
	{
		eTYPE_SELECT = 0 , 
		eTYPE_TARGET , 
		eTYPE_BATTLE , 
		eTYPE_POISON , 
		eTYPE_MOVE , 
		eTYPE_FORCE_MOVE , 
		eTYPE_PARALYSIS , 
		eTYPE_CURSE , 
		eTYPE_NUM , 
	}	
	
	private eUNIT_ICON_TYPE eIconType;		// アイコン
	public BaseAnimator mBaseAnimator;
	private Vector3 mPosition;
	
	//---------------------------------------------
	/** アクティブ設定 */
	public void SetActive(bool set)
	{
		// Unlike the HP bar, the position is applied whenever the object is inactive, even when
		// set is false.
		if (this.gameObject.activeSelf == false) {
			transform.localPosition = mPosition;
		}

		this.gameObject.SetActive(set);		
	}
	
	//---------------------------------------------
	/** 座標設定 */
	public void SetPosition( float pos_x , float pos_y )
	{
		mPosition.x = pos_x;
		mPosition.y = pos_y;		
		mPosition.z = 20f;	// 表示順（手前）		
	}
	
	//---------------------------------------------
	/** アイコン変更 */
	public void SetIcon( eUNIT_ICON_TYPE eIcon )
	{
		// The animation changes only when the type differs; FirstInit sets eTYPE_SELECT without
		// playing it, so a first SetIcon(eTYPE_SELECT) plays nothing.
		if( eIconType != eIcon ){
			eIconType = eIcon;
			mBaseAnimator.ChangeAnim( BattleUnitIconAnimeTbl.UNIT_ICON_ANIM_ID_TBL[ (int)eIconType ] , 0.0f );
		}		
	}
	
	//---------------------------------------------
	/** 初期化 */
	public void FirstInit()
	{
		mPosition = new Vector3();
		// アイコン初期化
		eIconType = eUNIT_ICON_TYPE.eTYPE_SELECT;
		
		this.gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		// 座標更新
		transform.localPosition = mPosition;
	}
}
