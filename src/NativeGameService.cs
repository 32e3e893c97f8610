/*
 * Wraps the Google Play game service as a persistent singleton. Init subscribes to the connection
 * events and connects. The connection result sets dataContainer.GameService to 1 on success or 2
 * otherwise and saves it under GAME_SERVICE, while End or a disconnect signs out and stores 2. It
 * also unlocks achievements, tracking the ids already sent in this session.
 */
using UnityEngine;
using System.Collections.Generic;

public class NativeGameService : MonoBehaviour
{
	private static NativeGameService MyInstance = null;

	private bool MyInited;
	private List<string> MyUnlockAchievmentList = new List<string>();

	public static NativeGameService GetInstance {
		get {
			return MyInstance;
		}
	}

	public bool isInit {
		get {
			return MyInited;
		}
	}

	void Awake() {
		Debug.Log("NativeGameService");
		// A second instance, such as one in a reloaded scene, destroys its own object so only the
		// first survives.
		if (MyInstance != null) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		MyInstance = this;
		MyInited = false;
	}

	private void ActionPlayerDisconnected() {
		End();
	}

	private void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
		// isInit becomes true once any result arrives, failed or not.
		MyInited = true;
		if (result.IsSuccess) {
			dataContainer.GameService = 1;
		} else {
			dataContainer.GameService = 2;
		}
		PlayerPrefs.SetInt("GAME_SERVICE", dataContainer.GameService);
		PlayerPrefs.Save();
	}

	public void Init() {
		MyInited = false;
		GooglePlayConnection.ActionPlayerDisconnected += ActionPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Connect();
	}

	public void End() {
		MyInited = false;
		SA.Common.Pattern.Singleton<GooglePlusAPI>.Instance.ClearDefaultAccount();
		SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Disconnect();
		dataContainer.GameService = 2;
		PlayerPrefs.SetInt("GAME_SERVICE", dataContainer.GameService);
		PlayerPrefs.Save();
	}

	public void ConnectAction() {
		// Acts as a toggle: a connected state (1) signs out, and any other value connects.
		if (dataContainer.GameService == 1) {
			End();
		} else {
			Init();
		}
	}

	public void ShowAchievements() {
		SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
	}

	public void UnlockAchievements(List<LitJson.CalreTo.AchievedContainer> achieveList) {
		foreach (LitJson.CalreTo.AchievedContainer achieved in achieveList) {
			// Ids unlocked earlier in this process are skipped; the list is only emptied by
			// ResetAchievements.
			if (!MyUnlockAchievmentList.Contains(achieved.achieve_id)) {
				UnlockAchievements(achieved.achieve_id);
			}
		}
	}

	public void UnlockAchievements(string id) {
		SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById(id);
		MyUnlockAchievmentList.Add(id);
	}

	public void ResetAchievements() {
		SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ResetAllAchievements();
		MyUnlockAchievmentList.Clear();
	}
}
