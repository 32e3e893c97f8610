/// <summary>
/// Runs a two-step review prompt. SendFlag(2, 1) fetches a message; if its Rescode is 0, a Yes/No
/// popup shows that message. Yes sends SendFlag(1, 1) and, on Rescode 0, opens a store URL and
/// shows the returned message with an OK button. Each branch in these callbacks ends by calling
/// complete at most once, and only when it is non-null.
/// </summary>
public class OpenReviewWindow
{
    public OpenReviewWindow()
    {
    }

    public void Open(System.Action complete)
    {
        WaitIcon.Go(0.8f);
        dataContainer.Cm.setTask(dataContainer.Con.SendFlag(2, 1, (CalreTo.LordeNo.SendFlagResponse ResSendFlagReviewMsg) =>
        {
            WaitIcon.Stop();
            // A non-zero Rescode skips the popup and completes at once.
            if (ResSendFlagReviewMsg.Rescode == 0)
            {
                string store_url = "market://details?id=jp.co.calreto.hoshiribe";
                System.Action yes_click = () =>
                {
                    WaitIcon.Go(0.8f);
                    // The second request starts only after the first popup has closed, and it gets
                    // its own wait icon.
                    dataContainer.Cm.setTask(dataContainer.Con.SendFlag(1, 1, (CalreTo.LordeNo.SendFlagResponse ResSendFlagReviewSend) =>
                    {
                        WaitIcon.Stop();
                        if (ResSendFlagReviewSend.Rescode == 0)
                        {
                            // The store page is opened before the message popup, so OK only closes
                            // the popup and completes.
                            UnityEngine.Application.OpenURL(store_url);
                            System.Action ok_click = () =>
                            {
                                if (complete != null)
                                {
                                    complete();
                                }
                            };
                            new PopupMessage.Builder()
                                .setText(ResSendFlagReviewSend.Msg)
                                .addButton(PopupButton.typeOk, (x) => { x.close(); ok_click(); })
                                .open();
                        }
                        else
                        {
                            // A failed second request completes without showing a message.
                            if (complete != null)
                            {
                                complete();
                            }
                        }
                    }));
                };
                System.Action no_click = () =>
                {
                    if (complete != null)
                    {
                        complete();
                    }
                };
                // Each button closes the popup before running its action, so the second request or
                // completion never happens with this popup still open.
                new PopupMessage.Builder()
                    .setText(ResSendFlagReviewMsg.Msg)
                    .addButton(PopupButton.typeNo, (x) => { x.close(); no_click(); })
                    .addButton(PopupButton.typeYes, (x) => { x.close(); yes_click(); })
                    .open();
            }
            else
            {
                if (complete != null)
                {
                    complete();
                }
            }
        }));
    }
}
