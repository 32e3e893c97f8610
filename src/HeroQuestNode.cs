/*
 * Builds one entry of the quest list: it shows a card's name, art, element, type, stars, LP cost
 * or unlock condition, and a row of stage icons that marks progress. Initialize picks quest mode
 * or story mode from the card's story counters, then fills every part of the node. Card art comes
 * through an asset-bundle loader, and the static LoadingBandleCount limits how many loads all
 * nodes run at once. Update calls CardImageLoad each frame, so a load that is turned away because
 * the cap is full is tried again later. OnDestroy gives back the slot of a load that is still
 * running.
 */
using UnityEngine;
using System;
using System.Collections.Generic;//--------------------
using LitJson.CalreTo;



/// <summary>
/// クエスト一覧のノード.
/// </summary>
public class HeroQuestNode : MonoBehaviour
{
	/// <summary>
	/// 同時読み込み最大数
	/// </summary>
	const int LoadingBandleMax = 5;

	[SerializeField]
	private UITexture m_CardImage = null;
	[SerializeField]
	private List<UILabel> m_Labels = new List<UILabel>();
	[SerializeField]
	private UIGrid m_StarGrid = null;
	[SerializeField]
	private List<Animator> m_QuestIconAnimPrefabs = new List<Animator>();

	[SerializeField]
	private UIAtlas m_QuestAtlas = null;
	/// <summary>
	/// Sprites for finished and future stages. SetQuestIcon rebuilds them and destroys the old ones
	/// first, so calling Initialize again on a reused node does not pile them up.
	/// </summary>
	private List<UISprite> m_QuestIcon = new List<UISprite>();
	/// <summary>
	/// Animated marker for the current stage, cleared and rebuilt in the same way as m_QuestIcon.
	/// </summary>
	private List<Animator> m_QuestIconAnim = new List<Animator>();
	[SerializeField]
	private Transform m_QuestIconPivot = null;

	[SerializeField]
	private OnClickCallAction m_NodeClick = null;
	[SerializeField]
	private OnClickCallAction m_StoryPlay0 = null;
	[SerializeField]
	private OnClickCallAction m_StoryPlay1 = null;

	[SerializeField]
	private Transform m_Quest = null;
	[SerializeField]
	private Transform m_Story = null;

	[SerializeField]
	private UIWidget m_TextArea = null;
	[SerializeField]
	private UILabel m_UnitName = null;

	[SerializeField]
	private UISprite MyPart2Sprite = null;

	[SerializeField]
	private UISprite MyElementSprite = null;
	[SerializeField]
	private UISprite MyTypeIconSprite = null;
	[SerializeField]
	private UISprite MyLPFrameSprite = null;
	[SerializeField]
	private UISprite[] MyStarSprite = null;

	/// <summary>
	/// The number of card-image loads running across all nodes. It goes up when a loader starts and
	/// goes down on success, on failure, when a loader is replaced and in OnDestroy.
	/// </summary>
	public static int LoadingBandleCount = 0;

	private AssetBundleLoadAuto m_AssetBundleLoader;		//!< ロード用

	// ペイロードから取ってきたデータ本体
	private CardQuestContainer m_CardData;


	/// <summary>
	/// The card number of the last load that was started. CardImageLoad uses it to skip a second
	/// load for the same card.
	/// </summary>
	private int m_LastLoadImageID = -1;

	//----------------------------------------------------------------------------------
	/* メソッド     */
	//----------------------------------------------------------------------------------
	public static HeroQuestNode GetInstance(Transform parent = null)
	{
		// The prefab is loaded from Resources and copied. Local position and scale are reset after
		// parenting, so the node sits at the parent's origin at unit scale.
		HeroQuestNode prefab = Resources.Load<HeroQuestNode>("Prefabs/MyPage/Quest/HeroQuestNode");
		HeroQuestNode node = GameObject.Instantiate(prefab);
		if(parent != null) {
			node.transform.parent = parent;
		}
		node.transform.localPosition = Vector3.zero;
		node.transform.localScale = Vector3.one;
		return node;
	}
	

	public void Initialize( CardQuestContainer card_data, Action node_click, Action story0_click, Action story1_click )
	{
		m_CardData = card_data;

		m_UnitName.text = m_CardData.card_name;

		// All three click actions are cleared first, so a reused node does not keep callbacks from
		// an earlier card in the mode it is not showing.
		m_NodeClick.m_Action = null;
		m_StoryPlay0.m_Action = null;
		m_StoryPlay1.m_Action = null;
		// Story mode is used once the story id has passed the stage count, that is when every
		// stage is done. For example, id 6 with a maximum of 5 shows the story buttons. Id 5 or
		// lower shows the quest panel.
		if( m_CardData.card_story_id > m_CardData.card_story_id_max )
		{
			m_Story.gameObject.SetActive ( true  );
			m_Quest.gameObject.SetActive ( false  );

			m_StoryPlay0.m_Action = story0_click;
			m_StoryPlay1.m_Action = story1_click;

			// The part-2 badge is shown only when novel_part2 exists and its first entry is not
			// null.
			if(m_CardData.novel_part2 == null || m_CardData.novel_part2.Length == 0 || m_CardData.novel_part2[0] == null)
			{
				MyPart2Sprite.gameObject.SetActive(false);
			}
			else
			{
				MyPart2Sprite.gameObject.SetActive(true);
			}

			SetButtonAnim(false);
		}
		else
		{
			m_Story.gameObject.SetActive ( false  );
			m_Quest.gameObject.SetActive ( true  );

			m_NodeClick.m_Action = node_click;
			SetButtonAnim(true);
		}

		CardImageLoad();
		SetSprites();
		SetQuestIcon();
		SetLabel();
	}

	/// <summary>
	/// When on, it adds a UIButtonScale if the node lacks one and sets its values from MyPageData.
	/// When off, it only disables the existing component.
	/// </summary>
	public void SetButtonAnim(bool amim_on)
	{
		UIButtonScale scale = this.GetComponent<UIButtonScale>();
		if(amim_on)
		{
			//スケールなければセット
			if(scale == null)
			{
				scale = this.gameObject.AddComponent<UIButtonScale>();
			}
			if(scale != null)
			{
				scale.enabled = true;
				scale.hover = MyPageData.m_ScaleHover;
				scale.pressed = MyPageData.m_ScalePressedReduction_L_1;
				scale.duration = MyPageData.m_ScaleDuration;
			}

		}
		else
		{
			if(scale != null)
			{
				scale.enabled = false;
			}
		}
	}

	// カード画像を読み込む
	void CardImageLoad()
	{
		// The load is skipped for the same card while a texture is already set or a loader is
		// still working. This keeps the per-frame call from Update from starting the load again.
		if( m_LastLoadImageID == m_CardData.card_no )
		{
			if( m_CardImage.mainTexture != null ||
				m_AssetBundleLoader != null )
			{
				return;
			}
		}

		// A card number of -1 means there is no art to load.
		if( m_CardData.card_no == -1 ) { return; }

		m_CardImage.mainTexture = null;

		//過負荷状態防止.
		if (LoadingBandleCount >= LoadingBandleMax)
		{
			return;
		}
		m_LastLoadImageID = m_CardData.card_no;

		// すでに読み込んでいるかもしれないので破棄！
		if( m_AssetBundleLoader != null )
		{
			UnityEngine.Object.Destroy( m_AssetBundleLoader.gameObject );
			m_AssetBundleLoader = null;
			LoadingBandleCount--;
		}
		//Spriteにある内容をTextureに設定する.
		Action<Texture> set_texture = ( Texture tex ) =>
		{
			m_CardImage.mainTexture = tex;
			m_CardImage.SetDirty();
		};
		//画像を読み込み
		//カード画像アセットパスを取得する.
		string AssetPass = Global.GetSSImageUrl( m_CardData.card_no, m_CardData.upgrade_level );
			
		m_CardImage.mainTexture = null;
		AssetBundleObjects card_image = null;

		// AssetBundleLoadAutoを作って読み込み開始
		m_AssetBundleLoader = AssetBundleLoadAuto.GetInstance( null );
		// The slot is counted as soon as the loader exists. Each path that ends the load must give
		// it back.
		LoadingBandleCount++;

		// card_image holds the value returned by LoadStart. The callback reads the first loaded
		// object from it and takes the sprite texture from its SpriteRenderer.
		Action<UnityEngine.Object> cb = (asset) =>
		{
			LoadingBandleCount--;
			m_AssetBundleLoader = null;
			//読み込んだアセットが残っているかのチェック(シーン遷移時には破棄されているかもしれない) 
			if (this != null && this.gameObject != null)
			{
				var obj = ( GameObject )card_image.Object[0].asset;
				var card_sprite = obj.GetComponent<SpriteRenderer>();
				card_image = null;
				
				if( card_sprite != null )
				{
					set_texture( card_sprite.sprite.texture );
				}
			}
		};

		// On failure the slot is released, and the error popup's retry reloads the image.
		Action c = () => 
		{
			LoadingBandleCount--;
			m_AssetBundleLoader = null;
			//エラー表示して再読み込みする.
			PopupError.Open(card_image,()=>
			{
				CardImageLoad();
			});
			card_image = null;
		};
		
		// Both callbacks close over card_image, so they see the value assigned here.
		card_image = m_AssetBundleLoader.LoadStart(AssetPass, cb, c, true);
	}

	void SetSprites()
	{
		SetStarIcon(m_CardData.rarity);

		MyElementSprite.gameObject.SetActive(true);
		MyElementSprite.spriteName = MyPageData.GetElementIconName(m_CardData.elementType);
		MyTypeIconSprite.gameObject.SetActive(true);
		MyTypeIconSprite.spriteName = MyPageData.GetArmyIconName(m_CardData.army_type);
		// The LP frame is shown only for unlocked quests. Only the exact empty string counts as
		// unlocked, so a null require_msg is treated as locked.
		MyLPFrameSprite.enabled = ( m_CardData.require_msg == string.Empty );
	}

	void SetLabel()
	{
		if( m_CardData.require_msg == string.Empty )
		{
			m_Labels[ 0 ].gameObject.SetActive(true);
			m_Labels[ 0 ].text	= "LP " + m_CardData.cost.ToString();
			// A single-digit cost gets a trailing space, so "LP 5 " takes up two digit places.
			if(m_CardData.cost < 10)
			{
				m_Labels[ 0 ].text	+=" ";
			}
			m_Labels[ 0 ].color	= Color.white;
			m_Labels[ 1 ].text	= m_CardData.reward_msg;
			m_Labels[ 1 ].color	= Color.white;
			m_Labels[ 2 ].text	= "進行度";
			m_Labels[ 2 ].color	= new Color(1.0f,0.94f,0.694f);
		}
		else
		{
			m_Labels[ 0 ].gameObject.SetActive(false);
			m_Labels[ 1 ].text	= m_CardData.reward_msg;
			m_Labels[ 1 ].color	= Color.white;
			m_Labels[ 2 ].text	= "開放条件　" +m_CardData.require_msg;
			m_Labels[ 2 ].color	= Color.red;
		}
	}

	/// <summary>
	/// Stage i gets a plain sprite when it comes before the current stage, an animated marker when
	/// it is the current stage (card_story_id - 1), and a future-stage sprite otherwise. The first,
	/// middle and last stages use their own art and offsets. For example, with max 5, story id 3
	/// and middle 3: i=0 gets advance1, i=1 advance4, i=2 anim prefab 2, i=3 advance2, and i=4
	/// advance8.
	/// </summary>
	void SetQuestIcon()
	{
		//左から始まり、最後の原点を中心にしたX座標値
		float[] offsetX = new float[4]{0.0f,-7.0f,-6.0f,2.0f};
		float[] offsetY = new float[4]{2.0f,2.0f,2.0f,4.0f};
		// pos_x is the running left edge of the row. Each icon adds its offset, is placed, and
		// then adds its own width.
		float pos_x = 0.0f;
		float pos_y = 0.0f;

		m_QuestIcon.ForEach(x=>{
			Destroy(x.gameObject);
		});
		m_QuestIcon.Clear();

		m_QuestIconAnim.ForEach(x=>{
			Destroy(x.gameObject);
		});
		m_QuestIconAnim.Clear();

		Action<int, string, float, float> spritegen = (index,file_name, x, y) =>
		{
			GameObject obj = new GameObject("icon" + index);
			obj.transform.parent = this.m_QuestIconPivot;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.gameObject.SetActive ( true  );
			
			UISprite icon = obj.AddComponent<UISprite>();
			icon.pivot = UIWidget.Pivot.Left;
			icon.depth = 6;
			icon.atlas = m_QuestAtlas; 
			icon.spriteName = file_name;
			pos_x += x;
			pos_y = y;
			icon.transform.localPosition = new Vector3(pos_x, pos_y, icon.transform.localPosition.z);
			// MakePixelPerfect sets the sprite to its atlas size before its width is read to move
			// pos_x forward.
			icon.MakePixelPerfect();
			pos_x += icon.width;
			m_QuestIcon.Add(icon);
			
		};

		Action<int, int, float, float> animgen = (index, prefab_index, x, y) =>
		{
			Animator anim = Animator.Instantiate(m_QuestIconAnimPrefabs[prefab_index]);
			anim.name = "icon" + index;
			anim.gameObject.SetActive(true);


			//描画順番
			UISprite[] sprites = anim.GetComponentsInChildren<UISprite>();
			UIWidget widget = anim.GetComponent<UIWidget>();

			anim.transform.parent = this.m_QuestIconPivot;
			anim.transform.localPosition = Vector3.zero;
			anim.transform.localScale = Vector3.one;

			float width = 0;
			if (widget != null)
			{
				if (sprites != null)
				{
					for (int i = 0; i < sprites.Length; i++)
					{
						// Raising the depth by 3 draws the marker's sprites above the depth-6
						// plain icons.
						sprites[i].depth += 3;
					}
				}
				width = widget.width;
			}

			pos_x += x;
			pos_y = y;
			// The marker is placed half its width to the right of the running x, so it covers the
			// same span as a sprite of that width.
			anim.transform.localPosition = new Vector3(pos_x + width / 2.0f, pos_y, anim.transform.localPosition.z);
			pos_x += width;

			m_QuestIconAnim.Add(anim);
		};
		for(var i = 0; i < m_CardData.card_story_id_max; i++)
		{
			if(i < m_CardData.card_story_id - 1)
			{
				if(i == 0)
				{
					//最初の入りよう
					spritegen(i,"tx_q_gauge_advance1",offsetX[0],offsetY[0]);
				}
				else if(i == m_CardData.card_story_id_max - 1 )
				{
					//最終の入りよう
				}
				else if(i == m_CardData.card_story_id_middle -1)
				{
					//後半の開始地点
					spritegen(i,"tx_q_gauge_advance7",offsetX[2],offsetY[2]);
				}
				else
				{
					//ランダム
					spritegen(i,"tx_q_gauge_advance4",offsetX[1],offsetY[1]);
				}
			}
			else if (i == m_CardData.card_story_id -1 )
			{
				if(i == 0)
				{
					//最初のアニメ
					animgen(i,0,offsetX[0],offsetY[0]);
				}
				else if(i == m_CardData.card_story_id_max - 1 )
				{
					//最終アニメ
					animgen(i,3,offsetX[3],offsetY[3]);
				}
				else if(i == m_CardData.card_story_id_middle -1)
				{
					//後半の開始地点
					animgen(i,2,offsetX[2],offsetY[2]);
				}
				else
				{
					//ランダム
					animgen(i,1,offsetX[1],offsetY[1]);
				}
			}
			else
			{
				if(i == 0)
				{
					//最初の入りよう
					//もうないはず
				}
				else if(i == m_CardData.card_story_id_max - 1 )
				{
					//最終の入りよう
					spritegen(i,"tx_q_gauge_advance8",offsetX[3],offsetY[3]);
				}
				else if(i == m_CardData.card_story_id_middle -1)
				{
					//後半の開始地点
					spritegen(i,"tx_q_gauge_advance5",offsetX[2],offsetY[2]);
				}
				else
				{
					//ランダム
					spritegen(i,"tx_q_gauge_advance2",offsetX[1],offsetY[1]);
				}
			}
		}
	}



	void SetStarIcon( int rarity )
	{
		for( int star_index = 0; star_index < MyStarSprite.Length; star_index++ )
		{
			// rarity + 1 stars are shown. For example, rarity 2 shows stars 0, 1 and 2. The grid
			// is then repositioned to close the gaps left by hidden stars.
			MyStarSprite[ star_index ].gameObject.SetActive( star_index < rarity + 1 );
		}
		m_StarGrid.Reposition();
	}


	// Update is called once per frame
	void Update ()
	{
		// CardImageLoad needs card data, so nothing runs before Initialize.
		if( m_CardData != null )
		{
			CardImageLoad();
		}
	}

	void OnDestroy()
	{
		// A load still running when the node goes (a scene change destroys its loader, a root
		// object, too, and then neither callback runs) gives its slot back here. The reference is
		// tested as such: the same scene change may have destroyed the loader first.
		if( (object)m_AssetBundleLoader != null )
		{
			if( m_AssetBundleLoader != null ) { UnityEngine.Object.Destroy( m_AssetBundleLoader.gameObject ); }
			m_AssetBundleLoader = null;
			LoadingBandleCount--;
		}
	}

}
