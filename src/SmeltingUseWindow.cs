/*
 * Popup for spending one kind of hero orb on smelting. Open loads the prefab, and _Open stores the
 * list id, orb data and callback. UpdateView then wires every button and resets the chosen count
 * to 0 against the held count. Plus, minus and max keep that count between 0 and the lower of the
 * holding and USE_MAX, and UpdateButtonColl switches colliders to match. On success, the use
 * button passes the new orb list back, refreshes m_OrbData, shows the rewards and runs UpdateView
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.LordeNo;
using System;


public class SmeltingUseWindow : PopupStackable
{
    [SerializeField]
    private UISprite m_Frame = null;
    [SerializeField]
    private List<UISprite> m_Sprites = new List<UISprite>();
    [SerializeField]
    private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();
    [SerializeField]
    private List<ButtonCollider> m_ButtonColl = new List<ButtonCollider>();

    //所持の宝玉の情報
    HeroOrbContainer m_OrbData = null;
    /// <summary>
    /// Ids 0 to 4 stand for a node's first orb. Larger ids come from second buttons and read orb
    /// entry 5 of the returned list.
    /// </summary>
    int m_ListId;

    //投げる値
    int m_UsedItemNum;
    int m_HaveItemNum;

    private const int USE_MAX = 10;

    System.Action<List<HeroOrbContainer>> m_ConfineAction;

    /// <summary>
    /// Filled in Awake and looked up by keys such as PlusButton or CostNumLabel.
    /// </summary>
    private Dictionary<string, OnLongPress> m_LongPress = null;
    private Dictionary<string, UILabel> m_Labels = null;

    public static void Open(int _id, HeroOrbContainer _orb, System.Action<List<HeroOrbContainer>> confine_act = null)
    {
        var window = SmeltingUseWindow.load<SmeltingUseWindow>("Prefabs/Frontmost/SmeltingUseWindow");
        window._Open(_id, _orb, confine_act);
    }

    private void _Open ( int _id, HeroOrbContainer _orb, System.Action<List<HeroOrbContainer>> confine_act )
    {
        m_ConfineAction = confine_act;
        m_ListId = _id;
        m_OrbData = _orb;

        // The sprite name is built from item_id+1, so item_id 2 gives tx_i_item03.
        m_Sprites [ 0 ].spriteName = "tx_i_item0" + ( m_OrbData.item_id + 1 );    

        m_Labels [ "ItemNameLabel" ].text = m_OrbData.item_name;
        m_Labels [ "Label" ].text = m_OrbData.item_name + "を使用して精錬を行いますか？";

        this.gameObject.SetActive ( false );
        UpdateView ();
        appear ();
    }

    private void UpdateView ()
	{
        this.gameObject.SetActive ( true );

        m_Click [ 0 ].m_Action = delegate
        {
            System.Action act = null;
            // Assigned after declaration so the request can hand itself to PopupError as the retry
            // action.
            act = delegate
            {
                CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
                // A count of zero sends nothing, though the tap sound still plays.
                if ( m_UsedItemNum <= 0 ) return;
                WaitIcon.Go ( 0.8f );
                // The server gets the node index m_ListId % 5, so id 7 sends 2.
                dataContainer.Cm.setTask ( dataContainer.Con.UseSmeltingItem ( m_OrbData.item_id, m_ListId % 5, m_UsedItemNum, Res =>
                {
                    WaitIcon.Stop ();
                    if ( Res.Rescode == 0 )
                    {
                        MenuStatusBar.GetInstance().SetHeroOrb(Res.HeroOrbList);
                        // The caller's copy of the orb list is replaced before this window reads
                        // its own entry from the reply.
                        if ( m_ConfineAction != null ) m_ConfineAction(Res.HeroOrbList);
                        if ( m_ListId < 5 )
                        {
                            m_OrbData = Res.HeroOrbList [ m_ListId ];
                        }
                        else
                        {
                            m_OrbData = Res.HeroOrbList [ 5 ];
                        }
                        SmeltingResultWindow.Open ( Res.RewardList );
                        // Redrawing resets the chosen count to 0 and takes the new holding from
                        // the refreshed m_OrbData.
                        UpdateView ();
                    }
                    else
                    {
                        PopupError.Open ( act );
                    }
                } ,PopupError.GetHandler(act) ) ) ;
            };
            act ();
        };

        m_LongPress [ "PlusButton" ].reAction = delegate
        {
            SetPlusButton ( true );
        };

        m_Click [ 1 ].m_Action = delegate
        {
            SetPlusButton ( false );
        };

        m_LongPress [ "MinusButton" ].reAction = delegate
        {
            SetMinusButton ( true );
        };

        m_Click [ 2 ].m_Action = delegate
        {
            SetMinusButton ( false );
        };

        m_Click [ 4 ].m_Action = delegate
        {
            SetMaxButton ();
        };

        m_Click [ 3 ].m_Action = delegate
        {
            CommonAudio.PlaySE ( CommonAudio.SE.CANCEL );
            close ();
        };

        //初期化
        m_UsedItemNum = 0;
        m_HaveItemNum = m_OrbData.count;
        m_ButtonColl [ 3 ].Set ( false );
        m_Labels [ "CostNumLabel" ].text = "[ffc660]" + 0 + "[-]";
        m_Labels [ "PossNumLabel" ].text = m_HaveItemNum.ToString ();
        UpdateButtonColl ();
    }

    private void SetPlusButton ( bool longPress )
    {
        //最大値か、持っている値を超えなければ
        if ( m_UsedItemNum >= m_HaveItemNum )
        {
            // Only single taps at the holding limit play the cancel sound; long presses stay
            // silent there.
            if ( !longPress ) CommonAudio.PlaySE ( CommonAudio.SE.CANCEL );
        }
        else
        {
            CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
        }
        // The count is incremented first and undone if it passes the holding or USE_MAX. With 3
        // held and 3 chosen it goes to 4 and back to 3; with 20 held and 10 chosen it returns to
        // 10.
        m_UsedItemNum++;
        if ( m_UsedItemNum > m_HaveItemNum || m_UsedItemNum > USE_MAX )
        {
            m_UsedItemNum--;
        }
        m_Labels [ "CostNumLabel" ].text = "[ffc660]" + m_UsedItemNum.ToString () + "[-]";
        m_Labels [ "PossNumLabel" ].text = m_HaveItemNum.ToString ();
        UpdateButtonColl ();
    }
    
    private void SetMinusButton ( bool longPress )
    {
        //一つ以上消費している物か、0個以上宝玉を所持しているか
        if ( m_UsedItemNum <= 0 || m_HaveItemNum <= 0 )
        {
            if ( !longPress ) CommonAudio.PlaySE ( CommonAudio.SE.CANCEL );
        }
        else
        {
            CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
        }
        m_UsedItemNum--;
        // The result is clamped to 0, and a holding of zero or less also forces 0.
        if ( m_UsedItemNum <= 0 || m_HaveItemNum <= 0 )
        {
            m_UsedItemNum = 0;
        }
        m_Labels [ "CostNumLabel" ].text = "[ffc660]" + m_UsedItemNum.ToString () + "[-]";
        m_Labels [ "PossNumLabel" ].text = m_HaveItemNum.ToString ();
        UpdateButtonColl ();
    }

    //最大使用数が10なので、10か持っている数の最大で考える
    private void SetMaxButton ()
    {
        // Takes the lower of the holding and USE_MAX: 7 held gives 7, and 25 held gives 10.
        if ( m_HaveItemNum >= USE_MAX )
        {
            m_UsedItemNum = USE_MAX;
        }
        else
        {
            m_UsedItemNum = m_HaveItemNum;
        }
        CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
        m_Labels [ "CostNumLabel" ].text = "[ffc660]" + m_UsedItemNum.ToString () + "[-]";
        m_Labels [ "PossNumLabel" ].text = m_HaveItemNum.ToString ();
        UpdateButtonColl ();
    }

    /// <summary>
    /// Colliders 0 and 2 are turned off once the count reaches USE_MAX or the holding. Colliders 1
    /// and 3 are turned off when the count is 0 or nothing is held.
    /// </summary>
    private void UpdateButtonColl ()
    {
        //宝玉所持数が0以下か、使用回数が10を超えるか
        if ( m_UsedItemNum >= USE_MAX || m_UsedItemNum >= m_HaveItemNum )
        {
            m_ButtonColl [ 0 ].Set ( false );
            m_ButtonColl [ 2 ].Set ( false );
        }
        else
        {
            m_ButtonColl [ 0 ].Set ( true );
            m_ButtonColl [ 2 ].Set ( true );
        }
        if ( m_UsedItemNum <= 0 || m_HaveItemNum <= 0 )
        {
            m_ButtonColl [ 1 ].Set ( false );
            m_ButtonColl [ 3 ].Set ( false );
        }
        else
        {
            m_ButtonColl [ 1 ].Set ( true );
            m_ButtonColl [ 3 ].Set ( true );
        }
    }

    private void Awake ()
	{
        // Lookups are built once here, before any Open reads them, and the window starts hidden.
        m_LongPress = MyPageUtility.ListupComponent<OnLongPress> ( this.gameObject );
        m_Labels = MyPageUtility.ListupComponent<UILabel> ( this.gameObject );
        this.gameObject.SetActive ( false );
	}

    private void EscapeKeyAction ()
    {
        // Escape closes the window only on Android and in the Windows and macOS editors, and never
        // while the wait icon is moving.
        if ( Application.platform != RuntimePlatform.Android &&
            Application.platform != RuntimePlatform.WindowsEditor &&
            Application.platform != RuntimePlatform.OSXEditor )
        {
            return;
        }
        if ( WaitIcon.IsMoving () ) return;
        if ( !Input.GetKeyUp ( KeyCode.Escape ) ) return;
        close ();
    }

    private void Update ()
    {
        EscapeKeyAction ();
    }



    public override void close ()
    {
        base.close ();
    }
}
