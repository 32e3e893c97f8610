/*
 * Shows one limited campaign entry from the first-login data. SetState picks entry num, loads its
 * image under "Campaign/" and shows its message, while Start loads a story character. isOpen turns
 * true once that character has loaded. An "End" click runs the close callback at most once.
 */
using System;
using LitJson.CalreTo;
using UnityEngine;

public class CampaignBonusPrefab : MonoBehaviour
{
	[SerializeField]
	private AssetBundleLoadUITexture MyWindow;

	[SerializeField]
	private AssetBundleLoadStoryChr MyStoryChr;

	[SerializeField]
	private UILabel MyMessage;

	private Action MyCloseAction;

	private bool MyCloseFlg;

	public bool isOpen
	{
		get
		{
			if (!MyStoryChr.isEnd)
			{
				return false;
			}
			return true;
		}
	}

	public void SetState(int num, Action act)
	{
		MyCloseAction = act;
		// When the list or entry is missing, the message is blanked and no window texture is
		// loaded.
		if (dataContainer.FirstLoginData.limited_campaign == null || dataContainer.FirstLoginData.limited_campaign[num] == null)
		{
			MyMessage.text = string.Empty;
		}
		else
		{
			MyWindow.Load("Campaign/" + dataContainer.FirstLoginData.limited_campaign[num].image_url);
			MyMessage.text = dataContainer.FirstLoginData.limited_campaign[num].message;
		}
	}

	public void PressCall_Click(string code)
	{
		if (code == "End")
		{
			_CloseAction();
		}
	}

	private void _CloseAction()
	{
		if (!MyCloseFlg)
		{
			MyCloseAction();
			MyCloseFlg = true;
		}
	}

	private void Start()
	{
		MyStoryChr.Load("Story/Chr/chr001");
	}
}
