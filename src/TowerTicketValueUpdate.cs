using UnityEngine;

public class TowerTicketValueUpdate : MonoBehaviour {
    [SerializeField]
    UILabel m_Value;
	
	// Update is called once per frame
	void Update () {
	    if (dataContainer.UserBase != null) {
	        // Re-read every frame, so the label follows t_ticket once UserBase exists.
	        m_Value.text = dataContainer.UserBase.t_ticket.ToString();
	    }
	}
}
