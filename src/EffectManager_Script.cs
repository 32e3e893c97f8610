/*
 * Keeps inactive template objects for battle effects and spawns copies of them on demand. Awake
 * sizes the tables, and LoadSetting must come after it: it stores the main panel, the UI panel and
 * the UI camera, then fills a common table indexed by eParticleList and three ID-keyed tables
 * (player skill, enemy skill, bullet) from the battle root's prefab lists. The OneShot methods
 * find a template by enum index or by a linear ID search, clone it, parent it under a panel,
 * position it and activate it. The Get methods return a clone for the caller to place. The three
 * ID tables only grow, up to fixed capacities.
 */
using UnityEngine;

public class EffectManager_Script : MonoBehaviour {

	// particle
	public enum eParticleList
	{
		/// <summary>
		/// Values are implicit positions from 0 in mCommonEffectObj, which LoadResourcesParticle
		/// copies in order, so inserting a member shifts every later effect; for example
		/// eEfcItemKona is 9 and eEfcBossDeath is 10.
		/// </summary>
		eEfcMagicCircle = 0,
		eEfcGattu,
		eEfcButtonTap,
		eEfcGattuCard,
		eEfcButtonMagic,
		eEfcUnitHit,
		eEfcEnemyHit,
		eEfcUnitBurest,
		eEfcUnitSummon,
		
		
		
		eEfcItemKona,
		
		
		eEfcBossDeath,
		eEfcArrowRed,
		eEfcArrowBlue,
		eEfcArrowGreen,
		eEfcArrowYellow,
		eEfcArrowPurple,
		eEfcMajicRed,
		eEfcMajicBlue,
		eEfcMajicGreen,
		eEfcMajicYellow,
		eEfcMajicPurple,
		eEfcBossDeath1,

		/// <summary>
		/// Must stay last because it is the count (22 here) that sizes mParticleObj and bounds the
		/// load loop.
		/// </summary>
		eEfcMax,
	};

	/// <summary>
	/// Capacity shared by player skill, unit skill and raid effects, all appended to one table; the
	/// enemy skill table uses the same size.
	/// </summary>
	private const int SKILL_PARTICLE_MAX = 40;
	private const int BULLET_PARTICLE_MAX = 80;

	public BattleManager_Script	mBattleManager;

	private GameObject				mPanelMainObj;				//***ドラッグ位置修正
	private GameObject				mPanelUIObj;				//***ドラッグ位置修正
	private Camera					mUICamera;					//***ドラッグ位置修正
	/// <summary>
	/// Scratch vector reused by both UI spawn methods, which overwrite all three components before
	/// reading it.
	/// </summary>
	private Vector3					mUIPos = new Vector3();

	private GameObject[] mParticleObj;

	private GameObject[] mSkillParticleObj;
	private GameObject[] mEnemySkillParticleObj;
	private GameObject[] mBulletParticleObj;

	/// <summary>
	/// Each ID array runs parallel to its object array, and the count is the number of filled
	/// slots. Lookups scan only below the count, so with duplicate IDs the first loaded entry wins.
	/// </summary>
	private int[] mSkillParticleID;
	private int mSkillParticleCount;

	private int[] mEnemySkillParticleID;
	private int mEnemySkillParticleCount;

	private int[] mBulletParticleID;
	private int mBulletParticleCount;

	void Awake()
	{
		mParticleObj		= new GameObject[(int)eParticleList.eEfcMax];

		mSkillParticleObj	= new GameObject[SKILL_PARTICLE_MAX];
		mSkillParticleID	= new int[SKILL_PARTICLE_MAX];
		mSkillParticleCount	= 0;

		mEnemySkillParticleObj		= new GameObject[SKILL_PARTICLE_MAX];
		mEnemySkillParticleID		= new int[SKILL_PARTICLE_MAX];
		mEnemySkillParticleCount	= 0;

		mBulletParticleObj	= new GameObject[BULLET_PARTICLE_MAX];
		mBulletParticleID	= new int[BULLET_PARTICLE_MAX];
		mBulletParticleCount= 0;

		//IDを-1登録
		for( int i = 0; i < SKILL_PARTICLE_MAX; ++i )
		{
			mSkillParticleID[i] = -1;
			mEnemySkillParticleID[i] = -1;
		}

		for( int i = 0; i < BULLET_PARTICLE_MAX; ++i )
		{
			mBulletParticleID[i] = -1;
		}
	}

	//バトル開始時に、プレイヤーのスキルリソースをロードしておく
	public void LoadSetting(GameObject cMain, GameObject cUI, Camera cUiCamera)
	{
		// Every OneShot method parents under these panels, so this must run before any effect is
		// spawned.
		mPanelMainObj	= cMain;
		mPanelUIObj		= cUI;
		mUICamera		= cUiCamera;

		LoadResourcesParticle();
	}

	private void LoadResourcesParticle()
	{
		for( int i = 0; i < (int)eParticleList.eEfcMax; ++i )
		{
			// mCommonEffectObj must hold at least eEfcMax entries. The clones are kept inactive as
			// templates, so later Instantiate calls also produce inactive copies until activated.
			mParticleObj[i] = Instantiate(mBattleManager.mBattleRoot.mCommonEffectObj[i]);
			mParticleObj[i].SetActive(false);
		}

		// Entries in mPlayerSkillParam line up by index with the four skill prefab arrays, and an
		// ID of -1 means no effect. Main and sub effects are stored as given, while unit effects
		// are cloned and given an auto-destruct component, yet all of them land in the same skill
		// table.
		for( int i = 0; i < mBattleManager.mBattleRoot.mPlayerSkillParam.Length; ++i )	//***.Length
		{
			if( mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectID != -1 )
			{
				LoadResourcesSkillParticle(
					mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectID,
					mBattleManager.mBattleRoot.mSkillEffectObj[i]);
			}

			if( mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectSubID != -1 )
			{
				LoadResourcesSkillParticle(
					mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectSubID,
					mBattleManager.mBattleRoot.mSkillSubEffectObj[i]);
			}



			if( mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectUnitID!=-1 )
			{
				LoadResourcesUnitSkillParticle(
					mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectUnitID,
					mBattleManager.mBattleRoot.mSkillUnitEffectObj[i]);
			}

			if( mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectUnitSubID!=-1 )
			{
				LoadResourcesUnitSkillParticle(
					mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectUnitSubID,
					mBattleManager.mBattleRoot.mSkillSubUnitEffectObj[i]);
			}
		}

		// Enemy unit skill effects are loaded only in arena mode, so outside it
		// OneShotEnemySkillParticle finds nothing and does nothing.
		if( mBattleManager.mBattleRoot.mArenaModeFlag )
		{
			for( int i = 0; i < mBattleManager.mBattleRoot.mEnemySkillParam.Length; ++i )	//***.Length
			{
				if( mBattleManager.mBattleRoot.mEnemySkillParam[i].paramEffectUnitID!=-1 )
				{
					LoadResourcesUnitEnemySkillParticle(
						mBattleManager.mBattleRoot.mEnemySkillParam[i].paramEffectUnitID,
						mBattleManager.mBattleRoot.mEnemySkillUnitEffectObj[i]);
				}

				if( mBattleManager.mBattleRoot.mEnemySkillParam[i].paramEffectUnitSubID!=-1 )
				{
					LoadResourcesUnitEnemySkillParticle(
						mBattleManager.mBattleRoot.mEnemySkillParam[i].paramEffectUnitSubID,
						mBattleManager.mBattleRoot.mEnemySkillSubUnitEffectObj[i]);
				}
			}
		}

		// mLoadBulletList supplies the ID for the prefab at the same index in mBulletObj.
		for( int i = 0; i < mBattleManager.mBattleRoot.mLoadBulletCountMax; ++i )
		{
			LoadResourcesUnitBulletParticle(
				mBattleManager.mBattleRoot.mLoadBulletList[i],
				mBattleManager.mBattleRoot.mBulletObj[i]);
		}

		//レイドボスのエフェクトもロード必要
		if( mBattleManager.mBattleRoot.mLoadRaidEffectCountMax > 0 )
		{
			// Raid effects share the player skill table and its limit of 40, so loading many
			// skills can crowd them out.
			for( int i = 0; i < mBattleManager.mBattleRoot.mLoadRaidEffectCountMax; ++i )
			{
				LoadResourcesSkillParticle(
					mBattleManager.mBattleRoot.mLoadRaidEffectList[i],
					mBattleManager.mBattleRoot.mRaidEffectObj[i]);
			}
		}
	}



	//====================================================
	//エフェクトセット処理
	//====================================================


	//パーティクルを取得
	public GameObject GetParticle( int ID )
	{
		// The clone is left unparented and, like its template, inactive; the caller must parent,
		// place and activate it.
		GameObject cObj = Instantiate( mParticleObj[ID], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity );
		
		return cObj;
	}


	//バレット弾取得用
	public GameObject GeBullettParticle( int ID )
	{
		// Returns a clone of the first template with a matching ID, or logs and returns null if
		// that bullet was never loaded.
		for( int i = 0; i < mBulletParticleCount; ++i )
		{
			if( mBulletParticleID[i] == ID )
			{
				GameObject cObj = Instantiate( mBulletParticleObj[i], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity );
				return cObj;
			}
		}

		Debug.Log("No Bullet Effect");

		return null;
	}

	public void OneShotBulletParticle( int ID, float posX, float posY )
	{
		for( int i = 0; i < mBulletParticleCount; ++i )
		{
			if( mBulletParticleID[i] == ID )
			{
				GameObject cObj = Instantiate( mBulletParticleObj[i], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity );
				cObj.transform.parent = mPanelMainObj.transform;
				// Z is forced to 15 in the main panel's local space, the same depth the other
				// float-position spawners use.
				cObj.transform.localPosition = new Vector3(posX, posY, 15.0f);//***座標近い
				cObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				cObj.SetActive(true);

				return;
			}
		}

		Debug.Log("No Bullet Effect");

	}

	public void OneShotBulletParticleEx( int ID, float posX, float posY, float fAngle )
	{
		for( int i = 0; i < mBulletParticleCount; ++i )
		{
			if( mBulletParticleID[i] == ID )
			{
				GameObject cObj = Instantiate( mBulletParticleObj[i], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity );
				cObj.transform.parent = mPanelMainObj.transform;
				cObj.transform.localPosition = new Vector3(posX, posY, 15.0f);//***座標近い
				cObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				// Rotates the bullet by fAngle degrees about the panel's Z axis, for example 90
				// for a bullet fired upward from a sprite drawn pointing right.
				cObj.transform.localEulerAngles = new Vector3(0.0f, 0.0f, fAngle);
				cObj.SetActive(true);

				return;
			}
		}

		Debug.Log("No Bullet Effect");

	}

	public void OneShotParticle( int ID, float posX, float posY )
	{
		GameObject cObj = Instantiate( mParticleObj[ID], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity );
		cObj.transform.parent = mPanelMainObj.transform;
		cObj.transform.localPosition = new Vector3(posX, posY, 15.0f);//***エフェクトを前にもってくる
		cObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		cObj.SetActive(true);
	}

	public void OneShotParticle( int ID, Vector3 vPos )
	{
		GameObject cObj = Instantiate( mParticleObj[ID], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity );
		cObj.transform.parent = mPanelMainObj.transform;
		// Unlike the float overload, the caller's Z is used as given rather than being forced to
		// 15.
		cObj.transform.localPosition = vPos;
		cObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		cObj.SetActive(true);
	}


	//UI用
	public void OneShotUIParticle( int ID, float posX, float posY, bool bTapPos = false )	//***ドラッグ位置修正
	{
		// With bTapPos false, posX and posY are already local coordinates of the UI panel. With
		// true they are screen pixels, converted through the UI camera into world space and then
		// into the panel's local space. Z is zeroed before that conversion, because
		// ScreenToWorldPoint reads it as the distance from the camera, and it is set to -10
		// afterward in both branches.
		mUIPos.x = posX; mUIPos.y = posY; mUIPos.z = 0.0f;

		//---
		//	ドラッグ位置修正
		//---
		GameObject cObj = Instantiate( mParticleObj[ID], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity );
		cObj.transform.parent = mPanelUIObj.transform;						//***ドラッグ位置修正

		if( bTapPos == false )
		{
			mUIPos.z = -10.0f;
			cObj.transform.localPosition = mUIPos;
		}
		else
		{
			// A tap at screen point (480, 320) becomes a world point on the UI camera and then a
			// point relative to the UI panel, so the effect lines up with the finger whatever the
			// panel's offset or scale.
			mUIPos = mPanelUIObj.transform.InverseTransformPoint(mUICamera.ScreenToWorldPoint(mUIPos));
			mUIPos.z = -10.0f;
			cObj.transform.localPosition = mUIPos;
		}
		cObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		cObj.SetActive(true);
	}

	
	//プリセットIDから、スキルオブジェクトを取得する
	public GameObject GetSkillParticle( int nID )
	{
		// The explicit SetActive(false) matters because templates stored by
		// LoadResourcesSkillParticle are the caller's objects as given and may be active. Returns
		// null when the ID was never loaded.
		for( int i = 0; i < mSkillParticleCount; ++i )
		{
			if( mSkillParticleID[i] == nID )
			{
				GameObject cObj = Instantiate( mSkillParticleObj[i], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity );
				cObj.SetActive(false);

				return cObj;
			}
		}

		return null;
	}

	/// <summary>
	/// When no entry matches, nothing is spawned and nothing is logged.
	/// </summary>
	public void OneShotSkillParticle( int nID, float fPosX, float fPosY )
	{
		//IDが同じものを探し、一致すれば出す
		for( int i = 0; i < mSkillParticleCount; ++i )
		{
			if( mSkillParticleID[i] == nID )
			{
				GameObject cObj = Instantiate( mSkillParticleObj[i], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity );
				cObj.transform.parent = mPanelMainObj.transform;
				cObj.transform.localPosition = new Vector3(fPosX, fPosY, 15.0f);//***エフェクトを前にもってくる
				cObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				cObj.SetActive(true);

				break;
			}
		}
	}

	public void OneShotSkillParticle( int nID, Vector3 vPos )
	{
		//IDが同じものを探し、一致すれば出す
		for( int i = 0; i < mSkillParticleCount; ++i )
		{
			if( mSkillParticleID[i] == nID )
			{
				GameObject cObj = Instantiate( mSkillParticleObj[i], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity );
				cObj.transform.parent = mPanelMainObj.transform;
				cObj.transform.localPosition = vPos;
				cObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				cObj.SetActive(true);

				break;
			}
		}
	}
	/// <summary>
	/// Same lookup and placement as the Vector3 skill overload, but against the table filled only
	/// in arena mode.
	/// </summary>
	public void OneShotEnemySkillParticle( int nID, Vector3 vPos )
	{
		//IDが同じものを探し、一致すれば出す
		for( int i = 0; i < mEnemySkillParticleCount; ++i )
		{
			if( mEnemySkillParticleID[i] == nID )
			{
				GameObject cObj = Instantiate( mEnemySkillParticleObj[i], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity );
				cObj.transform.parent = mPanelMainObj.transform;
				cObj.transform.localPosition = vPos;
				cObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				cObj.SetActive(true);

				break;
			}
		}
	}


	//UIスキル
	public void OneShotUISkillParticle( int nID, float fPosX, float fPosY, bool bTapPos = false )
	{
		//IDが同じものを探し、一致すれば出す
		mUIPos.x = fPosX; mUIPos.y = fPosY; mUIPos.z = 0.0f;

		// The position conversion matches OneShotUIParticle. mUIPos is changed only when a
		// matching ID is found.
		for( int i = 0; i < mSkillParticleCount; ++i )
		{
			if( mSkillParticleID[i] == nID )
			{
				GameObject cObj = Instantiate( mSkillParticleObj[i], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity );
				cObj.transform.parent = mPanelUIObj.transform;						//***ドラッグ位置修正

				if( bTapPos == false )
				{
					mUIPos.z = -10.0f;
					cObj.transform.localPosition = mUIPos;
				}
				else
				{
					mUIPos = mPanelUIObj.transform.InverseTransformPoint(mUICamera.ScreenToWorldPoint(mUIPos));
					mUIPos.z = -10.0f;
					cObj.transform.localPosition = mUIPos;
				}
				cObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				cObj.SetActive(true);

				break;
			}
		}
	}

	//====================================================
	//エフェクトロード
	//====================================================


	//IDと、ロードしたオブジェクトのデータ
	public void LoadResourcesSkillParticle( int nID, GameObject cObj )
	{
		// Once the table is full, the ID is dropped with a log message, and later lookups for it
		// find nothing. The object itself is stored, not a clone, and its active state is left
		// unchanged.
		if( mSkillParticleCount >= SKILL_PARTICLE_MAX )
		{
			Debug.Log("Over Skill Effect");
			return;
		}

		mSkillParticleID[mSkillParticleCount] = nID;
		mSkillParticleObj[mSkillParticleCount] = cObj;
		
		mSkillParticleCount++;
	}


	public void LoadResourcesUnitSkillParticle( int nID, GameObject cObj )
	{
		// A null prefab is skipped without using a slot.
		if( cObj == null )
		{
			return ;
		}

		if( mSkillParticleCount >= SKILL_PARTICLE_MAX )
		{
			Debug.Log("Over Skill Effect");
			return;
		}

		mSkillParticleID[mSkillParticleCount] = nID;
		mSkillParticleObj[mSkillParticleCount] = Instantiate( cObj );
		
		// Effects driven by an Animator get AutoDestructMecanim bound to that animator. Failing
		// that, effects with a ParticleSystem get AutoDestructParticleSystem, and objects with
		// neither get nothing. Because the component sits on the template, every clone carries it.
		Animator anim = mSkillParticleObj[mSkillParticleCount].GetComponent<Animator>();

		if( anim )
		{
			mSkillParticleObj[mSkillParticleCount].AddComponent<AutoDestructMecanim>().Anim = anim;
		}
		else if( mSkillParticleObj[mSkillParticleCount].GetComponent<ParticleSystem>() )
		{
			mSkillParticleObj[mSkillParticleCount].AddComponent<AutoDestructParticleSystem>();
		}
		
		// The template stays idle in the scene, and each clone is activated by whichever method
		// spawns it.
		mSkillParticleObj[mSkillParticleCount].SetActive(false);
		
		mSkillParticleCount++;
	}

	public void LoadResourcesUnitEnemySkillParticle( int nID, GameObject cObj )
	{
		// Mirrors the unit skill loader, writing into the enemy table.
		mEnemySkillParticleID[mEnemySkillParticleCount] = nID;
		mEnemySkillParticleObj[mEnemySkillParticleCount] = Instantiate( cObj );
		
		Animator anim = mEnemySkillParticleObj[mEnemySkillParticleCount].GetComponent<Animator>();

		if( anim )
		{
			mEnemySkillParticleObj[mEnemySkillParticleCount].AddComponent<AutoDestructMecanim>().Anim = anim;
		}
		else if( mEnemySkillParticleObj[mEnemySkillParticleCount].GetComponent<ParticleSystem>() )
		{
			mEnemySkillParticleObj[mEnemySkillParticleCount].AddComponent<AutoDestructParticleSystem>();
		}
		
		mEnemySkillParticleObj[mEnemySkillParticleCount].SetActive(false);
		
		mEnemySkillParticleCount++;
	}


	public void LoadResourcesUnitBulletParticle( int nID, GameObject cObj )
	{
		// Bullets are cloned and deactivated like unit effects, but no auto-destruct component is
		// added. Past 80 entries the request is logged and dropped.
		if( mBulletParticleCount < BULLET_PARTICLE_MAX )
		{
			mBulletParticleID[mBulletParticleCount] = nID;
			mBulletParticleObj[mBulletParticleCount] = Instantiate( cObj );
			mBulletParticleObj[mBulletParticleCount].SetActive(false);
			
			mBulletParticleCount++;
		}
		else
		{
			Debug.Log("Over Bullet Effect");
		}
	}
};
