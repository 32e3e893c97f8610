/*
 * Fills one product row from a card's master data: a face icon, five labels, a row of star
 * sprites, and the explanation button's action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson.CalreTo;

public class ProductNode : MonoBehaviour 
{
	public const string PrefabPath = "Prefabs/MyPage/Loto/ProductNode";

	[SerializeField] FaceIcon m_Prefab;

	[SerializeField] OnClickCallAction explanationButton;

	FaceIcon m_FaceIcon;
	
	[SerializeField] List<UILabel> m_Labels = new List<UILabel>();
	
	[SerializeField] List<UISprite> m_Stars = new List<UISprite>();
	

	public void Set(MasterCardContainer gacha_data , Action act)
	{
		explanationButton.m_Action = act;
		// The button action is assigned before this check, so a null card still updates the button
		// but leaves the icon, labels and stars unchanged.
		if (gacha_data == null)
		{
			return;
		}

		// The icon is created once per node and reused on later Set calls.
		if (m_FaceIcon == null)
		{
			m_FaceIcon = GameObject.Instantiate(m_Prefab);
			m_FaceIcon.transform.parent = transform;
			m_FaceIcon.transform.localScale = Vector2.one;

			m_FaceIcon.transform.localPosition = new Vector3(-350f , 0f , 0f);

		}

		m_FaceIcon.Set(gacha_data.card_id , gacha_data.elementType , gacha_data.army_type , 0, -1, false, 0);
		m_Labels[0].text = gacha_data.name_f;
		m_Labels[1].text = gacha_data.card_name;
		m_Labels[2].text = gacha_data.base_hp.ToString();
		m_Labels[3].text = gacha_data.base_attack.ToString();
		m_Labels[4].text = gacha_data.base_defense.ToString();

		int num = gacha_data.gacha_rarity;

		for (int i = 0; i < m_Stars.Count; i++)
		{
			// The number of lit stars is gacha_rarity plus one, capped by m_Stars.Count. For
			// example, rarity 2 with five sprites lights stars 0 to 2 and hides 3 and 4.
			if(i < (num + 1))
			{
				m_Stars[i].gameObject.SetActive(true);
			}
			else
			{
				m_Stars[i].gameObject.SetActive(false);
			}
		}
	}

}
