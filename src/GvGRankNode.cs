/*
 * Displays one ranking row. Initialize stores a GuildRankingContainer and callbacks, lays out the
 * row for guild or player rankings, and sets sprites and labels. The card image is downloaded
 * through AssetBundleLoadAuto. Update keeps calling CardImageLoad, so loads held back by the
 * shared download limit start once a slot frees up. Update also reports flicks on the row to the
 * month ranking screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MyPage;
using LitJson;
using LitJson.CalreTo;

public class GvGRankNode : MonoBehaviour {
	[SerializeField] private UITexture m_CardImage;
	[SerializeField] private UIDragScrollView m_FrameScrollView;
	[SerializeField] private UIDragScrollView m_GuildScrollView;
	[SerializeField] private UIDragScrollView m_CardScrollView;
	[SerializeField] private OnClickCallAction m_CardButton;
	[SerializeField] private OnClickCallAction m_GuildButton;
	[SerializeField] private UIFlick m_NodeFlick;
	[SerializeField] private UIFlick m_CardFlick;
	[SerializeField] private UIFlick m_GuildFlick;

	GVGMenuMonthRanking m_MonhRanking;

	[SerializeField] private List<UILabel> m_Labels = new List<UILabel>();
	[SerializeField] private List<UISprite> m_Sprites = new List<UISprite>();
	
	/// <summary>
	/// LoadingBandleCount is shared by every node; it counts downloads in flight and is capped at
	/// 5.
	/// </summary>
	const int LoadingBandleMax = 5;
	public static int LoadingBandleCount = 0;
	int m_LastLoadImageID = -1;
	int			m_RankID = -1;
	AssetBundleLoadAuto			m_AssetBundleLoader;
	GuildRankingContainer	m_RankData;
	bool 		m_RankHit;
	int			m_PointType;
	bool		m_RankTypeGuild = false;

	public GVGMenuMonthRanking	MonhRanking { set { m_MonhRanking = value; } }

	public static GvGRankNode GetInstance(Transform parent = null){
		string path = string.Empty;
		path = "Prefabs/MyPage/Guild/GvGRankNode";

		GvGRankNode prefab  = Resources.Load<GvGRankNode>(path);
		GvGRankNode node	= Instantiate<GvGRankNode>(prefab);
		if(parent != null) {
			node.transform.parent = parent;
		}
		node.transform.localPosition 	= Vector3.zero;
		node.transform.localScale		= Vector3.one;

		return node;
	}


	/// <summary>
	/// The layout moves only when the ranking type changes. m_RankTypeGuild starts false, so a
	/// player ranking keeps the prefab positions until a guild ranking has been shown.
	/// </summary>
	public void Initialize(GuildRankingContainer rank_data, bool rank_hit, bool rank_type_guild, int rank_type_point, Action card_click, Action guild_click)
	{
		m_RankData = rank_data;
		m_RankID = m_RankData.rank;
		m_RankHit = rank_hit;

		m_PointType = rank_type_point;

		m_CardButton.m_Action = card_click;
		m_GuildButton.m_Action = guild_click;

		m_GuildButton.gameObject.SetActive(true);
		// clan_id -1 hides the guild button and writes the placeholder name into the passed
		// container itself.
		if(rank_data.clan_id == -1 ) {
			m_GuildButton.gameObject.SetActive(false);
			// データが空("")の場合、クライアントで"所属無し"と表示
			m_RankData.guild_name = "所属無し";
		}

		CardImageLoad();

		if (rank_type_guild != m_RankTypeGuild) {
			m_RankTypeGuild = rank_type_guild;
			SetRankFrame();
		}

		SetSprites();

		SetLabel();

		return;
	}

	void CardImageLoad()
	{
		// 画像の多重ダウンロード防止。
		if (m_LastLoadImageID == m_RankData.card_id) {
			// Because Update calls this every frame, a card already shown or still loading returns
			// here. Only a new card ID, or a cleared loader with no texture, starts a download.
			if (m_CardImage.mainTexture != null ||
				m_AssetBundleLoader != null) {
				return;
			}
		}

		// 画像がないなら抜ける。
		if( m_RankData.card_id == -1 ) {
			m_CardImage.mainTexture = null;
			return;
		}
		// 現在表示している画像を未表示に
		m_CardImage.mainTexture = null;
		// 画像のダウンロード上限数を超えたら抜ける。
		if (GvGRankNode.LoadingBandleCount >= LoadingBandleMax) {
			// With 5 downloads running, the image stays empty and the next Update tries again.
			return;
		}

		m_LastLoadImageID = m_RankData.card_id;

		// Replacing a running load destroys its loader and gives its slot back before a new one is
		// taken.
		if (m_AssetBundleLoader != null) {
			Component.Destroy(m_AssetBundleLoader.gameObject);
			m_AssetBundleLoader = null;
			GvGRankNode.LoadingBandleCount--;
		}

		/*** 画像の読み込み完了した際にに実行する処理の定義 ***/
		Action<Texture> set_texture =  delegate(Texture tex){
			m_CardImage.mainTexture = tex;
			m_CardImage.depth = 4;
			m_CardImage.SetDirty();
		};

		/*** 読み込み画像 URL ***/
		string url = Global.GetSImageUrl(m_RankData.card_id, m_RankData.upgrade_level);
		m_CardImage.mainTexture = null;

		AssetBundleObjects item_image   = null;
		m_AssetBundleLoader  = AssetBundleLoadAuto.GetInstance();
		
		// The slot is taken before LoadStart, and both the success and the error callback give it
		// back.
		GvGRankNode.LoadingBandleCount++;
		item_image = m_AssetBundleLoader.LoadStart(url,
			delegate(UnityEngine.Object asset){

				GvGRankNode.LoadingBandleCount--;
				// The texture is only applied while this node still exists.
				if( this != null && this.gameObject != null ) {
					// The loaded asset is a GameObject whose UITexture supplies the texture.
					GameObject go = (GameObject)item_image.Object[0].asset;
					UITexture texture = go.GetComponent(typeof(UITexture)) as UITexture;
					item_image = null;
					if( texture != null ) {
						set_texture(texture.mainTexture);
					}
				}
			},
			delegate() {	// OnError
					// On error the slot is released, and the retry from the error popup
					// takes another slot.
					GvGRankNode.LoadingBandleCount--;
					m_AssetBundleLoader = null;
					PopupError.Open(item_image,delegate() {
										CardImageLoad();
									});
				item_image = null;
			},true);
	}

	//ギルドと個人(ROADRCORDなど)でフレームの表示切り替え
	void SetRankFrame()
	{
		// Player rankings put the card on the left and label the extra field as the affiliated
		// guild. Guild rankings swap the card and guild positions and label the field as master.
		if( !m_RankTypeGuild ) {
			//個人カードの位置
			m_CardButton.transform.localPosition = new Vector3(-242, 0, 0);
			m_GuildButton.transform.localPosition = new Vector3(135.26f, 0, 0);

			//名前の位置
			m_Labels[1].transform.localPosition = new Vector3(-215, -1, 0);

			//ギルド名の位置
            m_Labels[2].transform.localPosition = new Vector3(-28, -10, 0);

			//所属ギルド表記の位置
			m_Labels[4].transform.localPosition = new Vector3(-27, 6, 0);
			m_Labels[4].text = "所属ギルド：";
		} else {
			//個人カードの位置
			m_CardButton.transform.localPosition = new Vector3(13.6f, 0, 0);
			m_GuildButton.transform.localPosition = new Vector3(-79, 0, 0);

			//名前の位置
			m_Labels[1].transform.localPosition = new Vector3(-262, -1, 0);

			//ギルド名の位置
			m_Labels[2].transform.localPosition = new Vector3(42, -9, 0);

			//所属ギルド表記の位置
			m_Labels[4].transform.localPosition = new Vector3(42, 7, 0);
			m_Labels[4].text = "マスター：";
		}
	}

	void SetSprites()
	{
		m_Sprites[0].gameObject.SetActive(true);
		m_Sprites[0].spriteName = MyPageData.GetElementFaceFrameName(m_RankData.elementType);
		m_Sprites[1].gameObject.SetActive(true);
		m_Sprites[1].spriteName = MyPageData.GetArmyIconName(m_RankData.army_type);
		m_Sprites[2].gameObject.SetActive(true);
		// A highlighted row (m_RankHit) uses the _w background variant, and SetLabel turns its
		// text black instead of white.
		if( !m_RankHit ) {
			m_Sprites[2].spriteName = "tx_g_rank_list";
		} else {
			m_Sprites[2].spriteName = "tx_g_rank_list_w";
		}
	}

	void SetLabel()
	{
		// Player rankings show the user name first and the guild name second, and guild rankings
		// swap them. Point type 0 appends "pt", 1 appends "回", and any other type shows the bare
		// number: 120 with type 0 gives "120pt".
		m_Labels[0].text = m_RankID.ToString() + "位";
		if(!m_RankTypeGuild) {
			m_Labels[1].text = m_RankData.user_name;
			m_Labels[2].text = m_RankData.guild_name;
		}
		else
		{
			m_Labels[1].text = m_RankData.guild_name;
			m_Labels[2].text = m_RankData.user_name;
		}
		m_Labels[3].text = m_RankData.point.ToString();
		if(m_PointType == 0) {
			m_Labels[3].text += "pt";
		}
		if(m_PointType == 1) {
			m_Labels[3].text += "回";
		}
		if( !m_RankHit ) {
			m_Labels[1].color = Color.white;
			m_Labels[2].color = Color.white;
			m_Labels[3].color = Color.white;
			m_Labels[4].color = Color.white;
		} else {
			m_Labels[1].color = Color.black;
			m_Labels[2].color = Color.black;
			m_Labels[3].color = Color.black;
			m_Labels[4].color = Color.black;
		}
	}

	// Update is called once per frame
	void Update () {
		if( m_RankData != null ) {
			CardImageLoad();
		}
		if(!WaitIcon.IsMoving())
		{
			//フリック操作されたか
			if(		m_NodeFlick.IsFlickRight()	|| m_NodeFlick.IsFlickLeft()
			   || 	m_CardFlick.IsFlickRight()	|| m_CardFlick.IsFlickLeft()
			   || 	m_GuildFlick.IsFlickRight()	|| m_GuildFlick.IsFlickLeft()) 
			{
				Debug.Log(m_MonhRanking);
				if(m_MonhRanking != null) {
					m_MonhRanking.SetMyRankingChange();
				}
			}
		}

	}

	public void SetScrollView(UIScrollView set)
	{
		// All three drag areas forward to the same scroll view, so dragging anywhere on the row
		// scrolls the list.
		m_FrameScrollView.scrollView = set;
		m_GuildScrollView.scrollView = set;
		m_CardScrollView.scrollView = set;
	}

}
