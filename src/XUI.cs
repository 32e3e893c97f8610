/*
 * Builds an NGUI interface under an existing scene object from an XML document, creating
 * GameObjects and widgets for the document's elements. loadXml only parses the text into a root
 * node. Each onUpdate call then walks the whole tree again through _createObj, _setRoot and
 * _searchChilds. Elements whose resources are not ready yet, such as images and bundles, are
 * retried on later calls, and finished ones are skipped by their SUCCESS progress. Element records
 * are keyed by a depth-first visit counter that restarts at every walk. Callback elements store
 * method names that run through the manager's execute at load, on every update, on completion, on
 * destroy and on back.
 */
using System;
using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

public class XUI
{
	/// <summary>
	/// Fallback geometry, zoom and font size used when an element omits the matching attribute; a
	/// zoom of 1 leaves the scale unchanged.
	/// </summary>
	private const float		DEF_WIDTH		= 300;
	private const float		DEF_HEIGHT		= 150;
	private const float		DEF_X			= 0;
	private const float		DEF_Y			= 0;
	private const float		DEF_ZOOM		= 1;	// 100%
	private const int		DEF_FONT_SIZE	= 16;
	
	/// <summary>
	/// Shared manager used to run named methods, fetch resources and register grids and reverse
	/// lookups.
	/// </summary>
	private XUIManager		mManager;
	
	/** ドキュメントのパス */
	private string			mXmlName		= string.Empty;
	/** ドキュメント本体 */
	private string			mXml;
	/** 解析結果を格納するリスト */
	private Dictionary<int, XUIElement> mElements;
	/** ルートノード */
	private XmlNode			mRootNode;

	/// <summary>
	/// Scene object found through the root element's name attribute; whether it exists and is
	/// active decides whether this UI keeps running.
	/// </summary>
	private GameObject		mRootGameObj;
	/// <summary>
	/// Depth-first visit counter that becomes each element's key in mElements; the root always
	/// takes 0, and the counter is reset before every walk so a node gets the same key on each
	/// pass.
	/// </summary>
	private int				mElementIdx;
	/// <summary>
	/// Number of elements visited in the current walk that were not yet SUCCESS when reached; the
	/// walk counts as complete only when this stays at zero.
	/// </summary>
	private int				mNotSucceedCount;
	/** loadXmlメソッド成否フラグ */
	private bool			mIsLoaded;
	/** UI解析成否フラグ */
	private bool			mIsComplete;
	/** ドキュメント再ロードフラグ */
	private bool			mIsReload;
	/** 削除フラグ */
	private bool			mIsDestroyed;
	
	/** xmlロード時に実行するメソッド */
	private List<object>	mOnLoadMethod			= new List<object>();
	/** 更新時に実行するメソッド */
	private List<object>	mOnUpdateMethod			= new List<object>();
	/** UI解析完了時に実行するメソッド */
	private List<object>	mOnCompleteMethod		= new List<object>();
	/** Back実行時に処理するメソッド */
	private List<object>	mOnBackMethod			= new List<object>();
	/** 破棄時に呼び出すメソッド */
	private List<object>	mOnDestroyMethod		= new List<object>();	
	/** ドキュメントロード完了時によびだすメソッド */
	private Action			mOnLoadAction;
	
	/**
	 *	コンストラクタ
	 */
	public XUI()
	{
		// Requires a scene object named XUIManager that carries an XUIManager component; if it is
		// missing, Find returns null and the GetComponent call throws.
		mManager		= GameObject.Find("XUIManager").GetComponent<XUIManager>();
	}
	
	/**
	 *	削除済みかどうか
	 */
	public bool IsDestroyed { get { return mIsDestroyed; } }
	
	/**
	 *	デストラクタ
	 */
	~XUI()
	{
		// Finalizer run by the garbage collector; it only logs and releases nothing.
		Debug.Log("XUI Destruct");
	}
	
	/**
	 *	xmlロード
	 *
	 *	@param	name	文書名
	 *	@param	xml		文書
	 *	@param	onLoad	xmlロード完了時に呼び出すメソッド
	 */
	public void loadXml(string name, string xml, Action onLoad = null)
	{
		// Only the element map and the load, update and complete lists are reset here; the back
		// and destroy lists keep entries from earlier loads.
		mXml            = xml;
		mElements       = new Dictionary<int, XUIElement>();
		
		mOnLoadMethod   = new List<object>();
		mOnUpdateMethod = new List<object>();
		mOnCompleteMethod = new List<object>();
		
		mIsLoaded		= false;
		mIsComplete		= false;
		mIsReload		= false;
		
		// A null onLoad keeps any action stored by an earlier call.
		if(onLoad != null) {
			mOnLoadAction	= onLoad;
		}
		
		XmlDocument		xmlDoc = new XmlDocument();
		XmlReaderSettings	xmlSettings = new XmlReaderSettings();
		xmlSettings.IgnoreComments = true;
		XmlReader		reader = XmlReader.Create(new StringReader(xml), xmlSettings);
		
		if(reader == null) {
			Debug.Log("load xml failed : " + xml);	
			
			return;
		}
		
		mXmlName		= name;
		// MoveToContent skips the declaration and whitespace, so ReadNode reads the first element
		// and its whole subtree as mRootNode, which onUpdate expects to be the root element.
		reader.MoveToContent();
		mRootNode		= xmlDoc.ReadNode(reader);
	}
	
	/**
	 *	UIの破棄
	 */
	public void destroy()
	{
		// Destroys every generated GameObject but spares the root, which was found in the scene
		// rather than created here.
		if((mElements != null) && (mElements.Count > 0)) {
			foreach(XUIElement obj in mElements.Values) {
				if((obj.GameObject != null) && (obj.GameObject.GetInstanceID() != mRootGameObj.GetInstanceID())) {
					GameObject.Destroy(obj.GameObject);
				}
			}
		}
		
		// A fresh, empty map means any later walk starts over from nothing.
		mElements = new Dictionary<int, XUIElement>();
		
		// Destroy callbacks run after the objects are already gone, and only string entries are
		// executed.
		if(mOnDestroyMethod != null) {
			foreach(object obj in mOnDestroyMethod) {
				if(obj is string) {
					mManager.execute((string)obj);
				}
			}
		}
		
		// Cleared so a second destroy call does not run the same callbacks again.
		mOnDestroyMethod.Clear();
		
		mIsDestroyed	= true;
	}
	
	/**
	 *	毎フレームの更新処理
	 *
	 */
	public bool onUpdate()
	{
		// Nothing to build until loadXml has set a root node.
		if(mRootNode == null) {
			return false;
		}
		
		// すでにロードしていて削除されていたら、削除する
		if(mIsLoaded) {
			if((mRootGameObj == null) || (!mRootGameObj.activeInHierarchy)) {
				destroy();
				
				return false;
			}
		}
		
		if(mIsLoaded && (!mRootGameObj.activeInHierarchy)) {
			return false;
		}
		
		// Restarting both counters makes this pass give each node the same key as the previous
		// pass and count pending work from zero.
		mElementIdx			= 0;
		mNotSucceedCount	= 0;
		
		// A null parent means only a root element can start the walk; any other tag at the top is
		// ignored by _createObj.
		_createObj(null, mRootNode);
		
		// UIのロードは一回で良いので、成功したらフラグを立てておく
		if((mRootGameObj != null) && mRootGameObj.activeInHierarchy) {
			mIsLoaded = true;
			
			if(mNotSucceedCount <= 0) {
				mIsComplete	= true;
			}
		}
		
		// Init methods collected during the walk run once and are then cleared, even on a pass
		// where the root was not found yet.
		if(mOnLoadMethod != null) {
			foreach(object obj in mOnLoadMethod) {
				if(obj is string) {
					mManager.execute((string)obj);
				}
			}
			
			mOnLoadMethod.Clear();
		}
		
		// The load action also runs on the first call that gets this far, whether or not the root
		// was found, and is then dropped.
		if(mOnLoadAction != null) {
			mOnLoadAction();
			mOnLoadAction	= null;
		}
		
		// UI解析完了を検知したら
		if((mOnCompleteMethod != null) && mIsComplete) {
			foreach(object obj in mOnCompleteMethod) {
				if(obj is string) {
					mManager.execute((string)obj);
				}
				else if(obj is Action) {
					((Action)obj)();
				}
			}
			
			mOnCompleteMethod.Clear();
		}
		
		// Update callbacks are never cleared, so they run on every successful call.
		if(mOnUpdateMethod != null) {
			foreach(object obj in mOnUpdateMethod) {
				if(obj is string) {
					mManager.execute((string)obj);
				}
				else if(obj is Action) {
					((Action)obj)();
				}
			}
		}
		
		return true;
	}
	
	/**
	 *	登録された戻る処理の数を返す
	 */
	public int getOnBackCount()
	{
		// Callers can use this count to tell whether this UI has its own back handling.
		return mOnBackMethod.Count;
	}
	
	/// <summary>
	/// Back entries behave as a stack: if back elements A and then B were registered, the first
	/// call runs B and removes it, and the next call runs A.
	/// </summary>
	public void onBack()
	{
		if((mOnBackMethod == null) || (mOnBackMethod.Count <= 0)) {
			return;
		}
		
		// Back is ignored while the root is missing or inactive, and the entry is kept for later.
		if((mRootGameObj == null) || (!mRootGameObj.activeInHierarchy)) {
			return;
		}
		
		int		idx		= mOnBackMethod.Count - 1;
		mManager.execute((string)mOnBackMethod[idx]);
		mOnBackMethod.RemoveAt(idx);
	}
	
// ======================
// ここから内部処理
// ======================
	
	/**
	 *	指定されたノードの子要素を検索する
	 */
	private void _searchChilds(XUIElement parent, XmlNode node)
	{
		if(mElements == null) {
			return;
		}
		
		// Every child node is passed on; text and whitespace nodes are filtered out in _createObj.
		foreach(XmlNode child in node.ChildNodes) {
			_createObj(parent, child);
		}
	}
	
	/**
	 *	ルートノードをセットする
	 */
	private void _setRoot(XmlNode node)
	{
		XUIElement		root	= null;
		// Key 0 exists after the root was found once; later passes reuse it and only walk its
		// children again.
		if(mElements.ContainsKey(0)) {
			root		= mElements[0];
			
			_searchChilds(root, node);
			
			return;
		}
		
		// Only the name attribute matters for the root; other attributes are ignored.
		foreach(XmlAttribute attr in node.Attributes) {
			switch(attr.Name) {
			case "name":
				// 名前からオブジェクトを検索
				mRootGameObj		= GameObject.Find(attr.InnerText);
				
				// If the root object is missing or inactive, nothing is registered and no child is
				// walked, so the next onUpdate call tries again from the start.
				if((mRootGameObj == null) || !mRootGameObj.activeInHierarchy) {
					return;
				}
				
				root				= new XUIElement(null);
				
				// ルートオブジェクトを登録
				mElements[mElementIdx]	= root;
				
				root.Type				= node.Name;
				root.GameObject			= mRootGameObj;
				root.Progress			= XUIElement.PROGSTAT.SUCCESS;
				
				_searchChilds(root, node);
				break;
			}
		}
	}
	
	/**
	 *	objを生成する必要があるエレメントか確認する
	 *
	 *	@param	XUIElement	親生成情報を登録するオブジェクト
	 *	@param	node		XMLデータ
	 */
	private void _createObj(XUIElement parent, XmlNode node)
	{
		// Non-element nodes such as text, whitespace or processing instructions are skipped here.
		if((mElements == null) || (node == null) || (node.NodeType != XmlNodeType.Element) || mIsReload) {
			return;
		}
		
		// ルートに登録するのであれば、_setRootに飛ばす
		if(node.Name == "root") {
			_setRoot(node);
			return;
		}
		
		// Non-root elements need a parent record, so at the top level only root gets through.
		if(parent == null) {
			return;
		}
		
		// Only the tags listed here are built. A set element is applied at once without using a
		// key, and unknown tags are skipped together with their whole subtree.
		switch(node.Name) {
			case "div":
			case "img":
			case "bundle":
			case "label":
			case "slide":
			case "grid":
			case "if":
			case "init":
			case "for":
			case "update":
			case "complete":
			case "destroy":
			case "back":
				break;
			case "set":
				_setConst(node);
				return;
			default:
				return;
		}
		
		XUIElement		obj		= null;
		
		// The key is advanced before the lookup, so the first child of the root gets key 1, its
		// first child key 2, and so on in depth-first order.
		mElementIdx++;
		
		// オブジェクト登録をする必要があるか確認する
		if(!mElements.ContainsKey(mElementIdx)) {
			// 親オブジェクトの情報を登録する
			obj			= new XUIElement(parent);
			
			mElements[mElementIdx]	= obj;
			
			obj.Type				= node.Name;
		}
		else {
			obj			= mElements[mElementIdx];
		}
		
		// 後ほど用も生成するか判定する対象
		if(node.Name == "if") {
			bool		is_success	= _if(node);
			
			if(is_success) {
				_searchChilds(parent, node);
					
				obj.Progress		= XUIElement.PROGSTAT.SUCCESS;
			}
			else if(obj.Progress.Equals(XUIElement.PROGSTAT.SUCCESS)) {
				_searchChilds(parent, node);
			}
			
			return;
		}
		
		// オブジェクトが生成できていたら、登録作業を省略する
		if(obj.Progress == XUIElement.PROGSTAT.SUCCESS) {
			_searchChilds(obj, node);
			return;
		}
		
		// The element is counted before it is built, so even one that finishes in this pass keeps
		// this walk incomplete. Completion can therefore only be detected on a later pass.
		mNotSucceedCount++;
		
		// 共通の要素をセット
		_readCommonAttributes(obj, node);
		_readCommonElements(obj, node);
		
		// 要素読込
		switch(node.Name) {
			case "init":
				_setOnLoad(obj, node);
				return;
			case "update":
				_setOnUpdate(obj, node);
				return;
			case "complete":
				_setOnComplete(obj, node);
				return;
			case "destroy":
				_setOnDestroy(obj, node);
				return;
			case "back":
				_setOnBack(obj, node);
				return;
			default:
				break;
		}
		
		// 親オブジェクトにエレメントをセット
		GameObject		gameobj	= null;
		
		// The GameObject is created once and named from the document name and a three-digit key,
		// for example doc_007, unless a name attribute overrides it. It is then placed under the
		// parent's object.
		if(obj.GameObject == null) {
			obj.GameObject	= new GameObject(mXmlName + "_" + string.Format("{0:D3}", mElementIdx));
			gameobj			= obj.GameObject;
			
			gameobj.SetActive(true);
			
			if(parent.GameObject != null) {
				gameobj.transform.SetParent(parent.GameObject.transform);
			}
			
			if(obj.ContainsKey("name")) {
				gameobj.name	= (string)obj["name"];
			}
			
			// The manager can map this object's instance id back to its element record.
			mManager.mReverseList.Add(obj.GameObject.GetInstanceID(), obj);
		}
		else {
			gameobj			= obj.GameObject;
		}
		
		// ロードする必要がある要素か確認する
		switch(node.Name) {
			case "div":
				_loadDiv(obj, node);
				break;
			case "img":
				_loadImg(obj, node);
				break;
			case "bundle":
				_loadBundle(obj, node);
				break;
			case "label":
				_loadLabel(obj, node);
				break;
			case "slide":
				_loadSlider(obj, node);
				break;
			case "grid":
				_loadGrid(obj, node);
				break;
		}
		
		// Children are walked after their parent's own load step, so a child sees the state the
		// parent reached in this same pass.
		_searchChilds(obj, node);
	}
	
	/**
	 *	属性を探索する
	 */
	private void _readCommonAttributes(XUIElement obj, XmlNode node)
	{
		// Every attribute is stored as a string under its own name.
		foreach(XmlAttribute attr in node.Attributes) {
			switch(attr.Name) {
				default:
					if(!obj.ContainsKey(attr.Name)) { obj[attr.Name] = attr.InnerText; }
					break;
			}
		}
	}
	
	/**
	 *	共通要素を探索する
	 */
	private void _readCommonElements(XUIElement obj, XmlNode node)
	{
		// Every child element is stored under its tag name, including elements that are later
		// built as widgets. click keeps its action attribute, url and text go through _createText,
		// and any other tag keeps its inner text.
		foreach(XmlNode child in node.ChildNodes) {
			if(child.NodeType != XmlNodeType.Element) {
				continue;
			}
			
			XmlElement		child_ele	= (XmlElement)child;
			switch(child_ele.Name) {
			case "click":
				if(!obj.ContainsKey("click")) {
					foreach(XmlAttribute attr in child.Attributes) {
						switch(attr.Name) {
						case "action":
							obj["click"]		= attr.InnerText;
							break;
						}
					}
				}
					
				break;
			case "url":
				if(!obj.ContainsKey(child_ele.Name)) {
					obj[child_ele.Name]			= _createText(child);
				}
				break;
			
			case "text":
				if(!obj.ContainsKey(child_ele.Name)) {
					obj[child_ele.Name]	= _createText(child);
				}
				
			break;
			default:
				if(!obj.ContainsKey(child_ele.Name)) {
					obj[child_ele.Name]		= child_ele.InnerText;
				}
				break;
			}
		}
	}
	
	/**
	 *	画像オブジェクトの生成
	 */
	private void _loadImg(XUIElement obj, XmlNode node)
	{
		// 生成すべき対象
		GameObject		current		= obj.GameObject;
		GameObject		parent		= obj.Parent.GameObject;
		
		// First visit: this adds the texture, collider, widget and drag components, starts the
		// texture request and moves the element to BEGIN. Later visits take the else branch.
		if(obj.Progress == XUIElement.PROGSTAT.REGISTERED) {
			if((current.GetComponent<UITexture>() == null)) {
				current.AddComponent<UITexture>();
			}
			
			if(!current.GetComponent<BoxCollider>()) {
				current.AddComponent<BoxCollider>();
			}
			
			if(!current.GetComponent<UIWidget>()) {
				UIWidget wid = current.AddComponent<UIWidget>();
				wid.autoResizeBoxCollider = true;
			}
			
			if(!current.GetComponent<UIDragScrollView>()) {
				current.AddComponent<UIDragScrollView>();
			}
			
			if(obj.ContainsKey("animator")) {
				if(!current.GetComponent<Animator>()) {
					current.AddComponent<Animator>();
	
					// The animator controller is taken from the manager's local resource of type
					// animator named by the animator attribute.
					current.GetComponent<Animator>().runtimeAnimatorController		= (mManager.getLocalResource("animator", obj["animator"] as string) as Animator).runtimeAnimatorController;
				}
			}
			
			XUIManager.getInstance().getResource(obj);
			
			// 親を準備完了状態にし、次のシーンでセットされるように登録する
			obj.Progress			= XUIElement.PROGSTAT.BEGIN;
		}
		// オブジェクトの生成が実際に進行している場合
		else {
			// This polls the manager on each pass until the texture is available; while it is null
			// the element stays BEGIN and counts as pending.
			Texture2D		texture		= mManager.getResource(obj) as Texture2D;
			if(texture != null) {
				// x and y may be percentages of the screen size; for example, x of 50% with a
				// screen width of 1280 gives 640.
				float			x				= obj.ContainsKey("x") ? _getVal(obj["x"], Screen.width) : DEF_X;
				float			y				= obj.ContainsKey("y") ? _getVal(obj["y"], Screen.height) : DEF_Y;
				float			zoom			= obj.ContainsKey("zoom") ? float.Parse(obj["zoom"] as string) : DEF_ZOOM;
				
				UITexture		sprite			= current.GetComponent<UITexture>();
				sprite.mainTexture				= texture;
				
				// デフォルトの画像サイズを登録する
				float			w				= obj.ContainsKey("w") ? float.Parse((string)obj["w"]) : texture.width;
				float			h				= obj.ContainsKey("h") ? float.Parse((string)obj["h"]) : texture.height;
				current.GetComponent<BoxCollider>().size		= new Vector3(w, h, 1);
				
				sprite.SetRect(0, 0, texture.width, texture.height);
			    
				// 別トランスフォームのステータスを見たくない時があるので、ピボット変更が生じるすべての影響を吸収する
				current.GetComponent<UIWidget>().pivot			= _getPivot(obj);
				
				if(obj.ContainsKey("blink")) {
					mManager.addBlink(sprite);
				}
				
				if(obj.ContainsKey("depth")) {
					current.GetComponent<UIWidget>().depth		= int.Parse(obj["depth"] as string);
				}
				
				current.transform.localPosition	= new Vector3(x, y, 0);
				current.transform.localScale	= new Vector3(zoom, zoom, 1);
				
				current.SetActive(true);
				
				// Only an image whose parent is a grid is handed to the grid layout.
				switch(obj.Parent.Type) {
				// 親がグリッドであれば、グリッドにアタッチする
				case "grid":
					_attachToGrid(obj, node);
					break;
				}

				obj.Progress					= XUIElement.PROGSTAT.SUCCESS;
			}
		}
	}
	
	/**
	 *	3Dモデルのようにバンドルを生成する
	 */
	private void _loadBundle(XUIElement obj, XmlNode node)
	{
		// Unlike img and div, bundle positions are plain numbers with no percentage form.
		float			x				= obj.ContainsKey("x") ? float.Parse(obj["x"] as string) : DEF_X;
		float			y				= obj.ContainsKey("y") ? float.Parse(obj["y"] as string) : DEF_Y;
		float			zoom			= obj.ContainsKey("zoom") ? float.Parse(obj["zoom"] as string) : DEF_ZOOM;
		
		XUIElement		parent			= obj.Parent;
		
		GameObject		parent_go		= parent.GameObject;
		
		// First visit starts the bundle request and moves to BEGIN; later visits poll in the else
		// branch.
		if(obj.Progress == XUIElement.PROGSTAT.REGISTERED) {
			mManager.getResource(obj);
			
			// 親を準備完了状態にし、次のシーンでセットされるように登録する
			obj.Progress			= XUIElement.PROGSTAT.BEGIN;
		}
		// オブジェクトの生成が実際に進行している場合
		else {
			AssetBundleObjects		assetbundle		= mManager.getResource(obj) as AssetBundleObjects;
			
			if((assetbundle != null) && (assetbundle.Object[0] != null)) {
				// ダミーオブジェクトを削除し、バンドルオブジェクトを置き換える
				GameObject source = (GameObject) assetbundle.Object[0].asset;
				
				// The first asset of the bundle is cloned and placed under the parent's object in
				// place of the placeholder created by _createObj.
				GameObject		current			= UnityEngine.Object.Instantiate(source);
				current.SetActive(true);
				current.transform.SetParent(parent_go.transform);
				
				// Children built under the placeholder are moved to the clone, keeping their local
				// transforms, before the placeholder is destroyed.
				while(obj.GameObject.transform.childCount > 0) {
					obj.GameObject.transform.GetChild(0).SetParent(current.transform, false);
				}
				// The placeholder is destroyed immediately rather than at frame end, and the
				// record then points at the clone.
				UnityEngine.Object.DestroyImmediate(obj.GameObject);
				
				obj.GameObject									= current;
				
			    if(!current.GetComponent<BoxCollider>()) {
			        current.AddComponent<BoxCollider>();
			    }

				if(!current.GetComponent<UIWidget>()) {
					UIWidget wid = current.AddComponent<UIWidget>();
					wid.autoResizeBoxCollider = true;
				}
				
				if(!current.GetComponent<UIDragScrollView>()) {
					current.AddComponent<UIDragScrollView>();
				}
				current.GetComponent<UIWidget>().pivot			= _getPivot(obj);
				
				current.transform.localPosition	= new Vector3(x, y, 0);
				current.transform.localScale	= new Vector3(zoom, zoom, 1);
				
				if(obj.ContainsKey("depth")) {
					current.GetComponent<UIWidget>().depth		= int.Parse(obj["depth"] as string);
				}
				
				switch(parent.Type) {
				// 親がグリッドであれば、グリッドにアタッチする
				case "grid":
					_attachToGrid(obj, node);
					break;
				}
				
				obj.Progress									= XUIElement.PROGSTAT.SUCCESS;
			}
		}
	}
	
	private void _loadSlider(XUIElement obj, XmlNode node)
	{
		GameObject		current		= obj.GameObject;
		
		// 必須項目のうち、指示がなければデフォルト値を埋める
		float			x				= obj.ContainsKey("x") ? float.Parse(obj["x"] as string) : DEF_X;
		float			y				= obj.ContainsKey("y") ? float.Parse(obj["y"] as string) : DEF_Y;
		float			w				= obj.ContainsKey("w") ? float.Parse(obj["w"] as string) : DEF_WIDTH;
		float			h				= obj.ContainsKey("h") ? float.Parse(obj["h"] as string) : DEF_HEIGHT;
		float			sw				= obj.ContainsKey("softness_w") ? float.Parse(obj["softness_w"] as string) : 0;
		float			sh				= obj.ContainsKey("softness_h") ? float.Parse(obj["softness_h"] as string) : 0;
		
		current.transform.localPosition		= new Vector3(x, y, 0);
		current.transform.localScale		= new Vector3(1, 1, 1);
		
		// The panel is configured only when it is first added. Soft clipping is turned on only
		// when a softness value is above zero.
		if(!current.GetComponent<UIPanel>()) {
			current.AddComponent<UIPanel>();
			current.GetComponent<UIPanel>().SetRect(0, 0, w, h);
			
			if((sw > 0) || (sh > 0)) {
				current.GetComponent<UIPanel>().clipOffset		= Vector2.zero;
				current.GetComponent<UIPanel>().clipping		= UIDrawCall.Clipping.SoftClip;
				current.GetComponent<UIPanel>().clipSoftness	= new Vector2(sw, sh);
			}
			
			if(obj.ContainsKey("depth")) {
				current.GetComponent<UIPanel>().depth 			= int.Parse(obj["depth"] as string);
			}

			if(obj.ContainsKey("sort_order")) {
				current.GetComponent<UIPanel>().sortingOrder 	= int.Parse(obj["sort_order"] as string);
			}
		}
		
		if(!current.GetComponent<SpringPanel>()) {
			current.AddComponent<SpringPanel>();
		}
		
		
		current.transform.localPosition		= new Vector3(x, y, 0);
		current.transform.localScale		= Vector3.one;
		
		if(!current.GetComponent<UIScrollView>()) {
			current.AddComponent<UIScrollView>();
			
			UIScrollView	comp				= current.GetComponent<UIScrollView>();
			comp.disableDragIfFits				= false;
			comp.restrictWithinPanel			= true;
			
			comp.contentPivot					= UIWidget.Pivot.Top;
			
			// The view scrolls vertically only when dir is exactly vertical, with momentum set to
			// a third of the height; otherwise it scrolls horizontally with a fifth of the width.
			// With the defaults that gives 50 or 60.
			if(obj.ContainsKey("dir") && ((string)obj["dir"]).Equals("vertical")) {
				comp.movement					= UIScrollView.Movement.Vertical;
				comp.momentumAmount				= (float)Math.Round((double)(h / 3.0f));
			}
			else {
				comp.movement					= UIScrollView.Movement.Horizontal;
				comp.momentumAmount				= (float)Math.Round((double)(w / 5.0f));
			}
			
			// A scrollbar is added only when the scrollbar attribute is exactly true.
			if(obj.ContainsKey("scrollbar") && ((string)obj["scrollbar"]).Equals("true")) {
				_attachBar(current);
			}
			
			comp.dragEffect						= UIScrollView.DragEffect.MomentumAndSpring;
		}
		
		// Slides finish in one visit, so later passes only walk their children.
		obj.Progress					= XUIElement.PROGSTAT.SUCCESS;
		
	}
	
	/**
	 *	パネルにバーを追加する
	 */
	private void _attachBar(GameObject go_scroll_view)
	{
		float		barAdjuster			= 3;
		// The bar sits just right of the view and starts at its lower edge; for a 300 by 150 view
		// that gives (153, -75).
		float		barPosPositionX		= go_scroll_view.GetComponent<UIPanel>().GetViewSize().x / 2 + barAdjuster;
		float		barPosPositionY		= -( go_scroll_view.GetComponent<UIPanel>().GetViewSize().y / 2);
		float		barWidth			= 10;
		float		barHeight			= go_scroll_view.GetComponent<UIPanel>().GetViewSize().y;

		GameObject		go_progress_bar			= new GameObject("bar");
		GameObject		go_progress_bar_front	= new GameObject("bar_front");

		// The bar graphic is a 7 by 10 texture of black pixels with alpha 96 out of 255.
		Texture2D 	texture = new Texture2D(7, 10, TextureFormat.ARGB32, false);
		Color32[]	pixels = new Color32[texture.width * texture.height];
		
		for (var i = 0; i < texture.width * texture.height; i++){
			pixels[i].a = 96;
			pixels[i].r = 0;
			pixels[i].g = 0;
			pixels[i].b = 0;
		}
		
		texture.SetPixels32(pixels);
		
		go_progress_bar_front.AddComponent<UITexture>();
		go_progress_bar_front.GetComponent<UITexture>().mainTexture = texture;

		texture.SetPixels32(pixels);
		texture.filterMode = FilterMode.Point;
		// Apply uploads the pixel changes to the GPU.
		texture.Apply();
		
		go_progress_bar.AddComponent<UIScrollBar>();
		// The scrollbar component is handled through its UIProgressBar base type.
		UIProgressBar			progress_bar_comp		= go_progress_bar.GetComponent<UIScrollBar>();
		
		go_progress_bar_front.GetComponent<UIWidget>().pivot		= UIWidget.Pivot.Top;
		go_progress_bar_front.GetComponent<UIWidget>().SetRect(0,0, barWidth, barHeight);
		progress_bar_comp.foregroundWidget							= go_progress_bar_front.GetComponent<UIWidget>();
		progress_bar_comp.fillDirection								= UIProgressBar.FillDirection.TopToBottom;


		//スクロールビューにバーを登録
		UIScrollView			scrollview_comp		= go_scroll_view.GetComponent<UIScrollView> ();
		scrollview_comp.verticalScrollBar			= progress_bar_comp;

		// 親機に紐づけ
		go_progress_bar.transform.SetParent (go_scroll_view.transform.parent);
		go_progress_bar_front.transform.SetParent (go_progress_bar.transform);
		
		// 初期位置をスタンバイ
		go_progress_bar.transform.localPosition		= new Vector3(barPosPositionX, barPosPositionY, 0);
		go_progress_bar.transform.localScale		= new Vector3(1,1,1);
		
	}
	
	/**
	 *	divタグはすぐに生成可能
	 */
	private void _loadDiv(XUIElement obj, XmlNode node)
	{
		GameObject		current		= obj.GameObject;
		XUIElement		parent		= obj.Parent;
		GameObject		parent_go	= parent.GameObject;
		
		// x and y accept percentages of the screen size, as in _loadImg.
		float			x			= obj.ContainsKey("x") ? _getVal(obj["x"], Screen.width) : DEF_X;
		float			y			= obj.ContainsKey("y") ? _getVal(obj["y"], Screen.height) : DEF_Y;
		float 			zoom		= obj.ContainsKey("zoom") ? float.Parse(obj["zoom"] as string) : DEF_ZOOM;
		
		// A div finishes in one visit, so the panel is added only once; its rect takes the same x
		// and y with zero size.
		current.AddComponent<UIPanel>();
		current.GetComponent<UIPanel>().SetRect(x, y, 0 , 0);
		current.transform.localPosition	= new Vector3(x, y, 0);
		current.transform.localScale	= new Vector3(zoom, zoom, 1);
		
		if(obj.ContainsKey("depth")) {
			current.GetComponent<UIPanel>().depth 		= int.Parse(obj["depth"] as string);
		}

		if(obj.ContainsKey("sort_order")) {
			current.GetComponent<UIPanel>().sortingOrder 	= int.Parse(obj["sort_order"] as string);
		}
	
		obj.Progress					= XUIElement.PROGSTAT.SUCCESS;
	}
	
	/**
	 *	ラベルの追加
	 */
	private void _loadLabel(XUIElement obj, XmlNode node)
	{
		// 親オブジェクトの生成が終わってない場合は、次がくるのを待つ
		if(!obj.Parent.Progress.Equals(XUIElement.PROGSTAT.SUCCESS)) {
			return;
		}
		
		// すでに消えているオブジェクトに文字を登録しようとしている場合はスルー(stay)
		if((obj.Parent.GameObject == null) || !obj.Parent.GameObject.activeInHierarchy) {
			return;
		}
		
		GameObject		current		= obj.GameObject;
		
		float			x				= obj.ContainsKey("x") ? float.Parse(obj["x"] as string) : DEF_X;
		float			y				= obj.ContainsKey("y") ? float.Parse(obj["y"] as string) : DEF_Y;
		float			w				= obj.ContainsKey("w") ? float.Parse(obj["w"] as string) : DEF_WIDTH;
		float			h				= obj.ContainsKey("h") ? float.Parse(obj["h"] as string) : DEF_HEIGHT;
		int				font_size		= obj.ContainsKey("font_size") ? int.Parse(obj["font_size"] as string) : DEF_FONT_SIZE;
		// text was filled by _readCommonElements from a text child element, after any replacement
		// done by _createText.
		string			text			= obj.ContainsKey("text") ? obj["text"] as string : string.Empty;
		
		if(!current.GetComponent<UILabel>()) {
			current.AddComponent<UILabel>();
			current.GetComponent<UILabel>().width				= (int)w;
			current.GetComponent<UILabel>().height				= (int)h;
			
			// Every label uses the bitmap font named font1 from the manager's local resources.
			UIFont		font			= mManager.getLocalResource("font", "font1") as UIFont;
			
			current.GetComponent<UILabel>().bitmapFont			= font;
			current.GetComponent<UILabel>().fontSize			= font_size;
			current.GetComponent<UILabel>().pivot 				= _getPivot(obj);
			current.GetComponent<UILabel>().text				= text;
			
			current.transform.localPosition						= new Vector3(x, y, 0);
			current.transform.localScale						= Vector3.one;
			
			if(obj.ContainsKey("depth")) {
				current.GetComponent<UIWidget>().depth 		= int.Parse(obj["depth"] as string);
			}
		}
		
		obj.Progress					= XUIElement.PROGSTAT.SUCCESS;
	}
	
	/**
	 *	グリッドの追加
	 */
	private void _loadGrid(XUIElement obj, XmlNode node)
	{
		GameObject		current		= obj.GameObject;
		
		// スライダーの場合、センタリングからリピートを回すように指定する
		if(obj.Parent.Type == "slide") {
			if(!obj.ContainsKey("wrap") || ((string)obj["wrap"] != "0")) {
				if(!current.GetComponent<UIWrapContent>()) {
					current.AddComponent<UIWrapContent>();
				}
			}
			
			if(!obj.ContainsKey("center") || ((string)obj["center"] != "0")) {
				if(!current.GetComponent<UICenterOnChild>()) {
					current.AddComponent<UICenterOnChild>();
				}
			}
		}
		
		if(!current.GetComponent<UIGrid>()) {
			current.AddComponent<UIGrid>();
			
			if(obj.ContainsKey("dir") && ((string)obj["dir"] == "vertical")) {
				current.GetComponent<UIGrid>().arrangement	= UIGrid.Arrangement.Vertical;
			}
			else {
				current.GetComponent<UIGrid>().arrangement	= UIGrid.Arrangement.Horizontal;
			}
			
			// Alphabetic sorting orders items by object name; generated names such as doc_012
			// therefore keep document order when no name attribute is given.
			current.GetComponent<UIGrid>().sorting		= UIGrid.Sorting.Alphabetic;
		}
		
		// Cell sizes are applied on every call, not only when the grid is first created.
		if(obj.ContainsKey("w")) {
			current.GetComponent<UIGrid>().cellWidth		= float.Parse(obj["w"] as string);
		}

		if(obj.ContainsKey("h")) {
			current.GetComponent<UIGrid>().cellHeight		= float.Parse(obj["h"] as string);
		}

		current.transform.localPosition		= Vector3.zero;
		current.transform.localScale		= Vector3.one;

		// The grid is registered with the manager under the object's name.
		mManager.addGridObject(current.name, current);
		
		obj.Progress					= XUIElement.PROGSTAT.SUCCESS;
	}
	
	/**
	 *	グリッドクラスにオブジェクトをアタッチする
	 */
	private void _attachToGrid(XUIElement obj, XmlNode node)
	{
		// 子オブジェクトが、すでに親オブジェクトにアタッチ済みであれば終了する
		if(obj.ContainsKey("attached")) {
			return;
		}
		
		XUIElement		parent			= obj.Parent;
		GameObject		child			= obj.GameObject;
		GameObject		parent_grid		= parent.GameObject;

		child.transform.localPosition		= Vector3.zero;
		child.transform.localScale			= Vector3.one;
		
		UIGrid			uigrid			= parent_grid.GetComponent<UIGrid>();
		
		// Reposition lays out the items again after each addition.
		uigrid.AddChild(child.transform);
		uigrid.sorting						= UIGrid.Sorting.Alphabetic;

		uigrid.Reposition();

		if(parent_grid.GetComponent<UIWrapContent>()) {
			// Wrapped grids use the cell width, truncated to an integer, as the item size.
			parent_grid.GetComponent<UIWrapContent>().itemSize		= (int)uigrid.cellWidth;
		}
		
		if(parent_grid.GetComponent<UICenterOnChild>()) {
			parent_grid.GetComponent<UICenterOnChild>().Recenter();
		}

		UIDragScrollView		component			= child.GetComponent<UIDragScrollView>();
		
		// For a vertical scroll view, the item's collider centre is moved down by half its height
		// and the view's position is reset.
		if(component && (component.scrollView != null)) {
			if(component.scrollView.movement == UIScrollView.Movement.Vertical) {
				if(child.GetComponent<BoxCollider>()) {
					child.GetComponent<BoxCollider>().center 	= new Vector3(0, -child.GetComponent<BoxCollider>().size.y / 2,0);
					
				}
				component.scrollView.ResetPosition();
					
			}
		}
		
		// Stored on the element, so _readCommonAttributes never overwrites it on later passes.
		obj["attached"]		= true;
	}
	
	/**
	 *	定数のセット
	 */
	private void _setConst(XmlNode node)
	{
		// Constants go to the common group unless a group attribute is given, and an empty id
		// skips the call. This runs on every walk that reaches the element, so the value is set
		// again on each pass.
		string			group		= "common";
		string			id			= string.Empty;
		
		foreach(XmlAttribute attrib in node.Attributes) {
			switch(attrib.Name) {
			case "id":
				id			= attrib.InnerText;
				break;
			case "group":
				group		= attrib.InnerText;
				break;
			}
		}
		
		if(id != string.Empty) {
			XUIManager.getInstance().getConst().set(group, id, node.InnerText);
		}
	}
	
	/**
	 *	条件照合を実施する
	 */
	private bool _if(XmlNode node)
	{
		foreach(XmlAttribute attrib in node.Attributes) {
			switch(attrib.Name) {
			case "comp":
				// Only one connective is honoured, and and is checked before or. It must follow
				// some text, since a position of 0 is not accepted. Any further connectives stay
				// inside the right-hand part.
				int		pos_and		= attrib.InnerText.IndexOf(" and ");
				int		pos_or		= attrib.InnerText.IndexOf(" or ");
				if(pos_and > 0) {
					string		pre_if			= attrib.InnerText.Substring(0, pos_and);
					string		post_if			= attrib.InnerText.Substring(pre_if.Length + " and ".Length);
					
					bool		ok_pre			= __if(pre_if);
					bool		ok_post			= __if(post_if);
					
					return ok_pre && ok_post;
				}
				else if(pos_or > 0) {
					string		pre_if			= attrib.InnerText.Substring(0, pos_or);
					string		post_if			= attrib.InnerText.Substring(pre_if.Length + " or ".Length);

					bool		ok_pre			= __if(pre_if);
					bool		ok_post			= __if(post_if);
					
					return ok_pre || ok_post;
				}
				else {
					return __if(attrib.InnerText);
				}
			}
		}
				
		// An if element without a comp attribute always fails.
		return false;
	}
	
	private bool __if(string if_str)
	{
		bool	ok		= false;
		// The expression splits into at most three parts: hp [ 10 gives left hp, operator [ and
		// right 10. Any further spaces stay in the right part.
		string[]	script	= if_str.Split(new char[] {' '}, 3);
		if(script.Length < 3) {
			return false;
		}
		
		string		left		= script[0];
		string		comp		= script[1];
		string		right		= script[2];
		
		// The left part is evaluated through the manager; the right part is a literal. A null
		// result fails every comparison.
		object obj				= mManager.execute(left);
		
		// 数値型として要素を比較する
		if(obj != null) {
			int			right_int;
			float		right_float;
			
			// 日時型として比較
			char[] delimiters = new char [] {'/', ':', ' '};
			string[] source_date = right.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
			// A right side with at least six numbers separated by slash, colon or space is read as
			// a date and time. The value must then be a DateTime. ] holds when the literal is
			// earlier than the value, [ when it is later.
			if(source_date.Length > 5) {
				System.DateTime source = new System.DateTime(int.Parse(source_date[0]), int.Parse(source_date[1]), int.Parse(source_date[2]), int.Parse(source_date[3]), int.Parse(source_date[4]), int.Parse(source_date[5]));
				System.DateTime target = (System.DateTime)obj;

				int x = source.CompareTo(target);
				
				if((comp == "]") && (x == -1)) { ok = true; }
				else if((comp == "=") && (x == 0)) { ok	= true; }
				else if((comp == "[") && (x == 1)) { ok	= true; }
			}
			// 整数型として比較
			else if(int.TryParse(right, out right_int)) {
				int		target = 0;
				
				if(obj.GetType() == typeof(string)) {
					if((string)obj == string.Empty) {
						return false;
					}
					target			= int.Parse((string)obj);
				}
				else {
					target = System.Convert.ToInt32(obj);
				}
				
				if((comp == "[") && (target < right_int)) { ok = true; }
				else if((comp == "=") && (target == right_int)) { ok	= true; }
				else if((comp == "]") && (target > right_int)) { ok	= true; }
			}
			// 小数型として比較
			else if(float.TryParse(right, out right_float)) {
				float			target	= 0;
				
				if(obj.GetType() == typeof(string)) {
					if((string)obj == string.Empty) {
					return false;
						}
					target		= float.Parse((string)obj);
				}
				else {
					target = (float)System.Convert.ToDouble(obj);
				}

				if((comp == "[") && (target < right_float)) { ok	= true; }
				else if((comp == "=") && (target == right_float)) { ok	= true; }
				else if((comp == "]") && (target > right_float)) { ok	= true; }
			}
			// 文字列として比較
			else if(comp == "=" && (right == obj.ToString())) {
				ok	= true;
			}
		}
		return ok;
	}

	/**
	 *	タグ内の文字列にタグを含んでいたら解析する
	 */
	private string _createText(XmlNode node)
	{
		string			text		= node.InnerText;
		
		foreach (XmlAttribute attrib in node.Attributes) {
			switch(attrib.Name) {
				// A replace attribute names a manager method that is called with the element's
				// inner text. Its result replaces the text, and a result that is not a string
				// gives null.
				case "replace":
					string			method	= attrib.InnerText;
					string			arg		= ((XmlElement)node).InnerText;

					text = mManager.execute(method, arg) as string;
					break;
			}
		}
		
		return text;
	}

	/**
	 *	ピボット情報を取得する
	 */
	private UIWidget.Pivot _getPivot(XUIElement obj)
	{
			UIWidget.Pivot		ratio		= UIWidget.Pivot.TopLeft;

			// A missing pivot defaults to Center, while a value not listed below falls back to
			// TopLeft.
			string ratio_str = obj.ContainsKey("pivot") ? obj["pivot"] as string : "Center";

			switch(ratio_str) {
			case "Bottom":
				ratio = UIWidget.Pivot.Bottom;
				break;
			case "BottomLeft":
				ratio = UIWidget.Pivot.BottomLeft;
				break;
			case "BottomRight":
				ratio = UIWidget.Pivot.BottomRight;
				break;
			case "Center":
				ratio = UIWidget.Pivot.Center;
				break;
			case "Left":
				ratio = UIWidget.Pivot.Left;
				break;
			case "Right":
				ratio = UIWidget.Pivot.Right;
				break;
			case "Top":
				ratio = UIWidget.Pivot.Top;
				break;
			case "TopLeft":
				ratio = UIWidget.Pivot.TopLeft;
				break;
			case "TopRight":
				ratio = UIWidget.Pivot.TopRight;
				break;
			}

			return ratio;
		}
	
	/**
	 *	ロード完了時に呼ぶメソッドを登録する
	 */
	private void _setOnLoad(XUIElement obj, XmlNode node)
	{
		// Registers the method only on the first visit, then marks the element SUCCESS so later
		// passes skip it in _createObj.
		if(obj.Progress != XUIElement.PROGSTAT.REGISTERED) {
			return;
		}
		
		foreach(XmlAttribute attrib in node.Attributes) {
			switch(attrib.Name) {
			case "method":
				mOnLoadMethod.Add(attrib.Value);
				break;
			}
		}
		
		obj.Progress		= XUIElement.PROGSTAT.SUCCESS;
	}
	
	/**
	 *	更新時に呼ぶメソッドを登録する
	 */
	private void _setOnUpdate(XUIElement obj, XmlNode node)
	{
		if(obj.Progress != XUIElement.PROGSTAT.REGISTERED) {
			return;
		}
		
		foreach(XmlAttribute attrib in node.Attributes) {
			switch(attrib.Name) {
			case "method":
				// Entries added here run on every onUpdate call.
				mOnUpdateMethod.Add(attrib.Value);
				break;
			}
		}
		
		obj.Progress		= XUIElement.PROGSTAT.SUCCESS;
	}
	
	/**
	 *	UI描画完了時に呼ぶメソッドを登録する
	 */
	private void _setOnComplete(XUIElement obj, XmlNode node)
	{
		if(obj.Progress != XUIElement.PROGSTAT.REGISTERED) {
			return;
		}
		
		foreach(XmlAttribute attrib in node.Attributes) {
			switch(attrib.Name) {
			case "method":
				// Entries added here run once, on the first pass that finds nothing pending.
				mOnCompleteMethod.Add(attrib.Value);
				break;
			}
		}
		
		obj.Progress		= XUIElement.PROGSTAT.SUCCESS;
	}
	
	/**
	 *	削除メソッドを登録する
	 */
	private void _setOnDestroy(XUIElement obj, XmlNode node)
	{
		if(obj.Progress != XUIElement.PROGSTAT.REGISTERED) {
			return;
		}
		
		foreach(XmlAttribute attrib in node.Attributes) {
			switch(attrib.Name) {
				case "method":
					// Entries added here run when destroy is called.
					mOnDestroyMethod.Add(attrib.Value);
					break;
			}
		}
		
		obj.Progress		= XUIElement.PROGSTAT.SUCCESS;
	}
	
	/**
	 *	戻る処理を登録する
	 */
	private void _setOnBack(XUIElement obj, XmlNode node)
	{
		if(obj.Progress != XUIElement.PROGSTAT.REGISTERED) {
			return;
		}
		
		foreach(XmlAttribute attrib in node.Attributes) {
			switch(attrib.Name) {
				case "method":
					// Entries added here are popped last-first by onBack.
					mOnBackMethod.Add(attrib.Value);
					break;
			}
		}
		
		obj.Progress		= XUIElement.PROGSTAT.SUCCESS;
	}
	
	/**
	 *	属性から数値へ変換
	 */
	private float _getVal(object _val, float base_size = 0)
	{
		string val = (string)_val;

		float conv_val = 0;
		
		// A run of digits followed by a percent sign becomes a fraction of base_size; for example,
		// 50% with a base of 720 gives 360. Since the base defaults to 0, a percentage without one
		// gives 0.
		Match match = Regex.Match(val, "([0-9]+)%");
		
		if(match.Length > 0) {
			float per = float.Parse (match.Groups[1].Value);
			per /= 100;
			conv_val = base_size * per;
		}
		else {
			// Without a percentage the text is parsed as a plain float.
			conv_val = float.Parse(val);
		}

		return conv_val;
	}
}
