/*
 * The result popup for a failed raid boss fight. Set swaps the atlas on the listed sprites and
 * fills in the boss name, level and HP. It then shows either an OK button alone, or a help request
 * with Yes/No and a choice between all players and guild only. That choice is saved in PlayerPrefs
 * under RAID_HELPRADIO and restored the next time. Each closing button destroys the popup. Escape
 * maps to No or OK.
 */
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

public class RaidQuestFailed : PopupBase
{
    // -----------------------------------------------
	// inner class
	
	enum STATE
	{
		INIT,
		WAIT,
		END,
	};

	// -----------------------------------------------
	// Inspector繋ぎ

	// 成功したときのデザインと差し替える
	[SerializeField]
	private UISprite[]	MySprites;
    
	[SerializeField]
	private UILabel		MyTitleLabel;

	// ○○を討伐に失敗しました
	[SerializeField]
	private UILabel		MyMessageLabel;
		
	[SerializeField]
	private UILabel		MyBossLevelLabel;
		
	[SerializeField]
	private UILabel		MyBossNameLabel;
		
	[SerializeField]
	private UISlider	MyBossHPSlider;
		
	[SerializeField]
	private UILabel		MyBossHPLabel;

	// ヘルプ送るよ
	[SerializeField]
	private GameObject	MyHelpObject;
	[SerializeField]
	private GameObject	MyHelpAllONSprite;
	[SerializeField]
	private UISprite	MyHelpGuildFrameSprite;
	[SerializeField]
	private GameObject	MyHelpGuildONSprite;
	[SerializeField]
	private BoxCollider	MyHelpGuildCollider;
	
	// OKボタンと
	[SerializeField]
	private GameObject	MyOKObject;
	// Yesボタンとか
	[SerializeField]
	private GameObject	MyYESObject;
	[SerializeField]
	private GameObject	MyNOObject;

	// -----------------------------------------------
	// variables

	bool	MyGuildOnlyHelp;
    
	STATE	MyState;

	// -----------------------------------------------
	// accessor

	public static GameObject	Instance {
		get {
			return	PopupBase.load< PopupBase >( "Prefabs/MyPage/Raid/RaidQuestFailed" ).gameObject;
		}
	}

	// -----------------------------------------------
	// public functions
	
	public void PressCall_Click( string code )
	{
		switch( code )
		{
		case "Button_OK":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			
			GameObject.Destroy( gameObject );
			MyState = STATE.END;
			break;
		// Sends the help request with 1 for guild only and 0 for all. The callback only finishes
		// the task, and the popup is destroyed without waiting for the reply.
		case "Button_Yes":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			
			//==========ヘルプ送るAPI
			dataContainer.Cm.setTask(
				dataContainer.Con.SendHelpForRaid(MyGuildOnlyHelp ? 1 : 0,
					(res) => {
						dataContainer.Cm.finish();
						//ヘルプ送れたよ
					},
					null
				)
			);

			// めっちゃめんどくさいからAPIは完成したけど情報は前回保存として消す
			PlayerPrefs.SetInt( "RAID_HELPRADIO", MyGuildOnlyHelp ? 1 : 0);
			PlayerPrefs.Save();
			
			GameObject.Destroy( gameObject );
			MyState = STATE.END;
			break;
		case "Button_No":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			GameObject.Destroy( gameObject );
			MyState = STATE.END;
			break;
		// The two ON sprites work as a radio pair, so exactly one of them is active.
		case "HelpAllButton":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			Global.SetActiveCompletion( MyHelpAllONSprite, true );
			Global.SetActiveCompletion( MyHelpGuildONSprite, false );
			
			MyGuildOnlyHelp = false;
			break;
		case "HelpGuildButton":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			Global.SetActiveCompletion( MyHelpAllONSprite, false );
			Global.SetActiveCompletion( MyHelpGuildONSprite, true );
			
			MyGuildOnlyHelp = true;
			break;
		}
	}
    
    /// <summary>
    /// Null entries in MySprites are skipped. MakePixelPerfect runs only for sprites at unit scale,
    /// so scaled sprites keep their size.
    /// </summary>
    public void Set( RaidBossContainer container, bool help, UIAtlas atlas )
	{
		// アトラス差し替え
		foreach( UISprite sprite in MySprites )
		{
			if( sprite == null )
			{
				continue;
			}
			
			sprite.atlas = atlas;
			if( sprite.transform.localScale == Vector3.one )
			{
				sprite.MakePixelPerfect();
			}
		}
		MyTitleLabel.text		= string.Format( "結果" );
		MyMessageLabel.text		= string.Format( "{0}の討伐に失敗しました。", container.name );

		MyBossLevelLabel.text	= string.Format( "LV{0}", container.level );
		MyBossNameLabel.text	= string.Format( "{0}", container.name );
		// Example: hp 300 of 1200 gives 0.25. With max_hp 0 the float division gives infinity or
		// NaN rather than throwing.
		MyBossHPSlider.value	= container.hp / (float)container.max_hp;
		MyBossHPLabel.text		= string.Format( "{0}/{1}", container.hp, container.max_hp );
		
		if( help )
		{
			MyGuildOnlyHelp = false;
			Global.SetActiveCompletion( MyHelpObject, true );

			//ヘルプボタン状態をプレイヤー設定から参照
			int	help_guild = 0;
			// Without the key, the saved value counts as 0, which means all players.
			if(PlayerPrefs.HasKey("RAID_HELPRADIO"))
			{
				help_guild = PlayerPrefs.GetInt("RAID_HELPRADIO");
			}
			// Guild only is restored only when the player has a clan (clan_id is not -1) and the
			// saved value is nonzero. A saved 1 without a clan gives all players.
			if(dataContainer.UserBase.clan_id == -1L || help_guild == 0)
			{
				MyGuildOnlyHelp = false;
			}
			else
			{
				MyGuildOnlyHelp = true;
			}

			//プレイヤー設定によって表示系にカンチガイが入るのでここでそれぞれ調整を入れる
			if(MyGuildOnlyHelp == false)
			{
                Global.SetActiveCompletion( MyHelpAllONSprite, true );
                Global.SetActiveCompletion( MyHelpGuildONSprite, false );
			}
			else
			{
				Global.SetActiveCompletion( MyHelpAllONSprite, false );
                Global.SetActiveCompletion( MyHelpGuildONSprite, true );
			}

			//所属なしだったら表示切り替え(所属なしでプレイヤー設定ONだった場合は一旦HelpAllを表示する)
			if(dataContainer.UserBase.clan_id == -1L)
			{
				// Without a clan, the guild button stops taking taps and is greyed out, so only
				// the all-players choice stays selectable.
				MyHelpGuildCollider.enabled = false;
				MyHelpGuildFrameSprite.color = Color.gray;
			}
			else
			{
				MyHelpGuildCollider.enabled = true;
				MyHelpGuildFrameSprite.color = Color.white;
			}
			// When help is offered, Yes/No replace OK.
			Global.SetActiveCompletion(MyOKObject, false);
			Global.SetActiveCompletion(MyYESObject, true);
			Global.SetActiveCompletion(MyNOObject, true);
		}
		else
		{
			Global.SetActiveCompletion( MyHelpObject, false );

			Global.SetActiveCompletion(MyOKObject, true);
			Global.SetActiveCompletion(MyYESObject, false);
			Global.SetActiveCompletion(MyNOObject, false);
		}
		
		// WAIT turns on Escape handling in Update.
		MyState = STATE.WAIT;
	}
	
	void	Update()
	{
		switch ( MyState ) {
		case STATE.INIT:
			break;
		case STATE.WAIT:
			if( Input.GetKeyUp(KeyCode.Escape) )
			{
				// はいいいえ 片方しかないから出たときにはどっちか
				if(MyYESObject.activeSelf)
				{
					// Escape counts as No, which declines help, when Yes is visible; otherwise it
					// counts as OK.
					PressCall_Click("Button_No");
				}
				else
				{
					PressCall_Click("Button_OK");
				}
			}
			break;
		case STATE.END:
			break;
		}
	}
}
