// The melee hit of the battle (UnitBase.BattleTypeShortDistance, reached from BattleTarget as a unit's battle state does):
// a player unit strikes an enemy unit when its attack animation raises event A. Damage = attack x the attacker's rate
// for the target's element x its rate for the target's army x 0.1, less defence x 0.05, at least 1, plus a random part
// from attack/64 to attack/32 (0 below attack 32; no critical at paramCritical 0).
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleTests
{
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	static void Set(object o, string field, object value) { o.GetType().GetField(field, Members).SetValue(o, value); }

	static GameObject Made(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	// A unit as BattleManager_Script makes one: the object, its character (animator) as a child, then the first set-up.
	static T Unit<T>(BattleManager_Script bm, bool player, sArmyParam param) where T : UnitBase
	{
		var go = Made(typeof(T).Name, bm.transform, typeof(T));
		Made("Chara", go.transform, typeof(Animator), typeof(SpriteRenderer), typeof(UnitBaseAnim));
		var unit = go.GetComponent<T>();
		unit.SetUnitFirstInit(bm, player);
		unit.SetArmyParam(param);
		unit.SetID(0);
		return unit;
	}

	// The battle's manager as its scene holds it, with the common objects its Start takes from the battle's data.
	static BattleManager_Script Manager()
	{
		// The battle's start (BattleRoot) makes empty trooper and lancer parameters where the server gave none.
		dataContainer.TrooperParam ??= new TrooperParameter();
		dataContainer.LancerParam ??= new LancerParameter();
		var root = new GameObject("BattleManager");
		root.SetActive(false);
		var bm = root.AddComponent<BattleManager_Script>();
		bm.mWaitPanelSp = Made("WaitPanel", root.transform, typeof(UISprite)).GetComponent<UISprite>();
		bm.tPanelMain = root.transform;	// the units and their parts go under it
		bm.mUIPanelObj = root;
		if (Global.assetBundleManager == null) root.AddComponent<AssetBundleManager>();	// kept from start-up on the device
		root.SetActive(true);
		// The common objects that BattleManager_Script.Start takes from the battle's data (the icon's animator left out:
		// a blank one has no Animator beside it).
		foreach (var (field, type) in new[] { ("mIconObj", typeof(UnitIcon_Script)), ("mHpBarObj", typeof(UnitHpBar_Script)),
				("mDamageObj", typeof(UnitDamage)), ("mBulletObj", typeof(Bullet_Script)), ("mTargetObj", typeof(UnitSkillTarget)),
				("mElementObj", typeof(UnitElementIcon)), ("mNameObj", typeof(UnitUserName)), ("mEffectObj", typeof(UnitSkillMaxEffect)),
				("mHealObj", typeof(UnitHealEffect)) }) {
			var common = Made(field, root.transform, type);
			if (type != typeof(UnitIcon_Script)) Host.FillSerializedFields(common);
			Set(bm, field, common);
		}
		var damage = bm.GetDamageObj().GetComponent<UnitDamage>();	// two numbers of seven digits, sprites 0..60
		damage.mDamageValObj = new GameObject[14];
		for (int i = 0; i < 14; i++) damage.mDamageValObj[i] = Made("Digit", damage.transform, typeof(SpriteRenderer));
		damage.mSpriteImage = new Sprite[61];
		return bm;
	}

	static void End(BattleManager_Script bm)
	{
		bm.gameObject.SetActive(false);	// the units' Start (which needs the battle map) is not run in the destroying frame
		UnityEngine.Object.Destroy(bm.gameObject);
		Host.Frame();
	}

	// Attack 30 at 2.0 against green, 0.8 against blue and 1.5 against infantry; defence 20 takes 1 off. The target has
	// HP 2: the hit is its last, so no hit effect is drawn (the effects come with the battle's data).
	[Theory]
	[InlineData(eELEMENT_TYPE.eGREEN, -6)]	// 2 - (30 x 2.0 x 1.5 x 0.1 - 1 = 8)
	[InlineData(eELEMENT_TYPE.eBLUE, 0)]	// 2 - (30 x 0.8 x 1.5 x 0.1 - 1 = 2.6 -> 2)
	public void AMeleeHitDealsAttackTimesTheAffinityOfTheTargetsElementAndArmyLessDefence(eELEMENT_TYPE targetElement, int hpAfter)
	{
		var bm = Manager();

		var attacker = Unit<PlayerUnit>(bm, true, new sArmyParam { paramHp = 100, paramAttack = 30, paramAttackSpeed = 1f,
			paramAttackType = eATTACK_TYPE.eSHORT_ATTACK, paramElementType = eELEMENT_TYPE.eRED,
			paramElementGreen = 2.0f, paramElementBlue = 0.8f, paramArmySoldier = 1.5f });
		var target = Unit<EnemyUnit>(bm, false, new sArmyParam { paramHp = 2, paramDefense = 20,
			paramElementType = targetElement, paramArmyType = eARMY_TYPE.eINFANTRY });
		bm.GetPlayerUnits()[0] = attacker;
		bm.SetEnemyUnit(0, target);
		Set(attacker, "mTargetUnitID", 0);

		// Within its attack interval (1 s) the unit starts no new swing but takes the hit event of its attack animation.
		attacker.GetComponentInChildren<UnitBaseAnim>().OnEventA();
		typeof(UnitBase).GetMethod("BattleTarget", Members).Invoke(attacker, null);
		Assert.Equal(hpAfter, target.GetHp());

		End(bm);
	}

	// A sweep (all-range damage) of a unit that targets a boss (so no soldier: its target unit is -1) strikes the enemy
	// soldier within its range as any other: attack 30 x 2.0 x 1.5 x 0.1 less 1 takes the soldier's HP 2 below zero.
	[Fact]
	public void ASweepOfAUnitTargetingABossStrikesTheSoldiersInItsRange()
	{
		var bm = Manager();

		var attacker = Unit<PlayerUnit>(bm, true, new sArmyParam { paramHp = 100, paramAttack = 30, paramAttackSpeed = 1f,
			paramAttackType = eATTACK_TYPE.eSHORT_ATTACK, paramDamageType = eDAMAGE_TYPE.eALL_RANGE_DAMAGE, paramMultiAttackRange = 100f,
			paramElementType = eELEMENT_TYPE.eRED, paramElementGreen = 2.0f, paramArmySoldier = 1.5f });
		var target = Unit<EnemyUnit>(bm, false, new sArmyParam { paramHp = 2, paramDefense = 20,
			paramElementType = eELEMENT_TYPE.eGREEN, paramArmyType = eARMY_TYPE.eINFANTRY });
		bm.GetPlayerUnits()[0] = attacker;
		bm.SetEnemyUnit(0, target);
		Set(bm, "mEnemyHitEnableCount", 1);	// the soldier within the sweep's reach
		Set(attacker, "mTargetType", eCHOICE_TYPE.eBOSS);
		Set(attacker, "mTargetUnitID", -1);

		typeof(UnitBase).GetMethod("ShortMultiHit", Members).Invoke(attacker, new object[] { eDAMAGE_TYPE.eALL_RANGE_DAMAGE });
		Assert.Equal(-6, target.GetHp());

		End(bm);
	}

	// A transport placed within its radius (30) of the map's top edge, its goal behind a block: the edge pushes it in on
	// its first step, and it still walks round the block by its top outline points (y 185) to the goal (within its
	// radius), where it is put away.
	[Fact]
	public void ATransportPushedInByTheMapEdgeStillWalksRoundABlockToItsGoal()
	{
		var bm = Manager();
		bm.enabled = false;	// its map and block are set here: its own start and frames (the battle's data) are not run
		bm.GetDamageObj().SetActive(false);	// the damage numbers' template, no hit here
		var map = Made("TileMap", bm.transform);
		map.SetActive(false);
		bm.mTileMap = map.AddComponent<TileMap>();
		Set(bm.mTileMap, "mPostRaceLimited", new[] { new Vector2(0, 230), new Vector2(640, 230), new Vector2(0, -150), new Vector2(640, -150) });
		Set(bm.mTileMap, "mTileMapWidth", 10);
		Set(bm.mTileMap, "mTileTipWidth", 64);
		Set(bm.mTileMap, "mTileTipHeight", 64);
		var attr = new int[100];
		Array.Fill(attr, (int)eTILE_MAP_CHIP_KIND.M_ATTR_NONE);
		bm.SetUnitMapAttribute(attr);
		// The block x 300..400, y 0..150 (its corners with their outward normals), its outline points and its circle.
		bm.SetListPoint(new System.Collections.ArrayList { "0,300,0,0,-1", "1,400,0,1,0", "2,400,150,0,1", "3,300,150,-1,0" });
		bm.SetListPointPeak(new System.Collections.ArrayList { "50,270,-30", "51,270,185", "52,430,185", "53,430,-30" });
		bm.SetListCircle(new System.Collections.ArrayList { 90.14f, 350f, 75f });

		var transport = Made("Transport", bm.transform, typeof(Transport_Script)).GetComponent<Transport_Script>();
		Host.Frame();	// its start (the manager, the map's limits); then it is placed and sent as SetSelectPoint asks
		transport.transform.localPosition = new Vector3(100, 205, 0);
		transport.SetSelectPoint(550, 50);
		Host.Frames(400);
		Assert.False(transport.gameObject.activeSelf);

		End(bm);
	}
}
