/*
 * Each frame, shows the user base juel count once it is loaded.
 */
using UnityEngine;

public class BarJuelUpdate : MonoBehaviour {
    [SerializeField]
    UILabel m_JuelValue;

	void Update () {
	    if (dataContainer.UserBase != null) {
	        m_JuelValue.text = dataContainer.UserBase.juel.ToString();
	    }
	}
}
