/*
 * Shows the guild battle schedule as a row of on/off icons and, in Change mode, lets the user edit
 * it and send it to the server. Open loads the prefab, and _Open copies the stored schedule
 * bitmask into m_Schedule, sets which buttons show and redraws every icon. Each clickable entry
 * toggles its own three-bit group in m_Schedule and redraws its icon, leaving the stored value
 * untouched until YES is pressed. OK, YES and NO all run the close callback and close the window.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using CalreTo.LordeNo;

public class GuildCalendarWindow : PopupStackable
{
	private const float OpenTime = 0.3f;

    public enum Mode
    {
        Change,
        View,
    }

    //---------------
    [SerializeField]
    private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();

    [SerializeField]
    private List<ButtonCollider> m_Button = new List<ButtonCollider>();

    [SerializeField]
    private List<UISprite> m_Icon = new List<UISprite>();

	[SerializeField]
	private UISprite m_Frame = null;

	[SerializeField]
	private OnClickCallAction m_OKButton = null;

	[SerializeField]
	private OnClickCallAction m_YESButton = null;

	[SerializeField]
	private OnClickCallAction m_NOButton = null;

    //----------------------

    // 登録用
    private int m_Schedule;

	/// <summary>
	/// Caller-supplied callback. OK, YES and NO run it before closing, and it runs again when the
	/// success message of an update is confirmed.
	/// </summary>
	private System.Action m_CloseAction;

	public static bool Open(System.Action closeAct = null, Mode mode = Mode.View)
	{
		return PopupBase.load<GuildCalendarWindow>("Prefabs/Frontmost/GuildCalendarWindow")._Open(closeAct, mode);
	}

	private bool _Open(System.Action closeAct, Mode mode)
	{
        // Change shows YES and NO and turns the schedule buttons on; View shows only OK and turns
        // them off.
        switch (mode)
        {
            case Mode.Change:
                m_OKButton.gameObject.SetActive(false);
                m_YESButton.gameObject.SetActive(true);
                m_NOButton.gameObject.SetActive(true);
                for ( int i = 0; i < m_Button.Count; i++ )
                {
                    m_Button[i].Set(true);
                }
                break;
            
            case Mode.View:
                m_OKButton.gameObject.SetActive(true);
                m_YESButton.gameObject.SetActive(false);
                m_NOButton.gameObject.SetActive(false);
                for ( int i = 0; i < m_Button.Count; i++ )
                {
                    m_Button[i].Set(false);
                }
                break;
        }

        // When ClanBase is null, m_Schedule keeps whatever value it already held.
        if(dataContainer.ClanBase != null)
        {
            m_Schedule = dataContainer.ClanBase.schedule;
        }

        for(int i = 0; i < m_Icon.Count; i++)
        {
            SetSchedule(i);
        }

		appear();
		m_CloseAction = closeAct;

        gameObject.SetActive(true);

		return true;
	}

	void Awake()
	{
		// Starts hidden until _Open activates it. The actions below are bound once and read
		// m_Schedule and m_CloseAction only when pressed.
		gameObject.SetActive(false);

		m_OKButton.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            
            if (m_CloseAction != null)
            {
                m_CloseAction();
            }
            
            close();
		};

        // The window closes first. The server update runs only when the edited mask differs from
        // the stored one, so an unchanged schedule sends nothing.
        m_YESButton.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            if (m_CloseAction != null)
            {
                m_CloseAction();
            }

            close();

            //ここからバトル設定登録処理
            if (m_Schedule != dataContainer.ClanBase.schedule)
            {
                // Declared as null before assignment so the lambda can pass itself to
                // PopupError.GetHandler, which lets the error popup retry the whole update.
                Action update_schedule = null;

                update_schedule = () =>
                {
                    //★ ここからバトル設定登録処理
                    WaitIcon.Go();

                    // The stored copy is written before the request, so a retry sends the same
                    // value.
                    dataContainer.ClanBase.schedule = m_Schedule;

                    dataContainer.Cm.setTask(dataContainer.Con.UpdateClanBattleSchedule( dataContainer.ClanBase.schedule, (getUpdateClanBattleScheduleRes) =>
                    {
                        Debug.Log("UpdateClanBattleSchedule Complete.\n");

                        dataContainer.Cm.finish();
                        WaitIcon.Stop();

                        Action ok = () =>
                        {
                            if (m_CloseAction != null)
                            {
                                m_CloseAction();
                            }
                        };
                        
                        Global.SetGVGInfoNotification();

                        new PopupMessage.Builder().setText("バトル設定を更新しました。").addButton(PopupButton.typeOk, (PopupMessage x) =>
                        {
                            x.close();
                            ok();
                        }).open();

                    }, PopupError.GetHandler(update_schedule), () =>
                    {
                        //finally
                    }, WaitIcon.Progress));
                };

                update_schedule();
            }
        };

		m_NOButton.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            if (m_CloseAction != null)
            {
                m_CloseAction();
            }

			close();
		};


        for (int i = 0; i < m_Click.Count; i++)
        {
            // Copy of the loop variable, so each closure redraws its own icon rather than the last
            // one.
            int index = i;
            // Entry i owns bits 3i to 3i+2; for entry 1 this is 0x7 << 3 = 0x38.
            int check_bit = 0x7 << (i * 3);

            m_Click[i].m_Action = () =>
            {
                // XOR flips the whole group: with m_Schedule 0, pressing entry 1 gives 0x38 and
                // the icon shows OK, and pressing again returns it to 0.
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // 押下した時にビットを反転する
                m_Schedule ^= check_bit;
                SetSchedule(index);
            };
        }
    }
    //-------------------------
    #region Input
    //-------------------------
    private void EscapeKeyAction()
    {
        // Back-key handling runs only on Android and in the Windows and macOS editors, and is
        // ignored while the wait icon is moving.
        if( Application.platform != RuntimePlatform.Android &&
            Application.platform != RuntimePlatform.WindowsEditor &&
            Application.platform != RuntimePlatform.OSXEditor )
        {
            return;
        }

		if( WaitIcon.IsMoving() )
		{
			return;
		}

        if( Input.GetKeyUp( KeyCode.Escape ) == false )
        {
            return;
        }

		// Escape runs the NO action even in View mode, where that button is hidden, so it closes
		// the window there too.
		if( m_NOButton != null && m_NOButton.m_Action != null )
		{
            m_NOButton.m_Action();
		}
	}

	void Update()
	{
        EscapeKeyAction();
	}
	#endregion
    //-------------------------
    // スケジュールの表示を行う( 0:月水金, 1:火木土日, 2:月水金日, 3:火木土 )
    private void SetSchedule(int index)
    {
        // 範囲チェック
        if(index < 0 || index >= m_Icon.Count) { return; }

        // Same group mask as the click handler. Any set bit counts as on: m_Schedule 0x08 with
        // index 1 gives 0x08 & 0x38, which is nonzero, so OK is shown.
        int check_bit = 0x7 << (index * 3);

        // チェックビットの部分がいずれかONだったらOKを表示
        bool check_bit_on = (m_Schedule & check_bit) != 0;

        if(check_bit_on)
        {
            m_Icon[index].spriteName = "tx_g_setting2_btn_ok";
        }
        else
        {
            m_Icon[index].spriteName = "tx_g_setting2_btn_ng";
        }
    }

	public override void close()
	{
		base.close();
	}
}
