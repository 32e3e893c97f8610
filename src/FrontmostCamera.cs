/*
 * Keeps one front camera object and exposes its popup root. The instance is held through a static
 * WeakReference, which does not keep it alive. The first object to wake registers itself and
 * publishes the popup root as Global.objectNGUIRoot; any later copy destroys its own GameObject.
 */
using System;
using UnityEngine;

/// <summary>
/// いちばん前にあるカメラ。
/// </summary>
public class FrontmostCamera : MonoBehaviour
{
	// ********************************
	// インスペクタ
	// ********************************

	[SerializeField]
	private Transform m_PopupRoot;

	// ********************************
	// メンバー
	// ********************************

	// ---
	// 生成、破棄
	// ---

	[NonSerializedAttribute]
	static System.WeakReference m_Instance = new WeakReference(null);

	// ********************************
	// プロパティ
	// ********************************

	// ---
	// 生成、破棄
	// ---

	/// <summary>
	/// インスタンスを取得。
	/// </summary>
	public static FrontmostCamera instance
	{
		get
		{
			return m_Instance.Target as FrontmostCamera;
		}
	}

	/// <summary>
	/// ポップアップのルートのトランスフォーム。
	/// </summary>
	public Transform popupRoot
	{
		get
		{
			return m_PopupRoot;
		}
	}
	// ********************************
	// メソッド
	// ********************************

	// ---
	// 生成、破棄
	// ---

	/// <summary>
	/// 生成コールバック。
	/// </summary>
	void Awake()
	{
		// 同様のオブジェクトが生成済みなら破棄する
		if (instance != null)
		{
			// A duplicate never replaces the registered instance or Global.objectNGUIRoot.
			GameObject.Destroy(gameObject);
		}
		// 生成済みインスタンス設定
		else
		{
			m_Instance.Target = this;

			// m_PopupRoot must be assigned in the inspector, or this line throws.
			Global.objectNGUIRoot = m_PopupRoot.gameObject;
		}
	}
}
