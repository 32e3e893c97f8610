/*
 * Plays a comeback login bonus from the first cb_login_bonus entry. Start reads current_day as
 * today's zero-based slot and fills the bonus row, today's reward, tomorrow's reward and the
 * index-6 reward with their messages. It also marks earlier days as collected. The public step
 * methods AnimationGet, FaceChange, CheckEnd_6day, CheckEnd_7day and CallEnd drive the later
 * stages, and CallEnd reveals the end collider. An "End" or "Skip" click runs the close callback
 * at most once.
 */
using System;
using LitJson;
using UnityEngine;

public class ComeBackPrefab : MonoBehaviour
{
	[SerializeField]
	private BoxCollider MyEndCollider;

	[SerializeField]
	private Animator animeRoot;

	[SerializeField]
	private Animator animeToday;

	[SerializeField]
	private Animator animeTommorow;

	[SerializeField]
	private Animator anime7day;

	[SerializeField]
	private AssetBundleLoadStoryChr MyStoryChr;

	[SerializeField]
	private PresentItemFrameBase_v2[] MyDayItem;

	[SerializeField]
	private PresentItemFrameBase_v2 MyTodayItem;

	[SerializeField]
	private PresentItemFrameBase_v2 MyTommorowItem;

	[SerializeField]
	private PresentItemFrameBase_v2 My7DayItem;

	[SerializeField]
	private Animator[] animeDayGet;

	[SerializeField]
	private UILabel labelToday;

	[SerializeField]
	private UILabel labelTommorow;

	[SerializeField]
	private UILabel label7day;

	/// <summary>
	/// Today's zero-based slot from current_day. Slots before it are already collected, and index 6
	/// is the last day the code addresses.
	/// </summary>
	private int MyNumDay;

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

	public void SetState(Action act)
	{
		MyCloseAction = act;
	}

	public void PressCall_Click(string code)
	{
		if (code == "End" || code == "Skip")
		{
			_CloseAction();
		}
	}

	public void FaceChange()
	{
		MyStoryChr.hasFaceNo = 1;
	}

	public void AnimationGet()
	{
		// Shows and plays today's stamp. Start showed the earlier stamps with their Animator
		// stopped.
		animeDayGet[MyNumDay].gameObject.SetActive(value: true);
		animeDayGet[MyNumDay].enabled = true;
	}

	public void CheckEnd_7day()
	{
		// With today at index 6 there is no next day, so the root, tomorrow and day-7 animations
		// stop and the end collider appears.
		if (MyNumDay >= 6)
		{
			animeRoot.enabled = false;
			animeTommorow.gameObject.SetActive(value: false);
			animeTommorow.enabled = false;
			anime7day.gameObject.SetActive(value: false);
			anime7day.enabled = false;
			CallEnd();
		}
	}

	public void CheckEnd_6day()
	{
		// At index 5, tomorrow is already the last day, so only the separate day-7 teaser is
		// dropped before ending.
		if (MyNumDay >= 5)
		{
			animeRoot.enabled = false;
			anime7day.gameObject.SetActive(value: false);
			anime7day.enabled = false;
			CallEnd();
		}
	}

	public void CallEnd()
	{
		MyEndCollider.gameObject.SetActive(value: true);
	}

	private void _CloseAction()
	{
		if (!MyCloseFlg)
		{
			MyCloseAction();
			MyCloseFlg = true;
		}
	}

	private void Awake()
	{
		// Hides every stamp and the end collider so that Start reveals only the collected days.
		for (int i = 0; i < animeDayGet.Length; i++)
		{
			animeDayGet[i].gameObject.SetActive(value: false);
			animeDayGet[i].enabled = false;
		}
		MyEndCollider.gameObject.SetActive(value: false);
	}

	private void Start()
	{
		MyStoryChr.Load("Story/Chr/chr001");
		MyNumDay = dataContainer.FirstLoginData.cb_login_bonus[0].current_day;
		// A current_day of 3 shows stamps 0 to 2 as static, already-collected marks.
		for (int i = 0; i < MyNumDay; i++)
		{
			animeDayGet[i].gameObject.SetActive(value: true);
			animeDayGet[i].enabled = false;
		}
		for (int j = 0; j < MyDayItem.Length; j++)
		{
			MyDayItem[j].Set(dataContainer.FirstLoginData.cb_login_bonus[0].bonus_list[j]);
		}
		MyTodayItem.Set(dataContainer.FirstLoginData.cb_login_bonus[0].bonus_list[MyNumDay]);
		// message1 is a format string whose {0} receives today's item name.
		labelToday.text = string.Format(dataContainer.FirstLoginData.cb_login_bonus[0].bonus_list[MyNumDay].message1, dataContainer.FirstLoginData.cb_login_bonus[0].bonus_list[MyNumDay].name);
		// Tomorrow's line needs index MyNumDay + 1, so it is filled only up to index 5. The
		// index-6 line below is filled only while it is still at least two days away (index below
		// 5).
		if (MyNumDay < 6)
		{
			MyTommorowItem.Set(dataContainer.FirstLoginData.cb_login_bonus[0].bonus_list[MyNumDay + 1]);
			labelTommorow.text = string.Format(dataContainer.FirstLoginData.cb_login_bonus[0].bonus_list[MyNumDay].message2, dataContainer.FirstLoginData.cb_login_bonus[0].bonus_list[MyNumDay + 1].name);
		}
		if (MyNumDay < 5)
		{
			My7DayItem.Set(dataContainer.FirstLoginData.cb_login_bonus[0].bonus_list[6]);
			label7day.text = string.Format(dataContainer.FirstLoginData.cb_login_bonus[0].bonus_list[MyNumDay].message3, dataContainer.FirstLoginData.cb_login_bonus[0].bonus_list[6].name);
		}
	}
}
