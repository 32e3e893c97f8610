/*
 * Lets the player spend items to raise a dispatch success rate. Plus and minus buttons, tapped or
 * held, change m_UseCount, and each step adds or removes a shrinking amount from m_Percent, capped
 * at m_MaxPercent. After each change UpdateButtonColl enables or disables the buttons and
 * UpDateInfomation rewrites the labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class DispatchSuccessUpWindow : PopupStackable {

	private Dictionary<string, OnLongPress> m_LongPress;
	private Dictionary<string, OnClickCallAction> m_Click;
	private Dictionary<string, ButtonCollider> m_ButtonColl;
	private Dictionary<string, UILabel> m_Labels;


	/// <summary>
	/// m_MaxCount is also the stock: the held count shown is m_MaxCount minus m_UseCount, and use
	/// is capped at it.
	/// </summary>
	private int m_MaxCount = 99;
	private int m_UseCount = 0;
	private int m_MaxPercent =  90;
	private int m_Percent;
	private int m_BasePercent;

	/// <summary>
	/// Bonus per step: the first item adds 10, the second 5, then 3, 2 and 1, and each item past
	/// the fifth adds 1.
	/// </summary>
	private int[] m_AddTbl = new int[]{ 10, 5, 3, 2, 1};

	private System.Action CloseAction = () =>
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		Close();
	};

	//Window表示呼び出し
	public static void Open()
	{
		DispatchSuccessUpWindow now_Instance = m_Instance.Target as DispatchSuccessUpWindow;
		if(now_Instance == null)
		{
			now_Instance = load<DispatchSuccessUpWindow>("Prefabs/MyPage/Dispatch/DispatchSuccessUpWindow");
			m_Instance.Target = now_Instance;
		}
		now_Instance._Open();
	}

	//終了時に呼ばれる関数
	public static void Close()
	{
		DispatchSuccessUpWindow now_Instance = m_Instance.Target as DispatchSuccessUpWindow;
		if(now_Instance != null)
		{
			now_Instance.close();
			m_Instance.Target = null;
		}
	}

	private void _Open()
	{
		SetData();

		this.gameObject.SetActive(true);
		appear();
	}

	private void Awake()
	{
		m_LongPress = MyPageUtility.ListupComponent<OnLongPress>(this.gameObject);
		m_Click = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject);
		m_ButtonColl = MyPageUtility.ListupComponent<ButtonCollider>(this.gameObject);
		m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject);

		this.gameObject.SetActive(false);
	}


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

	//ボタンを押して、上がったポイントに応じて成功率を上げる処理
	private void SetData()
	{
		// reAction fires for held presses and m_Action for single taps; the flag lets the handlers
		// keep holds silent at the limit.
		m_LongPress["PlusButton"].reAction = ()=>{ SetPlusButton(true);};
		m_Click["PlusButton"].m_Action = ()=>{ SetPlusButton(false);};
		m_LongPress["MinusButton"].reAction = ()=>{ SetMinusButton(true);};
		m_Click["MinusButton"].m_Action = ()=>{ SetMinusButton(false);};

		m_Percent = m_BasePercent;
		UpdateButtonColl();
		//ラベル
		UpDateInfomation();
	}

	private void SetPlusButton(bool longPress)
	{
		// At the limit a single tap plays the cancel sound, while held repeats make no sound.
		if(m_UseCount >= m_MaxCount || m_MaxCount == 0) {
			if(!longPress){
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		}else{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		}

		// The count rises only while the percent is under the cap; UpDateInfomation then adds the
		// step for the new count.
		if(m_Percent < m_MaxPercent) {
			m_UseCount ++;
		}

		if(m_UseCount > m_MaxCount) {
			m_UseCount = m_MaxCount;
		}

		UpdateButtonColl();
		UpDateInfomation();
	}

	private void SetMinusButton(bool longPress)
	{
		if(m_UseCount <= 0) {
			if(!longPress){
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		}else{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		}

		// The count is decremented first, so UpDateInfomation finds the removed step at count plus
		// one; the floor below keeps the count from going negative.
		m_UseCount --;

		if(m_UseCount <= 0) {
			m_UseCount = 0;
		}

		UpdateButtonColl();
		UpDateInfomation(false);
	}

	private void UpdateButtonColl()
	{
		if(m_UseCount >= m_MaxCount || m_Percent >= m_MaxPercent) {
			m_ButtonColl["PlusButton"].Set(false);
		}else{
			m_ButtonColl["PlusButton"].Set(true);
		}

		if(m_UseCount <= 0) {
			m_ButtonColl["MinusButton"].Set(false);
		}else{
			m_ButtonColl["MinusButton"].Set(true);
		}
	}


	private void UpDateInfomation(bool _add = true)
	{
		m_Labels["UseLabel"].text = m_UseCount + "個消費する";
		m_Labels["TakeLabel"].text = "現在の所持数：" + (m_MaxCount - m_UseCount) + "個";


		//使用数に応じて加算値のインデックスを決定する
		if(!_add || m_UseCount != 0)
		{
			// Example: adding a third item gives count 3, index 2, so 3 is added; removing it
			// leaves m_UseCount at 2, so count is 3 again and the same 3 is taken off.
			int count = _add ? m_UseCount : m_UseCount + 1;
			// Counts past the table length use the last entry, so a sixth item gives index 4 and
			// adds 1.
			int index =	(m_AddTbl.Length >= count)? count - 1 : (m_AddTbl.Length -1);
			if(index < 0){
				index = 0;
			}

			int add_val = m_AddTbl[index];
			if(_add)
			{
				m_Percent += add_val;
			}else{
				m_Percent -= add_val;
			}

			if(m_Percent > m_MaxPercent)
			{
				m_Percent = m_MaxPercent;
			}else if(m_Percent < 0)
			{
				m_Percent = 0;
			}
		}
		m_Labels["ResultLabel"].text = m_BasePercent + "％ ⇒ " + m_Percent + "％";
	}







	//ボタン制御部分
	public void PressCall_Click(string code)
	{
		switch(code)
		{
			case "Button_Yes":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				Close();
				break;
			case "Button_No":
				CloseAction();
				break;
		}
	}

	private static System.WeakReference m_Instance = new System.WeakReference(null);
}
