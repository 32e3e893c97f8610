/*
 * Wires a button that, when tapped, plays a tap sound, shows the wait icon and requests the stamp
 * list through dataContainer. On success it stops the wait icon and opens PopupStamp with the
 * returned StampList and the chat table held in m_Chat.
 */
using System;
using UnityEngine;
using CalreTo;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// チャットのスタンプを開くためのボタン管理メインクラス
/// </summary>
public class ChatStamp : MonoBehaviour
{
	[SerializeField] private OnClickCallAction m_ButtonAction;		// 決定時のアクション
	[SerializeField] private ChatTableView m_Chat;							// ポップアップで使用するチャットのテーブル情報を渡すため
	
	private void Awake()
	{
        m_ButtonAction.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            // リクエスト送信元に自身を参照するように作業
            Action act = null;
            // act is declared before it is assigned so the lambda can refer to itself:
            // PopupError.GetHandler receives the very delegate that sends this request again.
            act = () =>
            {
                // API通信中アイコンを表示（0.8secにSPINしている約1周の時間を指定）
                WaitIcon.Go(0.8f);

                // ここからスタンプ一覧を取得するリクエスト送信
                dataContainer.Cm.setTask(dataContainer.Con.GetStampList(
                    (GetStampListResponse res) =>
                    {
                        // API通信中アイコンを非表示にする
                        WaitIcon.Stop();

                        // ポップアップを生成するための情報
                        PopupStamp.Open(res.StampList, m_Chat);
                    }, // onSuccess
                    PopupError.GetHandler(act),
                    () => { },
                    WaitIcon.Progress
                ));
            };
            // The first request is sent directly on tap; the tap sound plays only here, not when
            // the request is sent again through act.
            act();
        };
	}
}
