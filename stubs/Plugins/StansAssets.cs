// Stand-in for Stan's Assets' Android Native / Google Play / iOS Native plugins: the device and store services
// answer as a device with no Google account connected and no other app installed. The billing service finds no
// owned purchases and every purchase fails, unless a test sets AndroidInAppPurchaseManager.TestPurchasesSucceed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern {
	/// <summary>One instance per type, created on first use on an object kept across scenes.</summary>
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		static T _instance;

		public static T Instance {
			get {
				if (_instance == null) {
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<T>();
				}
				return _instance;
			}
		}
	}
}

public class ImmersiveMode : SA.Common.Pattern.Singleton<ImmersiveMode> {
	public void EnableImmersiveMode () { Debug.Log("ImmersiveMode: no system bars to hide"); }
}

public class GoogleCloudMessageService : SA.Common.Pattern.Singleton<GoogleCloudMessageService> {
	public void InitPushNotifications () { Debug.Log("GoogleCloudMessageService: no push service on this device"); }
}

public class AndroidNativeSettings : ScriptableObject {
	public static AndroidNativeSettings Instance { get; private set; }
	public static void SetAndroidNativeSettings (AndroidNativeSettings settings) { Instance = settings; }
}

public class IOSNativeSettings : ScriptableObject {
}

public class AN_PackageCheckResult {
	public bool IsSucceeded;
}

public class AndroidNativeUtility : SA.Common.Pattern.Singleton<AndroidNativeUtility> {
	public static event Action<AN_PackageCheckResult> OnPackageCheckResult;

	/// <summary>No other app is installed: the answer is always "not found".</summary>
	public void CheckIsPackageInstalled (string packageName) {
		if (OnPackageCheckResult != null) OnPackageCheckResult(new AN_PackageCheckResult { IsSucceeded = false });
	}
}

public class GooglePlayConnectionResult {
	public bool IsSuccess;
}

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection> {
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	public static event Action ActionPlayerDisconnected;

	/// <summary>No Google account is signed in, so connecting fails; there is nothing to disconnect.</summary>
	public void Connect () {
		if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(new GooglePlayConnectionResult { IsSuccess = false });
	}

	public void Disconnect () { }
}

public class GooglePlusAPI : SA.Common.Pattern.Singleton<GooglePlusAPI> {
	public void ClearDefaultAccount () { }
}

/// <summary>Achievements need a connected player; with none, the requests go nowhere.</summary>
public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager> {
	public void ShowAchievementsUI () { Debug.Log("GooglePlayManager: not connected"); }
	public void UnlockAchievementById (string id) { Debug.Log("GooglePlayManager: not connected, achievement " + id + " not sent"); }
	public void ResetAllAchievements () { Debug.Log("GooglePlayManager: not connected"); }
}

public class GooglePurchaseTemplate {
	public string SKU;
	public string OrderId;
	public string OriginalJson;
}

public class BillingResult {
	public int Response;
	public string Message;
	public GooglePurchaseTemplate Purchase;
	public bool IsSuccess { get { return Response == 0; } }

	public BillingResult (int response, string message) {
		Response = response;
		Message = message;
	}
}

public class GoogleProductInventory {
	public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();
	public bool IsProductPurchased (string sku) { return Purchases.Exists(p => p.SKU == sku); }
}

public class AndroidInAppPurchaseManager : SA.Common.Pattern.Singleton<AndroidInAppPurchaseManager> {
	const int RESULT_OK = 0, RESULT_ERROR = 6;

	/// <summary>Test hook: when set, purchases succeed (and stay owned until consumed).</summary>
	public static bool TestPurchasesSucceed = false;

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	public static AndroidInAppPurchaseManager Client { get { return Instance; } }

	public GoogleProductInventory Inventory = new GoogleProductInventory();
	int mOrders;

	public void Connect () {
		Fire(ActionBillingSetupFinished, new BillingResult(RESULT_OK, "Setup successful"));
	}

	public void RetrieveProducDetails () {
		Fire(ActionRetrieveProducsFinished, new BillingResult(RESULT_OK, "Inventory refresh done"));
	}

	public void Purchase (string sku) {
		if (!TestPurchasesSucceed) {
			Fire(ActionProductPurchased, new BillingResult(RESULT_ERROR, "Purchase failed"));
			return;
		}
		GooglePurchaseTemplate p = new GooglePurchaseTemplate { SKU = sku, OrderId = "TEST." + (++mOrders) };
		p.OriginalJson = "{\"orderId\":\"" + p.OrderId + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}";
		Inventory.Purchases.Add(p);
		Fire(ActionProductPurchased, new BillingResult(RESULT_OK, "Purchase successful") { Purchase = p });
	}

	public void Consume (string sku) {
		GooglePurchaseTemplate p = Inventory.Purchases.Find(x => x.SKU == sku);
		if (p == null) {
			Fire(ActionProductConsumed, new BillingResult(RESULT_ERROR, "Item not owned"));
			return;
		}
		Inventory.Purchases.Remove(p);
		Fire(ActionProductConsumed, new BillingResult(RESULT_OK, "Consume successful") { Purchase = p });
	}

	static void Fire (Action<BillingResult> action, BillingResult result) {
		if (action != null) action(result);
	}
}
