/*
 * Builds one row of a user list. GetInstance clones the prefab, and Set fills the face icon, name,
 * level, stats, rank and last-login text, then shows only the buttons for the list mode and wires
 * their actions. The request answers and the request withdrawal ask for confirmation, call the
 * server through dataContainer, show a result popup, and run reset_list when that popup is closed.
 * Releasing a friend, favorite or block is handed to its own popup builder, with reset_list as the
 * success action. The file also holds the two response types, which carry only a result code and
 * convert to and from JSON.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LitJson.CalreTo;
using CalreTo.LordeNo;

public class UserListNode : MonoBehaviour {
    private FaceIcon m_FaceIcon;
    /// <summary>
    /// Filled in Awake by MyPageUtility.ListupComponent and read by string keys such as "Release",
    /// "OK" and "NameValue". A key that is absent makes the indexer throw KeyNotFoundException.
    /// </summary>
    private Dictionary<string, UILabel> m_Labels;
    private Dictionary<string, OnClickCallAction> m_Clicks;
    [SerializeField]
    private Transform m_Frame;

    //ユーザー情報
    private UserListContainer m_UserInfo;

    /// <summary>
    /// Friend, Favorite and Block show a Release button, FromRequest shows OK and NO, and ToRequest
    /// shows Cancel.
    /// </summary>
    public enum Mode {
        Friend, ToRequest, FromRequest, Favorite, Block
    }

    /// <summary>
    /// Loads the prefab and clones it at the origin. With a parent, SetParent(parent, false) keeps
    /// the clone's local position, rotation and scale relative to that parent instead of its world
    /// placement.
    /// </summary>
    public static UserListNode GetInstance(Transform parent = null)
    {
        // 管理タグ
        var path = "Prefabs/MyPage/Quest/UserListNode";

        // プレハブ呼び出し
        var orig = Resources.Load<UserListNode>(path);
        var panel = Instantiate(orig, Vector3.zero, Quaternion.identity);

        // 親の指定
        if (parent != null) {
            panel.transform.SetParent(parent, false);
        }

        return panel;
    }

    /// <summary>
    /// Can be called again on the same row. The face icon is created only once, all buttons are
    /// hidden first, and the chosen mode's actions replace the old ones. It needs Awake to have
    /// filled the dictionaries.
    /// </summary>
    public void Set(UserListContainer user_data, Mode mode = Mode.Friend, System.Action reset_list = null, System.Action face_click = null) {
        //ユーザー情報保存
        m_UserInfo = user_data;

        //共通初期化
        CommonInit(user_data, face_click);

        //すべてのボタンを非アクティブにしてから初期化する
        foreach (var click in m_Clicks.Values) {
            click.gameObject.SetActive(false);
        }

        SetClickAction(mode, reset_list);
    }

    /// <summary>
    /// Each branch reactivates its buttons and overwrites their m_Action. The closures read
    /// m_UserInfo when tapped, not when set, so they follow the latest Set.
    /// </summary>
    private void SetClickAction(Mode mode, System.Action reset_list) {
        switch (mode) {
            case Mode.Friend:
                m_Clicks["Release"].gameObject.SetActive(true);
                m_Clicks["Release"].m_Action = () => {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    (new PopupFriendsRelease.Builder())
                        .setUserId(m_UserInfo.user_id)
                        .setName(m_UserInfo.name)
                        .setSuccess(reset_list)
                        .open();
                };
                break;
            case Mode.FromRequest:
                m_Clicks["OK"].gameObject.SetActive(true);
                m_Clicks["NO"].gameObject.SetActive(true);
                m_Clicks["OK"].m_Action = () => {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    (new PopupMessage.Builder()).setText("[ff0000]" + m_UserInfo.name + "[000000]さん\nのフレンド申請を承認しますか？")
                        .addButton(PopupButton.typeNo, null)
                        .addButton(PopupButton.typeYes, (PopupMessage x) => {
                            x.delayClose();

                            // func refers to itself so that PopupError.GetHandler(func) can rerun
                            // the same request. It is declared as null first because a lambda
                            // cannot use a variable before that variable is definitely assigned.
                            Action func = null;
                            func = () => {
                                // The wait icon and the task started here are both ended at the
                                // top of the reply callback, through WaitIcon.Stop and Cm.finish.
                                WaitIcon.Go(0.8f);
                                dataContainer.Cm.setTask(dataContainer.Con.AnswerFriendRequest(m_UserInfo.user_id.ToString(), true, (AnswerFriendRequestResponse res) => {
                                    WaitIcon.Stop();
                                    dataContainer.Cm.finish();

                                    Debug.Log("AnswerFriendRequest Complete. Arrow \n");
                                    Debug.Log("answerFriendRequestRes.Rescode : " + res.Rescode);
                                    var popup = (new PopupMessage.Builder());
                                    // Rescode 0 means the request was accepted. Codes 3, 4, 6, 8
                                    // and 11 each get their own failure text: own friend limit
                                    // reached, other side's limit reached, blocked by that user,
                                    // already friends, and a user you have blocked. Any other code
                                    // gets a generic error.
                                    if (res.Rescode == 0) {
                                        popup.title = "完了";
                                        popup.text = "[ff0000]" + m_UserInfo.name + "[000000]さん\nのフレンド申請を承認しました。";
                                    } else {
                                        //申請承認エラー
                                        popup.title = "確認";
                                        if (res.Rescode == 3) {
                                            popup.text = "[ff0000]フレンド承認に失敗しました。\nフレンド数が上限に達しています。";
                                        } else if (res.Rescode == 4) {
                                            popup.text = "[ff0000]フレンド承認に失敗しました。\n相手のフレンド数が上限に達しています。";
                                        } else if (res.Rescode == 6) {
                                            popup.text = "[ff0000]フレンド承認に失敗しました。\n承認したユーザーにブロックされています。";
                                        } else if (res.Rescode == 8) {
                                            popup.text = "[ff0000]フレンド承認に失敗しました。\nすでにフレンドになっています。";
                                        } else if (res.Rescode == 11) {
                                            //ブロック中のユーザー承認
                                            popup.text = "[ff0000]フレンド承認に失敗しました。\n相手はブロック中のユーザーです。";
                                        } else {
                                            popup.text = "[ff0000]例外が発生しました。";
                                        }
                                    }
                                    // reset_list runs only after this result popup is closed, on
                                    // success and failure alike.
                                    popup.addButton(PopupButton.typeClose, (PopupMessage x2) => {
                                        x2.close();
                                        if (reset_list != null) {
                                            reset_list();
                                        }
                                    })
                                    .open();
                                }, PopupError.GetHandler(func), () => { }, WaitIcon.Progress));
                            };
                            func();
                        })
                        .open();
                };
                m_Clicks["NO"].m_Action = () => {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    (new PopupMessage.Builder()).setText("[ff0000]" + m_UserInfo.name + "[000000]さん\nのフレンド申請を拒否しますか？")
                        .addButton(PopupButton.typeNo, null)
                        .addButton(PopupButton.typeYes, (PopupMessage x) => {
                            x.delayClose();

                            Action func = null;
                            func = () => {
                                WaitIcon.Go(0.8f);
                                // Here the reply's Rescode is only logged, and the result popup
                                // always shows the declined message.
                                dataContainer.Cm.setTask(dataContainer.Con.AnswerFriendRequest(m_UserInfo.user_id.ToString(), false, (AnswerFriendRequestResponse res) => {
                                    WaitIcon.Stop();
                                    dataContainer.Cm.finish();

                                    Debug.Log("AnswerFriendRequest Complete. Arrow \n");
                                    Debug.Log("answerFriendRequestRes.Rescode : " + res.Rescode);
                                    (new PopupMessage.Builder()).setTitle("完了")
                                        .setText("[ff0000]" + m_UserInfo.name + "[000000]さん\nのフレンド申請を拒否しました。")
                                        .addButton(PopupButton.typeClose, (PopupMessage x2) => {
                                            x2.close();
                                            if (reset_list != null) {
                                                reset_list();
                                            }
                                        })
                                        .open();
                                }, PopupError.GetHandler(func), () => { }, WaitIcon.Progress));
                            };
                            func();
                        })
                        .open();
                };
                break;
            case Mode.ToRequest:
                m_Clicks["Cancel"].gameObject.SetActive(true);
                m_Clicks["Cancel"].m_Action = () => {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    (new PopupMessage.Builder()).setText("[ff0000]" + m_UserInfo.name + "[000000]さん\nへのフレンド申請を取り下げますか？")
                        .addButton(PopupButton.typeNo, null)
                        .addButton(PopupButton.typeYes, (PopupMessage x) => {
                            x.delayClose();

                            Action func = null;
                            func = () => {
                                WaitIcon.Go(0.8f);
                                // Withdraws the request this user sent. The completion popup
                                // follows any reply that reaches this callback.
                                dataContainer.Cm.setTask(dataContainer.Con.CancelFriendTargetRequest(m_UserInfo.user_id.ToString(), (CancelFriendTargetRequestResponse res) => {
                                    WaitIcon.Stop();
                                    dataContainer.Cm.finish();

                                    Debug.Log("CancelFriendTargetRequest Complete. \n");
                                    (new PopupMessage.Builder()).setTitle("完了")
                                        .setText("[ff0000]" + m_UserInfo.name + "[000000]さん\nへのフレンド申請を取り下げました。")
                                        .addButton(PopupButton.typeClose, (PopupMessage x2) => {
                                            x2.close();
                                            if (reset_list != null) {
                                                reset_list();
                                            }
                                        })
                                        .open();
                                }, PopupError.GetHandler(func), () => { }, WaitIcon.Progress));
                            };
                            func();
                        })
                        .open();
                };
                break;
            case Mode.Favorite:
                m_Clicks["Release"].gameObject.SetActive(true);
                m_Clicks["Release"].m_Action = () => {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    (new PopupFavoriteUserRelease.Builder())
                        .setUserId(m_UserInfo.user_id)
                        .setName(m_UserInfo.name)
                        .setSuccess(reset_list)
                        .open();
                };
                break;
            // Unlike the other modes, this Release action plays no tap sound of its own.
            case Mode.Block:
                m_Clicks["Release"].gameObject.SetActive(true);
                m_Clicks["Release"].m_Action = () => {
                    (new PopupBlockUserRelease.Builder())
                        .setUserId(m_UserInfo.user_id)
                        .setName(m_UserInfo.name)
                        .setSuccess(reset_list)
                        .open();
                };
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Creates the face icon under m_Frame only on first use. It then sets the scale to 1.1 and the
    /// position to x = -349 on every call, so repeated Set calls do not stack the scaling.
    /// </summary>
    private void CommonInit(UserListContainer user_data, Action face_click) {
        //フェイスアイコンを設定
        if (m_FaceIcon == null) {
            m_FaceIcon = FaceIcon.GetInstance(m_Frame);
        }
        //大きさ調整
        m_FaceIcon.transform.localScale = Vector3.one * 1.1f;
        m_FaceIcon.transform.localPosition = new Vector3(-349f, 0f, 0f);

        m_FaceIcon.Click = face_click;
        m_FaceIcon.Set(user_data.leader_card_id, user_data.elementType, user_data.army_type, user_data.upgrade_level, -1, false, 0);

        //パラメータ設定
        m_Labels["NameValue"].text = user_data.name;
        m_Labels["LVValue"].text = user_data.card_level.ToString();
        m_Labels["HPValue"].text = user_data.card_hp.ToString();
        m_Labels["AtkValue"].text = user_data.card_atk.ToString();
        m_Labels["DefValue"].text = user_data.card_def.ToString();
        m_Labels["RankValue"].text = user_data.rank.ToString();
        m_Labels["DayTimeValue"].text = SetLastLoginTime(user_data.time_ago);
    }

    /// <summary>
    /// Must run before Set, which reads both dictionaries. Unity calls Awake when the cloned object
    /// becomes active, which is normally inside Instantiate.
    /// </summary>
    private void Awake() {
        m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);
        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
    }

    /// <summary>
    /// Treats the value as milliseconds; multiplying by 10,000 gives TimeSpan ticks of 100 ns. Only
    /// the largest non-zero unit is shown, and days are capped at 99. For 90,000,000 ms the span is
    /// 1 day 1 hour, giving 約1日前. Anything under a minute gives 約0分前.
    /// </summary>
    private string SetLastLoginTime(long last_time_mill_second) {
        // A negative value is read as its absolute size. Math.Abs throws OverflowException for
        // long.MinValue.
        last_time_mill_second = Math.Abs(last_time_mill_second);
        var curretTimeTicks = last_time_mill_second * 10000;
        var timeSpan = new TimeSpan(curretTimeTicks);

        //xx時間前、xx日前
        string retStr = "約";
        if (timeSpan.Days > 0) {
            if (timeSpan.Days > 99) {
                retStr += "99";
            } else {
                retStr += timeSpan.Days.ToString();
            }
            retStr += "日";
        } else if (timeSpan.Hours > 0) {
            retStr += timeSpan.Hours.ToString();
            retStr += "時間";
        } else if (timeSpan.Minutes > 0) {
            retStr += timeSpan.Minutes.ToString();
            retStr += "分";
        } else {
            retStr += "0";
            retStr += "分";
        }
        retStr += "前";

        return retStr;
    }
}
namespace CalreTo.LordeNo
{
    /// <summary>
    /// Reply to AnswerFriendRequest. Only Rescode is carried, and SetClickAction compares it
    /// against fixed codes.
    /// </summary>
    public class AnswerFriendRequestResponse
    {
        public AnswerFriendRequestResponse()
        {
        }
        public int Rescode { get; set; }
        
        /// <summary>
        /// Builds the text {"rescode":n} directly, using JsonExtensions.ToJson for the value.
        /// </summary>
        public override System.String ToString()
        {
            System.String[] jsonAry = {
                    "\"rescode\":"                            + JsonExtensions.ToJson(this.Rescode),
                };
            return "{" + string.Join(",", jsonAry) + "}";
        }
        
        /// <summary>
        /// Parses the text into LitJson JsonData, then builds the object through the JsonData
        /// overload.
        /// </summary>
        public static AnswerFriendRequestResponse Parse(System.String json)
        {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        
        public static AnswerFriendRequestResponse Parse(LitJson.JsonData jsonData)
        {
            return JsonExtensions.Create(jsonData, (AnswerFriendRequestResponse)null);
        }
    }
}
namespace CalreTo.LordeNo
{
    /// <summary>
    /// Reply to CancelFriendTargetRequest, with the same shape and conversions as
    /// AnswerFriendRequestResponse.
    /// </summary>
    public class CancelFriendTargetRequestResponse
    {
        public CancelFriendTargetRequestResponse()
        {
        }
        public int Rescode { get; set; }
        
        public override System.String ToString()
        {
            System.String[] jsonAry = {
                    "\"rescode\":"                            + JsonExtensions.ToJson(this.Rescode),
                };
            return "{" + string.Join(",", jsonAry) + "}";
        }
        
        public static CancelFriendTargetRequestResponse Parse(System.String json)
        {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        
        public static CancelFriendTargetRequestResponse Parse(LitJson.JsonData jsonData)
        {
            return JsonExtensions.Create(jsonData, (CancelFriendTargetRequestResponse)null);
        }
    }
}
