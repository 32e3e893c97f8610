/*
 * Test button for one boss. Start keeps the BossBaseAnim of the lowest-numbered object from
 * Boss0000 to Boss0049, and the BossBulletPosCheck on Bullet. A press plays the boss animation
 * named by the button's own GameObject name.
 */
using UnityEngine;

///////////////////////////////////////////////////
// ボス用テストボタンクラス.
///////////////////////////////////////////////////
public class BossAnimButton : MonoBehaviour {
	// オブジェクト変数
	GameObject Unit;					//ユニットオブジェクト
	BossBaseAnim Anim;					//アニメクラス
	BossBulletPosCheck BulletPos;			//弾クラス

	void Start () {
		for (int i = 0; i < 50; i++)
		{
			string str = "Boss";
			str += i.ToString("0000");
			Unit = GameObject.Find(str);					//ボスを取得
			if (Unit)
			{
				Anim = Unit.GetComponent(typeof(BossBaseAnim)) as BossBaseAnim;
				// Only the first boss found is driven; higher-numbered bosses are ignored.
				break;
			}
		}

		GameObject obj;
		obj = GameObject.Find("Bullet");					//弾を取得
		BulletPos = obj.GetComponent(typeof(BossBulletPosCheck)) as BossBulletPosCheck;
	}

	void OnPress(bool isDown) {
		if (isDown == true)
		{
			//アニメーション再生（ボス用）
			if (gameObject.name == "Wait")
			{
				Anim.ChangeAnim(BattleBossAnime.Boss_Wait_Anim, 0);
			}
			if (gameObject.name == "Walk")
			{
				Anim.ChangeAnim(BattleBossAnime.Boss_Walk_Anim, 0);
			}
			if (gameObject.name == "Atk1")
			{
				Anim.ChangeAnim(BattleBossAnime.Boss_Atk1_Anim, 0);
				// The attack buttons also clear Shot and set the bullet direction, Atk1 up-right
				// and Atk2 straight right, in the same way AnimButton re-arms the unit bullet.
				BulletPos.Shot = false;
				BulletPos.mDir.x = 0.5f;
				BulletPos.mDir.y = 0.5f;
			}
			if (gameObject.name == "Atk2")
			{
				Anim.ChangeAnim(BattleBossAnime.Boss_Atk2_Anim, 0);
				BulletPos.Shot = false;
				BulletPos.mDir.x = 1.0f;
				BulletPos.mDir.y = 0.0f;
			}
			if (gameObject.name == "Damage")
			{
				Anim.ChangeAnim(BattleBossAnime.Boss_Damage_Anim, 0);
			}
			if (gameObject.name == "Charge")
			{
				Anim.ChangeAnim(BattleBossAnime.Boss_Charge_Anim, 0);
			}
		}
	}
}
