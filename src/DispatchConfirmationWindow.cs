/*
 * Confirms a short or long dispatch in a popup. A static weak reference holds at most one
 * instance: Open reuses it or loads the prefab, and Close closes it and clears the reference. Load
 * fetches the area icon from an asset bundle and shows the active deck's first card as a face
 * icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class DispatchConfirmationWindow : PopupStackable {
	[SerializeField]
	private UITexture m_AreaIcon;

	//UILabelリストアップ
	private Dictionary<string,UILabel> m_Labels;

	[SerializeField]
	private Transform m_DeckIconPivot;
	private FaceIcon m_FaceIcon;

	/// <summary>
	/// 0 for the short dispatch and 1 for the long one, as passed by DispatchAreaConfirmation.
	/// </summary>
	private int m_SelectTime;

	private AssetBundleObjects m_StageIconBundle;
	private string m_AreaIconFile;

	/// <summary>
	/// Goes through the static Close, so it acts on the instance held by m_Instance.
	/// </summary>
	private System.Action CloseAction = ()=>
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		Close();
	};

	//Window表示呼び出し
	public static void Open(int _select)
	{
		DispatchConfirmationWindow now_Instance = m_Instance.Target as DispatchConfirmationWindow;
		if(now_Instance == null)
		{
			now_Instance = load<DispatchConfirmationWindow>("Prefabs/MyPage/Dispatch/DispatchConfirmationWindow");
			m_Instance.Target = now_Instance;
		}
		now_Instance._Open(_select);
	}

	//終了時に呼ばれる関数
	public static void Close()
	{
		DispatchConfirmationWindow now_Instance = m_Instance.Target as DispatchConfirmationWindow;
		if(now_Instance != null)
		{
			now_Instance.close();
			m_Instance.Target = null;
		}
	}

	//内部で使うOpen処理
	private void _Open(int _select)
	{
		m_SelectTime = _select;
		Init();
		this.gameObject.SetActive(true);
		appear();
	}

	private void Awake()
	{
		m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject);

		this.gameObject.SetActive(false);
	}


	/// <summary>
	/// Polled each frame by Update. Escape works like the No button only on Android and in the
	/// editors, and not while the wait icon is moving.
	/// </summary>
	private void EscapeKeyAction()
	{
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor) return;			//エディタ と Androidのみ判定を行う
		if (WaitIcon.IsMoving()) return;		//動作中は動かさない
		if (!Input.GetKeyUp(KeyCode.Escape)) return;	//エスケープキー以外は無視
		CloseAction();
	}

	private void Update()
	{
		EscapeKeyAction();
	}



	private void Init()
	{

	}

	public void Load(string area_icon)
	{
		// Skips the icon load while an earlier one is pending; the face icon below is updated
		// either way.
		if(m_StageIconBundle == null)
		{
			m_AreaIcon.mainTexture = null;

			m_AreaIconFile = area_icon;

			var load = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
			m_StageIconBundle = load.LoadStart(m_AreaIconFile,
				asset => {
					var main_obj = (GameObject)asset;
					var sprite = main_obj.GetComponent<SpriteRenderer>();
					if (sprite != null)
					{
						m_AreaIcon.mainTexture = sprite.sprite.texture;
						m_AreaIcon.depth = 1;
						m_AreaIcon.MakePixelPerfect();
					}
					m_StageIconBundle = null;
				},
				()=>{ 
					PopupError.Open(m_StageIconBundle, ()=>{Load(m_AreaIconFile);});
					m_StageIconBundle = null; 
				}
				, false);
		}


		// Created once under m_DeckIconPivot, with unit scale and zero offset so it sits on the
		// pivot.
		if(m_FaceIcon == null) {
			m_FaceIcon = Instantiate(Resources.Load<FaceIcon>("OnRom/MyPage/FaceIcon"));
			m_FaceIcon.transform.parent = m_DeckIconPivot;
			m_FaceIcon.transform.localScale = Vector3.one;
			m_FaceIcon.transform.localPosition = Vector3.zero;
			m_FaceIcon.m_Depth = 2;
		}

		LitJson.CalreTo.UserDetailCardContainer leader_card =  dataContainer.GetUserDeckCard(dataContainer.QuestActiveDeckID, 0);
		m_FaceIcon.Set(leader_card.cardno, leader_card.elementType, leader_card.army_type, leader_card.upgrade_level, -1, false);

	}


	private void SetDispatchInfo()
	{
	}

	//ボタン制御部分
	public void PressCall_Click(string code)
	{
		switch(code)
		{
			case "Button_Close":
			case "Button_No":
				CloseAction();
				break;
			case "Button_Yes":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				SetDispatchInfo();
				Close();
				break;
		}
	}

	/// <summary>
	/// If the target has been collected, Target reads null and Open loads the prefab again.
	/// </summary>
	private static System.WeakReference m_Instance = new System.WeakReference(null);
}
