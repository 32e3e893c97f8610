/*
 * Shows a yes/no friend-request popup filled from a player profile passed in a Hashtable. Open
 * loads the prefab only when the weak reference holds no live instance, then _Open sets the face
 * icon, name and rank, binds the two button callbacks and shows the window. Buttons and Escape run
 * a callback and close; Close drops the reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson.CalreTo;

public class FriendRequestWindow : PopupStackable
{
	[SerializeField]
	private List<OnClickCallAction> m_Button = null;
	[SerializeField]
	private UILabel m_Title = null;
	[SerializeField]
	private UILabel m_MainText = null;
	[SerializeField]
	private UILabel m_NameText = null;
	[SerializeField]
	private UILabel m_RankText = null;
	private FaceIcon m_FaceIcon;

	/// <summary>
	/// Holds the single window, so repeated opens reuse it until Close clears it.
	/// </summary>
	private static WeakReference m_Instance = new WeakReference(null);

	// ウィンドウを開く
	public static void Open(Hashtable hash = null)
	{
		FriendRequestWindow instance = m_Instance.Target as FriendRequestWindow;
    if (instance == null)
    {
      instance = load<FriendRequestWindow>("Prefabs/Frontmost/FriendRequestWindow");
  		m_Instance.Target = instance;
    }
		instance._Open(hash);
	}

	// ウィンドウを閉じる
	public static void Close()
	{
		FriendRequestWindow instance = m_Instance.Target as FriendRequestWindow;
		if(instance != null)
		{
      instance.close();
      m_Instance.Target = null;
		}
	}

	// ウィンドウを開く
	private void _Open(Hashtable hash)
	{
		// パラメータが無い場合
		if (hash == null)
		{
			// Returns before activation, so the window stays hidden as Awake left it.
			return;
		}

		// プレイヤー情報
		if (hash.ContainsKey("user_info"))
		{
			UserProfileContainer info = (UserProfileContainer)hash["user_info"];
			if (info != null)
			{
				if (m_FaceIcon == null)
				{
					// Created on first open only and reused afterwards, placed at local (-140, 40)
					// under the appear handler.
					m_FaceIcon = Instantiate(Resources.Load<FaceIcon>("OnRom/MyPage/FaceIcon"));
					m_FaceIcon.transform.parent = m_AppearHandler.transform;
					m_FaceIcon.transform.localScale = Vector3.one;
					m_FaceIcon.transform.localPosition = new Vector3(-140f, 40f, 0f);
				}
				m_FaceIcon.m_Depth = 2;
				m_FaceIcon.Set(info.leader_card_id, info.leader_card_element_type, info.leader_card_army_type, info.upgrade_level);
				m_NameText.text = info.name;
				m_RankText.text = "ランク " + info.rank;
			}
		}
		else
		{
			return;
		}

		// はいボタン
		if (hash.ContainsKey("yes_btn_act"))
		{
			System.Action yes_btn = (System.Action)hash["yes_btn_act"];
			// Index 0 is yes and index 1 is no; each action plays the tap sound, runs the callback
			// if not null, then closes.
			m_Button[0].m_Action = (() => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				if (yes_btn != null)
				{
					yes_btn();
				}
				close();
			});
		}

		// いいえボタン
		if (hash.ContainsKey("no_btn_act"))
		{
			System.Action no_btn = (System.Action)hash["no_btn_act"];
			m_Button[1].m_Action = (() => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				if (no_btn != null)
				{
					no_btn();
				}
				close();
			});
		}

		gameObject.SetActive(true);
		appear();
	}

	void Awake()
	{
		gameObject.SetActive(false);
	}

	void EscapeKeyAction()
	{
		// Escape is handled only on Android and in the editors.
		if ((Application.platform != RuntimePlatform.Android) &&
			(Application.platform != RuntimePlatform.WindowsEditor) &&
			(Application.platform != RuntimePlatform.OSXEditor))
		{
			// 以外OS
			return;
		}

		if (WaitIcon.IsMoving())
		{
			// 通信中
			return;
		}

		if (!Input.GetKeyUp(KeyCode.Escape))
		{
			// ESC押してない
			return;
		}

		// Escape reuses the no action, so it acts like tapping no; nothing happens if none was
		// bound.
		if ((m_Button[1] != null) &&
			(m_Button[1].m_Action != null))
		{
			m_Button[1].m_Action();
		}
	}

	void Update()
	{
		EscapeKeyAction();
	}

	// ウィンドウを閉じる
	public override void close()
	{
		base.close();
	}
}
