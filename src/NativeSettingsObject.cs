/*
 * Loads the native settings prefab from an asset bundle, keeps the instance in the static
 * Instance, applies its Android settings and then runs the optional callback.
 */
using UnityEngine;

public class NativeSettingsObject : MonoBehaviour
{
	public static NativeSettingsObject Instance;

	public AndroidNativeSettings	m_AndroidNativeSettings;
	public IOSNativeSettings		m_IOSNativeSettings;

	public PaymentData				m_AndroidPaymentData;
	public PaymentData				m_IOSPaymentData;


	public static void GetNativeSettingsObject(System.Action _act = null) {
		AssetBundleLoadAuto.GetInstance(null).LoadStartDefaultRetry("NativeSettings/NativeSettingsObject", (
			retObj) => {
			var obj = Instantiate(retObj as GameObject);
			Instance = obj.GetComponent<NativeSettingsObject>();
			AndroidNativeSettings.SetAndroidNativeSettings(Instance.m_AndroidNativeSettings);
			if (_act != null) {
				_act();
			}
		},false,true);
	}

	public static PaymentData GetPaymentData() {
		// Needs the load to have completed, since Instance is set only in its callback.
		return Instance.m_AndroidPaymentData;
	}
}
