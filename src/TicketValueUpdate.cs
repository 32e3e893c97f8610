using UnityEngine;

public class TicketValueUpdate : MonoBehaviour {
    [SerializeField]
    UILabel m_Value;
	
	// Update is called once per frame
	void Update () {
	    if (dataContainer.UserBase != null) {
	        // Skipped until UserBase loads, then rewritten every frame from the medal count.
	        m_Value.text = dataContainer.UserBase.medal.ToString();
	    }
	}
}
