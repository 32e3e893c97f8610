/*
 * Drives one stamp cell. SetStamp wires the click actions, starts loading the stamp's asset
 * bundle, and greys out and disables stamps whose exp is below norm. Tapping the cell opens a
 * preview and clears the new flag on the server once. It also arms a confirm action that sends the
 * stamp to the chat and closes the popup. LoadStamp starts on each OnEnable, waits for a bundle,
 * then shows its texture or an error popup with retry.
 */
using LitJson.CalreTo;
using System.Collections;
using UnityEngine;

public class StampItem : MonoBehaviour
{
	private UserStampContainer m_StampData;
	[SerializeField]
	private UITexture m_Stamp;
	[SerializeField]
	private OnClickCallAction[] m_ClickAction;
	[SerializeField]
	private GameObject m_PreView;
	[SerializeField]
	private UITexture m_PreViewStamp;
	[SerializeField]
	private GameObject m_NewObject;
	[SerializeField]
	private BoxCollider m_Collider;
	private int m_StampBundleNo;
	/// <summary>
	/// SetStamp assigns this and LoadStamp clears it after each attempt; LoadStamp waits while it
	/// is null.
	/// </summary>
	private AssetBundleObjects m_StampBundle;
	private ChatTableView m_Chat;
	/// <summary>
	/// OnEnable can run before SetStamp, so LoadStamp polls for the bundle instead of assuming it
	/// exists.
	/// </summary>
	private void OnEnable()
	{
		StartCoroutine(LoadStamp());
	}
	public void SetStamp(UserStampContainer _stamp, ChatTableView _chat, PopupStackable _pop)
	{
		if (_stamp == null)
		{
		}
		else
		{
			this.m_StampData = _stamp;
			this.m_Chat = _chat;
			// With no image name, nothing is wired or loaded.
			if (this.m_StampData.image_name == string.Empty)
			{
			}
			else
			{
				this.m_ClickAction[0].m_Action = delegate
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					this.m_PreViewStamp.mainTexture = this.m_Stamp.mainTexture;
					if (this.m_StampData.is_new == 1)
					{
						this.SendNewUpdate(this.m_StampData.stamp_id);
						this.m_StampData.is_new = 0;
						this.m_NewObject.SetActive(false);
					}
					this.m_PreView.SetActive(true);
					// The confirm action is assigned only once a preview has opened, and it
					// captures _pop so it can close the popup after sending.
					this.m_ClickAction[2].m_Action = delegate
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						this.m_Chat.SetSendStamp(this.m_StampData.stamp_id);
						this.m_PreViewStamp.mainTexture = null;
						this.m_PreView.SetActive(false);
						_pop.close();
					};
				};
				this.m_ClickAction[1].m_Action = delegate()
				{
					CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
					this.m_PreViewStamp.mainTexture = null;
					this.m_PreView.SetActive(false);
				};
				string stampUrl = Global.GetStampUrl(_stamp.image_name);
				this.m_StampBundleNo = Global.assetBundleManager.Load(stampUrl, null, true, false);
				this.m_StampBundle = Global.assetBundleManager.Get(this.m_StampBundleNo);
				this.m_NewObject.SetActive(_stamp.is_new == 1);
				// For example, exp 3 with norm 5 draws the stamp grey and turns off its collider,
				// so it cannot be tapped.
				if (_stamp.exp < _stamp.norm)
				{
					this.m_Stamp.color = Color.gray;
					this.m_Collider.enabled = false;
				}
				else
				{
                    this.m_Stamp.color = Color.white;
					this.m_Collider.enabled = true;
				}
			}
		}
	}

    private void SendNewUpdate(int _id)
	{
		// The action is declared first so it can pass itself to PopupError.GetHandler, which lets
		// an error retry the same request.
		System.Action act = null;
		act = delegate
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.UpdateNewStamp(_id, delegate(CalreTo.LordeNo.UpdateNewStampResponse res)
			{
				WaitIcon.Stop();
			}, PopupError.GetHandler(act), delegate
			{
			}, new System.Action<float>(WaitIcon.Progress)));
		};
		act();
	}


    private IEnumerator LoadStamp()
    {
        while (m_StampBundle == null)
        {
            yield return null;
        }

        if (m_StampBundle.isError)
        {
            // The popup's retry reloads the bundle and restarts loading through OnEnable.
            PopupError.Open(m_StampBundle, () =>
            {
                m_StampBundleNo = Global.assetBundleManager.Load(Global.GetStampUrl(m_StampData.image_name), null, true, false);
                m_StampBundle = Global.assetBundleManager.Get(m_StampBundleNo);
                OnEnable();
            });

            // Clearing the bundle makes a restarted LoadStamp wait until the retry assigns a new
            // one.
            m_StampBundle = null;
            yield break;
        }

        while (!m_StampBundle.isDone)
        {
            yield return null;
        }

        GameObject stampObject = (GameObject)m_StampBundle.Object[0].asset;
        Global.assetBundleManager.Unload(m_StampBundleNo);

        UITexture stampTexture = stampObject.GetComponent<UITexture>();
        // If the asset has no UITexture, the stamp is not shown.
        if (stampTexture == null)
        {
            m_StampBundle = null;
            yield break;
        }

        m_Stamp.mainTexture = stampTexture.mainTexture;
        m_Stamp.MakePixelPerfect();
        m_Stamp.gameObject.SetActive(true);
        m_StampBundle = null;
        yield return null;
    }
}
