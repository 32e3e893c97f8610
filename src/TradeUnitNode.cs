/*
 * Fills one trade list entry from a shop card with its labels, element and army icons, rarity
 * stars, and a trade button whose behavior depends on whether the user's medals cover the price.
 * ImageLoad starts loading the face image from an asset bundle. Update then polls that handle
 * every frame, retries through an error popup, and copies the texture in once the load is done.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// トレード画面のカードNode的なもの
/// </summary>
public class TradeUnitNode : MonoBehaviour
{
	/// <summary>
	/// The card number is appended to this prefix, so card 123 loads
	/// "LotoImage/tx_g_medal_chr_123".
	/// </summary>
	private const string TradeUnitImageURL = "LotoImage/tx_g_medal_chr_";

	[SerializeField] private UITexture m_FaceTexture;
	[SerializeField] List<UILabel> m_Labels = new List<UILabel>();
	[SerializeField] List<UISprite> m_Sprites = new List<UISprite>();
	[SerializeField] List<UISprite> m_Stars = new List<UISprite>();
	[SerializeField] private OnClickCallAction m_TradeButton;
	[SerializeField] private UISprite m_ButtonImage;

	private AssetBundleObjects m_Objects;
	private int m_LoadCardNo;

	public void Set(LitJson.CalreTo.ShopCardContainer trade_card_data, System.Action reload = null)
	{
		// カード画像
		ImageLoad(trade_card_data.cardno);

		// The label order is fixed: 0 name, 1 name_f, 2 to 4 max hp, attack and defense, 5 price;
		// at least six labels are needed.
		m_Labels[0].text = trade_card_data.card_name;
		m_Labels[1].text = trade_card_data.name_f;
		m_Labels[2].text = trade_card_data.max_hp.ToString();
		m_Labels[3].text = trade_card_data.max_attack.ToString();
		m_Labels[4].text = trade_card_data.max_defense.ToString();
		m_Labels[5].text = trade_card_data.price.ToString();

		// With fewer medals than the price, the button shows the NG image and a tap only plays a
		// sound. Otherwise it opens the trade confirmation, and reload runs after the result popup
		// is closed.
		if (dataContainer.UserBase.medal  < trade_card_data.price)
		{	// チケット枚数が足りない
			m_ButtonImage.spriteName = "tx_g_medal_ng";
			m_TradeButton.m_Action = delegate {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			};
		}
		else
		{
			m_ButtonImage.spriteName = "tx_g_medal_ok";
			m_TradeButton.m_Action = delegate {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				new PopupTicketTrade.Builder()
					.setItemId(trade_card_data.shop_id) // ショップのNo
						.setItemPrice(trade_card_data.price)	// ショップの値段
						.setItemName(trade_card_data.card_name)	// カードの名前
						.setHaveTicket(dataContainer.UserBase.medal)
						.setSuccess( delegate () {
							if (reload != null)
							{
								reload();
							}
						})
						.open();
			};
		}

		// やられ、タイプアイコン
		m_Sprites[0].spriteName = MyPageData.GetElementIconName(trade_card_data.elementType);
		m_Sprites[1].spriteName = MyPageData.GetArmyIconName(trade_card_data.army_type);
		// レア度
		for (int i = 0; i < m_Stars.Count; i++)
		{
			// Shows rarity + 1 stars, each 18 units further left; rarity 2 shows three stars at x
			// 0, -18 and -36.
			if (i < trade_card_data.rarity + 1)
			{
				m_Stars[i].gameObject.SetActive(true);
				float newx = 0.0f - i * 18.0f;
				m_Stars[i].transform.localPosition = new Vector3(newx, m_Stars[i].transform.localPosition.y, m_Stars[i].transform.localPosition.z);
			}
			else
			{
				m_Stars[i].gameObject.SetActive(false);
			}
		}
	}

	int	obj_load_no = Global.LoadInitialValue;
	#region カードの画像を読み込む
	private void ImageLoad(int card_no)
	{
		m_LoadCardNo = card_no;
		string CardNo = card_no.ToString();
		string url = TradeUnitImageURL + CardNo;
		obj_load_no = Global.assetBundleManager.Load(url);
		m_Objects = Global.assetBundleManager.Get(obj_load_no);
		// The texture stays hidden until Update applies the image; Update's enabled check relies
		// on this.
		m_FaceTexture.enabled = false;
	}
	#endregion

	private void Update()
	{
		// A null handle means no load is pending, either because none was started or because an
		// error popup has taken over.
		if (m_Objects == null) return;
		if (m_Objects.isError)
		{
			PopupError.Open(m_Objects, delegate { ImageLoad(m_LoadCardNo); });
			m_Objects = null;
			return;
		}
		if (!m_Objects.isDone) return;

		// The image is already applied. The handle stays set, so this check stops repeat work on
		// every later frame.
		if (m_FaceTexture.enabled) return;

		GameObject faceObj = (GameObject)m_Objects.Object[0].asset;

		// The asset reference is taken before the bundle is unloaded.
		Global.assetBundleManager.Unload(obj_load_no);

		// The texture comes from a UITexture or else from a UISprite, and MakePixelPerfect sizes
		// the widget to it.
		if (faceObj != null)
		{
			UITexture faceTex = faceObj.GetComponent<UITexture>();
			if (faceTex != null)
			{
				m_FaceTexture.mainTexture = faceTex.mainTexture;
			}
			else
			{
				UISprite faceSprite = faceObj.GetComponent<UISprite>();
				if (faceSprite != null)
				{
					m_FaceTexture.mainTexture = faceSprite.mainTexture;
				}
			}
			
			m_FaceTexture.MakePixelPerfect();
		}

		m_FaceTexture.enabled = true;
	}
}
