/*
 * Test button that plays one animation on every unit in the scene. Start caches each UnitBaseAnim
 * found under the names Unit0000 to Unit9998, or Enemy with the same number, together with the
 * first efc_skill object and the BulletPosCheck on Bullet. On press, the button's own GameObject
 * name picks the hash to play. Attack buttons also re-arm the bullet, and raid skill buttons
 * activate the skill object.
 */
using UnityEngine;

///////////////////////////////////////////////////
// アニメーションのテスト用ボタンクラス.
///////////////////////////////////////////////////
public class AnimButton : MonoBehaviour {
	// オブジェクト変数
	GameObject Unit;					//ユニットオブジェクト
	GameObject Skill;					//スキルオブジェクト
	UnitBaseAnim[] Anim;				//アニメクラス
	/// <summary>
	/// This is true only for slots where an object was found, so OnPress never touches the null
	/// entries in Anim.
	/// </summary>
	bool[] AnimFlag;					//アニメクラス反応判定
	BulletPosCheck BulletPos;			//弾クラス


	//==============================
	// 「非公開」関数群.
	//==============================

	void Start() {
		Anim = new UnitBaseAnim[9999];
		AnimFlag = new bool[9999];
		for (int i = 0; i < 9999; i++)
		{
			AnimFlag[i] = false;

			string unitName = "Unit";
			unitName += i.ToString("0000");
			// A Unit name takes the slot first. The Enemy name with the same number is looked up
			// only when no Unit exists.
			Unit = GameObject.Find(unitName);					//ユニットを取得
			if (Unit)
			{
				Anim[i] = Unit.GetComponent(typeof(UnitBaseAnim)) as UnitBaseAnim;
				AnimFlag[i] = true;
			}

			if (!Unit)
			{
				string enemyName = "Enemy";
				enemyName += i.ToString("0000");
				Unit = GameObject.Find(enemyName);					//敵ユニットを取得
				if (Unit)
				{
					Anim[i] = Unit.GetComponent(typeof(UnitBaseAnim)) as UnitBaseAnim;
					AnimFlag[i] = true;
				}
			}
		}
		// Only the lowest-numbered efc_skill object is kept. If none exists, Skill stays null and
		// the raid skill buttons only play the animation.
		for (int i = 0; i < 9999; i++)
		{
			string skillName = "efc_skill";
			skillName += i.ToString("0000");
			Skill = GameObject.Find(skillName);					//スキルを取得
			if (Skill)
			{
				break;
			}
		}

		GameObject bulletObject;
		bulletObject = GameObject.Find("Bullet");					//弾を取得
		// Start needs an object named Bullet, because GetComponent is called on the result without
		// a check.
		BulletPos = bulletObject.GetComponent(typeof(BulletPosCheck)) as BulletPosCheck;
	}

	void OnPress(bool isDown) {
		if (isDown == true)
		{
			for (int i = 0; i < 9999; i++)
			{
				if (AnimFlag[i] == true)
				{
					//アニメーション再生（ユニット1体分）
					if (gameObject.name == "Wait_RU")
					{
						Anim[i].ChangeAnim(BattleUnitAnimeTbl.Wait_RU_Anim, 0);
					}
					if (gameObject.name == "Wait_R")
					{
						Anim[i].ChangeAnim(BattleUnitAnimeTbl.Wait_R_Anim, 0);
					}
					if (gameObject.name == "Walk_RU")
					{
						Anim[i].ChangeAnim(BattleUnitAnimeTbl.Walk_RU_Anim, 0);
					}
					if (gameObject.name == "Walk_R")
					{
						Anim[i].ChangeAnim(BattleUnitAnimeTbl.Walk_R_Anim, 0);
					}
					if (gameObject.name == "Atk_RU")
					{
						Anim[i].ChangeAnim(BattleUnitAnimeTbl.Atk_RU_Anim, 0);
						// Clearing Shot puts the bullet back into its waiting state, where it
						// launches on the next nonzero Event A value. Atk_RU aims it up-right at
						// (0.5, 0.5), and Atk_R aims it straight right at (1, 0).
						BulletPos.Shot = false;
						BulletPos.mDir.x = 0.5f;
						BulletPos.mDir.y = 0.5f;
					}
					if (gameObject.name == "Atk_R")
					{
						Anim[i].ChangeAnim(BattleUnitAnimeTbl.Atk_R_Anim, 0);
						BulletPos.Shot = false;
						BulletPos.mDir.x = 1.0f;
						BulletPos.mDir.y = 0.0f;
					}
					if (gameObject.name == "Damage1_RU")
					{
						Anim[i].ChangeAnim(BattleUnitAnimeTbl.Damage1_RU_Anim, 0);
					}
					if (gameObject.name == "Damage1_R")
					{
						Anim[i].ChangeAnim(BattleUnitAnimeTbl.Damage1_R_Anim, 0);
					}
					if (gameObject.name == "Damage2_RU")
					{
						Anim[i].ChangeAnim(BattleUnitAnimeTbl.Damage2_RU_Anim, 0);
					}
					if (gameObject.name == "Damage2_R")
					{
						Anim[i].ChangeAnim(BattleUnitAnimeTbl.Damage2_R_Anim, 0);
					}
					if (gameObject.name == "RaidSkillAtkA")
					{
						Anim[i].ChangeAnim(BattleUnitAnimeTbl.BossSkillAtkA_Anim, 0);
						if (Skill)
						{
							Skill.SetActive(true);
						}
					}
					if (gameObject.name == "RaidSkillAtkB")
					{
						Anim[i].ChangeAnim(BattleUnitAnimeTbl.BossSkillAtkB_Anim, 0);
						if (Skill)
						{
							Skill.SetActive(true);
						}
					}
					if (gameObject.name == "RaidSkillAtkC")
					{
						Anim[i].ChangeAnim(BattleUnitAnimeTbl.BossSkillAtkC_Anim, 0);
						if (Skill)
						{
							Skill.SetActive(true);
						}
					}
				}
			}
		}
	}
}
