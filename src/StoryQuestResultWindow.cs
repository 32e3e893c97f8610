/*
 * Shows a popup that summarizes the points earned in a story quest and any bonuses. Open loads the
 * prefab and calls _Open, which fills the labels and bonus icons from a Param, wires the OK button
 * and shows the window. Awake collects child labels and sprites into string-keyed dictionaries
 * that SetMessage and SetBonusIcon look up, and it hides the object until _Open activates it.
 * SetMessage stacks the visible lines downward using a running y offset. On Android or in the
 * Windows editor, the Escape key runs the same action as the OK button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StoryQuestResultWindow : PopupStackable
{
	[SerializeField]
	private OnClickCallAction m_OKButton;
	[SerializeField]
	private UIWidget m_Frame;

	/// <summary>
	/// Filled in Awake. SetMessage reads it with the indexer, so a missing key such as "Bonus2" or
	/// "Reward" throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string, UILabel> m_Labels = null;
	private Dictionary<string, UISprite> m_Sprites = null;
	
	/// <summary>
	/// A bonus value of zero or less hides both its label and its icon.
	/// </summary>
	public class Param
	{
		public int m_LastGetPoint;
		public int m_TotalGetPoint;
		public int m_Bonus2;
		public int m_Bonus3;
		public int m_BonusKiller;
		public string m_NextReward;
		public int m_NextPoint;
		public bool m_CompleteNow;
	}
	private Param m_GameParam = null;
	
	public static void Open (Param param, UIAtlas atlas, Action complete)
	{
		var window = PopupBase.load<StoryQuestResultWindow>("Prefabs/Frontmost/StoryQuestResultWindow");
		window._Open (param, atlas, complete);
	}
	
	private void _Open (Param param, UIAtlas atlas, Action complete)
	{
		m_GameParam = param;
		
		SetMessage (param);
		SetBonusIcon (atlas);
		
		// Plays the tap sound, closes the window, then calls complete if one was given.
		// EscapeKeyAction calls this same delegate.
		m_OKButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			close ();
			
			if (complete != null) complete ();
		};
		
		appear ();
		gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Stacks the icons for positive bonuses downward from y 0, 38 units apart. For example, with
	/// Bonus2 at 0, Bonus3 at 5 and BonusKiller at 3, the Bonus3 icon goes to y 0 and the killer
	/// icon to y -38. Only the first shown icon has its x reset to 0. A key with no sprite is
	/// skipped.
	/// </summary>
	private void SetBonusIcon (UIAtlas atlas)
	{
		var keys = new string[] {
			"Bonus2",
			"Bonus3",
			"BonusKiller"
		};
		
		var values = new int[] {
			m_GameParam.m_Bonus2,
			m_GameParam.m_Bonus3,
			m_GameParam.m_BonusKiller
		};
		
		float basey = 0;
		
		for (int i = 0; i < keys.Length; i ++)
		{
			var icon = default(UISprite);
			
			if (m_Sprites.TryGetValue(keys[i], out icon) == false)
				continue;
			
			icon.atlas = atlas;
			icon.gameObject.SetActive(values[i] > 0);
			
			if (values[i] > 0)
			{
				var pos = icon.transform.localPosition;
				pos.y = basey;
				
				if (basey == 0) pos.x = 0;

				icon.transform.localPosition = pos;
				basey -= 38f;
			}
		}
	}
	
	private void SetMessage (Param param)
	{
		var offset = 0f;
		var countBonus = 0;
		
		// The 2x and 3x bonuses count as one group together. The point line starts higher, at y 87
		// instead of 64, only when a multiplier bonus and a killer bonus are both present.
		if (param.m_Bonus2 > 0 || param.m_Bonus3 > 0)
			countBonus ++;
		
		if (param.m_BonusKiller > 0)
			countBonus ++;
		
		var labelGetPointValue = m_Labels["GetPointValue"];
		var labelGetPoint = m_Labels["GetPoint"];
		
		// メッセージ位置を下から2倍ボーナス、3倍ボーナス、特効ボーナスとして整列
		if (countBonus == 0)
		{
			labelGetPointValue.transform.localPosition = new Vector3 (201f, 64f, 0);
		}
		else if (countBonus == 1)
		{
			labelGetPointValue.transform.localPosition = new Vector3 (201f, 64f, 0);
		}
		else
		{
			labelGetPointValue.transform.localPosition = new Vector3 (201f, 87f, 0);
		}

		// The "GetPoint" label is kept on the same row as the value, at x -206.
		labelGetPoint.transform.localPosition = new Vector3 (-206f, labelGetPointValue.transform.localPosition.y, 0);

		// {0, 8} right-aligns the points in eight characters. The bracketed hex codes are NGUI
		// color tags, and [-] ends each one.
		labelGetPointValue.text = string.Format("[FF0000]{0, 8}[-][320703]pt[-]", param.m_LastGetPoint);

		var pos = labelGetPointValue.transform.localPosition;
		offset = pos.y;
		labelGetPointValue.transform.localPosition = pos;

		// Moves offset below the point line and then leaves an 8-unit gap. Each shown bonus label
		// is placed at offset, which then drops by that label's height. For example, y 64 with
		// height 30 gives 64 - 30 - 8 = 26 for the first bonus.
		if (string.IsNullOrEmpty(labelGetPointValue.text) == false) offset -= labelGetPointValue.height;
		
		offset -= 8f;
		
		var label2x = m_Labels["Bonus2"];
		
		label2x.gameObject.SetActive (param.m_Bonus2 > 0);
		
		if (param.m_Bonus2 > 0)
		{
			label2x.text = string.Format("[0CB90F](2倍ボーナス +{0})[-]", param.m_Bonus2);
			
			var pos2x = label2x.transform.localPosition;
			
			pos2x.x = 206;
			pos2x.y = offset;
			
			label2x.transform.localPosition = pos2x;
			
			if (string.IsNullOrEmpty(label2x.text) == false) offset -= label2x.height;
		}
		
		var label3x = m_Labels["Bonus3"];
		
		label3x.gameObject.SetActive (param.m_Bonus3 > 0);
		
		if (param.m_Bonus3 > 0)
		{
			label3x.text = string.Format("[0CB90F](3倍ボーナス +{0})[-]", param.m_Bonus3);
			
			var pos3x = label3x.transform.localPosition;
			
			pos3x.x = 206;
			pos3x.y = offset;
			
			label3x.transform.localPosition = pos3x;
			
			if (string.IsNullOrEmpty(label3x.text) == false) offset -= label3x.height;
		}
		
		var labelKiller = m_Labels["BonusKiller"];
		
		labelKiller.gameObject.SetActive (param.m_BonusKiller > 0);
		
		if (param.m_BonusKiller > 0)
		{
			labelKiller.text = string.Format("[0CB90F](特効ユニットボーナス +{0})[-]", param.m_BonusKiller);
			
			var pos4x = labelKiller.transform.localPosition;
			
			pos4x.x = 206;
			pos4x.y = offset;
			
			labelKiller.transform.localPosition = pos4x;
			
			if (string.IsNullOrEmpty(labelKiller.text) == false) offset -= labelKiller.height;
		}
		
		var labelReward = m_Labels["Reward"];

		// The complete flag takes priority. Otherwise, an empty reward name or a next point of
		// zero or less shows the all-collected text. In any other case the points still needed are
		// next minus total, for example 500 - 320 = 180.
		if (param.m_CompleteNow)
		{
			labelReward.text = string.Format("\n[320703]すべての報酬を獲得しました。[-]");
		}
		else if (param.m_NextReward == string.Empty || param.m_NextPoint <= 0)
		{
			labelReward.text = string.Format("\n[320703]すべての報酬を獲得済みです。[-]");
		}
		else
		{
			var point = param.m_NextPoint - param.m_TotalGetPoint;

			labelReward.text = string.Format("\n[320703]次の報酬「[-][FF7800]" + param.m_NextReward + "[-][320703]」まで[-]\n[FF0000]{0}[-][320703]ポイントです。[-]", point);
		}
		
		var pos5x = labelReward.transform.localPosition;
		pos5x.y = offset;
		
		labelReward.transform.localPosition = pos5x;
		
		if (string.IsNullOrEmpty(labelReward.text) == false) offset -= labelReward.height;
	}

	/// <summary>
	/// Polled every frame by Update. Does nothing on other platforms or while WaitIcon is moving,
	/// and fires only on the frame the Escape key is released.
	/// </summary>
	void EscapeKeyAction()
	{
		if (Application.platform != RuntimePlatform.Android &&
			Application.platform != RuntimePlatform.WindowsEditor)
		{
			return;
		}

		// 通信処理中
		if (WaitIcon.IsMoving())
		{
			return;
		}

		if (!Input.GetKeyUp(KeyCode.Escape))
		{
			return;
		}

		// 戻るボタンを押したとき
		if (m_OKButton != null && m_OKButton.m_Action != null)
		{
			m_OKButton.m_Action();
		}
	}
	
	void Awake ()
	{
		m_Labels = MyPageUtility.ListupComponent<UILabel> (gameObject, false);
		m_Sprites = MyPageUtility.ListupComponent<UISprite> (gameObject, false);
		gameObject.SetActive (false);
	}

	void Update()
	{
		EscapeKeyAction();
	}
	
	public override void close ()
	{
		base.close ();
	}
}
