/*
 * Shows one ability as a list entry: GetInstance creates it from a prefab, then Set fills the name
 * label, a shortened summary, the level badge and icon, and either an equipped card's face icon or
 * an empty card frame. Set also shows a shadow that blocks taps when the current mode forbids the
 * action. The tap handler reports the id held in Param.
 */
using UnityEngine;
using LitJson.CalreTo;
using System.Collections.Generic;

//-----------------------------------------------
//アビリティ表示用
//-----------------------------------------------
public class AbillityNode : MonoBehaviour
{
	/// <summary>
	/// Mode flags plus the id passed to the click callback. The constructor starts with no mode and
	/// id -1.
	/// </summary>
	public class Param
	{
		public Param ()
		{
			m_RemoveMode = false;
			m_PowerUpMode = false;
			m_AbillityId = -1;
		}

		public bool m_RemoveMode;
		public bool m_PowerUpMode;
		public bool m_SaleMode;
		public long m_AbillityId;
	}

	private const int	SUMMARY_LIMIT	=	30;

	[SerializeField]
	private OnClickCallAction	m_Action;
	[SerializeField]
	private UISprite			m_CardFrame;
	[SerializeField]
	private UISprite			m_Shadow;
	[SerializeField]
	private UISprite			m_AbilityIcon;
	[SerializeField]
	private UISprite			m_Num;

	private FaceIcon							m_FaceIcon;
	private Dictionary<string, UILabel>			m_Labels;

	private Param					m_Param;
	private AbilityContainer		m_AbillityData;

	void Awake()
	{
		// Set reads the labels keyed NameLabel, InfoLabel and ShadowMessage from this map.
		m_Labels = MyPageUtility.ListupComponent<UILabel> ( gameObject, false );
	}

	public static AbillityNode GetInstance( Transform parent )
	{
		var origin = Resources.Load<AbillityNode> ( "Prefabs/MyPage/Other/AbillityNode" );
		var obj = Instantiate<AbillityNode> ( origin, Vector3.zero, Quaternion.identity );

		if ( parent != null )
		{
			obj.transform.SetParent ( parent, false );
		}
		
		return obj;
	}

	public void Set( AbilityContainer ability, Param param, System.Action<long> click = null )
	{
		Debug.Log ( "start ability node set" );
		//アビ情報の更新
		m_AbillityData	=	ability;
		m_Param			=	param;

		//ラベルの更新
		m_Labels[ "NameLabel" ].text = m_AbillityData.name;
		m_Labels[ "InfoLabel" ].text = m_AbillityData.summary;

		//概要文を文字数で切る
		if ( m_Labels[ "InfoLabel" ].text.Length > SUMMARY_LIMIT )
		{
			string str = m_Labels [ "InfoLabel" ].text.Substring( 0, SUMMARY_LIMIT - 1 );
			str += "…";
			m_Labels[ "InfoLabel" ].text = str;
		}
		
		//タイプによって変える
		if( ability.ability_type == 0 )
		{
			this.m_Num.transform.parent.gameObject.SetActive( true );
			this.m_Num.spriteName = "tx_m_ability_lv_" + (ability.ability_level + 1);			//表示は1から
			this.m_AbilityIcon.spriteName = MyPageData.GetAbilityLvName( ability.ability_level );
		} else {
			this.m_Num.transform.parent.gameObject.SetActive( false );
			this.m_AbilityIcon.spriteName = MyPageData.GetAbilityLvName( -1 );				//補助の場合
		}

		//フェイスアイコンのリソース更新
		if( m_FaceIcon == null )
		{
			m_FaceIcon = FaceIcon.GetInstance ( this.m_Action.transform );
			m_FaceIcon.transform.localPosition = this.m_CardFrame.transform.localPosition;
		}

		// user_card_id -1 shows the empty frame; a card id whose data is not found hides both the
		// frame and the icon.
		if( m_AbillityData.user_card_id == -1 )
		{
			m_CardFrame.gameObject.SetActive( true );
			m_FaceIcon.gameObject.SetActive( false );
		}
		else
		{
			m_CardFrame.gameObject.SetActive( false );
			var cdata	= dataContainer.getUserCardContainer( m_AbillityData.user_card_id );
			if( cdata != null )
			{
				m_FaceIcon.gameObject.SetActive( true );
				m_FaceIcon.m_Depth	= 2;
				m_FaceIcon.Set( cdata );
				m_FaceIcon.SetCollider( false );
			}
			else
			{
				m_FaceIcon.gameObject.SetActive( false );
			}
		}

		#region シャドーまわりの設定
		var shadowMsg	= string.Empty;

		if( m_Param.m_PowerUpMode && m_AbillityData.ability_level >= m_AbillityData.ability_level_max )
		{
			shadowMsg = "MAXのため強化できません。";
		}

		// This check runs second, so in remove mode its message replaces the MAX message.
		if( m_Param.m_RemoveMode && m_AbillityData.user_card_id == -1 )
		{
			shadowMsg = "装備されていません。";
		}

		//ボタンの設定
		var button = m_Action.gameObject.GetComponent<ButtonCollider>();
		// With no message the button is enabled and the caller's handler is set; otherwise the
		// button is disabled and a handler that ignores the id is installed.
		if ( string.IsNullOrEmpty ( shadowMsg ) )
		{
			m_Shadow.gameObject.SetActive ( false );
			button.Set ( true );
			SetAction ( click );
		}
		else
		{
			m_Shadow.gameObject.SetActive ( true );
			button.Set ( false );
			m_Labels[ "ShadowMessage" ].text = shadowMsg;

			SetAction ( id => 
			           {
				return;
			} );
		}

		#endregion
	}

	private void SetAction( System.Action<long> click )
	{
		System.Action action = () => 
		{
			if ( click != null )
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// The callback receives the id from Param, not from the ability data.
				click ( m_Param.m_AbillityId );
			}
		};

		this.m_Action.m_Action = action;
	}
}
