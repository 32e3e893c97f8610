using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ShopItemPopup : PopupBase
{
    #region Parameter
    [SerializeField]
    GameObject MyParentObject;
    [SerializeField]
    PackItemNode MyNodeParent;
    [SerializeField]
    UISprite MyPackItemIconSprite;
    [SerializeField]
    UILabel MyPackItemNameLabel;
    [SerializeField]
    UILabel MyPackItemInfoLabel;

    [SerializeField]
    NodeListBase MyNodeListBase;
    #endregion

    #region LabelCache
    Action MyAction;

    AssetBundleObjects m_Bundle;
    int m_BundleNo;
	#endregion

	#region Method
    /// <summary>
    /// Fills the labels from the container, rebuilds the item list, then starts loading the popup
    /// bundle whose handle the Load coroutine polls and plays the tap sound before showing.
    /// </summary>
    public void Set(ShopPackInfoContainer container,Action onClick)
    {
        MyPackItemIconSprite.spriteName = container.PackSpriteName;
        MyPackItemNameLabel.text = container.PackName;
        MyPackItemInfoLabel.text = container.Info;
        MyAction = onClick;

        // Clears nodes from an earlier call so repeated Set calls don't pile up items; Renew after
        // the loop lays out only the new ones.
        MyNodeListBase.Reset();
        foreach (var item in container.Item)
        {
            if(!string.IsNullOrEmpty(item.SpriteName))
            {
                // Each shown item is a copy of the template node, which Awake deactivates, so the
                // copy must be activated here.
                PackItemNode node = Instantiate(MyNodeParent);
                node.gameObject.SetActive(true);
                node.Set(item);
                MyNodeListBase.Add(node.gameObject);
            }
        }
        MyNodeListBase.Renew();
        string assetName = "Shop/tx_s_popup";
        m_BundleNo = Global.assetBundleManager.Load(assetName);
        m_Bundle = Global.assetBundleManager.Get(m_BundleNo);

        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        this.appear();
    }

    public void PressCall_Click( string code )
	{
		switch( code ) {
		case "CancelButton":
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			Destroy( gameObject );
			break;
        case "PayButton":
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            // Destroy only takes effect at the end of the frame, so the callback still runs in
            // this call.
            Destroy(gameObject);
            MyAction();
            break;
		default:
			break;
		}
	}
	#endregion

	#region Coroutine
	/// <summary>
	/// Fails over to the error popup with RetryLoad, or waits until the bundle is done, takes its
	/// first object's UIAtlas for the icon sprite and releases the handle.
	/// </summary>
	IEnumerator Load()
	{
        if (m_Bundle == null)
        {
            yield return null;
        }

        if (m_Bundle.isError)
        {
            // The failed handle is released so that RetryLoad, passed to the error popup, loads
            // the bundle anew.
            Global.assetBundleManager.Unload(m_BundleNo);
            PopupError.Open(m_Bundle, RetryLoad);
            m_Bundle = null;
            yield break;
        }
        while (!m_Bundle.isDone) { yield return null; }

        // The asset is read before Unload releases the handle.
        GameObject assetBundle = (GameObject)m_Bundle.Object[0].asset;
        Global.assetBundleManager.Unload(m_BundleNo);

        UIAtlas atlas = assetBundle.GetComponent<UIAtlas>();
        if (atlas == null)
        {
            m_Bundle = null;
            yield break;
        }

        MyPackItemIconSprite.atlas = atlas;

        m_Bundle = null;
        yield return null;
	}

    void RetryLoad()
    {
        m_BundleNo = Global.assetBundleManager.Load("Shop/tx_s_popup");
        m_Bundle = Global.assetBundleManager.Get(m_BundleNo);
        // Going through OnEnable restarts the Load coroutine with the new handle.
        OnEnable();
    }
	#endregion

	#region UnityMethod
	void Awake()
    {
        init();
        // Hides the parent object and the template node so that only the copies made in Set show.
        Global.SetActiveCompletion(MyParentObject,false);
        Global.SetActiveCompletion(MyNodeParent.gameObject, false);
	}

    void OnEnable()
	{
		// Runs each time the object is enabled.
		StartCoroutine( Load() );
	}
    #endregion
}
