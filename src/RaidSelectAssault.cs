/*
 * Drives the raid participation selection panel. Initialize wires three click handlers to the
 * caller's callback, creates the simple boss node and applies the raid atlas. Open fills that node
 * with a boss and scales the frame up from zero. The pivot holding the node stays hidden until the
 * scale tween calls ObjectView on completion.
 */
using UnityEngine;
using System.Collections;

using LitJson.CalreTo;
using System.Collections.Generic;

/// <summary>
/// レイドクエスト参加選択画面.
/// </summary>
public class RaidSelectAssault : MonoBehaviour
{
	[SerializeField] private UISprite m_MainFrame = null;
	[SerializeField] private Transform m_Pivot = null;

	// シンプルViewNode.
	private RaidVersusSimpleNode m_SimpleNode = null;

	[SerializeField] private List<OnClickCallAction> m_Clicks = new List<OnClickCallAction>();

	[SerializeField] private List<UISprite> m_RaidAtlasSprites = new List<UISprite>();

	public void Initialize(UIAtlas raid_atlas, System.Action<int> click)
	{
		this.gameObject.SetActive(false);

		// The buttons do not pass their list index to the callback: the first sends 2, the second
		// sends 0 and the third sends 1.
		m_Clicks[0].m_Action = () =>
		{
			click(2);
		};
		m_Clicks[1].m_Action = () =>
		{
			click(0);
		};
		m_Clicks[2].m_Action = () =>
		{
			click(1);
		};

		// The node is created here so it exists before Open is called. The null check in
		// SetSimpleNode stops the later call from Start from creating a second one.
		SetSimpleNode();

		for (int i = 0; i < m_RaidAtlasSprites.Count; i++)
		{
			m_RaidAtlasSprites[i].atlas = raid_atlas;
			m_RaidAtlasSprites[i].MakePixelPerfect();
		}

		if (m_SimpleNode != null)
		{
			m_SimpleNode.Initialize(raid_atlas);
		}
	}

	public void Open(RaidBossContainer raid_boss)
	{
		this.gameObject.SetActive(true);
		m_Pivot.gameObject.SetActive(false);

		if (m_SimpleNode != null)
		{
			m_SimpleNode.SetData(raid_boss);
		}

		// The frame starts at zero scale and grows to one over 0.3 seconds. The tween's oncomplete
		// calls ObjectView by name on this object, which then shows the pivot.
		m_MainFrame.transform.localScale = new Vector3(0f, 0f, 0f);
		
		Hashtable _hash = iTween.Hash
		(
			"scale", Vector3.one,
			"time", 0.3f,
			"easetype", iTween.EaseType.easeInOutBack,
			"oncomplete", "ObjectView",
			"oncompletetarget", this.gameObject
		);
		iTween.ScaleTo(m_MainFrame.gameObject, _hash);
	}

	void ObjectView()
	{
		m_Pivot.gameObject.SetActive(true);
	}

	void SetSimpleNode()
	{
		if (m_SimpleNode == null)
		{
			GameObject _call_prefab = Resources.Load<GameObject>("Prefabs/MyPage/Raid/RaidVersusSimpleNode");
			if (_call_prefab != null)
			{
				GameObject _set_object = Instantiate(_call_prefab);
				if (_set_object != null)
				{
					m_SimpleNode = _set_object.GetComponent<RaidVersusSimpleNode>();
					m_SimpleNode.transform.parent = m_Pivot;
					m_SimpleNode.transform.localScale = Vector3.one;
					m_SimpleNode.transform.localPosition = new Vector3(2.4f, 8.4f, 0f);
				}
			}
		}

		if (m_SimpleNode == null)
		{
			Debug.LogError("Failed: Instantiate 'RaidVersusSimpleNode'");
		}
	}

	private void Awake()
	{
		m_Pivot.gameObject.SetActive(false);
	}

	private void Start()
	{
		SetSimpleNode();
	}
}
