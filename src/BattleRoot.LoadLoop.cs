/*
 * Drives the battle's asset loading one frame at a time and ends once everything is loaded. Each
 * frame it first polls every bundle handle in a fixed order. On the first handle that reports an
 * error, it opens an error window with that category's reset callback and stops for the frame.
 * Otherwise it advances each per-category update method, then steps a state machine that loads
 * players, enemies, bosses, bullets and attack sounds one bundle at a time. Every finished bundle
 * ID is kept in mUnloadList until all completion flags are set; then those bundles are unloaded
 * together and mLoadEndFlag stops all further work.
 */
using UnityEngine;
using System;
using Ionic.Zlib;
using Ionic.Crc;
using Ionic.Zip;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security.Cryptography;
using System.Linq.Expressions;

public partial class BattleRoot : MonoBehaviour {

	/// <summary>
	/// Runs once per frame. Either flag being set turns the whole method into a no-op, so nothing
	/// loads after completion or while an error is pending.
	/// </summary>
	void Update()
	{
		if (!mLoadEndFlag && !mBundleErrorFlag)
		{
			if (m_AssetBundleObjects != null)
			{
				if (m_AssetBundleObjects.isError)
				{
					// The error flag is set before the window opens, so later frames skip
					// everything and only one error window appears. m_AssetBundleObjects is the
					// shared handle used by the unit, bullet and sound states below, so its
					// failure is reported with BundleParamReset.
					mBundleErrorFlag = true;

					CreateErrorBattleBundleWindow(m_AssetBundleObjects,
												  BundleParamReset,
												  this.gameObject);
					
					return;
				}
			}

			// The checks run in a fixed order and each one returns on failure, so if several
			// handles fail in the same frame, only the first in this order is reported.
			if (m_SoundAssetBundleObjects != null)
			{
				if (m_SoundAssetBundleObjects.isError)
				{
					mBundleErrorFlag = true;

					CreateErrorBattleBundleWindow(m_SoundAssetBundleObjects,
												  BundleSoundParamReset,
												  this.gameObject);
			
					return;
				}
			}

			if(m_CommonAssetBundleObjects != null)
			{
				if(m_CommonAssetBundleObjects.isError)
				{
					mBundleErrorFlag = true;

					CreateErrorBattleBundleWindow(m_CommonAssetBundleObjects, 
												  BundleCommonParamReset, 
												  this.gameObject);

					return;
										
				}
			}


			if (m_ElementDataAssetBundleObjects != null)
			{
				if (m_ElementDataAssetBundleObjects.isError)
				{
					mBundleErrorFlag = true;

					CreateErrorBattleBundleWindow(m_ElementDataAssetBundleObjects,
												  BundleElementDataParamReset,
												  this.gameObject);
					
					return;
				}
			}

			if (m_SkillEffectAssetBundleObjects != null)
			{
				if (m_SkillEffectAssetBundleObjects.isError)
				{
					mBundleErrorFlag = true;

					CreateErrorBattleBundleWindow(m_SkillEffectAssetBundleObjects,
												  BundleSkillEffectParamReset,
												  this.gameObject);
			
					return;
				}
			}

			if (m_EnemySkillEffectAssetBundleObjects != null)
			{
				if (m_EnemySkillEffectAssetBundleObjects.isError)
				{
					mBundleErrorFlag = true;

					CreateErrorBattleBundleWindow(m_EnemySkillEffectAssetBundleObjects,
												  BundleEnemySkillEffectParamReset,
												  this.gameObject);
			
					return;
				}
			}
			
			if (m_RaidEffectAssetBundleObjects != null)
			{
				if (m_RaidEffectAssetBundleObjects.isError)
				{
					mBundleErrorFlag = true;

					CreateErrorBattleBundleWindow(m_RaidEffectAssetBundleObjects,
												  BundleRaidEffectParamReset,
												  this.gameObject);
			
					return;
				}
			}

			if (m_CutinAssetBundleObjects != null)
			{
				if (m_CutinAssetBundleObjects.isError)
				{
					mBundleErrorFlag = true;

					CreateErrorBattleBundleWindow(m_CutinAssetBundleObjects,
												  BundleCutinParamReset,
												  this.gameObject);
			
					return;
				}
			}

			if (m_BattleAssetBundleObjects != null)
			{
				if (m_BattleAssetBundleObjects.isError)
				{
					mBundleErrorFlag = true;

					CreateErrorBattleBundleWindow(m_BattleAssetBundleObjects,
												  BundleBattleParamReset,
												  this.gameObject);
			
					return;
				}
			}

			if (m_InitAssetBundleObjects != null)
			{
				if (m_InitAssetBundleObjects.isError)
				{
					mBundleErrorFlag = true;

					CreateErrorBattleBundleWindow(m_InitAssetBundleObjects,
												  BundleInitParamReset,
												  this.gameObject);
			
					return;
				}
			}

			if (m_CollaboAssetBundleObjects != null)
			{
				if (m_CollaboAssetBundleObjects.isError)
				{
					mBundleErrorFlag = true;

					CreateErrorBattleBundleWindow(m_CollaboAssetBundleObjects,
												  BundleCollaboParamReset,
												  this.gameObject);
			
					return;
				}
			}
			
			if (m_WaveAssetBundleObjects != null)
			{
				if (m_WaveAssetBundleObjects.isError)
				{
					mBundleErrorFlag = true;

					CreateErrorBattleBundleWindow(m_WaveAssetBundleObjects,
												  BundleWaveParamReset,
												  this.gameObject);
			
					return;
				}
			}

			if (m_DuelSpriteAssetBundleObjects != null)
			{
				if (m_DuelSpriteAssetBundleObjects.isError)
				{
					mBundleErrorFlag = true;

					CreateErrorBattleBundleWindow(m_DuelSpriteAssetBundleObjects,
												  BundleDuelSpriteParamReset,
												  this.gameObject);
			
					return;
				}
			}

			if (m_NaviChrAssetBundleObjects != null)
			{
				if (m_NaviChrAssetBundleObjects.isError)
				{
					mBundleErrorFlag = true;

					CreateErrorBattleBundleWindow(m_NaviChrAssetBundleObjects,
												  BundleNaviChrParamReset,
												  this.gameObject);
			
					return;
				}
			}

			// スキルエフェクト
			LoadBundleSkillEffectUpdate();
			// レイドエフェクト
			LoadBundleRaidEffectUpdate();
			// 属性データ
			LoadBundleElementDataUpdate();
			// サウンド
			LoadBundleSoundUpdate();
			// カットイン
			LoadBundleCutinUpdate();
			// コモン
			LoadBundleCommonUpdate();
			// バトル
			LoadBundleBattleUpdate();
			// 初期アセットバンドル
			LoadBundleInitDataUpdate();
			// コラボアセットバンドル
			LoadBundleCollaboUpdate();
			// WAVEアセットバンドル
			LoadBundleWaveUpdate();
			// デュエルスプライトアセットバンドル
			LoadBundleDuelSpriteUpdate();
			// ナビチャアセットバンドル
			LoadBundleNaviChrUpdate();
			// オーラエフェクト
			LoadBundleAureEffectUpdate();
			// オーラ好感度エフェクト
			LoadBundleFavoUpdate();
			// EXスキルエフェクト
			LoadBundleExSkillUpdate();

			// Enemy skill effects are loaded only in arena or tower mode. In other modes the flag
			// is marked done on every frame so the final all-flags check can still pass.
			if (mArenaModeFlag || mTowerModeFlag)
			{
				LoadBundleEnemySkillEffectUpdate();
			}
			else
			{
				mLoadEnemySkillEffectFlag = true;
				mLoadEnemySkillEffectStart = false;
			}

			// Each state spans many frames. mBundleLoadFlag alternates between issuing one Load
			// and polling that handle until isDone, so at most one bundle from this switch is in
			// flight at a time.
			switch (mLoadState) 
			{
			case LOAD_STATE.ePLAYER_LOAD:	// 味方のロード状態

				if(!mLoadPlayerUnitFlag)
				{
					if(mLoadPlayerUnitCount != mBaseCardNum)
					{
						if(!mBundleLoadFlag)
						{
							// A paramID of -1 or lower marks an empty slot. Its object is set to
							// null and the counters advance without loading, so mNowFile still
							// counts the slot.
							if(mPlayerArmyParam[mLoadPlayerUnitCount].paramID > -1)
							{
								// アセットバンドル読み込み
								int imageID = (mPlayerArmyParam[mLoadPlayerUnitCount].upgradeLevel <= 0) ? mPlayerArmyParam[mLoadPlayerUnitCount].paramImageID : mPlayerArmyParam[mLoadPlayerUnitCount].bundleID;
								// An upgradeLevel of 0 or lower uses paramImageID, otherwise
								// bundleID. The manifest name pads to four digits, e.g. imageID 37
								// gives "Unit0037".
								string path = Global.GetUnitImageUrl(imageID);
								string[] manifest = {"Unit" + imageID.ToString("D4")};
								// Load returns an ID that is kept for the later unload. Get
								// returns the handle that is polled on following frames for isDone
								// or isError.
								mAssetBundleID = Global.assetBundleManager.Load( path, manifest, false , false );
								m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
								mBundleLoadFlag = true;
							}
							else
							{
								mPlayerUnitObj[mLoadPlayerUnitCount] = null;
								mLoadPlayerUnitCount ++;
								mNowFile ++;
							}
						}
						else 
						{
							// アセットバンドルがロード終了
							if (m_AssetBundleObjects != null && m_AssetBundleObjects.isDone )
							{
								// ユニットからオブジェクトを切り離す
								mPlayerUnitObj[mLoadPlayerUnitCount] = (GameObject)m_AssetBundleObjects.Object[0].asset;
								// The handle is cleared after its first object is taken, so the
								// error checks at the top no longer look at a finished load.
								m_AssetBundleObjects = null;

								// 読み込み解放対象に追加
					            mUnloadList[mUnloadListCount] = mAssetBundleID;
					            // Bundles are not unloaded here. The ID is only recorded, so
					            // mUnloadList must have room for every bundle loaded across all
					            // states until the final unload.
					            mUnloadListCount ++ ;

								// アセットバンドルから外す
								mAssetBundleID = -1;
								
								// フラグを戻す
								mBundleLoadFlag = false;
								
								// オーガを量産してテストするためと、カードの画像によっては存在しなかったり、別バンドルで格納されていたり
								// 例外を逃がすため、外側にカウントさせてループする
								mLoadPlayerUnitCount ++;
								mNowFile ++;
							}
						}
					}

					// This runs in the same frame as the increment above, so the state ends on the
					// frame its last unit finishes. The counter is reset to 0 before moving on to
					// enemies.
					if(mLoadPlayerUnitCount == mBaseCardNum)
					{
						Debug.Log("UNITEND");

						mLoadPlayerUnitCount = 0;
						mLoadPlayerUnitFlag = true;
						mLoadState = LOAD_STATE.eENEMY_LOAD;
					}
				}

				break;
			case LOAD_STATE.eENEMY_LOAD:	// 敵のロード状態

				if(!mLoadEnemyUnitFlag)
				{
					// The enemy count comes from QuestEnemyList.Length, and mEnemyArmyParam and
					// mEnemyUnitObj are indexed by the same counter.
					if(mLoadEnemyUnitCount != dataContainer.QuestEnemyList.Length)
					{
						if(!mBundleLoadFlag)
						{
							if(mEnemyArmyParam[mLoadEnemyUnitCount].paramID > -1)
							{
								// アセットバンドル読み込み
								if(mEnemyArmyParam[mLoadEnemyUnitCount].paramImageID >= 0)	// 通常のユニット
								{
									int imageID = (mEnemyArmyParam[mLoadEnemyUnitCount].upgradeLevel <= 0) ? mEnemyArmyParam[mLoadEnemyUnitCount].paramImageID : mEnemyArmyParam[mLoadEnemyUnitCount].bundleID;
									// The enemy URL also depends on MyPageData.m_CutEffect, which
									// later decides the 2x scale below.
									string path = Global.GetEnemyImageUrl(imageID, MyPageData.m_CutEffect);
									string[] manifest = {"Enemy" + imageID.ToString("D4")};
									mAssetBundleID = Global.assetBundleManager.Load( path, manifest, false , false );
									m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
								}
								else	// カードのユニット
								{
									// A negative paramImageID marks a card unit loaded from the
									// unit bundles, and the ID is negated. For example, -12
									// becomes 12 and gives "Unit0012", unless the enemy is
									// upgraded and bundleID is used.
									int imageID = (mEnemyArmyParam[mLoadEnemyUnitCount].upgradeLevel <= 0) ?  -mEnemyArmyParam[mLoadEnemyUnitCount].paramImageID : mEnemyArmyParam[mLoadEnemyUnitCount].bundleID;
									string path = Global.GetUnitImageUrl(imageID);
									string[] manifest = {"Unit" + imageID.ToString("D4")};
									mAssetBundleID = Global.assetBundleManager.Load( path, manifest, false , false );
									m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
								}

								mBundleLoadFlag = true;
							}
							else
							{
								mEnemyUnitObj[mLoadEnemyUnitCount] = null;
								mLoadEnemyUnitCount ++;
								mNowFile ++;
							}
						}
						else 
						{
							// アセットバンドルがロード終了
							if (m_AssetBundleObjects != null && m_AssetBundleObjects.isDone )
							{
								// ユニットからオブジェクトを切り離す
								mEnemyUnitObj[mLoadEnemyUnitCount] = (GameObject)m_AssetBundleObjects.Object[0].asset;

								// 分割読み込みオン時、4倍取り込みのユニットは2倍にスケール調整
								if(MyPageData.m_CutEffect && mEnemyArmyParam[mLoadEnemyUnitCount].paramImageID >= 0)
								{
									// Only non-card enemies are affected when m_CutEffect is on.
									// This sets the scale outright to (2, 2, 1) on the object
									// taken from the bundle.
									mEnemyUnitObj[mLoadEnemyUnitCount].transform.localScale = new Vector3( 2.0f, 2.0f, 1.0f);
								}
								// GVG敵はトータスの半分
								if(mEnemyArmyParam[mLoadEnemyUnitCount].paramImageID == GVGInfo.ENEMY_IMAGEID)
								{
									// This runs after the step above and halves the current x and
									// y. With m_CutEffect on, 2 becomes 1; otherwise a prefab
									// scale of 1 becomes 0.5.
									mEnemyUnitObj[mLoadEnemyUnitCount].transform.localScale = new Vector3(mEnemyUnitObj[mLoadEnemyUnitCount].transform.localScale.x * 0.5f, mEnemyUnitObj[mLoadEnemyUnitCount].transform.localScale.y * 0.5f, 1);
								}

								m_AssetBundleObjects = null;

								// 読み込み解放対象に追加
					            mUnloadList[mUnloadListCount] = mAssetBundleID;
					            mUnloadListCount ++ ;

								// アセットバンドルから外す
								mAssetBundleID = -1;
								
								// フラグを戻す
								mBundleLoadFlag = false;
								
								// オーガを量産してテストするためと、カードの画像によっては存在しなかったり、別バンドルで格納されていたり
								// 例外を逃がすため、外側にカウントさせてループする
								mLoadEnemyUnitCount ++;
								mNowFile ++;
							}
						}				
					}


					if(mLoadEnemyUnitCount == dataContainer.QuestEnemyList.Length)
					{
						Debug.Log("ENEMYEND");
						
						mLoadEnemyUnitCount = 0;
						mLoadEnemyUnitFlag = true;
					    mLoadState = LOAD_STATE.eBOSS_LOAD;
					}
				}

				break;
			case LOAD_STATE.eBOSS_LOAD:	// ボスのロード状態

				if(!mLoadBossUnitFlag)
				{
					if(mLoadBossUnitCount != dataContainer.QuestBossList.Length)
					{
						if(!mBundleLoadFlag)
						{
							if(mBossParam[mLoadBossUnitCount].paramID > -1)
							{
								// アセットバンドル読み込み
								string path = Global.GetBossImageUrl(mBossParam[mLoadBossUnitCount].paramImageID);
								// Bosses have no upgrade choice: paramImageID always names the
								// bundle, e.g. 8 gives "Boss0008".
								string[] manifest = {"Boss" + mBossParam[mLoadBossUnitCount].paramImageID.ToString("D4")};
								mAssetBundleID = Global.assetBundleManager.Load( path, manifest, false , false );
								m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

								mBundleLoadFlag = true;
							}
							else
							{
								mBossUnitObj[mLoadBossUnitCount] = null;
								mLoadBossUnitCount ++;
								mNowFile ++;
							}
						}
						else 
						{
							// アセットバンドルがロード終了
							if (m_AssetBundleObjects != null && m_AssetBundleObjects.isDone )
							{
								// ユニットからオブジェクトを切り離す
								mBossUnitObj[mLoadBossUnitCount] = (GameObject)m_AssetBundleObjects.Object[0].asset;
								m_AssetBundleObjects = null;

								// 読み込み解放対象に追加
					            mUnloadList[mUnloadListCount] = mAssetBundleID;
					            mUnloadListCount ++ ;

								// アセットバンドルから外す
								mAssetBundleID = -1;
								
								// フラグを戻す
								mBundleLoadFlag = false;
								
								// オーガを量産してテストするためと、カードの画像によっては存在しなかったり、別バンドルで格納されていたり
								// 例外を逃がすため、外側にカウントさせてループする
								mLoadBossUnitCount ++;
								mNowFile ++;
							}
						}				
					}

					if(mLoadBossUnitCount == dataContainer.QuestBossList.Length)
					{
						Debug.Log("BOSSEND");

						mLoadBossUnitCount = 0;
						mLoadBossUnitFlag = true;

						// CalcBattleSe is called once, when the last boss finishes, before the
						// bullet and attack sound counts are read below.
						CalcBattleSe();

						// Stages with nothing to load are skipped by marking their flags done. For
						// example, 0 bullets and 3 sounds goes straight to eATK_SE_LOAD. With 0 of
						// both, mNowFile is incremented once for the whole sound stage.
						if(mLoadBulletCountMax > 0)
						{
							mLoadState = LOAD_STATE.eBULLET_LOAD;
						}
						else
						{
					        mLoadBulletFlag = true;

							if(mLoadAtkSeCountMax > 0)
							{
								mLoadState = LOAD_STATE.eATK_SE_LOAD;
							}
							else
							{
								mLoadAtkSeFlag = true;
								mNowFile ++;
							}
						}
					}
				}
				
				break;
			case LOAD_STATE.eBULLET_LOAD:	// 弾のロード状態

				if(!mLoadBulletFlag)
				{
					if(mLoadBulletCount != mLoadBulletCountMax)
					{
						if(!mBundleLoadFlag)
						{
							// アセットバンドル読み込み
							string path = Global.GetBulletEffectImageUrl(mLoadBulletList[mLoadBulletCount] );
							// Unlike unit names, this name is not padded: bullet 5 gives
							// "BulletEffect5". Bullets have no empty-slot check, so every entry up
							// to mLoadBulletCountMax is loaded.
							string[] manifest = {"BulletEffect"  + mLoadBulletList[mLoadBulletCount].ToString()};
							mAssetBundleID = Global.assetBundleManager.Load( path, manifest, false , false );
							m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

							mBundleLoadFlag = true;
						}
						else 
						{
							// アセットバンドルがロード終了
							if (m_AssetBundleObjects != null && m_AssetBundleObjects.isDone )
							{
								// ユニットからオブジェクトを切り離す
								mBulletObj[mLoadBulletCount] = (GameObject)m_AssetBundleObjects.Object[0].asset;
								m_AssetBundleObjects = null;

								// 読み込み解放対象に追加
					            mUnloadList[mUnloadListCount] = mAssetBundleID;
					            mUnloadListCount ++ ;

								// アセットバンドルから外す
								mAssetBundleID = -1;
								
								// フラグを戻す
								mBundleLoadFlag = false;
								
								// オーガを量産してテストするためと、カードの画像によっては存在しなかったり、別バンドルで格納されていたり
								// 例外を逃がすため、外側にカウントさせてループする
								mLoadBulletCount ++;
								mNowFile ++;
							}
						}				
					}

					if(mLoadBulletCount == mLoadBulletCountMax)
					{
						Debug.Log("BULLETEND");
						
						mLoadBulletCount = 0;
						mLoadBulletFlag = true;

						// The same skip rule as after the boss stage: the sound stage is entered
						// only if there are sounds to load.
						if(mLoadAtkSeCountMax > 0)
						{
							mLoadState = LOAD_STATE.eATK_SE_LOAD;
						}
						else
						{
							mLoadAtkSeFlag = true;
							mNowFile ++;
						}
					}
				}
				
				break;

			case LOAD_STATE.eATK_SE_LOAD:	// 攻撃側SEのロード状態

				if(!mLoadAtkSeFlag)
				{
					if(mLoadAtkSeCount != mLoadAtkSeCountMax)
					{
						if(!mBundleLoadFlag)
						{
							// アセットバンドル読み込み
							if(mLoadAtkSeList[mLoadAtkSeCount] > -1)
							{
								string path = Global.GetAtkSeDataUrl(mLoadAtkSeList[mLoadAtkSeCount]);
								// Sound bundles are loaded with a null manifest, unlike the named
								// manifests used above.
								mAssetBundleID = Global.assetBundleManager.Load( path, null, false , false );
								m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);

								mBundleLoadFlag = true;
							}
							else
							{
								mAtkSeClip[mLoadAtkSeCount] = null;
								mLoadAtkSeCount ++;
							}
						}
						else 
						{
							// アセットバンドルがロード終了
							if (m_AssetBundleObjects != null && m_AssetBundleObjects.isDone )
							{
								GameObject obj = (GameObject)m_AssetBundleObjects.Object[0].asset;
								// Only the clip is kept, taken from the AudioSource on the
								// bundle's first object.
								mAtkSeClip[mLoadAtkSeCount] = obj.GetComponent<AudioSource>().clip;

								m_AssetBundleObjects = null;

								// 読み込み解放対象に追加
					            mUnloadList[mUnloadListCount] = mAssetBundleID;
					            mUnloadListCount ++ ;

								// アセットバンドルから外す
								mAssetBundleID = -1;
								
								// フラグを戻す
								mBundleLoadFlag = false;
								
								// オーガを量産してテストするためと、カードの画像によっては存在しなかったり、別バンドルで格納されていたり
								// 例外を逃がすため、外側にカウントさせてループする
								mLoadAtkSeCount ++;
							}
						}				
					}

					if(mLoadAtkSeCount == mLoadAtkSeCountMax)
					{
						mLoadAtkSeFlag = true;
						// mNowFile advances once for the whole sound stage, matching the single
						// increment made when the stage is skipped.
						mNowFile ++;
						Debug.Log("ATKSEEND");
					}
				}
				
				break;
			}


			// 全部読み込んだ時の処理
			if(!mLoadEndFlag)
			{
				// The final step waits for every stage flag, including those of the per-category
				// update methods called above. Until all are set, the collected bundle IDs stay
				// loaded.
				if(mLoadPlayerUnitFlag && 
				   mLoadEnemyUnitFlag && 
				   mLoadBossUnitFlag && 
				   mLoadBulletFlag && 
				   mLoadAtkSeFlag && 
				   mLoadBgFlag && 
				   mLoadCardImageFlag && 
				   mLoadVoiceDataFlag && 
				   mLoadCommonEffectFlag &&
				   mLoadCommonDataFlag &&
				   mLoadSkillEffectFlag &&
				   mLoadEnemySkillEffectFlag &&
				   mLoadRaidEffectFlag &&
				   mLoadElementEffectFlag && 
				   mLoadElementAtkFlag && 
				   mLoadElementEnemyAtkFlag && 
				   mLoadSceneEffectFlag && 
				   mLoadCutInChrFlag && 
				   mLoadCutInFinishFlag && 
				   mLoadGeneralFlag && 
				   mLoadEventFlag && 
				   mLoadInitDataFlag && 
				   mLoadCollaboFlag && 
				   mLoadWaveFlag && 
				   mLoadDuelSpriteFlag && 
				   mLoadNaviChrFlag && 
				   mLoadAuraEffectFlag && 
				   mLoadAuraFavoFlag && 
	               mLoadExSkillFlag)
				{
			        // アセットバンドルを読み込んだ回数分、解放する
			        for (int i = 0; i < mUnloadListCount; i++)
			        {
				        // Each recorded ID is unloaded once, in load order. The count is then
				        // reset, so a repeated run cannot unload the same IDs twice.
				        Global.assetBundleManager.Unload(mUnloadList[i]);
			        }
			        mUnloadListCount = 0;
			        // Release runs only after the individual unloads. mLoadEndFlag is set last, so
			        // this block and the whole of Update stop running from the next frame on.
			        Global.assetBundleManager.Release();
				    mLoadEndFlag = true;
				}
			}
		}
	}
}
