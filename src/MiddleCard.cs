/*
 * Keeps static references to the card effect objects shown over a middle-size card. init loads the
 * effect camera, a masked card effect widget and the per-card effect prefab. It feeds the camera's
 * texture and the card and mask textures into materials and places the widget under MiddleCardFix;
 * destroy removes the camera and the widget. attachEffect loads an XUI layout for a card and
 * remembers it so attachPrevEffect can load it again.
 */
using UnityEngine;

public static class MiddleCard
{

	public static GameObject goCardPanel;
	public static GameObject goMiddleCardFix;
	public static GameObject CardEffectCamera;
	public static GameObject MiddleCardEffect;
	public static GameObject CardEffect;


    public static int PrevCardId = -1;
    public static int PrevUpgrade = -1;

    public static bool enableEffect = false;

	public static void init (string _card_id)
	{
		// _card_id must be numeric, as int.Parse throws otherwise; the value picks the prefab
		// padded to four digits, so 12 loads CardEffect_0012.
		int card_id = int.Parse(_card_id);

        GameObject goCard = GameObject.Find("Card");
        Texture cardTexture = goCard.GetComponent<UITexture>().mainTexture;
		goMiddleCardFix = GameObject.Find ("MiddleCardFix");
		CardEffectCamera = GameObject.Instantiate(Resources.Load("Prefabs/CardEffect/CardEffectCamera")) as GameObject;
		CardEffectCamera.transform.SetParent (null);
		MiddleCardEffect = GameObject.Instantiate(Resources.Load("Prefabs/CardEffect/MiddleCardEffect")) as GameObject;
		Debug.Log(string.Format("Prefabs/CardEffect/CardEffect_{0:0000}",card_id));
		CardEffect = GameObject.Instantiate(Resources.Load(string.Format("Prefabs/CardEffect/CardEffect_{0:0000}",card_id))) as GameObject;
		CardEffect.transform.SetParent(CardEffectCamera.transform);
		CardEffect.transform.localPosition = Vector3.zero;

		GameObject goCardMask = GameObject.Find("MiddleCardMask");
        CardEffectCamera.GetComponent<CardEffectCamera>().createTexture();
        UITexture maskTexture = goCardMask.GetComponent<UITexture>();
        Texture2D effTexture = CardEffectCamera.GetComponent<CardEffectCamera>().createTexture();
        GameObject goCardEff = GameObject.Find("MiddleCardEffect(Clone)");
        Material mat = GameObject.Find("MiddleCardEffect(Clone)").GetComponent<UITexture>().material;
        mat.SetTexture("_EffTex", effTexture);

        UITexture mct = MiddleCardEffect.GetComponent<UITexture>();
        mct.material.SetTexture("_MainTex", cardTexture);
        mct.material.SetTexture("_MaskTex", maskTexture.mainTexture);
        mct.GetComponent<UIWidget>().MakePixelPerfect();
        mct.SetRect(0, 0, 640, 960);
        mct.GetComponent<UIWidget>().depth = 2;

        goCardMask.SetActive(false);
		
		MiddleCardEffect.transform.localPosition = Vector3.zero;
		// SetParent keeps the world position, so the local position is zeroed again after
		// reparenting to sit at the parent's origin.
		MiddleCardEffect.transform.SetParent (goMiddleCardFix.transform);
		MiddleCardEffect.transform.localPosition = Vector3.zero;
		MiddleCardEffect.transform.localScale = Vector3.one;
	}

	public static void destroy ()
	{
		Debug.Log("MiddleCard destory");
		Object.Destroy(CardEffectCamera);
		Object.Destroy(MiddleCardEffect);
		CardEffectCamera = null;
		MiddleCardEffect = null;
	}

	public static void attachEffect(int card_id, int upgrade)
	{
        if (!enableEffect) return;
		// An upgrade above 0 adds an underscore before the extension: card 12 with upgrade 1 gives
		// middle_card_0012_.xml, and with upgrade 0 gives middle_card_0012.xml.
		string project_path = string.Format ("XUI/middle_card/middle_card_{0:0000}"+(upgrade>0?"_":string.Empty)+".xml", card_id);
        XUIManager.getInstance().loadXml(project_path, false);

        // The previous values are stored only when effects are enabled and the load was issued.
        PrevCardId = card_id;
        PrevUpgrade = upgrade;
	}

    public static void attachPrevEffect()
    {
        attachEffect(PrevCardId, PrevUpgrade);
    }

}
