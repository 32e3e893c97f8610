/*
 * Provides the data and I/O pieces of a UI layout system. It holds dictionary-based elements and
 * grouped string constants loaded from XML, keeps a file cache in Unity's temporary cache folder,
 * runs a coroutine that posts an enciphered request and returns decoded text, and loads textures
 * from local files, asset bundles or the web. XUIResource.getInstance reads an element's keys to
 * pick a source, and loadResource runs as a coroutine that sets Progress. isLoad tells the caller
 * when to start or restart it. Web images go through XUICache, which masks the leading bytes of
 * each stored file and deletes files once they are fourteen days old.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System;
using Ionic.Zlib;

using LitJson.CalreTo;

///--------------------------------------------------------------------------------------
/// <summary>
/// XUIElementクラス
/// <para>
/// XUI要素
/// </para>
/// </summary>
///--------------------------------------------------------------------------------------
public class XUIElement : Dictionary<string, object>
{

	/// <summary>
	/// 要素の作成段階を表します。
	/// </summary>
	public enum PROGSTAT
	{
		/// <summary>
		/// CREATE is 0, so a new element's Progress starts here, and REGISTERED below is another
		/// name for the same value.
		/// </summary>
		CREATE,
		BEGIN,
		WAIT,
		SUCCESS,
		ERROR,
		// 登録直後（生成時の既定値）
		REGISTERED = CREATE,
	}

    public GameObject	GameObject;
    public XUIElement	Parent;
	public string		Type;
	/// <summary>
	/// The constructor never sets this, so it stays at its default, CREATE (also REGISTERED).
	/// </summary>
	public PROGSTAT		Progress;
	
	///--------------------------------------------------------------------------------------
	/// <summary>
	///		父ノードを設定する。
	/// </summary>
	///--------------------------------------------------------------------------------------
    public XUIElement(XUIElement parent)
	{
		Parent = parent;
    }
}

///--------------------------------------------------------------------------------------
/// <summary>
/// XUIConstクラス
/// <para>
/// XUI定数
/// </para>
/// </summary>
///--------------------------------------------------------------------------------------
public class XUIConst : Dictionary<string, object>
{

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		XUI要素を初期化する。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public XUIConst()
	{
	}

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		XML文字列からXUI要素に変換する。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public void loadXml(string name, string xml)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		if(ContainsKey(name)) {
			dict = (Dictionary<string, object>)this[name];
		}
		XmlDocument xmlDoc = new XmlDocument();	
		XmlReaderSettings xs = new XmlReaderSettings();
		// Comment nodes are dropped while reading, so they never reach the cast to XmlElement
		// below.
		xs.IgnoreComments = true;

		XmlReader xr = XmlReader.Create(new StringReader(xml), xs);
		if(xr == null) { 
			Debug.Log("load xml failed : " + xml);
			return; 
		}
		// Skips the declaration and leading whitespace so that ReadNode returns the root element
		// with its whole subtree.
		xr.MoveToContent();
		XmlNode root = xmlDoc.ReadNode(xr);
		// Each child element of the root becomes one constant, stored under the group given by
		// name: its id attribute is the key and its InnerText the value. Example: <item
		// id="title">Hello</item> loaded with name "menu" makes get("menu", "title") return
		// "Hello".
		for(int i = 0; i < root.ChildNodes.Count; i++) {
			// The cast expects every child to be an element; a child of another node type would
			// throw InvalidCastException.
			XmlElement node = (XmlElement)root.ChildNodes[i];
			XmlAttributeCollection attriColl  = node.Attributes;
			string nodename = null;
			foreach(XmlAttribute attr in attriColl) {
				if(attr.Name == "id") {
					nodename = attr.InnerText;
					break;
				}
			}
			// Children without an id attribute are skipped, and a repeated id overwrites the
			// earlier value.
			if(nodename != null) {
				this.set(name, nodename, node.InnerText);
			}
		}
	}

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		指定した名前の定数を設定する。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public void set(string group_name, string name, string value)
	{
		Dictionary<string, object> dict = null;
		if(ContainsKey(group_name)) {
			dict = (Dictionary<string, object>)this[group_name];
		}
		else {
			// Creates the group on first use so that the lookup below always finds a dictionary.
			this[group_name] = new Dictionary<string, object>();
		}
		Dictionary<string, object>  grp_dict = (Dictionary<string, object>)this[group_name];
		// A value already stored under the same name is replaced.
		grp_dict[name] = value;
	}

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		指定した名前の定数を取得する。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public string get(string group_name, string name)
	{
		string ret = null;
		// A missing group or name gives string.Empty rather than null, so callers cannot tell a
		// missing constant from an empty one.
		if(!ContainsKey(group_name)) {
			return string.Empty;
		}
		Dictionary<string, object> dict2 = (Dictionary<string, object>)this[group_name];
		if(!dict2.ContainsKey(name)) {
			return string.Empty;
		}
		// The cast expects a string, which holds for every value stored through set.
		ret = (string)dict2[name];
		return ret;
	}

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		指定したグループの定数を辞書で取得する。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public Dictionary<string, object> getGroup(string group_name)
	{
		Dictionary<string, object> ret;
		// The empty dictionary for a missing group is not stored, so adding to it does not create
		// the group. For an existing group the live inner dictionary is returned, and changes to
		// it show up in get.
		if(!ContainsKey(group_name)) {
			return new Dictionary<string, object>();
		}
		ret = (Dictionary<string, object>)this[group_name];
		return ret;
	}
};

///--------------------------------------------------------------------------------------
/// <summary>
/// XUICacheクラス
/// <para>
/// XUIキャッシュ
/// </para>
/// </summary>
///--------------------------------------------------------------------------------------
public static class XUICache
{
	// キャッシュを削除する日数。
	private const int DELETE_CACHE_DAY	= 14;

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		指定したキャッシュファイルを削除する。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public static bool deleteCache(string path)
	{
		// Returns true only when the file existed, was at least DELETE_CACHE_DAY whole days old,
		// and was deleted. Example: a file written 20 days ago gives Days = 20, which is not below
		// 14, so it is deleted. One written 13 days and 23 hours ago gives Days = 13 and is kept.
		if(!File.Exists(path)) {
			return false;
		}
		DateTime last_mod = File.GetLastWriteTime(path);
		DateTime now = System.DateTime.Now;
		if((now - last_mod).Days < DELETE_CACHE_DAY) {
			return false;
		}
		try {
			File.Delete(path);
			Debug.Log("XUICache : deleteCache : deleted : " + path);
		}
		catch(IOException e) {
			Debug.Log(e);
			return false;
		}
		return true;
	}

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		キャッシュのファイルパスをHTTP互換で取得する。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public static string getCacheHttpPath()
	{
		return "file://" + Application.temporaryCachePath;
	}

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		キャッシュのファイルパスを取得する。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public static string getCacheFilePath()
	{
		return Application.temporaryCachePath;
	}

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		バイナリ配列をキャッシュに保存する。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public static void saveCacheBytes(string path, byte[] data)
	{
		// The directory is everything before the last slash. A path with no slash is silently not
		// saved.
		int index = path.LastIndexOf("/");
		if(index.Equals(-1)) {
			return;
		}
		string cache_dir = path.Substring(0, index);
		if(!Directory.Exists(cache_dir)) {
			Directory.CreateDirectory(cache_dir);
		}
		// Any old file is removed first, then FileMode.Create writes it again through a 40960-byte
		// buffer.
		if(File.Exists(path)) {
			File.Delete(path);
		}
		try {
			FileStream stream1 = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None, 40960);
			BinaryWriter writer1 = new BinaryWriter(stream1);

			writer1.Write(data);
			writer1.Close();
		}
		catch(Exception e) {
			// Write errors are only logged, so the caller gets no signal that nothing was saved.
			Debug.Log(e);
		}
	}

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		文字列をキャッシュに保存する。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public static void saveCacheString(string path, string data)
	{
		// Stores the text as UTF-8, which is the encoding LoadCacheString decodes with.
		XUICache.saveCacheBytes(path, System.Text.Encoding.UTF8.GetBytes(data));
	}

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		キャッシュからバイナリ配列を読み込む。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public static byte[] LoadCacheBytes(string path)
	{
		// A missing file gives an empty array, whereas LoadCacheString gives null.
		if(!File.Exists(path)) {
			return new byte[0];
		}
		byte[] data = null;
		FileStream fstream	= new FileStream(path, FileMode.Open, FileAccess.Read);
		// The whole file is read in one call, with its length taken from the stream and cast to
		// int.
		int length			= (int)fstream.Length;
		BinaryReader reader	= new BinaryReader(fstream);
		data				= reader.ReadBytes(length);
		reader.Close();
		return data;
	}

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		キャッシュから文字列を読み込む。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public static string LoadCacheString(string path)
	{
		// Returns null for a missing file; otherwise the whole file is read and decoded as UTF-8.
		if(!File.Exists(path)) {
			return null;
		}
		byte[] data = null;
		FileStream fstream	= new FileStream(path, FileMode.Open, FileAccess.Read);
		int length			= (int)fstream.Length;
		BinaryReader reader	= new BinaryReader(fstream);
		data				= reader.ReadBytes(length);
		reader.Close();
		return System.Text.Encoding.UTF8.GetString(data);
	}
};

///--------------------------------------------------------------------------------------
/// <summary>
/// XUIConnecterクラス
/// <para>
/// サーバへの接続を行う。
/// </para>
/// </summary>
///--------------------------------------------------------------------------------------
public class XUIConnecter
{
	// 展開バッファサイズ
	private const int DECOMPRESS_BUF_SIZE		= 512000;
	
	private string		url;
	private Action<string>	success;
	private Action		error;
	private	bool		isCompress;
	private string		json_param;

	/// <summary>
	/// True from the start of connect until the response has arrived, and cleared before any
	/// callback runs.
	/// </summary>
	public bool			isConnecting;

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		XUIConnecterの初期化を行う。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public XUIConnecter(string _url, string _json_param, Action<string> _success, Action _error, bool _isCompress)
	{
		url					= _url;
		success				= _success;
		error				= _error;
		isCompress			= _isCompress;
		json_param			= _json_param;
		isConnecting		= false;
	}

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		サーバ接続を行う。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public IEnumerator connect()
	{
		this.isConnecting = true;
		WWWForm form = new WWWForm();
		// A fresh token is made for each request; it is sent in the token header and appended to
		// the shared key that enciphers the body.
		string token = dataContainer.Con.GeneratePassword(8);
		Dictionary<string, string> headers = form.headers;
		headers["session_id"] = dataContainer.Con.getSessionId();
		headers["cryptflag"] = "1";
		headers["token"]	= token;
		headers["client_version"] = dataContainer.Con.getClientVersion();

		headers["server_ver"] = dataContainer.Con.getServerVersion();

		// RC4暗号化を行う
		if(json_param != null  &&  json_param != string.Empty)
		{
			// The JSON is turned into UTF-8, enciphered in place with the shared key followed by
			// this request's token, and Base64-encoded into the body field. When the JSON is null
			// or empty, the form has no body field.
			byte[] bin = System.Text.Encoding.UTF8.GetBytes(json_param);
			RC4Util.Cipher(ref bin, dataContainer.Con.getSharedKey() + token);

			// エンコード64で変換を行う
			string base64 = System.Convert.ToBase64String(bin);
			form.AddField("body", base64);
		}
		// Passing form.headers back keeps the content type the form chose together with the custom
		// headers added above.
		WWW mWWW = new WWW(url, form.data, headers);

		// 通信が完了するまで待機する
		while(!mWWW.isDone) {
			yield return null;
		}
		this.isConnecting = false;

		// ネットワークエラー処理
		if(mWWW.error != null && mWWW.error != string.Empty) {
			// A transport error calls error and never success.
			Debug.Log(mWWW.error);
			if(error != null)
				error();
		}

		else if(mWWW.text == null) {

			// 通信エラー
			if(error != null)
			{
				error();
			}
		}
		else {
			string mText = null;

			// エンコード64と暗号化を解除する
			if(!isCompress) {
				// Uncompressed replies are read as UTF-8 Base64 text from the raw bytes, then
				// deciphered with the shared key alone, without the request token.
				mText = System.Text.Encoding.UTF8.GetString(mWWW.bytes);
				byte[] binBefore = System.Convert.FromBase64String(mText);
				RC4Util.Cipher(ref binBefore, dataContainer.Con.getSharedKey());
				mText = System.Text.Encoding.UTF8.GetString(binBefore);
			}

			// zlibで展開を解除する
			else {
				// Compressed replies are Base64-decoded from the text and then inflated with zlib.
				// Only one Read of at most DECOMPRESS_BUF_SIZE (512000) decoded bytes is fed to
				// the inflater.
				byte[] binBefore = System.Convert.FromBase64String(mWWW.text);
				MemoryStream ms		= new MemoryStream(binBefore);
				MemoryStream ms_zlib	= new MemoryStream();
				// The last argument keeps ms_zlib open when the zlib stream is done, so its
				// contents can still be read.
				ZlibStream stream	= new ZlibStream(ms_zlib, CompressionMode.Decompress, true);
				binBefore			= new byte[DECOMPRESS_BUF_SIZE];
				int readsize		= ms.Read(binBefore, 0, binBefore.Length);
				stream.Write(binBefore, 0, readsize);
				stream.Flush();
				// ToArray returns only the bytes actually written, so no unused buffer space is
				// decoded.
				mText				= System.Text.Encoding.UTF8.GetString(ms_zlib.ToArray()); // バッファに余分な文字列が入っているので対応
			}

			mWWW				= null;

			// 通信成功
			if(mText != null) {

				// デバッグ用にログを出力する
				Debug.Log("XUIConnect");
				// The decoded text is logged and then passed to success, if one was given.
				Debug.Log(mText);
				if(success != null)
					success(mText);
			}
		}
 	}

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		指定した型を読み込んで、Object型に格納する。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public static void convert(string data, ref System.Object o)
	{
	}
};

///--------------------------------------------------------------------------------------
/// <summary>
/// XUIResourceクラス
/// <para>
/// XUIのリソースを提供する。
/// </para>
/// </summary>
///--------------------------------------------------------------------------------------
public class XUIResource
{
	// 展開バッファサイズ
	private const int DECOMPRESS_BUF_SIZE	= 1024000;
	// リトライ回数
	private const int RETRY_COUNT			= 3;

	// 処理状態を表す。
	public enum PROGSTAT
	{
		CREATE,
		BEGIN,
		WAIT,
		SUCCESS,
		ERROR
	}

	// タイプを表す。
	public enum TYPE
	{
		/// <summary>
		/// getInstance never picks BUNDLE, so it has to be set on Type directly.
		/// </summary>
		LOCAL,
		WEB,
		WEB_COMPRESS,
		BUNDLE,
		BUNDLE_CARD
	}

	// 画像クオリティを表す。
	public enum QUARITY
	{
		/// <summary>
		/// getInstance never picks MIDDLE, and loadResource handles it like HIGH because it only
		/// checks for LOW.
		/// </summary>
		LOW,
		MIDDLE,
		HIGH
	}

	/// <summary>
	/// Moves from CREATE to BEGIN when loading starts, then to SUCCESS or ERROR when it ends.
	/// </summary>
	public PROGSTAT	Progress;
	public TYPE		Type				= TYPE.WEB;
	public QUARITY	Quarity				= QUARITY.HIGH;
	/// <summary>
	/// Web retries left. Each failed download takes one off until it reaches zero.
	/// </summary>
	public int		Retry				= RETRY_COUNT;
	/// <summary>
	/// Holds a Texture2D for local and web loads, whatever the bundle manager returns for BUNDLE,
	/// and the UITexture's mainTexture for BUNDLE_CARD.
	/// </summary>
	public object	Resource;
	public bool		NoCache;
	public bool		NoDelete;
	/// <summary>
	/// Set when a failed download should be tried again; isLoad reads it together with Progress
	/// ERROR.
	/// </summary>
	public bool		IsRetry;
	public bool		IsCompress;

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		リソースの初期化を行う。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public XUIResource()
	{
		Progress		= PROGSTAT.CREATE;
	}

	///--------------------------------------------------------------------------------------
	public static XUIResource getInstance(XUIElement obj)
	{
		XUIResource res	= new XUIResource();
		// "local" gives LOCAL, and "bundle_card" gives BUNDLE_CARD. A missing key or "web" gives
		// WEB and reads the other keys. Any other value keeps the default WEB, with every flag
		// false and quality HIGH.
		if(obj.ContainsKey("resource_type") && (obj["resource_type"] as string).Equals("local")) {
			res.Type	= XUIResource.TYPE.LOCAL;
		}
		else if(obj.ContainsKey("resource_type") && (obj["resource_type"] as string).Equals("bundle_card")) {
			res.Type	= XUIResource.TYPE.BUNDLE_CARD;
		}
		else if(!obj.ContainsKey("resource_type") || (obj["resource_type"] as string).Equals("web")) {
			res.Type	= XUIResource.TYPE.WEB;
			// Each flag is true only for the exact string "true". compress="true" also switches
			// the type to WEB_COMPRESS.
			res.IsCompress	= obj.ContainsKey("compress") && (obj["compress"] as string).Equals("true") ? true : false;
			if(res.IsCompress) {
				res.Type	= XUIResource.TYPE.WEB_COMPRESS;
			}
			// Only "low" selects LOW; any other value, or a missing key, gives HIGH.
			res.Quarity	= obj.ContainsKey("quarity") && (obj["quarity"] as string).Equals("low") ? QUARITY.LOW : QUARITY.HIGH;
			res.NoCache	= obj.ContainsKey("nocache") && (obj["nocache"] as string).Equals("true") ? true : false;
			res.NoDelete= obj.ContainsKey("nodelete") && (obj["nodelete"] as string).Equals("true") ? true : false;
		}
		return res;
	}

	///--------------------------------------------------------------------------------------
	/// <summary>
	///		リソースを読み込む。
	/// </summary>
	///--------------------------------------------------------------------------------------
	public IEnumerator loadResource(string path)
	{
		Progress		= PROGSTAT.BEGIN;
		if(Type == TYPE.LOCAL) {
			string local_path	= "file://" + UnityEngine.Application.dataPath + "/AssetBundleMaterial/" + path;
			WWW www				= new WWW(local_path);
			yield return www;
			if(string.IsNullOrEmpty(www.error) && www.bytes != null) {
				Resource = new Texture2D(4,4, TextureFormat.ARGB32, false);
                (Resource as Texture2D).LoadImage(www.bytes);
			}
			// Progress becomes SUCCESS even when the read failed, and Resource then keeps its
			// earlier value.
			Progress = PROGSTAT.SUCCESS;
		}
		else if(Type == TYPE.BUNDLE) {
			int ID = Global.assetBundleManager.Load(path, null, false, false);
			this.Resource = Global.assetBundleManager.Get(ID);
			this.Progress = PROGSTAT.SUCCESS;
		}
		else if(Type == TYPE.BUNDLE_CARD) {
			AssetBundleObjects objects = null;

			// A loader is made from the AssetBundleLoadAuto prefab in Resources. The callback
			// takes the loaded GameObject's UITexture and keeps its mainTexture, or returns
			// without change when there is none.
			AssetBundleLoadAuto ab = UnityEngine.Object.Instantiate<AssetBundleLoadAuto>(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto") );
			//コールバック
			Action<UnityEngine.Object> callback = delegate(UnityEngine.Object asset){
                GameObject todo = (GameObject)asset;
                UITexture tex = todo.GetComponent<UITexture>();

                if (tex == null){
                    return;
                }
                Resource = tex.mainTexture;
                objects = null;
            };
			// path must hold a whole number here, because int.Parse turns it into the image id.
			string url = Global.GetMImageUrl(int.Parse(path),0);
			objects = ab.LoadStart(url, callback, null, false);
			// SUCCESS is set as soon as the load starts; Resource is filled in only when the
			// callback runs later.
			this.Progress = PROGSTAT.SUCCESS;
		}
		else if(Type == TYPE.WEB || Type == TYPE.WEB_COMPRESS) {

			IsRetry									= false;

			string temp_path	= XUICache.getCacheFilePath();
			int fname_i			= path.LastIndexOf("/");
			string cache_dir	= temp_path + "/" + path.Substring(0, fname_i);
			// Cache files mirror path inside the temporary cache folder. path must contain a
			// slash, because the LastIndexOf result is passed to Substring.
			string cache_path	= temp_path + "/" + path;

			// The cache is used only when the file exists, NoCache is false, and deleteCache keeps
			// the file because it is under fourteen days old. An expired file is deleted right
			// here, and the download branch runs instead.
			if(File.Exists(cache_path) && !NoCache && !XUICache.deleteCache(cache_path)) {

				// ファイルをキャッシュから読み込む
				byte[] cache	= XUICache.LoadCacheBytes(cache_path);
				// The first CRYPT_RESOURCE_BYTES.Length bytes are XORed with that mask. XOR undoes
				// itself, so the same loop used when saving restores them here. A file shorter
				// than the mask would throw.
				for(int i = 0; i < CRYPT_RESOURCE_BYTES.Length; i++)
					cache[i]	^= CRYPT_RESOURCE_BYTES[i];
				// The cache holds the bytes as downloaded, so a compressed resource is inflated
				// again on every cache load.
				if(Type == TYPE.WEB_COMPRESS) {
					cache		= _decompress(cache);
				}
				// LoadImage resizes the 4x4 placeholder to the image's own size. Cache loads
				// always use ARGB32, whatever Quarity is set to.
				Resource = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                (Resource as Texture2D).LoadImage(cache);
				Debug.Log("XUIResource : loadResource : load from cache : " + cache_path);
				Progress	= PROGSTAT.SUCCESS;
			}
			else {
				
				string web_path			= dataContainer.XUIResourceURL + "/lordeno_data/layout/XUI/" + path;
				WWW	www					= new WWW(web_path);
				yield return www;
				if(string.IsNullOrEmpty(www.error) && www.bytes != null) {
                    // LOW requests an ARGB4444 texture; every other quality requests ARGB32.
                    if (Quarity == QUARITY.LOW) {
                        Resource = new Texture2D(4, 4, TextureFormat.ARGB4444, false);
                    } else {
                        Resource = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                    }

					byte[] resource		= www.bytes;
					if(Type == TYPE.WEB_COMPRESS) {
						resource		= _decompress(resource);
					}
					(Resource as Texture2D).LoadImage(resource);
					(Resource as Texture2D).wrapMode = TextureWrapMode.Clamp;

					// キャッシュに保存する
					byte[] cache		= www.bytes;
					// The downloaded bytes, still compressed for WEB_COMPRESS, are masked and
					// written to the cache path.
					for(int i = 0; i < CRYPT_RESOURCE_BYTES.Length; i++)
						cache[i]		^= CRYPT_RESOURCE_BYTES[i];
					XUICache.saveCacheBytes(cache_path, cache);
					Debug.Log("XUIResource : loadResource : load from web : " + web_path);
					Progress = PROGSTAT.SUCCESS;
				}
				else if(0 < Retry) {
					// A failed download with retries left sets IsRetry and Progress ERROR, so
					// isLoad returns true and the caller can start loadResource again. Example:
					// with Retry = 3, three failures bring it to 0, and the fourth failure goes to
					// the branch below.
					Debug.Log("XUIResource : loadResource : load retry : " + web_path);
					IsRetry	= true;
					Retry--;
					Progress	= PROGSTAT.ERROR;
				}
				else {
					// Once retries are used up, the load still ends as SUCCESS, but this call
					// assigns no texture.
					Progress = PROGSTAT.SUCCESS;
				}
			}
		}
	}

	///--------------------------------------------------------------------------------------
	private byte[] _decompress(byte[] _src)
	{
		MemoryStream ms		= new MemoryStream(_src);
		MemoryStream ms_zlib	= new MemoryStream();
		ZlibStream stream	= new ZlibStream(ms_zlib, CompressionMode.Decompress, true);
		byte[] bin			= new byte[DECOMPRESS_BUF_SIZE];

		// Feeds the input to the zlib stream in DECOMPRESS_BUF_SIZE chunks and stops after the
		// first short read. An input that is an exact multiple of the chunk size gets one extra
		// empty read, which returns 0 and ends the loop.
		while(true) {
			int readsize		= ms.Read(bin, 0, bin.Length);
			if(readsize < 0) {
				break;
			}

			stream.Write(bin, 0, readsize);
			if(readsize < DECOMPRESS_BUF_SIZE) {
				break;
			}
		}
		stream.Flush();
		// GetBuffer returns the stream's whole internal array, which can be longer than the
		// inflated data, and that array is returned as it is.
		return ms_zlib.GetBuffer();
	}

	///--------------------------------------------------------------------------------------
	public void destroy()
	{
		// Resource is cast to Texture2D here, which matches what the local and web loads store.
		GameObject.Destroy((Texture2D)Resource);
	}

	///--------------------------------------------------------------------------------------
	public bool isLoad()
	{
		// True when loadResource has never run, or when a retry is pending. BEGIN, SUCCESS, and
		// ERROR without IsRetry all return false.
		if (Progress.Equals (PROGSTAT.CREATE)) {
			return true;
		}
		if (IsRetry && Progress.Equals (PROGSTAT.ERROR)) {
			return true;
		}
		return false;
	}

	// リソースのクライアント暗号化用バイト配列
	private static byte[] CRYPT_RESOURCE_BYTES	= new byte[]{0x00, 0x00, 0x00, 0x00};
};
