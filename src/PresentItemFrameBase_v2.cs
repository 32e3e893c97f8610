/*
 * Shows one reward entry, taken from a login stamp, a present or a trophy, as a face icon when
 * contents_type is 2 and as an item icon otherwise. Each Set call first destroys the icon created
 * last time, spawns a new icon of the right kind under this transform, fills it, and copies this
 * widget's depth to it. Awake has to run before Set, because it caches the widget and hides the
 * placeholder object.
 */
using UnityEngine;

public class PresentItemFrameBase_v2 : MonoBehaviour
{
	[SerializeField] private GameObject MyHideObject;

	private ItemIconPrefab_v2	MyItemIconPrefab;
	private FaceIconPrefab_v2	MyFaceIconPrefab;
	private GameObject			MyObject;
	private UIWidget			MyUIWidget;
	
    public void Set(LitJson.CalreTo.LoginStampContainer container)
	{
		// CheckContensType also creates the icon, so the prefab field used next is the one it has
		// just set.
		if ( CheckContensType(container.contents_type))
		{
			MyFaceIconPrefab.Set(container);
			MyFaceIconPrefab.Scale(1.18f);
			// The depth is copied only when this object has a UIWidget; otherwise the icon keeps
			// its own depth.
			if ( MyUIWidget != null) MyFaceIconPrefab.hasDepth = MyUIWidget.depth;
			return;
		}
		MyItemIconPrefab.Set(container);
		if ( MyUIWidget != null) MyItemIconPrefab.hasDepth = MyUIWidget.depth;
	}
	public void Set(LitJson.CalreTo.PresentContainer container)
	{
		if ( CheckContensType(container.contents_type))
		{
			MyFaceIconPrefab.Set(container);
			MyFaceIconPrefab.Scale(1.18f);
			if ( MyUIWidget != null) MyFaceIconPrefab.hasDepth = MyUIWidget.depth;
			return;
		}
		MyItemIconPrefab.Set(container);
		if ( MyUIWidget != null) MyItemIconPrefab.hasDepth = MyUIWidget.depth;
	}
	public void Set(LitJson.CalreTo.UserTrophyContainer container)
	{
		if ( CheckContensType(container.contents_type))
		{
			MyFaceIconPrefab.Set(container);
			MyFaceIconPrefab.Scale(1.18f);
			if ( MyUIWidget != null) MyFaceIconPrefab.hasDepth = MyUIWidget.depth;
			return;
		}
		MyItemIconPrefab.Set(container);
		if ( MyUIWidget != null) MyItemIconPrefab.hasDepth = MyUIWidget.depth;
	}
	
	private bool CheckContensType(int contents_type)
	{
		if ( contents_type != 2 )
		{
			_InstantiateItem();
			return false;
		}
		_InstantiateFace();
		return true;
	}
	
	
	private void _InstantiateItem()
	{
		_Destroy();
		MyItemIconPrefab = ItemIconPrefab_v2.GetInstance(this.gameObject.transform);
		MyObject = MyItemIconPrefab.gameObject;
	}
	
	private void _InstantiateFace()
	{
		_Destroy();
		MyFaceIconPrefab = FaceIconPrefab_v2.GetInstance(this.gameObject.transform);
		MyObject = MyFaceIconPrefab.gameObject;
	}

	private void _Destroy()
	{
		// The object is deactivated before Destroy because Unity removes a destroyed object only
		// at the end of the frame.
		if ( MyObject != null )
		{
			Global.SetActiveCompletion(MyObject, false);
			Destroy(MyObject);
		}
	}
	
	private void Awake() 
	{
		MyHideObject.SetActive( false );
		MyUIWidget = this.gameObject.GetComponent<UIWidget>();
	}
	
	private void OnDestroy()
	{
		// Destroys whichever icons the fields still reference and clears the fields.
		if( MyItemIconPrefab != null )
		{
			GameObject.Destroy( MyItemIconPrefab.gameObject );
			MyItemIconPrefab = null;
		}
		if( MyFaceIconPrefab != null )
		{
			GameObject.Destroy( MyFaceIconPrefab.gameObject );
			MyFaceIconPrefab = null;
		}
	}
}
