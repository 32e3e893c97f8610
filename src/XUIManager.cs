/*
 * Runs the layout-driven UI. It keeps loaded XUI layouts by path and queues layout downloads,
 * resources and connections, then works through them from Update on timers. Touch is read every
 * frame, connections start every 200 ms, the main pass runs every 500 ms and the blink alpha is
 * applied every 100 ms. The main pass runs queued loads, updates layouts, starts resource loads,
 * runs registered actions and only then carries out requested bulk destroys. Taps become static
 * method calls through execute.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using CalreTo.LordeNo;
using LitJson;

public class XUIManager : MonoBehaviour
{

	/// <summary>
	/// Largest distance in screen units between touch start and touch end that still counts as a
	/// tap.
	/// </summary>
	private const float TOUCH_RANGE = 20.0f;

	private const int FRAME_RATE_MAIN = 2;
	private const int FRAME_RATE_INPUT = 30;
	private const int FRAME_RATE_RENDER = 10;
	private const int FRAME_RATE_CONNECT = 5;

	private const int DECOMPRESS_BUF_SIZE = 512000;
	private const int LOAD_RESOURCE_LIMIT = 5;

	/// <summary>
	/// Set in Start and cleared in OnDestroy, so getInstance returns null before Start and after
	/// destruction.
	/// </summary>
	private static XUIManager _instance = null;

	private Vector2 TouchPos = Vector2.zero;

	/// <summary>
	/// Set by destroyAll and destroyResourceAll; the work is done at the end of the next main pass,
	/// not during the call.
	/// </summary>
	private bool mIsDestroy = false;
	private bool mIsDestroyResource = false;

	/// <summary>
	/// Pending layout loads keyed by path. updateMain runs each action once and then removes it,
	/// and a path that is already pending is not queued again.
	/// </summary>
	Dictionary<string, Action > mXUILoadActionList = new Dictionary<string, Action >();
    private Dictionary<string, XUI> mXUIList = new Dictionary<string, XUI>();
    public Dictionary<int, XUIElement> mReverseList = new Dictionary<int, XUIElement>();
    private Dictionary<string, Dictionary <string, System.Object > > mLocalResources = new Dictionary<string, Dictionary <string, System.Object>>();

    Dictionary<string, Action > mUpdateAction = new Dictionary<string, Action > ();

    long prev_time = 0;
    long prev_time_render = 0;
    long prev_time_connect = 0;
    long prev_time_input = 0;

    private XUIConst mConst = new XUIConst();

    private Dictionary<string, GameObject> mScrollGrid = new Dictionary<string, GameObject>();

    private Dictionary<string, XUIResource> mResources = new Dictionary<string, XUIResource>();

    private Dictionary<string, XUIConnecter> mConnects = new Dictionary<string, XUIConnecter>();

    /// <summary>
    /// Textures keyed by instance ID whose alpha follows mBlinkValue.
    /// </summary>
    private Dictionary<int, UITexture> mBlinkList = new Dictionary<int, UITexture>();
    private float mBlinkValue = 1.0f;


    public static XUIManager getInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Builds a layout from XML text, hands onLoad to its loader, and stores the layout under its
    /// path, replacing any earlier entry.
    /// </summary>
    public void setXml(string xml_path, string xml, Action onLoad = null)
    {
        XUI new_xui = null;
        new_xui = new XUI();
        new_xui.loadXml(xml_path, xml, onLoad);
        mXUIList[xml_path] = new_xui;
    }

	public void setConstXml(string name, string xml)
	{
		mConst.loadXml(name, xml);
	}
	public XUIConst getConst()
	{
		return mConst;
	}

	/// <summary>
	/// Queues a download that is sent only when updateMain runs it. On success, setXml stores the
	/// layout under the reply's XmlName. On failure, a retry queues the load again only when
	/// enable_error_popup is true, and it passes false, so there is at most one extra attempt.
	/// </summary>
	public void loadXml(string xml_path, bool enable_error_popup = false)
	{
        Action loadXmlByUIManager = () => {
            dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml(
                xml_path,
                new Action<GetLayoutXmlResponse>((GetLayoutXmlRes) => {
                    if(GetLayoutXmlRes.Rescode == 0)
                    {
                        XUIManager.getInstance().setXml(GetLayoutXmlRes.XmlName, GetLayoutXmlRes.XmlData);
                    }
                }),
                PopupError.GetHandler(() => {
                    if(enable_error_popup)
                        loadXml(xml_path, false);
                }),
                () => {
                    
                },
                progress
           ));            
        };

        Debug.Log(xml_path);
        if(!mXUILoadActionList.ContainsKey(xml_path))
        	mXUILoadActionList.Add(xml_path, loadXmlByUIManager);
	}

	/// <summary>
	/// Same as the overload above, but runs onLoad after setXml on success.
	/// </summary>
	public void loadXml(string xml_path, Action onLoad, bool enable_error_popup = false)
	{
        Action loadXmlByUIManager = () => {
            dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml(
                xml_path,
                new Action<GetLayoutXmlResponse>((GetLayoutXmlRes) => {
                    if(GetLayoutXmlRes.Rescode == 0)
                    {
                        XUIManager.getInstance().setXml(GetLayoutXmlRes.XmlName, GetLayoutXmlRes.XmlData, null);
                        if(onLoad != null)
                        	onLoad();
                    }
                }),
                PopupError.GetHandler(() => {
                    if(enable_error_popup)
                        loadXml(xml_path, onLoad, false);
                }),
                () => {
                    
                },
                progress
           ));            
        };

        Debug.Log(xml_path);
        // When the path is already pending, onLoad runs at once, before that pending download has
        // finished.
        if(!mXUILoadActionList.ContainsKey(xml_path))
        	mXUILoadActionList.Add(xml_path, loadXmlByUIManager);
        else if(onLoad != null)
        	onLoad();
	}

	/// <summary>
	/// Hands onLoad to setXml, so the layout's loader decides when it runs. Choosing retry in the
	/// error popup runs onError instead of queueing the load again.
	/// </summary>
	public void loadXmlEx(string xml_path, Action onLoad, Action onError = null)
	{
        Action loadXmlByUIManager = () => {
            dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml(
                xml_path,
                new Action<GetLayoutXmlResponse>((GetLayoutXmlRes) => {
                    if(GetLayoutXmlRes.Rescode == 0)
                    {
                        XUIManager.getInstance().setXml(GetLayoutXmlRes.XmlName, GetLayoutXmlRes.XmlData, onLoad);
                    }
                }),
                PopupError.GetHandler(() => {
                    if(onError != null)
                        onError();
                }),
                () => {
                    
                },
                progress
           ));            
        };

        Debug.Log(xml_path);
        if(!mXUILoadActionList.ContainsKey(xml_path))
        	mXUILoadActionList.Add(xml_path, loadXmlByUIManager);
	}

    /// <summary>
    /// Sent at once rather than queued. Retry after a failure sends the constant request again.
    /// </summary>
    public void loadConstXml(string xml_path)
    {
            dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml(
                xml_path,
                new Action<GetLayoutXmlResponse>((GetLayoutXmlRes) => {
                    if(GetLayoutXmlRes.Rescode == 0)
                    {
                        XUIManager.getInstance().setConstXml(GetLayoutXmlRes.XmlName, GetLayoutXmlRes.XmlData);
                    }
                }),
                PopupError.GetHandler(() => {
                        loadConstXml(xml_path);
                }),
                () => {
                    
                },
                progress
           ));            
    }

    public void progress(float progress)
    {
    }

    void Start()
    {
        _instance = GetComponent<XUIManager>();
        preLoadLocalResources();

        // All three timers start now, so the first connect, main and render passes come 200, 500
        // and 100 ms after Start.
        prev_time = prev_time_connect = prev_time_render = dataContainer.getLocalTimeMs();
        // Moves a value from 0 to 1 over 1.5 s and back again without end, calling
        // updateBlinkValue at each step.
        iTween.ValueTo(gameObject, iTween.Hash(new object[] {
            "from", 0.0f,
            "to", 1.0f,
            "time", 1.5f,
            "easeType", "linear",
            "onupdate", "updateBlinkValue",
            "loopType", iTween.LoopType.pingPong,
        }));
    }

    public void destroy(string xml)
    {
        if (mXUIList.ContainsKey(xml))
        {
            mXUIList[xml].destroy();
            mXUIList.Remove(xml);
        }
    }

    public void destroyAll()
    {
    	mIsDestroy = true;
    }

    private void _destroyAll()
    {
    	mIsDestroy = false;
        foreach (XUI xui in mXUIList.Values)
        {
            xui.destroy();
        }
        mXUIList.Clear();

        mReverseList.Clear();
    }



    void OnDestroy()
    {
        Debug.Log("OnDestroy");
        _instance = null;
    }

    void Update()
    {
        updateInput();

        // Each pass reads the clock again when it fires, so a late frame pushes the next run back
        // rather than catching up.
        if(dataContainer.getLocalTimeMs() - prev_time_connect >= 200)
        {
            prev_time_connect = dataContainer.getLocalTimeMs();
            updateConnect();
        }
        if(dataContainer.getLocalTimeMs() - prev_time >= 500)
        {
            prev_time = dataContainer.getLocalTimeMs();
            updateMain();
        }

        if(dataContainer.getLocalTimeMs() - prev_time_render >= 100)
        {
            prev_time_render = dataContainer.getLocalTimeMs();
            updateRender();
        }

    }

	public void updateInput()
	{
        // Only the first touch counts. Example: a touch that starts at (100,100) and ends at
        // (112,116) has a length of sqrt(144+256) = 20, which is not under 20, so no click fires.
        if (Input.touchCount > 0)
        {
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				TouchPos.x = UICamera.lastTouchPosition.x;
				TouchPos.y = UICamera.lastTouchPosition.y;
			}

	        if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				Vector2 diff = new Vector2(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y);
				diff -= TouchPos;
				
				double len = System.Math.Sqrt(diff.x * diff.x + diff.y * diff.y);
				if(len < TOUCH_RANGE && UICamera.selectedObject != null)
				{
					int instance_id = UICamera.selectedObject.GetInstanceID();
					
					if(mReverseList.ContainsKey(instance_id))
					{
						XUIElement obj = mReverseList[instance_id];
						if(obj.ContainsKey("click"))
						{
							Debug.Log("XUIManager : click : " + obj["click"]);
                            mLastClickInstanceID = instance_id;
							execute(obj["click"] as string);

                            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						}
					}
				}
			}
		}
		
		// Only the first layout found while walking the map that has back handlers gets onBack.
		if ( Input.GetKeyUp(KeyCode.Escape) )
		{
            XUI xui = null;
            foreach(KeyValuePair<string, XUI> kvp in mXUIList)
            {
                if(kvp.Value.getOnBackCount() > 0)
                {
                    xui = kvp.Value; break;
                }
            }
            
            if(xui != null)
            {
                xui.onBack();
            }
		}
	}
    
    public void updateMain()
    {
		List<string> update_xml_list = new List<string>();
		// Any layout already held under a queued path is destroyed before its load runs. Keys are
		// removed after the loop because the dictionary cannot change while it is being
		// enumerated.
		foreach(KeyValuePair<string, Action> kvp in mXUILoadActionList)
		{
			if(mXUIList.ContainsKey(kvp.Key))
			{
				mXUIList[kvp.Key].destroy();
				mXUIList.Remove(kvp.Key);
			}
			kvp.Value();
			update_xml_list.Add(kvp.Key);
		}
		foreach(string key in update_xml_list)
			mXUILoadActionList.Remove(key);

        List<string> remove_xmllist = new List<string>();
        foreach (KeyValuePair<string, XUI> kvp in mXUIList)
        {
            if(kvp.Value.onUpdate())
            {
            }

            if (kvp.Value.IsDestroyed == true)
            {
                remove_xmllist.Add(kvp.Key);
            }
        }
        foreach (string remove_xml in remove_xmllist)
        {
            mXUIList.Remove(remove_xml);
        }

        // load resource
        int load_worker = 0;
        // At most LOAD_RESOURCE_LIMIT (5) resource coroutines start per pass; the loop stops at
        // the sixth resource that is ready.
        foreach (KeyValuePair<string, XUIResource> kvp in mResources)
        {
        	if(kvp.Value == null) continue;

            if (kvp.Value.isLoad())
            {
                if(load_worker >= LOAD_RESOURCE_LIMIT)
                	break;

                load_worker++;
                StartCoroutine(kvp.Value.loadResource(kvp.Key));
            }
        }

        foreach (KeyValuePair<string, Action> kvp in mUpdateAction)
        {
            kvp.Value();
        }

        if (mIsDestroy)
        {
        	_destroyAll();
        }

        if (mIsDestroyResource)
        {  
            _destroyResourceAll();
        }
    }

    public void updateRender()
    {
        foreach (KeyValuePair<int, UITexture> kvp in mBlinkList)
        {
            if(kvp.Value == null)
                continue;

            if(!kvp.Value.transform.parent.gameObject.activeInHierarchy)
                continue;

            kvp.Value.alpha = mBlinkValue;
        }
    }

    public void updateConnect()
    {
        // Keys are copied first because entries are removed inside the loop. Each entry is either
        // started or, if null, dropped.
        var keys = new List<string>(mConnects.Keys);
        foreach (var _url in keys)
        {
            if(mConnects[_url] == null)
            {
                mConnects.Remove(_url);
                continue;
            }

            StartCoroutine(mConnects[_url].connect());
            mConnects.Remove(_url);
        }
    }

    public void setActionOnUpdate(Action a, string key)
    {
        mUpdateAction[key] = a;
    }

    public void destroyResourceAll()
    {
        mIsDestroyResource = true;
    }
    
    private void _destroyResourceAll()
    {

        foreach (KeyValuePair<string, XUIResource> kvp in mResources)
        {
            kvp.Value.destroy();
        }
        mIsDestroyResource = false;
    }

    /// <summary>
    /// Keyed by the element's url attribute; the resource is created through
    /// XUIResource.getInstance the first time that url is asked for.
    /// </summary>
    public System.Object getResource(XUIElement obj)
    {
        string url = (string)(obj["url"]);

        if(!mResources.ContainsKey(url))
        {
            mResources[url] = XUIResource.getInstance(obj);
        }

        return mResources[url].Resource;
    }

    public void preLoadLocalResources()
    {
        // Child folders are resource types, and their children are the objects. Only the font and
        // animator folders are filled, and the root is deactivated afterwards.
        Transform rootResources = transform.Find("XUILocalResources");

        for (int i = 0; i < rootResources.childCount; i++)
        {
            Transform tfFirst = rootResources.GetChild(i);
            mLocalResources[tfFirst.name] = new Dictionary<string, System.Object>();

            for (int j = 0; j < tfFirst.transform.childCount; j++)
            {
                Transform tfSecond = tfFirst.transform.GetChild(j);

                switch (tfFirst.name)
                {
                    case "font": mLocalResources["font"][tfSecond.name] = tfSecond.GetComponent<UIFont>(); break;
                    case "animator": mLocalResources["animator"][tfSecond.name] = tfSecond.GetComponent<Animator>(); break;
                }
            }
        }
        rootResources.gameObject.SetActive(false);
    }

    public System.Object getLocalResource(string res_type, string res_name)
    {
        if ((mLocalResources.ContainsKey(res_type) == false) || (mLocalResources[res_type].ContainsKey(res_name) == false))
        {
            return null;
        }
        return mLocalResources[res_type][res_name];
    }

    /// <summary>
    /// Calls a static method named as Class.Method(args) through reflection. Example:
    /// "Foo.Bar(a,b)" becomes class Foo, method Bar and string arguments a and b, and _arg, when
    /// given, is added last. Returns null if there is no dot, or if the type or method is not
    /// found.
    /// </summary>
    public System.Object execute(string _method, System.Object _arg = null)
    {
        System.Object retObj = null;

        string[] tgt = _method.Split(new char[] { '.' }, 2);
        if (tgt.Length <= 1)
            return null;

        string[] funcAndArgs = tgt[1].Split('(');
        if (funcAndArgs.Length > 1 && funcAndArgs [1].Length > 0)
        {
            funcAndArgs [1] = funcAndArgs [1].Remove(funcAndArgs [1].Length - 1); // delete ')'
        }

        string className = tgt[0];
        string funcName = funcAndArgs[0];

        string[] funcArgs = null;

        // For connect, and for any text containing .php, the whole argument text is kept as one
        // string without splitting on commas.
        if(funcName == "connect")
        {
			funcArgs = new string[1];
			funcArgs[0] = funcAndArgs[1];
        }
        else if(_method.IndexOf(".php") > 0)
        {
			funcArgs = new string[1];
			string[] args = _method.Split ('(');
			funcArgs [0] = args [1].Remove (args [1].Length - 1);
        }
		else if(funcAndArgs.Length >= 2 )
        {
            string parameters = funcAndArgs[1];
            if(parameters != string.Empty)
            {
		        funcArgs = parameters.Split(',');
            }
        }

        // Given a bare name, Type.GetType searches only this assembly and the core library, and
        // needs the type's full name.
        Type type = Type.GetType(className);
        if (type == null)
            return null;

        System.Reflection.MethodInfo method = type.GetMethod(funcName);
        if (method == null)
            return null;

        System.Object[] argObjs = null;
        if (_arg != null && funcArgs != null)
        {
            argObjs = new System.Object[funcArgs.Length + 1];
            System.Object[] argObj = new System.Object[] {
                _arg,
            };

            funcArgs.CopyTo(argObjs, 0);
            argObj.CopyTo(argObjs, funcArgs.Length);
        }
        else if(funcArgs != null)
        {
            argObjs = funcArgs;
        }
        else if(_arg != null)
        {
            argObjs = new System.Object[] {
                _arg,
            };
        }

        retObj = method.Invoke(null, argObjs);

        return retObj;
    }

    /// <summary>
    /// Starts at -1, so getLastClickElement returns null before any click or once the element has
    /// left mReverseList.
    /// </summary>
    private int mLastClickInstanceID = -1;
    public XUIElement getLastClickElement()
    {
        if (!mReverseList.ContainsKey(mLastClickInstanceID))
        {
            return null;
        }
        return mReverseList[mLastClickInstanceID];
    }

    public void addGridObject(string name, GameObject grid)
    {
        mScrollGrid[name] = grid;
    }


    public void addBlink(UITexture tex)
    {
        mBlinkList.Add(tex.GetInstanceID(), tex);
    }
    public void updateBlinkValue(float val)
    {
        mBlinkValue = val;
    }

    /// <summary>
    /// Queues a request that updateConnect starts on its next run. A call for a URL that is still
    /// waiting is ignored, together with its callbacks.
    /// </summary>
    public void connect(string _url, string _json_params, Action<string> _success, Action _error, bool _isCompress)
    {
        if(mConnects.ContainsKey(_url))
        {
            return ;
        }

        mConnects.Add(_url, new XUIConnecter(_url, _json_params, _success, _error, _isCompress));
    }
}
