/*
 * Reuses a fixed ring of 24 point items, created once by FirstInit under the main panel, cycling
 * through them for each drop; a single optional event item is created hidden and shown on request.
 * FirstInit must run before either create method.
 */
using UnityEngine;

public class PointItemManager : MonoBehaviour {

	private const int POINT_ITEM_MAX		= 24;	//***一気に沢山来た時に、破棄処理が起き、マナが多めに入る現象が起きないように、数を10→24に増やす

	public BattleManager_Script	mBattleManager;

	//===共通===
	private Transform		tPanelMain;

	//===ポイント===
	private BattlePointItem[]	mPointItem;

	//===イベントポイント(蜘蛛の糸)===
	private GameObject			mEventItem;//***英語・変数名統一

	private int mPointItemCount;

	//objectから探し始めると、殆ど使わずに、数が増えていくほど遅くなる
	//スクリプト配列から作成する
	public void FirstInit(bool bEventItem )
	{
		tPanelMain = mBattleManager.GetPanelMainTransform();

		//ポイントアイテムの初め数は決まっている
		mPointItem = new BattlePointItem[POINT_ITEM_MAX];

		for( int i = 0; i < POINT_ITEM_MAX; ++i )
		{
			// Each item is cloned from mCommonDataObj[11]. Before initialization, any badge or
			// item sub-object whose enable flag is false is deleted.
			GameObject obj = Instantiate(mBattleManager.mBattleRoot.mCommonDataObj[11], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);//***アイテム取得エフェクト
			obj.transform.parent = tPanelMain;
			mPointItem[i] = obj.GetComponent<BattlePointItem>();

			for( int j = 0; j < mBattleManager.mBattleRoot.mEnableBadgeNum; ++j )
			{
				if( mBattleManager.mBattleRoot.mEnableBadgeList[j] == false )
				{
					mPointItem[i].DeleteBadgeObj(j);
				}
			}
			for( int j = 0; j < mBattleManager.mBattleRoot.mEnableItemNum; ++j )
			{
				if( mBattleManager.mBattleRoot.mEnableItemList[j] == false )
				{
					mPointItem[i].DeleteItemObj(j);
				}
			}

			mPointItem[i].FirstInit(mBattleManager, tPanelMain);
		}

		if( bEventItem )
		{
			mEventItem = Instantiate(mBattleManager.mBattleRoot.mCommonDataObj[15], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);//***アイテム取得エフェクト
			mEventItem.transform.parent = tPanelMain;
			mEventItem.SetActive(false);
		}

		mPointItemCount = 0;
	}



	public void PointItemCreate( 
		BattlePointItem.ePOINT_TYPE eType, 
		int nPoint, 
		Vector2 vPos,
		int nRarity = 0)
	{
		// The slot is reused in turn; if its item is still running, it is ended first. With 24
		// slots, after slot 23 the counter becomes 24 % 24 = 0, so the 25th drop takes over the
		// first item.
		if( mPointItem[mPointItemCount].IsEnd() == false )
		{
			mPointItem[mPointItemCount].SetPointEnd();
		}

		mPointItem[mPointItemCount].SetPointParam( eType, nPoint, vPos, nRarity );

		mPointItemCount++;
		mPointItemCount %= POINT_ITEM_MAX;
	}
	
	public void EventItemCreate( Vector2 vPos )
	{
		// The event item exists only if FirstInit received true; otherwise this does nothing. It
		// is placed at Z 15 on the main panel.
		if( mEventItem != null )
		{
			Vector3 vTmp = new Vector3(vPos.x, vPos.y, 15.0f);	//***アイテム取得エフェクト
			mEventItem.transform.localPosition = vTmp;
			
			mEventItem.SetActive(true);
		}
	}
	
}
