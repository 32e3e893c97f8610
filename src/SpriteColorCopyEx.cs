/*
 * Each LateUpdate copies color and sorting order from mTargetSprite to mMySprite. It then sets
 * this object's local z to +mBaseZ or -mBaseZ, depending on its world y rotation.
 */
using UnityEngine;

//スプライトの色を強制的にコピーする
//スプライトの向きを情報で探して、Z値を切り替える
public class SpriteColorCopyEx : MonoBehaviour {
	//コピーさせる方
	public SpriteRenderer mMySprite;
	//コピー元
	public SpriteRenderer mTargetSprite;
	//表示向きを判定してZ値を使い分ける
	public float mBaseZ;
	// Update is called once per frame
	public void LateUpdate () {
		//色コピー
		mMySprite.color = mTargetSprite.color;
		//ソートレイヤー値をコピー
		if (mMySprite.sortingOrder != mTargetSprite.sortingOrder) {
			mMySprite.sortingOrder = mTargetSprite.sortingOrder;
		}
		//向かせる場所
		float temp_vec = this.transform.eulerAngles.y;
		// For example, a y of 0.5 keeps +mBaseZ, while 180 or 359.5 gives -mBaseZ.
		if (temp_vec > 1f || temp_vec < -1f) {
			//-1
			this.transform.localPosition = new Vector3(this.transform.localPosition.x,this.transform.localPosition.y, -mBaseZ);
		} else {
			//1
			this.transform.localPosition = new Vector3(this.transform.localPosition.x,this.transform.localPosition.y, mBaseZ);
		}
	}
}
