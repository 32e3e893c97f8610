/*
 * Shows one card's sublimation preview and carries out the sublimation. Initialize hides the
 * content and starts _Load. _Load finds the card in dataContainer.UserCardList, fetches the
 * upgraded card and material needs from the server, loads the unit image, and fills the before
 * column, after column and material rows. It then sets LOADED so IsInitializeEnd lets the menu
 * proceed. The button is active only when both materials suffice. Confirming it calls UpgradeCard,
 * which stores the results in dataContainer and opens EvolutionWindow, or a message for a failure
 * code. UserCardId must be set before Initialize.
 */
using System;
using System.Collections;
using System.Linq;
using LitJson.CalreTo;

public class SublimationMemberMenu : MenuBaseSingleton<SublimationMemberMenu>
{

    [UnityEngine.SerializeField] private UnityEngine.GameObject MyHideObject = null;
	[UnityEngine.SerializeField] private LoaderManager MyLoaderManager = null;
    [UnityEngine.SerializeField] private AssetBundleLoadUITexture MyUnitLoader = null;

    [UnityEngine.SerializeField] private UILabel MyNickNameLabel = null;
    [UnityEngine.SerializeField] private UILabel MyNameLabel = null;
    [UnityEngine.SerializeField] private UISprite MyAttributeSprite = null;

	[UnityEngine.SerializeField] private UILabel[] MyBeforeLabels = null;
	[UnityEngine.SerializeField] private UILabel[] MyAfterLabels = null;

    [UnityEngine.SerializeField] private UILabel MyExValueLabel = null;
    [UnityEngine.SerializeField] private UILabel MyExSkillLabel = null;
	
    [UnityEngine.SerializeField] private UISprite MyItem1Sprite = null;
	[UnityEngine.SerializeField] private UILabel[] MyItem1Labels = null;
    [UnityEngine.SerializeField] private UISprite MyItem2Sprite = null;
	[UnityEngine.SerializeField] private UILabel[] MyItem2Labels = null;

    [UnityEngine.SerializeField] private UnityEngine.GameObject MyWarning = null;

    [UnityEngine.SerializeField] private OnEventSendMessage MySublimationButtonOnEvent = null;
    [UnityEngine.SerializeField] private UISprite MySublimationButtonSprite = null;

    /// <summary>
    /// Id of the chosen card. _Load looks it up, and both server requests send it as a string.
    /// </summary>
    [NonSerialized] public long UserCardId;


    /// <summary>
    /// The card as currently owned, taken from dataContainer.UserCardList; it feeds the before
    /// column.
    /// </summary>
    private UserDetailCardContainer MyBaseCardContainer = null;

    /// <summary>
    /// INIT while loading, LOADED when _Load finishes, WAIT once Begin has run. Only LOADED ends
    /// initialization.
    /// </summary>
    private enum STATE
    {
        INIT,
        LOADED,
        WAIT,
    }
    private STATE MyState;

    public static SublimationMemberMenu GetInstance()
    {
        return MenuBaseSingleton<SublimationMemberMenu>.GetInstance("Prefabs/MyPage/Party/SublimationMemberMenu");
    }
	
    /// <summary>
    /// Receives button codes as strings. Only SublimationButton acts; any other code is ignored.
    /// </summary>
    public void PressCall_Click(string code)
    {
        switch (code)
        {
            case "SublimationButton":

                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// No has no callback. Yes closes the popup first and then sends the upgrade
				// request.
				new PopupMessage.Builder().setText("[000000]真化素材を消費して\nユニットを真化させますか？")
					.addButton(PopupButton.typeNo, null)
					.addButton(PopupButton.typeYes, delegate (PopupMessage x) {
						x.close();
						UpgradeCard();
					})
					.open();
                break;

            default:
                break;
        }
	}
	
    private UserDetailCardContainer MyUserDetailCardContainer = null;
    private CardUpgradeContainer MyCardUpgradeContainer = null;
    /// <summary>
    /// Both fields are cleared first because _Load polls MyUserDetailCardContainer for non-null to
    /// learn that the reply arrived. The callback keeps only the first entry of each list and
    /// refreshes the item list that the material rows read. On a request error, the handler from
    /// PopupError gets a lambda that calls this method again.
    /// </summary>
    private void GetUpgradeInfo()
    {
		MyUserDetailCardContainer = null;
        MyCardUpgradeContainer = null;
        dataContainer.Cm.setTask(
			dataContainer.Con.GetUpgradeInfo(UserCardId.ToString(),
				(res) =>
				{
					dataContainer.Cm.finish();
                    MyUserDetailCardContainer = res.UpgradeAfterCard.First();
                    MyCardUpgradeContainer = res.UpgradeInfo.First();
                    dataContainer.UserItemList = res.UserItemList.ToArray();
				},
				PopupError.GetHandler(() => GetUpgradeInfo()))
			);
    }


    private IEnumerator _Load()
    {
        // Stops at the first card whose user_card_id matches. Without a match, the field keeps
        // whatever value it held before.
        foreach (UserDetailCardContainer res in dataContainer.UserCardList)
        {
            if (res.user_card_id == UserCardId)
            {
                MyBaseCardContainer = res;
                break;
            }
        }

        // データ取得
        GetUpgradeInfo();
        // Yields one frame at a time until the reply sets the upgraded card.
        do yield return null; while (MyUserDetailCardContainer == null);

        // ロード
        MyUnitLoader.Load(Global.GetMImageUrl(MyBaseCardContainer.card_id, MyBaseCardContainer.upgrade_level), null, false);
        // Waits for the unit image, which is chosen by card id and current upgrade level.
        do yield return null; while (MyUnitLoader.isDone == false);

        // ユニット表示
        MyNickNameLabel.text = MyBaseCardContainer.name_f;
        MyNameLabel.text = MyBaseCardContainer.card_name;
		MyAttributeSprite.spriteName = MyPageData.GetAreaElementIconName(MyBaseCardContainer.elementType);
        // Index 0 holds the upgrade level, and indexes 1 to 5 hold the red, blue, green, yellow
        // and purple rates. The after labels use the same layout.
        MyBeforeLabels[0].text = string.Format("真化値{0}", MyBaseCardContainer.upgrade_level);
        MyBeforeLabels[1].text = string.Format("{0}%", MyBaseCardContainer.elementRed);
        MyBeforeLabels[2].text = string.Format("{0}%", MyBaseCardContainer.elementBlue);
        MyBeforeLabels[3].text = string.Format("{0}%", MyBaseCardContainer.elementGreen);
        MyBeforeLabels[4].text = string.Format("{0}%", MyBaseCardContainer.elementYellow);
        MyBeforeLabels[5].text = string.Format("{0}%", MyBaseCardContainer.elementPurple);

        // 真化後のステータス表示
        MyAfterLabels[0].text = string.Format("[FF3B3B]真化値{0}[-]", MyUserDetailCardContainer.upgrade_level);
        // An after value gets color markup only when it differs from the before value. For
        // example, red 20 before and 25 after shows 25% highlighted, while 20 and 20 shows plain
        // 20%.
        if (MyBaseCardContainer.elementRed == MyUserDetailCardContainer.elementRed) MyAfterLabels[1].text = string.Format("{0}%", MyUserDetailCardContainer.elementRed);
        else MyAfterLabels[1].text = string.Format("[FF3B3B]{0}%[-]", MyUserDetailCardContainer.elementRed);
        if (MyBaseCardContainer.elementBlue == MyUserDetailCardContainer.elementBlue) MyAfterLabels[2].text = string.Format("{0}%", MyUserDetailCardContainer.elementBlue);
        else MyAfterLabels[2].text = string.Format("[FF3B3B]{0}%[-]", MyUserDetailCardContainer.elementBlue);
        if (MyBaseCardContainer.elementGreen == MyUserDetailCardContainer.elementGreen) MyAfterLabels[3].text = string.Format("{0}%", MyUserDetailCardContainer.elementGreen);
        else MyAfterLabels[3].text = string.Format("[FF3B3B]{0}%[-]", MyUserDetailCardContainer.elementGreen);
        if (MyBaseCardContainer.elementYellow == MyUserDetailCardContainer.elementYellow) MyAfterLabels[4].text = string.Format("{0}%", MyUserDetailCardContainer.elementYellow);
        else MyAfterLabels[4].text = string.Format("[FF3B3B]{0}%[-]", MyUserDetailCardContainer.elementYellow);
        if (MyBaseCardContainer.elementPurple == MyUserDetailCardContainer.elementPurple) MyAfterLabels[5].text = string.Format("{0}%", MyUserDetailCardContainer.elementPurple);
        else MyAfterLabels[5].text = string.Format("[FF3B3B]{0}%[-]", MyUserDetailCardContainer.elementPurple);

        // ExスキルとExスキル値
        MyExValueLabel.text = string.Format("[FF3B3B]{0}[-]", MyUserDetailCardContainer.upgrade_level);
        MyExSkillLabel.text = string.Empty;
        // Each skill summary is appended on its own line. With a null skill list the label stays
        // empty.
        if (MyUserDetailCardContainer.upgrade_skill != null)
        {
            foreach (var skill in MyUserDetailCardContainer.upgrade_skill)
            {
                MyExSkillLabel.text += string.Format("{0}\r\n", skill.summary);
            }
        }

        // アイテム
        bool flg = true;
        // flg starts true, and any material row that falls short clears it. It decides the warning
        // and the button state below.
        UserItemContainer item = null;

        // アイテム1
        item = dataContainer.getUserItemContainer(MyCardUpgradeContainer.material1);
        // The icon is looked up in GameConst by material id, while the name and count come from
        // the user's item container for that id.
        MyItem1Sprite.spriteName = GameConst.ItemCollectionDictionary[MyCardUpgradeContainer.material1].IconTextureName;
        MyItem1Labels[0].text = string.Format("{0}", item.item_name);
        MyItem1Labels[1].text = string.Format("{0}", item.count);
        MyItem1Labels[2].text = string.Format("{0}", MyCardUpgradeContainer.neednum1);
        // Enough stock shows OK. Otherwise the shortfall is shown: needing 5 with 3 owned shows 2,
        // and flg is cleared.
        if (MyCardUpgradeContainer.neednum1 <= item.count)
        {
            MyItem1Labels[3].text = string.Format("[00FF00]{0}[-]", "OK");
        }
        else
        {
            MyItem1Labels[3].text = string.Format("[FF3B3B]{0}[-]", MyCardUpgradeContainer.neednum1 - item.count);
            flg = false;
        }

        // アイテム2
        item = dataContainer.getUserItemContainer(MyCardUpgradeContainer.material2);
        // Item 2 follows the same rules as item 1.
        MyItem2Sprite.spriteName = GameConst.ItemCollectionDictionary[MyCardUpgradeContainer.material2].IconTextureName;
        MyItem2Labels[0].text = string.Format("{0}", item.item_name);
        MyItem2Labels[1].text = string.Format("{0}", item.count);
        MyItem2Labels[2].text = string.Format("{0}", MyCardUpgradeContainer.neednum2);
        if (MyCardUpgradeContainer.neednum2 <= item.count)
        {
            MyItem2Labels[3].text = string.Format("[00FF00]{0}[-]", "OK");
        }
        else
        {
            MyItem2Labels[3].text = string.Format("[FF3B3B]{0}[-]", MyCardUpgradeContainer.neednum2 - item.count);
            flg = false;
        }
        // When either material is short, the warning shows and the button becomes inactive and
        // gray.
        MyWarning.SetActive(!flg);
        MySublimationButtonOnEvent.hasActive = flg;
        MySublimationButtonSprite.color = flg ? UnityEngine.Color.white : UnityEngine.Color.gray;

        // The content is revealed only now, after every label is filled.
        MyHideObject.SetActive(true);

        MyState = STATE.LOADED;
    }

    private void UpgradeCard()
    {
        dataContainer.EvolutionAfterCard = null;
		// The wait icon stays up until the reply callback stops it.
		WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask(
			dataContainer.Con.UpgradeCard(UserCardId.ToString(),
				(res) =>
                {
					WaitIcon.Stop();
					dataContainer.Cm.finish();

					// Rescode 0 means success; any other code shows a matching message.
					if (res.Rescode == 0)
					{
						#region 成功

						// ResultCardList is shared dataContainer state;
						// SelectEvolutionMember.Begin also reads it for its result popups.
						dataContainer.ResultCardList = res.ResultCardList.ToArray();
						dataContainer.UserCardList = res.UserCardList.ToArray();
						dataContainer.UserDeckList = res.UserDeckList.ToArray();
                        // The stored deck list is also passed through UpdateUserDeck.
                        dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
                        dataContainer.UserItemList = res.UserItemList.ToArray();

						// When the evolution window completes, control steps back out of this
						// menu.
						EvolutionWindow.OnComplete = delegate()
						{
							MyPageTransControl.Instance.Back();
						};


                        var voice = MyUserDetailCardContainer.voice_id;
                        var exbool = false;
                        // exbool becomes true if any upgrade skill of the first result card has
                        // get_flg above zero. A null skill list leaves it false.
                        if (dataContainer.ResultCardList[0].upgrade_skill != null)
                        foreach (var v in dataContainer.ResultCardList[0].upgrade_skill)
                        {
                            if (v.get_flg > 0) exbool = true;
                        }

                        // The voice and element type come from the preview card fetched in
                        // GetUpgradeInfo, not from this reply.
                        EvolutionWindow.Open(MyCardUpgradeContainer.base_id,
                            MyCardUpgradeContainer.base_id,
                            MyUserDetailCardContainer.elementType, 1, exbool, voice);
						#endregion
					}

					else
					{
						#region 失敗

						PopupMessage.Builder _Builder = new PopupMessage.Builder();

						// Codes 1 to 12 each map to a fixed message; any other code gets a generic
						// error text.
						switch (res.Rescode)
						{
							case 1:
								_Builder.setText("例外が発生しました。");
								break;
							case 2:
								_Builder.setText("真化先が見つかりません。");
								break;
							case 3:
								_Builder.setText("要求パラメータが不正です。");
								break;
							case 4:
								_Builder.setText("装備解除に失敗しました。");
								break;
							case 5:
								_Builder.setText("所持金の更新に失敗しました。");
								break;
							case 6:
								_Builder.setText("真化元ユニットの削除に失敗しました。");
								break;
							case 7:
								_Builder.setText("真化素材の削除に失敗しました。");
								break;
							case 8:
								_Builder.setText("覚醒値の更新に失敗しました。");
								break;
							case 9:
								_Builder.setText("売却に失敗しました。");
								break;
							case 10:
								_Builder.setText("真化元がデッキに入っており、置き換えに失敗しました。");
								break;
							case 11:
								_Builder.setText("真化元がアイコンまたは救援者であり、置き換えに失敗しました。");
								break;
							case 12:
								_Builder.setText("最大レベルに達していません。");
								break;
							default:
								_Builder.setText("エラーが発生しました。");
								break;
						}

						_Builder.open();

						#endregion
					}
                },
				PopupError.GetHandler(() => UpgradeCard()))
			);
    }

    /// <summary>
    /// Resets the state to INIT, so IsInitializeEnd reports false until _Load completes. The
    /// coroutine is started on MainMenu rather than on this component.
    /// </summary>
    public override void Initialize()
    {
        MyState = STATE.INIT;

        gameObject.SetActive(true);
        MyHideObject.SetActive(false);
        MyLoaderManager.Move();

        MainMenu.GetInstance().StartCoroutine(_Load());
    }

    public override bool IsInitializeEnd()
    {
        if (MyState != STATE.LOADED) return false;

        return true;
    }

    /// <summary>
    /// Shows the page and hides the shared card list. It calls ComeBack on the loader manager after
    /// the Move made in Initialize, then marks the state WAIT.
    /// </summary>
    public override void Begin()
    {
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Sublimation);
		MenuStatusBar.GetInstance().SetHpExpBar_Return(delegate()
		{
			MyPageTransControl.Instance.Back();
		});

        gameObject.SetActive(true);
        MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);
        MyLoaderManager.ComeBack();

        MyState = STATE.WAIT;
    }

    public override void End()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike the list menus, going back here is not blocked by open popups.
    /// </summary>
    public override bool Prev()
    {
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
    }

    protected override void Awake()
    {
        base.Awake();
        // Starts hidden; Initialize activates it.
        gameObject.SetActive(false);
    }

}
