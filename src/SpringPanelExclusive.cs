using UnityEngine;

/// <summary>
/// A SpringPanel that owns the scroll while it runs: it stops the panel's plain spring, and the table
/// asks isEnableSpring to hold other scrolling back until it has arrived.
/// </summary>
public class SpringPanelExclusive : SpringPanel
{
	public static new SpringPanelExclusive Begin(GameObject go, Vector3 pos, float strength)
	{
		foreach (SpringPanel sp in go.GetComponents<SpringPanel>()) {
			sp.enabled = false;
		}
		SpringPanelExclusive spring = go.GetComponent<SpringPanelExclusive>();
		if (spring == null) {
			spring = go.AddComponent<SpringPanelExclusive>();
		}
		spring.Spring(pos, strength);
		return spring;
	}

	public static bool isEnableSpring(GameObject go)
	{
		SpringPanelExclusive spring = go.GetComponent<SpringPanelExclusive>();
		return spring != null && spring.enabled;
	}

	public static void DisableSpring(GameObject go)
	{
		SpringPanelExclusive spring = go.GetComponent<SpringPanelExclusive>();
		if (spring != null) {
			spring.enabled = false;
		}
	}
}
