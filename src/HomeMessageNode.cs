/*
 * Fills one message row from a message container: face icon, title, elapsed time, type sprites,
 * new mark and lock icons. It also installs the tap handlers. Tapping a lock or unlock icon asks
 * for confirmation and sends a status request. On success a popup appears, and closing it flips
 * the icons and asks the post menu to renew its state. Set may be called again on the same node,
 * which replaces the earlier handlers.
 */
using UnityEngine;
using System.Collections.Generic;

using CalreTo.LordeNo;
using LitJson.CalreTo;

public class HomeMessageNode : MonoBehaviour
{
    [SerializeField]
    private UISprite m_TypeIcon;
    [SerializeField]
    private UISprite m_TypeStrIcon;
    [SerializeField]
    private UILabel m_Message;
    [SerializeField]
    private UILabel m_Date;
    [SerializeField]
    private Transform m_Pivot;
    [SerializeField]
    private OnClickCallAction m_ClickMessage;
    [SerializeField]
    private UISprite m_NewIcon;
    [SerializeField]
    private UISprite m_LockIcon;
    [SerializeField]
    private UISprite m_UnlockIcon;
    private FaceIcon m_FaceIcon;
    /// <summary>
    /// Rebuilt on every Set call.
    /// </summary>
    private Dictionary<string, OnClickCallAction> m_Clicks;

    public void Set( MessageContainer mes_data, System.Action click_mes, System.Action click_face, bool lockHide = false )
    {
        // The face icon is created once and reused by later Set calls.
        if( m_FaceIcon == null )
        {
            m_FaceIcon = Instantiate<FaceIcon>( Resources.Load<FaceIcon>( "OnRom/MyPage/FaceIcon" ) );
            m_FaceIcon.transform.parent = m_Pivot;
            m_FaceIcon.transform.localScale = Vector3.one;
            m_FaceIcon.transform.localPosition = new Vector3( -348, 0, 0 );
            m_FaceIcon.m_Depth = 2;
        }
        
        // Handlers are looked up by key. The "UnLockIcon" and "LockIcon" entries must be present,
        // or the dictionary indexing below throws.
        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject, true);
        System.Action request_update_message_lock = null;
        string mid = mes_data.message_id.ToString();
        // Sends status 1 for this message. It retries itself through the error handler, which is
        // why it is declared before it is assigned.
        request_update_message_lock = () => {
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(
                dataContainer.Con.SetMessageStatus(
                    mid,
                    1.ToString(),
                    (SetMessageStatusResponse res) => {
                        WaitIcon.Stop();
                        dataContainer.Cm.finish();
                        Debug.Log("Update message Lock Complete.\n");
                        Debug.Log("Rescode\t : " + res.Rescode);
                        // Non-zero result codes show nothing, and the icons stay as they were.
                        if(res.Rescode==0)
                        {
                            new PopupMessage.Builder().setTitle("完了").setText("[000000]メッセージを保護しました。").
                            addButton( PopupButton.typeClose ,(x2)=>{
                                x2.close();
                                UpdateLockIcon();
                                HomeMenuPost.GetInstance().RenewState(true);
                            }).open();
                        }
                    },
                    PopupError.GetHandler(request_update_message_lock)
                    )
                );
        };
        System.Action request_update_message_unlock = null;
        // Same as the lock request but sends status 0.
        request_update_message_unlock = () => {
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(
                dataContainer.Con.SetMessageStatus(
                    mid,
                    0.ToString(),
                    (SetMessageStatusResponse res) => {
                        WaitIcon.Stop();
                        dataContainer.Cm.finish();
                        Debug.Log("Update message Lock Complete.\n");
                        Debug.Log("Rescode\t : " + res.Rescode);
                        if(res.Rescode==0)
                        {
                            new PopupMessage.Builder().setTitle("完了").setText("[000000]メッセージの保護を解除しました。").
                            addButton( PopupButton.typeClose ,(x2)=>{
                                x2.close();
                                UpdateLockIcon();
                                HomeMenuPost.GetInstance().RenewState(true);
                            }).open();
                        }
                    },
                    PopupError.GetHandler(request_update_message_unlock )
                    )
                );
        };
        // The unlock icon is shown for unprotected messages, so tapping it offers protection and
        // sends status 1.
        m_Clicks["UnLockIcon"].m_Action = () => {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            Debug.Log("unlock" + mes_data.message_id);
            new PopupMessage.Builder().
                setText("[000000]メッセージを保護しますか？").
                    addButton(PopupButton.typeNo, (x) => {
                    x.delayClose();
                    Debug.Log("no");
                }).
                    addButton(PopupButton.typeYes, (x) => {
                    x.delayClose();
                    Debug.Log("yes");
                    request_update_message_lock();
                }).open();
        };
        // The lock icon offers to remove protection and sends status 0.
        m_Clicks["LockIcon"].m_Action = () => {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            Debug.Log("lock" + mes_data.message_id);
            new PopupMessage.Builder().
                setText("[000000]メッセージの保護を解除しますか？").
                    addButton(PopupButton.typeNo, (x) => {
                    x.delayClose();
                    Debug.Log("no");
                }).
                    addButton(PopupButton.typeYes, (x) => {
                    x.delayClose();
                    Debug.Log("yes");
                    request_update_message_unlock();
                }).open();
        };
        m_FaceIcon.Set( mes_data.leader_card_id, mes_data.elementType, mes_data.army_type, mes_data.upgrade_level, -1,false,0);
        m_Message.text = mes_data.title;
        m_Date.text    = SummonUtil.GetLastTime( mes_data.time_ago );
        // Types 0 and 1 each pick a sprite pair; any other type keeps whatever sprites the node
        // already has.
        if( mes_data.message_type == 0 )
        {
            m_TypeIcon.spriteName    = "tx_t_friend_icon_message";
            m_TypeStrIcon.spriteName = "tx_t_friend_bar_message";
        }
        else if( mes_data.message_type == 1 )
        {
            m_TypeIcon.spriteName    = "tx_t_friend_icon_friend";
            m_TypeStrIcon.spriteName = "tx_t_friend_bar_friend";
        }
        m_TypeIcon.MakePixelPerfect();
        m_TypeStrIcon.MakePixelPerfect();
        m_ClickMessage.m_Action = click_mes;
        m_FaceIcon.Click = click_face;
        // Any non-zero is_new shows the new mark.
        if (mes_data.is_new == 0)
        {
            m_NewIcon.gameObject.SetActive(false);
        }
        else
        {
            m_NewIcon.gameObject.SetActive(true);
        }
        // When lockHide is true, status 1 or 5 shows the lock icon and any other status shows the
        // unlock icon. When it is false, both icons are hidden.
        if (lockHide)
        {
            if (mes_data.status == 1)
            {
                m_LockIcon.gameObject.SetActive(true);
                m_UnlockIcon.gameObject.SetActive(false); 
            }
            else if(mes_data.status == 5)
            {
                m_LockIcon.gameObject.SetActive(true);
                m_UnlockIcon.gameObject.SetActive(false);  
            }
            else
            {
                m_LockIcon.gameObject.SetActive(false);
                m_UnlockIcon.gameObject.SetActive(true);  
            }
        }
        else
        {
            m_LockIcon.gameObject.SetActive(false);
            m_UnlockIcon.gameObject.SetActive(false); 
        }
    }
    /// <summary>
    /// Lets the owner change the new mark without calling Set again.
    /// </summary>
    public void SetNewIcon( bool flag )
    {
        m_NewIcon.gameObject.SetActive( flag );
    }

    /// <summary>
    /// Flips the icons based on the current lock icon state, so it is called only after a status
    /// change has succeeded.
    /// </summary>
    private void UpdateLockIcon()
    {
        if (m_LockIcon.isActiveAndEnabled)
        {
            m_LockIcon.gameObject.SetActive(false);
            m_UnlockIcon.gameObject.SetActive(true);
        }
        else
        {
            m_LockIcon.gameObject.SetActive(true);
            m_UnlockIcon.gameObject.SetActive(false);
        }
    }
}
