/*
 * Shows a menu of orb amounts to spend, each behind a Yes/No confirmation, and reports the chosen
 * amount to the caller. _Open stores the callback, shows the balance, wires every button through
 * UpdateItem, then calls appear. Choosing Yes closes the dialog and this window, then passes the
 * amount on. Update polls Escape every frame and reuses the close button's action.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildFacilityWindow : PopupStackable {

    private const float OpenTime = 0.3f;

    [SerializeField]    private UIPanel m_Panel;
    [SerializeField]    private UISprite m_Frame;
    [SerializeField]    private UILabel m_PocketMoney;

    [SerializeField]	private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();
    [SerializeField]	private OnClickCallAction m_Close;
    [SerializeField]	private List<ButtonCollider> m_ButtonColl = new List<ButtonCollider>();

	private PopupMessage m_CheckWindow;

	private int m_CrystalType;

	/// <summary>
	/// Receives the confirmed orb amount; if null, confirming only closes the window.
	/// </summary>
	private System.Action<int>		m_Confine;

	public static void Open ( System.Action<int> confine )
	{
		load<GuildFacilityWindow> ("Prefabs/Frontmost/GuildFacilityWindow")._Open ( confine );
	}

	private void PanelDirty ()
	{
		Debug.Log ("m_Panel.SetDirty ();");

		m_Panel.SetDirty ();
	}

	private void _Open ( System.Action<int> confine )
	{
		gameObject.SetActive (true);

		m_Confine = confine;

		m_PocketMoney.text = "所持オーブ : " + dataContainer.UserBase.orb;

      UpdateItem();

		m_Close.m_Action = () => {
			CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
			close ();
		};

      appear(() => {
            Debug.Log("m_Panel.SetDirty ();");

            m_Panel.SetDirty();
        });
 	}

    private void UpdateItem()
    {
        // Seven fixed tiers plus a final tier equal to the whole balance, matched by index to
        // m_Click and m_ButtonColl, which need at least eight entries. A zero balance becomes 1,
        // so that tier stays disabled because 0 < 1.
        int[] saleOrb = new int[] { 100, 500, 1000, 5000, 10000, 50000, 100000, dataContainer.UserBase.orb };
        if (saleOrb[saleOrb.Length - 1] <= 0)
            saleOrb[saleOrb.Length - 1] = 1;

        for (int i = 0; i < saleOrb.Length; i++)
        {
            // With 700 orbs, the 100, 500 and final 700 tiers are enabled, while 1000 and above
            // only play the cancel sound.
            if (dataContainer.UserBase.orb < saleOrb[i]) {
                m_ButtonColl[i].Set(false);
					m_Click [i].m_Action = () => {
                    CommonAudio.PlaySE ( CommonAudio.SE.CANCEL );
					};
                continue;
            }

            m_ButtonColl[i].Set(true);

				// Copied per iteration so each lambda keeps its own amount.
				int money = saleOrb [i];
				m_Click [i].m_Action = () => {
					CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );

					m_CheckWindow = new PopupMessage.Builder ().setText ( "[ff0000]オーブを消費して魔力を供給します。\n本当によろしいですか？\n\n[000000]※供給の途中で最大レベルに達した場合、\n余ったオーブは消費されません。" )
						.addButton ( PopupButton.typeNo, null )
						.addButton ( PopupButton.typeYes, ( PopupMessage x ) => {
							x.close ();
							close ();
							if ( m_Confine != null ) m_Confine ( money );
						} ).open ();			
				};
        }
	}

	private void Awake()
	{
		gameObject.SetActive (false);
	}

	private void EscapeKeyAction()
	{
		if (Application.platform != RuntimePlatform.Android &&
			 Application.platform != RuntimePlatform.WindowsEditor &&
			 Application.platform != RuntimePlatform.OSXEditor) {
			return;
		}
		if ( WaitIcon.IsMoving () ) return;
		// Once a confirmation has been opened, Escape no longer closes this window.
		if ( m_CheckWindow != null ) return;
		if ( Input.GetKeyUp ( KeyCode.Escape ) == false ) return;

		if ( m_Close != null && m_Close.m_Action != null ) {
			m_Close.m_Action ();
		}
	}

	private void Update()
	{
		EscapeKeyAction ();
	}

	public override void close ()
	{
            base.close();
	}

}
