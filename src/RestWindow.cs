/*
 * Walks the player through recovering hp. A confirm popup offers recovery, which sends a RestHp
 * request when the player has jewels and otherwise offers the shop through the shop_return
 * callback. After a successful recovery, the OK button requests fresh my-page data.
 */
using System;

using UnityEngine;

using CalreTo;
using CalreTo.LordeNo;

public class RestWindow {

  public RestWindow() {
  }


  public void Open(Action shop_return) {

    RestCheck(shop_return);
  }


  private void RestCheck(Action shop_return) {

    string restCheck_text = "LPが不足しています。\nジュエル1個を消費して\nLPを回復しますか？";

    // Choosing No closes the popup with no action; Yes moves on to the jewel check.
    new PopupMessage.Builder().
      setText(restCheck_text).
      addButton(PopupButton.typeNo, null).
      addButton(PopupButton.typeYes, (PopupMessage x) => {
      
        CheckJuel(shop_return);
        x.close();
      }).
      open();
  }


  private void CheckJuel(Action shop_return) {

    // Any positive jewel count allows the request; at zero the shop prompt opens instead.
    if (dataContainer.UserBase.juel > 0) {
      // 回復する
      RestHP();

    } else {
      string jewelChargeCheck_text = "ジュエルが不足しています。\nショップでジュエルを購入しますか？";

      new PopupMessage.Builder().
        setText(jewelChargeCheck_text).
        addButton(PopupButton.typeNo, null).
        addButton(PopupButton.typeYes, (PopupMessage x) => {
        
          // ショップ画面に遷移
          ChangeShop(shop_return);
          x.close();
        }).
        open();

    }
  }


  private void RestHP() {
    
    WaitIcon.Go(0.8f);

    // The response handler finishes the task on dataContainer.Cm and stops the wait icon before
    // showing a result.
    dataContainer.Cm.setTask(dataContainer.Con.RestHp((RestHpResponse restHpRes) => {

      Debug.Log("RestHp Complete.\n");

      dataContainer.Cm.finish();
      WaitIcon.Stop();

      string msg = string.Empty;

      // Rescode 0 and 2 each get a message; any other code leaves msg empty and opens a generic
      // error.
      switch(restHpRes.Rescode){
      case 0:
        // 通常回復
        msg = "LPが全回復しました。";
        break;

      case 2:
        // HPが足りていて回復不要
        msg = "LPが全快です。";
        break;
      }

      if (msg != string.Empty) {

        new PopupMessage.Builder().
          setText(msg).
          addButton(PopupButton.typeOk, (PopupMessage x) => {

            GetMyPage();
            x.close();
          }).
          open();

      } else {

        // ここには来ない処理
        PopupError.Open();
      }

    }, PopupError.GetHandler(RestHP), () => {}, WaitIcon.Progress));
  }


  private void ChangeShop(Action shop_return) {

    if (shop_return != null) {
      shop_return();
    }
  }

  /// <summary>
  /// 情報再取得
  /// </summary>
  private void GetMyPage() {

    MyPageConnectAPI.GetMyPage.Request((GetMyPageResponse getMyPageRes) => {

      WaitIcon.Stop();

    });
  }

}
