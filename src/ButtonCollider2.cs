/*
 * When set off, greys every listed widget and disables the box collider; when set on, restores
 * white and re-enables it. Start applies the serialized IsEnabled value.
 */
using UnityEngine; 
using System.Collections.Generic;
public class ButtonCollider2 : MonoBehaviour {
	[SerializeField]
	private BoxCollider m_Box;
	[SerializeField]
	private List<UIWidget> m_Widget = new List<UIWidget>();

	public bool IsEnabled = true;

	public void Set(bool _enabled) {
		IsEnabled = _enabled;
		for (int s = 0; s < m_Widget.Count; s++) {
			if (_enabled) {
				m_Widget[s].color = Color.white;
			}
			else {
				m_Widget[s].color = Color.gray;
			}
		}

		if (m_Box != null) {
			m_Box.enabled = _enabled;
		}
	}
	
	private void Start () {
		Set(IsEnabled);
	}
}
