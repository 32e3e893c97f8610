/*
 * Wraps one BannerSlider on "banner_grid" that slides every 3 time units. init must run before
 * next, prev or onUpdate, since slider starts out null.
 */
using UnityEngine;
using LitJson;

// ここは自力実装
public static class MypageSbanner
{
	public static BannerSlider slider = null;
	
	public static void init()
	{
        slider = new BannerSlider ("banner_grid", 3);

	}

    public static void next() { slider.next(); }
    public static void prev() { slider.prev(); }

    public static void onUpdate()
	{

        slider.onUpdate();

    }
	
}
