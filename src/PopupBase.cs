/*
 * Loads popups from prefabs in Resources, puts them under a camera's popup root with a reset local
 * transform, and keeps them in a shared static list that drops destroyed entries when counted.
 * appear scales and fades the appear handler in with iTween and TweenAlpha. disappear grows and
 * fades it out, then destroys the popup. Both animations pass their completion Action to
 * iTweenAction, which iTween calls by name on this GameObject. If there is no appear handler, both
 * methods log an error and finish at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;							// predicate


public abstract class PopupBase : MonoBehaviour
{
	[SerializeField]
	protected UIRect				m_AppearHandler;
	[NonSerialized]
	private float					m_AppearDuration	= 0.3f;
	[NonSerialized]
	private float					m_DisappearDuration	= 0.15f;

	[NonSerialized]
	private bool					m_isClosed;

	protected virtual Transform getPopupRoot()
	{
		return FrontmostCamera.instance.popupRoot;
	}

	protected virtual Transform getErrorRoot()
	{
		return ErrorCamera.instance.popupRoot;
	}


	//---------------------------------------------- static
	static List<GameObject>			m_PopupBaseList;

	// 팝업 확인
	static void CreatePopupBaseList()
	{
		if( m_PopupBaseList == null )
		{
			m_PopupBaseList	= new List<GameObject>();
		}
	}
	
	
	public static int PopupBaseTotal()
	{
		CreatePopupBaseList();
		// Destroyed Unity objects compare equal to null, so only live popups are counted.
		m_PopupBaseList.RemoveAll(x => x == null);
		return m_PopupBaseList.Count;
	}

	
	
	public static TYPE load<TYPE> (string prefabName)
		where TYPE : PopupBase
	{
		// The prefab must carry a TYPE component, and init runs before the popup is added to the
		// list.
		TYPE popup	= UnityEngine.Object.Instantiate( Resources.Load<GameObject>( prefabName ) ).GetComponent<TYPE>();
		popup.init();
		
		CreatePopupBaseList();
		
		m_PopupBaseList.Add( popup.gameObject );
		return popup;
	}
	
	protected virtual void init()
	{
		// The parent is set first so the reset values below are relative to the popup root.
		transform.parent		= getPopupRoot();
		transform.localPosition	= Vector3.zero;
		transform.localRotation	= Quaternion.identity;
		transform.localScale	= Vector3.one;
		
	}

	/// <summary>
	/// Sets the layer on go and, recursively, on every descendant.
	/// </summary>
	void changeLayers(GameObject go, int layer)
	{
		go.layer = layer;
		foreach( Transform child in go.transform )
		{
			changeLayers(child.gameObject, layer);
		}
	}


	//--------------------------------------------------------------
	public bool isClosed { get { return m_isClosed; } }

	//--------------------------------------------------------------
	public virtual void close()
	{
		if( m_isClosed == false )
		{
			m_isClosed	= true;
			UnityEngine.Object.Destroy( gameObject );
		}
	}

	public virtual void appear( Action finished = null )
	{
		if( m_AppearHandler == null )
		{
			Debug.LogError( "Appear Handler is NULL!" );
			gameObject.SetActive( true );

			if( finished != null ) { finished(); }
			return;
		}

		// Starts small and almost transparent: alpha goes to 0.1 at once, with a duration of 0.
		m_AppearHandler.transform.localScale	= new Vector3( 0.2f, 0.2f, 0.2f );
		TweenAlpha.Begin( m_AppearHandler.gameObject, 0f, 0.1f );

		gameObject.SetActive( true );
		iTween.ScaleTo( m_AppearHandler.gameObject,
		               iTween.Hash( "scale", Vector3.one,
		            				"time", m_AppearDuration,
		            				"easetype", iTween.EaseType.easeInOutBack,
		            				"oncomplete", "iTweenAction",
		            				"oncompletetarget", this.gameObject,
		            				"oncompleteparams" , (Action)(() => {
			
			if( finished != null ) { finished(); }

		})) );
		// The fade runs alongside the scale tween over the same duration.
		TweenAlpha.Begin( m_AppearHandler.gameObject, m_AppearDuration, 1f );
	}
	
	public virtual void disappear( Action finished = null )
	{
		if( m_AppearHandler == null )
		{
			Debug.LogError( "Appear Handler is NULL!" );
			close();

			if( finished != null ) { finished(); }
			return;
		}

		iTween.ScaleTo( m_AppearHandler.gameObject,
		               iTween.Hash( "scale", m_AppearHandler.transform.localScale * 1.2f,
		            				"time", m_DisappearDuration,
		            				"easetype", iTween.EaseType.linear,
		            				"oncomplete", "iTweenAction",
		            				"oncompletetarget", this.gameObject,
		            				"oncompleteparams" , (Action)(() => {

			// close runs before finished, so the callback already sees isClosed as true.
			close();
			if( finished != null ) { finished(); }

		})) );
		TweenAlpha.Begin( m_AppearHandler.gameObject, m_DisappearDuration, 0f );
	}

	/// <summary>
	/// The name must match the "oncomplete" strings, because iTween calls this method by name with
	/// the oncompleteparams Action.
	/// </summary>
	void iTweenAction( object action )
	{
		((System.Action)action).Invoke();
	}
}
