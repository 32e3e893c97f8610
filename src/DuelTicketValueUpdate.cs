using UnityEngine;

public class DuelTicketValueUpdate : MonoBehaviour {
    [SerializeField]
    UILabel m_Value;
	
	// Update is called once per frame
	void Update () {
	    // Re-read every frame, so the label follows d_ticket without any event hookup.
	    if (dataContainer.UserBase != null) {
	        m_Value.text = dataContainer.UserBase.d_ticket.ToString();
	    }
	}
}
