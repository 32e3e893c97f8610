/*
 * Table cell that shows one chat room. Set fills the name, info and update-time labels and the
 * icon from a ChatRoomContainer, and wires the click action and the optional delete action.
 * SetTime, SetName and SetLoading later rewrite single labels in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 共有広場一覧に使用するセルのクラス
public class ChatRoomNode : TableViewExtend.CellBase
{
	[SerializeField] private UISprite m_Frame;					//フレーム
	[SerializeField] private UISprite m_Icon;					//アイコン
	
	[SerializeField] private OnClickCallAction	m_Click;		//クリック時のアクション

	// 削除ボタン
	[SerializeField] private OnClickCallAction m_DeleteButton;
	[SerializeField] private ButtonCollider m_DeleteButtonCollider;
	[SerializeField] private List<UILabel> m_Labels = new List<UILabel>();	//ラベル郡

	/// <summary>
	/// m_Labels is read by position (0 room name, 1 room info, 3 update time), so the serialized
	/// list needs at least four entries.
	/// </summary>
	public void Set (LitJson.CalreTo.ChatRoomContainer room_data, Action click, Action delete_action)
	{
		// A null room or a null click action leaves the cell untouched, including labels and
		// actions from an earlier Set.
		if (room_data == null || click == null) {
			return;
		}
		
		m_Labels[0].text = room_data.room_name;
		m_Labels[1].text = room_data.room_info;
		m_Labels[3].text = "更新：" + SummonUtil.GetLastTime( room_data.time_ago ); 
		
		m_Icon.spriteName = MyPageData.GetChatRoomIconName (room_data.type);
		
		// 削除ボタン処理
		m_Click.m_Action = click;
		// The delete button is shown only when a delete action is supplied, so a reused cell hides
		// a button left over from an earlier room.
		if( delete_action != null )
		{
			m_DeleteButton.gameObject.SetActive( true );
			m_DeleteButton.m_Action = delete_action;
		}
		else
		{
			m_DeleteButton.gameObject.SetActive( false );
		}
	}

	public void SetTime( LitJson.CalreTo.ChatRoomContainer data )
	{
		m_Labels[3].text = "更新：" + SummonUtil.GetLastTime( data.time_ago ); 
	}
	
	public void SetName (string str)
	{
		m_Labels[0].text = str;
	}
	
	public void SetLoading()
	{
		// Only the name and info labels change; the update-time label and the icon keep whatever
		// they showed before.
		m_Labels[0].text = string.Empty;
		m_Labels[1].text = "ロード中...";
	}
}
