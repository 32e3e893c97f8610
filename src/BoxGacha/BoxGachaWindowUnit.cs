/*
 * Per-slot view for the box gacha window. It shows or hides the count label, its frame and the
 * limit icon together, and sets the count text and the icon tint.
 */
using UnityEngine;

namespace BoxGacha
{
	public class BoxGachaWindowUnit : MonoBehaviour
	{
		[SerializeField] private UILabel unitNumText;
		[SerializeField] private GameObject unitNumFrame;
		[SerializeField] private GameObject limitIcon;

		private GameObject cardObj;

		public void SetActive(bool enable)
		{
			unitNumText.gameObject.SetActive(enable);
			unitNumFrame.gameObject.SetActive(enable);
			limitIcon.gameObject.SetActive(enable);
		}

		public void SetUnitNumText(string str)
		{
			unitNumText.text = str;
		}

		public void SetLimitIconVisible(bool enable)
		{
			limitIcon.SetActive(enable);
		}

		public void SetLimitIconColor(Color color)
		{
			limitIcon.GetComponent<UISprite>().color = color;
		}

		public void SetCard(GameObject card)
		{
			// Only one card is kept at a time: the previous object is destroyed before the new one
			// is stored and scaled to 90 percent.
			if(cardObj){
				Destroy(cardObj);
			}
			cardObj = card;
			cardObj.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
		}

		private void Start()
		{
			unitNumText.trueTypeFont = ResourceRetention_Font.Instance.Resource;
		}
	}
}
