/*
 * Builds the dispatch list screen. Begin loads the story character and background, then fills up
 * to three DispatchPartySelectNode rows from the static _DummyDate array, and Update forwards each
 * frame to every row. InitNode creates only the missing rows, hides them all and sizes the scroll
 * content. SetNode then fills and positions each row by index. The rows hold the _DummyDate
 * entries themselves, so state changes the rows make stay there across visits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DispatchTop : MenuBaseSingleton<DispatchTop>
{
	// ノードの高さ
	const float NodeHeight = 146.0f;
	
	// 表示させるノードの最大数
	const int Node_Max = 3;
	
	// プレハブ
	[SerializeField] DispatchPartySelectNode m_Prefab;
	[SerializeField] Transform m_Pivot;
	[SerializeField] UIPanel m_Panel;
	[SerializeField] UIWidget m_Widget;
	[SerializeField] UIScrollView m_ScrollView;
		
	// ノードのリスト
	List<DispatchPartySelectNode> m_Nodes = new List<DispatchPartySelectNode>();
	
	[SerializeField] AssetBundleLoadStoryChr MyStoryChrLoader;
	
	[SerializeField] UILabel m_SerifLabel;
	
	public static DispatchTop GetInstance()
	{
		return MenuBaseSingleton<DispatchTop>.GetInstance("Prefabs/MyPage/Dispatch/DispatchTop");
	}
	
	// 初期化
	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(false);
	}
	
	// 1F目のシーンの初期化処理
	public override void Initialize()
	{
	}
	
	/// <summary>
	/// Begin passes this to GetSearchList; while true, missing rows are created and the scroll view
	/// is reset.
	/// </summary>
	bool MyReload = true;
	
	// 最初のBegin
	public override void Begin()
	{
		gameObject.SetActive(true);
		MyStoryChrLoader.Load("Story/Chr/chr001");
		MyStoryChrLoader.hasFaceNo = 0;
		BackGroundManager.SetBG(1);
		GetSearchList( MyReload );
				
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop(()=>{
				MyPageTransControl.Instance.Trans("ShopMenu",null);
		});
	}
	// Beginを始めてから呼ばれる。Beginの中のほとんどの処理が終わっていないと正しい値を返さない
	public override bool IsBeginEnd()
	{
		return true;
	}
	
	// 終了処理
	public override void Terminate()
	{
		base.Terminate();		
	}
	
	public override bool IsTerminateEnd()
	{
		return true;
	}
	
	// 終了１F目で呼ばれる
	public override void End()
	{
		gameObject.SetActive(false);
	}
	
	public void Update()
	{
		foreach(DispatchPartySelectNode node in m_Nodes)
		{
			node.update();
		}
	}
	
	void SetNode(int index)
	{
		// マルチノード目のパーティーノードの座標を求める
		float pos = (float)(index * NodeHeight);
		
		pos = -pos;
		
		// _DummyDate needs at least as many entries as m_Nodes.
		m_Nodes[index].Set( _DummyDate[ index ], index );
		
		m_Nodes[index].transform.localPosition = new Vector3(0, pos, 0);
		m_Nodes[index].gameObject.SetActive(true);
	}
	
	void InitNode()
	{
		// ノードの生成
		for(int i = m_Nodes.Count; i < Node_Max ; i++)
		{
			DispatchPartySelectNode node = GameObject.Instantiate(m_Prefab);
			node.transform.parent = m_Pivot;
			node.transform.localPosition = Vector3.zero;
			node.transform.localScale = Vector3.one;
			
			m_Nodes.Add(node);
		}
		// ノードを非アクティブ化
		for(int i = 0; i < m_Nodes.Count ; i++)
		{
			m_Nodes[i].gameObject.SetActive(false);
		}
		
		// 容器の大きさを決める
		m_Widget.height = 146 * m_Nodes.Count;
		
		float height = m_Widget.height / 2 - 73.0f;
		m_Widget.transform.localPosition = new Vector3(0, (-height) , 0);
	}
	
	void GetSearchList(bool flg)
	{
		if(flg == true)
		{
			InitNode();
			GetSearchList();
			m_ScrollView.ResetPosition();
		}
		
		// Every row is refilled even when flg is false, so each view matches its current
		// DispatchInfo.
		for(int i = 0; i < m_Nodes.Count ; i++)
		{
			SetNode( i );
		}
	}
	
	void GetSearchList()
	{
		m_SerifLabel.text = "サーバーからセリフをもらいます";
	}
	
	/// <summary>
	/// A start of -1 tick makes a NOW row use the current server time as its start, and deck -1
	/// marks rows that show no leader.
	/// </summary>
	public static DispatchInfo[] _DummyDate = 
	{
	new DispatchInfo(DispatchInfo.STATE.READY,	0,	0,	0,	0,		"tx_q_world_map_icon02",	-1,	new TimeSpan(-1)),
	new DispatchInfo(DispatchInfo.STATE.NOW,	0,	0,	50,	2,		"tx_q_world_map_icon04",	 0,	new TimeSpan(-1)),
	new DispatchInfo(DispatchInfo.STATE.LOCK,	0,	0,	0,	0,		"tx_q_world_map_icon06",	-1,	new TimeSpan(-1))};
}
