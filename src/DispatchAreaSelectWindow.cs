/*
 * Shows a popup that lists dispatch areas read from a bundled XML resource and lets the player
 * pick one and confirm it. Open loads the prefab only when no live instance is held, then _Open
 * runs Init, which parses the XML, stores the area data through SetAreaDataList and builds one
 * grid row per area in SetAreaData. Tapping a row fills the reward and detail labels and enables
 * the choice button. Close runs the callback given to Open before closing the window.
 */
using System;
using System.Xml;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;

public class DispatchAreaSelectWindow : PopupStackable
{
	private static System.Action m_PopUpCloseAction = null;
	private DispatchAreaData m_AreaData;
	
	/// <summary>
	/// Lock values looked up by area id from the XML, so ids 0 to 5 map to these six entries: ids 0
	/// and 1 get 1, the others get 0.
	/// </summary>
	private int[] m_DebugUnlock = new int[]{1,1,0,0,0,0};
	private DispatchAreaData m_DebugAreaData;
	
	[SerializeField] private GameObject m_BaseContainer;
	[SerializeField] private UIGrid m_Grid;
	[SerializeField] private UILabel m_Reward;
	[SerializeField] private UILabel m_Detail;
	[SerializeField] private BoxCollider m_ButtonColl;
	
	private DispatchAreaButton m_SelectArea;
	
	/// <summary>
	/// A weak reference, so the static holder does not keep the popup alive; Open reloads the
	/// prefab whenever Target is null.
	/// </summary>
	private static WeakReference m_Instance = new WeakReference(null);
	
	/**
	 * 閉じるボタンなどには、このアクションを参照させること。
	 */
	private System.Action CloseAction = () =>
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		
		DispatchAreaSelectWindow popup = m_Instance.Target as DispatchAreaSelectWindow;
		popup.close();
	};
	
	public static void Open(System.Action _action = null)
	{
		DispatchAreaSelectWindow popup = m_Instance.Target as DispatchAreaSelectWindow;
		if(popup == null)
		{
			popup = PopupBase.load<DispatchAreaSelectWindow>("Prefabs/MyPage/Dispatch/DispatchAreaSelectWindow");
			m_Instance.Target = popup;
		}
		
		popup._Open(_action);
	}
	
	public static void Close()
	{
		DispatchAreaSelectWindow popup = m_Instance.Target as DispatchAreaSelectWindow;
		if(popup != null)
		{
			popup._Close();
			// The callback runs before the window closes, and clearing Target makes the next Open
			// load a fresh prefab.
			popup.close();
			m_Instance.Target = null;
		}
	}
	
	private void _Open(System.Action _action)
	{
		Init();
		
		m_PopUpCloseAction = _action;
		
		this.gameObject.SetActive(true);
		this.appear();
	}
	
	private void _Close()
	{
		if(m_PopUpCloseAction != null)
		{
			m_PopUpCloseAction();
			m_PopUpCloseAction = null;
		}
	}
	
	private void Awake()
	{
		//Initで初期化する為、ここで処理しない。
		this.gameObject.SetActive(false);
	}
	
	/**
	 * ポップ生成時、生成直後に実行する。
	 */
	public void Init()
	{
		TextAsset uiXmlDoc = Resources.Load<TextAsset>("Xml/MyPage/DispatchAreaSelect");
		if(uiXmlDoc != null)
		{
			DecompressSwitching(uiXmlDoc.text);
		}
		
		// The choice button stays disabled and grey until a row is tapped in PressCall_Click.
		m_ButtonColl.enabled = false;
		m_ButtonColl.transform.GetChild(0).GetComponent<UISprite>().color = Color.gray;
		SetAreaData();
	}
	
	private void EscapeKeyAction()
	{
		// Only Android and the editors react to Escape, which also stands for the Android back
		// key.
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
		{
			return;
		}
		//通信中は処理させない。
		if (WaitIcon.IsMoving())
		{
			return;
		}
		if (!Input.GetKeyUp (KeyCode.Escape))
		{
			return;
		}
		CloseAction();
	}
	
	void Update()
	{
		EscapeKeyAction();
	}
	
	public void SetAreaData()
	{
		if(m_AreaData == null)
		{
			return ;
		}
		m_Reward.text = m_AreaData.InitReward;
		m_Detail.text = m_AreaData.InitDetail;
		
		int ii =0;
		foreach (DispatchAreaInfo info in m_AreaData.AreaInfo)
		{
			GameObject node = GameObject.Instantiate(m_BaseContainer);
			node.transform.SetParent(m_Grid.transform);
			node.transform.localPosition = Vector3.zero;
			node.transform.localScale = Vector3.one;
			// Adds a running index to the first child's name, so a child named QuestStageNode
			// becomes QuestStageNode0, QuestStageNode1 and so on; PressCall_Click parses this
			// suffix back into an AreaInfo index.
			node.transform.GetChild(0).name = node.transform.GetChild(0).name + (ii++).ToString();
			
			DispatchAreaButton button = node.GetComponent<DispatchAreaButton>();
			button.SetData(info.Lock, info.Unlock, info.AreaIcon);
		}
		// The template is detached from its parent at once, because Destroy only takes effect at
		// the end of the frame. Once it is gone, rows can be built only once per instance.
		m_BaseContainer.transform.parent = null;
		UnityEngine.GameObject.Destroy(m_BaseContainer);
		
		m_Grid.Reposition();
	}
	
	public void SetAreaDataList(DispatchAreaData _data)
	{
		if(_data == null)
		{
			// Null data becomes a placeholder with no area array; the prompt text goes into the
			// initial reward label.
			m_DebugAreaData = new DispatchAreaData(null, "エリアを選択してください", string.Empty);
			m_AreaData = m_DebugAreaData;
		}
		else
		{
			m_AreaData = _data;
		}
		
		
	}
	
	public void PressCall_Click(string code)
	{
		switch( code )
		{
			case "Button_Close":  
				CloseAction();
				break;
			
			case "Button_Choice":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				
				// Without an open callback, choosing an area goes to the confirmation menu; with
				// one, Close runs the callback instead.
				if(m_PopUpCloseAction == null)
				{
					MyPageTransControl.Instance.Trans("DispatchConfirmationMenu", null);
				}
				Close();
				break;
			
			
			default:
				if(code.IndexOf("QuestStageNode") != -1)
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					
					m_ButtonColl.enabled = true;
					m_ButtonColl.transform.GetChild(0).GetComponent<UISprite>().color = Color.white;
					
					// Turns the name suffix into an index, so "QuestStageNode2" gives 2. It is
					// used for both AreaInfo and the grid child, which assumes the grid keeps the
					// order the rows were created in.
					int index = int.Parse(code.Replace("QuestStageNode", string.Empty));
					m_Reward.text = m_AreaData.AreaInfo[index].RewardDetail;
					m_Detail.text = m_AreaData.AreaInfo[index].Detail;
					
					int AreaID = m_AreaData.AreaInfo[index].AreaID;
					
					// Only one row at a time shows the selection marker.
					if(m_SelectArea != null)
					{
						m_SelectArea.ActiveSelectObject(false);
					}
					
					m_SelectArea = m_Grid.GetChild(index).GetComponent<DispatchAreaButton>();
					m_SelectArea.ActiveSelectObject(true);
				}
				break;
		}
	}
	
	private void DecompressSwitching(string xml_text)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(xml_text);
		XmlElement root = xmlDoc.DocumentElement;
		
		// Only version "0.1" is parsed; any other version leaves m_AreaData unchanged.
		switch(root["Version"].InnerText)
		{
		case "0.1":
			DecompressXmlVer_0_1(xml_text);
			break;
			
		default:
			break;
		}
	}
	
	private void DecompressXmlVer_0_1(string xml_text)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(xml_text);
		XmlElement root = xmlDoc.DocumentElement;
		
		XmlNodeList elemList = root.GetElementsByTagName("AreaData");
		string initReward = Regex.Unescape(root["RewardDefault"].InnerText);
		string initDetail = Regex.Unescape(root["DetailDefault"].InnerText);
		
		List<DispatchAreaInfo> areaDataList = new List<DispatchAreaInfo>();
		
		foreach (XmlNode elem in elemList)
		{
			// Elements with no children or no id attribute are skipped.
			if (!elem.HasChildNodes) continue;
			
			//areaId
			XmlNode areaIdAttr = elem.Attributes["id"];
			
			if(areaIdAttr == null)
				continue;
			
			int areaId = int.Parse(areaIdAttr.Value);
			// The lock value comes from m_DebugUnlock by id, not from the XML.
			areaDataList.Add(GetXMLData(areaId, m_DebugUnlock[areaId], elem));
		}
		SetAreaDataList(new DispatchAreaData(areaDataList.ToArray(), initReward, initDetail));
	}
	
	private DispatchAreaInfo GetXMLData(int _area_id, int _lock, XmlNode _area_data)
	{
		string unlock = string.Empty;
		string name = string.Empty;
		string reward = string.Empty;
		string detail = string.Empty;
		string areaIconPath = string.Empty;
		
		foreach (XmlNode node in _area_data.ChildNodes)
		{
			switch (node.LocalName)
			{
			case "Name":
				name = node.InnerText;
				break;
			case "Unlock":
				unlock = node.InnerText;
				break;
			case "Reward":
				// Regex.Unescape turns escape sequences such as \n in the XML text into real
				// characters.
				reward = Regex.Unescape(node.InnerText);
				break;
			case "Detail":
				detail = Regex.Unescape(node.InnerText);
				break;
			case "IconPath":
				areaIconPath = node.InnerText;
				break;
			default:
				break;
			}
		}
		// The last four values are derived from the id; for id 2 they are 3000, 5, 7000 and 10.
		return new DispatchAreaInfo(_area_id, _lock, unlock, name, reward, detail, areaIconPath,
			(1000 + _area_id * 1000), (3 + _area_id), (3000 + _area_id * 2000), (8 + _area_id));
	}
	
}
