/*
 * Polls the shared garden tree list each frame from Update.
 */
using UnityEngine;

public class BarManaUpdate : MonoBehaviour {
    [SerializeField]
    UILabel m_Value;

	void Update () {
	    if (dataContainer.GardenTreeList != null) {
	    }
	}
}
