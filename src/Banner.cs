/*
 * Shows one banner, either a static image or an instantiated animation prefab for urls starting
 * with "anim_", plus optional decoration prefabs, all fetched through AssetBundleLoadAuto
 * callbacks. Load records the tap action and event data, clears m_IsLoaded and picks a path by the
 * url prefix. The decoration overload runs that Load, destroys the decorations it loaded before
 * and starts one prefab load per decoration url. The image and animation callbacks set m_IsLoaded
 * and enlarge m_MainWidget to the largest child widget. Callers check IsLoaded and then call View
 * to reveal and scale the texture; Release clears the action, texture and decorations.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson.CalreTo;

// バナー管理
public class Banner : MonoBehaviour
{
    [SerializeField]
    private UIWidget m_MainWidget;      // 自身・配下の画像のメインとなるWidget

    [SerializeField]
    private UITexture m_Texture;        // 読み込む画像
    
    [SerializeField]
    private OnClickCallAction m_Click;  // 押したら呼ばれる

    /// <summary>
    /// Awake replaces this list with a new empty one, so it only ever holds objects that LoadPrefab
    /// instantiated.
    /// </summary>
    [SerializeField]
    private List<GameObject> m_DecoList;// 画像に加えて読み込んだ装飾

    [SerializeField]
    private Transform m_ScalePivot;     // バナーを拡大する際の基準点

    /// <summary>
    /// Set to the Animator found on the loaded animation object; LoadAnimation destroys that object
    /// before starting another load.
    /// </summary>
    private Animator m_Animator;        // アニメ再生していた場合保持する物

    /// <summary>
    /// Set true only by the image and animation callbacks and reset by Load; decoration loads never
    /// change it.
    /// </summary>
    private bool m_IsLoaded;            // 読み込み完了か

    // イベントクエストデータ
    private EventQuestContainer m_EventData;
    public EventQuestContainer EventData
    {
        get { return m_EventData; }
        set { m_EventData = value; }
    }


    public static Banner GetInstance( Transform parent = null )
    {
        string path = "Prefabs/MyPage/Common/Banner";

        Banner prefab = Resources.Load<Banner>(path);
        Banner instance = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);

        if (parent != null)
        {
            instance.transform.SetParent(parent, false);
        }

        return instance;
    }


    public void Load( string url, System.Action click, EventQuestContainer event_data = null )
    {
        m_Click.m_Action = click;
        m_EventData = event_data;

        m_IsLoaded = false; // 再読み込み対応

        // アニメ
        if (!string.IsNullOrEmpty(url) && url.StartsWith("anim_"))
        {
            // Only a non-empty url beginning with "anim_" takes this path; a null or empty url
            // goes to the image path.
            LoadAnimBanner(url, click, event_data);
        }
        else
        {
            LoadImageBanner(url, click, event_data);
        }
    }
    /// <summary>
    /// The main Load is started first, and then the decorations it loaded before are destroyed.
    /// Each entry of deco_url is then loaded as its own prefab child of the banner.
    /// </summary>
    public virtual void Load(string url, string[] deco_url, System.Action click, EventQuestContainer event_data = null)
    {
        Load(url, click, event_data);
        
        // 読み込んだ飾りだけ削除
        DestroyDecoObject();
        if ( deco_url == null )
        {
            // カウントアップバナーでリソースがない場合もあるので、通常は落とさないように戻す
            return;
        }
        for (int i = 0; i < deco_url.Length; ++i)
        {
            LoadPrefab( deco_url[i] );
        }
    }

    private void LoadImageBanner(string url, System.Action click, EventQuestContainer event_data = null)
    {
        // URLが無い場合(画像出す必要ないよ)
        if (string.IsNullOrEmpty(url))
        {
            // With no url nothing is loaded: the texture is shown as it is and m_IsLoaded stays
            // false.
            m_Texture.enabled = true;
            return;
        }

        // 画像読み込み開始
        LoadImage(url);
    }

    private void LoadAnimBanner(string url, System.Action click, EventQuestContainer event_data = null)
    {
        // URLが無い場合(画像出す必要ないよ)
        if (string.IsNullOrEmpty(url))
        {
            // With no url any earlier animation object is kept, because LoadAnimation is never
            // reached, and m_IsLoaded stays false.
            return;
        }

        // アニメ読み込み開始
        LoadAnimation(url);
    }


    private void LoadImage(string url)
    {
        // 再ロード対応
        m_Texture.enabled = false;

        // The texture is disabled before the request, and this callback never enables it again, so
        // it stays hidden until View runs. Unity's overloaded == makes this null once the
        // component is destroyed, so late callbacks return without touching it.
        AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry
            (
                url,
                (Object asset) =>
                {
                    // GameObject内の参照取れてない場合は消えてるのでreturn
                    if (this == null || gameObject == null) return;

                    // 画像読み込み完了
                    GameObject obj = asset as GameObject;
                    UITexture texture = obj.GetComponent<UITexture>();
                    if (texture != null)
                    {
                        m_Texture.mainTexture = texture.mainTexture;

                        // 画像の差し替えで拡大にする場合
                        m_Texture.MakePixelPerfect();

                        // 差し替えなので、描画更新をかけておく
                        m_Texture.SetDirty();
                    }

                    // 読み込み完了
                    m_IsLoaded = true;

                    // バナーのサイズを取る
                    UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
                    // Width and height are maximised separately over every child widget, including
                    // m_MainWidget itself. E.g. children of 300x80 and 200x120 give at least
                    // 300x120. The size only grows.
                    for (int i = 0; i < widgets.Length; ++i)
                    {
                        m_MainWidget.width = System.Math.Max(m_MainWidget.width, widgets[i].width);
                        m_MainWidget.height = System.Math.Max(m_MainWidget.height, widgets[i].height);
                    }
			    }
                ,false
                ,false
            );
    }

    private void LoadAnimation(string url)
    {
        // 再生中のアニメーションの情報を削除
        if (m_Animator != null) Destroy(m_Animator.gameObject);
        // The previous animation object is destroyed before loading, so reloading does not leave
        // two animations under the banner.
        m_Animator = null;

        AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry
            (
                url,
                (Object asset) =>
                {
                    // GameObject内の参照取れてない場合は消えてるのでreturn
                    if (this == null || gameObject == null) return;

                    // 画像読み込み完了
                    GameObject load_anim = Instantiate(asset, Vector3.zero, Quaternion.identity) as GameObject;
                    m_Animator = load_anim.GetComponent<Animator>();
                    // SetParent is called with worldPositionStays false, so the animation keeps
                    // its local transform under the banner.
                    load_anim.transform.SetParent(transform, false);

                    // 読み込み完了
                    m_IsLoaded = true;

                    // バナーのサイズを取る
                    UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
                    for (int i = 0; i < widgets.Length; ++i)
                    {
                        m_MainWidget.width = System.Math.Max(m_MainWidget.width, widgets[i].width);
                        m_MainWidget.height = System.Math.Max(m_MainWidget.height, widgets[i].height);
                    }
                }
                , false
                , false
            );
    }


    private void LoadPrefab( string bundle_url )
    {
        AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry
            (
                bundle_url,
                (Object asset) =>
                {
                    // GameObject内の参照取れてない場合は消えてるのでreturn
                    if (this == null || gameObject == null) return;

                    // 生成
                    GameObject deco = Instantiate(asset, Vector3.zero, Quaternion.identity) as GameObject;
                    // An asset that is not a GameObject gives null from the as cast and is
                    // skipped.
                    if (deco != null)
                    {
                        deco.transform.SetParent(transform, false);
                        // Listed so DestroyDecoObject removes it on the next decoration Load or on
                        // Release.
                        m_DecoList.Add(deco);
                    }
                },false,false
            );
    }
    // 読み込んだ飾りを破棄
    private void DestroyDecoObject()
    {
        if ( m_DecoList == null )
        {
            return;
        }
        for (int i = 0; i < m_DecoList.Count; ++i)
        {
            Destroy(m_DecoList[i]);
        }

        // Cleared after destroying, so the list never keeps references to destroyed objects.
        m_DecoList.Clear();
    }
	
	// バナーの情報を削除
	public void Release()
	{
		// Release does not touch the animation object or m_IsLoaded.
		m_Click.m_Action = null;
		m_Texture.enabled = false;
		m_Texture.mainTexture = null;
        DestroyDecoObject();
	}


    public bool IsLoaded()
    {
        return m_IsLoaded;
    }

    /// <summary>
    /// Multiplies the texture's current size, so calls compound: 400x100 at 1.5 becomes 600x150,
    /// and another call at 1.5 gives 900x225. The int casts drop fractions, and m_MainWidget is
    /// overwritten with the same size, replacing the maximum found on load.
    /// </summary>
    public virtual void View(float scale = 1.0f )
    {
        m_Texture.enabled = true;

        float width = m_Texture.width * scale;
        float height = m_Texture.height * scale;

        m_Texture.width = (int)width;
        m_Texture.height = (int)height;
        m_MainWidget.width = (int)width;
        m_MainWidget.height = (int)height;
    }


    public void AddGameObject(GameObject add_obj)
    {
        if (add_obj == null) return;

        // Parented under m_ScalePivot with its local transform kept, so it follows the pivot when
        // the banner is scaled. A null argument is ignored.
        add_obj.transform.SetParent(m_ScalePivot, false);
    }

    void Awake()
    {
        // 初期状態は見えないように
        m_Texture.enabled = false;

        // The texture starts hidden and is shown by View or by an image Load with an empty url.
        m_DecoList = new List<GameObject>();
    }
}
