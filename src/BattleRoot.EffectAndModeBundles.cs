/*
 * Loads the battle's assets from asset bundles, one step per call, through a set of loaders that
 * all follow the same pattern. A start flag gates each loader and a per-loader bundle flag tells
 * whether a request still has to be issued or is already waiting on isDone. A counter or state
 * value walks through the slots, and a done flag is raised at the end. On completion each loader
 * takes Object[0].asset, keeps the texture, sprite, clip or object it needs, and appends the
 * bundle ID to the shared mUnloadList for later release. The one exception is the attack SE
 * loader, which unloads each bundle at once. Two helpers also build the drop-eligibility tables
 * and register attack SE IDs without duplicates.
 */
using UnityEngine;
using System.Collections.Generic;	// リスト用.

/// <summary>
/// BattleRoot処理クラス 所有しているデータの保管やフラグチェック用、BattleManagerから情報を送る.
/// URLから使用アセットをロードする処理はここに作成する.
/// </summary>
public partial class BattleRoot : MonoBehaviour {

	/// <summary>
	/// オーラエフェクトバンドルロード更新関数.
	/// </summary>
	void LoadBundleAureEffectUpdate(){

		// While m_CutEffect is true, every call puts the aura loader back to idle. The count goes
		// to 0, the done flag is set and the start flag is cleared, so the load block below is
		// skipped even if a load was part way through.
		if( MyPageData.m_CutEffect == true)
		{
			// オーラエフェクトロードカウントリセット アセットロードチェックもリセットする.
			mLoadAureEffectCount = 0;
			// 前回データを残したままロードすると多重ロード発生するので初期化.
			mLoadAuraEffectFlag = true;
			mLoadAuraEffectStart = false;
			// ロード完了してたとしてもリセットはする.
		}

		// While mCheckAuraEffectFlag is false, every call rescans all three armies. Flags are
		// indexed by the element enum cast to int, so mUseAuraEffectFlag must cover every element
		// value. A flag is only written while it is still false, so once a UR sets it no later
		// unit clears it. For example, a player fire UR followed by an enemy fire non-UR leaves
		// fire true.
		if( mCheckAuraEffectFlag == false)
		{
			//エフェクトを作成するのは味方と敵、全軍.
			// 味方.
			if( mPlayerArmyParam != null) {

				// Entries are read directly, so every element of mPlayerArmyParam must be
				// non-null.
				for(int i = 0;i < mPlayerArmyParam.Length;i++)
				{
					// エフェクト使用フラグが一回でも使われていたら更新しない.
					if( mUseAuraEffectFlag[(int)mPlayerArmyParam[i].paramElementType] == false)
					{
						// 属性が火、水、風、光、闇が使われていて、URのとき.
						mUseAuraEffectFlag[(int)mPlayerArmyParam[i].paramElementType] = (mPlayerArmyParam[i].paramRarityType == eRARITY_TYPE.eUR);
					}
				}
			}

			//敵.
			if( mEnemyArmyParam != null) {
				
				for(int i = 0;i < mEnemyArmyParam.Length;i++)
				{
					// エフェクト使用フラグが一回でも使われていたら更新しない.
					if( mUseAuraEffectFlag[(int)mEnemyArmyParam[i].paramElementType] == false)
					{
						// 属性が火、水、風、光、闇が使われていて、URのとき.
						mUseAuraEffectFlag[(int)mEnemyArmyParam[i].paramElementType] = (mEnemyArmyParam[i].paramRarityType == eRARITY_TYPE.eUR);
					}
				}
			}

			//クラン.
			if( mClanArmyParam != null) {
				// エフェクトを作成するのは味方と敵、全軍.
				for(int i = 0;i < mClanArmyParam.Length;i++)
				{
					// エフェクト使用フラグが一回でも使われていたら更新しない.
					if( mUseAuraEffectFlag[(int)mClanArmyParam[i].paramElementType] == false)
					{
						// 属性が火、水、風、光、闇が使われていて、URのとき.
						mUseAuraEffectFlag[(int)mClanArmyParam[i].paramElementType] = (mClanArmyParam[i].paramRarityType == eRARITY_TYPE.eUR);
					}
				}
			}
		}

		// 属性名最大数は5、名前は画像の順番と同一にすること.
		string[] Aureinform = { "fire", "water", "wind", "light", "dark" };
		
		//　初期化処理からロード開始されているか、ロード終了したか.
		if(mLoadAuraEffectStart == true && mLoadAuraEffectFlag == false)
		{
			// num is read before any increment in this call, so it still names the slot being
			// skipped or finished when the count moves on. For example, with flags {false, true,
			// ...}, the first call skips fire and sets the count to 1. The next call issues the
			// water load.
			int num = mLoadAureEffectCount;

			// ロード中.
			if( mAuraEffectBundleLoadFlag == false )
			{
				//　オーラエフェクトを使用する時.
				if(mUseAuraEffectFlag[num])
				{
					// The URL and the bundle name both take the element name at index num, so
					// Aureinform's order must match the element index order. Its five names mean
					// any slot whose flag is true must have an index below five.
					string url = Global.GetAuraEffectImageUrl() + "/efc_rare7_" + Aureinform[num];
					string[] bundlenameList = { "efc_rare7_" + Aureinform[num] };
					// The returned ID is kept until completion so it can be queued for release.
					// Get returns the handle whose isDone is polled on later calls.
					mAuraEffectAssetBundleID = Global.assetBundleManager.Load(url,bundlenameList,false,false);
					m_AuraEffectAssetBundleObjects = Global.assetBundleManager.Get(mAuraEffectAssetBundleID);

					// From the next call on, the polling branch runs; the count does not advance
					// until the bundle reports isDone.
					mAuraEffectBundleLoadFlag = true;
				}
				else {
					// 次のエフェクトロードへ.
					mLoadAureEffectCount++;
				}
			}
			else {

				// assetbundleをロードし終わったか.
				if( m_AuraEffectAssetBundleObjects != null &&
					m_AuraEffectAssetBundleObjects.isDone == true)
				{
					//オーラエフェクトを格納する 
					mAuraEffectObj[num] = (GameObject)m_AuraEffectAssetBundleObjects.Object[0].asset;
					// バトル中使用しない物なので非アクティブ.
					mAuraEffectObj[num].SetActive(false);

					// AssetBundleの解放（メモリ解放）--- 各イベント終了時にしてください ---
					// ロードした物を破棄【次にロードするアセットがあるので破棄しない.】.
					m_AuraEffectAssetBundleObjects = null;
					// ロードしたIDをリストへ登録.
					mUnloadList[mUnloadListCount] = mAuraEffectAssetBundleID;
					// mUnloadList and mUnloadListCount are shared by every loader here except the
					// attack SE one. The array must be large enough for all bundles those loaders
					// load in a battle.
					mUnloadListCount++;
					// -1 marks that no aura bundle is in flight.
					mAuraEffectAssetBundleID = -1;
					
					// Clearing the flag lets the next call issue the request for the next slot.
					mAuraEffectBundleLoadFlag = false;

					// 次のオーラエフェクトロードへ.
					mLoadAureEffectCount++;
				}
			}

			// ロード終了チェック.
			if(mLoadAureEffectCount == mUseAuraEffectFlag.Length)
			{
				// Skipped and loaded slots both advance the count by exactly one, so every element
				// slot is visited once before the count reaches the flag array length.
				Debug.Log("AURA_EFFECT_END");

				// The reset leaves the counter ready for a later restart once the start flag is
				// set again.
				mLoadAureEffectCount =0;
				
				// オーラエフェクトのロード終了フラグ TRUEにする.
				mLoadAuraEffectFlag = true;
				// バンドルロード開始チェック.
				mLoadAuraEffectStart = false;
			}
		}
	}

	//---------------------------------------------------------------------------
	// バンドルロード更新関数
	void LoadBundleEnemySkillEffectUpdate()
	{
		//　初期化処理からロード開始されているか、ロード終了したか.
		if(mLoadEnemySkillEffectStart == true && mLoadEnemySkillEffectFlag == false){
	
			// ロード中.
			int effectSlot = mLoadEnemySkillEffectCount % 2;	//パーティカルで2モーション分入ってる場合を想定.
			// Each enemy skill takes two consecutive counter slots. With count 5, for example,
			// skillIndex is 2 and effectSlot is 1, so that is the Sub effect of skill 2. mDataUnitEnemySkillMax
			// must therefore be twice the number of skills to load.
			int skillIndex= mLoadEnemySkillEffectCount / 2;

			// A slot whose ID is -1 stores null in its array and advances the count in the same
			// call, with no bundle request.
			if( mEnemySkillEffectBundleLoadFlag == false ){

				if( effectSlot == 0)
				{
					//IDが-1、または素材に敵スキルエフェクトがない場合はロード行わない.
					if(mEnemySkillParam[skillIndex].paramEffectUnitID != -1)	//敵スキルエフェクトの場合を読み取る.
					{
						// スキルエフェクトをロード 攻撃時に使うがシーン復帰時に安全に行う.
						string url = Global.GetSkillEffectImageUrl( mEnemySkillParam[skillIndex].paramEffectUnitID);
					
						// D4 pads the ID to four digits, so ID 37 gives bundle name efc_skill0037.
						string[] bundlenameList = { "efc_skill" + mEnemySkillParam[skillIndex].paramEffectUnitID.ToString("D4") };
						mEnemySkillEffectAssetBundleID = Global.assetBundleManager.Load(url,bundlenameList,false,false);
						m_EnemySkillEffectAssetBundleObjects = Global.assetBundleManager.Get(mEnemySkillEffectAssetBundleID);

						// Main and Sub loads share this flag, handle and ID, which works because
						// only one slot is in flight at a time.
						mEnemySkillEffectBundleLoadFlag = true;
					}
					// ロード開始せず.
					else
					{
						// ロードするモノがない場合はNULLを代入する.
						mEnemySkillUnitEffectObj[skillIndex] = null;

						// ロード終了したので加算.
						mLoadEnemySkillEffectCount++;
					}
				}
				// エネミーのエフェクトにも2つある為.
				else if( effectSlot == 1)
				{
					//IDが-1、または素材に敵スキルエフェクトがない場合はロード行わない.
					if(mEnemySkillParam[skillIndex].paramEffectUnitSubID != -1)	//敵スキルエフェクトのSub側を読み取る.
					{
						// スキルエフェクトをロード 攻撃時に使うがシーン復帰時に安全に行う.
						string url = Global.GetSkillEffectImageUrl( mEnemySkillParam[skillIndex].paramEffectUnitSubID);
						
						// Same naming as the main slot, but built from the Sub ID.
						string[] bundlenameList = { "efc_skill" + mEnemySkillParam[skillIndex].paramEffectUnitSubID.ToString("D4") };
						mEnemySkillEffectAssetBundleID = Global.assetBundleManager.Load(url,bundlenameList,false,false);
						m_EnemySkillEffectAssetBundleObjects = Global.assetBundleManager.Get(mEnemySkillEffectAssetBundleID);

						mEnemySkillEffectBundleLoadFlag = true;
					}
					// ロード開始せず.
					else
					{
						// ロードするモノがない場合はNULLを代入する.
						mEnemySkillSubUnitEffectObj[skillIndex] = null;

						// ロード終了したので加算.
						mLoadEnemySkillEffectCount++;
					}
				}
			}
			else {

				// assetbundleをロードし終わったか.
				if( m_EnemySkillEffectAssetBundleObjects != null && 
				    m_EnemySkillEffectAssetBundleObjects.isDone == true)
				{
					// skillIndex and effectSlot were computed from the count at the top of this
					// call, so the asset lands in the slot that issued the request.
					if( effectSlot == 0)
					{
						mEnemySkillUnitEffectObj[skillIndex] = (GameObject)m_EnemySkillEffectAssetBundleObjects.Object[0].asset;
					}
					else if( effectSlot == 1)
					{
						mEnemySkillSubUnitEffectObj[skillIndex] = (GameObject)m_EnemySkillEffectAssetBundleObjects.Object[0].asset;
					}

					//AssetBundleの解放（メモリ解放）--- 各イベント終了時にしてください ---
					// ロードした物を破棄【次にロードするアセットがあるので破棄しない.】.
					m_EnemySkillEffectAssetBundleObjects = null;
					// ロードしたIDをリストへ登録.
					mUnloadList[mUnloadListCount] = mEnemySkillEffectAssetBundleID;
					// The ID is queued in the shared unload list, as in the aura loader.
					mUnloadListCount++;
					mEnemySkillEffectAssetBundleID = -1;
					
					// Clearing the flag lets the next call start the next counter slot, which
					// alternates between main and Sub.
					mEnemySkillEffectBundleLoadFlag = false;
					// 次のボススキルエフェクトロードへ.
					mLoadEnemySkillEffectCount++;
				}
			}
				// ロード終了チェック.
				if(mLoadEnemySkillEffectCount == mDataUnitEnemySkillMax)
				{
				// This check also runs on calls that are only waiting. The count equals
				// mDataUnitEnemySkillMax only after the last slot has finished or been skipped.
				Debug.Log("ENEMY_SKILL_EFFECT_END");

				// The counter reset and the cleared start flag stop further work until a new
				// start.
				mLoadEnemySkillEffectCount = 0;
				
				// ボススキルエフェクトのロード終了フラグ TRUEにする.
				mLoadEnemySkillEffectFlag = true;
				// バンドルロード開始チェック.
				mLoadEnemySkillEffectStart = false;
			}
		}
	}

	//---------------------------------------------------------------------------
	// バンドルロード更新関数
	void LoadBundleRaidEffectUpdate()
	{
		//　初期化処理からロード開始されているか、ロード終了したか.
		if(mLoadRaidEffectStart == true && mLoadRaidEffectFlag == false){
			
			// 最大値になってない場合.
			if( mLoadRaidEffectCount != mLoadRaidEffectCountMax)
			{	
				// ロード中.
				if( mRaidEffectBundleLoadFlag == false ){
						//IDが-1、または素材がレイドエフェクトがない場合はロード行わない.
					if(mLoadRaidEffectList[mLoadRaidEffectCount] > -1)
					{
						// Raid entries are skill effect IDs and use the same URL builder as enemy
						// skills. Entries at or below -1 are stored as null and skipped.
						string url = Global.GetSkillEffectImageUrl(mLoadRaidEffectList[mLoadRaidEffectCount]);

						// No bundle name list is passed here, unlike the aura and enemy skill
						// loads.
						mRaidEffectAssetBundleID = Global.assetBundleManager.Load(url,null,false,false);
						m_RaidEffectAssetBundleObjects = Global.assetBundleManager.Get(mRaidEffectAssetBundleID);

						mRaidEffectBundleLoadFlag = true;
					}
					// ロード開始せず.
					else
					{
						// ロードするものがない場合はNULLを代入する.
						mRaidEffectObj[mLoadRaidEffectCount] = null;

						//ロード終了したので加算.
						mLoadRaidEffectCount++;
						
					}
				}
				else {
					// assetbundleをロードし終わったか.
					if( m_RaidEffectAssetBundleObjects != null &&
						m_RaidEffectAssetBundleObjects.isDone == true)
					{
						// ロードデータの格納 更新処理は作成しないので、参照しかないが.
						mRaidEffectObj[mLoadRaidEffectCount] = (GameObject)m_RaidEffectAssetBundleObjects.Object[0].asset;	//通常エフェクト.
						// Clearing the flag before advancing lets the next call issue the next
						// entry's request.
						mRaidEffectBundleLoadFlag = false;
						
						// AssetBundleの解放（メモリ解放）--- 各イベント終了時にしてください --
						// ロードした物を破棄【次にロードする物があるので、破棄しない.】.
						m_RaidEffectAssetBundleObjects = null;
						// ロードしたIDをリストへ登録.
						mUnloadList[mUnloadListCount] = mRaidEffectAssetBundleID;
						// The ID is appended to the shared unload list.
						mUnloadListCount++;
						// -1 marks that no raid bundle is in flight.
						mRaidEffectAssetBundleID = -1;
						// 次の組み込んだ情報があるかを確かめるロードへ.
						mLoadRaidEffectCount++;
					}
				}
			}

			// ロード最大数に同一の場合ロード終了、攻撃エフェクトはここでロード終了とできるから.
			if(mLoadRaidEffectCount == mLoadRaidEffectCountMax)
			{
				// This check sits outside the count-below-max block, so with
				// mLoadRaidEffectCountMax at 0 the first call marks the raid load done.
				Debug.Log("RAID_END");
				
				// レイドエフェクトのロード終了フラグ TRUEにする.
				mLoadRaidEffectFlag = true;
				// バンドルロード開始チェック.
				mLoadRaidEffectStart = false;
			}
		}
	}
	// バンドルロード更新関数
	void LoadBundleCutinUpdate()
	{
		// Cut-in loading runs in two phases. The character phase loads a texture for each of five
		// player slots, then the finish phase loads a sprite for the same five slots. Both phases
		// share mCutinBundleLoadFlag and the cut-in ID and handle, which is fine since only one
		// phase runs at a time.
		if(mLoadCutinStart){	// データコンテナのステートがロード状態になったら.
			
			// Only the two load states have cases, so any other state value makes this call do
			// nothing.
			switch(mCutinState)	// データコンテナのカットインのステートで分けてください.
			{
				// ---------- キャラクター ----------
			case CUTIN_STATE.eCUTIN_CHR_LOAD:
				if(mLoadCutInChrFlag == false){
					
					// Five is a fixed slot count, so mPlayerArmyParam needs at least five entries.
					if(mLoadCutInChrCount != 5){
						
						// A paramID above -1 marks an occupied slot; empty slots are nulled and
						// skipped in the same call.
						if(mCutinBundleLoadFlag == false){
							// 味方のみ.
							if(mPlayerArmyParam[mLoadCutInChrCount].paramID > -1){
								// カットイン用画像の取得.
								string url = Global.GetMImageUrl(mPlayerArmyParam[mLoadCutInChrCount].paramImageID, mPlayerArmyParam[mLoadCutInChrCount].upgradeLevel);

								mCutinAssetBundleID = Global.assetBundleManager.Load(url,null,false,false);
								m_CutinAssetBundleObjects = Global.assetBundleManager.Get(mCutinAssetBundleID);

								mCutinBundleLoadFlag = true;
							}else{
								// 存在しないときはnullにしておく.
								mCutInTex[mLoadCutInChrCount] = null;
								// The loaded branch below fills only mCutInTex; mCutInChrSprite is
								// written only here, to null.
								mCutInChrSprite[mLoadCutInChrCount] = null;
								// 次のキャラロードへ.
								mLoadCutInChrCount++;
								
							}
						}
						else {
							
							// assetbundleをロードし終わったか.
							if( m_CutinAssetBundleObjects != null &&
								m_CutinAssetBundleObjects.isDone == true)
							{
								// テクスチャ格納.
								GameObject go = (GameObject)m_CutinAssetBundleObjects.Object[0].asset;
								UITexture uiTex = go.GetComponent<UITexture>();
								// The texture comes from the UITexture on the bundle's first
								// object and is cast to Texture2D.
								mCutInTex[mLoadCutInChrCount] = (Texture2D)uiTex.mainTexture;
								
								// AssetBundleの解放（メモリ解放）--- 各イベント終了時にしてください ---
								// ロードした物を破棄【次にロードするアセットがあるので破棄しない.】.
								m_CutinAssetBundleObjects = null;
								// ロードしたIDをリストへ登録.
								mUnloadList[mUnloadListCount] = mCutinAssetBundleID;
								// The ID is queued in the shared unload list.
								mUnloadListCount++;
								mCutinAssetBundleID = -1;
								
								mCutinBundleLoadFlag = false;
								// 次の組み込んだ情報があるかを確かめるロードへ.
								mLoadCutInChrCount++;
							}
						}
					}
					
					// ロードカウントがMAXになった時.
					if(mLoadCutInChrCount == 5){
						
						// Both phases use their own counters, so this reset does not affect the
						// finish phase.
						Debug.Log("CUTIN_END");
						
						// ロードカウントのリセット.
						mLoadCutInChrCount = 0;
						
						// カットインキャラクターロードフラグをtrueに
						mLoadCutInChrFlag = true;
						
						// mLoadCutinStart stays true, so the next call goes straight into the
						// finish phase.
						mCutinState = BattleRoot.CUTIN_STATE.eCUTIN_FINISH_LOAD;
						
					}
				}
				break;
				
				// ----------- フィニッシュ -----------------------
			case CUTIN_STATE.eCUTIN_FINISH_LOAD:
				if(mLoadCutInFinishFlag == false){
					
					if(mLoadCutInFinishCount != 5){
						
						// The finish phase reuses the shared bundle flag, which the character
						// phase left false.
						if(mCutinBundleLoadFlag == false){
							// フィニッシュキャラクター用スプライトの取得.
							if(mPlayerArmyParam[mLoadCutInFinishCount].paramID > -1
							   && mPlayerSkillParam[mLoadCutInFinishCount].paramFinishType > -1){
								// A finish sprite is loaded only when the slot has a unit and a
								// finish type above -1. mPlayerSkillParam therefore also needs
								// five entries.
								string url = Global.GetCutInC2ImageUrl(mPlayerArmyParam[mLoadCutInFinishCount].paramImageID, mPlayerArmyParam[mLoadCutInFinishCount].upgradeLevel);

								mCutinAssetBundleID = Global.assetBundleManager.Load(url,null,false,false);
								m_CutinAssetBundleObjects = Global.assetBundleManager.Get(mCutinAssetBundleID);

								mCutinBundleLoadFlag = true;
							}else{
								//存在しないときは使われないのでNULLにする.
								mCutInFinishSprite[mLoadCutInFinishCount] = null;
								// 次のキャラロードへ.
								mLoadCutInFinishCount++;
								
							}
						}
						else {
							
							// assetbundleをロードし終わったか.
							if( m_CutinAssetBundleObjects != null &&
								m_CutinAssetBundleObjects.isDone == true)
							{
								// スプライト格納.
								GameObject go = (GameObject)m_CutinAssetBundleObjects.Object[0].asset;
								SpriteRenderer spriteR = go.GetComponent<SpriteRenderer>();
								// The sprite is read from the SpriteRenderer on the bundle's first
								// object.
								mCutInFinishSprite[mLoadCutInFinishCount] = spriteR.sprite;
								
								// AssetBundleの解放（メモリ解放）--- 各イベント終了時にしてください ---
								// ロードした物を破棄【次にロードするアセットがあるので破棄しない.】.
								m_CutinAssetBundleObjects = null;
								// ロードしたIDをリストへ登録.
								mUnloadList[mUnloadListCount] = mCutinAssetBundleID;
								// The ID is queued in the shared unload list.
								mUnloadListCount++;
								mCutinAssetBundleID = -1;
								
								mCutinBundleLoadFlag = false;
								// 次の組み込んだ情報があるかを確かめるロードへ.
								mLoadCutInFinishCount++;
							}
						}
					}
					
					// ロードカウントがMAXになった時.
					if(mLoadCutInFinishCount == 5){
						// After this, mLoadCutinStart is false and the state is eCUTIN_NUM, which
						// matches no case, so later calls do nothing.
						Debug.Log("CUTIN_FINISH_END");
						
						// ロードカウントのリセット.
						mLoadCutInFinishCount = 0;
						//ロードフラグをtrueに
						mLoadCutInFinishFlag = true;
						//カットインロードフラグリセット.
						mLoadCutinStart = false;
						// ステートを削除用にしておく.
						mCutinState = BattleRoot.CUTIN_STATE.eCUTIN_NUM;
					}
				}
				break;
			}
		}
	}

	// バンドルロード更新関数（戦闘中に管理する配列）
	void LoadBundleInitDataUpdate(){

		// Loads one battle init bundle per start and polls until it is done.
		if(mLoadInitStart == true && mLoadInitDataFlag == false)
		{
			if( mInitBundleLoadFlag == false ){

				// Each of the five mode branches needs exactly one mode flag set. Any other mix,
				// including none set or more than one, falls through to the quest's bgm_boss
				// value.
				if( mGvGModeFlag == true && mSubjugationFlag == false && mMatchlessModeFlag == false 
				   && mArenaModeFlag == false && mTowerModeFlag == false )
				{
					string url = "BattleInitData/Data/" + "BattleInitGData";
					
					string[] bundlenameList = { "BattleInitGData" };
					mInitAssetBundleID = Global.assetBundleManager.Load(url,bundlenameList,false,false);
					m_InitAssetBundleObjects = Global.assetBundleManager.Get(mInitAssetBundleID);
				}
				else if( mGvGModeFlag == false && mSubjugationFlag == true && mMatchlessModeFlag == false 
				        && mArenaModeFlag == false && mTowerModeFlag == false )
				{
					string url = "BattleInitData/Data/" + "BattleInitSData";
					
					string[] bundlenameList = { "BattleInitSData" };
					mInitAssetBundleID = Global.assetBundleManager.Load(url,bundlenameList,false,false);
					m_InitAssetBundleObjects = Global.assetBundleManager.Get(mInitAssetBundleID);
				}
				else if( mGvGModeFlag == false && mSubjugationFlag == false && mMatchlessModeFlag == true 
				        && mArenaModeFlag == false && mTowerModeFlag == false )
				{
					string url = "BattleInitData/Data/" + "BattleInitMData";
					
					string[] bundlenameList = { "BattleInitMData" };
					mInitAssetBundleID = Global.assetBundleManager.Load(url,bundlenameList,false,false);
					m_InitAssetBundleObjects = Global.assetBundleManager.Get(mInitAssetBundleID);
				}
				else if( mGvGModeFlag == false && mSubjugationFlag == false && mMatchlessModeFlag == false 
				        && mArenaModeFlag == true && mTowerModeFlag == false )
				{
					string url = "BattleInitData/Data/" + "BattleInitDData";
					
					string[] bundlenameList = { "BattleInitDData" };
					mInitAssetBundleID = Global.assetBundleManager.Load(url,bundlenameList,false,false);
					m_InitAssetBundleObjects = Global.assetBundleManager.Get(mInitAssetBundleID);
				}
				else if( mGvGModeFlag == false && mSubjugationFlag == false && mMatchlessModeFlag == false 
				        && mArenaModeFlag == false && mTowerModeFlag == true )
				{
					// Tower mode loads the same bundle as arena mode.
					string url = "BattleInitData/Data/" + "BattleInitDData";
					
					string[] bundlenameList = { "BattleInitDData" };
					mInitAssetBundleID = Global.assetBundleManager.Load(url,bundlenameList,false,false);
					m_InitAssetBundleObjects = Global.assetBundleManager.Get(mInitAssetBundleID);
				}
				else if(dataContainer.QuestInfo.bgm_boss == 1)
				{
					// Only a bgm_boss value of 1 marks the last boss battle.
					mLastBossBattle = true;

					string url = "BattleInitData/Data/" + "BattleInitBData";
					
					string[] bundlenameList = { "BattleInitBData" };
					mInitAssetBundleID = Global.assetBundleManager.Load(url,bundlenameList,false,false);
					m_InitAssetBundleObjects = Global.assetBundleManager.Get(mInitAssetBundleID);
				}
				else if(dataContainer.QuestInfo.bgm_boss == 0){
					string url = "BattleInitData/Data/" + "BattleInitNData";
					
					string[] bundlenameList = { "BattleInitNData" };
					mInitAssetBundleID = Global.assetBundleManager.Load(url,bundlenameList,false,false);
					m_InitAssetBundleObjects = Global.assetBundleManager.Get(mInitAssetBundleID);
				}
				else{
					// Other bgm_boss values are put into the name, so 3 gives BattleInitC3Data for
					// both the path and the bundle name.
					string url = "BattleInitData/Data/" + "BattleInitC" + dataContainer.QuestInfo.bgm_boss.ToString() + "Data";
					
					string[] bundlenameList = { "BattleInitC" + dataContainer.QuestInfo.bgm_boss.ToString() + "Data" };
					mInitAssetBundleID =  Global.assetBundleManager.Load(url,bundlenameList,false,false);
					m_InitAssetBundleObjects = Global.assetBundleManager.Get(mInitAssetBundleID);
				}
				
				// Set after whichever branch ran, so the next call polls the handle.
				mInitBundleLoadFlag = true;
			}
			else {
				// assetbundleをロードし終わったか.
				if( m_InitAssetBundleObjects != null &&
				    m_InitAssetBundleObjects.isDone == true){
					
					// GameObjectListを取得.
					GameObject go = (GameObject)m_InitAssetBundleObjects.Object[0].asset;
					// GameObjectList entries are read by position. Entry 0 is the start effect,
					// and entries 1 and 2 must carry an AudioSource for the main and boss BGM, so
					// the bundle needs at least three entries in this order.
					GameObjectList listComp = go.GetComponent<GameObjectList>();
					// ステージ開始時エフェクト格納.
					mInitEffectObj = listComp.ListData[0];
					// バトル中BGM格納.
					mMainBgmClip = listComp.ListData[1].GetComponent<AudioSource>().clip;
					// ボス戦中BGM格納.
					mBossBgmClip = listComp.ListData[2].GetComponent<AudioSource>().clip;
					
					// AssetBundleの解放（メモリ解放）--- 各イベント終了時にしてください ---
					// ロードした物を破棄【次にロードするアセットがあるので破棄しない.】.
					m_InitAssetBundleObjects = null;
					// ロードしたIDをリストへ登録.
					mUnloadList[mUnloadListCount] = mInitAssetBundleID;
					// The ID is appended to the shared unload list.
					mUnloadListCount++;
					mInitAssetBundleID = -1;
					
					Debug.Log("INIT_DATA_END");
					// ロード終了フラグ.
					mInitBundleLoadFlag = false;
					// This loader clears its own start flag and sets done inside the completion
					// branch.
					mLoadInitStart = false;					// 次のロードへ.
					mLoadInitDataFlag = true;				 // ロード完了.
				}
			}
		}
	}

	//ドロップ情報格納.----------------------------
	void EnablePointItemCheck(){
		
		// ポイントアイテムで使用できる情報の総数を格納.
		BattlePointItem comp = mCommonDataObj[11].GetComponent<BattlePointItem>();

		// The badge and item counts from the BattlePointItem on mCommonDataObj[11] set the sizes
		// of the two eligibility tables.
		mEnableBadgeNum = comp.GetBadgeNum();
		mEnableItemNum = comp.GetItemNum();

		mEnableBadgeList = new bool[mEnableBadgeNum];
		mEnableItemList = new bool[mEnableItemNum];
		
		// 初期化時にfalse.
		for(int i = 0;i < mEnableBadgeNum;i++){
			mEnableBadgeList[i] = false;
		}
		
		for(int i = 0;i < mEnableItemNum;i++){
			mEnableItemList[i] = false;
		}
		
		// ドロップ可能なメダルを格納.
		for(int i = 0;i < dataContainer.QuestBadgeList.Length; i++){
			
			// The index is rarity minus two, clamped at 0. Rarity 4 gives 2, while rarities 1 and
			// 2 both give 0. rarity - 2 must stay below the table size.
			int num = dataContainer.QuestBadgeList[i].rarity - 2;
			
			
			// Clamping lets low rarities share slot 0 instead of giving a negative index.
			if(num < 0){
				num = 0;
			}
			mEnableBadgeList[num] = true;
		}
		
		// Items follow the same rarity-to-index rule as badges.
		for(int i = 0;i < dataContainer.QuestItemList.Length;i++){
			// 使用したいドロップ情報があることを代入.
			int num = dataContainer.QuestItemList[i].rarity - 2;
			
			if(num < 0){
				num = 0;
			}
			mEnableItemList[num] = true;
		}
	}

	//------------------------------------------

	// 攻撃SE読み込み用関数
	public bool SetAtkSe (int nID)
	{
		// Only IDs at indexes below the registered count are compared. A duplicate returns false
		// and leaves the list unchanged; otherwise the ID goes at index max. For example, with
		// {12, 7} and max 2, SetAtkSe(7) returns false, while SetAtkSe(9) stores at index 2 and
		// makes max 3.
		int loadnum = mLoadAtkSeCountMax;
		
		for(int i = 0; i < loadnum ; i++)
		{
			// すでに登録している場合はfalse
			if(mLoadAtkSeList[i] == nID)
			{
				return false;
			}
		}
		
		// 登録条件を満たした場合に登録.
		mLoadAtkSeList[mLoadAtkSeCountMax] = nID;
		
		//登録数をカウントアップ.
		mLoadAtkSeCountMax++;
		
		// mLoadAtkSeList must have room for every distinct ID registered.
		return true;
	}

	//---------------------------------------------------------------------------
	// バンドルロード更新関数
	public bool LoadBundleClanAtkSeUpdate()
	{
		// 最大値になってない場合.
		if( mLoadAtkSeCount != mLoadAtkSeCountMax)
		{	
			// ロード中.
			if( mAtkSeBundleLoadFlag == false ){
				//IDが-1の場合はロード行わない.
				if(mLoadAtkSeList[mLoadAtkSeCount] > -1)
				{
					// IDs at or below -1 are stored as a null clip and skipped in the same call.
					string url = Global.GetAtkSeDataUrl( mLoadAtkSeList[mLoadAtkSeCount] );
					
					mAtkSeAssetBundleID = Global.assetBundleManager.Load(url,null,false,false);
					// assetbundle読み込み処理の設定.
					m_AtkSeAssetBundleObjects = Global.assetBundleManager.Get(mAtkSeAssetBundleID);

					mAtkSeBundleLoadFlag = true;
				}
				// ロード開始せず.
				else
				{
					// ロードするものがない場合はNULLを代入する.
					mAtkSeClip[mLoadAtkSeCount] = null;
					
					//ロード終了したので加算.
					mLoadAtkSeCount++;
					
				}
			}
			else {
				// assetbundleをロードし終わったか.
				if( m_AtkSeAssetBundleObjects != null &&
				   m_AtkSeAssetBundleObjects.isDone == true)
				{
					// ロードデータの格納 更新処理は作成しないので、参照しかないが.
					GameObject go = (GameObject)m_AtkSeAssetBundleObjects.Object[0].asset;
					AudioSource audioSpace = go.GetComponent<AudioSource>();
					mAtkSeClip[mLoadAtkSeCount] = audioSpace.clip;
					mAtkSeBundleLoadFlag = false;
					
					// ロードした物を破棄.
					m_AtkSeAssetBundleObjects = null;
					// Unlike the other loaders, this one unloads the bundle as soon as the clip is
					// taken instead of queueing it in mUnloadList.
					Global.assetBundleManager.Unload(mAtkSeAssetBundleID);
					mAtkSeAssetBundleID = -1;
					
					// 次の組み込んだ情報があるかを確かめるロードへ.
					mLoadAtkSeCount++;
				}
			}
			
			// false means entries remain; callers poll each frame until true comes back.
			return false;
			
		}else {
			// ロードチェックの初期化.
			mAtkSeBundleLoadFlag = false;
			
			// mLoadAtkSeCount is not reset. IDs registered later through SetAtkSe are therefore
			// picked up from the old end, so only new entries load.
			return true;
		}
	}

	// クランの章開始時の攻撃SE配列を取得する.
	public int GetStartClanAtkSe(){
		// Returns the registered count recorded at the last UpdateStartClanAtkSe call, which is
		// the index of the first SE registered after it.
		return mClanAtkSeCount;
	}
	public int GetAtkSeCountMax(){
		return mLoadAtkSeCountMax;
	}

	// ロード後の数を代入する.
	public void UpdateStartClanAtkSe(){
		// Call this after loading so the next chapter's start index begins past the clips already
		// registered.
		mClanAtkSeCount = mLoadAtkSeCountMax;

	}

	//---------------------------------------------------------------------------
	// バンドルロード情報イベント更新関数.
	void LoadBundleCollaboUpdate()
	{
		//　初期化処理からロード開始されているか.
		if(mLoadCollaboStart == true){
			
			// コラボ演出のときはこっち通過.
			switch(mCollaboState)
			{
			// Collabo loading runs three stages in order: character sprite, voice 0, then voice 1.
			// Each stage issues its request, polls for isDone, and then hands over to the next
			// stage.
			case COLLABO_STATE.eCHR_COLLABO:

				if(mCollaboBundleLoadFlag == false){

					// The ID is appended without padding, so ID 5 gives b_resuld_chr5.
					string url = "BattleUI/b_resuld_chr" + mCollaboID.ToString();
					
					mCollaboAssetBundleID =  Global.assetBundleManager.Load(url,null,false,false);
					m_CollaboAssetBundleObjects = Global.assetBundleManager.Get(mCollaboAssetBundleID);

					mCollaboBundleLoadFlag = true;
				}
				else {	

					// assetbundleをロードし終わったか.
					if( m_CollaboAssetBundleObjects != null &&
					    m_CollaboAssetBundleObjects.isDone == true){

						GameObject go = (GameObject)m_CollaboAssetBundleObjects.Object[0].asset;
						// The UI2DSprite component is kept, not the whole object.
						mCollaboChr = go.GetComponent<UI2DSprite>();

						// AssetBundleの解放（メモリ解放）--- 各イベント終了時にしてください ---
						// ロードした物を破棄【次にロードするアセットがあるので破棄しない.】.
						mCollaboBundleLoadFlag = false;
						m_CollaboAssetBundleObjects = null;
						// The ID is queued in the shared unload list.
						mUnloadList[mUnloadListCount] = mCollaboAssetBundleID;
						mUnloadListCount++;
						mCollaboAssetBundleID = -1;

						Debug.Log("COLLABO_CHR_END");
						// 次の組み込んだ情報があるかを確かめるロードへ.
						mCollaboState = COLLABO_STATE.eSE0_COLLABO;
					}
				}
				break;
			case COLLABO_STATE.eSE0_COLLABO:

				if(mCollaboBundleLoadFlag == false){
					
					// バトル中に発せられるセリフ0.
					string url = "Sound/SystemVoice/EventSysSe" + mCollaboID.ToString("00") + "_00";
					
					// The voice path pads the ID to two digits, so ID 5 gives EventSysSe05_00.
					mCollaboAssetBundleID =  Global.assetBundleManager.Load(url,null,false,false);
					m_CollaboAssetBundleObjects = Global.assetBundleManager.Get(mCollaboAssetBundleID);

					mCollaboBundleLoadFlag = true;
				}
				else {
					
					// assetbundleをロードし終わったか.
					if( m_CollaboAssetBundleObjects != null &&
					   m_CollaboAssetBundleObjects.isDone == true){
						
						GameObject go = (GameObject)m_CollaboAssetBundleObjects.Object[0].asset;//バトル中に発せられるセリフ格納.
						AudioSource speak = go.GetComponent<AudioSource>();
						mCollaboSe0 = speak.clip;
						
						// AssetBundleの解放（メモリ解放）--- 各イベント終了時にしてください ---
						// ロードした物を破棄【次にロードするアセットがあるので破棄しない.】.
						mCollaboBundleLoadFlag = false;
						m_CollaboAssetBundleObjects = null;
						// The ID is queued in the shared unload list.
						mUnloadList[mUnloadListCount] = mCollaboAssetBundleID;
						mUnloadListCount++;
						mCollaboAssetBundleID = -1;
						
						Debug.Log("COLLABO_SE0_END");
						// 次の組み込んだ情報があるかを確かめるロードへ.
						mCollaboState = COLLABO_STATE.eSE1_COLLABO;
					}
				}


				break;
			case COLLABO_STATE.eSE1_COLLABO:

				if(mCollaboBundleLoadFlag == false){
					
					// バトル中に発せられるセリフ1.
					string url = "Sound/SystemVoice/EventSysSe" + mCollaboID.ToString("00") + "_01";
					
					// Voice 1 uses the same path with the _01 suffix.
					mCollaboAssetBundleID =  Global.assetBundleManager.Load(url,null,false,false);
					m_CollaboAssetBundleObjects = Global.assetBundleManager.Get(mCollaboAssetBundleID);

					mCollaboBundleLoadFlag = true;
				}
				else {
					
					// assetbundleをロードし終わったか.
					if( m_CollaboAssetBundleObjects != null &&
					   m_CollaboAssetBundleObjects.isDone == true){
						
						GameObject go = (GameObject)m_CollaboAssetBundleObjects.Object[0].asset;//バトル中に発せられるセリフ格納.
						AudioSource speak = go.GetComponent<AudioSource>();
						mCollaboSe1 = speak.clip;
						
						// AssetBundleの解放（メモリ解放）--- 各イベント終了時にしてください ---
						// ロードした物を破棄【次にロードするアセットがあるので破棄しない.】.
						mCollaboBundleLoadFlag = false;
						m_CollaboAssetBundleObjects = null;
						mUnloadList[mUnloadListCount] = mCollaboAssetBundleID;
						mUnloadListCount++;
						mCollaboAssetBundleID = -1;
						
						Debug.Log("COLLABO_SE1_END");
						// 次の組み込んだ情報があるかを確かめるロードへ.
						mLoadCollaboStart = false;					// 次のロードへ.
						mLoadCollaboFlag = true;				 // ロード完了.
						// COLLABO_NUM matches no case, so later calls do nothing even if the start
						// flag were set again.
						mCollaboState = COLLABO_STATE.COLLABO_NUM;
					}
				}


				break;
			}
		}
	}
	//---------------------------------------------------------------------------
	// バンドルロード更新関数
	void LoadBundleWaveUpdate()
	{
		//　初期化処理からロード開始されているか.
		if(mLoadWaveStart == true){

			// ロード中.
			if( mWaveBundleLoadFlag == false ){
				// WAVE演出はすべての章で使用するので固定.
				string url = "BCData/Data/" + "BCWave";
				
				// The path is fixed and does not depend on the quest.
				mWaveAssetBundleID = Global.assetBundleManager.Load(url,null,false,false);
				m_WaveAssetBundleObjects = Global.assetBundleManager.Get(mWaveAssetBundleID);

				mWaveBundleLoadFlag = true;
			}else {

				// assetbundleをロードし終わったか.
				if( m_WaveAssetBundleObjects != null &&
				    m_WaveAssetBundleObjects.isDone == true){

					GameObject go = (GameObject)m_WaveAssetBundleObjects.Object[0].asset;
					// Entries are read by position: 0, 1 and 2 are the first, second and final
					// wave objects, and 3 carries the AudioSource for the wave SE. The bundle
					// needs at least four entries.
					GameObjectList listComp = go.GetComponent<GameObjectList>();
					
					// WAVE演出オブジェクト格納.
					m1stWaveObj = listComp.ListData[0];
					m2ndWaveObj = listComp.ListData[1];
					mFinalWaveObj = listComp.ListData[2];
					mWaveSe = listComp.ListData[3].GetComponent<AudioSource>().clip;
					
					// AssetBundleの解放（メモリ解放）--- 各イベント終了時にしてください ---
					// ロードした物を破棄【次にロードするアセットがあるので破棄しない.】.
					mWaveBundleLoadFlag = false;
					m_WaveAssetBundleObjects = null;
					// The ID is queued in the shared unload list.
					mUnloadList[mUnloadListCount] = mWaveAssetBundleID;
					mUnloadListCount++;
					mWaveAssetBundleID = -1;
					
					Debug.Log("WAVE_END");
					
					// 次の組み込んだ情報があるかを確かめるロードへ.
					mLoadWaveStart = false;					// 次のロードへ.
					// Setting done and clearing start here ends the wave load after one bundle.
					mLoadWaveFlag = true;				 // ロード完了.
				}
			}
		}
	}

	//---------------------------------------------------------------------------
	// バンドルロード更新関数
	void LoadBundleDuelSpriteUpdate()
	{
		//　初期化処理からロード開始されているか.
		if(mLoadDuelSpriteStart == true){
			
			// ロード中.
			if( mDuelSpriteBundleLoadFlag == false ){
				// DUEL演出はすべての章で使用するので固定.
				string url = "BCData/Data/" + "DuelSpriteData";
				
				// Fixed path, loaded once per start like the wave bundle.
				mDuelSpriteAssetBundleID = Global.assetBundleManager.Load(url,null,false,false);
				m_DuelSpriteAssetBundleObjects = Global.assetBundleManager.Get(mDuelSpriteAssetBundleID);

				mDuelSpriteBundleLoadFlag = true;
			}else {
				
				// assetbundleをロードし終わったか.
				if( m_DuelSpriteAssetBundleObjects != null &&
				   m_DuelSpriteAssetBundleObjects.isDone == true){
					
					GameObject go = (GameObject)m_DuelSpriteAssetBundleObjects.Object[0].asset;
					SpriteList spriteList = go.GetComponent<SpriteList>();
					
					// The array is sized from the bundle's list, so mDuelSprite's length follows
					// the bundle contents rather than a fixed count.
					mDuelSprite = new Sprite[spriteList.ListData.Length];
					for(int i = 0;i < spriteList.ListData.Length;i++){
						
						mDuelSprite[i] = spriteList.ListData[i];
					}
					
					// AssetBundleの解放（メモリ解放）--- 各イベント終了時にしてください ---
					// ロードした物を破棄【次にロードするアセットがあるので破棄しない.】.
					mDuelSpriteBundleLoadFlag = false;
					m_DuelSpriteAssetBundleObjects = null;
					// The ID is queued in the shared unload list.
					mUnloadList[mUnloadListCount] = mDuelSpriteAssetBundleID;
					mUnloadListCount++;
					mDuelSpriteAssetBundleID = -1;
					
					Debug.Log("DuelSpriteEnd");
					// 次の組み込んだ情報があるかを確かめるロードへ.
					mLoadDuelSpriteStart = false;					// 次のロードへ.
					mLoadDuelSpriteFlag = true;				 // ロード完了.
				}
			}
		}
	}
}
