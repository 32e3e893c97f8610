/*
 * Each frame, copies this object's local position to the world map panel so they stay aligned.
 */
using UnityEngine;

public class SetWorldMapPosition : MonoBehaviour {

    // ワールドマップ（Panel）
    [SerializeField]
    private Transform m_WorldMapViewPanel;                  // ワールドマップ表示（Panel）

	void Update () {
        m_WorldMapViewPanel.localPosition = this.transform.localPosition;
	}
}
