/*
 * A small card slot for the duel screen, created from a Resources prefab under a given parent.
 * ViewUnit fills it from a card container with the element and army icons, rarity stars, evolution
 * icons and level label, and enables its collider. Hide turns those visuals off and shows the
 * empty frame instead. While a container is set, Update calls LoadImage every frame, and the
 * override shrinks the image after the base load. A tap plays a sound and runs the stored callback
 * only when one exists.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using System.Collections.Generic;

public class DuelCardSmall : CardSmall
{

	public const string DuelPrefabPath = "Prefabs/MyPage/Duel/DuelCardSmall";

	/// ユニットのランク
	[SerializeField]
	private UILabel m_LvLavel;
	[SerializeField]
	private GameObject m_Deth;
	private Action m_Click;

	public static DuelCardSmall GetInstance( Transform parent )
	{
		var prefab = Resources.Load<DuelCardSmall>(DuelPrefabPath);
		var instance = UnityEngine.Object.Instantiate( prefab );

		// Setting parent directly keeps the world transform, so local position and scale are reset
		// to put the slot at the parent's origin at unit size.
		instance.transform.parent = parent;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localScale = Vector3.one;
		return instance;
	}

	/// <summary> パラメータの表示切り替え </summary>
	public override void SetViewParamGroup( int group )
	{
		if (m_Param == null) return;
		// A card id of -1 marks an empty slot, which is skipped here as in ViewUnit and _Set.
		if ( m_Param.user_card_id == -1L ) return;
	}
    
	public void Hide( Action click = null )
	{
		// A null click leaves taps silent, and disabling the collider below stops the slot from
		// receiving them at all.
		m_Click = click;
		m_CardImage.gameObject.SetActive( false );
		m_LeaderIconSprite.gameObject.SetActive( false );
		m_JobSprite.gameObject.SetActive( false );
		m_TypeIconSprite.gameObject.SetActive( false );
		for (int i = 0; i < m_StarSprites.Length; i++)
		{
			m_StarSprites[i].gameObject.SetActive( false );
		}
		m_EvoFrameSprite.gameObject.SetActive(false);
		for (int i = 0; i < m_EvoIconSprites.Length; i++)
		{
			m_EvoIconSprites[i].gameObject.SetActive(false);
		}
		MySublimationObject.SetActive(false);
		m_LvLavel.text = string.Empty;
		gameObject.GetComponent<Collider>().enabled = false;
		m_EmptyFrameSprite.gameObject.SetActive( true );
	}

	public void ViewUnit( UserDetailCardContainer param, Action card_click = null, bool left_top_icon = true, bool deth = false)
	{
		if (param == null) return;
		// Returning here leaves the collider and visuals from any earlier call unchanged.
		if ( param.user_card_id == -1L )
		{
			return;
		}
		gameObject.GetComponent<Collider>().enabled = true;
		_Set( param, card_click, true );
		// Passes 0 or 1 as the icon type, which ViewIcon compares with DeckType.LEADER.
		ViewIcon( left_top_icon ? 0 : 1 , 0 );
		m_Deth.SetActive(deth);
	}

	/// <summary> 
	/// 表示状態のステータス属性
	/// </summary>
	private float SetLeaderIcon(bool _flag)
	{
        // Returns the icon height when it is shown and 0 when it is hidden, so callers can offset
        // by it.
        float _y = m_LeaderIconSprite.height;
		if( _flag == false){
			m_LeaderIconSprite.gameObject.SetActive(false);
			return 0;
		}
		m_LeaderIconSprite.gameObject.SetActive(true);
		return _y;
	}
	/// <summary> 左上のアイコンの指定 </summary>
	private void ViewIcon(int type , int deck_no = 0)
	{
		m_LeaderIconSprite.gameObject.SetActive( false );
		if( type == (int)DeckType.LEADER){
			float y = m_LeaderIconSprite.transform.localPosition.y;

			y -= SetLeaderIcon(true);
		}
	}

	private void _Set( UserDetailCardContainer param, Action card_click = null, bool left_top_icon = true )
	{
		// パラメータがない場合を追加 
		if (param == null) return;
		if ( param.user_card_id == -1L ) return;
		// 画像が読み込めていない場合 
		if( m_CacheManager == null )
		{
			// Created only once per slot, the first time a card is set.
			var prefab = Resources.Load<ResourceCacheManager>("Prefabs/MyPage/Utility/ResourceCacheManager");
			m_CacheManager = UnityEngine.Object.Instantiate( prefab );
            m_CacheManager.CacheCapacity = 100;    //!< 最大 100 枚保持
		}
		m_Param = param;
		m_CardImage.gameObject.SetActive( true );

		UnitStatsuID = m_Param.user_card_id;

		Debug.Log("card user id " + m_Param.user_id);
		// When the card number changes, the texture and the last-loaded id are cleared so the next
		// Update loads the new image.
		if( m_LastLoadImageID != m_Param.cardno ) // ユニットが変わったらキャッシュ破棄
		{
			m_LastLoadImageID = -1;
			m_CardImage.mainTexture = null;
		}
		m_EmptyFrameSprite.gameObject.SetActive( false );

		m_JobSprite.gameObject.SetActive( true );
		m_JobSprite.spriteName = MyPageData.GetElementIconName(m_Param.elementType);

		m_TypeIconSprite.gameObject.SetActive( true );
		m_TypeIconSprite.spriteName = MyPageData.GetArmyIconName(m_Param.army_type);
		Debug.Log(" mypagedata last page " + dataContainer.QuestTypeID);
		Debug.Log(" data container isStory " + dataContainer.IsStoryQuest);

		SetStarIcon( m_Param.rarity);

		SetEvoIcon(m_Param.evo_lv, m_Param.evo_max);

		ViewParamLvHpAtkDef = 0; // 0(Lv&HP) , 1(A&D) 表示を切り替える処理
		m_Click = card_click;
		m_LvLavel.text = "Lv." + param.level;
	}

	private void SetStarIcon(int rarity)
	{
		for ( int i = 0; i < m_StarSprites.Length; ++i )
		{
			UISprite sprite = m_StarSprites[i];
			// Shows rarity+1 stars, limited by the array length; for example, rarity 2 shows stars
			// 0, 1 and 2 at x -30, -15 and 0 and hides the rest.
			if( i < rarity + 1 )
			{
				sprite.gameObject.SetActive( true );
				Vector3 vec = sprite.transform.localPosition;
				float addX = ( rarity - i ) * 15f;
				sprite.transform.localPosition = new Vector3( -addX, vec.y, vec.z );
			} else {
				sprite.gameObject.SetActive( false );
			}
		}
	}

	public void SetDeth(bool flag)
	{
		m_Deth.SetActive(flag);
	}

	protected override void LoadImage( int card_no, int upgrade_level )
	{
		base.LoadImage( card_no, upgrade_level );
		// Applied after every base load, so the 0.9 scale always overrides whatever the base call
		// set.
		m_CardImage.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
	}

	void OnClick()
	{
		if ( m_Click != null )
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			m_Click();
		}
	}
	
	void Awake()
	{
		// カードのロード集合
		if( m_LoadingList == null )
		{
			// Created only when not already set, so an existing list is kept.
			m_LoadingList = new List<GameObject>();
		}
		m_LongPress = gameObject.SafeGetComponent<OnLongPress>();
	}

	void Update()
	{
		if ( m_Param != null )
		{
			// Runs every frame while a container is assigned, including after Hide, which does not
			// clear it.
			LoadImage( m_Param.cardno, m_Param.upgrade_level );
		}

	}
}
