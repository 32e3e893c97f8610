/*
 * Keeps one enlarged card view in static fields and moves it through a fixed sequence. init finds
 * the scene objects, shows the card and loads its image layout. loadedImage then picks up the
 * image and mask objects. OnUpdate is called again and again: it starts loading an effect asset
 * bundle and, once the bundle is ready, composites the effect over the card. Stat records this
 * progress, and zoomOut destroys the view along with any effect objects. card_id and upgrade are
 * set from outside and choose both the image paths and the effect bundle.
 */
using UnityEngine;

public static class LargeCard
{
    public enum STAT
    {
        LOADING = 0,
        LOADED_IMG,
        SUCCESS,
    };

    public static GameObject goLargeCard = null;
    public static GameObject goDetail = null;
    public static GameObject LargeCardImg = null;
    public static GameObject LargeCardMask = null;
    public static GameObject CardEffectCamera = null;
    public static GameObject LargeCardEffect = null;
    public static GameObject CardEffect = null;
    public static GameObject MainMenu = null;
    /// <summary>
    /// -1 marks no card chosen; createPath and OnUpdate pad the id to four digits.
    /// </summary>
    public static int card_id = -1;
    public static int upgrade = -1;
    public static string name = string.Empty;
    public static string summary = string.Empty;
    public static AssetBundleObjects _AssetBundleObjects = null;
    public static STAT Stat = STAT.LOADING;
    /// <summary>
    /// False both before init has found the view and after zoomOut has destroyed it.
    /// </summary>
    public static bool isActive
    {
        get
        {
            if (goLargeCard == null)
            {
                return false;
            }

            return goLargeCard.activeSelf;
        }
    }

    public static void init()
    {
        Stat = STAT.LOADING;
        _AssetBundleObjects = null;
        goDetail = GameObject.Find("LargeCardDetail");
        goLargeCard = GameObject.Find("LargeCard");
        // A card without an effect goes straight to SUCCESS, and OnUpdate returns at once for it.
        if (LargeCard.isEffectCard() != "1")
        {
            Stat = LargeCard.STAT.SUCCESS;
        }

        // zoomIn uses goLargeCard directly, so an object named LargeCard must exist when init
        // runs.
        LargeCard.zoomIn();
        XUIUtil.loadXml("XUI/large_card/LargeCardImg.xml");

    }

    public static void loadedImage()
    {
        LargeCardImg = GameObject.Find("LargeCardImg");
        LargeCardImg.transform.localRotation = new Quaternion();
        LargeCardImg.transform.localScale = Vector3.one;
        LargeCardMask = GameObject.Find("LargeCardMask");
        // OnUpdate waits for this state before it composites the effect, because the image and
        // mask objects exist only from here on.
        Stat = STAT.LOADED_IMG;
    }

    public static void destroyEffect()
    {
        //カードエフェクト破棄
        Object.Destroy(CardEffectCamera);
        Object.Destroy(LargeCardEffect);
        CardEffectCamera = null;
        LargeCardEffect = null;
    }

    /// <summary>
    /// in_path is a format string whose {0} receives the padded id. For example, card_id 42 gives
    /// 0042_1 when upgrade is 1 and 0042 when upgrade is 0.
    /// </summary>
    public static string createPath(string in_path)
    {
        string card_path;

        if (upgrade > 0)
        {
            card_path = string.Format(in_path, string.Format("{0:D4}_1", card_id));
        }
        else
        {
            card_path = string.Format(in_path, string.Format("{0:D4}", card_id));
        }

        return card_path;
    }

    public static void zoomIn()
    {
        var go = goLargeCard;

        go.transform.localScale = Vector3.one;
        // Full scale, turned a quarter turn about the z axis.
        go.transform.localRotation = Quaternion.AngleAxis(90f, new Vector3(0, 0, 1));
    }

    public static void zoomOut()
    {
        var go = goLargeCard;

        // Unity runs Destroy at the end of the frame, so scaling to zero hides the card straight
        // away.
        go.transform.localScale = Vector3.zero;

        Object.Destroy(goLargeCard);
        goLargeCard = null;
        Object.Destroy(goDetail);
        goDetail = null;
        // Effect objects are created only for effect cards, so only those cards need them
        // destroyed.
        if (LargeCard.isEffectCard() == "1")
        {
            LargeCard.destroyEffect();
        }
    }

    //詳細
    public static void enableDetail(string enable)
    {
        var go = goDetail;

        // Only the exact string true shows the detail; any other value hides it by scaling to
        // zero.
        if (enable == "true")
        {
            go.transform.localScale = Vector3.one;
        }
        else
        {
            go.transform.localScale = Vector3.zero;
        }
    }

    //カード説明
    public static string getCardDetail(string text)
    {
        // text must contain {0}; summary is placed there.
        return string.Format(text, string.Format("{0}", summary));
    }

    public static string getCardName(string text)
    {
        return string.Format(text, string.Format("{0}", name));
    }

//エフェクトファイルが存在しているかどうか
    public static string isEffectCard()
    {
        // The card id is the key into the add_card_effect constant table, and only the value 1
        // makes the card an effect card.
        if (XUIManager.getInstance().getConst().@get("add_card_effect", string.Empty + card_id) == "1")
        {
            return "1";
        }

        return "0";
    }

    public static void OnUpdate()
    {
        // Each call moves at most one step: the first call starts the bundle load, later calls
        // wait for the image and the bundle, and one call composites and sets SUCCESS so that
        // later calls stop early.
        if (LargeCard.isEffectCard() != "1")
        {
            return;
        }

        //何も開始してない
        if (_AssetBundleObjects == null)
        {
            //アセットバンドル準備
            var url = Global.GetCardEffectUrl(card_id);

            // Upgraded cards add _1 to both the bundle url and the object name, matching
            // createPath.
            if (upgrade > 0)
            {
                url += "_1";
            }

            var objectName = new[]
            {
                string.Format("CardEffect_{0:0000}", card_id)
            };

            //w.objectNamesの数だけオブジェクトが生成される（今回は一個だけ生成される）
            if (upgrade > 0)
            {
                objectName[0] += "_1";
            }

            // Load returns an index, and Get turns it into the handle whose isDone is checked on
            // later calls.
            var index = Global.assetBundleManager.Load(url, objectName, false, false);

            _AssetBundleObjects = Global.assetBundleManager.Get(index);

            return;
        }

        //カードが作成されて画像データも表示されている
        if (Stat == STAT.SUCCESS || Stat == STAT.LOADING)
        {
            // LOADING means loadedImage has not run, so there is no image or mask to blend with
            // yet. SUCCESS means compositing is done.
            return;
        }

        //ダウンロードが完了してない
        if (!_AssetBundleObjects.isDone)
        {
            return;
        }

        LargeCard.LargeCardEffect = Object.Instantiate(Resources.Load("Prefabs/CardEffect/LargeCardEffect")) as GameObject;
        LargeCard.CardEffectCamera = Object.Instantiate(Resources.Load("Prefabs/CardEffect/CardEffectCamera")) as GameObject;
        // Only the first loaded object is used, because only one object name was requested.
        LargeCard.CardEffect = Object.Instantiate(_AssetBundleObjects.Object[0].asset) as GameObject;

        LargeCard.CardEffect.transform.SetParent(LargeCard.CardEffectCamera.transform);
        LargeCard.CardEffect.transform.localPosition = Vector3.zero;

        //イメージ データを合成 カードデータに合成
        LargeCard.LargeCardEffect.transform.SetParent(LargeCard.goLargeCard.transform);

        //レンタリング済みのテクスチャを取得
        var tex = LargeCard.CardEffectCamera.GetComponent<CardEffectCamera>().createTexture();
        var _uiTexture = LargeCard.LargeCardImg.GetComponent<UITexture>();
        var _uiTextureMask = LargeCard.LargeCardMask.GetComponent<UITexture>();
        var _uiTextureEffect = LargeCard.LargeCardEffect.GetComponent<UITexture>();

        // The effect material blends three textures: the rendered effect texture, the card image
        // and its mask.
        _uiTextureEffect.material.SetTexture("_EffTex", tex);
        _uiTextureEffect.material.SetTexture("_MainTex", _uiTexture.mainTexture);
        _uiTextureEffect.material.SetTexture("_MaskTex", _uiTextureMask.mainTexture);

        _uiTextureEffect.GetComponent<UIWidget>().MakePixelPerfect();

        // The size is forced to 640 by 960 after MakePixelPerfect, and the widget is drawn at
        // depth 23.
        _uiTextureEffect.SetRect(0f, 0f, 640, 960f);

        _uiTextureEffect.GetComponent<UIWidget>().depth = 23;

		LargeCardEffect.transform.localPosition = Vector3.zero;
        LargeCardEffect.transform.localRotation = new Quaternion();

        // The originals are hidden because the effect material now draws the card image and mask
        // itself.
        LargeCardImg.SetActive(false);
        LargeCardMask.SetActive(false);

        //子カメラ内にあるエフェクトにマテリアルセット
        var meshRendererLists = LargeCard.CardEffectCamera.GetComponentsInChildren<ParticleSystemRenderer>();
        for (var i = 0; i < meshRendererLists.Length; i++)
        {
            var materialMeshRenderer = meshRendererLists[i].material;
            // Each particle material gets its shader again by looking up the same shader name.
            materialMeshRenderer.shader = Shader.Find(materialMeshRenderer.shader.name);
        }

        Stat = STAT.SUCCESS;
    }
}
