/*
 * Shows the tutorial break bonus. Start loads a title texture and a story character, then requests
 * TutorialBreakBonus.txt through the layout call. On success, the first entry of the returned JSON
 * list fills three present icons and a message. Any response code moves the state to WAIT, and
 * isOpen is true only then and once both loaders are done. An "End" click runs the close callback
 * at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalreTo.LordeNo;
using LitJson;
using UnityEngine;

public class TutorialBreakBonus : MonoBehaviour
{
	public enum STATE
	{
		STARTUP,
		WAIT
	}

	[SerializeField]
	private AssetBundleLoadUITexture MyTitleTextureLoader;

	[SerializeField]
	private AssetBundleLoadStoryChr MyCharactorStoryChrLoader;

	[SerializeField]
	private ItemIconBase_v2 MyPresent1;

	[SerializeField]
	private ItemIconBase_v2 MyPresent2;

	[SerializeField]
	private ItemIconBase_v2 MyPresent3;

	[SerializeField]
	private UILabel MyMessage;

	private TutorialBreakBonusContainer MyTutorialBreakBonusContainer;

	private STATE MyState;

	private Action MyCloseAction;

	private bool MyCloseFlg;

	public bool isOpen
	{
		get
		{
			if (!MyTitleTextureLoader.isEnd)
			{
				return false;
			}
			if (!MyCharactorStoryChrLoader.isEnd)
			{
				return false;
			}
			if (MyState != STATE.WAIT)
			{
				return false;
			}
			return true;
		}
	}

	public void SetState(Action act)
	{
		MyCloseAction = act;
	}

	public void PressCall_Click(string code)
	{
		if (code == "End")
		{
			_CloseAction();
		}
	}

	private void GetTBBonusInfo()
	{
		// The wait icon covers the request and stops as soon as any response arrives.
		WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("TutorialBreakBonus.txt", delegate(GetLayoutXmlResponse res)
		{
			WaitIcon.Stop();
			switch (res.Rescode)
			{
			case 0:
			{
				// Only the first container is used, and its first three PresentDays entries fill
				// the three icons in order.
				List<TutorialBreakBonusContainer> list = JsonMapper.ToObject<List<TutorialBreakBonusContainer>>(res.XmlData);
				MyTutorialBreakBonusContainer = list.First();
				MyPresent1.Set(MyTutorialBreakBonusContainer.PresentDays[0].Contents, MyTutorialBreakBonusContainer.PresentDays[0].ItemID, MyTutorialBreakBonusContainer.PresentDays[0].Amount);
				MyPresent2.Set(MyTutorialBreakBonusContainer.PresentDays[1].Contents, MyTutorialBreakBonusContainer.PresentDays[1].ItemID, MyTutorialBreakBonusContainer.PresentDays[1].Amount);
				MyPresent3.Set(MyTutorialBreakBonusContainer.PresentDays[2].Contents, MyTutorialBreakBonusContainer.PresentDays[2].ItemID, MyTutorialBreakBonusContainer.PresentDays[2].Amount);
				MyMessage.text = MyTutorialBreakBonusContainer.Message;
				break;
			}
			default:
				// A non-zero result code opens an error popup but still reaches WAIT, leaving the
				// icons and message unset.
				PopupError.Open();
				break;
			}
			MyState = STATE.WAIT;
		}, PopupError.GetHandler(delegate
		{
			// Handed to PopupError.GetHandler, this delegate repeats the whole request, including
			// the wait icon.
			GetTBBonusInfo();
		})));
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
		MyTitleTextureLoader.Load("Campaign/tx_t_tutorial_font");
		MyCharactorStoryChrLoader.Load("Story/Chr/chr001");
		MyCharactorStoryChrLoader.hasFaceNo = 0;
		GetTBBonusInfo();
	}
}
