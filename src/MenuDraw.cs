/*
 * Refreshes the two score labels and the drop slots each time the object is enabled; every slot is
 * hidden first, then slot i is shown with its sprite, rarity and count only when drop count i is
 * above zero.
 */
using UnityEngine;

public class MenuDraw : MonoBehaviour {

	public	BattleManager_Script	mBattleManager;
	public	UILabel					mYuniLabel;
	public	UILabel					mGjLabel;
	public	BattleDropSelect[]		mDropSelect;

	public void CheckUpdate(){
		mYuniLabel.text = mBattleManager.GetYuniScoreManager().GetScore().ToString();
		mGjLabel.text = mBattleManager.GetGjScoreManager().GetScore().ToString();
		for(int i = 0; i < mDropSelect.Length; i++){
			mDropSelect[i].SetActive(false);
		}
		//アイテムチェック
		for(int i = 0; i < mDropSelect.Length; i++){
			if(mBattleManager.GetDropNum(i) > 0){
				mDropSelect[i].SetSpriteData(mBattleManager.GetDropBadgeFlag(i), mBattleManager.GetDropRarity(i));
				mDropSelect[i].SetVal(mBattleManager.GetDropNum(i));
				mDropSelect[i].SetActive(true);
			}
		}
	}

	void OnEnable () {
		CheckUpdate();
	}
}
