/*
 * Popup for choosing how much garden mana to feed a tree. Builder gathers the tree, its list
 * index, the mana name and an end callback, and Open loads the prefab and passes the builder to
 * internal_open. internal_open rereads the held mana, fills the texts and builds one button per
 * amount. A confirmed amount goes to AddGardenMana, which sends the request and writes the
 * returned tree and mana into dataContainer's lists. After the player dismisses the result, it
 * calls the end callback with the tree index.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;
using System;

/// <summary>
/// マナ数選択
/// </summary>
public class PopupManaAmount : PopupStackable
{
    /// <summary>
    /// Each setter returns the same Builder so calls can be chained before Open.
    /// </summary>
    public class Builder
    {
        public GardenTreeContainer tree;
        public int tree_index;
        public string manaName;
        public System.Action<int> end;
        public Builder ()
        {

        }

        public Builder SetTree(GardenTreeContainer _tree)
        {
            tree = _tree;
            return this;
        }

        public Builder SetTreeIndex(int _tree_index)
        {
            tree_index = _tree_index;
            return this;
        }

        public Builder SetManaName(string _manaName)
        {
            manaName = _manaName;
            return this;
        }

        public Builder SetEnd(System.Action<int> _end)
        {
            end = _end;
            return this;
        }


        public PopupManaAmount Open ()
        {
            PopupManaAmount dialog = PopupManaAmount.load<PopupManaAmount> ( "Prefabs/Frontmost/PopupManaAmount" );
            dialog.internal_open ( this );
            return dialog;
        }
    }

    [SerializeField]
    private GameObject m_GardenButton;
    [SerializeField]
    private UILabel m_Summary;
    [SerializeField]
    private UILabel m_ManaNameLavel;
    [SerializeField]
    private UILabel m_ManaLabel;
    [SerializeField]
    private UILabel m_LvLabel;
    [SerializeField]
    private OnClickCallAction m_Close;
    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    private UIScrollView m_View;


    GardenManaContainer mana;
    GardenTreeContainer tree;

    private System.Action<int> m_End;
    private int m_TreeIndex;
    private int m_CostMana;

    /// <summary>
    /// Vertical spacing between amount buttons: button i sits at y = -86*i, so the fourth button
    /// sits at -258.
    /// </summary>
    private const int NODE_HEIGHT = 86;


    private List<GameObject> m_ButtonList = new List<GameObject>();

    void internal_open ( Builder builder )
    {
        //基地のマナ情報を再取得
        mana = dataContainer.GetGardenManaList ( builder.tree.mana_id );
        tree = builder.tree;
        m_End = builder.end;
        m_TreeIndex = builder.tree_index;
        m_Summary.text = "[ff0000][Lv." + tree.tree_level + "]" + tree.tree_name + "[-][000000]にマナを供給します。\n供給するマナを選択してください。";
        m_ManaNameLavel.text = "所持" + builder.manaName;
        m_ManaLabel.text = mana.mana_count.ToString ();
        m_LvLabel.text = tree.next_exp.ToString ();
        //閉じるボタン
        m_Close.m_Action = delegate {
            CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
            close ();
        };

        //マナのボタン
        var manaNumList = new int[] { 100, 500, 1000, 3000, 5000, mana.mana_count };
        for ( int i = 0 ; i < manaNumList.Length ; ++i )
        {
            GameObject button = GameObject.Instantiate ( m_GardenButton );
            button.transform.SetParent ( m_View.gameObject.transform );
            button.transform.localScale = Vector3.one;
            button.transform.localPosition = new Vector3 ( -2, i * -NODE_HEIGHT, 0 );
            ButtonCollider buttonColl = button.GetComponent<ButtonCollider> ();
            OnClickCallAction onClickAction = button.GetComponent<OnClickCallAction> ();
            GameObject obj = button.transform.FindChild ( "Label" ).gameObject;
            UILabel label = obj.GetComponent<UILabel> ();
            label.text = manaNumList [ i ].ToString ();

            //全ての所持マナを設定
            if ( i == manaNumList.Length - 1 ) label.text = "全ての所持マナ";

            // A button is disabled when nothing is held or when its amount exceeds the holding.
            // With 800 held, 100, 500 and the last (800) stay enabled, while 1000, 3000 and 5000
            // are disabled.
            if ( mana.mana_count == 0 || manaNumList [ i ] > mana.mana_count )
            {
                buttonColl.Set ( false );
                onClickAction.m_Action = delegate
                { CommonAudio.PlaySE ( CommonAudio.SE.CANCEL ); };
            }
            else
            {
                buttonColl.Set ( true );
                //ダイアログ?を出して、そこで消費を聞いて良ければ、送信処理を行っていく
                int mana_count = manaNumList [ i ];
                onClickAction.m_Action = delegate
                {
                    CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
                    new PopupMessage.Builder ().setText ( "[ff0000]マナを消費して供給します。\n本当によろしいでしょうか？[-]\n\n[000000]※供給の途中で最大レベルに達した場合、\nあまったマナは消費されません。[-]" ).addButton ( PopupButton.typeNo, x =>
                    {
                        CommonAudio.PlaySE ( CommonAudio.SE.CANCEL );
                        x.close ();
                    } ).addButton ( PopupButton.typeYes, x =>
                    {
                        // After Yes, the request starts and this popup closes at once.
                        // AddGardenMana gets the tree id, amount, index and callback as arguments.
                        x.close ();
                        AddGardenMana ( tree.tree_id, mana_count, m_TreeIndex,m_End);
                        close ();
                    } ).open ();
                };
            }
            m_ButtonList.Add ( button );
        }

        // The panel and scroll view are refreshed through appear's callback, after all buttons
        // have been added.
        appear ( delegate {
            Debug.Log ( "m_Panel.SetDirty ();" );
            m_Panel.SetDirty ();
            m_View.ResetPosition ();
        } );
    }

    void AddGardenMana ( int tree_id, int count ,int tree_index ,Action<int> end)
    {
        // Declared before it is assigned so the delegate can pass itself to the error popups and
        // run again as a retry.
        Action add_garden_mana = null;

        Debug.Log ( "id :" + tree_id + "\n count :" + count );

        add_garden_mana = delegate
        {
            Debug.Log ( "addgardenmana start" );
            WaitIcon.Go ( 0.8f );
            dataContainer.Cm.setTask ( dataContainer.Con.AddGardenMana ( tree_id,
                                                                        count,
                                                                        delegate ( CalreTo.LordeNo.AddGardenManaResponse addgardenmanares )
            {
                dataContainer.Cm.finish ();
                WaitIcon.Stop ();
                    Debug.Log ( "addgardenmana complete" );
                if ( addgardenmanares.Rescode == 0 )
                {
                    // The returned tree replaces the entry with the same tree_id. Only the first
                    // returned tree and the first returned mana entry are used.
                    for ( int i = 0 ; i < dataContainer.GardenTreeList.Length ; i++ )
                    {
                        if ( dataContainer.GardenTreeList [ i ].tree_id == addgardenmanares.GardenTrees [ 0 ].tree_id )
                        {
                            dataContainer.GardenTreeList [ i ] = addgardenmanares.GardenTrees [ 0 ];
                            break;
                        }
                    }
                    for ( int i = 0 ; i < dataContainer.GardenManaList.Length ; i++ )
                    {
                        if ( dataContainer.GardenManaList [ i ].mana_id == addgardenmanares.GardenMana [ 0 ].mana_id )
                        {
                            // Cost is taken before the entry is overwritten, as old count minus
                            // returned count: 1200 held and 700 returned gives 500. If no mana_id
                            // matches, m_CostMana keeps its previous value.
                            m_CostMana = ( dataContainer.GardenManaList [ i ].mana_count - addgardenmanares.GardenMana [ 0 ].mana_count );
                            dataContainer.GardenManaList [ i ] = addgardenmanares.GardenMana [ 0 ];
                            break;
                        }
                    }
                    //メニューの情報を更新してから終了
                    new PopupMessage.Builder ().setText ( "" + m_CostMana + "マナを消費して\n供給しました。" ).addButton ( PopupButton.typeOk, delegate ( PopupMessage x )
                    {
                        x.close ();
                        // end runs only after the result message is dismissed, and only if a
                        // callback was given.
                        if ( end != null ) end ( tree_index );
                    } ).open ();
                }
                else
                {
                        Debug.Log ( "rescode :" + addgardenmanares.Rescode );
                    PopupError.Open ( add_garden_mana );
                }
            },
                                                                        PopupError.GetHandler ( add_garden_mana ),
            delegate { }, guageCode => WaitIcon.Progress ( guageCode ) ) );
        };

        add_garden_mana ();
    }
}
