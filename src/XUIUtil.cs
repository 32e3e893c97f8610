/*
 * Gathers static helpers for the XUI layer. They estimate the server clock from the stored server
 * time plus locally elapsed time, convert Unix times, open the in-app web view, send a request
 * described by JSON, route a link to either a web page or a menu, and format seconds as hours and
 * minutes. Most of them work through shared singletons such as dataContainer, XUIManager and
 * MainMenu.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using LitJson;

public static class XUIUtil
{
	/// <summary>
	/// Maps DayOfWeek to 0 for Sunday through 6 for Saturday.
	/// </summary>
	private static readonly Dictionary< DayOfWeek, int> mMapDayOfWeek 
	=	new Dictionary< DayOfWeek, int>
		{
			{ DayOfWeek.Sunday		, 0 },
			{ DayOfWeek.Monday		, 1 },
			{ DayOfWeek.Tuesday		, 2 },
			{ DayOfWeek.Wednesday	, 3 },
			{ DayOfWeek.Thursday	, 4 },
			{ DayOfWeek.Friday		, 5 },
			{ DayOfWeek.Saturday	, 6 },
		};

    public static void loadXml( string xml_name )
    {
        XUIManager.getInstance().loadXml( xml_name, false );
    }

	public static DateTime getServerTime()
	{
		// Adds the local seconds elapsed since the server time was received to that server time.
		// For example, server time 1000 received at local time 5000, with local time now 5030,
		// gives the epoch plus 1030 seconds, which is then converted to local time.
		DateTime dt  = UNIX_EPOCH.AddSeconds( dataContainer.GeneralTime + ( dataContainer.getLocalTime() - dataContainer.GetGeneralTimeLocaltime ) );
		return dt.ToLocalTime();
	}

	public static string getServerTimeStr()
	{
		DateTime dt = getServerTime();
		// Fields are not zero-padded, so 9:05:03 renders as "9:5:3".
		return dt.Hour + ":" + dt.Minute + ":" + dt.Second;
	}

	private static readonly DateTime UNIX_EPOCH = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
	public static long getUnixTime( DateTime dt )
	{
		// Converts to UTC first so local and UTC inputs give the same count; fractional seconds
		// are truncated.
		return ( long )( ( dt.ToUniversalTime() - UNIX_EPOCH ).TotalSeconds );
	}

	public static DateTime getDateTimeFromUnixTime( long ut )
	{
	    return UNIX_EPOCH.AddSeconds( ut ).ToLocalTime();
	}

	public static int getServerWeek()
	{
		DateTime date = getServerTime();
		return mMapDayOfWeek[date.DayOfWeek];
	}

    public static void openWebView( string _url )
    {
		_openWebView( _url, "webview_html/event/" );
    }
	
    public static void openNews( string _url )
    {
		_openWebView( _url, "cms/news/webview/" );
    }
	
    public static void _openWebView( string _url, string base_url )
    {
		// The full address is InfoURL, then base_url, then _url. A link sent back from the page
		// switches the main menu and closes the web view only if the switch succeeds.
		GameObject MyWebViewObject = Global.CreateWebViewObject();
		WebViewPopup webView = MyWebViewObject.GetComponent<WebViewPopup>();
		webView
		.Opening(
					new WebViewPopup.InitialState().Set(
														"内部ブラウザ", 
														dataContainer.InfoURL + base_url + _url, 
														()=>{ 
															return;
														}
													).SetReceiver(
														( string link ) =>
														{
															CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
															if( MainMenu.GetInstance().ChangeMenu(link, TopMenu.GetInstance().Manager)){
																webView.Close();
															}
														}
													).SetFullMode(
                				new WebViewPopup.InitialState.CloseButtonInfo( 
                    				(int)( Screen.width * 0.9f ),	//X座標
                    				60,								//Y座標
                    				0 )								//Depth
                						).SetFullModeAction( 
                					new WebViewPopup.InitialState.FullModeAction( 
                						  () => 
                						  { 
											return;
                						  }, 
                						  () => 
                						  { 
											return;
                						  } 
                					) 
                				)
								);
    }

    public static void connect(string _json_data)
    {
		JsonData jsonData = JsonMapper.ToObject(_json_data);
		
		string base_url = dataContainer.BaseURL;
		// A base_url in the JSON overrides the stored BaseURL, while the "url" key is read
		// unconditionally.
		if( jsonData.ContainsKey( "base_url" ) )
		{
			base_url = ( string )jsonData[ "base_url" ];
		}
		
		string url = base_url + "/" + ( string )jsonData[ "url" ];
		// Compression is requested by the mere presence of a "compress" key, whatever its value,
		// and the JSON string passed in is sent as is.
		XUIManager.getInstance().connect( url, _json_data, null, null, jsonData.ContainsKey("compress") );
    }

    public static void jumpTo(string link)
    {
		// Any text containing a run of non-dot characters followed by a dot and at least one more
		// character counts as a URL, as in "news/a.html". A name without a dot, such as "gacha",
		// goes to ChangeMenu instead, and TopNews closes only when the menu actually changes.
		Match isURL = Regex.Match(
									link, 
									"[^" + Regex.Escape(".") + "]+" + Regex.Escape(".") + ".+" 
									);
        if (isURL.Success)
        {
            openWebView(link);
        }
		else 
		{
			if( MainMenu.GetInstance().ChangeMenu( link ) ){ TopNews.close(); }
		}
    }

    public static string createTimeStrHI(long time)
    {
        if (time <= 0)
            return string.Empty;

        // 返ってくるのは秒単位なので
        // 時間単位と分単位にそれぞれえ変える
        // ※小数点以下切り上げ
        long h = (long)Math.Floor((double)time / 3600);
        long ss = time - h * 3600;
        long m = (long)Math.Ceiling((double)ss / 60);

        return string.Format("{0:D2}:{1:D2}", h, m);
    }
	
    public static string getDeviceId()
    {
        // Returns a fixed "0" rather than reading any device id.
        return "0";
    }
	
    public static string getConst( string group, string id )
    {
        return XUIManager.getInstance().getConst().get( group, id );
    }
}
