/*
 * Smelting menu screen: fetches the hero orb list from the server, loads the UI atlas and
 * background, builds five element nodes, and routes taps to other screens or to SmeltingUseWindow.
 * Initialize sets INIT and starts _Load. _Load waits first for the server reply, then for both
 * asset loaders, then lays out the nodes and sets LOADED. IsInitializeEnd is true only in LOADED,
 * and Begin then shows the menu and moves to WAIT. MyHeroOrbContainerList is shared by the loader,
 * the nodes, the tap handlers and the status bar, and is replaced whenever a smelting use returns
 * a new list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson.CalreTo;

public class HeroTrialSmeltingMenu : MenuBaseSingleton<HeroTrialSmeltingMenu>
{
    [SerializeField] private GameObject MyHideObject;
    [SerializeField] private LoaderManager MyLoaderManager;
    [SerializeField] private AssetBundleLoadAtlas MyAtlasLoader;
    [SerializeField] private AssetBundleLoadObject MyBGLoader;
    [SerializeField] private GameObject MyElementNode;
    [SerializeField] private GameObject MyShopButtonObject;
    [SerializeField] private NodeListBase MyNodeListBase;
    [SerializeField] private HeroTrialSmeltingItemListPopup MyItemListPopup;
    /// <summary>
    /// Null while a request is pending; _Load polls until it is set.
    /// </summary>
    private List<HeroOrbContainer> MyHeroOrbContainerList = null;
    private STATE MyState = STATE.INIT;

    private enum STATE
    {
        INIT = 0,
        LOADED,
        WAIT,
    }

    public static HeroTrialSmeltingMenu GetInstance()
    {
        return MenuBaseSingleton<HeroTrialSmeltingMenu>.GetInstance("Prefabs/MyPage/Other/HeroTrialSmeltingMenu");
    }

    /// <summary>
    /// True only when both loaders have finished and each one produced its asset.
    /// </summary>
    private bool isAssetLoaded
    {
        get
        {
            return (MyAtlasLoader.isEnd && MyAtlasLoader.hasAtlas != null) &&
                    (MyBGLoader.isEnd && MyBGLoader.hasObject != null);
        }
    }

	public void PressCall_Click ( string code )
	{
		switch ( code )
		{
        case "UnitListButton":
            {
                CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
                MyPageTransControl.Instance.Trans ( "SublimationListMenu", null );
            }
            break;
        case "TrialButton":
            {
                CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
                MyPageTransControl.Instance.Trans("HeroTrialQuestMenu", null);
            }
            break;
        case "ItemListButton":
            {
                CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
                MyItemListPopup.Open();
            }
            break;
        case "ShopButton":
            {
                CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
                MyPageTransControl.Instance.Trans ( "ShopMenu", null );
            }
            break;
        default:
            {
                // _Load renames node buttons to Element1Button_<index>, and the index is parsed
                // back after removing the prefix. For example, Element1Button_3 gives 3 and checks
                // orb entry 3.
                if(code.IndexOf("Element1Button") != -1)
                {
                    int id = int.Parse ( code.Replace ( "Element1Button_", string.Empty ) );
                    CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
                    // A count of zero or less shows a shortage message instead of opening the use
                    // window.
                    if ( MyHeroOrbContainerList[id].count <= 0 )
                    {
                        new PopupMessage.Builder().setText("精錬に必要な宝玉が不足しています。").addButton(PopupButton.typeOk, x =>
							{
								x.close();
							}).open();
                    }
                    else
                    {
                        // When a use succeeds, the window hands back the new orb list, which
                        // replaces the menu's copy.
                        System.Action<List<HeroOrbContainer>> act = delegate( List<HeroOrbContainer> res)
                        {
                            MyHeroOrbContainerList = res;
                        };
                        SmeltingUseWindow.Open ( id, MyHeroOrbContainerList[id], act );
                    }
                }
                else if(code.IndexOf("Element2Button") != -1)
                {
                    // Second buttons always check and spend orb entry 5, whatever node they sit
                    // on, and pass id+5 to the window. For example, Element2Button_2 opens it with
                    // id 7, which the window maps back to node 2 through id % 5.
                    int id = int.Parse ( code.Replace ( "Element2Button_", string.Empty ) );
                    CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
                    if ( MyHeroOrbContainerList[5].count <= 0 )
                    {
                        new PopupMessage.Builder().setText("精錬に必要な宝玉が不足しています。").addButton(PopupButton.typeOk, x =>
							{
								x.close();
							}).open();
                    }
                    else
                    {
                        System.Action<List<HeroOrbContainer>> act = delegate( List<HeroOrbContainer> res)
                        {
                            MyHeroOrbContainerList = res;
                        };
                        SmeltingUseWindow.Open ( id+5, MyHeroOrbContainerList[5], act );
                    }
                }
            }

            break;
		}
	}

    private void GetSmeltingTop ()
    {
        // Clearing the list makes _Load wait for this reply. On an error code the list stays null,
        // and the error handler is given this method itself so it can send the request again.
        MyHeroOrbContainerList = null;
        dataContainer.Cm.setTask ( dataContainer.Con.GetSmeltingTop ( delegate ( CalreTo.LordeNo.GetSmeltingTopResponse res )
        {
            var resCode = res.Rescode;
            switch ( resCode )
            {
            case 0:
                {
                    MyHeroOrbContainerList = res.HeroOrbList;
                    ShowShop ( res.ShopSaleFlag );
                    break;
                }
            default:
                PopupError.Open ();
                break;
            }
        }, PopupError.GetHandler ( GetSmeltingTop ) ) );
    }

    private IEnumerator _Load ()
    {
        GetSmeltingTop ();
        do
        {
            yield return null;
        } while( MyHeroOrbContainerList == null );

        MyAtlasLoader.Load ( "Refinery/Refinery_UI" );
        MyBGLoader.Load ( "Refinery/Refinery_BG" );

        do
        {
            yield return null;
        } while ( !isAssetLoaded );

        var transList = new List<Transform> ();

        MyNodeListBase.Reset ();
        // Exactly five nodes are built, from orb entries 0 to 4, so the list needs at least five
        // entries.
        for ( int i = 0 ; i < 5 ; ++i )
        {
            var node = GameObject.Instantiate ( MyElementNode );
            node.GetComponent<HeroTrialSmeltingNode>().SetNodeData ( MyHeroOrbContainerList[i] );
            transList.Add ( node.transform );
            MyNodeListBase.Add ( node );
        }

		MyNodeListBase.Renew ();
        // The scroll bar is set to 1 after Renew, and after one frame has passed it is set back to
        // 0.
        MyNodeListBase.ResetBarPosition ( 1 );

        yield return null;

        MyNodeListBase.ResetBarPosition ( 0 );

        // Renaming happens after the nodes are added: each button gets a suffix with its node
        // index, the form PressCall_Click parses.
        for(int i=0; i<transList.Count; ++i)
        {
            Object btn1 = transList[i].Find("Frame/Element1Button");
            btn1.name = btn1.name + "_" + i;
            Object btn2 = transList[i].Find("Frame/Element2Button");
            btn2.name = btn2.name + "_" + i;
        }

        MyState = STATE.LOADED;
    }
    
    private void ShowShop ( int flag )
    {
        // Only a flag of exactly 1 shows the shop button; any other value hides it.
        if ( flag == 1 )
        {
            MyShopButtonObject.SetActive ( true );
        }
        else
        {
            MyShopButtonObject.SetActive ( false );
        }
    }

    public override void Initialize ()
    {
        // Resetting to INIT keeps IsInitializeEnd false until this new _Load finishes.
        MyState = STATE.INIT;
        this.gameObject.SetActive ( true );
        // The menu object stays active during loading, but its visible part is hidden until Begin.
        MyHideObject.SetActive ( false );
        MyLoaderManager.Move ();
        
        MainMenu.GetInstance().StartCoroutine( _Load() );
    }

    public override bool IsInitializeEnd () 
    {
        if ( MyState != STATE.LOADED )
        {
            return false;
        }

        return true;
    }

    public override void Begin ()
    {
        MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Refinery);
        // Begin relies on the list already loaded, that is, on IsInitializeEnd having returned
        // true.
        MenuStatusBar.GetInstance().SetHeroOrb(MyHeroOrbContainerList);
        this.gameObject.SetActive(true);
        MyHideObject.SetActive(true);
        MyLoaderManager.ComeBack();
        // WAIT makes IsInitializeEnd false again once the menu has begun.
        MyState = STATE.WAIT;
    }
    
    public override void End ()
    {
        MyNodeListBase.ResetBarPosition ( 0 );
        this.gameObject.SetActive(false);
        MyHideObject.SetActive(false);
    }
    
    public override bool Prev ()
    {
        CommonAudio.PlaySE ( CommonAudio.SE.CANCEL );
        MyPageTransControl.Instance.Back ();
        return true;
    }

    private void Start ()
    {
    }

    public void Update ()
    {
        switch ( MyState )
        {
            case STATE.WAIT:
                break;
        }
    }
}
