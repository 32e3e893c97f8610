/*
 * Popup that lists an emblem's effects as text. Open loads the prefab, and _Open starts the
 * LoadXml coroutine. That coroutine requests a layout XML, waits until a reply handler sets
 * is_load_xml, then fills the EffectText label from the parsed templates and the effect's two
 * per-type arrays. DecompressSwitching passes only version "0.1" on to DecompressXmlVer, which
 * builds m_EffectMessages. Awake gathers labels and click handlers by name and hides the object
 * until loading ends.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalreTo.LordeNo;

public class UserEmblemEffectWindow : PopupStackable
{
	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, OnClickCallAction> m_Clicks;
	/// <summary>
	/// The flag the coroutine polls. It is reset before each load and set by either reply branch.
	/// </summary>
	private bool is_load_xml;

	/// <summary>
	/// Stays null if no XML of a known version was parsed, which leaves the label empty.
	/// </summary>
	private EffectMessage[] m_EffectMessages;
	// 効果メッセージ管理用クラス
	private class EffectMessage
	{
		/// <summary>
		/// -1 marks the "none" text; non-negative values are the per-type entries.
		/// </summary>
		public int m_EffectType;
		public string m_NormalMessage;
		/// <summary>
		/// Format template that takes the all-type value as {0} and the limited value as {1}.
		/// </summary>
		public string m_LimitMessage;
	}

	//====================================================================================

	public static void Open( LitJson.CalreTo.EmblemEffectContainer effect )
	{
		load<UserEmblemEffectWindow>( "Prefabs/MyPage/Emblem/UserEmblemEffectWindow" )._Open( effect );
	}

	private void _Open( LitJson.CalreTo.EmblemEffectContainer effect )
	{
		// A null effect returns before any load starts, so the window stays hidden.
		if( effect == null )
		{
			return;
		}

		WaitIcon.Go( 0.8f );

		is_load_xml = false;
		GlobalCoroutine.GoCoroutine( LoadXml(effect) );
	}

	void Awake()
	{
		m_Labels = MyPageUtility.ListupComponent<UILabel> ( gameObject, false );
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction> ( gameObject, false );

		// The Escape key reuses this same action, so both paths play the tap sound and close.
		m_Clicks [ "CloseButton" ].m_Action = new Action (() => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			close();
		});

		gameObject.SetActive( false );
	}

	/// <summary>
	/// Escape is handled only on Android and in the editors, and it is ignored while the wait icon
	/// runs.
	/// </summary>
	void EscapeKeyAction()
	{
		// エスケープキー非対応のプラットフォームなら抜ける
		if	(
				Application.platform != RuntimePlatform.Android &&
				Application.platform != RuntimePlatform.WindowsEditor &&
				Application.platform != RuntimePlatform.OSXEditor
			)
		{ return; }
		
		// 通信中なら抜ける
		if( WaitIcon.IsMoving() )
		{ return; }
		
		// エスケープキー
		if( !Input.GetKeyUp( KeyCode.Escape ) )
		{ return; }
		
		// 閉じるボタン
		if( m_Clicks.ContainsKey("CloseButton") && m_Clicks["CloseButton"].m_Action != null )
		{
			m_Clicks["CloseButton"].m_Action();
		}
	}

	void Update ()
	{
		EscapeKeyAction();
	}

	public override void close ()
	{
		base.close ();
	}

	private IEnumerator LoadXml( LitJson.CalreTo.EmblemEffectContainer effect )
	{
		// Declared null first so the lambda can name itself; GetHandler gets it so an error can
		// retry the whole request.
		Action get_xml = null;
		get_xml = () => {
			WaitIcon.Go( 0.8f );
			dataContainer.Cm.setTask (
				dataContainer.Con.GetLayoutXml
				(
					"UserEmblemEffectWindow.xml",
					(GetLayoutXmlRes) => {
						if (GetLayoutXmlRes.Rescode == 0) {
							DecompressSwitching (GetLayoutXmlRes.XmlData);
						} else {
							// A non-zero rescode still ends the wait, leaving m_EffectMessages as
							// it was.
							is_load_xml = true;
						}
					},
					PopupError.GetHandler (get_xml),
					() => { },
					WaitIcon.Progress
				)
			);
		};

		get_xml ();
		
		while( !is_load_xml )
		{ yield return null; }

		WaitIcon.Stop();

		gameObject.SetActive( true );

		m_Labels[ "EffectText" ].text = string.Empty;

		var param = effect.emblem_effect_all_type;
		var limit = effect.emblem_effect_limited_type;

		if( m_EffectMessages != null )
		{
			// Entries are paired with the arrays by position in file order, not by m_EffectType.
			// For example, entries typed 0, -1, 1 give a list of type 0 and type 1. With param
			// {0,3}, the first is skipped and the second is formatted. param and limit need at
			// least list.Length items.
			var list = Array.FindAll( m_EffectMessages, (x) => x.m_EffectType >= 0 );
			for( int i=0; i<list.Length; i++ )
			{
				if( param[i] > 0 )
				{
					// 限定使用数表示がある
					if( limit[i] > 0 )
					{
						// For example, param 5 and limit 2 fill the limit template with {0}=5 and
						// {1}=2.
						var message = string.Format( list[i].m_LimitMessage, param[i], limit[i] );
						// Messages are appended with no separator, so each template carries its
						// own =br= breaks.
						message = message.Replace( "=br=", "\n" );
						
						m_Labels[ "EffectText" ].text += message;
					}
					// 限定使用数表示が無い
					else
					{
						var message = string.Format( list[i].m_NormalMessage, param[i] );
						message = message.Replace( "=br=", "\n" );

						m_Labels[ "EffectText" ].text += message;
					}
				}
			}

			// 効果が一つもなければ"なし"文言入れ
			if( string.IsNullOrEmpty(m_Labels[ "EffectText" ].text) )
			{
				// Runs only when no type had a positive value, and it needs a -1 entry in the XML
				// for Find to return one.
				var message = Array.Find( m_EffectMessages, x => x.m_EffectType == -1 );
				m_Labels[ "EffectText" ].text = message.m_NormalMessage;
			}
		}

		appear();
	}

	//ダウンロードしたXMLファイルを解析 バージョンによって処理を切り替え
	private void DecompressSwitching( string xml_text  )
	{
		XmlDocument doc = new XmlDocument();
		// A null resolver keeps the parser from fetching any external resources.
		doc.XmlResolver = null;
		doc.LoadXml( xml_text );
		XmlElement root = doc.DocumentElement;
		string version = root["Version"].InnerText;
		switch( version )
		{
		case "0.1":
			DecompressXmlVer( xml_text );
			break;
		}
		// Unknown versions skip parsing but still end the wait, so the window opens without new
		// templates.
		is_load_xml = true;
	}

	private void DecompressXmlVer( string xml_text )
	{
		Debug.Log( "xml Load start" );
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml( xml_text );
		
		List<EffectMessage> effect_messages = new List<EffectMessage>();
		
		XmlElement root = doc.DocumentElement;
		XmlNodeList emblem_data_list = root.GetElementsByTagName( "EmblemData" );
		for( int i = 0; i < emblem_data_list.Count; i++ )
		{
			var node = emblem_data_list[i];
			
			var type_attribute = node.Attributes["type"];
			// Entries lacking the type attribute, a Normal or Limit child, or their str attribute
			// are skipped, so every kept entry has both templates.
			if( type_attribute == null )
			{ continue; }
			
			var normal_node = node.SelectSingleNode("Normal");
			if( normal_node == null )
			{ continue; }
			
			var normal_attribute = normal_node.Attributes["str"];
			if( normal_attribute == null )
			{ continue; }
			
			var limit_node = node.SelectSingleNode("Limit");
			if( limit_node == null )
			{ continue; }
			
			var limit_attribute = limit_node.Attributes["str"];
			if( limit_attribute == null )
			{ continue; }
			
			var message = new EffectMessage();
			// The type attribute must be an integer for int.Parse.
			message.m_EffectType = int.Parse(type_attribute.Value);
			message.m_NormalMessage = normal_attribute.Value;
			message.m_LimitMessage = limit_attribute.Value;
			
			effect_messages.Add( message );
		}
		
		// Replaces any earlier set, so only the latest XML counts.
		m_EffectMessages = effect_messages.ToArray();
	}
}
