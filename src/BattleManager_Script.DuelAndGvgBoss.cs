/*
 * Handles battle setup and battle end for duel, tower and GVG boss modes. It places the player's
 * army, checks for defeat, swaps the duel sprites, and keeps the skill cast on the field together
 * with its effect object. Both end checks run under the same guard (not paused, no quest result,
 * no continue pending) and the same sequence: stop quick mode, wait for the continue choice,
 * delete the bullets of living units, show and sound the game over, then set the clear order for
 * the mode.
 */
using UnityEngine;

public partial class BattleManager_Script : MonoBehaviour
{
	enum GVG_U_STATE
	{
		NON_STATE = 0,
		INIT_STATE,
		ATK_STATE,
		SET_STATE,
		ATK_SE,
		LOAD_STATE,
		NUM_STATE,
	}


	void CheckDuelLose()
	{
		if( mBattlePauseFlag == false &&
			GetQuestResultType() == eRESULT_TYPE.eNO_RESULT )
		{
			if( mBattleContinueFlag == false )
			{
				bool  SelectCardNotExist;

				// The flag starts true and any living player unit clears it, so with mCountPlayer
				// at zero the side counts as wiped out.
				SelectCardNotExist = true;
				for( int i = 0; i < mCountPlayer; i++ )
				{
					if( mPlayerUnit[i].IsDeath() == false )
					{
						SelectCardNotExist = false;
					}
				}

				// Either every player unit is dead or the timer has run out; both lead to the same
				// game-over sequence.
				if( SelectCardNotExist == true ||
					GetTimerManager().IsTimeEnd()  )
				{
					SetGameQuickFlag( false );
					ContinueSelectWait();

					for( int i = 0; i < mCountPlayer; i++ )
					{
						if( mPlayerUnit[i].IsDeath() == false )
						{
							mPlayerUnit[i].DeleteBullet();
						}
					}
				
					for( int i = 0; i < mCountEnemy; i++ )
					{
						if( mEnemyUnit[i].IsDeath() == false )
						{
							mEnemyUnit[i].DeleteBullet();
						}
					}
				
					for( int i = 0; i < mCountBoss; i++ )
					{
						if( mBossUnit[i].IsDeath() == false )
						{
							mBossUnit[i].DeleteBullet();
						}
					}
				
					GetGameSceneEffect().SetActive( true );
					GetGameSceneEffect().DrawGameOver();

					SetGameOverInitFlag( false );
					GetAudioManager().PlaySe( (int)eSE_TYPE.eSE_GAME_OVER );
					
					// Arena mode sets the duel clear order; otherwise the tower clear order is
					// set.
					if( mArenaModeFlag == true )
					{
						SetDuelClearOrder();
					}
					else 
					{
						SetTowerClearOrder();
					}
				}
			}
		}
	}


	// 召喚
	public void SetBattleDuelInit()
	{
		if( mArenaModeFlag == true ||
			mTowerModeFlag == true )
		{
			mSkillMenuSelect.SetEnemySkillRange();

			for( int i = 0; i < mPlayerCard.Length; i++ )
			{
				// Only the first four cards are summoned, and only when the army slot at that
				// index holds a param ID of zero or more.
				if( i < 4 &&
					mBattleRoot.mPlayerArmyParam[i].paramID > -1 )
				{
					SetSelectCard( i );

					Vector2  pos;
					float    x;

					pos = mTileMap.GetDuelEnemyPos( i );

					// The tile map position is shifted by the panel's local X, and SummonUnit
					// receives the negated X. For example, a map X of 100 with a panel X of 20
					// summons at -120.
					x     = pos.x + tPanelMain.localPosition.x;
					pos.x = x;
					
					SummonUnit( -pos[0], pos[1] );
				}

				// This runs after every card index, summoned or not, so no card stays selected
				// when the loop ends.
				SetSelectCard( -1 );
			}

			mCountCost = -99999;

			mBaseScrollMap.SetDuelInitPos();
		}	
	}


	// 決闘デザインのスプライトタイプを切り替える( 各コンポーネント側でスプライトを切り替えると、マスターデータもプレハブも増えて管理しづらいため、スクリプトで切り替えるように修正 )
	private void SetDuelSprite()
	{
		mDuelLevelUpBtn.mAutoOffSprite.sprite2D     = mBattleRoot.mDuelSprite[(int)BattleRoot.enDUEL_SPR_ID.AUTO_OFF];
		mDuelLevelUpBtn.mAutoOnSprite.sprite2D      = mBattleRoot.mDuelSprite[(int)BattleRoot.enDUEL_SPR_ID.AUTO_ON];
		mDuelResult.mDuelSprite[(int)ResultMenu.enSPR_ID.BACK].sprite2D    = mBattleRoot.mDuelSprite[(int)BattleRoot.enDUEL_SPR_ID.RESULT_BACK  ];
		// Result slots and source IDs do not match one to one: RESULT_OBJ_01 is reused for OBJ_02,
		// OBJ_06 and OBJ_07, and UNKNOWN_03 fills both OBJ_08 and OBJ_09.
		mDuelResult.mDuelSprite[(int)ResultMenu.enSPR_ID.OBJ_01].sprite2D  = mBattleRoot.mDuelSprite[(int)BattleRoot.enDUEL_SPR_ID.RESULT_OBJ_02];
		mDuelResult.mDuelSprite[(int)ResultMenu.enSPR_ID.OBJ_02].sprite2D  = mBattleRoot.mDuelSprite[(int)BattleRoot.enDUEL_SPR_ID.RESULT_OBJ_01];
		mDuelResult.mDuelSprite[(int)ResultMenu.enSPR_ID.OBJ_03].sprite2D  = mBattleRoot.mDuelSprite[(int)BattleRoot.enDUEL_SPR_ID.UNKNOWN_06  ];
		mDuelResult.mDuelSprite[(int)ResultMenu.enSPR_ID.OBJ_04].sprite2D  = mBattleRoot.mDuelSprite[(int)BattleRoot.enDUEL_SPR_ID.RESULT_OBJ_04];
		mDuelResult.mDuelSprite[(int)ResultMenu.enSPR_ID.OBJ_05].sprite2D  = mBattleRoot.mDuelSprite[(int)BattleRoot.enDUEL_SPR_ID.UNKNOWN_05  ];
		mDuelResult.mDuelSprite[(int)ResultMenu.enSPR_ID.OBJ_06].sprite2D  = mBattleRoot.mDuelSprite[(int)BattleRoot.enDUEL_SPR_ID.RESULT_OBJ_01];
		mDuelResult.mDuelSprite[(int)ResultMenu.enSPR_ID.OBJ_07].sprite2D  = mBattleRoot.mDuelSprite[(int)BattleRoot.enDUEL_SPR_ID.RESULT_OBJ_01];
		mDuelResult.mDuelSprite[(int)ResultMenu.enSPR_ID.OBJ_08].sprite2D  = mBattleRoot.mDuelSprite[(int)BattleRoot.enDUEL_SPR_ID.UNKNOWN_03  ];
		mDuelResult.mDuelSprite[(int)ResultMenu.enSPR_ID.OBJ_09].sprite2D  = mBattleRoot.mDuelSprite[(int)BattleRoot.enDUEL_SPR_ID.UNKNOWN_03  ];
		mDuelResult.mDuelSprite[(int)ResultMenu.enSPR_ID.DOOR_01].sprite2D = mBattleRoot.mDuelSprite[(int)BattleRoot.enDUEL_SPR_ID.RESULT_DOOR  ];
	}


	// GVG
	public void SetBattleGvgBossInit()
	{
		if( mGvgBossModeFlag == true )
		{
			mBaseScrollMap.SetGvgBossInitPos();
		}	
	}


	// 時間切れの判定
	void CheckGvgTimeUp()
	{
		if( mBattlePauseFlag == false &&
			GetQuestResultType() == eRESULT_TYPE.eNO_RESULT )
		{
			if( mBattleContinueFlag == false )
			{
				if( GetTimerManager().IsTimeEnd() == true )
				{
					SetGameQuickFlag( false );
					ContinueSelectWait();
			
					for( int i = 0; i < mCountPlayer; i++ )
					{
						if( mPlayerUnit[i].IsDeath() == false )
						{
							mPlayerUnit[i].DeleteBullet();
						}
					}

					for( int i = 0; i < mCountEnemy; i++ )
					{
						if( mEnemyUnit[i].IsDeath() == false )
						{
							mEnemyUnit[i].DeleteBullet();
						}
					}

					for( int i = 0; i < mCountBoss; i++ )
					{
						if( mBossUnit[i].IsDeath() == false )
						{
							mBossUnit[i].DeleteBullet();
						}
					}

					GetGameSceneEffect().SetActive( true );
					GetGameSceneEffect().DrawGameOver();

					SetGameOverInitFlag( false );
					GetAudioManager().PlaySe( (int)eSE_TYPE.eSE_GAME_OVER );
					// Unlike the duel check, only the timer ends the battle here, and the clear
					// order is always set with false.
					SetGvGClearOrder( false );
				}
			}
		}
	}


	// ジュエル変動に敗北するか
	public bool GetGvgJuelDamage()
	{
		return( mGvgJuelDamage );
	}


	// フィールドにかけられているスキルの保管
	public void SetExSkillField( UnitBase.ExSkill _skill, GameObject _effect = null )
	{
		// The skill is stored even when no effect is given, so GetExSkillField returns it whatever
		// happens to the visuals.
		mFieldEffect = _skill;

		if( _effect != null )
		{
			if( mFieldEffectObject != null )
			{
				DestroyImmediate( mFieldEffectObject );
				mFieldEffectObject = null;
			}

			// A copy of the prefab is parented under this object's grandparent. The copy must have
			// at least one child, because GetChild(0) is reset too.
			mFieldEffectObject = Instantiate( _effect );
			mFieldEffectObject.transform.parent        = this.transform.parent.parent;
			mFieldEffectObject.transform.localPosition = Vector3.zero;
			mFieldEffectObject.transform.localScale    = Vector3.one;
			mFieldEffectObject.transform.GetChild( 0 ).localPosition = Vector3.zero;
			mFieldEffectObject.SetActive( true );	

		}
		else
		{
			// A null effect destroys the current effect instance, while the stored skill is still
			// replaced.
			DestroyImmediate( mFieldEffectObject );
			mFieldEffectObject = null;
		}
	}

	// フィールドにかけられているスキル状態の取得
	public UnitBase.ExSkill GetExSkillField()
	{
		return( mFieldEffect );
	}

	// 対象オブジェクトのステータス起動
	public void SetExSkillEffectActive( bool _flag )
	{
		if( mFieldEffectObject != null )
		{
			// This hides or shows the existing effect without destroying it; with no instance it
			// does nothing.
			mFieldEffectObject.SetActive( _flag );
		}
	}


}
