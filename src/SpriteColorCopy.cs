using UnityEngine;

//スプライトの色を強制的にコピーする
public class SpriteColorCopy : MonoBehaviour {
	//コピーさせる方
	public SpriteRenderer mMySprite;
	//コピー元
	public SpriteRenderer mTargetSprite;
	// Update is called once per frame
	public void LateUpdate () {
		//色コピー
		mMySprite.color = mTargetSprite.color;
		//ソートレイヤー値をコピー
		if (mMySprite.sortingOrder != mTargetSprite.sortingOrder) {
			// Writes the order only when it differs, but the colour is copied on every frame.
			mMySprite.sortingOrder = mTargetSprite.sortingOrder;
		}
	}
}
