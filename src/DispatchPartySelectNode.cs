/*
 * Shows one row of the dispatch list and keeps its countdown for a DispatchInfo. Set creates the
 * leader face icon once, then picks a view by state: READY invites a new dispatch, NOW shows the
 * leader, area icon and time left, END shows the finished text, and LOCK offers to unlock the slot
 * for jewels. Any other state leaves the row as it was. DispatchTop calls update every frame, and
 * that moves a NOW row to END once its time runs out. The DispatchInfo is shared, so state changes
 * made here persist in it.
 */
using System;
using LitJson;
using UnityEngine;

public class DispatchPartySelectNode : MonoBehaviour
{	
	[SerializeField] Transform m_Pivot;
	
	[SerializeField] UILabel m_CurrentStateLabel;
	[SerializeField] UITexture m_AreaIcon;
	[SerializeField] GameObject m_Filter;
		
	[SerializeField] OnClickCallAction m_ClickNode;
	[SerializeField] OnClickCallAction m_ClickDetail;
	
	string m_AreaIconFile;
	AssetBundleObjects m_StageIconBundle;
	FaceIcon m_FaceIcon = null;
	TimeSpan m_LimitTime;
	
	DispatchInfo m_DispatchInfo;
	LitJson.CalreTo.UserDetailCardContainer m_LaederCon;
	int m_nIndex = 0;
	
	public void Set(DispatchInfo _DispatchInfo, int _idx)
	{
		//ノード初期化処理
		if( m_FaceIcon == null )
		{
			// Created once per node and reused by later Set calls, placed to the left of the row's
			// text.
			m_FaceIcon = GameObject.Instantiate( Resources.Load<FaceIcon>("OnRom/MyPage/FaceIcon") );
			m_FaceIcon.transform.parent = m_Pivot;
			m_FaceIcon.transform.localScale = Vector3.one;
			m_FaceIcon.transform.localPosition = new Vector3(-256.0f, 0, 0);
			m_FaceIcon.m_Depth = 2;
		}
		
		m_DispatchInfo = _DispatchInfo;
		m_nIndex = _idx;
		switch(_DispatchInfo.eState)
		{
		case DispatchInfo.STATE.READY:
			 DispatchReady();
			 break;
		case DispatchInfo.STATE.NOW:
			// Only NOW and END rows load the leader and area icon, so READY and LOCK rows can
			// carry deck -1, as in DispatchTop's data.
			InitIcon(_DispatchInfo.nDeck, _DispatchInfo.strTexPath);
			DispatchNow();
			break;
		case DispatchInfo.STATE.END:
			InitIcon(_DispatchInfo.nDeck, _DispatchInfo.strTexPath);
			DispatchEnd();
			break;
		case DispatchInfo.STATE.LOCK:
			 DispatchLock();
			 break;
		default:
			break;
		}
	}
	
	public void update()
	{
		// On expiry the shared state becomes END before the finished view is shown, so this branch
		// does not run again.
		if(m_DispatchInfo.eState == DispatchInfo.STATE.NOW)
		{
			TimeSpan lot = m_LimitTime.Subtract(new TimeSpan(Global.ServerTime().Ticks));
			if (lot.Ticks > 0) {
				m_CurrentStateLabel.text = string.Format("{0:00}:{1:00}:{2:00}",lot.Hours, lot.Minutes, lot.Seconds );
			}else{
				m_DispatchInfo.eState = DispatchInfo.STATE.END;
				DispatchEnd();
			}
		}
	}
	
	void InitIcon(int nDeck, string strTexPath)
	{
		// Slot 0 of the deck is the leader, and leaderdata is used directly, so the deck must hold
		// a card there.
		LitJson.CalreTo.UserDetailCardContainer leaderdata = dataContainer.GetUserDeckCard(nDeck, 0);
		m_FaceIcon.Set( leaderdata.cardno, leaderdata.elementType, leaderdata.army_type, leaderdata.upgrade_level, -1, false);
		Load(strTexPath);
	}
	
	void DispatchReady()
	{

		m_FaceIcon.gameObject.SetActive(false);
		m_AreaIcon.gameObject.SetActive(false);
		m_ClickDetail.gameObject.SetActive(false);
		m_Filter.SetActive(false);
			
		m_CurrentStateLabel.text = "探索を始めます。";
		
		m_ClickNode.m_Action = ()=> { 
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			DispatchAreaSelectWindow.Open( null );
		};
		// The detail button is hidden and its action cleared, so only the row itself reacts to
		// taps.
		m_ClickDetail.m_Action = null;
	}
	
	void DispatchNow()
	{
		m_FaceIcon.gameObject.SetActive(true);
		m_AreaIcon.gameObject.SetActive(true);
		m_ClickDetail.gameObject.SetActive(true);
		m_Filter.SetActive(false);
		
		TimeSpan intervalTime = new TimeSpan(0, m_DispatchInfo.nHours, m_DispatchInfo.nMinuts, m_DispatchInfo.nSeconds, 0);
		// A negative start, as in DispatchTop's -1 tick data, is replaced with the current server
		// time and written back into the shared DispatchInfo. The countdown therefore starts now,
		// and later Set calls keep the same start. Example: nSeconds 50 counts down from 00:00:50.
		if(m_DispatchInfo.startTime.Ticks < 0)
		{ //スタートタイムがおかしかったら現在時間
			m_DispatchInfo.startTime = new TimeSpan(Global.ServerTime().Ticks);
		}
		m_LimitTime = intervalTime.Add(m_DispatchInfo.startTime);
		TimeSpan lot = m_LimitTime.Subtract(new TimeSpan(Global.ServerTime().Ticks));
		if(lot.Ticks <= 0)
		{
			//時間切れ
			m_DispatchInfo.eState = DispatchInfo.STATE.END;
			DispatchEnd();
			return;
		}
		
		m_CurrentStateLabel.text = string.Format("{0:00}:{1:00}:{2:00}",lot.Hours, lot.Minutes, lot.Seconds );
		
		// While the dispatch runs, the row itself does nothing and only the detail button opens
		// DispatchDetail with this DispatchInfo.
		m_ClickNode.m_Action = ()=> { };
		m_ClickDetail.m_Action = ()=> {
			CommonAudio.PlaySE( CommonAudio.SE.MAIN_MENU_TAP );
			MyPageTransControl.Instance.Trans("DispatchDetail", m_DispatchInfo);
		};
	}
	
	/// <summary>
	/// The icons are shown and the filter is hidden as in DispatchNow, because Set can reach END
	/// from any earlier state.
	/// </summary>
	void DispatchEnd()
	{
		m_FaceIcon.gameObject.SetActive(true);
		m_AreaIcon.gameObject.SetActive(true);
		m_Filter.SetActive(false);
		m_CurrentStateLabel.text = "探索が完了しました。";
		m_ClickNode.m_Action = ()=> {
			CommonAudio.PlaySE( CommonAudio.SE.MAIN_MENU_TAP );
			MyPageTransControl.Instance.Trans("DispatchDetail", m_DispatchInfo);
		};
	}
	
	void DispatchLock()
	{

		m_FaceIcon.gameObject.SetActive(false);
		m_AreaIcon.gameObject.SetActive(false);
		m_ClickDetail.gameObject.SetActive(false);
		m_Filter.SetActive(true);
		
		m_ClickNode.m_Action = ()=> { 
			string lockText = "ジュエルが不足しています\n購入しますか？\n\n[ff0000]現在の所持ジュエル : " + dataContainer.UserBase.juel + "個[-]";
			
			// The test is strictly greater than 50, so a player with exactly 50 jewels gets the
			// shop prompt instead of the unlock.
			if( dataContainer.UserBase.juel > 50 )
			{
				lockText = "探索枠を増やしますか？"
											+ "\n50ジュエル消費\n\n" 
											+ "現在のジュエル数:" + dataContainer.UserBase.juel
											+ "→消費後のジュエル:" + (dataContainer.UserBase.juel-50);
			}
			new PopupMessage.Builder()
					.setText(lockText)
					.addButton(PopupButton.typeNo, null)
					.addButton(PopupButton.typeYes, (PopupMessage x) => {
						x.close();
						if( dataContainer.UserBase.juel > 50 )
						{
							OpenDispatchNode();
						}
						else
						{
							// ショップへ
							MyPageTransControl.Instance.Trans("ShopMenu",null);
						}	
					} )
					.open();
				};
		m_CurrentStateLabel.text = "ジュエルx50で解放！！";
	}
	
	void OpenDispatchNode()
	{
		// Unlocking moves the shared state to READY and redraws the row with the READY view before
		// the message opens.
		Action OpenAct = ()=>{
			m_DispatchInfo.eState = DispatchInfo.STATE.READY;
			DispatchReady();
			new PopupMessage.Builder().setText("探索枠を増やしました。").addButton(PopupButton.typeOk, null).open();
		};

		OpenAct();
		
	}
	
	#region エリアアイコン
	public void Load(string area_icon)
	{
		// Only one icon load runs at a time: both callbacks clear m_StageIconBundle, and a call
		// made during a load is ignored.
		if (m_StageIconBundle == null)
		{
			m_AreaIcon.mainTexture = null;
			
			m_AreaIconFile = area_icon;
			
			string path = "Quest/World/" + m_AreaIconFile;
			
			AssetBundleLoadAuto load_system = GameObject.Instantiate( Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto") );
			
			Action<UnityEngine.Object> action = new Action<UnityEngine.Object>((UnityEngine.Object asset) =>
			{
				GameObject MapIconObj = (GameObject)asset;
				
				SpriteRenderer spriteRendere = MapIconObj.GetComponent<SpriteRenderer>();
				if(spriteRendere != null)
				{
					//アイコンのセット
					m_AreaIcon.mainTexture = spriteRendere.sprite.texture;
					//DepthとMakePixelPerfectは2個ともセットで使うこと！
					//DepthをBG<アイコン<フレームにしたいためこうしている
					m_AreaIcon.depth = 1;
					m_AreaIcon.MakePixelPerfect();
				}

				m_StageIconBundle = null;
			});
			
			Action error_action = new Action(() =>
			{
				// The retry reloads the same file, and clearing the handle afterwards lets it pass
				// the guard.
				PopupError.Open(m_StageIconBundle, () => {
					Load(m_AreaIconFile);
				});
				
				m_StageIconBundle = null;
			});
			
			m_StageIconBundle = load_system.LoadStart(path, action, error_action, false);
		}
	}
	#endregion //エリアアイコン
}
