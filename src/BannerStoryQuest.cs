/*
 * A Banner whose prefab adds a countdown label showing the time left in hours and minutes.
 * GetInstance loads and instantiates the prefab, Load hides the label, and View starts a per-frame
 * coroutine that shows the label until the limit given to SetLimit runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BannerStoryQuest : Banner
{
	[SerializeField]
	private UILabel	m_Time;

	/// <summary>
	/// m_Start is subtracted from whole seconds of Time.realtimeSinceStartup, so it must be on that
	/// clock, and SetLimit must run before View.
	/// </summary>
	private long	m_Start;
	private long	m_Limit;

	public static BannerStoryQuest GetInstance(Transform parent)
	{
		string prefabPath = "Prefabs/MyPage/Common/" + "BannerStoryQuest";
		BannerStoryQuest prefab = Resources.Load<BannerStoryQuest>(prefabPath);
		BannerStoryQuest instance = Instantiate(prefab, Vector3.zero, Quaternion.identity);
		if (parent != null)
		{
			instance.transform.SetParent(parent, false);
		}

		return instance;
	}
    
	public override void Load(string url, string[] deco_url, Action click, LitJson.CalreTo.EventQuestContainer event_data)
    {
		this.m_Time.gameObject.SetActive(false);
		base.Load(url, deco_url, click, event_data);
	}

	public override void View(float scale)
    {
		base.View(scale);
		this.StartCoroutine(this.UpdateTime());
    }

	public void SetScaleMode(int mode)
	{
		// Only modes 0 and 1 change the label; other values leave it as it is.
		if (mode == 0)
		{
			this.m_Time.fontSize = 20;
			this.m_Time.transform.localPosition = new Vector3(189, -57, 0);
		}
		if (mode == 1)
		{
			this.m_Time.fontSize = 22;
			this.m_Time.transform.localPosition = new Vector3(208, -63, 0);
		}
	}

	public void SetLimit(long start, long limit)
	{
		m_Start = start;
		m_Limit = limit;
	}

	private IEnumerator UpdateTime()
	{
		this.m_Time.gameObject.SetActive(true);

		var now_limit = m_Limit;
		// With m_Limit at 0 or less the loop is skipped and the label is hidden again at once.
		while (now_limit > 0)
		{
			long now = (long)Time.realtimeSinceStartup;
			long delta = now - m_Start;
			now_limit = m_Limit - delta;
			m_Time.text = GetLimitStr(now_limit);
			yield return null;
		}

		this.m_Time.gameObject.SetActive(false);
	}

	private string GetLimitStr(long second)
	{
		TimeSpan time_span = new TimeSpan(0, 0, (int)second);
		int minute = time_span.Minutes;
		if (time_span.Seconds > 0)
		{
			minute = Math.Max(minute, 1);
		}
		// Only hours and minutes are shown, so 3725 seconds reads as 01:02 and whole days are
		// counted into the hours.
		string time_str = string.Format("{0:D2}:{1:D2}", (int)time_span.TotalHours, minute);
		return time_str;
	}

	private void OnDestory()
	{
		this.StopAllCoroutines();
	}
}
