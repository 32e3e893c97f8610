/*
 * Sets up a card effect preview: it instantiates an effect camera and an overlay, renders the
 * chosen card's effect prefab under that camera, and feeds the camera's texture, together with the
 * large card's image and mask, into the overlay's material. Each method reads the card id again
 * from the CardEffectEdit component on the scene object of that name, so init expects that object
 * and the LargeCard, LargeCardImg and LargeCardMask objects to exist.
 */
using UnityEngine;

public class CardEffectEditUtil : MonoBehaviour
{
	public static GameObject CardEffectCamera;
	public static GameObject LargeCardEffect;
	public static GameObject CardEffect;

	public static string
		card_id = "0";

	public static void init ()
	{
		card_id = GameObject.Find ("CardEffectEdit").GetComponent<CardEffectEdit>().card_id; 
		CardEffectCamera = Instantiate (Resources.Load ("Prefabs/CardEffect/CardEffectCamera")) as GameObject;
		LargeCardEffect = Instantiate (Resources.Load ("Prefabs/CardEffect/LargeCardEffect")) as GameObject;
		Debug.Log ("Prefabs/CardEffect/CardEffect_" + card_id);
		Object loaded = Resources.Load ("Prefabs/CardEffect/CardEffect_" + card_id);
		// When no prefab exists for this id, an empty object with the expected name on layer 10
		// takes its place, so the parenting below still has a child to move.
		if (loaded != null) {
			CardEffect = Instantiate (loaded) as GameObject;
		} else {
			CardEffect = new GameObject ();
			CardEffect.name = "CardEffect_" + card_id;
			CardEffect.layer = 10;
		}
		CardEffect.transform.SetParent (CardEffectCamera.transform);
		Vector3 
			veffectcenter = Vector3.zero;
		// Places the effect one unit in front of the camera along its local z axis.
		veffectcenter.z = 1.0f;
		CardEffect.transform.localPosition = veffectcenter;

		GameObject
			LargeCard = GameObject.Find ("LargeCard"),
			LargeCardImg = GameObject.Find("LargeCardImg"),
            LargeCardMask = GameObject.Find("LargeCardMask");
		LargeCardEffect.transform.SetParent (LargeCard.transform);
		Texture2D
			EffTex = CardEffectCamera.GetComponent<CardEffectCamera> ().createTexture ();
		UITexture
			CardTex = LargeCardImg.GetComponent<UITexture> (),
			MaskTex = LargeCardMask.GetComponent<UITexture> ();
		UITexture
			EffUITex = LargeCardEffect.GetComponent<UITexture> ();
		EffUITex.material.SetTexture ("_EffTex", EffTex);
		EffUITex.material.SetTexture ("_MainTex", CardTex.mainTexture);
		EffUITex.material.SetTexture ("_MaskTex", MaskTex.mainTexture);
		EffUITex.GetComponent<UIWidget> ().MakePixelPerfect ();
		EffUITex.SetRect (0, 0, 642, 966);
		EffUITex.GetComponent<UIWidget> ().depth = 23;
		LargeCardEffect.transform.localPosition = Vector3.zero;
		// The card image and mask objects are hidden because the overlay's material already
		// samples their textures.
		LargeCardImg.SetActive(false);
		LargeCardMask.SetActive(false);
		GameObject ParentLargeCard = LargeCard;
		ParentLargeCard.transform.localScale = Vector3.one;
		// Rotates the large card a quarter turn about its z axis.
		ParentLargeCard.transform.localRotation = Quaternion.AngleAxis (90, new Vector3 (0f, 0f, 1.0f));
	}

	/// <summary>
	/// Puts the current card id in place of {0} in the pattern, so "Effect_{0}" with card id "12"
	/// gives "Effect_12".
	/// </summary>
	public static string createPath(string in_path) {
		card_id = GameObject.Find ("CardEffectEdit").GetComponent<CardEffectEdit>().card_id;
		string
			outpath = string.Format (in_path, card_id);
		return outpath;
	}
}
