/*
 * Static shortcuts that turn the shared LoadingIcon on and off and report whether it is active.
 */
using UnityEngine;

/// <summary>
/// 画面遷移のためのロードの処理を待つ
/// </summary>
public class WaitIcon {

    public static void Go(float alpha = 0.8f) {
		LoadingIcon.Instance.ON (null);
	}

    public static void Stop() {
		LoadingIcon.Instance.OFF (null);
	}

	public static void Progress(float progress) {
	}

    public static bool IsMoving() {
		return LoadingIcon.Instance.isActive;
	}
}
