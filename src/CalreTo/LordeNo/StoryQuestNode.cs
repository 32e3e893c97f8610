/*
 * Builds one stage entry of a story quest list and fills it from quest data, and also declares the
 * JSON response type for the story event top screen. One of two factory methods loads a prefab and
 * sets IsNewEvent. That flag decides how SetAtlas swaps atlases, whether reward item slots show,
 * and which quest type a tap records. Awake gathers the child labels, sprites and click handlers
 * into string-keyed dictionaries, which the other methods need. SetParam copies the quest
 * containers into Param, lays out the quest slots and calls SetQuestNode for each one, which fills
 * text, clear or complete animations and the tap action.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using CalreTo.LordeNo;
using LitJson;
using LitJson.CalreTo;

public class StoryQuestNode : MonoBehaviour {

	// display param
	private class QuestParam {
		public string name;
		public string info;
		public bool m_IsNew;
		public bool[] m_IsClear;
		public DbResQuest[] m_Quest;
		public string[] m_ExtBundleUrl;
		public bool[] m_Drop;
	}
	/// <summary>
	/// m_StageNo is zero-based: SetParam adds one before showing it and comparing it with
	/// stage_total. m_StageElement indexes a five-entry suffix table.
	/// </summary>
	private class Param {
		public int m_StageNo;
		public int m_StageElement;
		public int m_BonusSign;
		public QuestParam[] m_Quest;
	}
	private Param m_Param;

	[SerializeField]
	private Transform m_BonusSignPivot;
	private Dictionary<string, GameObject> m_AnimIcon;
	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, UISprite> m_Sprites;
	private Dictionary<string, OnClickCallAction> m_Clicks;

	//新シリーズストーリーからで来てるかどうか
	bool IsNewEvent = false;
	[SerializeField]
	GameObject[] m_EventItem;
	[SerializeField]
	GameObject m_BlockStage;
	[SerializeField]
	UILabel m_BlockStageLabel;
	[SerializeField]
	List<Transform> m_QuestNode = new List<Transform>();

	public static StoryQuestNode GetInstance(Transform parent=null)
	{
		string path = @"Prefabs/MyPage/Quest/Story/StoryQuestNode";
		StoryQuestNode obj_edit = Resources.Load<StoryQuestNode>(path);
		StoryQuestNode instance = GameObject.Instantiate(obj_edit, Vector3.zero, Quaternion.identity);
		if (parent != null)
		{
			instance.transform.SetParent(parent, false);
		}
        instance.IsNewEvent = false;
		return instance;
	}

	//新ストーリー画面用
	public static StoryQuestNode GetInstanceNewNode(Transform parent = null)
	{
		string path = @"Prefabs/MyPage/Quest/Story/NewStoryQuestNode";
		StoryQuestNode obj_edit = Resources.Load<StoryQuestNode>(path);
		StoryQuestNode instance = GameObject.Instantiate(obj_edit, Vector3.zero, Quaternion.identity);
		if (parent != null)
		{
			instance.transform.SetParent(parent, false);
		}
        instance.IsNewEvent = true;
        return instance;
	}


	/// <summary>
	/// Relies on m_Sprites from Awake. The classic path changes only the five named sprites that
	/// exist. The new-series path changes every child sprite, including inactive ones, that has no
	/// atlas yet, and keeps any atlas already assigned.
	/// </summary>
	public StoryQuestNode SetAtlas(UIAtlas atlas)
	{
        if (!IsNewEvent)
        {
            string[] sprites = { "Quest3", "Quest2", "Quest1", "StageNo", "MainFrame" };
            foreach (var sprite in sprites)
            {
                UISprite o;
                if (m_Sprites.TryGetValue(sprite, out o))
                {
                    o.atlas = atlas;
                }
            }
        }
        else
        {
            //新シリーズ用はまとめて変える
            //依存関係のあるアセットは使う側でAtlasを固定しない
            var sprites = GetComponentsInChildren<UISprite>(true);
            foreach (var sprite in sprites)
            {
                if(sprite.atlas != null)
                {
                    continue;
                }
                sprite.atlas = atlas;
            }
        }
        return this;
	}

	/// <summary>
	/// If quest_data is null or empty, it returns after storing the stage number and element. Slot
	/// visibility, the stage mark, the element icon and any earlier m_Quest array are left as they
	/// were.
	/// </summary>
	public void SetParam(int no, int element, QuestDataContainer[] quest_data, MenuBase menu_base, int stage_total, bool flag=false,string info="")
	{
		// set param
		if (m_Param == null)
		{
			m_Param = new Param();
		}
		m_Param.m_StageNo = no;
		m_Param.m_StageElement = element;
		if (quest_data == null || quest_data.Length == 0)
		{
			return;
		}
		m_Param.m_Quest = new QuestParam[quest_data.Length];
		for (int q = 0; q < m_Param.m_Quest.Length; ++q)
		{
			m_Param.m_Quest[q] = new QuestParam();
			var qparam = m_Param.m_Quest[q];
			QuestDataContainer container = quest_data[q];
			qparam.name = container.name;
			qparam.info = container.info;
			qparam.m_IsNew = container.disp_new;
			qparam.m_IsClear = container.disp_clear;
			qparam.m_Quest = container.quest;
			qparam.m_ExtBundleUrl = container.ext_bundle_url;
			qparam.m_Drop = container.disp_drop;
		}

        for (int j = 0; j < m_QuestNode.Count; ++j)
        {
            var node = m_QuestNode[j];

            // Slots beyond the number of quests are hidden and skipped.
            bool valid = (j < m_Param.m_Quest.Length);
            node.gameObject.SetActive(valid);

            if (!valid)
            {
                continue;
            }

            // The block overlay is reset on every slot. When flag is set, the overlay shows info
            // and the slot's collider is disabled so it cannot be tapped.
            if (m_BlockStage != null)
            {
                m_BlockStage.SetActive(false);
                m_QuestNode[j].GetComponent<BoxCollider>().enabled = true;
                if (flag)
                {
                    m_BlockStage.SetActive(true);
                    m_BlockStageLabel.text = info;
                    m_QuestNode[j].GetComponent<BoxCollider>().enabled = false;
                }
            }

            // 位置調整 CSSを参照するとこのサイズとなる
            float offset_y = (m_Param.m_Quest.Length - j - 1) * -82;
            node.localPosition = new Vector3(0.0f, offset_y, 0.0f);
			// Copies the loop index so each closure captures its own quest index.
			int id = j;
            // On tap, records the stage, the quest index and the matching Storylist entry in
            // dataContainer, then opens the friend menu. Storylist must hold an entry at
            // m_StageNo.
            Action click = () => {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                dataContainer.EventQuestSelectId = m_Param.m_StageNo;
                dataContainer.EventQuestDataSelectId = id;
                dataContainer.CurrentEventQuest = dataContainer.Storylist[m_Param.m_StageNo];

                if (IsNewEvent)
                {
                    dataContainer.QuestTypeID = dataContainer.QuestType.NewStory;
                }
                else
                {
                    dataContainer.QuestTypeID = dataContainer.QuestType.Story;
                }
                MyPageTransControl.Instance.Trans("QuestFriendMenu",null);
            };
			var qparam = m_Param.m_Quest[j];
			SetQuestNode(node.gameObject, qparam, click, flag);
        }

        //-------STAGE Mark-------
        int hoge = m_Param.m_StageNo + 1;
        if (hoge == stage_total)
        {
            m_Sprites["StageNo"].spriteName = "tx_q_event_stage_last";
        }
        else
        {
            m_Sprites["StageNo"].spriteName = "tx_q_event_stage" + hoge;
        }

        //-------STAGE Mark-------

        m_Sprites["StageNo"].MakePixelPerfect();

        //-------ELEMENT-------
        string[] element_text = { "rd", "bl", "gr", "ye", "pu" };
        // m_StageElement must be 0 to 4, or the array index throws. For example, 1 selects
        // "tx_q_mission_info_iconbl".
        m_Sprites["ElementIcon"].spriteName = "tx_q_mission_info_icon" + element_text[m_Param.m_StageElement];
    }

	/// <summary>
	/// Destroys any earlier bonus animation before adding a new one, so repeated calls keep at most
	/// one. Only types 1 and 2 add a copy of sign_anim under the pivot. Returns this so calls can
	/// be chained.
	/// </summary>
	public StoryQuestNode SetBonusSign(int bonus_type, GameObject sign_anim)
	{
		// set param
		if (m_Param == null)
		{
			m_Param = new Param();
		}
		m_Param.m_BonusSign = bonus_type;

		// delete prev instance
		string name = "BonusAnim";
		GameObject obj;
		if (m_AnimIcon.TryGetValue(name, out obj))
		{
			UnityEngine.Object.Destroy(obj);
			m_AnimIcon.Remove(name);
		}

		// 演出指定あるならば付与
		if (m_Param.m_BonusSign == 1 || m_Param.m_BonusSign == 2) {
			var bonus_sign = GameObject.Instantiate (sign_anim, Vector3.zero, Quaternion.identity);
			m_AnimIcon.Add (name, bonus_sign);
			bonus_sign.transform.SetParent (m_BonusSignPivot, false);
			bonus_sign.SetActive (true);
		} else {
			// なし
		}
		return this;
	}

	/// <summary>
	/// Stops quietly if the slot has no Name label. Otherwise the Info and New sprites and the
	/// click entry for the same prefix must exist.
	/// </summary>
	private void SetQuestNode(GameObject root, QuestParam param, System.Action click,bool islock=false)
	{
		string name = root.name;

		if (m_Labels.ContainsKey(name + "Name")==false)
        {
            return;
        }
		m_Labels [name + "Name"].text = param.name;
		m_Labels [name + "Info"].text = param.info;
		m_Sprites [name + "New"].enabled = param.m_IsNew;

		// クリア状態
		bool is_cleared = false;
		bool is_complete = true;
		foreach (bool i in param.m_IsClear) {
			if (i) {
				is_cleared = true;
			} else {
				is_complete = false;
			}
		}
        GameObject anim;
        GameObject anim2;
		string anim_name_complete = name + "Complete";
        string anim_name_clear = name + "Clear";

        // Hides both cached animations first, so at most one shows after this call.
        if (m_AnimIcon.TryGetValue(anim_name_complete, out anim))
        {
            anim.SetActive(false);
        }
        if (m_AnimIcon.TryGetValue(anim_name_clear, out anim2))
        {
            anim2.SetActive(false);
        }

		if (islock == false) {
			if (is_complete) {
				//Crear内でアニメーションが登録されていなかったらアニメーションを登録する

				string contact_path_complete = "Prefabs/MyPage/Quest/quest_complete";
				Vector3 apos = new Vector3 (-116, 32);

				Action<string, string, Vector3> func = (path_, name_, pos_) => {
					GameObject template = Resources.Load<GameObject> (path_);
					GameObject obj = GameObject.Instantiate(
						template,
						pos_,
						Quaternion.identity);
					obj.transform.SetParent (root.transform, false);

					obj.name = name_;
					m_AnimIcon.Add (name_, obj);
				};
				// Each animation is loaded and parented to the slot once, then cached in
				// m_AnimIcon and reused on later calls.
				if (anim == null) {
					func (contact_path_complete, anim_name_complete, apos);
				}

				//アニメ再生
				m_AnimIcon [anim_name_complete].SetActive (true);

			} else if (is_cleared) {
				string contact_path_clear = "Prefabs/MyPage/Quest/quest_clear";
				Vector3 apos2 = new Vector3 (-146, 31);
				Action<string, string, Vector3> func = (path_, name_, pos_) => {
					GameObject template = Resources.Load<GameObject> (path_);
					GameObject obj = GameObject.Instantiate(
						template,
						pos_,
						Quaternion.identity);
					obj.transform.SetParent (root.transform, false);

					obj.name = name_;
					m_AnimIcon.Add (name_, obj);
				};

				if (anim2 == null) {
					func (contact_path_clear, anim_name_clear, apos2);
				}
				//アニメ再生
				m_AnimIcon [anim_name_clear].SetActive (true);
			}
		} else {
            //ロック中ならNewを消す
            m_Sprites [name + "New"].enabled = false;
        }


        for (int i = 0; i < m_EventItem.Length; ++i)
        {
            m_EventItem[i].gameObject.SetActive(IsNewEvent);
        }
        if (IsNewEvent)
        {
            //新シリーズの報酬表示
            int j = 0;
            // Walks the drop flags from index 2 down to 0 and packs the shown rewards into the
            // leading slots. For example, {true,false,true} puts item 2 in Item1 and item 0 in
            // Item2, and Item3 stays hidden.
            for (int i = 0; i < 3; ++i)
            {
                m_Sprites[name + "Item" + (i + 1)].gameObject.SetActive(false);
                if (param.m_Drop[2-i])
                {
                    //画像を表示
                    m_Sprites[name + "Item" + (j + 1)].transform.GetComponentInChildren<UITexture>().mainTexture = dataContainer.NewStoryQuestItem[2-i];
                    m_Sprites[name + "Item" + (j + 1)].gameObject.SetActive(true);
                    j++;
                }
            }
        }
        // click callback
        m_Clicks[name].m_Action = click;
	}


    #region MonoBehaviour

    /// <summary>
    /// Forces the node active and builds the lookups before any setter runs. SetAtlas, SetParam and
    /// SetBonusSign all depend on them.
    /// </summary>
    void Awake()
	{
		this.gameObject.SetActive(true);

		m_AnimIcon = new Dictionary<string, GameObject>();
		m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject);
	}
    #endregion
}
#region QuestListResponse
namespace CalreTo.LordeNo
{
	public class GetStoryEventTop2Response
	{
		public int Rescode { get; set; }
		public int GachaId { get; set; }
		public int GachaType { get; set; }
		public List<StoryEvent2InfoContainer> StoryEventInfo { get; set; }
		public List<EventQuestContainer> QuestList { get; set; }
		public List<MasterCardContainer> GetCard { get; set; }
		/// <summary>
		/// Builds the JSON text by hand in a fixed key order. All three lists must be non-null
		/// because Select is called on each.
		/// </summary>
		public override string ToString()
		{
			var result = new[]
			{
				"\"rescode\":"+Rescode.ToJson(),
				"\"gacha_id\":"+GachaId.ToJson(),
				"\"gacha_type\":"+GachaType.ToJson(),
				"\"story_event_info\":["+String.Join(",",StoryEventInfo.Select(i=>i.ToJson()).ToArray())+"]",
				"\"quest_list\":["+String.Join(",",QuestList.Select(i=>i.ToJson()).ToArray())+"]",
				"\"get_card\":["+String.Join(",",GetCard.Select(i=>i.ToJson()).ToArray())+"]"
			};
			return "{"+string.Join(",", result)+"}";
		}

		public static GetStoryEventTop2Response Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetStoryEventTop2Response Parse(JsonData jsonData)
		{
			// The cast null lets the compiler infer GetStoryEventTop2Response as the result type
			// of Create.
			return jsonData.Create((GetStoryEventTop2Response)null);
		}
	};
}



#endregion
