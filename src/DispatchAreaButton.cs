/*
 * Shows one dispatch area entry. SetData shows the lock overlay and unlock text, clears the
 * selection highlight and starts an asset bundle load, whose callback sets the area icon when it
 * arrives.
 */
using UnityEngine;

public class DispatchAreaButton : MonoBehaviour {

	[SerializeField]
	private GameObject m_LockObject;
	[SerializeField]
	private UILabel m_UnlockLabel;
	[SerializeField]
	private UITexture m_AreaIcon;
	[SerializeField]
	private GameObject m_SelectObject;


	/// <summary>
	/// Non-null while an icon load is pending; Load drops new requests until the success or error
	/// callback clears it.
	/// </summary>
	private AssetBundleObjects m_StageIconBundle;
	private string m_AreaIconFile;


	public void SetData(int _lock, string _unlock, string _icon)
	{
		// The lock overlay is shown when _lock is 0 and hidden for any other value.
		m_LockObject.SetActive(_lock == 0);
		m_UnlockLabel.text = _unlock;

		ActiveSelectObject(false);
		Load(_icon);
	}

	public void Load(string area_icon)
	{
		if(m_StageIconBundle == null)
		{
			m_AreaIcon.mainTexture = null;

			m_AreaIconFile = area_icon;

			var load = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
			m_StageIconBundle = load.LoadStart(m_AreaIconFile,
				asset => {
					var main_obj = (GameObject)asset;
					var sprite = main_obj.GetComponent<SpriteRenderer>();
					if (sprite != null)
					{
						m_AreaIcon.mainTexture = sprite.sprite.texture;
						m_AreaIcon.depth = 1;
						m_AreaIcon.MakePixelPerfect();
					}
					m_StageIconBundle = null;
				},
				()=>{ 
					PopupError.Open(m_StageIconBundle, ()=>{Load(m_AreaIconFile);});
					m_StageIconBundle = null; 
				}
				, false);
		}
	}

	public void ActiveSelectObject(bool _flag)
	{
		m_SelectObject.SetActive(_flag);
	}
}
