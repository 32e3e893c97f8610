/*
 * Popup that lists smelting content names in a fixed set of labels. Open hides it and starts
 * _Load, which requests a layout file and waits each frame until GetSmeltingContentsList stores
 * the parsed container. It then fills the labels and shows the popup with its appear animation.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using CalreTo.LordeNo;
using LitJson;

public class HeroTrialSmeltingItemListPopup : PopupBase
{
    [SerializeField] private UILabel[] MyItemLabel;
    private SmeltingContentsListMenuContainer MyContainer = null; 
    
	public void PressCall_Click ( string code )
	{
		switch ( code )
		{
		case "CloseButton"://閉じる
			{
				CommonAudio.PlaySE ( CommonAudio.SE.CANCEL );
				this.gameObject.SetActive ( false );
			}
			break;
		}
	}

    public void Open()
    {
        this.gameObject.SetActive(false);
        // The coroutine runs on the MainMenu instance because Unity cannot run a coroutine on an
        // object that has just been deactivated.
        MainMenu.GetInstance().StartCoroutine( _Load() );
    }
    
	private void GetSmeltingContentsList ()
	{
        MyContainer = null;
		WaitIcon.Go ( 0.8f );
		dataContainer.Cm.setTask ( dataContainer.Con.GetLayoutXml ( "Upgrade/SmeltingContentsListMenu.txt", delegate ( GetLayoutXmlResponse res )
		{
			WaitIcon.Stop ();
			var resCode = res.Rescode;
			switch ( resCode )
			{
			case 0:
                    {
                        // XmlData holds a JSON array, and only its first element is kept.
                        // MyContainer turning non-null is what ends the wait in _Load; an empty
                        // array makes First throw, so the container stays null.
                        MyContainer = JsonMapper.ToObject<System.Collections.Generic.List<SmeltingContentsListMenuContainer>>( res.XmlData ).First();
                    }
                    break;
			default:
				PopupError.Open ();
				break;
			}
		}, PopupError.GetHandler ( GetSmeltingContentsList ) ) );
	}

    private IEnumerator _Load()
    {
        GetSmeltingContentsList();
        do
        {
            yield return null;
        } while (MyContainer == null);

        // Labels past the end of Contents are cleared: with 4 labels and 2 contents, labels 2 and
        // 3 get empty text.
        for (int i = 0; i < MyItemLabel.Length; ++i)
        {
            if (i < MyContainer.Contents.Length)
            {
                MyItemLabel[i].text = MyContainer.Contents[i].ItemName;
            }
            else
            {
                MyItemLabel[i].text = string.Empty;
            }
        }
        this.gameObject.SetActive(true);
        this.appear();
    }

    private void Awake ()
	{
		this.init ();
        this.gameObject.SetActive(false);
    }
}
