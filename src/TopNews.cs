/*
 * Drives the top-news screen that takes the place of the main menu: init shows it and loads its
 * XUI layouts, and close hides it, destroys those layouts, refreshes the unread badge and runs the
 * optional close callback. A banner slider, built by initBanner, moves a highlight marker across a
 * row of page marks; onUpdateBanner, next and prev need initBanner to have run first. Read state
 * is kept in the static news_list, filled lazily from the user's server-side read list by
 * isReadNews and set by ReadNews, and updateNumNew turns it into the badge count. isUpdatedNews
 * compares the current update stamps with cached copies to decide whether the news is new.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CalreTo.LordeNo;
using UnityEngine;

public class TopNews : MonoBehaviour
{
	public static bool is_startup = false;

	public static BannerSlider slider = null;

	public static UIGrid grid_mark = null;

	public static GameObject grid_mark_on = null;

	/// <summary>
	/// News id to read flag: true means read. Entries are added only by isReadNews and ReadNews, so
	/// the badge counts only ids that one of them has seen.
	/// </summary>
	public static Dictionary<int, bool> news_list = new Dictionary<int, bool>();

	public static GameObject noticeObject;

	public static GameObject mTopNews = null;

	public static GameObject mMainMenu = null;

	public static System.Action onClose = null;

	public static void init(System.Action _onClose = null)
	{
		TopNews.onClose = _onClose;
		// GameObject.Find only finds active objects, but transform.Find also reaches an inactive
		// child, so the TopNews panel can be found while it is hidden.
		TopNews.mTopNews = GameObject.Find("FrontmostScreen_55").transform.Find("TopNews").gameObject;
		if (TopNews.mTopNews == null)
		{
			return;
		}
		TopNews.mMainMenu = GameObject.Find("MainMenu");
		// If the main menu is missing, nothing is shown or loaded, but onClose and mTopNews are
		// already set.
		if (TopNews.mMainMenu == null)
		{
			return;
		}
		TopNews.mTopNews.SetActive(true);
		TopNews.mMainMenu.SetActive(false);
		XUIManager.getInstance().loadXml("XUI/full_banner/FullBanner.xml", false);
		XUIManager.getInstance().loadXml("XUI/top_news/TopBanner.xml", false);
		XUIManager.getInstance().loadXml("XUI/top_news/TopNews.xml", false);
	}

	/// <summary>
	/// Leaves the news screen for the my-page screen: it closes first, so onClose runs before the
	/// my-page banners load.
	/// </summary>
	private void OnClick()
	{
		TopNews.close();
		XUIManager.getInstance().loadXml("XUI/mypage_sbanner/MypageSbanner.xml", false);
		XUIManager.getInstance().loadXml("XUI/mypage_lbanner/MypageLbanner.xml", false);
		MiddleCard.attachEffect(dataContainer.UserBase.leader_card_id, dataContainer.UserBase.upgrade_level);
	}

	public static void initBanner()
	{
		TopNews.grid_mark = GameObject.Find("top_banner_mark_grid").GetComponent<UIGrid>();
		TopNews.grid_mark_on = GameObject.Find("top_banner_mark_on");
		// Called by the slider with the current page index. It centres the mark grid on its parent
		// and puts the "on" marker over mark idx. For example, 4 marks with a cellWidth of 30 give
		// num = 60, so the grid sits at x = -60.
		System.Action<int> bannerChange = delegate(int idx)
		{
			if (TopNews.grid_mark == null || TopNews.grid_mark_on == null || TopNews.grid_mark.GetChild(idx) == null)
			{
				return;
			}
			int size = TopNews.grid_mark.GetChildList().size;
			float num = size * TopNews.grid_mark.GetComponent<UIGrid>().cellWidth / 2f;
			TopNews.grid_mark.transform.localPosition = new Vector3(-num, 0f, 0f);
			Vector3 position = TopNews.grid_mark.GetChild(idx).position;
			// Uses world positions, so the marker lands on the mark even when the two objects have
			// different parents.
			TopNews.grid_mark_on.transform.position = new Vector3(position.x, position.y, position.z);
		};
		TopNews.slider = new BannerSlider("top_banner_grid", 3L, bannerChange);
	}

	public static void onUpdateBanner()
	{
		TopNews.slider.onUpdate();
	}

	public static void next()
	{
		TopNews.slider.next();
	}

	public static void prev()
	{
		TopNews.slider.prev();
	}

	public static void close()
	{
		// The teardown runs only while the panel is shown, so calling close twice does not hide
		// the menu or destroy layouts twice. onClose still runs on every call.
		if (TopNews.mTopNews != null && TopNews.mTopNews.activeInHierarchy)
		{
			TopNews.mMainMenu.SetActive(true);
			TopNews.mTopNews.SetActive(false);
			// Each layout is destroyed under its plain name and its underscore-prefixed name.
			XUIManager.getInstance().destroy("XUI/top_news/_TopNews.xml");
			XUIManager.getInstance().destroy("XUI/top_news/TopNews.xml");
			XUIManager.getInstance().destroy("XUI/top_news/_TopBanner.xml");
			XUIManager.getInstance().destroy("XUI/top_news/TopBanner.xml");
			XUIManager.getInstance().destroy("XUI/full_banner/_FullBanner.xml");
			XUIManager.getInstance().destroy("XUI/full_banner/FullBanner.xml");
			TopNews.updateNumNew();
			// Copies the badge value that updateNumNew just set, so NumNotice matches the unread
			// count shown.
			dataContainer.NumNotice = TopNews.noticeObject.transform.GetChild(0).GetChild(0).GetComponent<AtlasNumber>().m_Value;
		}
		if (TopNews.onClose != null)
		{
			TopNews.onClose();
		}
	}

	public static bool isActive
	{
		get
		{
			// Checks activeSelf, while close checks activeInHierarchy. The two differ when a
			// parent is inactive.
			return !(TopNews.mTopNews == null) && TopNews.mTopNews.gameObject.activeSelf;
		}
	}

	public static void updateNumNew()
	{
		GameObject gameObject = TopNews.noticeObject;
		if (gameObject == null)
		{
			return;
		}
		int num = 0;
		// Counts false entries. For example, {1: true, 2: false, 3: false} gives 2, so the badge
		// shows 2.
		foreach (KeyValuePair<int, bool> current in TopNews.news_list)
		{
			if (!current.Value)
			{
				num++;
			}
		}
		if (num > 0)
		{
			gameObject.transform.GetChild(0).gameObject.SetActive(true);
			gameObject.transform.GetChild(0).GetChild(0).GetComponent<AtlasNumber>().m_Value = num;
		}
		else
		{
			gameObject.transform.GetChild(0).gameObject.SetActive(false);
			gameObject.transform.GetChild(0).GetChild(0).GetComponent<AtlasNumber>().m_Value = 0;
		}
	}

	/// <summary>
	/// Returns 1 for read and 0 for unread, as an int rather than a bool. int.Parse throws on an id
	/// that is not numeric.
	/// </summary>
	public static int isReadNews(string _news_id)
	{
		int num = int.Parse(_news_id);
		if (TopNews.news_list.ContainsKey(num))
		{
			if (TopNews.news_list[num])
			{
				return 1;
			}
			return 0;
		}
		else
		{
			// With no user data loaded, the news counts as read and nothing is cached.
			if (dataContainer.UserBase == null)
			{
				return 1;
			}
			for (int i = 0; i < dataContainer.UserBase.read_news_list.Length; i++)
			{
				if (dataContainer.UserBase.read_news_list[i] == num)
				{
					// The result is cached either way, so later calls, and updateNumNew, skip the
					// scan.
					TopNews.news_list[num] = true;
					return 1;
				}
			}
			TopNews.news_list[num] = false;
			return 0;
		}
	}

	public static void jumpTo(string link)
	{
		XUIUtil.jumpTo(link);
		// The pattern needs at least one non-dot character, a dot, then at least one more
		// character anywhere in the link. "a.b" matches and keeps the screen open, while a link
		// with no dot closes it after the jump.
		Match match = Regex.Match(link, "[^" + Regex.Escape(".") + "]+" + Regex.Escape(".") + ".+");
		if (!match.Success)
		{
			TopNews.close();
		}
	}

	public static void ReadNews(string _news_id)
	{
		int num = int.Parse(_news_id);
		// flag stays true only when the id is not yet in the server-side read list. Only then does
		// the server get a ReadNews request.
		bool flag = true;
		for (int i = 0; i < dataContainer.UserBase.read_news_list.Length; i++)
		{
			if (dataContainer.UserBase.read_news_list[i] == num)
			{
				flag = false;
				break;
			}
		}
		// Marked read locally before the request, whether or not the request is sent or succeeds.
		TopNews.news_list[num] = true;
		if (flag)
		{
			XUIElement lastClickElement = XUIManager.getInstance().getLastClickElement();
			// Hides the "new" mark on the element that was just clicked, which is taken to be the
			// news entry that called this method.
			Transform transform = lastClickElement.GameObject.transform.FindChild("top_news_new");
			if (transform != null)
			{
				transform.gameObject.SetActive(false);
			}
			dataContainer.Cm.setTask(dataContainer.Con.ReadNews(num, delegate(ReadNewsResponse ReadNewsRes)
			{
			}, null, null, null));
		}
		// Opens the page named after the parsed id. For example, "42" opens "42.html", so leading
		// zeros in the id are dropped.
		XUIUtil.openNews(num + ".html");
	}

	/// <summary>
	/// Returns true when any of the three update stamps, or the day, differs from its cached copy
	/// or has no copy. The cache is always overwritten afterwards, so a second call with unchanged
	/// values returns false.
	/// </summary>
	public static bool isUpdatedNews()
	{
		bool result = false;
		// Only the day of the month is kept, for example "5", not the full date.
		string today = string.Empty + XUIUtil.getServerTime().Day;
		string newsUpdateTime = XUIManager.getInstance().getConst().get("news_update", "news_update_time");
		string topBannerUpdateTime = XUIManager.getInstance().getConst().get("news_update", "top_banner_update_time");
		string fullBannerUpdateTime = XUIManager.getInstance().getConst().get("news_update", "full_banner_update_time");
		string cachedDay = XUICache.LoadCacheString(XUICache.getCacheFilePath() + "/update_news/check_day.dat");
		string cachedNewsTime = XUICache.LoadCacheString(XUICache.getCacheFilePath() + "/update_news/news_update_time.dat");
		string cachedTopBannerTime = XUICache.LoadCacheString(XUICache.getCacheFilePath() + "/update_news/update_top_banner_time.dat");
		string cachedFullBannerTime = XUICache.LoadCacheString(XUICache.getCacheFilePath() + "/update_news/update_full_banner_time.dat");
		if (cachedNewsTime == null || cachedTopBannerTime == null || cachedFullBannerTime == null || cachedDay == null)
		{
			result = true;
		}
		if (!newsUpdateTime.Equals(cachedNewsTime) || !topBannerUpdateTime.Equals(cachedTopBannerTime) || !fullBannerUpdateTime.Equals(cachedFullBannerTime) || !today.Equals(cachedDay))
		{
			result = true;
		}
		XUICache.saveCacheString(XUICache.getCacheFilePath() + "/update_news/check_day.dat", string.Empty + today);
		XUICache.saveCacheString(XUICache.getCacheFilePath() + "/update_news/news_update_time.dat", newsUpdateTime);
		XUICache.saveCacheString(XUICache.getCacheFilePath() + "/update_news/update_top_banner_time.dat", topBannerUpdateTime);
		XUICache.saveCacheString(XUICache.getCacheFilePath() + "/update_news/update_full_banner_time.dat", fullBannerUpdateTime);
		return result;
	}

	/// <summary>
	/// Scrolls the news list back to its start once it has loaded. The method does nothing if the
	/// list is not present.
	/// </summary>
	public static void onNewsComplete()
	{
		GameObject gameObject = GameObject.Find("top_news_slider");
		if (gameObject == null)
		{
			return;
		}
		gameObject.GetComponent<UIScrollView>().ResetPosition();
	}
}
