/*
 * Shows the quest world map: Initialize resets the selected world to the last played one, falling
 * back to world 0 and saving that choice. It then sizes the scroll plate, and SetMapData builds
 * one stage node per area and starts loading the left and right map textures from asset bundles.
 * IsInitializeEnd is polled until those textures and every node report loaded, then Begin places
 * and wires the nodes, plays the cloud opening and camera zoom-in, and scrolls the panel toward
 * the last played area. ZoomOutCamera closes the clouds and zooms back out, optionally finishing
 * in ChangeWorld, and re-runs Begin after one second. State is shared through the static
 * dataContainer fields and PlayerPrefs keys, and iTween reaches CameraSize, CompleteChange,
 * PanelMoveRelative, ChangeWorld and Begin by name, so renaming them breaks those callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalreTo.LordeNo;
using CalreTo;

/// <summary>
/// クエストワールドマップ.
/// </summary>
public class QuestWorldMap : MonoBehaviour
{
	/// <summary>
	/// Template cloned once per area by SetMapData; the clones are parented under
	/// m_WorldImagePivot.
	/// </summary>
	[SerializeField]
	private QuestStageNode m_Prefab = null;

	/// <summary>
	/// Parent of the nodes; Initialize shifts it right by WorldMapOffSet so node coordinates line
	/// up with the widened plate.
	/// </summary>
	[SerializeField]
	private Transform m_WorldImagePivot = null;

	/// <summary>
	/// Found in Awake among the parents; CameraSize drives its orthographicSize between 0.7 and 1.0
	/// for the zoom effects.
	/// </summary>
	private Camera m_Camera;

	/// <summary>
	/// Background layers animated endlessly from Awake; both sea layers travel the same distance,
	/// but the second takes 120 seconds instead of 60, so it scrolls at half speed.
	/// </summary>
	[SerializeField]
	private Transform m_Sea1_1;

	[SerializeField]
	private Transform m_Sea1_2;

	[SerializeField]
	private Transform m_Cloud;

	/// <summary>
	/// The three opening clouds are animated by LeftCloud, RightCloud and CenterCloud, and Begin
	/// destroys their leftover tweens first.
	/// </summary>
	[SerializeField]
	private Transform m_OpenCloudLeft;

	[SerializeField]
	private Transform m_OpenCloudRight;

	[SerializeField]
	private Transform m_OpenCloudCenter;

	[SerializeField]
	private UIPanel m_Panel;

	/// <summary>
	/// Scroll content widget whose width is 1780 plus twice WorldMapOffSet; together with the panel
	/// view size it bounds how far the view may scroll.
	/// </summary>
	[SerializeField]
	private UIWidget m_CollPlate;

	/// <summary>
	/// Clipping panel moved to scroll the map; its position and clipOffset are kept opposite so the
	/// visible area follows the move.
	/// </summary>
	[SerializeField]
	private UIPanel m_CollPanel;

	/// <summary>
	/// Handed to each visible node as its targetScrollView.
	/// </summary>
	[SerializeField]
	private UIScrollView m_Collider;

	[SerializeField]
	private UITexture m_RightMap;

	[SerializeField]
	private UITexture m_LeftMap;

	/// <summary>
	/// Extra effect shown only for world id 1, and only when MyPageData.m_CutEffect is not set.
	/// </summary>
	[SerializeField]
	private GameObject m_EffectObject = null;

	/// <summary>
	/// One node per area of the current world; the nodes are reused while the world stays the same
	/// and destroyed when it changes.
	/// </summary>
	private List<QuestStageNode> m_Nodes = new List<QuestStageNode>();

	private readonly Vector2 CONTAINER_BASE_SIZE = new Vector2(1780, 880);

	/// <summary>
	/// When true, Begin skips the cloud and zoom animation and the scroll tween, and only hides the
	/// clouds; End and ZoomOutCamera reset it to false.
	/// </summary>
	private bool m_FastView = false;

	public bool FastView
	{
		get
		{
			return m_FastView;
		}
		set
		{
			m_FastView = value;
		}
	}

	/// <summary>
	/// Set by ZoomOutCamera and by Begin's scroll tween, and cleared by CompleteChange and
	/// Initialize; Begin does not scroll while it is set.
	/// </summary>
	public bool IsWorldChange { get; private set; }

	/// <summary>
	/// World whose nodes m_Nodes holds; the initial -1 makes the first SetMapData treat the world
	/// as changed.
	/// </summary>
	private int m_WorldId = -1;

	/// <summary>
	/// Handle returned by the loader for the right map image; it is passed to PopupError on failure
	/// and cleared when a load finishes.
	/// </summary>
	private AssetBundleObjects m_RightMapBandle;

	private AssetBundleObjects m_LeftMapBandle;

	/// <summary>
	/// Returns early without setting MyInit while the quest list is missing, so IsInitializeEnd
	/// keeps calling it until the data arrives.
	/// </summary>
	public void Initialize()
	{
		if (dataContainer.QuestList == null)
		{
			return;
		}

		m_Panel.alpha = 1.0f;
		IsWorldChange = false;

		// 選択中ワールドIDが存在しないならデフォルトに戻す.
		dataContainer.QuestWorldSelectId = dataContainer.LastPlayWorld;
		// The selection is first copied from the last played world; an index outside QuestList or
		// pointing at a null world (for example 5 with only 3 worlds) is reset to 0, and that
		// reset is saved under last_play_world.
		if (dataContainer.QuestWorldSelectId < 0 || dataContainer.QuestWorldSelectId >= dataContainer.QuestList.Count() || dataContainer.QuestList[dataContainer.QuestWorldSelectId] == null)
		{
			dataContainer.QuestWorldSelectId = dataContainer.LastPlayWorld = 0;
			PlayerPrefs.SetInt("last_play_world", dataContainer.LastPlayWorld);
			PlayerPrefs.Save();
		}

		// ワールドマップの幅を取る.
		m_CollPlate.SetDimensions((int)CONTAINER_BASE_SIZE.x + dataContainer.WorldMapOffSet * 2, (int)CONTAINER_BASE_SIZE.y);

		// ワールドとの位置調整.
		m_WorldImagePivot.localPosition = new Vector3(dataContainer.WorldMapOffSet, 0.0f, 0.0f);

		// Effect
		m_EffectObject.SetActive(false);

		// マップを作る.
		SetMapData();
		// Set only after SetMapData has started the texture loads, so IsInitializeEnd stops
		// re-running Initialize.
		MyInit = true;
	}

	private bool MyInit = false;

	/// <summary>
	/// Polled until it returns true: the first call runs Initialize and returns false, and later
	/// calls return false until both map textures are set and every node reports IsLoadEnd.
	/// </summary>
	public bool IsInitializeEnd()
	{
		if (!MyInit)
		{
			Initialize();
			return false;
		}

		if (m_LeftMap.mainTexture == null)
		{
			return false;
		}

		if (m_RightMap.mainTexture == null)
		{
			return false;
		}

		for (int i = 0; i < m_Nodes.Count; ++i)
		{
			if (!m_Nodes[i].IsLoadEnd())
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Runs after loading and again one second after ZoomOutCamera; it shows the map and destroys
	/// leftover cloud and panel tweens so the new animations start from their own initial values.
	/// </summary>
	public void Begin()
	{
		WaitIcon.Stop();

		gameObject.SetActive(true);

		// 移動・回転・拡大・縮小全部停止しておく.
		var moveCloudLeftTween = m_OpenCloudLeft.gameObject.GetComponent<iTween>();
		if (moveCloudLeftTween != null)
		{
			Destroy(moveCloudLeftTween);
		}

		var moveCloutRightTween = m_OpenCloudRight.gameObject.GetComponent<iTween>();
		if (moveCloutRightTween != null)
		{
			Destroy(moveCloutRightTween);
		}

		iTween[] scaleCloudCenterTween = m_OpenCloudCenter.gameObject.GetComponents<iTween>();
		foreach (var scaler in scaleCloudCenterTween)
		{
			Destroy(scaler);
		}

		var panelFadeTween = m_Panel.gameObject.GetComponent<TweenAlpha>();
		if (panelFadeTween != null)
		{
			Destroy(panelFadeTween);
		}

		// 存在しているエリア数を取る.
		if (dataContainer.QuestList != null)
		{
			// Nodes at or beyond the selected world's area count are hidden; visible ones are
			// placed at their area's PosX and PosY.
			int exsitCount = dataContainer.QuestList[dataContainer.QuestWorldSelectId].Count;

			for (int i = 0; i < m_Nodes.Count; ++i)
			{
				// 存在するエリア数分ノードを表示する.
				if (i < exsitCount)
				{
					// Copied per iteration so each click handler captures its own index; a
					// for-loop variable is shared by all lambdas.
					var makeStageNo = i;

					m_Nodes[i].gameObject.SetActive(true);
					Vector3 pos = new Vector3(dataContainer.WorldMapData[dataContainer.QuestWorldSelectId].Area[i].PosX, dataContainer.WorldMapData[dataContainer.QuestWorldSelectId].Area[i].PosY, 0.0f);
					m_Nodes[i].transform.localPosition = pos;
					// On tap: plays the tap sound, stores this area and world as selected and last
					// played, and saves both to PlayerPrefs. It then zeroes every SelectAreaMode
					// entry, requests the world area list and moves to QuestAreaMenu when the
					// response arrives.
					m_Nodes[i].click = () =>
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

						// 選んだやつを記録する
						dataContainer.LastPlayMap = dataContainer.QuestMapSelectId = makeStageNo;
						dataContainer.LastPlayWorld = dataContainer.QuestWorldSelectId;

						PlayerPrefs.SetInt("last_play_world", dataContainer.LastPlayWorld);
						PlayerPrefs.SetInt("last_play_map", dataContainer.LastPlayMap);
						PlayerPrefs.Save();

						for (int arrayCount = 0; arrayCount < dataContainer.SelectAreaMode.Length; ++arrayCount)
						{
							dataContainer.SelectAreaMode[arrayCount] = 0;
						}

						MyPageConnectAPI.GetWorldAreaList.Request((GetWorldAreaResponse x)=>{
							WaitIcon.Stop();

							MyPageTransControl.Instance.Trans("QuestAreaMenu", true);
						});
					};
					m_Nodes[i].targetScrollView = this.m_Collider;
				}
				else
				{
					m_Nodes[i].gameObject.SetActive(false);
				}
			}
		}

		// 演出.
		if (m_FastView == false)
		{
			// 雲を閉じた状態にする.
			LeftCloud();
			RightCloud();
			CenterCloud();

			// Zooms the camera in from size 1.0 to 0.7 over 0.6 seconds; CameraSize applies each
			// step and CompleteChange clears IsWorldChange at the end.
			Hashtable hashTable = new Hashtable();
			hashTable.Add("from", 1.0f);
			hashTable.Add("to", 0.7f);
			hashTable.Add("time", 0.6f);
			hashTable.Add("easetype", iTween.EaseType.easeInOutSine);
			hashTable.Add("onupdate", "CameraSize");
			hashTable.Add("oncomplete", "CompleteChange");
			iTween.ValueTo(gameObject, hashTable);
		}
		else
		{
			// Fast view hides all three clouds at once with zero-duration alpha tweens.
			TweenAlpha.Begin(m_OpenCloudCenter.gameObject, 0.0f, 0.0f);
			TweenAlpha.Begin(m_OpenCloudLeft.gameObject, 0.0f, 0.0f);
			TweenAlpha.Begin(m_OpenCloudRight.gameObject, 0.0f, 0.0f);
		}

		// Scroll target defaults to the world's last area and uses the last played map when it is
		// set and below the node count; with 4 areas and LastPlayMap -1 the index is 3.
		int viewListNum = dataContainer.QuestList[dataContainer.QuestWorldSelectId].Count - 1;
		if (dataContainer.LastPlayMap != -1)
		{
			if (dataContainer.LastPlayMap < m_Nodes.Count)
			{
				viewListNum = dataContainer.LastPlayMap;
			}
		}

		// A world with no areas gives -1 here, so nothing is scrolled.
		if (viewListNum < 0 || viewListNum >= m_Nodes.Count)
		{
			return;
		}

		// Scrolls only on the animated path when no world change is running; the flag is set after
		// the tween starts, so a second Begin during the move does not restart it.
		if (m_FastView == false && !IsWorldChange)
		{
			Vector3 pos = m_Nodes[viewListNum].transform.localPosition;
			float PosX = pos.x + m_WorldImagePivot.localPosition.x;
			// Half of the plate's excess over the view width: a plate of 1980 and a view of 1280
			// allow the centre to move at most 350 either way, so PosX is clamped to -350..350.
			int maxWorldSizeX = (m_CollPlate.width - (int)m_CollPanel.GetViewSize().x) / 2;

			if (PosX > maxWorldSizeX)
			{
				PosX = maxWorldSizeX;
			}
			else if (PosX < -maxWorldSizeX)
			{
				PosX = -maxWorldSizeX;
			}

			float PosY = pos.y;
			// Same bound vertically: a plate height of 880 and a view height of 640 give a range
			// of -120..120.
			int maxWorldSizeY = (m_CollPlate.height - (int)m_CollPanel.GetViewSize().y) / 2;

			if (PosY > maxWorldSizeY)
			{
				PosY = maxWorldSizeY;
			}
			else if (PosY < -maxWorldSizeY)
			{
				PosY = -maxWorldSizeY;
			}

			var from_pos = new Vector3(m_CollPanel.transform.localPosition.x, m_CollPanel.transform.localPosition.y, m_CollPanel.transform.localPosition.z);
			// The panel moves opposite to the target so that the target lands in the view centre.
			var to_pos = new Vector3(-PosX, -PosY, 0.0f);

			Hashtable hashTable = new Hashtable();
			hashTable.Add("from", from_pos);
			hashTable.Add("to", to_pos);
			hashTable.Add("time", 0.6f);
			hashTable.Add("easetype", iTween.EaseType.easeInOutSine);
			// The tween runs on the panel object but calls PanelMoveRelative on this object each
			// frame with the interpolated position.
			hashTable.Add("onupdate", "PanelMoveRelative");
			hashTable.Add("onupdatetarget", gameObject);
			iTween.ValueTo(m_CollPanel.gameObject, hashTable);
			IsWorldChange = true;
		}
	}

	/// <summary>
	/// Also clears fast view, so the next Begin animates unless FastView is set again.
	/// </summary>
	public void End()
	{
		m_FastView = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Loads the right half of the world image from the second MapPath entry through a new
	/// AssetBundleLoadAuto instance. On success, the texture of the loaded object's SpriteRenderer
	/// sprite becomes m_RightMap's texture, which IsInitializeEnd waits for.
	/// </summary>
	private void LoadRightMapImage()
	{
		// ワールドイメージを読み込む.
		WaitIcon.Go(0.8f);

		string _path = dataContainer.WorldMapData[dataContainer.QuestWorldSelectId].MapPath[1];

		var load_auto = GameObject.Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));

		System.Action<Object> _success = (Object asset) =>
		{
			GameObject g_asset = (GameObject)asset;

			// SpriteRendererからスプライトを取って画像を当てる.
			SpriteRenderer sr = g_asset.GetComponent<SpriteRenderer>();
			if (sr != null)
			{
				m_RightMap.mainTexture = sr.sprite.texture;
				m_RightMap.SetDirty();
			}
			else
			{
				// Without a SpriteRenderer the texture stays unset, so IsInitializeEnd keeps
				// returning false and the handle is not cleared.
				return;
			}
			m_RightMapBandle = null;
		};

		// On failure the error popup gets the bundle handle and a retry that calls this method
		// again, which starts a new load.
		System.Action _error = () =>
		{
			WaitIcon.Stop();
			PopupError.Open(m_RightMapBandle,() =>
			{
				LoadRightMapImage();
			});
			m_RightMapBandle = null;
		};
		m_RightMapBandle = load_auto.LoadStart(_path, _success, _error);
	}

	/// <summary>
	/// Works like LoadRightMapImage, but uses the first MapPath entry and fills m_LeftMap.
	/// </summary>
	private void LoadLeftMapImage()
	{
		// ワールドイメージを読み込む.
		WaitIcon.Go(0.8f);

		string _path = dataContainer.WorldMapData[dataContainer.QuestWorldSelectId].MapPath[0];

		var load_auto = GameObject.Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));

		System.Action<Object> _success = (Object asset) =>
		{
			var g_asset = (GameObject)asset;

			// SpriteRendererからスプライトを取って画像を当てる.
			SpriteRenderer sr = g_asset.GetComponent<SpriteRenderer>();
			if (sr != null)
			{
				m_LeftMap.mainTexture = sr.sprite.texture;
				m_LeftMap.SetDirty();
			}
			else
			{
				return;
			}
			m_LeftMapBandle = null;
		};

		System.Action _error = () =>
		{
			WaitIcon.Stop();
			PopupError.Open(m_LeftMapBandle,() =>
			{
				LoadLeftMapImage();
			});
			m_LeftMapBandle = null;
		};
		m_LeftMapBandle = load_auto.LoadStart(_path, _success, _error);
	}

	/// <summary>
	/// With _flag false the centre cloud opens: it starts opaque, fades out and grows to scale (3
	/// by default) over 0.8 seconds. With _flag true it closes: it starts transparent at scale 3,
	/// fades in and shrinks to scale (1 by default).
	/// </summary>
	private void CenterCloud(bool _flag = false, Vector3? scale = null)
	{
		var scaleDarkValues = new Hashtable();

		if (_flag == false)
		{
			if (scale == null)
			{
				scale = new Vector3(3.0f, 3.0f, 3.0f);
			}

			// 中央の雲拡大率を1.0（元)にしておく.
			if (m_OpenCloudCenter.transform.localScale.x > 2.0f)
			{
				// A scale above 2 is left over from an earlier opening, so it is reset before
				// growing again.
				m_OpenCloudCenter.transform.localScale = Vector3.one;
			}

			scaleDarkValues.Add("scale", scale);
			scaleDarkValues.Add("islocal", true);
			scaleDarkValues.Add("easetype", iTween.EaseType.linear);
			scaleDarkValues.Add("time", 0.8f);


			// The zero-duration tween sets the starting alpha at once, and the second tween then
			// fades from that value.
			TweenAlpha.Begin(m_OpenCloudCenter.gameObject, 0, 1.0f);
			TweenAlpha.Begin(m_OpenCloudCenter.gameObject, 0.8f, 0.0f);
		}
		else
		{
			if (scale == null)
			{
				scale = Vector3.one;
			}

			m_OpenCloudCenter.transform.localScale = new Vector3(3, 3, 3);

			scaleDarkValues.Add("scale", scale);
			scaleDarkValues.Add("islocal", true);
			scaleDarkValues.Add("easetype", iTween.EaseType.linear);
			scaleDarkValues.Add("time", 0.8f);


			TweenAlpha.Begin(m_OpenCloudCenter.gameObject, 0, 0.0f);
			TweenAlpha.Begin(m_OpenCloudCenter.gameObject, 0.8f, 1.0f);
		}
		iTween.ScaleTo(m_OpenCloudCenter.gameObject, scaleDarkValues);
	}

	/// <summary>
	/// Opening moves the left cloud from the centre to x -640 while it fades out and grows to
	/// scale. Closing starts it at -640 and scale 3, then brings it back to the centre while it
	/// fades in and shrinks to scale.
	/// </summary>
	private void LeftCloud(bool _flag = false, Vector3? scale = null)
	{
		var moveDarkValues = new Hashtable();
		var scaleDarkValues = new Hashtable();

		if (_flag == false)
		{
			if (scale == null)
			{
				scale = new Vector3(3.0f, 3.0f, 3.0f);
			}

			// 中央の雲拡大率を1.0（元)にしておく.
			if (m_OpenCloudCenter.transform.localScale.x > 2.0f)
			{
				m_OpenCloudCenter.transform.localScale = Vector3.one;
			}

			// 左の雲を中央にする.
			m_OpenCloudLeft.transform.localPosition = Vector3.zero;

			moveDarkValues.Add("position", new Vector3(-640.0f, 0.0f, 0.0f));
			moveDarkValues.Add("islocal", true);
			moveDarkValues.Add("easetype", iTween.EaseType.linear);
			moveDarkValues.Add("time", 0.8f);

			scaleDarkValues.Add("scale", scale);
			scaleDarkValues.Add("islocal", true);
			scaleDarkValues.Add("easetype", iTween.EaseType.linear);
			scaleDarkValues.Add("time", 0.8f);


			TweenAlpha.Begin(m_OpenCloudLeft.gameObject, 0, 1.0f);
			TweenAlpha.Begin(m_OpenCloudLeft.gameObject, 0.8f, 0.0f);
		}
		else
		{
			if (scale == null)
			{
				scale = Vector3.one;
			}

			m_OpenCloudLeft.transform.localScale = new Vector3(3, 3, 3);
			m_OpenCloudLeft.transform.localPosition = new Vector3(-640, 0, 0);

			moveDarkValues.Add("position", Vector3.zero);
			moveDarkValues.Add("islocal", true);
			moveDarkValues.Add("easetype", iTween.EaseType.linear);
			moveDarkValues.Add("time", 0.8f);

			scaleDarkValues.Add("scale", scale);
			scaleDarkValues.Add("islocal", true);
			scaleDarkValues.Add("easetype", iTween.EaseType.linear);
			scaleDarkValues.Add("time", 0.8f);


			TweenAlpha.Begin(m_OpenCloudLeft.gameObject, 0, 0.0f);
			TweenAlpha.Begin(m_OpenCloudLeft.gameObject, 0.8f, 1.0f);
		}
		// 移動.
		iTween.MoveTo(m_OpenCloudLeft.gameObject, moveDarkValues);
		// 拡大縮小.
		iTween.ScaleTo(m_OpenCloudLeft.gameObject, scaleDarkValues);
	}

	/// <summary>
	/// Mirror of LeftCloud, moving toward x 640 instead of -640.
	/// </summary>
	private void RightCloud(bool _flag = false, Vector3? scale = null)
	{
		var moveDarkValues = new Hashtable();
		var scaleDarkValues = new Hashtable();

		if (_flag == false)
		{
			if (scale == null)
			{
				scale = new Vector3(3.0f, 3.0f, 3.0f);
			}

			// 中央の雲拡大率を1.0（元)にしておく.
			if (m_OpenCloudCenter.transform.localScale.x > 2.0f)
			{
				m_OpenCloudRight.transform.localScale = Vector3.one;
			}

			// 右の雲を中央にする.
			m_OpenCloudRight.transform.localPosition = Vector3.zero;

			moveDarkValues.Add("position", new Vector3(640.0f, 0.0f, 0.0f));
			moveDarkValues.Add("islocal", true);
			moveDarkValues.Add("easetype", iTween.EaseType.linear);
			moveDarkValues.Add("time", 0.8f);

			scaleDarkValues.Add("scale", scale);
			scaleDarkValues.Add("islocal", true);
			scaleDarkValues.Add("easetype", iTween.EaseType.linear);
			scaleDarkValues.Add("time", 0.8f);


			TweenAlpha.Begin(m_OpenCloudRight.gameObject, 0, 1.0f);
			TweenAlpha.Begin(m_OpenCloudRight.gameObject, 0.8f, 0.0f);
		}
		else
		{
			if (scale == null)
			{
				scale = Vector3.one;
			}

			m_OpenCloudRight.transform.localScale = new Vector3(3, 3, 3);
			m_OpenCloudRight.transform.localPosition = new Vector3(640, 0, 0);

			moveDarkValues.Add("position", Vector3.zero);
			moveDarkValues.Add("islocal", true);
			moveDarkValues.Add("easetype", iTween.EaseType.linear);
			moveDarkValues.Add("time", 0.8f);

			scaleDarkValues.Add("scale", scale);
			scaleDarkValues.Add("islocal", true);
			scaleDarkValues.Add("easetype", iTween.EaseType.linear);
			scaleDarkValues.Add("time", 0.8f);


			TweenAlpha.Begin(m_OpenCloudRight.gameObject, 0, 0.0f);
			TweenAlpha.Begin(m_OpenCloudRight.gameObject, 0.8f, 1.0f);
		}
		// 移動.
		iTween.MoveTo(m_OpenCloudRight.gameObject, moveDarkValues);
		// 拡大縮小.
		iTween.ScaleTo(m_OpenCloudRight.gameObject, scaleDarkValues);
	}

	/// <summary>
	/// Switches to the world now held in QuestWorldSelectId; the zoom-out finishes by calling
	/// ChangeWorld.
	/// </summary>
	public void ChangeMapData()
	{
		ZoomOutCamera("ChangeWorld");
	}

	/// <summary>
	/// Closes the three clouds to scale 1.5 and zooms the camera from 0.7 back to 1.0 over 0.6
	/// seconds, calling comp by name when done. Begin then re-runs after 1 second and plays the
	/// opening again, because m_FastView was cleared.
	/// </summary>
	public void ZoomOutCamera(string comp = "") {
		m_FastView = false;
		IsWorldChange = true;

		CenterCloud(true, new Vector3(1.5f, 1.5f, 1.5f));
		LeftCloud(true, new Vector3(1.5f, 1.5f, 1.5f));
		RightCloud(true, new Vector3(1.5f, 1.5f, 1.5f));

		// カメラを初期 サイズに戻す.
		Hashtable hashTable = new Hashtable();
		hashTable.Add("from", 0.7f);
		hashTable.Add("to", 1.0f);
		hashTable.Add("time", 0.6f);
		hashTable.Add("easetype", iTween.EaseType.easeInOutSine);
		hashTable.Add("onupdate", "CameraSize");
		// An empty comp adds no completion callback.
		if (comp != string.Empty)
		{
			hashTable.Add("oncomplete", comp);
		}
		iTween.ValueTo(gameObject, hashTable);

		Invoke("Begin", 1.0f);
	}

	/// <summary>
	/// Keeps clipOffset equal to the negative of the panel position so the clipped area stays fixed
	/// while the content scrolls; a position of (-350, -120) gives an offset of (350, 120).
	/// </summary>
	private void PanelMoveRelative(Vector3 value)
	{
		m_CollPanel.transform.localPosition = value;
		var offset = m_CollPanel.clipOffset;
		offset.x = -value.x;
		offset.y = -value.y;
		m_CollPanel.clipOffset = offset;
	}

	private void CameraSize(float value)
	{
		m_Camera.orthographicSize = value;
	}

	private void CompleteChange()
	{
		IsWorldChange = false;
	}

	/// <summary>
	/// マップデータ変更.
	/// </summary>
	private void SetMapData()
	{
		//ワールド変わっていたら削除
		if (m_WorldId != dataContainer.QuestWorldSelectId)
		{
			// When the world has changed, every node is destroyed so the next loop builds a fresh
			// set; for the same world, existing nodes are kept and only missing ones are added.
			for(int i = 0; i < m_Nodes.Count;++i)
			{
				GameObject.Destroy(m_Nodes[i].gameObject);
			}
			m_Nodes.Clear();
		}
		m_WorldId = dataContainer.QuestWorldSelectId;

		// エリアノードを用意する.
		for (int i = m_Nodes.Count; i < dataContainer.QuestList[dataContainer.QuestWorldSelectId].Count; ++i)
		{
			// New nodes start at the pivot origin; Begin later moves each one to its area's
			// position.
			var qsNode = GameObject.Instantiate(m_Prefab);
			qsNode.transform.parent = m_WorldImagePivot;
			qsNode.transform.localScale =  Vector3.one;
			qsNode.transform.localPosition = Vector3.zero;
			m_Nodes.Add(qsNode);
		}

		// エリアノードの見た目を当てていく.
		for (int i = 0; i < m_Nodes.Count; ++i)
		{

			// The icon name is the area's country id plus one, written as two digits, so country
			// id 0 gives tx_q_world_map_icon01.
			string sprName = string.Format("tx_q_world_map_icon{0:D2}", dataContainer.QuestList[dataContainer.QuestWorldSelectId][i].country.id + 1);
			m_Nodes[i].Load(sprName);
			m_Nodes[i].gameObject.SetActive(true);
		}
		// イメージを当てる
		LoadRightMapImage();
		LoadLeftMapImage();

		//まずは2章だけ
		m_EffectObject.SetActive(m_WorldId == 1 && !MyPageData.m_CutEffect);
	}

	/// <summary>
	/// Completion of the zoom-out started by ChangeMapData: rebuilds the nodes for the new world,
	/// jumps the panel without a tween to the world's last area (clamped as in Begin), and updates
	/// the world buttons.
	/// </summary>
	private void ChangeWorld()
	{
		SetMapData();

		// The world needs at least one area here, since viewListNum indexes Area directly.
		int viewListNum = dataContainer.QuestList[dataContainer.QuestWorldSelectId].Count - 1;
		Vector3 pos = new Vector3(dataContainer.WorldMapData[dataContainer.QuestWorldSelectId].Area[viewListNum].PosX, dataContainer.WorldMapData[dataContainer.QuestWorldSelectId].Area[viewListNum].PosY, 0.0f);
		float PosX = pos.x + m_WorldImagePivot.localPosition.x;
		int maxWorldSizeX = (m_CollPlate.width - (int)m_CollPanel.GetViewSize().x) / 2;

		if (PosX > maxWorldSizeX)
		{
			PosX = maxWorldSizeX;
		}
		else if (PosX < -maxWorldSizeX)
		{
			PosX = -maxWorldSizeX;
		}

		float PosY = pos.y;
		int maxWorldSizeY = (m_CollPlate.height - (int)m_CollPanel.GetViewSize().y) / 2;

		if (PosY > maxWorldSizeY)
		{
			PosY = maxWorldSizeY;
		}
		else if (PosY < -maxWorldSizeY)
		{
			PosY = -maxWorldSizeY;
		}

		var to_pos = new Vector3(-PosX, -PosY, 0.0f);

		// Position and clipOffset are set opposite each other here as well, so the view lands on
		// the area at once.
		m_CollPanel.gameObject.transform.localPosition = to_pos;
		m_CollPanel.clipOffset = new Vector2(PosX, PosY);

		QuestMenuWorld.GetInstance().ChangeWorldButton();
	}

	/// <summary>
	/// Finds the camera and starts endless linear loops for the two sea layers and the drifting
	/// cloud, then hides the map until Begin shows it.
	/// </summary>
	private void Awake()
	{
		m_Camera = NGUITools.FindInParents<Camera>(transform.parent);
		var moveDarkValues1 = new Hashtable();
		moveDarkValues1.Add("position", new Vector3(-256.0f, 0.0f, 0.0f));
		moveDarkValues1.Add("islocal", true);
		moveDarkValues1.Add("easetype", iTween.EaseType.linear);
		moveDarkValues1.Add("time", 60.0f);
		moveDarkValues1.Add("looptype", iTween.LoopType.loop);
		iTween.MoveTo(m_Sea1_1.gameObject, moveDarkValues1);

		var moveDarkValues2 = new Hashtable();
		moveDarkValues2.Add("position", new Vector3(-256.0f, 0.0f, 0.0f));
		moveDarkValues2.Add("islocal", true);
		moveDarkValues2.Add("easetype", iTween.EaseType.linear);
		moveDarkValues2.Add("time", 120.0f);
		moveDarkValues2.Add("looptype", iTween.LoopType.loop);
		iTween.MoveTo(m_Sea1_2.gameObject, moveDarkValues2);

		var moveDarkValues3 = new Hashtable();
		moveDarkValues3.Add("position", new Vector3(-1920.0f, 1280.0f, 0.0f));
		moveDarkValues3.Add("islocal", true);
		moveDarkValues3.Add("easetype", iTween.EaseType.linear);
		moveDarkValues3.Add("time", 60.0f);
		moveDarkValues3.Add("looptype", iTween.LoopType.loop);
		iTween.MoveTo(m_Cloud.gameObject, moveDarkValues3);

		gameObject.SetActive(false);
	}
}
