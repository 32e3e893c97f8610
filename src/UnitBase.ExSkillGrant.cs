/*
 * Sets up, grants, advances and queries a unit's extra skills. SetExSkill fills mExSkill from
 * parallel arrays and instantiates this unit's effect objects into mExSkillObject and
 * mExSkillObjectGvg. SetStartExSkill, GrantExSkill and RemoveGrantExSkill index that object array,
 * so SetExSkill must run first. SetStartExSkill reads another unit's skill data, chosen by skill
 * number and by whether _unit_id is this unit, and either queues an entry in mGrantExSkill or
 * applies it at once. GrantExSkill and RemoveGrantExSkill change that list while the battle runs,
 * and CheckExSkill runs each frame to apply every queued entry, advance its mTime counter and drop
 * it when it expires.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class UnitBase : MonoBehaviour , IArmyParam {

	//*****************************************
	// スキルをリソースから読み込み
	// リソースのスキル番号展開時
	// 味方の時は0等の添え字型になる
	//*****************************************
	public void SetStartExSkill(
		int[] _skills = null,
		int[] _effect = null,
		int[] _army = null,
		int[] _element = null,
		int[] _arg1 = null,
		int[] _arg2 = null,
		int[] _arg3 = null,
		int[] _arg4 = null,
		int[] _arg5 = null,
		int[] _arg6 = null,
		int[] _arg7 = null,
		int[] _arg8 = null,
		int[] _arg9 = null,
		int[] _arg10 = null,
		int _unit_id = -1)
	{
		// A null _skills array does nothing. Every other array is read at the same index, so each
		// must be non-null and at least as long as _skills, or an exception is thrown.
		if (_skills == null)
		{
			return;
		}
		// Each entry builds a temporary ExSkill. Only the skill numbers listed in the switch keep
		// it or act on it; any other number is dropped.
		for (int i = 0; i < _skills.Length; i++)
		{
			//仮クラス生成
			ExSkill tmp = new ExSkill(
				_skills[i],
				_effect[i], 
				_army[i], 
				_element[i], 
				_arg1[i],
				_arg2[i],
				_arg3[i],
				_arg4[i],
				_arg5[i],
				_arg6[i],
				_arg7[i],
				_arg8[i],
				_arg9[i],
				_arg10[i]
				);
			switch (_skills[i])
			{
				//スキルの内容によって、使われ方に差があるので、
				//付与スキルに対応するスキルは処理を不要なフレームから取り除いておく
				//ここでは、付与スキル処理を行う箇所からの移動、もしくはオブジェクト生成のみ記述
			    case 5: 		//継続回復
					// Continuous recovery is queued only on non-player units.
					if (!mPlayerFlag)
					{
						mGrantExSkill.Add(tmp);
					}
					break;
				case 17:	//戦闘補正
					if (!mPlayerFlag)
					{
						// mArg1 sets the scope. With 0 the skill applies only when the data
						// belongs to this unit; with 1 it applies to every unit that gets the
						// call. Any other value applies nothing.
						if ((tmp.mArg1 == 0 && _unit_id == mUnitID) ||
						    tmp.mArg1 == 1)
						{
							// The sign of t picks an UP or DOWN effect, and the magnitude is
							// always passed as a positive value. When t is exactly 0 the else
							// branch runs, so a DOWN effect of 0 is set.
							float t = tmp.mArg3 * COLOR_A_MIN;
							// Duration is mArg4 * EX_SKILL_TIME_RATE, plus 6 * EX_SKILL_TIME_RATE
							// in GvG mode. For example, mArg4 = 10 gives 10 rate units, or 16 in
							// GvG.
							int GvGModeOverTime = mBattleManager.GetGvGModeFlag() ? (6 * EX_SKILL_TIME_RATE) : 0;
							// mArg2 chooses the stats. With 0 only attack changes, with 1 only
							// defense changes, and with any other value both change.
							if (tmp.mArg2 != 1)
							{
								if(t > 0)
								{
									SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP,
										tmp.mArg4 * EX_SKILL_TIME_RATE + GvGModeOverTime,
										t);
								}
								else
								{
									SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN,
										tmp.mArg4 * EX_SKILL_TIME_RATE + GvGModeOverTime,
										-t);
								}
							}
							if (tmp.mArg2 != 0)
							{
								if(t > 0)
								{
									SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP,
										tmp.mArg4 * EX_SKILL_TIME_RATE + GvGModeOverTime,
										t);
								}
								else
								{
									SetAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN,
										tmp.mArg4 * EX_SKILL_TIME_RATE + GvGModeOverTime,
										-t);
								}
							}
						}
					}
					break;
				case 18://徴収数UP(指定属性)
					// Uses the same mArg1 scope rule as case 17, but with no player-side filter.
					if ((tmp.mArg1 == 0 && _unit_id == mUnitID) ||
					    tmp.mArg1 == 1)
					{
						mGrantExSkill.Add(tmp);
					}
					break;
				case 11://徴収数UP(チーム)
					if ((tmp.mArg1 == 0 && _unit_id == mUnitID) ||
					    tmp.mArg1 == 1)
					{
						mGrantExSkill.Add(tmp);
					}
					break;
				case 21:
				case 23:
				case 26:
				case 27:
				case 28:
				case 33:
				case 6:
				    // These skill numbers are kept only by the unit that owns the data.
				    if (_unit_id == mUnitID)
					{
						mGrantExSkill.Add(tmp);
					}
					break;
				case 24://左側のキャラに影響
				case 25://右側のキャラに影響
				    // Skills 24 and 25 are kept only by units other than the owner.
				    if (_unit_id != mUnitID)
					{
						mGrantExSkill.Add(tmp);
					}
					break;
				case 29://左右双方に影響
					// mArg1 is 0 for the owner only, 1 for the other units only, and 2 for both.
					// Any other value queues nothing.
					if (tmp.mArg1 == 0 || tmp.mArg1 == 2)
					{
						if (_unit_id == mUnitID)
						{
							mGrantExSkill.Add(tmp);
						}
					}
					if (tmp.mArg1 == 1 || tmp.mArg1 == 2)
					{
						if (_unit_id != mUnitID)
						{
							mGrantExSkill.Add(tmp);
						}
					}
					break;

			    case 20://大英雄勲章スキル

					GameObject medalsObj;
					// The medal skill is not queued here. Only the owner adjusts the look of its
					// effect object.
					if (_unit_id == mUnitID)
					{
						// A non-negative mArg8 selects a custom object slot; otherwise slot 13 is
						// used, the same fallback SetExSkill and RemoveGrantExSkill use.
						if(tmp.mArg8 >= 0)
						{
							medalsObj = mExSkillObject[tmp.mArg8];
						}else{
							medalsObj = mExSkillObject[13];
						}
						
						//エフェクト色差し替え
						if(tmp.mArg5 > -1)
						{
							ParticleSystem[] childObj = medalsObj.GetComponentsInChildren<ParticleSystem>(true);
							ParticleSystem.MinMaxGradient color = new ParticleSystem.MinMaxGradient();
							
							// mArg5 is unpacked as 0xRRGGBB. For example, 0x123456 gives R 0x12, G
							// 0x34 and B 0x56, with alpha fixed at 255. A value of -1 keeps the
							// prefab's colours.
							byte colorR = (byte)((tmp.mArg5 & 0xff0000) >> 16);
							byte colorG = (byte)((tmp.mArg5 & 0x00ff00) >> 8);
							byte colorB = (byte)(tmp.mArg5 & 0x0000ff);
							
							color.mode = ParticleSystemGradientMode.Color;
							color.color = new Color32(colorR,colorG,colorB,255);
							// The true argument at the fetch above includes inactive children, so
							// every particle system takes the colour even while the effect is
							// hidden.
							for (int j = 0; j < childObj.Length; j++)
							{
								ParticleSystem.MainModule main = childObj[j].main;
								main.startColor = color;
							}
						}

						//拡大率変更
						if(tmp.mArg4 > -1)
						{
							// mArg4 is a percentage. For example, 150 scales x and y by 1.5 and
							// leaves z at 1.
							float scale = tmp.mArg4 / 100.0f;
							medalsObj.transform.localScale = new Vector3(scale,scale,1.0f);
						}
					}
					
					break;

				case 31://突進
					// Player units ignore the rush skill.
					if (mPlayerFlag)
					{
						break;
					}
					
					if (_unit_id == mUnitID)
					{
						if (tmp.mArg8 >= 0)
						{
							medalsObj = mExSkillObject[tmp.mArg8];
						}
						else
						{
							medalsObj = mExSkillObject[21];
						}

						// Only one rush skill is held at a time, and it lives on the battle
						// manager rather than on the unit.
						ExSkill skillField = mBattleManager.GetExSkillField();
						
						// mTmp holds the owner's id, lowered by ANIM_EVENT_Y_CHECK on non-player
						// units. The mTmp < 0 test below reads this stored value back from the
						// registered entry.
						tmp.mTmp = _unit_id;
						if (!mPlayerFlag)
						{
							tmp.mTmp -= ANIM_EVENT_Y_CHECK;
						}

						if (skillField == null)
						{
							//フィールド上に突進ユニットがいなかったら設定
							if (tmp.mArg7 != 0)
							{
								// mArg7 is a use count. Registering uses one of them, and a count
								// of 0 never registers.
								tmp.mArg7--;
								mBattleManager.SetExSkillField(tmp,medalsObj);
							}
						}
						else
						{
							//あったら回数上書き
							if (skillField.mTmp < 0 && tmp.mArg7 != 0)
							{
								tmp.mArg7--;
								skillField.mArg7++;
								mBattleManager.SetExSkillField(tmp,medalsObj);
							}
						}
					}
					break;
			}
		}
	}
	//*****************************************
	//スキルセット専用関数
	//外部からは、SetExSkillを使用し、
	//この関数は中で呼び出す
	//*****************************************
	public void SetExSkill(
		int[] _skills = null,
		int[] _effect = null,
		int[] _army = null,
		int[] _element = null,
		int[] _arg1 = null,
		int[] _arg2 = null,
		int[] _arg3 = null,
		int[] _arg4 = null,
		int[] _arg5 = null,
		int[] _arg6 = null,
		int[] _arg7 = null,
		int[] _arg8 = null,
		int[] _arg9 = null,
		int[] _arg10 = null,
		int _id = -1)
	{
		// A null _skills skips only the list fill; object creation still runs. Entries are
		// appended, so repeated calls add to mExSkill.
		if (_skills != null)
		{
			for (int i = 0; i < _skills.Length; i++)
			{
				mExSkill.Add(new ExSkill
				             (
					_skills[i],
					_effect[i],
					_army[i],
					_element[i],
					_arg1[i],
					_arg2[i],
					_arg3[i],
					_arg4[i],
					_arg5[i],
					_arg6[i],
					_arg7[i],
					_arg8[i],
					_arg9[i],
					_arg10[i]
					));
			}
		}

		//重複して生成しない様にするため
		List<int> effectID = new List<int>();
		//設定されているエフェクトオブジェクトの数を調べる
		for (int i = 0; i < mBattleManager.mBattleRoot.mExSkillObjectData.Count; i++)
		{
			BattleRoot.ExSkillObjectParam tmp = mBattleManager.mBattleRoot.mExSkillObjectData[i];
			// Entries with EffectId -1 are ignored. The effectID list keeps each id once.
			if(tmp.EffectId != -1)
			{
				if(effectID.Exists(x => x == tmp.EffectId))
				{
					//生成済は除外
					continue;
				}
				//対象を勘案して登録
				switch (tmp.Target) 
				{
				//味方のみ発動
				case 0:
				case 4:
					// Targets 0 and 4 need the same side and a GetID() equal to _id.
					if((mPlayerFlag == tmp.Player) && (GetID() == _id))
					{
						effectID.Add(tmp.EffectId);
					}
					break;
				//味方側全員発動
				case 1:
					// Target 1 needs only the same side, target 2 the opposite side, and target 3
					// registers on either side.
					if(mPlayerFlag == tmp.Player)
					{
						effectID.Add(tmp.EffectId);
					}
					break;
				//敵側発動
				case 2:
					if(mPlayerFlag != tmp.Player)
					{
						effectID.Add(tmp.EffectId);
					}
					break;
				//敵、味方どちらでも登録
				case 3:
					effectID.Add(tmp.EffectId);
					break;

				default:
					break;
				}
			}
		}

		//使用するオブジェクトをディープコピー
		if (mBattleManager.mBattleRoot.mExSkillObj != null)
		{
			// The array is as long as the prefab array. Any slot skipped below stays null.
			mExSkillObject = new GameObject[mBattleManager.mBattleRoot.mExSkillObj.Length];
			for (int i = 0; i < mExSkillObject.Length; i++)
			{
				if (mBattleManager.mBattleRoot.mExSkillObj[i] == null)
				{
					continue;
				}

				//勲章スキル用のオブジェクトの生成制限
				if (i == 13)
				{
					// Slot 13 is created only if the unit owns skill 20 and its first skill-20
					// entry has no custom slot (mArg8 < 0).
					ExSkill[] tmp = GetExSkill(20);

					if (tmp == null || tmp[0].mArg8 >= 0)
						continue;
				}

				//突進スキル用のオブジェクトの生成制限
				if (i == 21)
				{
					// Slot 21 follows the same rule for skill 31.
					ExSkill[] tmp = GetExSkill(31);

					if (tmp == null || tmp[0].mArg8 >= 0)
						continue;
				}

				// From index 23 upward, a slot is created only when its index equals one of the
				// registered EffectId values.
				if (i >= 23 
					&& (!effectID.Exists(x => x == i)))
				{
					//登録されていないエフェクトは生成しない
					continue;
				}

				// Each copy takes the current sound-effect volume, sits at the unit's local origin
				// with unit scale, and starts inactive until a skill turns it on.
				mExSkillObject[i] = Instantiate(mBattleManager.mBattleRoot.mExSkillObj[i]);
				AudioSource[] audio = mExSkillObject[i].GetComponentsInChildren<AudioSource>(true);
				foreach (AudioSource obj in audio)
				{
					obj.volume = CommonAudio.GetSeVolume();
				}
				mExSkillObject[i].transform.parent = transform;
				mExSkillObject[i].transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
				mExSkillObject[i].transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				mExSkillObject[i].SetActive(false);
			}
		}

		//GvG用エフェクトの生成
		if (mBattleManager.mBattleRoot.mExSkillGvgObj != null)
		{
			// GvG copies are made for every non-null prefab, with no target filtering.
			mExSkillObjectGvg = new GameObject[mBattleManager.mBattleRoot.mExSkillGvgObj.Length];
			for (int i = 0; i < mExSkillObjectGvg.Length; i++)
			{
				if (mBattleManager.mBattleRoot.mExSkillGvgObj[i] == null)
				{
					continue;
				}
				
				mExSkillObjectGvg[i] = Instantiate(mBattleManager.mBattleRoot.mExSkillGvgObj[i]);
				AudioSource[] audio = mExSkillObjectGvg[i].GetComponentsInChildren<AudioSource>(true);
				foreach (AudioSource obj in audio)
				{
					obj.volume = CommonAudio.GetSeVolume();
				}
				mExSkillObjectGvg[i].transform.parent = transform;
				mExSkillObjectGvg[i].transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
				mExSkillObjectGvg[i].transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				mExSkillObjectGvg[i].SetActive(false);
			}
		}

		//突進エフェクトの親を一段上げる
		ExSkill[] rush_effect = GetExSkill(22);
		// When skill 22 names a custom slot, its effect is moved up to the unit's parent so it no
		// longer moves with the unit's own transform. This relies on that slot having been created
		// above.
		if (rush_effect != null && rush_effect[0].mArg8 >= 0)
		{
			mRushMoveEffect = mExSkillObject[rush_effect[0].mArg8];
			mRushMoveEffect.transform.parent = mRushMoveEffect.transform.parent.parent;
		}
	}

	//*****************************************
	// 付与スキルセット用関数
	//*****************************************
	public void GrantExSkill(ExSkill skill)
	{
		GameObject obj;
		//最初にスキル所持量を調べる
		ExSkill tmp = null;
		// Skill 20 is kept per mArg3 and compared by level in mArg1. Every other skill number
		// keeps at most one entry, except skill 5.
		if (skill.mSkill == 20)
		{
			tmp = mGrantExSkill.Find(x => (x.mArg3 == skill.mArg3) && (x.mElement == skill.mElement ||x.mElement != -1));
			//大英雄スキルは属性だけ。他のスキルは重複そのものを排除

			bool EqualCheck = false;

			//レベル差のある大英雄スキルがあったら、レベルが低いスキルは削除

			if (tmp != null && tmp.mArg1 < skill.mArg1)
			{
				RemoveIcon(mExSkillObject[14 + tmp.mArg5],0);
				mGrantExSkill.Remove(tmp);
				EqualCheck = true;
			}
			else if (tmp == null)
			{
				EqualCheck = true;
			}

			if (EqualCheck)
			{
				// The icon is shown only when mArg10 is -1.
				if (skill.mArg10 == -1)
				{
					AddIcon(mExSkillObject[14 + skill.mArg5], 0);
				}
				mGrantExSkill.Add(skill.Clone() as ExSkill);
			}
		}
		else
		{
			tmp = mGrantExSkill.Find(x => x.mSkill == skill.mSkill);
			//同じスキルは置き換える(継続回復は除く)
			if (tmp != null && tmp.mSkill != 5)
			{
				mGrantExSkill.Remove(tmp);
			}

			mGrantExSkill.Add(skill.Clone() as ExSkill);
			switch (skill.mSkill)
			{
			case 10://エフェクト色変更
				//色変更用
				Color[] enemyColor =
			{
				new Color32(255, 58, 0, 255), 
				new Color32(0, 149, 255, 255), 
				new Color32(0, 255, 128, 255), 
				new Color32(255, 216, 0, 255), 
				new Color32(125, 0, 255, 255) 
			};
				// mTmp indexes the five-colour table, so it must be in the range 0 to 4.
				if (skill.mArg8 >= 0)
				{
					obj = mExSkillObject[skill.mArg8];
				}
				else
				{
					obj = mExSkillObject[2];
				}
				ParticleSystem[] childObj = obj.GetComponentsInChildren<ParticleSystem>(true);
				ParticleSystem.MinMaxGradient color = new ParticleSystem.MinMaxGradient();
				color.mode = ParticleSystemGradientMode.Color;
				color.color = enemyColor[skill.mTmp];
				for (int i = 0; i < childObj.Length; i++)
				{
					ParticleSystem.MainModule main = childObj[i].main;
					main.startColor = color;
				}

				break;
			case 19://妖精スキル取得
				if(skill.mArg10 == -1)
				{
					// The icon slot is 6 + mArg3.
					AddIcon(mExSkillObject[6 + skill.mArg3], 1);
				}
				break;
			case 32://鉱物化
				// The grey shader stays until CheckExSkill case 32 restores Sprites/Default.
				mSpRenderer.material.shader = Shader.Find("Custom/Sprite-Grayscale");
				break;
			}
		}
	}

	//付与スキル解除用関数
	public void RemoveGrantExSkill(ExSkill skill)
	{
		if (skill == null)
		{
			return;
		}
		// A match needs the same skill number and equal mArg1 to mArg5. Only the first match is
		// removed, and a missing match does nothing.
		ExSkill tmp = mGrantExSkill.Find(x => (x.mSkill == skill.mSkill) &&
		                                (x.mArg1 == skill.mArg1) && (x.mArg2 == skill.mArg2) &&
		                                (x.mArg3 == skill.mArg3) && (x.mArg4 == skill.mArg4) && (x.mArg5 == skill.mArg5));

		if (tmp != null)
		{
			int skilltype = tmp.mSkill;
			switch (skilltype)
			{
			case 20://勲章
				// Teardown uses the same slot choice as SetStartExSkill: mArg8 if it is
				// non-negative, otherwise slot 13.
				RemoveIcon(mExSkillObject[14 + tmp.mArg5],0);
				if(tmp.mArg8 >= 0)
				{
					if (mExSkillObject[tmp.mArg8] != null)
					{
						mExSkillObject[tmp.mArg8].SetActive(false);
					}
				}else
				{
					if (mExSkillObject[13] != null)
					{
						mExSkillObject[13].SetActive(false);
					}
				}
				break;
			}
			mGrantExSkill.Remove(tmp);
		}
	}

	//*****************************************
	// スキル効果を切ったりつけたり
	// フレーム毎に呼び出す
	//*****************************************
	public void CheckExSkill()
	{
		if (mGrantExSkill == null)
		{
			return;
		}

		//死亡後は処理しない
		if (IsDeath())
		{
			return;
		}

		//ゲームが始まっていない場合処理をスキップ
		if (!mBattleManager.GetGameStartFlag())
		{
			return;
		}

		// An expired entry is removed with RemoveAt, i--, continue, so the next entry is not
		// skipped. An entry filtered out by element or army also continues, so its mTime does not
		// advance that frame.
		for (int i = 0; i < mGrantExSkill.Count; i++)
		{
			//属性対象外は次へ
			if (mGrantExSkill[i].mElement != -1 && mGrantExSkill[i].mElement != (int) GetElementType())
			{
				continue;
			}

			//陣種対象外は次へ
			if (mGrantExSkill[i].mArmy != -1 && mGrantExSkill[i].mArmy != (int) GetArmyType())
			{
				continue;
			}

			GameObject obj = null;
			// A non-negative mArg8 overrides each case's default effect slot.
			if (mGrantExSkill[i].mArg8 >= 0)
			{
				obj = mExSkillObject[mGrantExSkill[i].mArg8];
			}

			int num;
			switch (mGrantExSkill[i].mSkill)
			{
			case 5://継続回復
				// Healing fires on frames where mTime is a multiple of mArg1 * EX_SKILL_TIME_RATE,
				// so mArg1 must not be 0.
				if (mGrantExSkill[i].mTime % (mGrantExSkill[i].mArg1 * EX_SKILL_TIME_RATE) != 0)
				{
					break;
				}
				if (GetHp() < GetMaxHp())
				{
					// The base heal is max HP * mArg2 * COLOR_A_MIN.
					float recoveryTmp = GetMaxHp() * (mGrantExSkill[i].mArg2 * COLOR_A_MIN);

					//デュエルイベント中は、属性の違いによって回復量に差をつける
					if (mBattleManager.GetArenaModeFlag() && dataContainer.DuelEvent.is_event)
					{
						if (dataContainer.DuelEvent.up_element_type == (int)GetElementType()) 
						{
							recoveryTmp = GetMaxHp() / (1 + (dataContainer.DuelEvent.up_element_value * COLOR_A_MIN)) * (mGrantExSkill[i].mArg2 * COLOR_A_MIN);
						}
						else if (dataContainer.DuelEvent.down_element_type == (int)GetElementType()) 
						{
							recoveryTmp = GetMaxHp() / (dataContainer.DuelEvent.down_element_value * COLOR_A_MIN) * (mGrantExSkill[i].mArg2 * COLOR_A_MIN);
						}
					}

					if (mArenaMode)
					{
						recoveryTmp *= mGrantExSkill[i].mArg3 * COLOR_A_MIN;
					}
					SkillRecoveryHp((int) recoveryTmp,true);
					mLateDrawSkipFlag = false;
					if (obj == null)
					{
						// Turning the effect off and then on restarts it for each heal.
						mExSkillObject[0].SetActive(false);
						mExSkillObject[0].SetActive(true);
					}
					else
					{
						obj.SetActive(false);
						obj.SetActive(true);
					}
				}
				else
				{
					if (obj == null)
					{
						mExSkillObject[0].SetActive(false);
					}
					else
					{
						obj.SetActive(false);
					}
				}
				break;
			case 9:
				break;
			case 7:	//魅惑
				// After mArg5 * EX_SKILL_TIME_RATE frames, charm ends and defense is restored. For
				// a player, 100 base with rate 0.1 at card level 3 gives 100 + 20 = 120; the bonus
				// never goes below 0.
				if (mGrantExSkill[i].mArg5 * EX_SKILL_TIME_RATE < mGrantExSkill[i].mTime)
				{
					if (mPlayerFlag)
					{
						float defense = mParamMaxDefense;

						defense *= mLevelUpParamRate;

						defense *= mBattleManager.GetBattleCardLv(mUnitID) - 1;

						if (defense < 0.0f)
						{
							defense = 0.0f;
						}
						mArmyParamData.paramDefense = mParamMaxDefense + (int)defense;
					}
					else
					{
						mArmyParamData.paramDefense = mParamMaxDefense;
					}
					mGrantExSkill.RemoveAt(i);
					i--;
					continue;
				}

				// While mTime is inside the mArg3 or the mArg4 window, the unit waits charmed and
				// rush is cancelled. The charm colour is reapplied every 20 frames.
				if (mGrantExSkill[i].mArg3 * EX_SKILL_TIME_RATE > mGrantExSkill[i].mTime || mGrantExSkill[i].mArg4 * EX_SKILL_TIME_RATE > mGrantExSkill[i].mTime)
				{
					mUnitState = eUNIT_STATE.eSTATE_CHARM_WAIT;
					num = mGrantExSkill[i].mTime % 20;
					if (num == 0 && mUnitState != eUNIT_STATE.eSTATE_DEATH)
					{
						SetCharmColor();
					}
					if (obj == null)
					{
						mExSkillObject[1].SetActive(true);
					}
					else
					{
						obj.SetActive(true);
					}
					
					mIsRush = false;
					mRushTime = 0.0f;
					mRushStopTime = 0;
				}
				else
				{
					if (obj == null)
					{
						mExSkillObject[1].SetActive(false);
					}
					else
					{
						obj.SetActive(false);
					}
				}

				//発動していたら防御力を下げる
				if (mGrantExSkill[i].mArg3 * EX_SKILL_TIME_RATE > mGrantExSkill[i].mTime)
				{
					mArmyParamData.paramDefense = 0;
				}
				break;
			case 10://毒
				//発動しているスキルのエフェクトをつける
				if (mGrantExSkill[i].mArg3 * EX_SKILL_TIME_RATE > mGrantExSkill[i].mTime)
				{
					if (obj == null)
					{
						mExSkillObject[2].SetActive(true);
					}
					else
					{
						obj.SetActive(true);
					}
				}
				else
				{
					if (obj == null)
					{
						mExSkillObject[2].SetActive(false);
					}
					else
					{
						obj.SetActive(false);
					}

					mGrantExSkill.RemoveAt(i);
					i--;
					continue;
				}
				break;
			case 8://火傷
				if (mGrantExSkill[i].mArg4 * EX_SKILL_TIME_RATE > mGrantExSkill[i].mTime)
				{
					// Burn hits every mArg2 * EX_SKILL_TIME_RATE frames for mTmp * mArg3 *
					// COLOR_A_MIN. For example, mTmp 200 at a scaled 0.05 gives 10 damage.
					num = mGrantExSkill[i].mTime % (mGrantExSkill[i].mArg2 * EX_SKILL_TIME_RATE);
					if (num == 0)
					{
						int damage = (int) (mGrantExSkill[i].mTmp * (mGrantExSkill[i].mArg3 * COLOR_A_MIN));
						if (mUnitState != eUNIT_STATE.eSTATE_DEATH)
						{
							//死んでいなかったら
							mAtkUnitID = mPoisonAtkUnitID;
							
							SetDamage(
								this,
								damage,
								false,
								false,
								false,
								false,
								true,
								false
								);
							//SE再生処理を毒では鳴らさない設定になっている為
							SetDamageVal
								(
									damage,
									false,
									4,
									false,
									false,
									true,
									false
								);
							SetPoisonColor();
						}
					}
				}
				else
				{
					mGrantExSkill.RemoveAt(i);
					i--;
					continue;
				}
				break;
			case 16://幻惑
				// On the frame where mTime equals mArg2 * EX_SKILL_TIME_RATE, neither branch below
				// runs.
				if (mGrantExSkill[i].mArg2 * EX_SKILL_TIME_RATE < mGrantExSkill[i].mTime)
				{
					mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
					mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
					if (obj == null)
					{
						// The default slot is 3 + mArg4.
						mExSkillObject[3 + mGrantExSkill[i].mArg4].SetActive(false);
					}
					else
					{
						obj.SetActive(false);
					}
					mGrantExSkill.RemoveAt(i);
					i--;
					continue;
				}

				if (mGrantExSkill[i].mArg2 * EX_SKILL_TIME_RATE > mGrantExSkill[i].mTime)
				{
					if (obj == null)
					{
						mExSkillObject[3 + mGrantExSkill[i].mArg4].SetActive(true);
					}
					else
					{
						obj.SetActive(true);
					}
					// mArg4 of 0 only raises attack speed, 1 only lowers move speed, and any other
					// value does both. Move speed is floored at 0.
					if (mGrantExSkill[i].mArg4 != 0)
					{
						mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed - mGrantExSkill[i].mArg3 * COLOR_A_MIN;
						if (mArmyParamData.paramMoveSpeed < 0)
						{
							mArmyParamData.paramMoveSpeed = 0.0f;
						}
						mIsRush = false;
						mRushTime = 0.0f;
						mRushStopTime = 0;
					}
					if (mGrantExSkill[i].mArg4 != 1)
					{
						mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed + mGrantExSkill[i].mArg3 * COLOR_A_MIN;
					}
				}
				break;
			case 17://戦闘補正
				break;
			case 19:
				if (mGrantExSkill[i].mArg1 * EX_SKILL_TIME_RATE < mGrantExSkill[i].mTime)
				{
					mGrantExSkill.RemoveAt(i);
					i--;
					continue;
				}
				break;
			case 11:
				if (obj == null)
				{
					mExSkillObject[11].SetActive(true);
				}
				else
				{
					obj.SetActive(true);
				}
				break;
			case 21:
				// While HP is at or below 0, the unit flashes the damage colour, which fades back
				// over mColorCount steps of (mColor - mChangeColor) / mColorCount. HP is set to 0
				// after mArg1 * EX_SKILL_TIME_RATE frames.
				if (GetHp() <= 0)
				{
					mChangeColor.r = COLOR_DAMAGE_R;
					mChangeColor.g = COLOR_DAMAGE_G;
					mChangeColor.b = COLOR_DAMAGE_B;
					mChangeColor.a = mAlpha;
					mColorCount = COLOR_DAMAGE_COUNT;
					mSpRenderer.color = mChangeColor;

					mSubColor = mColor - mChangeColor;
					mSubColor /= mColorCount;
					
					//HPが0になったら発動
					if (obj == null)
					{
						mExSkillObject[11].SetActive(true);
					}
					else
					{
						obj.SetActive(true);
					}
					if (mGrantExSkill[i].mArg1 * EX_SKILL_TIME_RATE < mGrantExSkill[i].mTime)
					{
						//時間経過後にHPを0にする
						mArmyParamData.paramHp = 0;
						mGrantExSkill.RemoveAt(i);
						i--;
						continue;
					}
				}
				else
				{
					// Recovering HP resets the timer, so the countdown starts over.
					mGrantExSkill[i].mTime = 0;
				}
				break;
			case 24://左側のキャラに影響
				// Removal needs mTime >= mArg5 * EX_SKILL_TIME_RATE and mTime > mArg4 *
				// EX_SKILL_TIME_RATE, so the later of the two limits applies.
				if(mGrantExSkill[i].mArg5 * EX_SKILL_TIME_RATE <= mGrantExSkill[i].mTime)
				{
					if (mGrantExSkill[i].mArg4 * EX_SKILL_TIME_RATE < mGrantExSkill[i].mTime)
					{
						mGrantExSkill.RemoveAt(i);
						i--;
						continue;
					}
				}
				
				break;
			case 25://右側のキャラに影響
				if(mGrantExSkill[i].mArg3 * EX_SKILL_TIME_RATE <= mGrantExSkill[i].mTime)
				{
					if (mGrantExSkill[i].mArg2 * EX_SKILL_TIME_RATE < mGrantExSkill[i].mTime)
					{
						mGrantExSkill.RemoveAt(i);
						i--;
						continue;
					}
				}
				break;
			case 26://属性に関係なくダメージを与える
				// mArg1 is counted in raw frames here. For example, 30 fires at mTime 29, 59 and
				// so on.
				int damageTime = mGrantExSkill[i].mTime % mGrantExSkill[i].mArg1;
				if (damageTime == mGrantExSkill[i].mArg1 - 1)
				{
					if (!mPlayerFlag)
					{
						// A non-player unit hits player slots 0 to 4. A player unit hits every
						// enemy whose GetID differs from its own. Units at 0 HP are skipped, and
						// each hit deals flat mArg2 * mArg3 damage.
						for (int j = 0; j < 5; j++)
						{
							UnitBase wdest_unit = mBattleManager.GetPlayerUnit(j);
							if (wdest_unit == null)
							{
								continue;
							}
							//HP０は対象外
							if(wdest_unit.GetHp() <= 0)
							{
								continue;
							}
							int damage = mGrantExSkill[i].mArg2 * mGrantExSkill[i].mArg3;

							wdest_unit.SetDamage(
								this,
								damage,
								false,
								false,
								false,
								false,
								true,
								false
								);
							
							//SE再生処理を毒では鳴らさない設定になっている為
							wdest_unit.SetDamageVal
							(
								damage,
								false,
								0,
								false,
								false,
								true,
								false
							);
						}
					}
					else
					{
						for (int j = 0; j < mBattleManager.GetEnemyCount(); j++)
						{
							if (mBattleManager.GetEnemyUnit(j).GetID() == GetID())
							{
								//自分は除外
								continue;
							}

							//HP０は対象外
							if(mBattleManager.GetEnemyUnit(j).GetHp() <= 0)
							{
								continue;
							}
							int damage = mGrantExSkill[i].mArg2 * mGrantExSkill[i].mArg3;

							mBattleManager.GetEnemyUnit(j).SetDamage(
								this,
								damage,
								false, 
								false, 
								false, 
								false, 
								true, 
								false
							);

							//SE再生処理を毒では鳴らさない設定になっている為
							mBattleManager.GetEnemyUnit(j).SetDamageVal
							(
								damage,
								false,
								0,
								false,
								false,
								true,
								false
							);

						}
					}
				}
				break;
			case 29://左右双方に影響
				if(mGrantExSkill[i].mArg4 * EX_SKILL_TIME_RATE <= mGrantExSkill[i].mTime)
				{
					if (mGrantExSkill[i].mArg3 * EX_SKILL_TIME_RATE < mGrantExSkill[i].mTime)
					{
						mGrantExSkill.RemoveAt(i);
						i--;
						continue;
					}
				}
				break;
			case 28:
				if (obj == null)
				{
					mExSkillObject[19].SetActive(true);
				}
				else
				{
					obj.SetActive(true);
				}
				// After mArg2 * EX_SKILL_TIME_RATE frames, the entry ends. mArg1 is set to -1
				// first, and the default path also hides slot 20.
				if (mGrantExSkill[i].mArg2 * EX_SKILL_TIME_RATE < mGrantExSkill[i].mTime)
				{
					//エフェクトOFF、スキルも取り除く
					if (obj == null)
					{
						mExSkillObject[19].SetActive(false);
						mExSkillObject[20].SetActive(false);
					}
					else
					{
						obj.SetActive(false);
					}
					mGrantExSkill[i].mArg1 = -1;
					mGrantExSkill.RemoveAt(i);
					i--;
					continue;
				}
				
				break;
			case 32://鉱物化
				// Mineralization lasts max(mArg2, mArg3) * EX_SKILL_TIME_RATE frames. The unit is
				// frozen inside the mArg2 window; after that, each frame restores the default
				// shader and resumes animation.
				int maxCal = mGrantExSkill[i].mArg2 < mGrantExSkill[i].mArg3 ? mGrantExSkill[i].mArg3 : mGrantExSkill[i].mArg2;
				if (maxCal * EX_SKILL_TIME_RATE < mGrantExSkill[i].mTime)
				{
					mGrantExSkill.RemoveAt(i);
					i--;
					if (obj == null)
					{
						mExSkillObject[22].SetActive(false);
					}
					else
					{
						obj.SetActive(false);
					}
					continue;
				}
				
				if(mGrantExSkill[i].mArg2 * EX_SKILL_TIME_RATE > mGrantExSkill[i].mTime)
				{
					mUnitState = eUNIT_STATE.eSTATE_MINERALIZATION_WAIT;
					mIsRush = false;
					mRushTime = 0.0f;
					mRushStopTime = 0;
					if (obj == null)
					{
						mExSkillObject[22].SetActive(true);
					}
					else
					{
						obj.SetActive(true);
					}
				}
				else
				{
					mSpRenderer.material.shader = Shader.Find("Sprites/Default");
					mUnitAnim.Play(true);
				}
				break;
			}
			// mTime counts only the frames on which this entry passed the filters and was not
			// removed.
			mGrantExSkill[i].mTime++;
		}
	}

	/// <summary>
	/// Checks the unit's own skills (mExSkill); CheckGrantExSkill below checks granted ones.
	/// </summary>
	public bool CheckExSkill(int id)
	{
		for (int i = 0; i < mExSkill.Count; i++)
		{
			if (mExSkill[i].mSkill == id)
			{
				return true;
			}
		}
		return false;
	}

	public bool CheckGrantExSkill(int id)
	{
		for (int i = 0; i < mGrantExSkill.Count; i++)
		{
			if (mGrantExSkill[i].mSkill == id)
			{
				return true;
			}
		}
		return false;
	}

	public ExSkill[] GetExSkill(int id)
	{
		ExSkill[] skill = mExSkill.FindAll(x => (x.mSkill == id)).ToArray();
		// Returns null rather than an empty array. Callers such as SetExSkill test for null before
		// reading [0].
		if (skill.Length == 0)
		{
			return null;
		}
		return skill;
	}

	public ExSkill[] GetGrantExSkill(int id)
	{
		ExSkill[] skill = mGrantExSkill.FindAll(x => (x.mSkill == id)).ToArray();
		if (skill.Length == 0)
		{
			return null;
		}
		return skill;
	}

	public ExSkill[] GetGrantExSkill()
	{
		// Returns a snapshot, so removals made later during CheckExSkill do not change the array.
		return mGrantExSkill.ToArray();
	}
}
