/*
 * Builds one row of the guild ranking list. On Awake it looks up its labels and click targets by
 * name. Set fills the name and point labels, shows or hides a face icon for the leader card, and
 * wires the frame click so it reports the row's user id.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;

/// <summary>
/// ギルドランキング一覧のノード.
/// </summary>
public class RankNode : MonoBehaviour {
	/// <summary>
	/// パラメーター.
	/// </summary>
	public class Param {

		/// <summary>
		/// ランキング名
		/// </summary>
		public string m_Name;

		/// <summary>
		/// 所属数表記
		/// </summary>
		public string m_Point;

		/// <summary>
		/// リーダーのカード識別ID
		/// </summary>
		public int m_CardId;

		public int m_RankId;

		public int m_UserId;

		public int m_ClanId;

		public Param()
		{
			m_Name = string.Empty;
			m_Point = string.Empty;
			m_CardId = -1;
			m_RankId = -1;
			m_UserId = -1;
			m_ClanId = -1;
		}
	}
	FaceIcon m_FaceIcon;

	/// <summary>
	/// ラベル
	/// </summary>
	private Dictionary<string, UILabel> m_Labels;
	/// <summary>
	/// クリック取得.
	/// </summary>
	private Dictionary<string, OnClickCallAction> m_Clicks;
	private Param m_Param;

	void Awake()
	{
		// The dictionaries are keyed by child name. Set and SetAction expect the entries "Name",
		// "Point" and "Frame".
		m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject,false);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject,false);
	}

	/// <summary>
	/// パラメーター設定 プレハブを作る.
	/// </summary>
	/// <returns>The instance.</returns>
	/// <param name="parent">Parent.</param>
	public static RankNode GetInstance(Transform parent)
	{
		RankNode prefab = Resources.Load<RankNode>("Prefabs/MyPage/Guild/RankNode");
		RankNode node = GameObject.Instantiate(prefab,Vector3.zero,Quaternion.identity);
		if(parent != null) {
			node.transform.SetParent(parent,false);
		}
		return node;
	}

	/// <summary>
	/// 設定.
	/// </summary>
	/// <param name="param">Parameter.</param>
	public void Set(Param param,System.Action<long> click = null)
	{
		m_Param = param;

		m_Labels["Name"].text = m_Param.m_Name;
		m_Labels["Point"].text = m_Param.m_Point;


		// The face icon is created only once and reused when the row is set again for another
		// entry.
		if (m_FaceIcon == null)
		{
			m_FaceIcon = FaceIcon.GetInstance(this.transform);
			m_FaceIcon.transform.localPosition = new Vector3(0, 0.0f, 0.0f);
		}

		//カードIDが-1だったら非表示にする
		if (m_Param.m_CardId == -1)
		{
			m_FaceIcon.gameObject.SetActive(false);
		}
		else
		{
			// A card id that has no container is hidden in the same way as -1.
			UserDetailCardContainer card_container = dataContainer.getUserCardContainer(m_Param.m_CardId);
			//コンテナが残っているかチェック
			if (card_container != null)
			{
				m_FaceIcon.gameObject.SetActive(true);
				m_FaceIcon.m_Depth = 2;
				m_FaceIcon.Set(card_container);
				m_FaceIcon.SetCollider(false);
			}
			else
			{
				m_FaceIcon.gameObject.SetActive(false);
			}
		}

		SetAction(click);
	}

	private void SetAction(System.Action<long> click)
	{
		// m_Param is read when the click happens, so the id belongs to the most recent Set. With a
		// null click, a tap neither plays the sound nor does anything else.
		var frame_click = new System.Action(()=>{ 
			if (click!=null){
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				click(m_Param.m_UserId);
			}
		});
		m_Clicks["Frame"].m_Action = frame_click;
	}
}
