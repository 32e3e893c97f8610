using UnityEngine;

public class BarMedalUpdate : MonoBehaviour {
    [SerializeField]
    UILabel m_MedalValue;

	// Update is called once per frame
	void Update () {
	    if (dataContainer.UserBase != null) {
	        // Shown against a fixed cap, so 120 medals reads as "120/9999".
	        m_MedalValue.text = dataContainer.UserBase.medal.ToString() + "/9999";
	    }
	}
}
