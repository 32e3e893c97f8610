/*
 * Sends gacha draw requests through dataContainer's connection, wrapped in its task manager. Each
 * overload logs the rescode, finishes the task and calls the success callback only for rescode 0.
 * Every other rescode goes to _Error, which shows a message and, for some codes, navigates away
 * when OK is pressed. Transport failures go to the handler built by RunGachaError, which always
 * returns to the home menu. The second overload uses the RunGachaEx call with a fixed status of 0.
 */
using System;
using CalreTo.LordeNo;
using LitJson.CalreTo;

namespace MyPageConnectAPI
{
    public static class RunGacha
    {
        /// <summary>
        /// The status value is passed through unchanged. A null callback is allowed, and a
        /// successful reply is then simply dropped.
        /// </summary>
        public static void Request( int gacha_list_id, int amount, int status, System.Action<RunGachaResponse> res_success ){
            dataContainer.Cm.setTask(
                dataContainer.Con.RunGacha( gacha_list_id, amount, status, (RunGachaResponse res) =>{
                    Debug.Log( 
                             "res.Rescode : " + res.Rescode );
                    // The task is finished before dispatching, so it ends even when the error
                    // branch opens a popup.
                    dataContainer.Cm.finish();
                    
                    switch( res.Rescode ) {
                    case 0:
                        if( res_success != null )
                            res_success( res );
                        break;
                    default:
                        _Error( res.Rescode );
                        break;
                    }
                    
                },RunGachaError(), null, null));
        }
        //================================
        public static void Request( int gacha_list_id, int amount, System.Action<RunGachaExResponse> res_success ){
            // Same flow as the first overload, but it sends RunGachaEx with status 0 and returns a
            // RunGachaExResponse.
            dataContainer.Cm.setTask(
                dataContainer.Con.RunGachaEx( gacha_list_id, amount, 0, (RunGachaExResponse res) =>{
                    Debug.Log( 
                             "res.Rescode : " + res.Rescode );
                    dataContainer.Cm.finish();
                    
                    switch( res.Rescode ) {
                    case 0:
                        if( res_success != null )
                            res_success( res );
                        break;
                    default:
                        _Error( res.Rescode );
                        break;
                    }
                    
                },RunGachaError(), null, null));
        }
        //================================

        private static void _Error( int rescode ){
            string message = string.Empty;
            System.Action<PopupMessage> se = null;
            
            // Rescode 4 is tested before the named constants, so if either constant also equals 4,
            // this branch wins. Its OK button reloads the lottery menu.
            if( rescode == 4 ) {
                message = "最新の情報がリリースされています。\n召喚をキャンセルして、最新の情報を取得します。";
                se = delegate( PopupMessage x ) {
                    x.close();
                    MyPageTransControl.Instance.Trans("LotoMenu");
                };
            } else if( rescode == ResponseCode.RESOURCE_UPDATE ) {
                message = "新しい配信データがあります。\nロードするためにホームに戻ります。";
                se = (PopupMessage x) => {
                    x.close();
                    MainMenu.GetInstance().ChangeSceneFade("MyPage");
                };
						
            } else if( rescode == ResponseCode.SERVER_UPDATE ) {
                message = "新しい配信データがあります。\nロードするためにタイトルに戻ります。";
                se = (PopupMessage x) => {
                    x.close();
                    MainMenu.GetInstance().ChangeSceneFade("Title");
                };
            } else if( rescode == 2 ) {
                message = "ジュエルが足りません。";
            } else if( rescode == 3 ) {
                message = "フレンドポイントが足りません。";
            } else {
                // Any unrecognised code gets a generic message and is also logged as an error.
                message = "エラーが発生しました。";
                Debug.LogError( "原因不明のエラー \n" );
            }
            // The wait icon is stopped before the popup opens for every rescode.
            WaitIcon.Stop();
            new PopupMessage.Builder()
                .setTitle("確認")
                .setText(message)
                .addButton(PopupButton.typeOk, se)
                .setErrorPop(true)
                .open();
        }
        //============================
        //共通
        private static RpcoderErrorHandler RunGachaError(){
            // For every transport failure, the handler shows the error cause. On OK it flags the
            // card list for reload and moves to the home top menu.
            RpcoderErrorHandler errhand = new RpcoderErrorHandler( (errorType, message, targetScene, errorData) => {
                WaitIcon.Stop();
                string msg = "通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nホームに戻ります。";
                new PopupMessage.Builder()
                    .setTitle("確認")
                    .setText(msg)
                    .addButton(PopupButton.typeOk, (PopupMessage x) => {
                        x.close();
                        dataContainer.IsReloadUserCardList = true;
                        MyPageTransControl.Instance.Trans("HomeTopMenu");
                    })
                    .setErrorPop(true)
                    .open();
            });
            return errhand;
        }
    }
}
