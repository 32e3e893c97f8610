/*
 * Shows a card's large image in a popup. Open loads the popup prefab and fills its texts;
 * LoadImage then fetches the image bundle. Once the image arrives, it tweens from an upright
 * 568×640 panel to a rotated 640×960 view while the image, return button, info frame and
 * background fade in. Taps on the close button and on empty space hide and show the info plate,
 * and the return button closes the popup. A failed load opens an error popup whose callback
 * retries with the stored card number and upgrade level.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;
using LitJson.CalreTo;

public class ZoomCardImage : PopupBase
{
	private const float EffectTime = 0.4f;											// 立绘演出的拉伸演出时间

    [SerializeField]
    private UITexture        m_Image;           //图片类
    [SerializeField]
    private Transform        m_InfoPlate;      // 卡片解説

	[SerializeField]
	private UISprite		 m_InfoPlateFrame;	// 解説背景框
	[SerializeField]
	private OnClickCallAction   m_ReturnButton;     //返回按钮
	[SerializeField]
	private UISprite		 m_ReturnButtonImage;
	[SerializeField]
	private OnClickCallAction   m_InfoButton;       //… アイコン
	[SerializeField]
	private UISprite		 m_InfoButtonImage;
    [SerializeField]
    private OnClickCallAction   m_CloseButton;      //在卡片解説上面点击收窄按钮。

    [SerializeField]
    private UILabel          m_Info;            //该卡片的简介
    [SerializeField]
    private UILabel          m_CardName;        // カード名
    [SerializeField]
    private UILabel          m_CardNickName;    // カードニックネーム

	[SerializeField]
	private UISprite		 m_BG;					// 除去全屏显示后的背景横图

    [SerializeField]
    private OnClickCallAction   m_BlockCollider;     // なにもないところにタッチするコライダー

	private AssetBundleObjects m_Objects = null;
	private int m_CardNo = 0;
	private int m_UpgradeLevel = 0;

   
    private int obj_load_no = Global.LoadInitialValue;


 
    /// <summary>
    /// 卡片大图的创建函数，使卡片大图显示在菜单界面
    /// </summary>
    /// <param name="param">卡片参数(user_card content)</param>
    public static void Open(UserDetailCardContainer param = null)
    {
        if (param != null)
        {
            load<ZoomCardImage>("Prefabs/Frontmost/ZoomCardImage")._Open(param);
        }
    }

	private void _Open(UserDetailCardContainer param)
	{
		LoadImage(param.cardno, param.upgrade_level);
		gameObject.SetActive(true);
		m_InfoPlate.gameObject.SetActive(true);
		m_ReturnButton.gameObject.SetActive(true);
		m_Info.text       = param.card_summary;
		m_CardName.text   = param.card_name;
		m_CardNickName.text = param.name_f;

		// 演出前の準備
		m_BG.alpha = 0.0f;
		// These zeroed alphas keep the background, return button and info frame invisible until
		// onLoadComplete fades them in.
		m_ReturnButtonImage.alpha = 0.0f;
		m_InfoPlateFrame.alpha = 0.0f;
	}

	// 大型画像読み込み。読み込みが終わったら演出開始。
	private void LoadImage(int card_no, int upgrade_level) {
		m_CardNo = card_no;
		m_UpgradeLevel = upgrade_level;
		string overlayStr = Global.GetLImageUrl(card_no, upgrade_level);
		// 取得対象の大型画像
		obj_load_no = Global.assetBundleManager.Load(overlayStr);
		// This handle is released at the end of LoadImage, after the loader has the URL; m_Objects
		// is then replaced by the loader's own result.
		m_Objects = Global.assetBundleManager.Get(obj_load_no);

		m_Image.enabled = false;
		WaitIcon.Go();

		AssetBundleLoadAuto assetBundleLoadAuto = Instantiate(
				Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
		Action<UnityEngine.Object> onLoadComplete = (asset) => {
			WaitIcon.Stop();
			float delay = 0.2f;
			GameObject go = (GameObject)asset;
			UITexture uiTexture = go.GetComponent<UITexture>();
			m_Image.mainTexture = uiTexture.mainTexture;
			m_Image.enabled = true;
			// The image starts 236 units left of centre, unrotated, at 568×640, before the tweens
			// move it to the centre.
			m_Image.transform.localPosition = new Vector3(-236f, 0f, 0f);
			m_Image.transform.localRotation = Quaternion.identity;
			m_Image.width = 568;
			m_Image.height = 640;

			Hashtable hash_d1 = iTween.Hash(
				"position", Vector3.zero,
				"islocal", true,
				"easetype", iTween.EaseType.easeOutBack,
				"time", EffectTime,
				"delay", delay
			);
			iTween.MoveTo(m_Image.gameObject, hash_d1);
			// All the tweens share EffectTime and the 0.2 s delay, so the move, the 90-degree turn
			// and the resize run together.
			Hashtable hash_r1 = iTween.Hash(
				"rotation", new Vector3(0f, 0f, 90f),
				"islocal", true,
				"easetype", iTween.EaseType.easeOutBack,
				"time", EffectTime,
				"delay", delay
			);
			iTween.RotateTo(m_Image.gameObject, hash_r1);

			// ValueTo on this object calls SetWidth and SetHeight by name each frame with the
			// interpolated value, so those methods must keep their names.
			Hashtable hash_w = iTween.Hash(
				"from", 568,
				"to", 640,
				"time", EffectTime,
				"onupdate", "SetWidth",
				"delay", delay
			);
			iTween.ValueTo(gameObject, hash_w);

			Hashtable hash_h = iTween.Hash(
				"from", 640,
				"to", 960,
				"time", EffectTime,
				"onupdate", "SetHeight",
				"delay", delay
			);
			iTween.ValueTo(gameObject, hash_h);

			// 透明度の設定
			m_Image.alpha = 0.0f;
			TweenAlpha imgTwn = TweenAlpha.Begin(
				m_Image.gameObject, EffectTime, 1.0f
			);
			imgTwn.delay = delay;


			m_ReturnButtonImage.alpha	= 0.5f;

			TweenAlpha rbTwn = TweenAlpha.Begin(
				m_ReturnButtonImage.gameObject, EffectTime, 1.0f
			);
			rbTwn.delay = delay;


			m_InfoPlateFrame.alpha	= 0.0f;

			TweenAlpha ipTwn = TweenAlpha.Begin(
				m_InfoPlateFrame.gameObject, EffectTime, 1.0f
			);
			ipTwn.delay = delay;

			// 背景を徐々に表示
			m_BG.alpha	= 0.0f;

			// The background fades in over the 0.2 s delay, so it is fully shown as the other
			// tweens begin.
			TweenAlpha.Begin(
				m_BG.gameObject, delay, 1.0f
			);
		};
		Action onFailed = () => {
			WaitIcon.Stop();
			// The retry reuses the m_CardNo and m_UpgradeLevel saved at the start of LoadImage.
			PopupError.Open(m_Objects, () => {
				LoadImage(m_CardNo, m_UpgradeLevel);
			});
			m_Objects = null;
		};
		m_Objects = assetBundleLoadAuto.LoadStart(overlayStr, onLoadComplete, onFailed, false);
		Global.assetBundleManager.Unload(obj_load_no);
	}

	// 宽度变化的回调，由iTween动作中调用
	private void SetWidth(float w) {
		m_Image.width = (int)w;
	}

	// 高度变化的回调，由iTween动作中调用
	private void SetHeight(float h) {
		m_Image.height = (int)h;
	}

	void Awake()
	{
		// The close button hides the info plate and the return button; touching empty space brings
		// both back.
		m_CloseButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_InfoPlate.gameObject.SetActive(false);
			m_ReturnButton.gameObject.SetActive(false);	// 強制的に返すボタンを隠す
		};

		m_BlockCollider.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_InfoPlate.gameObject.SetActive(true);
			m_ReturnButton.gameObject.SetActive(true);	// 強制的に返すボタンを表示する
		};

		m_ReturnButton.m_Action = () => {
			// 一旦こっちでキャラを消す
			Resources.UnloadUnusedAssets();
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			close();
		};

		// The popup stays inactive until _Open activates it.
		gameObject.SetActive(false);


	}

	public override void close () {
		m_Objects = null;
		base.close();
	}

}
