/*
 * Builds the popups shown after a failed server call, offering either a retry or a return to the
 * title scene. GetHandler returns an RpcoderErrorHandler to pass along with a request, and that
 * handler stops the wait icon when it fires. Open and TimeOut show their popup straight away.
 * Every path to the title clears dataContainer.Cm when it is set, then loads the Title scene. Open
 * and TimeOut add Yes and No buttons only when a retry action is given; otherwise they show a
 * single OK button.
 */
using System;
using CalreTo.LordeNo;

public class PopupError
{
    /// <summary>
    /// Handler for calls that can be repeated. The popup always has No and Yes: No leads to a
    /// second popup before the title, and Yes closes the popup and runs retry if one was given. Of
    /// the four handler arguments, only errorData is read, and it supplies the cause text.
    /// </summary>
    public static RpcoderErrorHandler GetHandler(Action retry)
    {
        return (errorType, message, targetScene, errorData) =>
        {
            WaitIcon.Stop();

            new PopupMessage.Builder()
                .setText(string.Format("通信に失敗しました。{0}\n" + "リトライしますか？"
                    , Global.getErrorCauseString(errorData)))
                .addButton(PopupButton.typeNo, (x) =>
                {
                    // This path closes the first popup with delayClose, whereas the Yes path uses
                    // close, because a second popup opens right after it.
                    x.delayClose();
                    new PopupMessage.Builder()
                    .setText("タイトルに戻ります。")
                    .addButton(PopupButton.typeOk, (x2) =>
                    {
                        x2.close();

                        // Cm is cleared only when it is present, and always before the Title scene
                        // loads.
                        if (dataContainer.Cm != null)
                        {
                            dataContainer.Cm.Clear();
                        }

                        UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
                        
                    }).setErrorPop(true)
                    .open();
                })
                .addButton(PopupButton.typeYes, (x) =>
                {
                    x.close();

                    if (retry != null)
                    {
                        retry();
                    }
                }).setErrorPop(true)
                .open();

        };
    }

    /// <summary>
    /// Handler with no retry: its single OK button leads to the same title confirmation as the No
    /// path above.
    /// </summary>
    public static RpcoderErrorHandler GetHandler()
    {
        return (errorType, message, targetScene, errorData) =>
        {
            WaitIcon.Stop();

            new PopupMessage.Builder()
                .setText(string.Format("通信に失敗しました。{0}", Global.getErrorCauseString(errorData)))
                .addButton(PopupButton.typeOk, (x) =>
                {
                    x.delayClose();
                    new PopupMessage.Builder()
                        .setText("タイトルに戻ります。")
                        .addButton(PopupButton.typeOk, (x2) =>
                        {
                            x2.close();

                            if (dataContainer.Cm != null)
                            {
                                dataContainer.Cm.Clear();
                            }

                            UnityEngine.SceneManagement.SceneManager.LoadScene("Title");

                        }).setErrorPop(true)
                        .open();


                }).setErrorPop(true)
                .open();

        };
    }

    /// <summary>
    /// Shows an error popup at once. With both an error object and a retry action, the text is the
    /// failure line, the cause string, a newline and the retry question, with No and Yes buttons.
    /// With neither, it is the failure line, a newline and the return-to-title line, with one OK
    /// button.
    /// </summary>
    public static void Open(Object obj = null, Action retry = null)
    {
        string text = "通信に失敗しました。";
        if (obj != null)
        {
            text += Global.getErrorCauseString(obj);
        }

        text += "\n";
        if (retry != null)
        {
            text += "リトライしますか？";
        }
        else
        {
            text += "タイトルに戻ります。";
        }

        Action<PopupMessage> actionRetry = (x) => { x.close(); if (retry != null) { retry(); } };
        Action<PopupMessage> actionTitle = (x) => 
            { 
                x.delayClose();
                new PopupMessage.Builder()
                    .setText("タイトルに戻ります。")
                    .addButton(PopupButton.typeOk, (x2) =>
                        {
                            x2.close();

                            if (dataContainer.Cm != null)
                            {
                                dataContainer.Cm.Clear();
                            }
                            UnityEngine.SceneManagement.SceneManager.LoadScene("Title");

                        }).setErrorPop(true)
                    .open();
            
            };
        // Unlike actionTitle, this closes the popup and goes straight to the title, since the
        // message text has already announced the return.
        Action<PopupMessage> actionErrTitle = (x) => 
        { 
            x.close();
            if (dataContainer.Cm != null)
            {
                dataContainer.Cm.Clear();
            }
            UnityEngine.SceneManagement.SceneManager.LoadScene("Title");

        };
        if (retry != null)
        {
            new PopupMessage.Builder()
            .setTitle("確認")
            .setText(text)
            .addButton(PopupButton.typeNo, actionTitle)
            .addButton(PopupButton.typeYes, actionRetry)
            .setErrorPop(true)
            .open();
        }
        else
        {
            new PopupMessage.Builder()
            .setTitle("確認")
            .setText(text)
            .addButton(PopupButton.typeOk, actionErrTitle)
            .setErrorPop(true)
            .open();
        }
    }
    /// <summary>
    /// Wraps the asset bundle set in AssetBundleObjectsError and passes it on as the error object,
    /// so its cause text appears in the message.
    /// </summary>
    public static void Open(AssetBundleObjects obj, Action retry)
    {
        Open(new AssetBundleObjectsError(obj), retry);
    }

    /// <summary>
    /// Follows the same flow as Open, but the message first says a reconnect follows a long time
    /// without access. Without a retry action, it tells the player to log in again from the title.
    /// </summary>
    public static void TimeOut(Object obj = null, Action retry = null)
    {
        string text = "長時間アクセスが無かったため、 \n再接続を行います。";
        if (obj != null)
        {
            text += Global.getErrorCauseString(obj);
        }
        
        text += "\n";
        if (retry != null)
        {
            text += "リトライしますか？";
        }
        else
        {
            text += "タイトル画面から再度ログインしてください。";
        }

        Action<PopupMessage> actionRetry = (x) => { x.close(); if (retry != null) { retry(); } };
        Action<PopupMessage> actionTitle = (x) => 
        { 
            x.delayClose();
            new PopupMessage.Builder()
                .setText("タイトルに戻ります。")
                .addButton(PopupButton.typeOk, (x2) =>
                    {
                        x2.close();

                        if (dataContainer.Cm != null)
                        {
                            dataContainer.Cm.Clear();
                        }
                        UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
                        
                    }).setErrorPop(true)
                .open();

        };
        Action<PopupMessage> actionErrTitle = (x) => 
        { 
            x.close();
            if (dataContainer.Cm != null)
            {
                dataContainer.Cm.Clear();
            }
            UnityEngine.SceneManagement.SceneManager.LoadScene("Title");

        };
        if (retry != null)
        {
            new PopupMessage.Builder()
            .setTitle("確認")
            .setText(text)
            .addButton(PopupButton.typeNo, actionTitle)
            .addButton(PopupButton.typeYes, actionRetry)
            .setErrorPop(true)
            .open();
        }
        else
        {
            new PopupMessage.Builder()
            .setTitle("確認")
            .setText(text)
            .addButton(PopupButton.typeOk, actionErrTitle)
            .setErrorPop(true)
            .open();
        }
    }
}
